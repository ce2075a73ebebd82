/*
 * Collectible that homes in on the active player by turning toward it and moving forward along its
 * own facing. Within 0.25 units it plays a sound, adds one gold and destroys itself. It also
 * removes itself when there is no active player or the game leaves the GAME state.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
    private Transform myTransform;
    // Use this for initialization
    void Start () {
        myTransform = transform;
        // Random start heading so coins fan out before curving toward the player.
        myTransform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
    }
	
	// Update is called once per frame
	void Update () {
        if(PlayerCreator.ActivePlayerMain == null)
        {
            Destroy(gameObject);
            return;
        }
        if (GameStateManager.GAME_STATE != GameStateManager.GameState.GAME)
        {
            Destroy(gameObject);
            return;
        }
        Vector3 direction = PlayerCreator.ActivePlayerMain.transform.position - transform.position;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        Quaternion targetRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        // Turning is gradual, at a rate of 12.05 per second, which gives a curved path rather than
        // a straight line.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 12.05f);


        // Space.Self moves it along its current facing at 7.5 units per second.
        myTransform.Translate( 7.5f * Vector2.right * Time.deltaTime, Space.Self);
        if (Vector2.Distance(myTransform.position, PlayerCreator.ActivePlayerMain.transform.position) < 0.25f)
        {
            InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.Coin, 0.75f);
            PointController.instance.AddGold(1);
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
    }
}
