/*
 * Drives one level: a vertical stack of stage objects that the player climbs one at a time. On the
 * first run, Initialize and Start collect the child stages, may give them random spawn sets with a
 * boss at a set position, and record the layout. ActivateLevel starts stage 0. Each time a stage
 * reports that it is done (OnStageFinished or OnStagePostponed), the active index moves up and the
 * IChangeStage coroutine walks the player up the stairs before the next stage starts. In infinite
 * mode, a new stage is added on top at each step. A looping colour coroutine fades the stages near
 * the active one toward palette colours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public enum eLevelState{
        STARTING ,
        ON_STAGE ,
        CHANGING_STAGE,
        ENDING
    }

    public bool OverrideStageSettings = true;
    public bool isInfinite = false;
    public StageSettings myGeneralStageSettings;
    public List<StageController> Stages = new List<StageController>();
    [HideInInspector] public int ActiveStageNumb = 0;
    [HideInInspector] public StageController ActiveStageScript;
    [HideInInspector] public ActController myActController;

    public List<GameObject> prfStages = new List<GameObject>();

    /// <summary>
    /// Y position of the topmost stage. New stages are placed one stage height above it.
    /// </summary>
    float LastStagePosY = 0f;
    float StartLastStagePosY = 0f;
    int StartStageCount = 0;
    /// <summary>
    /// Stays at 99 when no stage starts with a boss, and is passed to the stage status UI as is.
    /// </summary>
    int BossStageNumb = 99;
    bool isInitialized = false;
    public eLevelState LevelState = eLevelState.STARTING;

    /// <summary>
    /// Fills Stages from child objects only when the list is empty in the Inspector. This method
    /// does not set isInitialized, so Start still runs its first-frame setup afterwards.
    /// </summary>
    public void Initialize(){
        if(!isInitialized){
            myActController =GetComponentInParent<ActController>();
            if(Stages.Count == 0){
                int stageCount = 0;
                foreach(Transform stageRaw in transform){
                    StageController stage = stageRaw.GetComponent<StageController>();
                    if(stage){
                        // The first child stage (stageCount 0) always keeps its own spawns.
                        // Example with BossComeStage 3: children 1 and 2 get a random full set,
                        // child 3 gets only the boss, and children 4 and up get a random set cut
                        // to two spawns.
                        if(OverrideStageSettings && Stages.Count > 0){
                            if(stageCount < myGeneralStageSettings.BossComeStage){
                                EnemySpawnSet rndSpawnSet = myGeneralStageSettings.SpawnSets[Random.Range(0, myGeneralStageSettings.SpawnSets.Count)];
                                stage.mySpawnManager.Spawns.Clear();
                                // Assigns the set's own list object rather than a copy.
                                stage.mySpawnManager.Spawns = rndSpawnSet.Spawns;
                            }
                            else if(stageCount == myGeneralStageSettings.BossComeStage)
                            {
                                // The boss gets a 1 s finish delay and does not wait for kills.
                                stage.mySpawnManager.Spawns.Clear();
                                stage.mySpawnManager.Spawns.Add(new EnemySpawn(myGeneralStageSettings.prfBoss, 1f, false));
                            }
                            else{
                                EnemySpawnSet rndSpawnSet = myGeneralStageSettings.SpawnSets[Random.Range(0, myGeneralStageSettings.SpawnSets.Count)];
                                stage.mySpawnManager.Spawns.Clear();
                                stage.mySpawnManager.Spawns.AddRange(rndSpawnSet.Spawns);
                                if(stage.mySpawnManager.Spawns.Count > 2){
                                    stage.mySpawnManager.Spawns.RemoveRange(2, stage.mySpawnManager.Spawns.Count - 2);
                                }
                            }
                        }
                        stage.Reset();
                        Stages.Add(stage);
                        stageCount++;
                    }
                }
            }
            // Needs at least one stage, since it indexes Stages[ActiveStageNumb] directly.
            SetColorsDirect();
        }
    }

    // Start is called before the first frame update
    protected virtual void Start()
    {
        if(!isInitialized){
            #region prepare_staffs_on_first_frame

            // The stage count and top Y saved here are what Reset later returns to. Stages added
            // at runtime are counted beyond StartStageCount.
            StartStageCount = Stages.Count;
            LastStagePosY = Stages[Stages.Count - 1].transform.position.y;
            StartLastStagePosY = LastStagePosY;
            for (int i = 0; i < Stages.Count; i++)
            {
                // Only the first spawn is checked. If several stages start with a boss, the last
                // one wins.
                if(Stages[i].mySpawnManager.Spawns.Count > 0 && Stages[i].mySpawnManager.Spawns[0].isBoss()){
                    BossStageNumb = i;
                }
                // Stage 0 is left without customization.
                if(i >= 1){
                    Stages[i].myCustomizer.Custumize();
                }
            }
            LevelState = eLevelState.ON_STAGE;
            MainLevelManager.instance.MainBottomRenderer.color = myActController.Palatte[0];

            isInitialized = true;
            #endregion
        }
    }

    public void Reset(){
        StopAllCoroutines();
        LevelState = eLevelState.ON_STAGE;
        ActiveStageNumb = 0;
        LastStagePosY = StartLastStagePosY;
        SetColorsDirect();
        // StartStageCount is 0 until Start has run, and in that case no stages are destroyed.
        if(StartStageCount > 0){
            for (int i = StartStageCount; i < Stages.Count; i++)
            {
                Destroy(Stages[i].gameObject);
            }
            Stages.RemoveRange(StartStageCount, Stages.Count - StartStageCount);
        }

        for (int i = 0; i < Stages.Count; i++)
        {
            Stages[i].Reset();
        }
    }

    /// <summary>
    /// Start may be called here by hand, because activation can come before Unity's first frame.
    /// </summary>
    public virtual void ActivateLevel(){
        if(!isInitialized){
            Start();
        }
        if(Stages.Count ==0){
            foreach(Transform stageRaw in transform){
                StageController stage = stageRaw.GetComponent<StageController>();
                if(stage){
                    Stages.Add(stage);
                }
            }
        }
        ActiveStageNumb = 0;
        // Later stage changes read ActiveStageScript as the stage the player is on.
        ActiveStageScript = Stages[ActiveStageNumb];
        Stages[ActiveStageNumb].ActivateStage();

        if(!isInfinite){
            GameMenuControl.instance.CreateStageStatuses(BossStageNumb);
        }

        // The coroutine is started by its name so that this StopCoroutine with the same name can
        // stop an earlier running copy first. Otherwise two copies would fade the colours
        // together.
        StopCoroutine("ISetColors");
        StartCoroutine("ISetColors");
    }

    public void CreateStageWithBoss(){

        // The new stage sits right above the current top one. Example: top stage at y 6 with
        // Height 3 gives y 9.
        GameObject nextStage = Instantiate(prfStages[Random.Range(0, prfStages.Count)], new Vector3(0f, LastStagePosY + Stages[Stages.Count - 1].Height, 0f), Quaternion.identity, transform);
        StageController nextStageController = nextStage.GetComponent<StageController>();

        int nextStabilStage = 1;
        do
        {
            // Random.Range with ints excludes the maximum, so only the stages that existed at
            // Start are drawn. The loop keeps drawing until it hits a stage that makes no boss, so
            // at least one such stage is needed for it to end.
            nextStabilStage = UnityEngine.Random.Range(0, StartStageCount);
        } while (Stages[nextStabilStage].mySpawnManager.isBossCreateStage());
        // Copies the list so that cutting it to two spawns leaves the source stage untouched.
        nextStageController.mySpawnManager.Spawns = new List<EnemySpawn>(Stages[nextStabilStage].mySpawnManager.Spawns);
        if( nextStageController.mySpawnManager.Spawns.Count >2 ){
            nextStageController.mySpawnManager.Spawns.RemoveRange(2, nextStageController.mySpawnManager.Spawns.Count - 2);
        }
        LastStagePosY += Stages[Stages.Count - 1].Height;
        
        //setting staff
        nextStageController.myCustomizer.Custumize();
        Stages.Add(nextStageController);
    }

    public void CreateStage(){

        GameObject nextStage = Instantiate(prfStages[Random.Range(0, prfStages.Count)], new Vector3(0f, LastStagePosY + Stages[Stages.Count - 1].Height, 0f), Quaternion.identity, transform);
        StageController nextStageController = nextStage.GetComponent<StageController>();

        int nextStabilStage = 1;
        do
        {
            nextStabilStage = UnityEngine.Random.Range(0, StartStageCount);
        } while (Stages[nextStabilStage].mySpawnManager.isBossCreateStage());
        // Unlike CreateStageWithBoss, this reuses the same list object and keeps every spawn.
        nextStageController.mySpawnManager.Spawns = Stages[nextStabilStage].mySpawnManager.Spawns;
        LastStagePosY += Stages[Stages.Count - 1].Height;

        //setting staff
        nextStageController.myCustomizer.Custumize();
        Stages.Add(nextStageController);
    }

    /// <summary>
    /// Returns the boss from the first stage whose spawns include a boss, and assumes that boss is
    /// at index 0 of its spawns.
    /// </summary>
    public Boss GetBossOfLevel(){
        for (int i = 0; i < Stages.Count; i++)
        {
            if(Stages[i].mySpawnManager.isBossCreateStage()){
                return Stages[i].mySpawnManager.Spawns[0].prfEnemy.GetComponent<Boss>();
            }
        }
        return null;
    }

    public void OnAnEnemyHit(bool isHeadshot){
        if(isHeadshot){
            PointController.instance.IncreaseHeadshotBonus();
        }else{
            PointController.instance.ResetHeadshotBonus();
        }
    }


    public void OnStageFinished(){ // Go to the next Stage
        // Ignored outside the GAME state, so late enemy deaths after a win or loss do nothing.
        if(GameStateManager.GAME_STATE != GameStateManager.GameState.GAME){return;}
        
        // On the last stage only the log runs. Nothing advances and no coroutine starts.
        if(ActiveStageNumb < Stages.Count -1){
            LevelState = eLevelState.CHANGING_STAGE;
            StageController prevStageScript = ActiveStageScript;
            // Resets the stage being left, so its spawner coroutines and enemy list are cleared
            // before the walk starts.
            ActiveStageScript.Reset();

            ActiveStageNumb++;
            ActiveStageScript = Stages[ActiveStageNumb];
            PlayerCreator.ActivePlayerMain.ResetForNewStage();
            PointController.instance.ResetForNewStage();

            if(!isInfinite){
                // Marks the stage just left (the new index minus 1) as done in the UI.
                GameMenuControl.instance.SetStageStatus(ActiveStageNumb - 1);
            }
            else{
                // Infinite mode keeps one stage above the player by appending a stage at every
                // step.
                CreateStage();
            }
            StartCoroutine(IChangeStage(prevStageScript));
        }
        Debug.Log("Stage finished");
    }

    public void OnStagePostponed(BaseEnemy enemyToTransfer){ // Go to the next Stage
        if(GameStateManager.GAME_STATE != GameStateManager.GameState.GAME){return;}
            // Unlike OnStageFinished, there is no check that another stage exists above the
            // current one.
            LevelState = eLevelState.CHANGING_STAGE;
            StageController prevStageScript = ActiveStageScript;
            ActiveStageScript.Reset();
            ActiveStageNumb++;
            ActiveStageScript = Stages[ActiveStageNumb];
            PlayerCreator.ActivePlayerMain.ResetForNewStage();
            PointController.instance.ResetForNewStage();
            CreateStageWithBoss();
            // The enemy passed in is handed on so that the next stage places it and holds it until
            // its waves are over.
            StartCoroutine(IChangeStage(prevStageScript, enemyToTransfer));
        Debug.Log("Stage postponed");
    }

    IEnumerator IChangeStage(StageController oldStageScript, BaseEnemy enemyToTransfer = null){
        PlayerMain playerMain = PlayerCreator.ActivePlayerMain;
        Transform playerTransform = PlayerCreator.ActivePlayerMain.transform;
        
        Vector3 startPos = playerTransform.position;
        // Fixes the player's depth at 25 for the climb.
        startPos.z = 25f;
        playerTransform.position = startPos;

        if(!isInfinite){
            GameMenuControl.instance.ResetForStageChange();
        }
        AmmoCreator.instance.ResetForStageChange();

        // The vertical distance to climb. The turn on the stairs happens at half of it.
        float floatYDist =  ActiveStageScript.PlayerStandPosition.position.y - playerTransform.position.y;
        
        //temp: for boss without walk
        if(ActiveStageScript.mySpawnManager.isBossCreateStage()){
            // A stage that creates a boss is started at once, and the player walks in while it
            // loads. Such a stage is not started again after the walk.
            ActiveStageScript.ActivateStage();
            yield return new WaitForSeconds(0.75f);
        }

        playerMain.myAnimatorControl.SetWalk(true);

        // The first leg goes the way the old stage's stairs face, and the second leg goes back the
        // other way.
        float firstSign = Mathf.Sign(oldStageScript.StairDirection);
        float secondSign = -firstSign;
        float activeSign = firstSign;
        playerMain.myMotionControl.SetScaleXDirection(activeSign);

        while(playerTransform.position.y < ActiveStageScript.PlayerStandPosition.position.y){
            // Climbs 3 units per second. Example: a 3-unit gap takes about 1 s, and the turn comes
            // after about 1.5 units.
            playerTransform.Translate(0f, Time.deltaTime * 3f, 0f);

            //set first stage control
            if(Mathf.Sign(activeSign) != Mathf.Sign(secondSign)){
                if(playerTransform.position.y > startPos.y + floatYDist/2f){
                    activeSign = secondSign;
                    playerMain.myMotionControl.SetScaleXDirection(activeSign);
                }
            }

            Vector3 offset = new Vector3(activeSign * Time.deltaTime * 2.5f, 0f);
            // On the second leg the player moves only while the step keeps x on the same side of
            // 0. A step that would reach or cross 0 snaps the player to the stand point instead.
            if(activeSign == secondSign){
                if( playerTransform.position.x < 0f && (playerTransform.position + offset).x < 0f  ||
                    playerTransform.position.x > 0f && (playerTransform.position + offset).x > 0f ){
                        playerTransform.Translate(offset);
                }
                else{
                    playerTransform.position = ActiveStageScript.PlayerStandPosition.position;
                }
            }
            else{
                playerTransform.Translate(offset);
            }
            yield return null;
        }
        playerMain.myAnimatorControl.SetWalk(false);
        // Snaps to the exact stand point, since per-frame steps overshoot.
        playerTransform.position = ActiveStageScript.PlayerStandPosition.position;

        if(!ActiveStageScript.mySpawnManager.isBossCreateStage()){
            if(enemyToTransfer != null){
                // Places the held enemy on this stage and starts its waves.
                ActiveStageScript.ActivateStage(enemyToTransfer);
            }else{
                ActiveStageScript.ActivateStage();
            }
        }
        
        LevelState = eLevelState.ON_STAGE;
        yield return null;
    }

    public void OnBossDamaged(BaseEnemy enemyWillTransfer){
        if(!isInfinite){
            GameMenuControl.instance.SetBossHealthStatus(enemyWillTransfer.GetHealthPerct());
        }
        // Only moves from ON_STAGE. A level that is already changing or ending keeps its state.
        if(LevelState == eLevelState.ON_STAGE){
            LevelState = eLevelState.CHANGING_STAGE;
        }
    }

    public void OnLevelFinished(bool isWin){
        LevelState = eLevelState.ENDING;
        MainLevelManager.instance.OnLevelFinished(isWin);
    }

    public void OnBossWillArrive(Boss bossScript){
        if(!isInfinite){
            GameMenuControl.instance.StartBossComingUI(bossScript.Name);
        }
        
        CommonVariables.SetBossComing();
    }


    /// <summary>
    /// Front palette: the active stage and the four above it, using FrontPalatte[0..4]. Back
    /// palette: two stages below the active one, the active one, and three above it, using
    /// Palatte[0..5], so the active stage takes Palatte[2]. Stages that are out of range are
    /// skipped.
    /// </summary>
    public void SetColorsDirect(){
        Stages[ActiveStageNumb].myFront.color = MainLevelManager.instance.FrontPalatte[0];
        if(ActiveStageNumb + 1 < Stages.Count){ Stages[ActiveStageNumb + 1].myFront.color = MainLevelManager.instance.FrontPalatte[1]; }
        if(ActiveStageNumb + 2 < Stages.Count){ Stages[ActiveStageNumb + 2].myFront.color = MainLevelManager.instance.FrontPalatte[2]; }
        if(ActiveStageNumb + 3 < Stages.Count){ Stages[ActiveStageNumb + 3].myFront.color = MainLevelManager.instance.FrontPalatte[3]; }
        if(ActiveStageNumb + 4 < Stages.Count){ Stages[ActiveStageNumb + 4].myFront.color = MainLevelManager.instance.FrontPalatte[4]; }

        if(ActiveStageNumb > 1){Stages[ActiveStageNumb - 2].myBack.color = myActController.Palatte[0];}
        if(ActiveStageNumb > 0){Stages[ActiveStageNumb - 1].myBack.color = myActController.Palatte[1];}
        Stages[ActiveStageNumb].myBack.color = myActController.Palatte[2];
        if(ActiveStageNumb + 1 < Stages.Count){ Stages[ActiveStageNumb + 1].myBack.color = myActController.Palatte[3];}
        if(ActiveStageNumb + 2 < Stages.Count){ Stages[ActiveStageNumb + 2].myBack.color = myActController.Palatte[4];}
        if(ActiveStageNumb + 3 < Stages.Count){ Stages[ActiveStageNumb + 3].myBack.color = myActController.Palatte[5];}
    }

    /// <summary>
    /// Applies the same mapping as SetColorsDirect, but blends toward it each frame, so the colours
    /// slide one slot whenever ActiveStageNumb changes.
    /// </summary>
    IEnumerator ISetColors(){
        int activeLevel = ActiveStageNumb;

        // Runs until it is stopped by name or by StopAllCoroutines in Reset.
        while(true){
            // Blends a fraction of deltaTime times 7.5 each frame. At 60 fps that is about 12.5%
            // of the remaining gap per frame.
            Stages[ActiveStageNumb].myFront.color = Color.Lerp(Stages[ActiveStageNumb].myFront.color, MainLevelManager.instance.FrontPalatte[0], Time.deltaTime * 7.5f);
            if(ActiveStageNumb + 1 < Stages.Count){ Stages[ActiveStageNumb + 1].myFront.color = Color.Lerp(Stages[ActiveStageNumb + 1].myFront.color, MainLevelManager.instance.FrontPalatte[1], Time.deltaTime * 7.5f); }
            if(ActiveStageNumb + 2 < Stages.Count){ Stages[ActiveStageNumb + 2].myFront.color = Color.Lerp(Stages[ActiveStageNumb + 2].myFront.color, MainLevelManager.instance.FrontPalatte[2], Time.deltaTime * 7.5f); }
            if(ActiveStageNumb + 3 < Stages.Count){ Stages[ActiveStageNumb + 3].myFront.color = Color.Lerp(Stages[ActiveStageNumb + 3].myFront.color, MainLevelManager.instance.FrontPalatte[3], Time.deltaTime * 7.5f); }
            if(ActiveStageNumb + 4 < Stages.Count){ Stages[ActiveStageNumb + 4].myFront.color = Color.Lerp(Stages[ActiveStageNumb + 4].myFront.color, MainLevelManager.instance.FrontPalatte[4], Time.deltaTime * 7.5f); }

            if(ActiveStageNumb > 1){Stages[ActiveStageNumb - 2].myBack.color = Color.Lerp(Stages[ActiveStageNumb - 2].myBack.color, myActController.Palatte[0], Time.deltaTime * 7.5f);}
            if(ActiveStageNumb > 0){Stages[ActiveStageNumb - 1].myBack.color = Color.Lerp(Stages[ActiveStageNumb - 1].myBack.color, myActController.Palatte[1], Time.deltaTime * 7.5f);}
            Stages[ActiveStageNumb].myBack.color = Color.Lerp(Stages[ActiveStageNumb].myBack.color, myActController.Palatte[2], Time.deltaTime * 7.5f);
            if(ActiveStageNumb + 1 < Stages.Count){ Stages[ActiveStageNumb + 1].myBack.color = Color.Lerp(Stages[ActiveStageNumb + 1].myBack.color, myActController.Palatte[3], Time.deltaTime * 7.5f);}
            if(ActiveStageNumb + 2 < Stages.Count){ Stages[ActiveStageNumb + 2].myBack.color = Color.Lerp(Stages[ActiveStageNumb + 2].myBack.color, myActController.Palatte[4], Time.deltaTime * 7.5f);}
            if(ActiveStageNumb + 3 < Stages.Count){ Stages[ActiveStageNumb + 3].myBack.color = Color.Lerp(Stages[ActiveStageNumb + 3].myBack.color, myActController.Palatte[5], Time.deltaTime * 7.5f);}

            yield return null;
        }
    }
}
