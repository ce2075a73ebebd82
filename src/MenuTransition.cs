/*
 * Switches top-level menus by hiding all nine and then showing the one given; the game starts on
 * the main menu.
 */
using UnityEngine;

public class MenuTransition : MonoBehaviour
{
	public static MenuTransition instance;
	public GameObject Menu_Main, Menu_Game, Menu_Pause, Menu_End, Menu_Market, Menu_Deadlist, Menu_Outfit, Menu_Hitman, Menu_Settings;
	void Awake()
	{
		instance = GetComponent<MenuTransition>();
	}
	
	void Start ()
	{
		Activate(Menu_Main);
	}
	
	/// <summary>
	/// Passing null, or no argument, leaves every menu hidden.
	/// </summary>
	public void Activate(GameObject menu = null)
	{
		Menu_Main.SetActive(false);
		Menu_Game.SetActive(false);
		Menu_Pause.SetActive(false);
		Menu_End.SetActive(false);
		Menu_Market.SetActive(false);
		Menu_Deadlist.SetActive(false);
		Menu_Outfit.SetActive(false);
		Menu_Hitman.SetActive(false);
		Menu_Settings.SetActive(false);
		if(menu != null)
		{
			menu.SetActive(true);
		}
	}
}
