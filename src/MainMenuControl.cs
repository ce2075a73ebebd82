/*
 * Handles the main menu buttons. Each click starts the game, opens a menu through the transition
 * controller or shows leaderboards, and then plays the button click sound. The two market buttons
 * run coroutines: each moves the camera to the market view, starts the transition, waits half a
 * second, then opens the gun or outfit menu and tells that menu it was activated. The static
 * instance lets other code update the gold and score labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuControl : MonoBehaviour
{
    public static MainMenuControl instance;
    public Text txtGold;
    public Text txtScore;

    private void Awake()
    {
        instance = GetComponent<MainMenuControl>();
    }

    public void SetScoreText(int score)
    {
        txtScore.text = "SCORE:" + score.ToString();
    }

    public void OnClick_Play()
    {
        // Play starts the game at the level returned by GetLastLevel.
        GameStateManager.instance.StartGame(MainLevelManager.instance.GetLastLevel());
        InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.NormalButtonClick);
    }

    public void OnClick_Settings()
    {
        MenuTransition.instance.Activate(MenuTransition.instance.Menu_Settings);
        InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.NormalButtonClick);
    }

    public void OnClick_Leaderboard()
    {
        LeaderboardsManager.instance.ShowLeaderboards();
        InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.NormalButtonClick);
    }

    public void OnClick_Hitman()
    {
        MenuTransition.instance.Activate(MenuTransition.instance.Menu_Hitman);
        InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.NormalButtonClick);
    }

    public void OnClick_Deadlist()
    {
        MenuTransition.instance.Activate(MenuTransition.instance.Menu_Deadlist);
        InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.NormalButtonClick);
    }

    public void OnClick_MarketGun()
    {
        StartCoroutine(IStartMarketGun());
        InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.NormalButtonClick);
    }


    /// <summary>
    /// The target menu opens only after 0.5 seconds, once the transition started by the
    /// parameterless Activate has run that long.
    /// </summary>
    IEnumerator IStartMarketGun()
    {
        CameraFollow.instance.SetMarketMenu();
        MenuTransition.instance.Activate();
        yield return new WaitForSeconds(0.5f);
        MenuTransition.instance.Activate(MenuTransition.instance.Menu_Market);
        // On the gun menu this re-checks whether the player's gold covers the current page's
        // unlock price.
        MarketGunMenu.instance.OnMarketActivated();
        yield return null;
    }

    public void OnClick_MarketOutfit()
    {
        StartCoroutine(IStartMarketOutfit());
        InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.NormalButtonClick);
    }

    /// <summary>
    /// Follows the same sequence as IStartMarketGun, but ends on the outfit menu.
    /// </summary>
    IEnumerator IStartMarketOutfit()
    {
        CameraFollow.instance.SetMarketMenu();
        MenuTransition.instance.Activate();
        yield return new WaitForSeconds(0.5f);
        MenuTransition.instance.Activate(MenuTransition.instance.Menu_Outfit);
        MarketOutfitMenu.instance.OnMarketActivated();
        yield return null;
    }

    public void SetGoldText(int gold)
    {
        txtGold.text = gold.ToString();
    }
}
