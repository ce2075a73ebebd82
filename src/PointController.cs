/*
 * Keeps the run's score, gold and headshot bonus in one scene-wide instance and pushes every
 * change to the menus. Gold and the high score are stored in PlayerPrefs. Gold earned during a run
 * stays in memory until GameEnd records it, and Reset reloads the stored value, so the gold from
 * an unrecorded run is discarded.
 */
using UnityEngine;

public class PointController : MonoBehaviour
{
    public static PointController instance;
    [HideInInspector]public int Score;
    [HideInInspector]public int Gold;
    public static string PREF_HIGHSCORE = "PREF_HIGHSCORE";
    public static string PREF_GOLD = "PREF_GOLD";
    [HideInInspector] public int HeadshotBonus;
    private void Awake()
    {
        instance = GetComponent<PointController>();
    }
    private void Start()
    {
        Gold = PlayerPrefs.GetInt(PREF_GOLD);
        // SetGold writes the loaded value back to storage and fills the gold text of every menu,
        // not only the in-game one.
        SetGold(Gold);
        Reset();
    }
    public void Reset()
    {
        Gold = PlayerPrefs.GetInt(PREF_GOLD, 0);
        Score = 0;
        HeadshotBonus = 0;
        GameMenuControl.instance.SetScoreText(0);
        MainMenuControl.instance.SetScoreText(GetHighScore());
        GameMenuControl.instance.SetGoldText(Gold);
    }
    public void ResetForNewStage()
    {
        HeadshotBonus = 0;
    }
    public void AddGold(int gold)
    {
        // Only the in-memory total and the in-game text change; nothing is stored until SetGold
        // runs.
        Gold += gold;
        GameMenuControl.instance.SetGoldText(Gold);
    }
    public void SetGold(int gold)
    {
        Gold = gold;
        PlayerPrefs.SetInt(PREF_GOLD, Gold);
        GameMenuControl.instance.SetGoldText(Gold);
        MainMenuControl.instance.SetGoldText(Gold);
        MarketGunMenu.instance.SetGoldText(Gold);
        MarketOutfitMenu.instance.SetGoldText(Gold);
    }
    public int GetGold()
    {
        return PlayerPrefs.GetInt(PREF_GOLD);
    }

    public void AddScore(int score)
    {
        // A bonus of 2 or more multiplies the score by bonus + 1, so 10 points at bonus 2 become
        // 30; a bonus of 0 or 1 leaves the score unchanged.
        if(HeadshotBonus > 1)
        {
            score = score * (HeadshotBonus + 1);
        }

        Score += score;
        GameMenuControl.instance.SetScoreText(Score);
        GameMenuControl.instance.CreateGotScore(score);
    }

    public bool IsNewHighScore(int point)
    {
        if (point > PlayerPrefs.GetInt(PREF_HIGHSCORE, 0))
        {
            return true;
        }
        return false;
    }
    public int GetHighScore()
    {
        return PlayerPrefs.GetInt(PREF_HIGHSCORE, 0);
    }
    public void SetHighScore(int score)
    {
        PlayerPrefs.SetInt(PREF_HIGHSCORE, score);
    }
    public bool GameEnd(bool record)
    {
        bool newhighscore = false;
        if(record == true)
        {
            SetGold(Gold);
            newhighscore = IsNewHighScore(Score);
            if(newhighscore == true)
            {
                SetHighScore(Score);
            }
        }
        // Reset runs whether or not the run is recorded, so the score and the bonus are always
        // cleared.
        StopAllCoroutines();
        Reset();
        return newhighscore;
    }
    #region  HEADSHOT BONUS
    public void IncreaseHeadshotBonus()
    {
        HeadshotBonus++;
        if(HeadshotBonus >= 2)
        {
            GameMenuControl.instance.SetHeadBonusVal(HeadshotBonus);
        }
    }
    public void ResetHeadshotBonus()
    {
        HeadshotBonus = 0;
        GameMenuControl.instance.SetStateHeadshotBonus(false);
    }
    #endregion HEADSHOT BONUS
}
