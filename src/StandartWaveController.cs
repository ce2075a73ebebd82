/*
 * Spawner that runs a stage's waves in order inside one coroutine. Each wave creates one enemy at
 * the stage's spawn point, can wait for kills, then waits its finish delay. After the last wave,
 * it shows any held enemy given by StageController.ActivateStage, waits until every tracked enemy
 * is gone, and then tells the level that the stage is finished, unless the stage creates a boss or
 * holds an enemy. CreatedEnemies is pruned by polling, not by death events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StandartWaveController : BaseSpawnController
{
    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
    }

    public override void Reset()
    {
        base.Reset();
        StopAllCoroutines();
        ActiveEnemySpawnNumb = 0;
        BossToEnable = null;
        CreatedEnemies.Clear();
    }

    public override float GetStageStatus()
    {
        // Share of waves already passed. Example: 2 of 4 gives 0.5.
        return (float)ActiveEnemySpawnNumb / Spawns.Count;
    }

    public override void StartSpawner(){
        base.StartSpawner();
        StartCoroutine(ISpawner());
    }

    IEnumerator ISpawner(){
        yield return new WaitForSeconds(0.25f);
        while(ActiveEnemySpawnNumb <= Spawns.Count - 1){
            EnemySpawn activeWave = Spawns[ActiveEnemySpawnNumb];
            
            float signX = 1f;
            if(activeWave.Direction == 0){
                // Direction 0 picks the side at random. Otherwise the side follows the sign of
                // Direction.
                signX = Mathf.Sign(Random.Range(-1f, 1f));
            }else{
                signX = Mathf.Sign(activeWave.Direction);
            }
            // True for every wave on a boss stage. Each wave announces the boss and waits 1 s
            // before it spawns.
            if(isBossCreateStage()){
                MainLevelManager.instance.ActiveLevelScript.OnBossWillArrive(activeWave.prfEnemy.GetComponent<Boss>());
                yield return new WaitForSeconds(1f);
            }

            // Lifts the spawn point by the prefab's lowest point offset so the enemy stands on the
            // floor. x is mirrored to the chosen side.
            Vector2 instPos = myStageController.InstantiatePosition.position + new Vector3(0, Mathf.Abs(activeWave.prfEnemy.GetComponent<BaseEnemy>().LowestPoint.localPosition.y), 0f);
            instPos.x = signX * instPos.x;
            GameObject obj = EnemyCreator.instance.CreateEnemy(activeWave.prfEnemy, instPos);
            
            CreatedEnemies.Add(obj.GetComponent<BaseEnemy>());
            
            yield return new WaitForSeconds(0.25f);

            if(activeWave.WaitForDead){
                while (CreatedEnemies.Count > 1)//must be 1, because player does not refresh its variables
                {
                    RefreshCreatedEnemies();

                    yield return null;
                } 
            }

            // The wave counter moves on only after this delay, so GetStageStatus lags behind the
            // actual spawns.
            yield return new WaitForSeconds(GetFinishDelayTime());
            ActiveEnemySpawnNumb++;

            yield return null;
        }
        // An enemy held in the list by StageController.ActivateStage also counts toward
        // CreatedEnemies here.
        if(BossToEnable){
            // Once set, this stops this spawner from reporting the stage as finished.
            isBossPostphonedStage = true;
            while (CreatedEnemies.Count > 1)//must be 1, because player does not refresh its variables
                {
                    RefreshCreatedEnemies();
                    yield return new WaitForSeconds(0.25f);
                } 
            BossToEnable.SetActive(true);
            // Assumes the held enemy has an EnemyBossMissile component.
            BossToEnable.GetComponent<EnemyBossMissile>().Restart();
        }
        // Waits for every tracked enemy, including the one just shown, checking every 0.25 s.
        while (CreatedEnemies.Count > 0)
            {
                RefreshCreatedEnemies();
                yield return new WaitForSeconds(0.25f);
            } 
        // Boss and held-enemy stages end through other paths, so only plain stages call
        // OnStageFinished.
        if(!isBossPostphonedStage && !isBossCreateStage()){
            myStageController.GetLevelController().OnStageFinished();
        }
        yield return null;
    }

    void RefreshCreatedEnemies(){
        for (int i = 0; i < CreatedEnemies.Count; i++)
        {
            // Unity's == null is also true for destroyed objects. Stepping i back keeps the
            // element that shifted into slot i from being skipped.
            if(CreatedEnemies[i] == null || CreatedEnemies[i].isDead){
                CreatedEnemies.RemoveAt(i);
                i--;
            }
        }
    }
}
