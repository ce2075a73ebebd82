/*
 * Launches the game once from saved values of gold, high score, gun, outfit and armour, and checks
 * that the main menu shows them and that the player, standing at the origin, carries them.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    public class LaunchTests
    {
        [Fact]
        public void Launch_ShowsSavedGoldAndHighScore_AndThePlayerWithTheSavedGunOutfitAndArmour()
        {
            var app = Start("PREF_GOLD=300", "PREF_HIGHSCORE=120", "SELECTED_GUN=2", "PREF_PLAYER_OUTFIT=3", "PLAYER_ARMOR=1");
            Assert.Contains("loading 90%", app.StartOutput);
            string screen = app.Run("show");

            Assert.Contains("menus: main", screen);
            Assert.Equal("SCORE:120", Value(screen, "HighScore"));
            // The reward dialog over the menu has paid one of its rewards on top of the saved gold.
            int paid = int.Parse(Value(screen, "Gold")) - 300;
            Assert.Contains("+" + paid, Lines(screen, "Reward").Select(l => l.Split(' ').Last()));

            PlayerMain player = PlayerCreator.ActivePlayerMain;
            Assert.Equal(Vector3.zero, player.transform.position);
            Assert.Equal(2, player.myWeaponControl.GunId);
            // The worn outfit is a copy of the prefab at index 3, the saved PREF_PLAYER_OUTFIT, so
            // its name carries the (Clone) suffix that Instantiate adds.
            Assert.Equal(CommonPlayerOutfits.instance.Outfits[3].Prefab.name + "(Clone)", player.myOutfit.myOutfit.name);
            Assert.True(player.myOutfit.isArmorOn);
        }
    }
}
