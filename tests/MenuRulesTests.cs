// The rules the menu jobs rest on: gun levels and upgrades, the shops' page unlocks, the dead list's marks and
// the interstitial cadence, through the host's scene and the game's own objects.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    public class MenuRulesTests
    {
        /// <summary>
        /// The buttons line lists the tappable buttons, separated by a comma and a space; the tests
        /// read a button's absence from this list as the button being gone.
        /// </summary>
        static string[] Buttons(string screen) => Value(screen, "buttons").Split(", ");

        [Fact]
        public void GunUpgrades_ReloadThenDamageThenBullet_PricedAQuarterHalfAndAllOfThePage_NoneAboveTheTopLevel()
        {
            // Guns[9] is tile Gun10, unlocked and selected by the saved values. The 1500 gold plus
            // a launch reward of 50 to 200 covers 250 and 500, leaving 800 to 950, which is short
            // of the third price of 1000.
            var app = Start("PREF_GOLD=1500", "GUN_AK-47IS_UNLOCKED=1", "SELECTED_GUN=9");
            GunItem gun = CommonGun.instance.Guns[9];
            int damage = gun.Damage, bullets = gun.BulletCount;
            float reload = gun.FirePeriod;
            string screen = app.Do("tap OK", "tap MarketGun", "wait 1", "tap Gun10", "show");
            // Gun10 is on the second page, whose unlock costs 1000 in the gun shop, so 250, 500
            // and 1000 are a quarter, a half and all of that price.
            Assert.Equal(("LEVEL 1", "250", "RELOAD -10%"), (Value(screen, "InfoLevel"), Value(screen, "UpgradePrice"), Value(screen, "UpgradeKind")));

            screen = app.Do("tap Upgrade", "show");
            Assert.Equal(("LEVEL 2", "500", "DAMAGE +1"), (Value(screen, "InfoLevel"), Value(screen, "UpgradePrice"), Value(screen, "UpgradeKind")));
            // The reload upgrade only scales FirePeriod by 0.9. The comparison is exact, so the
            // game must produce the same float as reload * 0.9f.
            Assert.Equal((reload * 0.9f, damage), (gun.FirePeriod, gun.Damage));

            screen = app.Do("tap Upgrade", "show");
            Assert.Equal(("LEVEL 3", "1000", "BULLETS +1"), (Value(screen, "InfoLevel"), Value(screen, "UpgradePrice"), Value(screen, "UpgradeKind")));
            Assert.Equal((reload * 0.9f, damage + 1, bullets), (gun.FirePeriod, gun.Damage, gun.BulletCount));
            int gold = PointController.instance.Gold;
            Assert.True(gold < 1000);
            Assert.Contains("UpgradeNotEnoughGold", Buttons(screen));
            // With too little gold, the tap changes neither the level nor the gold.
            screen = app.Do("tap Upgrade", "show");
            Assert.Equal(("LEVEL 3", gold), (Value(screen, "InfoLevel"), PointController.instance.Gold));

            PointController.instance.SetGold(1000);
            // Exactly 1000 pays the last upgrade and leaves 0 gold; at LEVEL 4 the Upgrade button
            // is gone.
            screen = app.Do("tap InfoExit", "tap Gun10", "tap Upgrade", "show");
            Assert.Equal(("LEVEL 4", "LEVEL 4", 0), (Value(screen, "InfoLevel"), Value(screen, "Gun10Level"), PointController.instance.Gold));
            Assert.DoesNotContain("Upgrade", Buttons(screen));
            Assert.Equal((reload * 0.9f, damage + 1, bullets + 1), (gun.FirePeriod, gun.Damage, gun.BulletCount));

            // GetLevel counts from 0, so 3 is the LEVEL 4 on screen. One more IncreaseLevel leaves
            // the level and every stat as they were.
            gun.IncreaseLevel();
            Assert.Equal((3, reload * 0.9f, damage + 1, bullets + 1), (gun.GetLevel(), gun.FirePeriod, gun.Damage, gun.BulletCount));
        }

        [Fact]
        public void TheLastLockedItemOfAPage_UnlocksAtOnceForThePagePrice_AndThePagesUnlockButtonGoes()
        {
            // Range(2, 7) gives outfits 2 to 8. With the first gun and the first outfit owned from
            // the start, each first page keeps just one locked item: Gun9 and Outfit9.
            var saved = new[] { "Revolver", "Uzi", "Shotgun", "Magnum", "MP5", "Carbine", "Sawed-Off" }.Select(g => "GUN_" + g + "IS_UNLOCKED=1")
                .Concat(Enumerable.Range(2, 7).Select(o => "OUTFIT_Outfit_" + o + "IS_UNLOCKED=1")).Append("PREF_GOLD=450").ToArray();
            var app = Start(saved);
            app.Run("tap OK");
            int gold = PointController.instance.Gold;

            string screen = app.Do("tap MarketGun", "wait 1", "tap Unlock", "show");
            // The unlock takes the only locked gun of the page, index 8, for 250 gold and equips
            // it.
            Assert.Equal("EQUIPPED", Value(screen, "Gun9State"));
            Assert.Equal(8, PlayerCreator.ActivePlayerMain.myWeaponControl.GunId);
            Assert.Equal(gold - 250, PointController.instance.Gold);
            Assert.DoesNotContain("Unlock", Buttons(screen));
            // The second page still has locked guns, so its Unlock button stays.
            Assert.Contains("Unlock", Buttons(app.Do("swipe left", "wait 1", "show")));
            Assert.DoesNotContain("Unlock", Buttons(app.Do("swipe right", "wait 1", "show")));

            screen = app.Do("tap Back", "wait 1", "tap MarketOutfit", "wait 1", "tap Unlock", "show");
            Assert.Equal("WORN", Value(screen, "Outfit9State"));
            Assert.Equal(CommonPlayerOutfits.instance.Outfits[8].Prefab.name + "(Clone)", PlayerCreator.ActivePlayerMain.myOutfit.myOutfit.name);
            // The first outfit page costs 200, so 450 has been spent in all.
            Assert.Equal(gold - 450, PointController.instance.Gold);
            Assert.DoesNotContain("Unlock", Buttons(screen));
        }

        [Fact]
        public void DeadList_MarksTheLevelsBeatenInTheAct_MovesToTheNextGangAfterTheActsLastWin_AndEndsWithAllGangsDead()
        {
            // LAST_LEVEL=5 marks five of the first act's six bosses dead. The sixth boss has no
            // status line, which Value returns as null.
            var app = Start("LAST_LEVEL=5", "PREF_IS_FIRST_PLAY=0");
            string screen = app.Do("tap OK", "tap Deadlist", "show");
            Assert.Equal(MainLevelManager.instance.Acts[0].Name, Value(screen, "GangName"));
            Assert.Equal(new[] { "DEAD", "DEAD", "DEAD", "DEAD", "DEAD", null }, Enumerable.Range(1, 6).Select(i => Value(screen, $"Boss{i}Status")));

            MainLevelManager.instance.IncreaseLastLevel();   // what the win of level 6 does; the next game's reset refreshes the list
            screen = app.Do("tap Back", "tap Play", "tap Pause", "tap Home", "tap Deadlist", "show");
            Assert.Equal(MainLevelManager.instance.Acts[1].Name, Value(screen, "GangName"));
            Assert.Equal(6, Lines(screen, "Boss").Length);
            Assert.DoesNotContain("DEAD", screen);

            // Twelve beaten levels cover both six-level acts seen above, so no gang is left and no
            // boss lines are listed.
            screen = Start("LAST_LEVEL=12").Do("tap OK", "tap Deadlist", "show");
            Assert.Equal("ALL GANGS DEAD", Value(screen, "GangName"));
            Assert.Empty(Lines(screen, "Boss"));
        }

        [Fact]
        public void Interstitial_NeverOnTheFirstGameEnd_LoadsOnTheCallBeforeEachShow_ThenShowsEveryFourth()
        {
            foreach (int seed in Enumerable.Range(1, 9))   // the count starts at random: these seeds give all three starts
            {
                var output = new StringWriter();
                // Only the startup matters here; the calls below go straight to
                // AdvertisingManager.instance, with no taps or games.
                new App(seed, null, output);
                var calls = Enumerable.Range(0, 12).Select(i =>
                {
                    // Clearing the buffer first leaves in calls[i] only what call i printed.
                    output.GetStringBuilder().Clear();
                    AdvertisingManager.instance.ShowIntersitinalIfAvailable();
                    return output.ToString();
                }).ToArray();
                int[] shown = Enumerable.Range(0, 12).Where(i => calls[i].Contains("[ads] interstitial shown")).ToArray();
                int[] loaded = Enumerable.Range(0, 12).Where(i => calls[i].Contains("NonRewardedAds loaded")).ToArray();
                Assert.InRange(shown[0], 1, 3);
                // After the first show, every fourth call shows, cut off at 12. For example, a
                // first show at 2 gives shows at 2, 6 and 10.
                Assert.Equal(new[] { shown[0], shown[0] + 4, shown[0] + 8 }.Where(i => i < 12), shown);
                // Each load before the last show falls one call before a show. For shows at 2, 6
                // and 10, the loads must be at exactly 1, 5 and 9.
                Assert.Equal(shown.Select(i => i - 1), loaded.Where(i => i < shown.Last()));
            }
        }
    }
}
