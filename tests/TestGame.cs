// Test helper: starts the game through host/ as a launch does, on a prefs file holding the given saved
// values, and reads values off what `show` prints.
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
    }
}
