// Host: scene 1 (the game), part 3 of 3: the menus on one canvas, all active at load with MenuTransition after
// them; every button named after what it does and wired to the script method the inspector would call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.B;

namespace Host {
    static partial class Scene1 {
        /// <summary>
        /// Step between a shop's pages: Shop passes p * PageWidth when it makes page p, so Page1
        /// gets 0 and Page2 gets 1000.
        /// </summary>
        public const float PageWidth = 1000f;
        // What the host's `show` and `swipe` read: the menus by name, the shops, and the page each shop tile is on.
        public static readonly List<(string name, GameObject menu)> MenuList = new List<(string, GameObject)>();
        /// <summary>
        /// Shop fills this in call order, so the gun shop comes first and the outfit shop second.
        /// </summary>
        public static readonly List<MarketMenu> Shops = new List<MarketMenu>();
        /// <summary>
        /// Maps each page's transform to its shop and zero-based page index. With two pages per
        /// shop, it holds four entries after Menus.
        /// </summary>
        public static readonly Dictionary<Transform, (MarketMenu shop, int page)> PageOf = new Dictionary<Transform, (MarketMenu, int)>();

        /// <summary>
        /// The object is made under canvas and listed under shown, or under its own object name
        /// when shown is null. Every call in this file passes shown.
        /// </summary>
        static GameObject Menu(GameObject canvas, string name, string shown = null) {
            var m = Go(name, canvas);
            MenuList.Add((shown ?? name, m));
            return m;
        }

        /// <summary>
        /// Clearing first makes the static lists describe only this build. Without it, a second
        /// call would add a second set beside the entries of the previous build.
        /// </summary>
        static void Menus() {
            MenuList.Clear(); Shops.Clear(); PageOf.Clear();
            var canvas = Go("Canvas");
            var main = Menu(canvas, "MainMenu", "main");
            var game = Menu(canvas, "GameMenu", "game");
            var pause = Menu(canvas, "PauseMenu", "pause");
            var end = Menu(canvas, "EndMenu", "end");
            var gunShop = Menu(canvas, "MarketGunMenu", "gun shop");
            var outfitShop = Menu(canvas, "MarketOutfitMenu", "outfit shop");
            var deadList = Menu(canvas, "DeadListMenu", "dead list");
            var hitman = Menu(canvas, "HitmanMenu", "premium");
            var settingsGo = Menu(canvas, "SettingsMenu", "settings");
            // Made before the other menus are wired, because its Main_OnClick also serves the
            // pause menu's Home and the premium menu's Back.
            var settings = settingsGo.AddComponent<SettingsMenu>();

            // Controllers whose coroutines must outlive the panels they hide sit on objects of their own that stay active.
            var mm = Go("MainMenuControl", canvas).AddComponent<MainMenuControl>();
            mm.txtGold = Txt("Gold", main);
            mm.txtScore = Txt("HighScore", main);
            Btn("Play", main, mm.OnClick_Play);
            Btn("MarketGun", main, mm.OnClick_MarketGun);
            Btn("MarketOutfit", main, mm.OnClick_MarketOutfit);
            Btn("Deadlist", main, mm.OnClick_Deadlist);
            Btn("Hitman", main, mm.OnClick_Hitman);
            Btn("Leaderboard", main, mm.OnClick_Leaderboard);
            Btn("Settings", main, mm.OnClick_Settings);

            var gm = Go("GameMenuControl", canvas).AddComponent<GameMenuControl>();
            gm.objTopFloor = Go("TopFloor", game);
            gm.txtFloor = Txt("Floor", gm.objTopFloor);
            gm.txtScore = Txt("Score", game);
            gm.txtGold = Txt("Gold", game);
            gm.StatusParent = Go("FloorStatuses", game, 0, 900).transform;
            gm.prfStatus = Status("FloorStatus");
            gm.prfBossStatus = Status("BossFloorStatus");
            gm.objTopBossStatus = Go("TopBossStatus", game);
            gm.imgBossHealthBar = Img("BossHealthBar", gm.objTopBossStatus);
            gm.BossComes = Go("BossComes", game, 0, 900).AddComponent<GameBossComes>();
            // Switched off before its children are added. Engine.Activate skips inactive children
            // when the scene wakes, so GameBossComes gets no Awake or OnEnable until the object is
            // first activated.
            gm.BossComes.gameObject.SetActive(false);
            gm.txtBossName = Txt("BossName", gm.BossComes.gameObject);
            gm.BossComes.FirstTarget = Go("BossComesFirstTarget", game, 0, 500).transform;
            gm.BossComes.SecondTarget = Go("BossComesSecondTarget", game, 0, 950).transform;
            gm.txtHeadBonus = Txt("HeadshotBonus", game);
            gm.animHeadBonus = gm.txtHeadBonus.gameObject.AddComponent<Animator>();
            gm.FrontEffector = Go("FrontEffector", game).AddComponent<Animator>();
            gm.GotScoreInsPos = Go("GotScorePosition", game, 0, 600).transform;
            gm.prfGotScore = Prefab("GotScore");
            gm.prfGotScore.AddComponent<GotScore>().txtScore = Txt("GotScore", gm.prfGotScore);
            Btn("Pause", game, gm.OnClick_Pause);
            Hold("LeftShot", game, gm.OnDown_LeftShot, gm.OnUp_LeftShot);
            Hold("RightShot", game, gm.OnDown_RightShot, gm.OnUp_RightShot);
            var tutorial = Go("TutorialControl", canvas).AddComponent<TutorialMenu>();
            // Both arrows get the object name TutorialArrow and differ only in their text, with
            // the right-hand one made first.
            tutorial.objRight = Txt("TutorialArrow", game, "HOLD RightShot").gameObject;
            tutorial.objLeft = Txt("TutorialArrow", game, "HOLD LeftShot").gameObject;

            // Unlike mm and gm, these controllers sit on their own panels. Hiding a panel
            // therefore gives them OnDisable and stops every coroutine they started
            // (Engine.Deactivate).
            var pm = pause.AddComponent<PauseMenuControl>();
            // Made before the pause buttons, because the pause menu's Restart also calls
            // em.OnClick_Restart.
            var em = end.AddComponent<GameEndMenu>();
            Txt("Paused", pause, "PAUSED");
            Btn("Resume", pause, pm.OnClick_Resume);
            // The game only ends the run; the same click then opens the main menu / starts the level again.
            Btn("Home", pause, pm.OnClick_Home, settings.Main_OnClick);
            Btn("Restart", pause, pm.OnClick_Restart, em.OnClick_Restart);

            em.txtLevel = Txt("Level", end);
            em.txtEndScore = Txt("EndScore", Go("EndScorePanel", end));
            em.btnContunie = Btn("Continue", end, em.OnClick_Contunie).gameObject;
            // The next-level text sits under the Continue button, so it is shown and hidden with
            // that button.
            em.txtNextLevel = Txt("NextLevel", em.btnContunie);
            // A second object named Restart; only its parent, EndMenu rather than PauseMenu, tells
            // it apart from the first.
            em.btnRestart = Btn("Restart", end, em.OnClick_Restart).gameObject;
            Btn("MainMenu", end, em.OnClick_MainMenu);
            Btn("Leaderboard", end, em.OnClick_Leaderboard);

            GunShop(canvas, gunShop);
            OutfitShop(canvas, outfitShop);

            var dl = deadList.AddComponent<DeadListMenu>();
            dl.txtName = Txt("GangName", deadList);
            dl.GangsParent = Go("Gangs", deadList).transform;
            // Two gangs of six bosses make twelve DeadlistItem objects. Names repeat in each gang:
            // g = 1, b = 5 gives Gang2/Boss6 with the text Boss6Name, the same names as under
            // Gang1.
            for (int g = 0; g < 2; g++) {
                var gang = Go("Gang" + (g + 1), dl.GangsParent.gameObject).AddComponent<GangList>();
                for (int b = 0; b < 6; b++) {
                    var item = Go("Boss" + (b + 1), gang.gameObject).AddComponent<DeadlistItem>();
                    item.txtName = Txt($"Boss{b + 1}Name", item.gameObject);
                    item.imgIcon = Img("Icon", item.gameObject);
                    item.imgHead = Img("Head", item.gameObject);
                    item.imgBody = Img("Body", item.gameObject);
                    item.objDead = Txt($"Boss{b + 1}Status", item.gameObject, "DEAD").gameObject;
                    gang.Bosses.Add(item);
                }
            }
            dl.btnBack = Btn("Back", deadList, dl.OnClick_Back).gameObject;
            dl.btnGetReward = Btn("GetReward", deadList, dl.OnClick_GetReward).gameObject;
            // The reward text lives under GetReward, so it is hidden whenever that button is.
            dl.txtReward = Txt("Reward", dl.btnGetReward);

            var hm = hitman.AddComponent<HitmanAccessMenu>();
            // The Buy button also gets an Animator. Its price and the Purchased cover are its
            // children, so hiding Buy hides them too.
            var buy = Btn("Buy", hitman, hm.OnClick_Buy).gameObject;
            buy.AddComponent<Animator>();
            hm.objButton = buy;
            hm.txtPrice = Txt("Price", buy);
            hm.objBuyed = Btn("Purchased", buy).gameObject;   // covers Buy once bought
            Btn("Redeem", hitman, hm.OnClick_Redeem);
            // Back here is wired to the settings menu's Main_OnClick rather than to a
            // HitmanAccessMenu method.
            Btn("Back", hitman, settings.Main_OnClick);

            var sound = Btn("Sound", settingsGo, settings.ChangeSoundState).gameObject;
            // The sound state fields are arrays, here holding one text each, while the music state
            // fields below are single objects.
            settings.imgSoundOn = new[] { Txt("SoundState", sound, "ON").gameObject };
            settings.imgSoundOff = new[] { Txt("SoundState", sound, "OFF").gameObject };
            // ToArray runs once, here, so Sounds holds only the objects of the sources that are in
            // audio.source at this moment.
            settings.Sounds = audio.source.Select(s => s.gameObject).ToArray();
            settings.Music = audio.MusicSource;
            var music = Btn("Music", settingsGo, settings.ChangeMusicState).gameObject;
            settings.MusicOn = Txt("MusicState", music, "ON").gameObject;
            settings.MusicOff = Txt("MusicState", music, "OFF").gameObject;
            settings.GoogleLogIn = Btn("LogInOut", settingsGo, settings.LogInOut);
            settings.txtGoogleLog = Txt("LogInOutLabel", settings.GoogleLogIn.gameObject, "LOG OUT");
            Btn("Rate", settingsGo, settings.GiveRate);
            Btn("Main", settingsGo, settings.Main_OnClick);

            // The VideoAdRewardMenu controller sits on its own canvas child and is not in
            // MenuList. Only its RewardedDialog is listed, as "video reward".
            var videoGo = Go("VideoAdRewardMenu", canvas);
            var video = videoGo.AddComponent<VideoAdRewardMenu>();
            video.dlgRewarded = Go("RewardedDialog", videoGo).Off();
            MenuList.Add(("video reward", video.dlgRewarded));
            Txt("Rewarded", video.dlgRewarded, "+25 GOLD");
            Btn("Close", video.dlgRewarded, video.OnClick_Close);

            var rewardGo = Menu(canvas, "RewardMenu", "reward");
            var reward = rewardGo.AddComponent<RewardMenu>();
            reward.GoldIcon = Spr("GoldIcon");
            // Three reward slots, each with an Icon, a Frame, a Thumb and its own Animator. For
            // example, i = 2 gives RewardItem3 holding the text Reward3.
            for (int i = 0; i < 3; i++) {
                var item = Go("RewardItem" + (i + 1), rewardGo);
                reward.RewardItems.Add(new RewardItem {
                    imgIcon = Img("Icon", item), imgFrame = Img("Frame", item), txtVal = Txt("Reward" + (i + 1), item),
                    objThumb = Go("Thumb", item), Anim = item.AddComponent<Animator>() });
            }
            reward.objBtnOk = Btn("OK", rewardGo, reward.OnClick_Ok).gameObject;

            // Made last so that MenuTransition gets Awake and OnEnable after every menu and
            // controller above it, since Engine.Activate wakes a parent's children in order.
            var mt = Go("MenuTransition", canvas).AddComponent<MenuTransition>();
            // Menu_Market is the gun shop panel; the outfit shop has its own field.
            mt.Menu_Main = main; mt.Menu_Game = game; mt.Menu_Pause = pause; mt.Menu_End = end; mt.Menu_Market = gunShop;
            mt.Menu_Outfit = outfitShop; mt.Menu_Deadlist = deadList; mt.Menu_Hitman = hitman; mt.Menu_Settings = settingsGo;
        }

        /// <summary>
        /// Builds one status template with a LevelStatus whose imgFront is the template's own Front
        /// image. The normal and boss floor statuses differ only in name.
        /// </summary>
        static GameObject Status(string name) {
            var s = Prefab(name);
            s.AddComponent<LevelStatus>().imgFront = Img("Front", s);
            return s;
        }

        // The parts both shops share: gold, the page scroller with its content, the pager, Back and WatchVideo; the
        // pages (9 tiles each) are made by `tile`; the unlock button (price, not-enough-gold cover) sits in the bottom bar.
        static void Shop(MarketMenu shop, GameObject go, string tileName, out GameObject unlock, out GameObject notEnough, out Text price, out GameObject bottom,
                         System.Action<GameObject, int> tile) {
            // Registered before its parts are made, so the order of Shops follows the order in
            // which GunShop and OutfitShop are called.
            Shops.Add(shop);
            shop.txtGold = Txt("Gold", go);
            shop.PagesScrollRect = Go("PagesScroll", go).AddComponent<CustomScrollView>();
            // The scroll content and the pages' parent are one and the same transform.
            shop.ScrollContent = shop.PagesParent = Go("Content", shop.PagesScrollRect.gameObject).transform;
            // Two pages of nine tiles make 18 tiles per shop, numbered 1 to 18 in their names and
            // 0 to 17 in the index given to tile.
            for (int p = 0; p < 2; p++) {
                var page = Go("Page" + (p + 1), shop.ScrollContent.gameObject, p * PageWidth);
                shop.Pages.Add(page.transform);
                PageOf[page.transform] = (shop, p);
                // Each tile gets two numbers from k: (k % 3 - 1) * 250 and (1 - k / 3) * 250. So k
                // = 0 gives (-250, 250), k = 4 gives (0, 0) and k = 8 gives (250, -250). On the
                // second page, k = 0 is named Gun10 (or Outfit10) with index 9.
                for (int k = 0; k < 9; k++) tile(Go(tileName + (p * 9 + k + 1), page, (k % 3 - 1) * 250, (1 - k / 3) * 250), p * 9 + k);
            }
            shop.PagerParent = Go("Pager", go).transform;
            // Only the dot template is made here; this method creates no dots per page.
            shop.prfPager = Prefab("PagerDot");
            var dot = shop.prfPager.AddComponent<MarketPagerItem>();
            dot.On = Img("On", shop.prfPager).gameObject;
            dot.Off = Img("Off", shop.prfPager).gameObject;
            bottom = Go("Bottom", go);
            // Unlock gets no Button here; GunShop and OutfitShop add it and wire it to their own
            // shop's OnClick_Unlock.
            unlock = Go("Unlock", bottom);
            price = Txt("UnlockPrice", unlock);
            notEnough = Btn("NotEnoughGold", unlock).gameObject;
            Btn("Back", go, shop.OnClick_Back);
            Btn("WatchVideo", go, shop.OnClick_WatchVideo);
        }

        static void GunShop(GameObject canvas, GameObject go) {
            // The shop's controller sits on its own canvas child rather than on the panel, so it
            // stays active while the panel is hidden.
            var shop = Go("MarketGunControl", canvas).AddComponent<MarketGunMenu>();
            // The tile callback runs once per tile with an index from 0 to 17; for example, i = 9
            // names the texts Gun10Name, Gun10Level and so on.
            Shop(shop, go, "Gun", out var unlock, out var notEnough, out var price, out var bottom, (t, i) => {
                var item = t.AddComponent<MarketGunItem>();
                // Image and Button go on the tile itself, so a click anywhere on the tile calls
                // its MarketGunItem.OnClick.
                t.AddComponent<Image>().sprite = Spr("Tile");
                t.AddComponent<Button>().onClick.AddListener(item.OnClick);
                item.imgIcon = Img("Icon", t);
                item.txtName = Txt($"Gun{i + 1}Name", t);
                item.txtLevel = Txt($"Gun{i + 1}Level", t);
                item.objSelected = Txt($"Gun{i + 1}State", t, "EQUIPPED").gameObject;
                item.objInfo = Txt($"Gun{i + 1}Info", t, "TAP AGAIN FOR INFO").gameObject;
                item.objUnbuyed = Btn($"Gun{i + 1}Locked", t).gameObject;
            });
            unlock.AddComponent<Button>().onClick.AddListener(shop.OnClick_Unlock);
            shop.objUnlockButton = unlock; shop.objUnlockButtonNotEnoughGold = notEnough; shop.txtUnlockPrice = price; shop.objBottom = bottom;
            // Page prices are 250 for the first page and 1000 for the second; both pages are given
            // empty item arrays.
            shop.GunPages = L(new MarketGunPage(new MarketGunItem[0]) { Price = 250 }, new MarketGunPage(new MarketGunItem[0]) { Price = 1000 });

            // The info panel is a child of the gun shop panel and is listed as "gun info"; it is
            // switched off only after every field is wired.
            var infoGo = Go("GunInfo", go);
            MenuList.Add(("gun info", infoGo));
            var info = infoGo.AddComponent<MarketGunInfo>();
            info.txtName = Txt("InfoName", infoGo);
            info.imgIcon = Img("InfoIcon", infoGo);
            info.txtDamage = Txt("Damage", infoGo);
            info.txtBulletCount = Txt("Bullets", infoGo);
            info.txtReloadSec = Txt("Reload", infoGo);
            info.txtAccuracy = Txt("Accuracy", infoGo);
            info.txtLevel = Txt("InfoLevel", infoGo);
            info.objUpgradeButton = Btn("Upgrade", infoGo, info.OnClick_Upgrade);
            var up = info.objUpgradeButton.gameObject;
            info.txtPrice = Txt("UpgradePrice", up);
            // The three upgrade labels share the name UpgradeKind under the Upgrade button and
            // differ only in their text.
            info.objReloadSpeed10Percent = Txt("UpgradeKind", up, "RELOAD -10%").gameObject;
            info.objDamageByOne = Txt("UpgradeKind", up, "DAMAGE +1").gameObject;
            info.objBulletByOne = Txt("UpgradeKind", up, "BULLETS +1").gameObject;
            info.objUpgradeButtonFront = Btn("UpgradeNotEnoughGold", up).gameObject;   // covers Upgrade when gold is short
            Btn("InfoExit", infoGo, info.OnClick_Exit);
            // Being off when the scene wakes, MarketGunInfo gets no Awake until the panel is first
            // shown.
            infoGo.SetActive(false);
            shop.InfoMenu = info;
        }

        /// <summary>
        /// Same layout as the gun shop, with page prices 200 and 800 and tiles showing Head and
        /// Body images, but with no info panel.
        /// </summary>
        static void OutfitShop(GameObject canvas, GameObject go) {
            var shop = Go("MarketOutfitControl", canvas).AddComponent<MarketOutfitMenu>();
            Shop(shop, go, "Outfit", out var unlock, out var notEnough, out var price, out var bottom, (t, i) => {
                var item = t.AddComponent<MarketOutfitItem>();
                t.AddComponent<Image>().sprite = Spr("Tile");
                t.AddComponent<Button>().onClick.AddListener(item.OnClick);
                item.imgIcon = Img("Icon", t);
                item.imgHead = Img("Head", t);
                item.imgBody = Img("Body", t);
                item.objSelected = Txt($"Outfit{i + 1}State", t, "WORN").gameObject;
                item.objUnbuyed = Btn($"Outfit{i + 1}Locked", t).gameObject;
            });
            unlock.AddComponent<Button>().onClick.AddListener(shop.OnClick_Unlock);
            shop.objUnlockButton = unlock; shop.objUnlockButtonNotEnoughGold = notEnough; shop.txtUnlockPrice = price; shop.objBottom = bottom;
            shop.OutfitPages = L(new MarketOutfitPage(new MarketOutfitItem[0]) { Price = 200 }, new MarketOutfitPage(new MarketOutfitItem[0]) { Price = 800 });
        }
    }
}
