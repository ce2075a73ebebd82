/*
 * A coroutine waits two seconds, then shows the right hint until the right input is pushed. After
 * a short wait and once the level reaches stage 2, it shows the left hint until the left input is
 * pushed. Starting again stops any earlier run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialMenu : MonoBehaviour
{
	public static TutorialMenu instance;
	public GameObject objRight, objLeft;

	void Awake()
	{
		instance = GetComponent<TutorialMenu>();
		// Both hints start hidden.
		objRight.SetActive(false);
		objLeft.SetActive(false);
	}

	public void StartTutorial()
	{
		StopAllCoroutines();
		
		StartCoroutine(ITutorial());
	}

	IEnumerator ITutorial()
	{
		float initialBreakTime = 2f;
		yield return new WaitForSeconds(initialBreakTime);
		objRight.SetActive(true);
		while (!GameMenuControl.instance.RIGHT_PUSH)
		{
			yield return null;
		}
		objRight.SetActive(false);

		float initialWalkTime = 1.25f;
		yield return new WaitForSeconds(initialWalkTime);
		while(MainLevelManager.instance.ActiveLevelScript.ActiveStageNumb < 2)
		{
			yield return null;
		}
		objRight.SetActive(false);
		objLeft.SetActive(true);

		while (!GameMenuControl.instance.LEFT_PUSH)
		{
			yield return null;
		}
		objRight.SetActive(false);
		objLeft.SetActive(false);
		
		yield return null;
	}
}
