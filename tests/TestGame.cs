// Test helper: starts the game through host/ as a launch does, on a prefs file holding the given saved
// values, reads values off what `show` prints, and plays by what it shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class TestGame
    {
        /// <summary>Starts the app with these saved values ("KEY=value") already kept, as a later launch finds them.</summary>
        public static App Start(params string[] saved)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, saved);
            return new App(1, path);
        }

        /// <summary>Runs the commands one after another and returns what the last one printed.</summary>
        public static string Do(this App app, params string[] commands)
        {
            string printed = null;
            foreach (string command in commands)
            {
                printed = app.Run(command);
            }
            return printed;
        }

        /// <summary>The value of the line "name: value" on the screen, or null when none is shown.</summary>
        public static string Value(string screen, string name)
        {
            string line = screen.Split('\n').FirstOrDefault(l => l.StartsWith(name + ": "));
            return line == null ? null : line.Substring(name.Length + 2).Trim();
        }

        public static string[] Lines(string screen, string start)
        {
            return screen.Split('\n').Where(l => l.StartsWith(start)).ToArray();
        }

        /// <summary>A number as `show` prints it.</summary>
        public static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Plays as a player does until the screen shows what `done` looks for, and returns that screen: holds the fire
        /// button of the side of the enemy nearest the player a moment and releases it (a level shot), or waits while
        /// no enemy is shown. Fails when the game never gets there.
        /// </summary>
        public static string Fight(this App app, Func<string, bool> done)
        {
            string screen = null;
            for (int i = 0; i < 300; i++)
            {
                screen = app.Run("show");
                if (done(screen))
                {
                    return screen;
                }
                string player = Lines(screen, "player ").FirstOrDefault();
                float[] enemies = Lines(screen, "enemy ").Select(l => Number(l.Split(' ')[2])).ToArray();
                if (player == null || enemies.Length == 0)
                {
                    app.Run("wait 0.3");
                    continue;
                }
                float x = Number(player.Split(' ')[1]);
                string side = enemies.OrderBy(e => Math.Abs(e - x)).First() > x ? "RightShot" : "LeftShot";
                app.Do("press " + side, "wait 0.2", "release " + side, "wait 0.1");
            }
            throw new Xunit.Sdk.XunitException("the game never got there; last screen:\n" + screen);
        }
    }
}
