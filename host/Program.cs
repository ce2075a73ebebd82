// Host: the console start: parses --seed N and --prefs FILE, starts the App, runs one command per line of
// standard input; `quit` or the end of input leaves (OnApplicationQuit).
using System;

namespace Host {
    public static class Program {
        public static int Main(string[] args) {
            int seed = 1;
            string prefs = "prefs.txt";
            for (int i = 0; i < args.Length; i++) {
                if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
                else if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else { Console.Error.WriteLine("usage: Host [--seed N] [--prefs FILE]"); return 2; }
            }
            var app = new App(seed, prefs, Console.Out);
            string line;
            while (!app.HasQuit && (line = Console.ReadLine()) != null) app.Run(line);
            app.Quit();
            return 0;
        }
    }
}
