/*
 * A floating score label that rises 200 units per second, destroys itself after 1.35 seconds, and
 * shows the value given to SetText with a plus sign.
 */
using UnityEngine;
using UnityEngine.UI;

public class GotScore : MonoBehaviour
{
    public Text txtScore;

    private Transform myTransform;

    private void Start()
    {
        myTransform = this.transform;
        GameObject.Destroy(this.gameObject, 1.35f);
    }

    void Update()
    {
        myTransform.Translate(0, Time.deltaTime * 200, 0);
    }

    public void SetText(int score)
    {
        txtScore.text = "+" + score.ToString();
    }

}
