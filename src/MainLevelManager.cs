/*
 * Central singleton that maps a flat level index to an act and a level within it, with six levels
 * per act. It turns on only the newest unlocked level, starts the chosen level through its act,
 * and saves progress in PlayerPrefs under LAST_LEVEL. Indexes at or beyond the total level count
 * go to the single level of the infinite act. LevelController reports the end of a level here. A
 * win walks the player off screen before the game-over screen opens, and a loss opens it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainLevelManager : MonoBehaviour
{ 
    /// <summary>
    /// The PlayerPrefs key that holds the highest unlocked level index.
    /// </summary>
    public static string LAST_LEVEL = "LAST_LEVEL";
    public static MainLevelManager instance;
    public static int ActiveLevelNumb = 0;
    public static int LastLevelNumb = 0;
    public static int LastActNumb = 0;
    public static int LAST_PLAYED_LEVEL_NUMB = 0;

    public SpriteRenderer MainBottomRenderer;
    public Transform LevelsParent;
    public List<ActController> Acts = new List<ActController>();
    public Color[] FrontPalatte = new Color[5];
    [HideInInspector] public LevelController ActiveLevelScript;
    [HideInInspector] public ActController ActiveActScript;
    public ActController InfiniteActController;

    public bool isLevelFinishing = false;

    private void Awake() {
        // Set in Awake so that other components can use instance from their own Start.
        instance = GetComponent<MainLevelManager>();
        Initialize();
    }

    // Start is called before the first frame update
    void Start()
    {
        Reset();
    }

    public void Reset(){
        ActiveLevelNumb = 0;
        if(ActiveLevelScript){
            ActiveLevelScript.Reset();
        }
        DeactivateAllLevels();
        
        isLevelFinishing = false;
    }

    void Initialize(){
        for (int i = 0; i < Acts.Count; i++)
        {
            Acts[i].Initialize();
        }
        InfiniteActController.Initialize();
    }

    void DeactivateAllLevels(){
        for (int i = 0; i < Acts.Count; i++)
        {
            Acts[i].DeactivateAllLevels();
        }

        ////// we need to open last unopened level ////////
        int lastLevel = GetLastLevel();
        // Float division truncated to int, which for non-negative values is the same as integer
        // division. Example: 13 gives act 2, and 13 % 6 gives level 1 in it.
        int deactivatedAct = (int)(lastLevel / 6f);
        int sumOfLevels = Acts.Count * 6;
        // When everything is done (stored value equals Acts.Count * 6), the infinite level is the
        // one left open.
        if(lastLevel >= sumOfLevels)
        {
            InfiniteActController.myLevels[0].gameObject.SetActive(true);
        }else{
            int levelNumb = lastLevel % 6;
            Acts[deactivatedAct].myLevels[levelNumb].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// With lookToLast, it checks whether the level just played was the final one (index total -
    /// 1). Otherwise it checks whether the stored progress has moved past the final level (equals
    /// total).
    /// </summary>
    public bool isAllLevelsDone(bool lookToLast = false){
        if(lookToLast){
            int lastLevel = LastLevelNumb;
            int sumOfLevels = Acts.Count * 6;
            if(lastLevel == sumOfLevels - 1){return true;}
        }else{
            int lastLevel = GetLastLevel();
            int sumOfLevels = Acts.Count * 6;
            if(lastLevel == sumOfLevels){return true;}
        }
        
        return false;
    }


    public void StartLevel(int index){
        for (int i = 0; i < Acts.Count; i++)
        {
            for (int j = 0; j < Acts[i].myLevels.Count; j++)
            {
                // Same index scheme act * 6 + level. Every level except the chosen one is turned
                // off.
                int levelNumb = i * 6 + j;
                if(levelNumb != index){
                    Acts[i].myLevels[j].gameObject.SetActive(false);
                }
            }
        }
        int sumOfLevels = Acts.Count * 6;
        // The infinite path does not change ActiveLevelNumb or LastActNumb.
        if(index >= sumOfLevels){
            LastLevelNumb = index;
            ActiveActScript = InfiniteActController;
            ActiveLevelScript = ActiveActScript.myLevels[0];
            LAST_PLAYED_LEVEL_NUMB = LastLevelNumb;
            
            GameMenuControl.instance.SetLevelInfinite();
            ActiveActScript.ActivateLevel(0);
        }else{
            int actNumb =(int)( index / 6f);
            int levelNumb = index % 6;
            LastLevelNumb = index;
            LastActNumb = actNumb;
            ActiveActScript = Acts[actNumb];
            ActiveLevelScript = ActiveActScript.myLevels[levelNumb];
            ActiveLevelNumb = index;
            LAST_PLAYED_LEVEL_NUMB = index;

            // Shown as 1-based.
            GameMenuControl.instance.SetLevelText(index + 1);
            ActiveActScript.ActivateLevel(levelNumb);
        }
    }

    public void IncreaseLastLevel(){
        int lastLevel = GetLastLevel();
        int sumOfLevels = Acts.Count * 6;
        // Progress stops at Acts.Count * 6, the value that unlocks the infinite level.
        if(lastLevel < sumOfLevels){
            PlayerPrefs.SetInt(LAST_LEVEL, lastLevel + 1);
        }
    }

    public void OnLevelFinished(bool isWin){
        // A loss stops any win walk that is running, so a loss can replace a win that is still
        // finishing. A second win is ignored.
        if(!isWin){
            StopAllCoroutines();
        }else if( isWin && isLevelFinishing){
            return;
        }

        isLevelFinishing = true;
        if(isWin){
            StartCoroutine("IFinishLevelWithWin");
            Debug.Log("Level finished WIN");
        }else{
            GameStateManager.instance.GameOver(isWin, false);
            Debug.Log("Level finished DEFEAT");
        }
    }

    IEnumerator IFinishLevelWithWin(){
        PlayerCreator.ActivePlayerMain.myAnimatorControl.SetWalk(true);
        float activeSign = Mathf.Sign(PlayerCreator.ActivePlayerMain.transform.localScale.x);
        // Walks the player in the facing direction at 3.25 units per second until it is 5.5 units
        // from the centre on either side.
        while(Mathf.Abs( PlayerCreator.ActivePlayerMain.transform.position.x ) < 5.5f){
            PlayerCreator.ActivePlayerMain.transform.Translate(activeSign * Time.deltaTime * 3.25f, 0f, 0f);
            yield return null;
        }
        // True for the sixth level of each act, for example index 5 or 11. These end with the
        // extra audio and the second GameOver flag set.
        if( (LastLevelNumb + 1) % 6 == 0 ){//set new game plus
            InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.DeadListFinish, 0f);
            GameStateManager.instance.GameOver(true, true);
        }else{
            GameStateManager.instance.GameOver(true, false);
        }
        yield return null;
    }
    

    public int GetLastAct(){
        return (int)(GetLastLevel() / 6f);
    }

    public int GetLastLevel(){
        return PlayerPrefs.GetInt(LAST_LEVEL, 0);
    }
}
