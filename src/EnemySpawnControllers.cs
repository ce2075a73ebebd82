/*
 * Defines a single enemy wave entry and the base class for the component that runs a stage's
 * waves. A BaseSpawnController holds the stage's ordered EnemySpawn list, the index of the current
 * wave, and the enemies it has created so far. Subclasses override StartSpawner and
 * GetStageStatus, and call the base StartSpawner first so that myStageController is set before
 * GetFinishDelayTime reads it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnemySpawn{
    public GameObject prfEnemy;
    public bool WaitForDead;
    /// <summary>
    /// 0 lets the spawner pick a random side. Any other value picks the side by its sign.
    /// </summary>
    public int Direction = 0;
    public float FinishDelay = 1f;

    public EnemySpawn(GameObject prefab, float finishDelay, bool waitForDead, int direction = 0){
        this.prfEnemy = prefab;
        this.FinishDelay = finishDelay;
        this.WaitForDead = waitForDead;
        this.Direction = direction;
    }

    public bool isBoss(){
        // Assumes the prefab has a BaseEnemy component.
        return prfEnemy.GetComponent<BaseEnemy>().isBoss;
    }
}

public class BaseSpawnController : MonoBehaviour
{
    public int ActiveEnemySpawnNumb = 0;

    public List<EnemySpawn> Spawns = new List<EnemySpawn>();
    [HideInInspector]
    public StageController myStageController;
    [HideInInspector]
    public List<BaseEnemy> CreatedEnemies = new List<BaseEnemy>();
    [HideInInspector]
    public GameObject BossToEnable;
    public bool isBossPostphonedStage = false;

    // Start is called before the first frame update
    protected virtual void Start()
    {
        
    }

    /// <summary>
    /// True if the prefab of any spawn is a boss, not only the first one. LevelController uses this
    /// to tell apart the stages that bring a boss.
    /// </summary>
    public bool isBossCreateStage(){
        for (int i = 0; i < Spawns.Count; i++)
        {
            if(Spawns[i].prfEnemy.GetComponent<BaseEnemy>().isBoss){return true;}
        }
        return false;
    }

    public virtual void Reset(){
        CreatedEnemies.Clear();
        StopAllCoroutines();
    }

    public virtual void StartSpawner(){
        if(!myStageController){
            myStageController = GetComponent<StageController>();
        }
    }

    public virtual float GetStageStatus(){
        return 0f;
    }

    /// <summary>
    /// The level-wide delay wins when the level overrides stage settings. Otherwise the delay comes
    /// from the wave at ActiveEnemySpawnNumb, which must still be a valid index.
    /// </summary>
    protected float GetFinishDelayTime(){
        if(myStageController.myLevelController.OverrideStageSettings){
            return myStageController.myLevelController.myGeneralStageSettings.FinishDelay;
        }else{
            return Spawns[ActiveEnemySpawnNumb].FinishDelay;
        }
    }
}
