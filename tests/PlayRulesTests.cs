using System.Linq;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    /// <summary>The rules the playing jobs rest on, read off the game's own objects in the host's scene.</summary>
    public class PlayRulesTests
    {
        // Levels are numbered across the acts, six to an act; past the last act comes the endless level.
        [Theory]
        [InlineData(7, 1, 1, "LEVEL 8")]
        [InlineData(12, -1, 0, "")]
        public void Play_StartsTheLevelOfTheLastUnlock_InItsAct_OrTheEndlessLevelPastTheActs(int last, int act, int level, string shown)
        {
            var app = Start("PREF_IS_FIRST_PLAY=0", "LAST_LEVEL=" + last);
            string screen = app.Do("tap OK", "tap Play", "show");

            MainLevelManager levels = MainLevelManager.instance;
            ActController expected = act < 0 ? levels.InfiniteActController : levels.Acts[act];
            Assert.Same(expected, levels.ActiveActScript);
            Assert.Same(expected.myLevels[level], levels.ActiveLevelScript);
            Assert.Equal(shown, Value(screen, "Floor"));
            var all = levels.Acts.Append(levels.InfiniteActController).SelectMany(a => a.myLevels);
            Assert.Equal(new[] { levels.ActiveLevelScript }, all.Where(l => l.gameObject.activeSelf));
        }

        [Theory]
        [InlineData(11, 12)]   // the last level of the last act unlocks the endless level
        [InlineData(12, 12)]   // which stays the furthest unlock
        public void AWin_UnlocksTheNextLevel_UpToTheEndlessLevel(int last, int next)
        {
            Start("LAST_LEVEL=" + last);
            MainLevelManager.instance.IncreaseLastLevel();
            Assert.Equal(next, MainLevelManager.instance.GetLastLevel());
        }

        // Floor 0 keeps its own waves; the floors below the boss floor take a spawn set, the boss floor only the
        // boss, the floors above the first two waves of a set, which the settings keep whole.
        [Fact]
        public void OverriddenFloors_TakeSpawnSets_TheBossOnItsFloor_AtMostTwoWavesAbove_AndLeaveTheSetsWhole()
        {
            Start();
            MainLevelManager levels = MainLevelManager.instance;
            foreach (LevelController level in levels.Acts.SelectMany(a => a.myLevels))
            {
                StageSettings settings = level.myGeneralStageSettings;
                var waves = level.Stages.Select(s => s.mySpawnManager.Spawns).ToList();
                Assert.Equal(new[] { 2, 3, 2, 3 }, settings.SpawnSets.Select(s => s.Spawns.Count));
                Assert.Equal(new[] { "Walker", "Walker" }, waves[0].Select(w => w.prfEnemy.name));
                Assert.Contains(settings.SpawnSets, s => s.Spawns.SequenceEqual(waves[1]));
                Assert.Same(settings.prfBoss, waves[2].Single().prfEnemy);
                Assert.Same(settings.prfBoss.GetComponent<Boss>(), level.GetBossOfLevel());
                Assert.Contains(settings.SpawnSets, s => s.Spawns.Take(2).SequenceEqual(waves[3]));
            }
            LevelController endless = levels.InfiniteActController.myLevels[0];
            Assert.Equal(new[] { "Walker", "Gunman", "Jumper" }, endless.Stages.Select(s => s.mySpawnManager.Spawns[0].prfEnemy.name));
        }

        // H: a headshot, B: a body hit, F: the player moves to the next floor; then a kill of 10.
        [Theory]
        [InlineData("H", 10)]
        [InlineData("HH", 30)]
        [InlineData("HHB", 10)]
        [InlineData("HHF", 10)]
        public void AKillScoresTimesOneMoreThanTheHeadshotsInARow_FromTwo(string hits, int score)
        {
            var app = Start("PREF_IS_FIRST_PLAY=0");
            app.Do("tap OK", "tap Play");
            foreach (char hit in hits)
            {
                if (hit == 'F')
                {
                    PointController.instance.ResetForNewStage();
                }
                else
                {
                    MainLevelManager.instance.ActiveLevelScript.OnAnEnemyHit(hit == 'H');
                }
            }
            PointController.instance.AddScore(10);
            Assert.Equal(score, PointController.instance.Score);
        }

        // Walkers' speed and gunmen's delay before the first shot follow the furthest unlock, up to caps; a boss
        // coming makes walkers a quarter faster.
        [Theory]
        [InlineData(12, 1.62f, 1.24f, 2.025f)]
        [InlineData(80, 2.16f, 1.0f, 2.7f)]
        public void Difficulty_FollowsTheLastUnlockUpToItsCaps_ABossComingSpeedsTheWalkers(int last, float walk, float fireDelay, float bossWalk)
        {
            Start("LAST_LEVEL=" + last);
            Assert.Equal(walk, CommonVariables.EnemyMeleeMovementSpeed, 3);
            Assert.Equal(fireDelay, CommonVariables.FireDelayAfterStop, 3);

            CommonVariables.SetBossComing();
            Assert.Equal(bossWalk, CommonVariables.EnemyMeleeMovementSpeed, 3);
            Assert.Equal(fireDelay, CommonVariables.FireDelayAfterStop, 3);
        }
    }
}
