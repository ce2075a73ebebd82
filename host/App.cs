// Host: the app, what Unity does around the game: starts the engine stand-in and the services' settings, loads
// scene 0 (which loads scene 1), runs frames of 1/60 s, turns commands into taps, holds, swipes and waits, and
// prints the screen (`show`). Used by Program.Main and by the tests.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SA.CrossPlatform.Advertisement;
using SA.CrossPlatform.InApp;
using SA.CrossPlatform.UI;
using SA.Foundation.Patterns;
using SA.Foundation.Templates;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host {
    public class App {
        /// <summary>
        /// One frame is 1/60 s, so `wait` turns seconds into frames by multiplying by 60: `wait
        /// 0.5` runs 30 frames and `wait 2` runs 120.
        /// </summary>
        const float Frame = 1f / 60f;
        readonly Tee tee;
        /// <summary>
        /// Set only by the scene 1 build callback registered in the constructor; the loading loop
        /// polls it to know when to stop stepping.
        /// </summary>
        bool scene1Loaded;

        public bool HasQuit { get; private set; }
        /// <summary>What the launch printed (the constructor's output).</summary>
        public string StartOutput { get; }

        /// <summary>
        /// The order matters. The tee becomes Engine.Out before anything runs, so all launch output
        /// is captured. Ad ids, the product, prefs and the random seed are in place before scene 0
        /// loads, so the scripts built in the scenes see them when they start. A null output makes
        /// the tee only buffer, and the same seed gives the same run.
        /// </summary>
        public App(int seed = 1, string prefsFile = null, TextWriter output = null) {
            tee = new Tee(output);
            // Inputs queued by an earlier App would otherwise be replayed into the new scene on
            // its first frame.
            InputQueue.Pending.Clear();
            Engine.Reset();
            Engine.Out = tee;
            SA_StandIns.Reset();
            // These settings are written before any scene exists, so the ad and purchase managers
            // that scene 1 creates read them on start.
            var ads = SA_ScriptableSingleton<UM_GoogleAdsSettings>.Instance.Platform;
            ads.NonRewardedId = "ca-app-pub-0000000000000000/1111111111";
            ads.RewardedId = "ca-app-pub-0000000000000000/2222222222";
            UM_InAppSettings.Products.Add(new UM_ProductSettings("com.rennelio.hitmanaccess", "$2.99"));
            PlayerPrefs.Load(prefsFile);
            Random.InitState(seed);
            Engine.RegisterScene(0, Scene0.Build);
            // A lambda rather than Scene1.Build itself, so the flag flips exactly when scene 1 is
            // built.
            Engine.RegisterScene(1, () => { Scene1.Build(); scene1Loaded = true; });
            // Only scene 0 is loaded here; its loading screen loads scene 1 during the frames
            // stepped below.
            Engine.LoadScene(0);
            // The loading screen: its bar is printed as it fills.
            var bar = Object.FindObjectOfType<LoadingScene>().imgLoading;
            // `shown` holds the last tenth printed, so each tenth prints once. A fill of 0.37
            // gives (int)3.7 = 3 > 0 and prints "loading 30%", and nothing more prints until the
            // fill reaches 0.4.
            int shown = 0;
            // At most 600 frames, 10 s of game time. If scene 1 has not loaded by then, the error
            // line is printed and the launch carries on anyway.
            for (int i = 0; i < 600 && !scene1Loaded; i++) {
                Engine.Step(Frame);
                if ((int)(bar.fillAmount * 10) > shown) tee.WriteLine("loading " + (shown = (int)(bar.fillAmount * 10)) * 10 + "%");
            }
            if (!scene1Loaded) tee.WriteLine("ERROR: scene 1 did not load");
            Steps(60);   // a second more: every Start has run, the main menu shows
            // Take both keeps the launch text and empties the buffer, so the first Run returns
            // only its own output.
            StartOutput = tee.Take();
        }

        /// <summary>
        /// A second call returns at once, so Engine.Quit runs only once; Flush pushes anything
        /// still held in the writer to the output.
        /// </summary>
        public void Quit() {
            if (HasQuit) return;
            HasQuit = true;
            Engine.Quit();
            tee.Flush();
        }

        /// <summary>Runs one command line and returns what it printed (also written to the output).</summary>
        public string Run(string line) {
            // Drops whatever was printed since the last Take (it has already gone to the output),
            // so the returned text is this command's alone.
            tee.Take();
            // At most two parts: the command word and the rest of the line. "wait  1.5" splits
            // into "wait" and " 1.5", which is why the argument is trimmed again.
            var parts = (line ?? "").Trim().Split(new[] { ' ' }, 2, System.StringSplitOptions.RemoveEmptyEntries);
            string cmd = parts.Length > 0 ? parts[0] : "", arg = parts.Length > 1 ? parts[1].Trim() : "";
            try {
                switch (cmd) {
                    case "": break;
                    case "tap": Tap(arg); break;
                    case "press": Hold(arg, true); break;
                    case "release": Hold(arg, false); break;
                    case "wait":
                        // Invariant culture, so "1.5" parses the same under any locale. Negative
                        // or unparsable values print the usage text. Seconds are rounded to whole
                        // frames: 0.01 s is 0.6 frames and runs 1 frame, while 0.005 s is 0.3 and
                        // runs none.
                        if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var s) && s >= 0) Steps(Mathf.RoundToInt(s * 60));
                        else tee.WriteLine("usage: wait SECONDS");
                        break;
                    case "swipe":
                        if (arg == "left" || arg == "right") Swipe(arg == "left");
                        else tee.WriteLine("usage: swipe left|right");
                        break;
                    case "show": Show(); break;
                    case "quit": Quit(); break;
                    default:
                        // Lines whose first word starts with # are script comments and print
                        // nothing; an empty line also does nothing.
                        if (!cmd.StartsWith("#")) tee.WriteLine("unknown command: " + cmd + " (tap, press, release, wait, swipe, show, quit)");
                        break;
                }
            } catch (System.Exception e) {
                tee.WriteLine("ERROR: " + e);
            }
            tee.Flush();
            return tee.Take();
        }

        // Hands the input to the scene's event system, which delivers it in the next frame's Update.
        void Deliver(System.Action input) {
            InputQueue.Pending.Enqueue(input);
            Steps(1);
            while (InputQueue.Pending.Count > 0) InputQueue.Pending.Dequeue()();   // no event system in the scene
        }

        void Steps(int frames) {
            for (int i = 0; i < frames; i++) Engine.Step(Frame);
        }

        // ---- what is on the screen ----

        static IEnumerable<Transform> Tree(Transform t) {
            yield return t;
            for (int i = 0; i < t.childCount; i++)
                foreach (var c in Tree(t.GetChild(i))) yield return c;
        }

        /// <summary>
        /// ToList copies the roots before walking them, then flattens every root's tree into one
        /// list.
        /// </summary>
        static List<Transform> All() => Engine.Roots.ToList().SelectMany(r => Tree(r.transform)).ToList();

        // Active in the hierarchy, and for a shop tile, on the page the shop's scroller shows.
        static bool Visible(GameObject go) {
            if (go == null || !go.activeInHierarchy) return false;
            for (var t = go.transform; t != null; t = t.parent)
                if (Scene1.PageOf.TryGetValue(t, out var page)) return page.page == ShownPage(page.shop);
            return true;
        }

        /// <summary>
        /// Maps the scroller's 0..1 position onto page indices. With 3 pages, 0.5 × 2 = 1 gives
        /// page 1 and 0.74 × 2 = 1.48 also gives page 1. The clamp catches overshoot, and with a
        /// single page the index is always 0.
        /// </summary>
        static int ShownPage(MarketMenu shop) =>
            Mathf.Clamp(Mathf.RoundToInt(shop.PagesScrollRect.horizontalNormalizedPosition * (shop.Pages.Count - 1)), 0, shop.Pages.Count - 1);

        /// <summary>
        /// A button counts only if it is enabled, interactable and visible. A disabled or
        /// non-interactable button is reported as missing.
        /// </summary>
        static bool IsButton(Transform t) { var b = t.GetComponent<Button>(); return b != null && b.enabled && b.interactable && Visible(t.gameObject); }

        void Tap(string name) {
            var dialog = UM_NativeDialog.Last;
            // A dialog's positive button takes precedence over any scene button with the same
            // name.
            if (dialog != null && dialog.PositiveButton == name) {
                Deliver(dialog.PressPositive);
                return;
            }
            // Among visible buttons with this name, the last in tree order wins, which is the one
            // drawn on top.
            var button = All().LastOrDefault(t => t.name == name && IsButton(t));
            if (button == null) { tee.WriteLine("no visible button " + name); return; }
            // A visible button drawn over it (inside it) takes the tap instead.
            var target = Tree(button).Skip(1).LastOrDefault(IsButton) ?? button;
            Deliver(target.GetComponent<Button>().onClick.Invoke);
        }

        void Hold(string name, bool down) {
            // Finds hold buttons through their component, not through Button, so they need only be
            // enabled and visible. Press and release are not paired: a release without a press
            // still fires onUp.
            var hold = All().Select(t => t.GetComponent<HoldButton>()).LastOrDefault(h => h != null && h.name == name && h.enabled && Visible(h.gameObject));
            if (hold == null) { tee.WriteLine("no visible button " + name); return; }
            Deliver((down ? hold.onDown : hold.onUp).Invoke);
        }

        // Drags the open shop's pages by one page: left brings the next page (the content moves to negative x).
        void Swipe(bool left) {
            // Takes the first shop whose page scroller is active in the hierarchy, so with several
            // open only that one moves.
            var shop = Scene1.Shops.FirstOrDefault(s => s && s.PagesScrollRect.gameObject.activeInHierarchy);
            if (shop == null) { tee.WriteLine("no shop open to swipe"); return; }
            Deliver(() => Drag(shop, left));
        }

        static void Drag(MarketMenu shop, bool left) {
            var scroll = shop.PagesScrollRect;
            if (!scroll.enabled || !scroll.gameObject.activeInHierarchy) return;
            // At least 2, so the divisions by pages - 1 below never divide by zero for a
            // single-page shop.
            int pages = Mathf.Max(2, shop.Pages.Count);
            float dir = left ? 1 : -1;
            var content = shop.ScrollContent;
            var p = content.localPosition;
            // With 3 pages at position 0.5, x = -0.5 × 2 × PageWidth = -PageWidth, the second
            // page. The content is placed where the position says before the drag begins, so the
            // drag starts from a consistent state.
            p.x = -scroll.horizontalNormalizedPosition * (pages - 1) * Scene1.PageWidth;   // where the scroller has the content
            content.localPosition = p;
            scroll.OnBeginDrag(new PointerEventData(EventSystem.current));
            // Left gives dir = 1, so the content moves one page width toward negative x and the
            // next page comes in.
            p.x -= dir * Scene1.PageWidth;
            content.localPosition = p;
            // One page is 1/(pages - 1) of the normalized range: 0.5 for 3 pages. ShownPage clamps
            // whatever position results past the last page.
            scroll.horizontalNormalizedPosition += dir / (pages - 1);
            scroll.OnEndDrag(new PointerEventData(EventSystem.current));
        }

        /// <summary>
        /// Two decimals with a point in any locale: -0.5 prints as -0.50.
        /// </summary>
        static string F(float v) => v.ToString("0.00", CultureInfo.InvariantCulture);

        /// <summary>
        /// Prints menus, any dialog, buttons, page dots, texts and bars, and floor statuses. The
        /// player, enemy, bullet and coin lines follow only while a game is running, paused or
        /// finishing.
        /// </summary>
        void Show() {
            var all = All();
            var menus = Scene1.MenuList.Where(m => m.menu && m.menu.activeInHierarchy).Select(m => m.name).ToList();
            tee.WriteLine("menus: " + (menus.Count > 0 ? string.Join(", ", menus) : "(none)"));
            var dialog = UM_NativeDialog.Last;
            if (dialog != null) tee.WriteLine("dialog: " + dialog.Title + " | " + dialog.Message + " | button " + dialog.PositiveButton);
            // Hold buttons have no Button component, so they are listed through their own check
            // and marked "(hold)".
            var buttons = all.Where(t => IsButton(t) || (t.GetComponent<HoldButton>() != null && Visible(t.gameObject)))
                             .Select(t => t.GetComponent<HoldButton>() != null ? t.name + " (hold)" : t.name).ToList();
            tee.WriteLine("buttons: " + string.Join(", ", buttons));
            foreach (var shop in Scene1.Shops.Where(s => s && s.PagerParent.gameObject.activeInHierarchy))
                tee.WriteLine("pages: " + string.Join(" ", shop.Pagers.Select((p, i) => (i + 1) + (p && p.On.activeSelf ? "*" : ""))));
            foreach (var t in all) {
                var text = t.GetComponent<Text>();
                if (text != null && text.enabled && Visible(t.gameObject)) tee.WriteLine(t.name + ": " + text.text);
                var bar = t.GetComponent<Image>();   // a fill bar shows how full it is
                // An Image counts as a bar only if its object's name ends in "Bar"; a fill of
                // 0.375 prints as 38%.
                if (bar != null && t.name.EndsWith("Bar") && bar.enabled && Visible(t.gameObject)) tee.WriteLine(t.name + ": " + Mathf.RoundToInt(bar.fillAmount * 100) + "%");
            }
            var statuses = all.Select(t => t.GetComponent<LevelStatus>()).Where(s => s != null && Visible(s.gameObject)).ToList();
            if (statuses.Count > 0)
                tee.WriteLine("floor statuses: " + string.Join(" ", statuses.Select(s => (s.name.StartsWith("Boss") ? "boss" : "floor") + (s.imgFront.gameObject.activeSelf ? "+" : "-"))));

            var state = GameStateManager.GAME_STATE;
            if (state != GameStateManager.GameState.GAME && state != GameStateManager.GameState.PAUSE && state != GameStateManager.GameState.FINISHING) return;
            tee.WriteLine("state " + state);
            var level = MainLevelManager.instance ? MainLevelManager.instance.ActiveLevelScript : null;
            if (level) tee.WriteLine("floor " + level.ActiveStageNumb);
            var player = PlayerCreator.ActivePlayerMain;
            if (player) {
                var pos = player.transform.position;
                tee.WriteLine("player " + F(pos.x) + " " + F(pos.y) + (player.isDead ? " dead" : "") + (player.myOutfit && player.myOutfit.isArmorOn ? " armour" : ""));
            }
            foreach (var t in all) {
                var e = t.GetComponent<BaseEnemy>();
                // Dead and inactive enemies are skipped, and "(Clone)" is removed so names match
                // the prefab names.
                if (e == null || e.isDead || !t.gameObject.activeInHierarchy) continue;
                tee.WriteLine("enemy " + t.name.Replace("(Clone)", "") + " " + F(t.position.x) + " " + F(t.position.y) + " health " + e.Health);
            }
            tee.WriteLine("bullets " + all.Count(t => t.GetComponent<BaseBullet>() != null && t.gameObject.activeInHierarchy));
            tee.WriteLine("coins " + all.Count(t => t.GetComponent<Coin>() != null && t.gameObject.activeInHierarchy));
        }

        // Engine.Out: keeps what was printed since the last Take and passes it on to the output.
        sealed class Tee : TextWriter {
            readonly StringBuilder buf = new StringBuilder();
            readonly TextWriter output;
            /// <summary>
            /// NewLine is "\n", so returned text is the same on every platform.
            /// </summary>
            public Tee(TextWriter output) { this.output = output; NewLine = "\n"; }
            public override Encoding Encoding => Encoding.UTF8;
            public override void Write(char c) { buf.Append(c); output?.Write(c); }
            public override void Write(string s) { buf.Append(s); output?.Write(s); }
            public override void Flush() => output?.Flush();
            public string Take() { var s = buf.ToString(); buf.Clear(); return s; }
        }
    }
}
