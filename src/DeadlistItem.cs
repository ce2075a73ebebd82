/*
 * Fills one roster entry from a Boss with its name and head and body sprites, and shows or hides
 * the dead overlay through SetStatus.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeadlistItem : MonoBehaviour {

	public Text txtName;
	public Image imgIcon;
	public Image imgHead;
	public Image imgBody;
	public GameObject objDead;

	public void Initialize(Boss item) {
		txtName.text = item.Name;
		imgHead.sprite = item.GetHeadSprite ();
		imgBody.sprite = item.GetBodySprite ();
	}

	public void SetStatus(bool isDead) {
		if (isDead) {
			objDead.SetActive (true);
		} else {
			objDead.SetActive (false);
		}
	}
}
