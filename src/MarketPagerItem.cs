/*
 * Page indicator that shows either its On object or its Off object.
 */
using UnityEngine;

public class MarketPagerItem : MonoBehaviour
{
	public GameObject On;
	public GameObject Off;
	void Start ()
	{
	
	}
	
	public void SetState(bool state)
	{
		On.SetActive(state);
		Off.SetActive(!state);
	}
}
