/*
 * Plays the game end to end through the host, one test per behaviour. Each test starts an app with
 * preference settings and sends it tap, press, release and wait commands. It then checks the text
 * screens that come back, together with the game's singletons (level manager, point controller,
 * player). Screens are read with the static helpers from TestGame. The helpers here find an
 * enemy's x, wait without firing until a screen condition holds, and pick the shot button that
 * faces a given x.
 */
using System.Linq;
using Host;
using SA.CrossPlatform.InApp;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    /// <summary>Playing a game: fights, stages, bosses, death and armour, played through the host's scene.</summary>
    public class PlayTests
    {
        /// <summary>
        /// Passed to Start by every test except the tutorial one, which starts bare as a first
        /// launch.
        /// </summary>
        const string Played = "PREF_IS_FIRST_PLAY=0";

        /// <summary>
        /// Takes the first screen line that begins with `kind` and parses its third space-separated
        /// token as the x position. First() throws when no such line is on screen, so callers only
        /// use it once an enemy is known to be shown.
        /// </summary>
        static float EnemyX(string screen, string kind = "enemy ")
        {
            return Number(Lines(screen, kind).First().Split(' ')[2]);
        }

        /// <summary>Lets the game run, without firing, until the screen shows what `done` looks for.</summary>
        static string WaitFor(App app, System.Func<string, bool> done)
        {
            // Gives up after 100 steps of 0.1 s, so at most about ten seconds of game time pass
            // before the test fails.
            for (int i = 0; i < 100; i++)
            {
                string screen = app.Do("wait 0.1", "show");
                if (done(screen))
                {
                    return screen;
                }
            }
            throw new Xunit.Sdk.XunitException("the game never got there");
        }

        static string SideOf(float x)
        {
            // An x of exactly zero counts as left.
            return x > 0 ? "RightShot" : "LeftShot";
        }

        [Fact]
        public void PlayLevel_StartsTheFurthestUnlock_KillsScoreAndPayGold_AClearedFloorTakesThePlayerUpToTheNextWave()
        {
            // A last level of 1 means level 2 is the furthest unlock, so Play opens "LEVEL 2".
            var app = Start(Played, "LAST_LEVEL=1");
            string screen = app.Do("tap OK", "tap Play", "show");
            Assert.Equal("LEVEL 2", Value(screen, "Floor"));
            Assert.Contains("floor statuses: floor+ boss-", screen);
            int gold = int.Parse(Value(screen, "Gold"));

            // Fights until the player stands on floor 1 and that floor's enemies have appeared.
            screen = app.Fight(s => s.Contains("floor 1") && Lines(s, "enemy ").Length > 0);

            Assert.Contains("player 0.00 3.00", screen);   // floor 1's stand point
            Assert.Equal("20", Value(screen, "Score"));    // floor 0's two walkers
            // Each of the two walkers pays one gold, on top of 10 score each.
            Assert.Equal(gold + 2, int.Parse(Value(screen, "Gold")));
            LevelController level = MainLevelManager.instance.ActiveLevelScript;
            // After the climb, stage 1's front takes the manager's first front colour and stage
            // 0's back takes the act's second palette colour.
            Assert.Equal(MainLevelManager.instance.FrontPalatte[0].ToString(), level.Stages[1].myFront.color.ToString());
            Assert.Equal(level.myActController.Palatte[1].ToString(), level.Stages[0].myBack.color.ToString());
        }

        [Fact]
        public void TheLaserShowsWhileAiming_AndStopsAtTheEnemy()
        {
            var app = Start(Played);
            // Only presses, without releasing, so the gun stays in its aiming state with the laser
            // showing.
            float walker = EnemyX(app.Do("tap OK", "tap Play", "wait 0.5", "show"));
            app.Do("press " + SideOf(walker), "wait 0.3");

            Gun gun = PlayerCreator.ActivePlayerMain.myWeaponControl.myGun;
            // The walker's x is read again after the wait because it kept walking while the gun
            // aimed.
            walker = EnemyX(app.Run("show"));
            Assert.True(gun.DirectionChecker.gameObject.activeSelf);
            // From the laser's start to the near side of the walker's body (0.5 wide).
            float toBody = Mathf.Abs(walker - gun.DirectionChecker.position.x) - 0.25f;
            // The laser end is allowed 0.1 either side of the body edge.
            Assert.InRange(gun.Laser.GetPosition(1).x, toBody - 0.1f, toBody + 0.1f);
        }

        // The revolver fires a burst of two bullets of 1 damage: a walker (health 2) dies of one burst.
        [Theory]
        [InlineData("0.2", "10", 0, null)]      // level: both in the body
        [InlineData("0.55", "30", 2, "x2")]     // raised: both in the head, the kill's score times three
        public void ABurstKillsAWalker_LevelShotsHitItsBody_RaisedOnesItsHeadAndMultiplyTheScore(string aim, string score, int headshots, string hud)
        {
            // Selects the revolver and marks it unlocked so the burst comes from that gun.
            var app = Start(Played, "SELECTED_GUN=1", "GUN_RevolverIS_UNLOCKED=1");
            float walker = EnemyX(app.Do("tap OK", "tap Play", "wait 0.5", "show"));
            // The hold time sets how far the aim rises before the release fires: 0.2 s stays
            // level, while 0.55 s reaches the head. A head kill's 10 points become 30.
            string screen = app.Do("press " + SideOf(walker), "wait " + aim, "release " + SideOf(walker), "wait 0.3", "show");

            Assert.Empty(Lines(screen, "enemy "));
            Assert.Equal(score, Value(screen, "Score"));
            Assert.Equal(headshots, PointController.instance.HeadshotBonus);
            Assert.Equal(hud, Value(screen, "HeadshotBonus"));
        }

        [Fact]
        public void AnArmouredGunmansHelmetTakesTheFirstHeadHitAndFalls_TheNextTakesHealth()
        {
            // Player armour is on too, so the helmet lookup below has to exclude the one under the
            // PlayerMain.
            var app = Start(Played, "LAST_LEVEL=2", "PLAYER_ARMOR=1");   // level 3 has an armoured gunman on floor 1
            app.Do("tap OK", "tap Play");
            // Fights until the armoured gunman shows, then aims at whichever side it is on.
            string side = SideOf(EnemyX(app.Fight(s => s.Contains("enemy ArmouredGunman")), "enemy ArmouredGunman"));
            app.Run("wait 0.3");
            BaseArmor helmet = Object.FindObjectsOfType<HelmetArmor>().Single(h => !h.GetComponentInParent<PlayerMain>());

            // A 0.45 s hold aims at the head. The helmet takes the burst and drops off, becoming
            // non-kinematic, and the gunman's health stays at 2.
            string screen = app.Do("press " + side, "wait 0.45", "release " + side, "wait 0.3", "show");
            Assert.Equal(0, helmet.HitCount);
            Assert.False(helmet.GetComponent<Rigidbody2D>().isKinematic);
            Assert.EndsWith("health 2", Lines(screen, "enemy ArmouredGunman").Single());

            // With the helmet gone, the same head shot now lowers health from 2 to 1.
            screen = app.Do("wait 0.4", "press " + side, "wait 0.45", "release " + side, "wait 0.3", "show");
            Assert.EndsWith("health 1", Lines(screen, "enemy ArmouredGunman").Single());
        }

        [Fact]
        public void Boss_ShowsItsNameAndBar_EachHitLowersTheBarAndCarriesItUp_ItsDeathWinsTheLevel()
        {
            // A high score of 100 is set so the final assertions can show the run's score
            // replacing it.
            var app = Start(Played, "PREF_HIGHSCORE=100");
            app.Do("tap OK", "tap Play");
            string screen = app.Fight(s => s.Contains("BossHealthBar: 100%"));
            Assert.Equal("BIG TONY", Value(screen, "BossName"));

            // Stops at the first hit, when the boss shows health 3 and the bar is below full.
            screen = app.Fight(s => s.Contains("enemy Boss_1_1") && s.Contains("health 3"));
            Assert.Equal("1", Value(screen, "BossDamage"));
            Assert.True(int.Parse(Value(screen, "BossHealthBar").TrimEnd('%')) < 100);
            // The boss lands on the floor above (its feet at 9), and the player follows it.
            screen = app.Fight(s => s.Contains("player 0.00 9.00") && Lines(s, "enemy Boss_1_1").Any(l => l.Contains(" 9.50 ")));
            // Floors sit 3 apart (player at 3, 6, 9), so the boss line's 9.50 places it on the
            // floor above.
            Assert.Equal("75%", Value(screen, "BossHealthBar"));

            screen = app.Fight(s => s.Contains("menus: end"));
            int score = int.Parse(Value(screen, "EndScore"));
            Assert.Equal("LEVEL:2", Value(screen, "NextLevel"));
            Assert.Contains("Continue", Value(screen, "buttons"));
            // Beating level 1 stores 1 as the last level, and the end menu offers level 2.
            Assert.Equal(1, MainLevelManager.instance.GetLastLevel());
            Assert.True(score > 100);
            Assert.Equal(score, PointController.instance.GetHighScore());
            Assert.True(Mathf.Abs(PlayerCreator.ActivePlayerMain.transform.position.x) >= 5.5f);   // walked off
        }

        [Fact]
        public void DeathAndArmour_TheFirstTouchBreaksTheHelmet_TheSecondTheBodyArmour_TheThirdKills()
        {
            var app = Start(Played, "PLAYER_ARMOR=1");
            app.Do("tap OK", "tap Play");
            PlayerOutfitController outfit = PlayerCreator.ActivePlayerMain.myOutfit;
            BaseArmor helmet = outfit.objHelmet.GetComponent<BaseArmor>(), body = outfit.objBodyArmor.GetComponent<BaseArmor>();

            // Each walker that touches the player dies and scores 10. The first touch knocks off
            // only the helmet, and the body armour stays kinematic.
            string screen = WaitFor(app, s => s.Contains("Score: 10"));   // the walker touching the player dies
            Assert.Contains("armour", Lines(screen, "player ").Single());
            Assert.False(helmet.GetComponent<Rigidbody2D>().isKinematic);
            Assert.True(body.GetComponent<Rigidbody2D>().isKinematic);

            // The second touch, at score 20, drops the body armour and the player line loses its
            // "armour" mark.
            WaitFor(app, s => s.Contains("Score: 20"));
            screen = app.Do("wait 0.3", "show");
            Assert.DoesNotContain("armour", Lines(screen, "player ").Single());
            Assert.False(body.GetComponent<Rigidbody2D>().isKinematic);

            // The third touch kills. The front effector's "Red" trigger has fired once by then.
            screen = WaitFor(app, s => s.Contains(" dead"));
            Assert.Equal(1, GameMenuControl.instance.FrontEffector.GetTrigger("Red"));
            screen = app.Do("wait 0.5", "show");
            // The third token of the player line is its height, which drops below 2.5 from floor 1
            // at 3.
            Assert.True(Number(Lines(screen, "player ").Single().Split(' ')[2]) < 2.5f);   // falls from floor 1 (at 3)
            screen = app.Do("wait 0.5", "show");
            Assert.Contains("menus: end", screen);
            Assert.Equal("20", Value(screen, "EndScore"));
            // After a death the end menu offers no Continue.
            Assert.Equal("Restart, MainMenu, Leaderboard", Value(screen, "buttons"));
        }

        // Armour bought again during a game, after both pieces broke, takes two hits again before the third kills.
        [Fact]
        public void DeathAndArmour_ArmourOnAgainInAGame_BreaksAgain()
        {
            var app = Start(Played, "PLAYER_ARMOR=1");
            app.Do("tap OK", "tap Play");
            // Waits for both armour pieces to break before re-equipping.
            WaitFor(app, s => s.Contains("Score: 20"));
            Assert.DoesNotContain("armour", Lines(app.Do("wait 0.3", "show"), "player ").Single());

            // Feeds a purchased-transaction update to the store observer, which puts the armour
            // back on mid-game.
            new MyTransactionObserver().OnTransactionUpdated(new UM_Transaction("com.rennelio.hitmanaccess", UM_TransactionState.PURCHASED));
            Assert.Contains("armour", Lines(app.Do("wait 0.1", "show"), "player ").Single());
            // The death needs a touch and a gunman's two bullets: the helmet, the body armour and
            // the kill.
            WaitFor(app, s => s.Contains(" dead"));   // a touch and a gunman's two bullets
        }

        [Fact]
        public void AGunmanLeftAliveShootsThePlayer()
        {
            var app = Start(Played);
            app.Do("tap OK", "tap Play");
            // Fights only until the walkers are gone and a gunman remains, then stops firing.
            app.Fight(s => s.Contains("enemy Gunman") && !s.Contains("enemy Walker"));
            string screen = WaitFor(app, s => s.Contains(" dead"));
            Assert.Contains("enemy Gunman", screen);
        }

        [Fact]
        public void EndMenu_ContinueStartsTheNextLevel_RestartTheSame_LeaderboardShowsTheHighScore_MainMenuReturns()
        {
            // Auto login lets the Leaderboard tap report a score.
            var app = Start(Played, "AUTO_LOG_IN=1");
            app.Do("tap OK", "tap Play");
            string end = app.Fight(s => s.Contains("menus: end"));

            string screen = app.Do("tap Continue", "show");
            Assert.Equal("LEVEL 2", Value(screen, "Floor"));
            Assert.Contains("floor 0", screen);
            Assert.Equal("0", Value(screen, "Score"));

            // Four seconds without firing lets a walker kill the player on level 2.
            Assert.Contains("menus: end", app.Do("wait 4", "show"));   // a walker gets the player
            // The leaderboard still reports the first run's end score as the best, since the level
            // 2 run scored lower.
            Assert.Contains("[leaderboard] YOUR_LEADERBOARD_ID: " + Value(end, "EndScore") + " (best)", app.Run("tap Leaderboard"));
            screen = app.Do("tap Restart", "show");
            Assert.Equal("LEVEL 2", Value(screen, "Floor"));
            Assert.Contains("state GAME", screen);

            app.Run("wait 4");
            Assert.Contains("menus: main", app.Do("tap MainMenu", "show"));
        }

        [Fact]
        public void Pause_FreezesTheEnemies_ResumeGoesOn_RestartAndHomeEndTheGame()
        {
            var app = Start(Played);
            string screen = app.Do("tap OK", "tap Play", "wait 1", "tap Pause", "show");
            Assert.Contains("menus: pause", screen);
            float walker = EnemyX(screen);
            // While paused, an enemy's x does not change over a second of waiting.
            Assert.Equal(walker, EnemyX(app.Do("wait 1", "show")));

            Assert.NotEqual(walker, EnemyX(app.Do("tap Resume", "wait 0.2", "show")));

            screen = app.Do("wait 0.5", "tap Pause", "tap Restart", "wait 0.5", "show");
            Assert.Contains("menus: game", screen);
            // After Restart the first walker is a fresh one, still more than 2.5 away.
            Assert.True(Mathf.Abs(EnemyX(screen)) > 2.5f);   // a new first walker
            Assert.Contains("menus: main", app.Do("tap Pause", "tap Home", "show"));
        }

        [Fact]
        public void ActFinished_TheDeadListPaysTheReward_ThenTheEndlessLevelBuildsAFloorPerFloorCleared()
        {
            // A last level of 11 is the last level of the last act, so winning it opens the dead
            // list.
            var app = Start(Played, "LAST_LEVEL=11");   // the last level of the last act
            app.Do("tap OK", "tap Play");
            string screen = app.Fight(s => s.Contains("menus: dead list"));
            Assert.Equal("CASINO GANG", Value(screen, "GangName"));
            Assert.Equal(6, Lines(screen, "Boss").Count(l => l.EndsWith("Status: DEAD")));
            Assert.Equal("1000", Value(screen, "Reward"));

            int gold = PointController.instance.Gold;
            screen = app.Do("tap GetReward", "show");
            // GetReward adds the 1000 reward to the gold held before the tap.
            Assert.Equal(gold + 1000, PointController.instance.GetGold());
            Assert.Equal("LEVEL INF.", Value(screen, "NextLevel"));

            screen = app.Do("tap Continue", "show");
            // The endless level shows no floor label and no floor statuses.
            Assert.Equal("", Value(screen, "Floor"));
            Assert.DoesNotContain("floor statuses", screen);
            LevelController level = MainLevelManager.instance.ActiveLevelScript;
            Assert.True(level.isInfinite);
            // It starts with 3 stages and adds one stage per floor cleared, so reaching floor 2
            // gives 5 stages. Stage 4 then sits at 4 × 3 = 12.
            Assert.Equal(3, level.Stages.Count);
            app.Fight(s => s.Contains("floor 2"));
            Assert.Equal(5, level.Stages.Count);
            Assert.Equal(12f, level.Stages[4].transform.position.y);
        }

        [Fact]
        public void Tutorial_TheRightArrowUntilARightPress_ThenOnFloor2TheLeftArrowUntilALeftPress()
        {
            // Without prefs this is a first launch, so the tutorial arrows show.
            var app = Start();   // the first launch
            app.Do("tap OK", "tap Play");
            app.Fight(s => Value(s, "TutorialArrow") == "HOLD RightShot");
            // The arrow clears as soon as the matching button is pressed.
            Assert.Null(Value(app.Do("press RightShot", "wait 0.1", "show"), "TutorialArrow"));
            app.Run("release RightShot");

            // Floor 2's stand point is at height 6.
            string screen = app.Fight(s => s.Contains("player 0.00 6.00"));   // on floor 2
            Assert.Equal("HOLD LeftShot", Value(screen, "TutorialArrow"));
            Assert.Null(Value(app.Do("press LeftShot", "wait 0.1", "show"), "TutorialArrow"));
        }

        [Fact]
        public void Difficulty_WalkersAreFasterOnHigherLevels_AndAQuarterFasterOnceTheBossCame()
        {
            // Waits for a walker more than 2.5 away so it keeps walking through the sample. It
            // then doubles the distance covered in 0.5 s to get units per second.
            float Speed(App app)
            {
                string screen = app.Fight(s => s.Contains("enemy Walker") && Mathf.Abs(EnemyX(s, "enemy Walker")) > 2.5f);
                return Mathf.Abs(EnemyX(screen, "enemy Walker") - EnemyX(app.Do("wait 0.5", "show"), "enemy Walker")) * 2;
            }

            var first = Start(Played);
            first.Do("tap OK", "tap Play");
            Assert.InRange(Speed(first), 1.475f, 1.525f);   // 1.5 on level 1
            first.Fight(s => s.Contains("floor 3"));         // above the boss floor
            // Above the boss floor walkers are a quarter faster: 1.5 × 1.25 = 1.875.
            Assert.InRange(Speed(first), 1.85f, 1.9f);

            var later = Start(Played, "LAST_LEVEL=10");      // level 11: 1.5 + 0.01 a level
            later.Do("tap OK", "tap Play");
            // Level 11 adds ten steps of 0.01: 1.5 + 0.1 = 1.6.
            Assert.InRange(Speed(later), 1.575f, 1.625f);
        }
    }
}
