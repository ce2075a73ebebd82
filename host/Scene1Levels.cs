// Host: scene 1 (the game), part 2 of 3: the levels: two acts of six levels (four floors 3 units apart each,
// overridden stage settings with spawn sets and a boss prefab of its own) and the endless act (one level of three
// floors, no boss); also the floor builder used for the stage prefab.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.B;

namespace Host {
    static partial class Scene1 {
        static readonly string[] ActNames = { "DOCKS GANG", "CASINO GANG" };

        /// <summary>
        /// This needs Managers to have run first, for `levels`, and Prefabs, for the enemies, props
        /// and stage template. Acts pay 500 and 1000; the endless act pays 0.
        /// </summary>
        static void Levels() {
            var root = Go("Levels");
            levels.LevelsParent = root.transform;
            for (int a = 0; a < 2; a++) {
                var act = Act(root, ActNames[a], 500 * (a + 1), a == 0 ? C(.3f, .5f, .8f) : C(.8f, .35f, .3f));
                for (int l = 0; l < 6; l++) {
                    // Every one of the twelve levels builds its own boss prefab, and bosses come
                    // at stage 2.
                    var settings = new StageSettings {
                        FinishDelay = 1f, BossComeStage = 2, prfBoss = Boss(a, l),
                        SpawnSets = L(Set(W(walker, false), W(gunman, true)),
                                      Set(W(jumper, false), W(walker, false), W(walker, true)),
                                      Set(W(armoured, true), W(walker, true)),
                                      Set(W(gunman, false), W(jumper, true), W(walker, true))) };
                    // Floor 0 keeps its own spawns; the level replaces the others from its settings.
                    Level(act, $"Level_{a + 1}_{l + 1}", settings, 4, f => f == 0 ? L(W(walker, false), W(walker, true)) : new List<EnemySpawn>());
                }
                levels.Acts.Add(act);
            }
            var endless = Act(root, "ENDLESS", 0, C(.45f, .7f, .4f));
            // With null settings the level keeps its own floors' spawns, and a fresh StageSettings
            // is made. Floor 0 gets walkers, floor 1 a gunman, and floor 2 a jumper, each followed
            // by a walker that must die.
            var level = Level(endless, "Level_Endless", null, 3, f => f == 0 ? L(W(walker, false), W(walker, true))
                : f == 1 ? L(W(gunman, true), W(walker, true)) : L(W(jumper, false), W(walker, true)));
            level.isInfinite = true;
            // Built inactive, so only the endless act's controller can bring it in.
            level.gameObject.SetActive(false);
            levels.InfiniteActController = endless;
        }

        /// <summary>
        /// Every spawn here uses a delay of 1; the flag says whether to wait for the enemy's death.
        /// </summary>
        static EnemySpawn W(GameObject enemy, bool waitForDead) => new EnemySpawn(enemy, 1f, waitForDead);

        static EnemySpawnSet Set(params EnemySpawn[] spawns) => new EnemySpawnSet { Spawns = spawns.ToList() };

        static ActController Act(GameObject parent, string name, int reward, Color color) {
            var act = Go(name, parent).AddComponent<ActController>();
            act.Name = name;
            act.Reward = reward;
            // Only the first palette entry is set; the others keep whatever ActController starts
            // with.
            act.Palatte[0] = color;
            act.ColorBodyPalette = L(C(.2f, .2f, .25f), C(.35f, .25f, .2f), C(.15f, .3f, .2f));
            act.ColorHeadPalette = L(C(.95f, .8f, .65f), C(.75f, .55f, .4f), C(.5f, .35f, .25f));
            act.Set = new CustimizationSet { prfBottom = L(props[0], props[1]), prfMidItems = L(props[2], props[3]), prfTopItems = L(props[4], props[5]) };
            return act;
        }

        static LevelController Level(ActController act, string name, StageSettings settings, int floors, System.Func<int, List<EnemySpawn>> spawns) {
            var go = Go(name, act.gameObject);
            var level = go.AddComponent<LevelController>();
            level.OverrideStageSettings = settings != null;
            level.myGeneralStageSettings = settings ?? new StageSettings();
            // Each level lists the one shared stage template.
            level.prfStages = L(stagePrefab);
            // The spawn function is called once per floor index, from 0 to floors - 1, and floors
            // are FloorHeight apart.
            for (int f = 0; f < floors; f++) Floor("Floor_" + f, go, f * FloorHeight, spawns(f));
            return level;
        }

        // A floor: the player stands at its origin, enemies come in at x = +-3.3 on it.
        static StageController Floor(string name, GameObject parent, float y, List<EnemySpawn> spawns) {
            var f = Go(name, parent, 0, y);
            var stage = f.AddComponent<StageController>();
            var waves = f.AddComponent<StandartWaveController>();
            waves.Spawns = spawns;
            stage.mySpawnManager = waves;
            stage.PlayerStandPosition = Go("PlayerStandPosition", f).transform;
            stage.InstantiatePosition = Go("InstantiatePosition", f, SpawnX).transform;
            // Z sets the drawing order against characters at z = 0: the front at -1 covers them,
            // while the elevator (8), stairs (9) and back (10) stay behind.
            var elevator = Go("Elevator", f, 0, 1.2f, 8).AddComponent<Elevator>();
            elevator.objLight = Sr("Light", elevator.gameObject).gameObject;
            stage.myElavator = elevator;
            stage.myFront = Sr("Front", f, 0, -.25f, -1);
            stage.myBack = Sr("Back", f, 0, 1.5f, 10);
            // The floor's height is the same FloorHeight used to space the floors.
            stage.Height = FloorHeight;
            stage.RightStair = Sr("RightStair", f, 2.6f, 1.5f, 9).gameObject;
            stage.LeftStair = Sr("LeftStair", f, -2.6f, 1.5f, 9).gameObject;
            var custom = f.AddComponent<StageCustumizer>();
            custom.isCustumizeEnabled = true;
            custom.EnvParent = Go("Env", f).transform;
            stage.myCustomizer = custom;
            return stage;
        }
    }
}
