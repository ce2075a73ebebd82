/*
 * One floor of a level: its stand and spawn points, front and back sprites, stairs, elevator light
 * and spawn controller. Start randomly picks which stair is shown, and LevelController reads
 * StairDirection to set the walk direction. ActivateStage turns on the elevator light and starts
 * the spawner. The overload that takes an enemy first places an existing enemy on this floor and
 * hides it, so the spawner shows it once the waves are done. Reset stops the stage and clears its
 * spawner.
 */
using UnityEngine;

public class StageController : MonoBehaviour
{
    public BaseSpawnController mySpawnManager;
    [HideInInspector]
    public LevelController myLevelController;
    public Transform PlayerStandPosition;
    public Transform InstantiatePosition;
    public Elevator myElavator;
    public SpriteRenderer myFront;
    public SpriteRenderer myBack;
    public float Height = 3f;
    public int StairDirection = 1;
    public GameObject RightStair;
    public GameObject LeftStair;
    public StageCustumizer myCustomizer;

    void Start()
    {
        myFront.gameObject.SetActive(true);

        if(!myCustomizer){
            myCustomizer = GetComponent<StageCustumizer>();
        }

        // Mathf.Sign returns 1 for 0, so a draw of exactly 0 counts as right.
        StairDirection = (int)Mathf.Sign(Random.Range(-1f, 1f));
        if(StairDirection == 1){
            RightStair.SetActive(true);
            LeftStair.SetActive(false);
        }else{
            RightStair.SetActive(false);
            LeftStair.SetActive(true);
        }
    }

    public void Reset(){
        if(!myCustomizer){
            myCustomizer = GetComponent<StageCustumizer>();
        }
        StopAllCoroutines();
        myElavator.SetLight(false);
        mySpawnManager.Reset();
    }

    public LevelController GetLevelController(){
        if(!myLevelController){
            myLevelController = GetComponentInParent<LevelController>();
        }
        return myLevelController;
    }

    public void ActivateStage(){
        if(!myLevelController){
            myLevelController = GetComponentInParent<LevelController>();
        }
        myElavator.SetLight(true);
        mySpawnManager.StartSpawner();
    }

    public void ActivateStage(BaseEnemy withEnemy){
        if(!myLevelController){
            myLevelController = GetComponentInParent<LevelController>();
        }

        float signX = Mathf.Sign(Random.Range(-1f, 1f));

        // Raises the spawn point by the depth of the enemy's lowest point, so its feet rest on the
        // spawn height.
        Vector2 instPos = InstantiatePosition.position + new Vector3(0, Mathf.Abs(withEnemy.LowestPoint.localPosition.y), 0f);
        // Mirrors x at random, so the enemy appears on the left or the right.
        instPos.x = signX * instPos.x;
        withEnemy.transform.position = instPos;
        withEnemy.Rescale();

        // Added to CreatedEnemies, so the spawner counts it while it is still hidden.
        mySpawnManager.CreatedEnemies.Add(withEnemy);
        withEnemy.gameObject.SetActive(false);
        // The spawner coroutine turns this on after all waves have been sent.
        mySpawnManager.BossToEnable = withEnemy.gameObject;
        myElavator.SetLight(true);
        mySpawnManager.StartSpawner();
    }
}
