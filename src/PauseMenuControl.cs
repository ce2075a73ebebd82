/*
 * Pause menu buttons: Resume returns to the game menu and restores time scale and game state; Home
 * and Restart both restore time and end the game directly.
 */
using UnityEngine;

public class PauseMenuControl : MonoBehaviour
{
	public static PauseMenuControl instance;
	void Awake()
	{
		instance = GetComponent<PauseMenuControl>();
	}

	public void OnClick_Resume()
	{
		MenuTransition.instance.Activate(MenuTransition.instance.Menu_Game);
		Time.timeScale = 1f;
		GameStateManager.GAME_STATE = GameStateManager.GameState.GAME;
	}
	
	public void OnClick_Home()
	{
		Time.timeScale = 1f;
		GameStateManager.instance.GameOverDirect();
	}
	
	public void OnClick_Restart()
	{
		Time.timeScale = 1f;
		GameStateManager.instance.GameOverDirect();
	}
}
