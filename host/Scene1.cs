// Host: scene 1 (the game), part 1 of 3: the camera, one object per manager and the prefabs (bullets, guns,
// laser, player, outfits, melee items, enemies, bosses, effects, props, stage), inspector values set in code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.B;

namespace Host {
    static partial class Scene1 {
        // Geometry: floor i of a level at y = 3i, the player's feet on it; enemies' origin 0.5 above their feet.
        const float EnemyFeet = -0.5f, SpawnX = 3.3f, FloorHeight = 3f;

        /// <summary>
        /// These are filled by Prefabs and only read afterwards by Managers and Levels, so Build
        /// must run Prefabs first.
        /// </summary>
        static GameObject playerBullet, enemyBullet, walker, gunman, jumper, armoured, stagePrefab;
        static List<GameObject> props;
        static InGameAudioControl audio;
        static MainLevelManager levels;

        /// <summary>
        /// The order is required. Guns need playerBullet and enemyBullet; Levels needs the enemy
        /// prefabs, stagePrefab, props and the `levels` manager that Managers sets. The EventSystem
        /// object carries the InputQueue that App.Deliver feeds.
        /// </summary>
        public static void Build() {
            Go("EventSystem").AddComponent<InputQueue>();
            Prefabs();
            BuildCamera();
            Managers();
            Levels();
            Menus();
        }

        static void BuildCamera() {
            // The camera starts at the same offset the follow script keeps, (0, 1, -10) from a
            // player at the origin, so it does not jump on the first frame.
            var cam = Go("Main Camera", null, 0, 1, -10);
            var follow = cam.AddComponent<CameraFollow>();
            follow.PositionOffset = new Vector3(0, 1, -10);
            var child = Go("CameraShaker", cam);
            follow.ChildCameraTranform = child.transform;
            follow.myShaker = child.AddComponent<CameraShake>();
            follow.myCamAnimator = child.AddComponent<Animation>();
        }

        static void Managers() {
            Go("GameStateManager").AddComponent<GameStateManager>();
            var lm = Go("MainLevelManager");
            levels = lm.AddComponent<MainLevelManager>();
            levels.MainBottomRenderer = Sr("Bottom", lm, 0, -1.5f, 5);
            // Five front colours, from white down to 0.4 grey in steps of 0.15.
            levels.FrontPalatte = new[] { C(1, 1, 1), C(.85f, .85f, .85f), C(.7f, .7f, .7f), C(.55f, .55f, .55f), C(.4f, .4f, .4f) };
            Go("PointController").AddComponent<PointController>();

            var a = Go("InGameAudioControl");
            audio = a.AddComponent<InGameAudioControl>();
            audio.MusicSource = Go("Music", a).AddComponent<AudioSource>();
            audio.MusicSource.clip = Clip("Music", 95f);
            audio.MusicSource.loop = true;
            // Three effect sources, named Effects1 to Effects3.
            audio.source = Enumerable.Range(1, 3).Select(i => Go("Effects" + i, a).AddComponent<AudioSource>()).ToArray();
            audio.ArmorHit = Clip("ArmorHit", .2f); audio.ArmorBreak = Clip("ArmorBreak", .4f);
            audio.BodyHit = Clip("BodyHit", .2f); audio.HeadHit = Clip("HeadHit", .25f); audio.Coin = Clip("Coin", .15f);
            audio.WalkAnim = Enumerable.Range(1, 4).Select(i => Clip("Walk" + i, .1f)).ToArray();
            audio.Reload = Clip("Reload", .3f); audio.BossSpin = Clip("BossSpin", .6f); audio.BossLand = Clip("BossLand", .3f);
            audio.MarketPageChange = Clip("PageChange", .2f); audio.OutfitWear = Clip("OutfitWear", .3f); audio.GunSelect = Clip("GunSelect", .3f);
            audio.BossSounds = Enumerable.Range(1, 4).Select(i => Clip("Boss" + i, .8f)).ToArray();
            audio.DeadListFinish = Clip("DeadListFinish", 1.5f); audio.NormalButtonClick = Clip("Click", .1f);
            audio.HitmanBuyedSound = Clip("HitmanBought", 1f);

            Go("CommonVariables").AddComponent<CommonVariables>();
            Guns(Go("CommonGun").AddComponent<CommonGun>());
            var melee = Go("CommonMeleeItems").AddComponent<CommonMeleeItems>();
            // Sr puts the renderer on a child, so .transform.parent.gameObject puts the Melee_
            // root into the list, not the sprite child.
            foreach (var n in new[] { "Knife", "Bat" }) melee.prfMeleeItems.Add(Sr(n, Prefab("Melee_" + n)).transform.parent.gameObject);
            var outfits = Go("CommonPlayerOutfits").AddComponent<CommonPlayerOutfits>();
            // Eighteen outfits, each with a body sprite at 0.45 and a head at 0.95; only the first
            // is the default.
            for (int i = 0; i < 18; i++) {
                var o = Prefab("Outfit_" + (i + 1));
                o.AddComponent<Outfit>();
                Sr("body", o, 0, .45f);
                Sr("head", o, 0, .95f);
                outfits.Outfits.Add(new OutfitItem { Prefab = o, isDefault = i == 0 });
            }
            Go("CommonPlayerSettings").AddComponent<CommonPlayerSettings>();
            Go("CommonEnvObjects").AddComponent<CommonEnvObjects>();
            Go("Statistics").AddComponent<Statistics>();
            Go("AdvertisingManager").AddComponent<AdvertisingManager>();
            Go("InAppPurchase").AddComponent<InAppPurchase>();
            Go("LeaderboardsManager").AddComponent<LeaderboardsManager>();
            Go("NativeDialogs").AddComponent<NativeDialogs>();
            Go("ScreenNeverSleep").AddComponent<ScreenNeverSleep>();
            Go("PlayerCreator").AddComponent<PlayerCreator>().prfPlayer = Player();   // at floor 0's stand point
            Go("EnemyCreator").AddComponent<EnemyCreator>();
            Go("AmmoCreator").AddComponent<AmmoCreator>();
            var fx = Go("EffectCreator").AddComponent<EffectCreator>();
            fx.prfBodyArmorHit = Effect("BodyArmorHit");
            fx.prfWalkFast = Effect("WalkFast");
            fx.prfHitBoss = Effect("HitBoss");
            fx.prfBossDamage = Effect("BossDamage");
            // The boss-damage effect carries a Text child, also named BossDamage.
            Txt("BossDamage", fx.prfBossDamage);
            // Unlike the Effect prefabs, the coin has no ParticleSystem, only its Coin script and
            // sprite.
            fx.prfCoin = Prefab("Coin");
            fx.prfCoin.AddComponent<Coin>();
            fx.prfCoin.AddComponent<SpriteRenderer>().sprite = Spr("Coin");
            fx.prfDie_1 = Effect("Die_1");
        }

        static GameObject Effect(string name) {
            var e = Prefab(name);
            e.AddComponent<ParticleSystem>();
            return e;
        }

        static readonly string[] GunNames = { "Pistol", "Revolver", "Uzi", "Shotgun", "Magnum", "MP5", "Carbine", "Sawed-Off", "Deagle",
            "AK-47", "M4", "Scar", "Famas", "Minigun", "Sniper", "Auto Shotgun", "Golden Gun", "Railgun" };

        /// <summary>
        /// GunNames has 18 entries, matching the loop. Integer division steps damage up every six
        /// guns. For i = 7 (Sawed-Off): damage 1 + 7/6 = 2, bullets 1 + 7 % 3 = 2, period 0.6 -
        /// 0.14 = 0.46, angle 2 + 2 × 1 = 4. For i = 17: damage 3, bullets 3, period 0.26, angle 6.
        /// </summary>
        static void Guns(CommonGun guns) {
            for (int i = 0; i < 18; i++)
                guns.Guns.Add(new GunItem {
                    Name = GunNames[i], prfGun = GunPrefab("Gun_" + GunNames[i], playerBullet), prfAmmo = playerBullet,
                    Damage = 1 + i / 6, BulletCount = 1 + i % 3, FirePeriod = .6f - .02f * i, DistortionAngle = 2 + 2 * (i % 3),
                    SoundEffectId = Clip("Shot_" + GunNames[i], .2f), Icon = Spr("Icon_" + GunNames[i]), isDefault = i == 0,
                    SetId = GunItem.eSetId.SET_1 });
            // The single enemy gun fires enemyBullet.
            guns.EnemyGuns.Add(new GunItem {
                Name = "EnemyPistol", prfGun = GunPrefab("EnemyGun", enemyBullet), prfAmmo = enemyBullet, Damage = 1, BulletCount = 1,
                FirePeriod = 1, DistortionAngle = 1, SoundEffectId = Clip("Shot_Enemy", .2f), Icon = Spr("Icon_Enemy"), SetId = GunItem.eSetId.SET_1 });
            var laser = Prefab("Laser");
            var line = Go("Line", laser).AddComponent<LineRenderer>();
            line.positionCount = 2;
            line.SetPosition(0, Vector3.zero);
            // The laser line runs 4 units along local +x from the object's origin.
            line.SetPosition(1, new Vector3(4, 0, 0));
            guns.prfLaser = laser;
            guns.prfShell = Prefab("Shell");
            guns.prfShell.AddComponent<SpriteRenderer>().sprite = Spr("Shell");
            // The shell gets a dynamic body, so it keeps gravity.
            Body(guns.prfShell, false);
        }

        // A gun: its muzzle (AmmoInstPos) 0.4 ahead along local +x, the shot flash there.
        static GameObject GunPrefab(string name, GameObject ammo) {
            var g = Prefab(name);
            g.AddComponent<SpriteRenderer>().sprite = Spr(name);
            var gun = g.AddComponent<Gun>();
            gun.AmmoInstPos = Go("AmmoInstPos", g, .4f).transform;
            gun.GunShot = Go("GunShot", g, .4f).AddComponent<ParticleSystem>();
            gun.prfAmmo = ammo;
            return g;
        }

        /// <summary>
        /// The tag tells player ammo from enemy ammo. Each bullet has a 0.05 trigger circle and a
        /// kinematic body with no gravity.
        /// </summary>
        static GameObject Bullet(string name, string tag, bool player) {
            var b = Prefab(name);
            b.tag = tag;
            BaseBullet bullet = player ? b.AddComponent<PlayerStandartBullet>() : b.AddComponent<EnemyStandartBullet>();
            bullet.renderer = b.AddComponent<SpriteRenderer>();
            bullet.renderer.sprite = Spr(name);
            var c = b.AddComponent<CircleCollider2D>();
            c.radius = .05f;
            c.isTrigger = true;
            Body(b, true);
            return b;
        }

        // The player: origin at the feet, facing +x at scale 1 (left is scale -1), gun at body height.
        static GameObject Player() {
            var p = Prefab("Player");
            p.tag = "Player";
            p.AddComponent<Animator>();
            p.AddComponent<PlayerMain>();
            p.AddComponent<PlayerMotionControl>();
            p.AddComponent<PlayerAnimatorControl>();
            // The weapon parent sits at 0.45, the same height as the outfits' body sprite and the
            // body armour.
            p.AddComponent<PlayerWeaponControl>().WeaponParents = Go("WeaponParents", p, 0, .45f).transform;
            var outfit = p.AddComponent<PlayerOutfitController>();
            outfit.OutfitsParent = Go("Outfits", p).transform;
            outfit.objHelmet = Armor<HelmetArmor>("Helmet", p, .95f, BaseArmor.eType.HEAD, 1);
            outfit.objBodyArmor = Armor<BodyArmor>("BodyArmor", p, .45f, BaseArmor.eType.BODY, 1);
            Body(p, true);
            // A solid box 1.2 high centred 0.6 up, so it spans from the feet to 1.2 above them.
            Box(p, .5f, 1.2f, .6f, false);
            return p;
        }

        static GameObject Armor<T>(string name, GameObject parent, float y, BaseArmor.eType type, int hits) where T : BaseArmor {
            // z = -0.1 puts the armour just in front of the body it covers.
            var a = Go(name, parent, 0, y, -.1f);
            a.AddComponent<SpriteRenderer>().sprite = Spr(name);
            var armor = a.AddComponent<T>();
            armor.Type = type;
            armor.HitCount = hits;
            Body(a, true);
            return a;
        }

        static void Prefabs() {
            playerBullet = Bullet("PlayerBullet", "PlayerAmmo", true);
            enemyBullet = Bullet("EnemyBullet", "EnemyAmmo", false);
            walker = Enemy<EnemyMelee>("Walker", 2, 10).gameObject;
            jumper = Enemy<EnemyJumperMelee>("Jumper", 1, 15).gameObject;
            gunman = Enemy<EnemyMissile>("Gunman", 2, 15).gameObject;
            var a = Enemy<EnemyMissile>("ArmouredGunman", 2, 25);
            // The helmet sits at head-sprite height and takes one hit; the body armour sits at
            // body-sprite height and takes two.
            Armor<HelmetArmor>("Helmet", a.gameObject, .475f, BaseArmor.eType.HEAD, 1);
            Armor<BodyArmor>("BodyArmor", a.gameObject, -.05f, BaseArmor.eType.BODY, 2);
            armoured = a.gameObject;
            // The order matters: Act uses these in pairs by index, 0–1 bottom, 2–3 middle and 4–5
            // top.
            props = new[] { "Crate", "Barrel", "Window", "Poster", "Lamp", "Pipe" }.Select(n => Sr(n, Prefab("Prop_" + n)).transform.parent.gameObject).ToList();
            // The stage template is a floor at y = 0 under the prefab root, with no spawns.
            stagePrefab = Floor("Stage", Engine.PrefabRoot, 0, new List<EnemySpawn>()).gameObject;
        }

        // An enemy: origin 0.5 above its feet (LowestPoint), a body hit box from 0.1 to 0.8 above the feet and a
        // head hit box from 0.8 to 1.15, both triggers on the Enemy layer that pass hits to the root.
        static T Enemy<T>(string name, int health, int score) where T : BaseEnemy {
            var r = Prefab(name);
            r.AddComponent<Animator>();
            var e = r.AddComponent<T>();
            e.Health = health;
            e.Score = score;
            e.LowestPoint = Go("LowestPoint", r, 0, EnemyFeet).transform;
            var look = r.AddComponent<EnemyCustomizer>();
            look.Body = Sr("BodySprite", r, 0, -.05f);
            look.Head = Sr("HeadSprite", r, 0, .475f);
            // Body: centre -0.05 ± 0.35 gives -0.4 to 0.3 around the origin, which is 0.1 to 0.8
            // above the feet at -0.5. Head: 0.475 ± 0.175 gives 0.3 to 0.65, which is 0.8 to 1.15.
            HitBox(r, "body", HitData.eType.BODY, -.05f, .5f, .7f);
            HitBox(r, "head", HitData.eType.HEAD, .475f, .4f, .35f);
            // Melee weapons hang 0.25 ahead of the body and in front of it at z = -0.2.
            if (e is EnemyMelee melee) melee.WeaponsParent = Go("WeaponsParent", r, .25f, -.05f, -.2f).transform;
            if (e is EnemyMissile missile) {
                missile.GunId = 0;
                missile.WeaponParents = Go("WeaponParents", r, .1f, -.05f, -.2f).transform;
                missile.StartSpeed = 2;
                missile.StopDistanceToPlayer = 3;
            }
            return e;
        }

        static void HitBox(GameObject root, string name, HitData.eType type, float y, float w, float h) {
            var c = Go(name, root, 0, y);
            c.tag = "Enemy";
            // Tag and layer are both set on the hit box, not on the root.
            c.layer = LayerMask.NameToLayer("Enemy");
            Box(c, w, h, 0, true);
            var handler = c.AddComponent<ColliderEventHandler>();
            handler.Type = type;
            handler.ObjToSendEvent = root;
        }

        static readonly string[] BossNames = { "BIG TONY", "SAL THE KNIFE", "MAD DOG", "LUCKY LOU", "IRON MIKE", "DON VITO",
            "SNAKE EYES", "BABY FACE", "THE BUTCHER", "SLICK RICK", "GOLDIE", "THE BARON" };

        /// <summary>
        /// Health is 4 + level/2 + act: act 0, level 0 gives 4, and act 1, level 5 gives 4 + 2 + 1
        /// = 7. Act and level are counted from 0, but the name uses them from 1, as in Boss_1_1.
        /// </summary>
        static GameObject Boss(int act, int level) {
            var b = Enemy<EnemyBossMissile>($"Boss_{act + 1}_{level + 1}", 4 + level / 2 + act, 100);
            b.isBoss = true;
            var look = b.GetComponent<EnemyCustomizer>();
            var boss = b.gameObject.AddComponent<Boss>();
            // act × 6 + level covers all twelve names for two acts of six levels; any other act or
            // level would index outside the array.
            boss.Name = BossNames[act * 6 + level];
            // The boss reuses the customizer's head and body renderers, so both scripts act on the
            // same sprites.
            boss.Head = look.Head;
            boss.Body = look.Body;
            return b.gameObject;
        }
    }
}
