/*
 * Keeps the global game state in a static field that other scripts read, and moves the game
 * between menu and play. StartGame switches to play and starts a level; GameOver shows the end
 * menu with the score; GameOverDirect returns to the menu and resets the subsystems.
 */
using UnityEngine;
using System.Collections;

public class GameStateManager : MonoBehaviour
{
    public static GameStateManager instance;
    /// <summary>
    /// Static, so scripts such as EnemyMissile can check it without a reference; Awake sets it to
    /// MENU.
    /// </summary>
    public static GameState GAME_STATE;

    public enum GameState
    {
        MENU,
        PAUSE,
        GAME,
        FINISHING
    }

    private void Awake()
    {
        GAME_STATE = GameState.MENU;
        instance = GetComponent<GameStateManager>();
    }

    private void Start()
    {
    }

    public void StartGame(int level)
    {
        GAME_STATE = GameState.GAME;

        MenuTransition.instance.Activate(MenuTransition.instance.Menu_Game);

        InGameAudioControl.instance.StartMusicGame();
        if (Statistics.instance.isFirstPlay())
        {
            TutorialMenu.instance.StartTutorial();
        }
        MainLevelManager.instance.StartLevel(level);
    }

    public void GameOver(bool isWin, bool isListOver = false)
    {
        GAME_STATE = GameState.MENU;
        // The score and high-score flag are read before PointController.GameEnd runs. The end menu
        // gets LastLevelNumb before a win increases it, so it shows the level just played.
        int scr = PointController.instance.Score;
        bool isHighScore = PointController.instance.IsNewHighScore(scr);
        PointController.instance.GameEnd(true);
        GameEndMenu.instance.Activate(isWin, scr, isHighScore, MainLevelManager.LastLevelNumb);
        if (isListOver)
        {
            DeadListMenu.instance.ListFinished();
        }
        if(isWin)
        {
            MainLevelManager.instance.IncreaseLastLevel();
        }
        AdvertisingManager.instance.ShowIntersitinalIfAvailable();
        StartCoroutine("IReset");
    }

    private IEnumerator IReset()
    {
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Returns to the menu without the end screen and resets the level, player, enemies, effects,
    /// score and shared variables.
    /// </summary>
    public void GameOverDirect()
    {
        GAME_STATE = GameState.MENU;
        MenuTransition.instance.Activate(MenuTransition.instance.Menu_Game);
        Reset();
    }

    private void Reset()
    {
        MainLevelManager.instance.Reset();
        GameMenuControl.instance.Reset();
        AmmoCreator.instance.Reset();
        CameraFollow.instance.Reset();
        PlayerCreator.instance.Reset();
        EnemyCreator.instance.Reset();
        PointController.instance.Reset();
        EffectCreator.instance.Reset();
        DeadListMenu.instance.Refresh();
        CommonVariables.Reset();
    }
}
