/*
 * Serializable stage data: the enemy spawn sets, a finish delay, a BossComeStage number and the
 * boss prefab.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StageSettings
{
    public List<EnemySpawnSet> SpawnSets = new List<EnemySpawnSet>();

    public float FinishDelay;

    public int BossComeStage;
    public GameObject prfBoss;
}

[System.Serializable]
public class EnemySpawnSet
{
    public List<EnemySpawn> Spawns = new List<EnemySpawn>();
}
