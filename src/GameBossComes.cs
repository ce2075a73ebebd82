/*
 * Plays the boss intro each time the object is enabled. It moves and grows toward FirstTarget,
 * pauses half a second, then moves and shrinks toward SecondTarget. When it arrives it tells
 * GameMenuControl to show the boss health bar.
 */
using System.Collections;
using UnityEngine;

public class GameBossComes : MonoBehaviour {


	private Transform myTransform;
	public Transform FirstTarget;
	public Transform SecondTarget;

	void OnEnable()
	{
		myTransform = transform;
		// Restarting on every enable drops any half-run intro left from an earlier activation.
		StopAllCoroutines ();
		StartCoroutine ("IAnimation");
	}
	IEnumerator IAnimation() {
		float currentTime = 0;
		float timeToMove = 0.5f;
		while (Vector2.Distance(FirstTarget.position,myTransform.position) > 0.1f) {
			currentTime += Time.deltaTime;
			// Lerping from the current position with a growing fraction eases in, and it lands on
			// the target once currentTime passes timeToMove, which ends the loop.
			myTransform.position = Vector3.Lerp (myTransform.position, FirstTarget.position, currentTime / timeToMove);
			myTransform.localScale = Vector3.Lerp (myTransform.localScale, new Vector3 (2.25f, 2.25f, 2.25f), currentTime / timeToMove);
			yield return null;
		}
		currentTime = 0;
		timeToMove = 1;
		yield return new WaitForSeconds (0.5f);
		while (Vector2.Distance(SecondTarget.position,myTransform.position) > 0.1f) {
			currentTime += Time.deltaTime;
			myTransform.position = Vector3.Lerp (myTransform.position, SecondTarget.position, currentTime / timeToMove);
			myTransform.localScale = Vector3.Lerp (myTransform.localScale, new Vector3 (1.25f, 1.25f, 1.25f), currentTime / timeToMove);
			yield return null;	
		}
		GameMenuControl.instance.ActivateBossStatuses ();
		yield return null;
	}
}
