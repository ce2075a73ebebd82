// The menus, shops and services, each played through the host's scene as a player does.
using System.IO;
using System.Linq;
using Host;
using SA.CrossPlatform.InApp;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Splits the line on comma and space into the names of the screen's tappable buttons.
        /// </summary>
        static string[] Buttons(string screen) => Value(screen, "buttons").Split(", ");

        /// <summary>
        /// The open menus, in the order the screen lists them; at launch the reward dialog follows
        /// main.
        /// </summary>
        static string[] Menus(string screen) => Value(screen, "menus").Split(", ");

        static int Gold(App app) => int.Parse(Value(app.Run("show"), "Gold"));

        /// <summary>The numbers (1-based) of the tiles named PREFIX whose state line reads STATE.</summary>
        static int[] Marked(string screen, string prefix, string state) =>
            Lines(screen, prefix).Where(l => l.EndsWith("State: " + state)).Select(l => int.Parse(l.Substring(prefix.Length, l.IndexOf("State") - prefix.Length))).ToArray();

        [Fact]
        public void GunShop_OpensBelow_LockedCoverTakesTheTap_UnlockRollsAPageGun_UpgradeRaisesTheLevel()
        {
            // 1300 gold plus a launch reward of 50 to 200 pays the 1000 page unlock and a 250
            // upgrade. That leaves 50 to 200, too little for a second unlock.
            var app = Start("PREF_GOLD=1300");
            string screen = app.Do("tap OK", "tap MarketGun", "wait 1", "show");
            Assert.Equal(new[] { "gun shop" }, Menus(screen));
            Assert.Equal("1* 2", Value(screen, "pages"));
            // The camera has moved down to the shop, below the menu.
            Assert.True(CameraFollow.instance.transform.position.y < -4.5f);
            Assert.Equal(new[] { 1 }, Marked(screen, "Gun", "EQUIPPED"));
            // Gun2 is still locked, so its cover takes the tap; Gun1 stays equipped, with gun
            // index 0.
            Assert.Equal(new[] { 1 }, Marked(app.Do("tap Gun2", "show"), "Gun", "EQUIPPED"));
            Assert.Equal(0, PlayerCreator.ActivePlayerMain.myWeaponControl.GunId);

            screen = app.Do("swipe left", "wait 1", "show");
            Assert.Equal("1 2*", Value(screen, "pages"));
            Assert.Equal("1000", Value(screen, "UnlockPrice"));
            int gold = int.Parse(Value(screen, "Gold"));
            // Six seconds let the unlock's roll finish, and the gun won is equipped at once.
            screen = app.Do("tap Unlock", "wait 6", "show");
            int won = Assert.Single(Marked(screen, "Gun", "EQUIPPED"));
            // Tiles 10 to 18 are the second page, which is where the roll draws from.
            Assert.InRange(won, 10, 18);
            Assert.Equal(gold - 1000, int.Parse(Value(screen, "Gold")));
            // Tile numbers run from 1 and gun indexes from 0; the index is saved as SELECTED_GUN.
            Assert.Equal(won - 1, PlayerCreator.ActivePlayerMain.myWeaponControl.GunId);
            Assert.Equal(won - 1, PlayerPrefs.GetInt("SELECTED_GUN"));
            // Another 1000 is out of reach, so NotEnoughGold shows, and a second Unlock tap leaves
            // the gold as it was.
            Assert.Contains("NotEnoughGold", Buttons(screen));
            app.Do("tap Unlock", "wait 6");
            Assert.Equal(gold - 1000, Gold(app));

            GunItem gun = CommonGun.instance.Guns[won - 1];
            float reload = gun.FirePeriod;
            screen = app.Do("tap Gun" + won, "show");
            Assert.Contains("gun info", Menus(screen));
            Assert.Equal(gun.Damage.ToString(), Value(screen, "Damage"));
            // A freshly won gun is at level 1, so its first upgrade is the 250 reload one.
            Assert.Equal("250", Value(screen, "UpgradePrice"));
            Assert.Equal("RELOAD -10%", Value(screen, "UpgradeKind"));
            screen = app.Do("tap Upgrade", "show");
            Assert.Equal("LEVEL 2", Value(screen, "InfoLevel"));
            // Reload is printed with two decimals; the new FirePeriod is 0.9 of the old one.
            Assert.Equal((reload * 0.9f).ToString("0.00"), Value(screen, "Reload"));
            Assert.Equal(gold - 1250, int.Parse(Value(screen, "Gold")));

            // Gun1, owned from the start, is equipped again by a tap, and the choice is saved as
            // 0.
            screen = app.Do("tap InfoExit", "swipe right", "wait 1", "tap Gun1", "show");
            Assert.Equal(new[] { 1 }, Marked(screen, "Gun", "EQUIPPED"));
            Assert.Equal(0, PlayerPrefs.GetInt("SELECTED_GUN"));
            Assert.Equal(new[] { "main" }, Menus(app.Do("tap Back", "wait 1", "show")));
        }

        [Fact]
        public void OutfitShop_UnlockRollsAnOutfitThePlayerWears_TappingAnotherWearsIt_ShortGoldBuysNothing()
        {
            // 250 gold plus the launch reward pays the first page's 200 outfit unlock. That leaves
            // 100 to 250, too little for the second page's 800.
            var app = Start("PREF_GOLD=250");
            // Tapping the still-locked Outfit2 changes nothing, and Outfit1 stays worn.
            string screen = app.Do("tap OK", "tap MarketOutfit", "wait 1", "tap Outfit2", "show");
            Assert.Equal(new[] { "outfit shop" }, Menus(screen));
            Assert.Equal(new[] { 1 }, Marked(screen, "Outfit", "WORN"));
            int gold = int.Parse(Value(screen, "Gold"));

            screen = app.Do("tap Unlock", "wait 6", "show");
            int won = Assert.Single(Marked(screen, "Outfit", "WORN"));
            // The roll draws among outfits 2 to 9, the locked ones on the first page.
            Assert.InRange(won, 2, 9);
            Assert.Equal(gold - 200, int.Parse(Value(screen, "Gold")));
            PlayerOutfitController player = PlayerCreator.ActivePlayerMain.myOutfit;
            // The outfit index is the tile number minus 1. The worn outfit is a clone of that
            // prefab, and the index is saved.
            Assert.Equal(CommonPlayerOutfits.instance.Outfits[won - 1].Prefab.name + "(Clone)", player.myOutfit.name);
            Assert.Equal(won - 1, PlayerPrefs.GetInt("PREF_PLAYER_OUTFIT"));

            screen = app.Do("tap Outfit1", "wait 0.1", "show");
            Assert.Equal(new[] { 1 }, Marked(screen, "Outfit", "WORN"));
            // Wearing another outfit replaces the old one, so OutfitsParent holds a single child:
            // the clone of the first outfit.
            Assert.Equal(CommonPlayerOutfits.instance.Outfits[0].Prefab.name + "(Clone)", Assert.Single(player.OutfitsParent.Cast<Transform>()).name);

            // Page 2's unlock costs 800, more than is left, so the tap buys nothing. No tile on
            // this page is WORN, because the worn outfit is on page 1.
            screen = app.Do("swipe left", "wait 1", "tap Unlock", "wait 6", "show");
            Assert.Equal("800", Value(screen, "UnlockPrice"));
            Assert.Contains("NotEnoughGold", Buttons(screen));
            Assert.Equal(gold - 200, int.Parse(Value(screen, "Gold")));
            Assert.Empty(Marked(screen, "Outfit", "WORN"));
        }

        [Fact]
        public void DeadList_ShowsTheCurrentActsGang_WithTheBeatenBossesDead()
        {
            // Eight levels are the first act's six plus two of the second, so Acts[1] shows, with
            // its first two bosses dead.
            var app = Start("LAST_LEVEL=8");
            string screen = app.Do("tap OK", "tap Deadlist", "show");
            ActController act = MainLevelManager.instance.Acts[1];
            Assert.Equal(new[] { "dead list" }, Menus(screen));
            Assert.Equal(act.Name, Value(screen, "GangName"));
            for (int i = 0; i < 6; i++)
            {
                // Each tile names the boss of the act's level in the same position.
                Assert.Equal(act.myLevels[i].GetBossOfLevel().Name, Value(screen, $"Boss{i + 1}Name"));
                Assert.Equal(i < 2 ? "DEAD" : null, Value(screen, $"Boss{i + 1}Status"));
            }
            Assert.Equal(new[] { "main" }, Menus(app.Do("tap Back", "show")));
        }

        [Fact]
        public void Settings_SwitchSoundAndMusic_LogInOutSaysNotSignedIn_RateAsksForAReview()
        {
            var app = Start();
            string screen = app.Do("tap OK", "tap Settings", "tap Sound", "tap Music", "show");
            Assert.Equal(new[] { "settings" }, Menus(screen));
            Assert.Equal("OFF", Value(screen, "SoundState"));
            Assert.Equal("OFF", Value(screen, "MusicState"));
            // Sound OFF disables every source of the audio control, and Music OFF disables its
            // music source. Both are saved as 0 and read with a default of 1, so a missing key
            // would fail.
            Assert.All(InGameAudioControl.instance.source, s => Assert.False(s.enabled));
            Assert.False(InGameAudioControl.instance.MusicSource.enabled);
            Assert.Equal(0, PlayerPrefs.GetInt("PREF_SOUND", 1));
            Assert.Equal(0, PlayerPrefs.GetInt("PREF_MUSIC", 1));

            screen = app.Do("tap Sound", "show");
            Assert.Equal("ON", Value(screen, "SoundState"));
            // Tapping Sound again turns every source back on.
            Assert.All(InGameAudioControl.instance.source, s => Assert.True(s.enabled));

            // The player is not signed in, so LogInOut opens a dialog with an empty title and a
            // Close button.
            Assert.Contains("[dialog]  | You are not signed in to google play services | Close", app.Run("tap LogInOut"));
            Assert.Contains("[review] review requested", app.Do("tap Close", "tap Rate"));
            Assert.Equal(new[] { "main" }, Menus(app.Do("tap Main", "show")));
        }

        [Fact]
        public void Leaderboard_FirstSignsInAndRemembersIt_ThenSubmitsAndShowsTheHighScore()
        {
            var app = Start("PREF_HIGHSCORE=77");
            // The first tap signs in and saves AUTO_LOG_IN as 1; only the next tap submits and
            // shows the high score.
            Assert.Contains("[sign-in] signed in", app.Do("tap OK", "tap Leaderboard"));
            Assert.Equal(1, PlayerPrefs.GetInt("AUTO_LOG_IN"));
            Assert.Contains("[leaderboard] YOUR_LEADERBOARD_ID: 77 (best)", app.Run("tap Leaderboard"));

            app = Start("PREF_HIGHSCORE=90", "AUTO_LOG_IN=1");
            // With AUTO_LOG_IN saved as 1, sign-in happens during startup, so the first
            // Leaderboard tap submits at once.
            Assert.Contains("[sign-in] signed in", app.StartOutput);
            Assert.Contains("[leaderboard] YOUR_LEADERBOARD_ID: 90 (best)", app.Do("tap OK", "tap Leaderboard"));
            Assert.Contains("[sign-in] signed out", app.Do("tap Settings", "tap LogInOut"));
            // Signing out through LogInOut saves the flag as 0.
            Assert.Equal(0, PlayerPrefs.GetInt("AUTO_LOG_IN"));
        }

        [Fact]
        public void Premium_ShowsTheStorePrice_BuyAndRedeemUnlockNothing_APurchaseGivesArmourGoldAndNoAds()
        {
            var app = Start("PREF_GOLD=100", "PREF_IS_FIRST_PLAY=0");
            app.Run("tap OK");
            int gold = Gold(app);
            string screen = app.Do("tap Hitman", "show");
            Assert.Equal(new[] { "premium" }, Menus(screen));
            Assert.Equal("BUY  FOR $2.99", Value(screen, "Price"));
            // The host's store refuses the payment and finds nothing to restore, so no purchase
            // takes place and no armour is put on.
            Assert.Contains("[store] payment refused: com.rennelio.hitmanaccess", app.Run("tap Buy"));
            Assert.Contains("[store] restore: nothing to restore", app.Run("tap Redeem"));
            Assert.DoesNotContain("Purchased", Buttons(app.Run("show")));
            Assert.False(PlayerCreator.ActivePlayerMain.myOutfit.isArmorOn);

            // A PURCHASED transaction for the premium product id is handed straight to the
            // observer; the short wait then lets the menu catch up.
            new MyTransactionObserver().OnTransactionUpdated(new UM_Transaction("com.rennelio.hitmanaccess", UM_TransactionState.PURCHASED));
            screen = app.Do("wait 0.1", "show");
            Assert.Contains("Purchased", Buttons(screen));
            PlayerOutfitController player = PlayerCreator.ActivePlayerMain.myOutfit;
            // The armour shows helmet and body armour objects without adding a second outfit under
            // OutfitsParent.
            Assert.True(player.isArmorOn && player.objHelmet.activeSelf && player.objBodyArmor.activeSelf);
            Assert.Single(player.OutfitsParent.Cast<Transform>());
            app.Run("tap Back");
            Assert.Equal(gold + 2500, Gold(app));
            // After the purchase, four games in a row print nothing naming Intersitial, whereas
            // without it every fourth game shows an interstitial.
            Assert.All(Games(app, 4), g => Assert.True(g.Contains("Level finished DEFEAT") && !g.Contains("Intersitial")));
        }

        /// <summary>Plays games without shooting until the walkers win each, returning what each printed.</summary>
        static string[] Games(App app, int count) => Enumerable.Range(0, count).Select(i =>
        {
            string printed = app.Run(i == 0 ? "tap Play" : "tap Restart");
            // Waits up to 20 times one second. A game that never finishes is returned as printed
            // so far, and the callers' checks then fail.
            for (int s = 0; s < 20 && !printed.Contains("Level finished"); s++) printed += app.Run("wait 1");
            return printed;
        }).ToArray();

        [Fact]
        public void Ads_AnInterstitialLoadsBeforeAndShowsOnEveryFourthGame_WatchVideoPays25OnTheSecondTap()
        {
            var app = Start("PREF_IS_FIRST_PLAY=0");
            app.Run("tap OK");
            // Eight games give exactly two interstitials, four games apart, whichever game the
            // count starts at.
            string[] games = Games(app, 8);
            Assert.All(games, g => Assert.Contains("Level finished DEFEAT", g));
            int[] shown = Enumerable.Range(0, 8).Where(i => games[i].Contains("[ads] interstitial shown")).ToArray();
            Assert.Equal(2, shown.Length);
            Assert.Equal(4, shown[1] - shown[0]);
            // Each show after the first game follows a load printed during the game before.
            Assert.All(shown.Where(i => i > 0), i => Assert.Contains("NonRewardedAds loaded", games[i - 1]));

            app.Do("tap MainMenu", "tap MarketGun", "wait 1");
            int gold = Gold(app);
            // The first tap finds no rewarded video ready and pays nothing; after Close, the
            // second tap shows the video and pays 25.
            Assert.Contains("[dialog] Oups! | Rewarded AD is not ready!", app.Run("tap WatchVideo"));
            Assert.Equal(gold, Gold(app));
            Assert.Contains("[ads] rewarded video shown", app.Do("tap Close", "tap WatchVideo"));
            string screen = app.Run("show");
            Assert.Equal(gold + 25, int.Parse(Value(screen, "Gold")));
            Assert.Contains("video reward", Menus(screen));
            Assert.Equal("+25 GOLD", Value(screen, "Rewarded"));
            // Closing the reward removes its menu.
            Assert.DoesNotContain("video reward", Menus(app.Do("tap Close", "show")));

            app = Start("PREF_IS_FIRST_PLAY=0", "DISABLED_ALL_ADS=1");
            // DISABLED_ALL_ADS=1 keeps any Advertesment line out of the startup output and any
            // Intersitial line out of the games.
            Assert.DoesNotContain("Advertesment", app.StartOutput);
            app.Run("tap OK");
            Assert.All(Games(app, 4), g => Assert.True(g.Contains("Level finished DEFEAT") && !g.Contains("Intersitial")));
        }

        [Fact]
        public void RememberedBetweenLaunches_GoldGunOutfitGunLevelUnlocksSoundAndMusic()
        {
            // Both Apps are given the same file of KEY=value lines. The first starts from it, and
            // the second must find there what the first changed.
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "PREF_GOLD=2000", "PREF_HIGHSCORE=55", "LAST_LEVEL=3" });
            var app = new App(1, path);
            app.Do("tap OK", "tap MarketGun", "wait 1", "tap Unlock", "wait 6");
            int gun = PlayerCreator.ActivePlayerMain.myWeaponControl.GunId;
            // Tile gun + 1 is the won gun, and one upgrade takes it to LEVEL 2; then the outfit
            // shop's roll picks the outfit to remember.
            app.Do("tap Gun" + (gun + 1), "tap Upgrade", "tap InfoExit", "tap Back", "wait 1", "tap MarketOutfit", "wait 1", "tap Unlock", "wait 6");
            int outfit = CommonPlayerSettings.instance.GetPlayerOutfitId();
            // Sound and music are both switched off, and must read OFF after the relaunch.
            app.Do("tap Back", "wait 1", "tap Settings", "tap Sound", "tap Music", "tap Main");
            int gold = Gold(app);
            float reload = CommonGun.instance.Guns[gun].FirePeriod;
            app.Quit();

            app = new App(2, path);
            string screen = app.Run("show");
            // The relaunch pays a reward again, so the gold now minus the gold at quitting must
            // equal one of the three rewards shown.
            string paid = "+" + (int.Parse(Value(screen, "Gold")) - gold);
            Assert.Contains(paid, Enumerable.Range(1, 3).Select(i => Value(screen, "Reward" + i)));
            Assert.Equal("SCORE:55", Value(screen, "HighScore"));
            Assert.Equal(gun, PlayerCreator.ActivePlayerMain.myWeaponControl.GunId);
            Assert.Equal(CommonPlayerOutfits.instance.Outfits[outfit].Prefab.name + "(Clone)", PlayerCreator.ActivePlayerMain.myOutfit.myOutfit.name);
            // The upgraded reload comes back on launch, not the gun's base value.
            Assert.Equal(reload, CommonGun.instance.Guns[gun].FirePeriod);
            screen = app.Do("tap OK", "tap MarketGun", "wait 1", "show");
            Assert.Equal("LEVEL 2", Value(screen, $"Gun{gun + 1}Level"));
            Assert.Equal("EQUIPPED", Value(screen, $"Gun{gun + 1}State"));
            Assert.DoesNotContain($"Gun{gun + 1}Locked", Buttons(screen));
            screen = app.Do("tap Back", "wait 1", "tap Settings", "show");
            Assert.Equal("OFF", Value(screen, "SoundState"));
            Assert.Equal("OFF", Value(screen, "MusicState"));
            // Three beaten levels make the next game LEVEL 4.
            Assert.Contains("LEVEL 4", app.Do("tap Main", "tap Play", "wait 0.5", "show"));
        }

        [Fact]
        public void RewardDialog_GivesEachItemAGoldReward_PaysOneOfThem_OkClosesIt()
        {
            var app = Start("PREF_GOLD=1000");
            string screen = app.Run("show");
            // The reward dialog opens over the main menu at launch, with OK to close it.
            Assert.Equal(new[] { "main", "reward" }, Menus(screen));
            Assert.Contains("OK", Buttons(screen));
            string[] rewards = Enumerable.Range(1, 3).Select(i => Value(screen, "Reward" + i)).ToArray();
            // Each of the three items shows 50, 100, 150 or 200, and the gold above 1000 equals
            // one of them.
            Assert.All(rewards, r => Assert.Contains(r, new[] { "+50", "+100", "+150", "+200" }));
            Assert.Contains("+" + (int.Parse(Value(screen, "Gold")) - 1000), rewards);
            // The paid reward is already saved in PREF_GOLD before OK is tapped.
            Assert.Equal(PlayerPrefs.GetInt("PREF_GOLD"), int.Parse(Value(screen, "Gold")));

            screen = app.Do("tap OK", "show");
            Assert.Equal(new[] { "main" }, Menus(screen));
            Assert.DoesNotContain("OK", Buttons(screen));
            Assert.Equal(PlayerPrefs.GetInt("PREF_GOLD"), int.Parse(Value(screen, "Gold")));
        }
    }
}
