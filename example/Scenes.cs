/*
 * Builds each runnable scene in code, the way the editor's scene files would, so that the game's
 * components start with their fields already set. Each builder in the builders map creates its
 * GameObjects and adds components. It assigns public fields directly, and fields it can't reach
 * directly are set by reflection through Wire. Templates that the game clones are turned into
 * prefabs with AsPrefab. Every builder ends by calling Open, which stores the scene's name and a
 * closure that reads live state whenever the host asks for a status line. The tower, zombie,
 * sniper, space and fish builders first call Common for the shared HUD, audio list and gun.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Vuforia;

/// <summary>
/// The engine's part for each scene: builds its objects and wires their fields, as the editor's
/// scene files would. Art and audio are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer given to monsters and NPCs; the masks built from it are 1 &lt;&lt; 8, which is 256.
    /// </summary>
    public const int NpcLayer = 8;

    /// <summary>
    /// The keys are the scene names accepted on the command line. "loading" and "upgrade" share
    /// Loading with typeID 0 and 1, and "space" and "fish" share Space with a different Scene_TYPE.
    /// </summary>
    public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        { "loading", () => Loading(0) },
        { "upgrade", () => Loading(1) },
        { "tower", Tower },
        { "zombie", Zombie },
        { "sniper", Sniper },
        { "space", () => Space(Scene_TYPE.space) },
        { "fish", () => Space(Scene_TYPE.fish) },
        { "gradient", GradientScene },
        { "monster", MonsterScene },
    };

    /// <summary>The open scene's name and its own line of state for the host to print.</summary>
    public static string current;
    /// <summary>
    /// Set by Open and evaluated on every report, so it always shows current values; it stays null
    /// until a builder has run.
    /// </summary>
    public static Func<string> status;

    /// <summary>
    /// The tag is set before parenting. The position is local, so with a parent such as the camera
    /// the object keeps its offset as the parent moves; with no parent it is a world position.
    /// </summary>
    private static GameObject Obj(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name);
        go.tag = tag;
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// Passing false to SetParent keeps the local layout values. Elements built with active false
    /// start hidden until game code shows them.
    /// </summary>
    private static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// An empty prefab template, used wherever a field only needs some object to instantiate, such
    /// as hit and death effects.
    /// </summary>
    private static GameObject Blank(string name)
    {
        return new GameObject(name).AsPrefab();
    }

    /// <summary>
    /// Sets the radius on the Collider component, which the scenes use as trigger and hit ranges.
    /// </summary>
    private static void Sphere(GameObject go, float radius)
    {
        go.AddComponent<Collider>().radius = radius;
    }

    /// <summary>Sets a serialized field, private or not, as the scene file does.</summary>
    public static void Wire(object target, string field, object value)
    {
        // Field returns null when the type has no instance field of that name, so a misspelt name
        // throws here instead of being silently skipped.
        Field(target, field).SetValue(target, value);
    }

    public static object Read(object target, string field)
    {
        // Uses the same lookup as Wire; Space's status line reads the controller's level index
        // through it.
        return Field(target, field).GetValue(target);
    }

    private static FieldInfo Field(object target, string field)
    {
        // GetField with these flags finds public and non-public fields declared on the type
        // itself; a private field declared in a base class is not found.
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    private static AudioClip[] Clips(params string[] names)
    {
        // Each clip is named after its entry, and those names are what Report prints as sounds
        // played.
        return Array.ConvertAll(names, n => new AudioClip(n));
    }

    private static Texture2D[] Textures(int count)
    {
        var list = new Texture2D[count];
        for (int i = 0; i < count; i++)
        {
            // The textures are named tex0, tex1 and so on, in order.
            list[i] = new Texture2D { name = "tex" + i };
        }
        return list;
    }

    private static T Tween<T>(GameObject go, float duration) where T : UITweener
    {
        var tween = go.AddComponent<T>();
        tween.duration = duration;
        // The tween starts disabled, so it only plays once game code enables or triggers it.
        tween.enabled = false;
        return tween;
    }

    private static void Open(string name, Func<string> line)
    {
        // Called as the last step of each builder, so the status closure only refers to objects
        // that already exist.
        current = name;
        status = line;
    }

    private static string On(GameObject go)
    {
        return go.activeSelf ? "on" : "off";
    }

    // The loading screen (typeID 0) and the gun-upgrade screen (typeID 1).
    private static void Loading(int typeID)
    {
        // The AudioSource is added to the same object as ARManager.
        var go = Obj("ARManager", Vector3.zero);
        go.AddComponent<AudioSource>();
        var ar = go.AddComponent<ARManager>();
        ar.typeID = typeID;
        ar.allAudio = Clips("upgraded");
        // The load panel starts hidden, and the slider is its child, so it only shows while the
        // panel is on.
        ar.loadUI = Ui("LoadUI", null, false);
        ar.us = Ui("Slider", ar.loadUI.transform).AddComponent<UISlider>();
        ar.uplevel_ui = Ui("UpLevelUI", null, false);
        ar.uplevel_ui1 = Ui("UpLevelDoneUI", null, false);
        // The status line also shows the "gunID" preference, which the upgrade screen changes.
        Open(typeID == 0 ? "loading" : "upgrade", () => string.Format("loading screen {0}, slider {1:F2} | upgrade screen {2}, upgraded screen {3} | gunID {4}",
            On(ar.loadUI), ar.us.value, On(ar.uplevel_ui), On(ar.uplevel_ui1), PlayerPrefs.GetInt("gunID")));
    }

    /// <summary>The shared HUD, the guide, the audio list, the gun model, the Bluetooth gun and the hit overlays.</summary>
    private static MsZXController Common(Transform gunParent)
    {
        // The HUD canvas has no parent. Program.Report finds it through
        // UISceneCommonView.m_UISceneCommonView.
        var canvas = Ui("HUD");
        var hud = canvas.AddComponent<UISceneCommonView>();
        hud.hpBar = Ui("HPBar", canvas.transform).AddComponent<Image>();
        hud.bulletBar = Ui("BulletBar", canvas.transform).AddComponent<Image>();
        hud.scoreText = Ui("Score", canvas.transform).AddComponent<Text>();
        hud.killedText = Ui("Killed", canvas.transform).AddComponent<Text>();
        hud.addHPSkillMask = Ui("AddHPSkillCD", canvas.transform).AddComponent<Image>();
        hud.switchGunSkillMask = Ui("SwitchGunSkillCD", canvas.transform).AddComponent<Image>();
        // The level-over panel starts hidden while its Win and Lose children start active. Report
        // prints SUCCESS whenever winView is active, so the result depends on which child the game
        // hides.
        hud.levelOverView = Ui("LevelOver", canvas.transform, false);
        hud.winView = Ui("Win", hud.levelOverView.transform);
        hud.loseView = Ui("Lose", hud.levelOverView.transform);
        hud.levelOverScoreText = Ui("LevelOverScore", hud.levelOverView.transform).AddComponent<Text>();
        hud.radar = (RectTransform)Ui("Radar", canvas.transform).transform;
        hud.radarDotPrefab = new GameObject("RadarDot", typeof(RectTransform)).AsPrefab();
        // Both counters start as "0" so the HUD reads correctly before the first kill.
        hud.scoreText.text = hud.killedText.text = "0";

        var guide = Ui("Guide").AddComponent<MS_GuideCtrl>();
        guide.guidePanel = Ui("GuidePanel", guide.transform, false);

        var audio = Obj("Audio", Vector3.zero);
        audio.AddComponent<AudioSource>();
        // The AudioPlayController list has 22 entries, and PlayAudio indexes it by position.
        // Positions with a meaningful name get that name (for example index 4 is "shot" and index
        // 19 is "gold"); the rest stay "soundN".
        var names = new string[22];
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = "sound" + i;
        }
        names[0] = "hurt";
        names[2] = "reload";
        names[3] = "empty";
        names[4] = "shot";
        names[15] = "sniperShot";
        names[19] = "gold";
        names[21] = "bubbles";
        audio.AddComponent<AudioPlayController>().audioList = Clips(names);

        // The gun is a child of gunParent, usually the camera, offset right, down and forward, so
        // it turns with the view.
        var gun = Obj("GunModel", new Vector3(0.2f, -0.3f, 0.4f), gunParent);
        var zx = gun.AddComponent<MsZXController>();
        zx.anim = gun.AddComponent<Animator>();
        zx.gunModels = new[] { Obj("Gun0", Vector3.zero, gun.transform), Obj("Gun1", Vector3.zero, gun.transform) };
        // Gun1 starts hidden. Space's status line reads gunModels[1].activeSelf to tell the
        // tracker gun from the cannon.
        zx.gunModels[1].SetActive(false);

        Obj("Bluetooth", Vector3.zero).AddComponent<ReciveBluetooth>();
        // Builds two full-screen damage overlays. Each starts invisible (alpha 0) and has a
        // disabled 0.5 s fade from 1 to 0 that the game can replay on a hit.
        foreach (string name in new[] { "hpDemage", "hpDemage1" })
        {
            var overlay = Ui(name, canvas.transform);
            overlay.AddComponent<UITexture>().alpha = 0f;
            var fade = Tween<TweenAlpha>(overlay, 0.5f);
            fade.from = 1f;
            fade.to = 0f;
        }
        return zx;
    }

    /// <summary>A perspective main camera at the position, facing +z.</summary>
    private static Camera MainCamera(Vector3 position, Transform parent = null)
    {
        // The "MainCamera" tag is what lets Camera.main, used by Program.Aim, find this camera.
        return Obj("MainCamera", position, parent, "MainCamera").AddComponent<Camera>();
    }

    /// <summary>
    /// Builds a monster prefab. Its tag is Monster and its layer is NpcLayer, so the tower's
    /// NPCMask (256) covers it.
    /// </summary>
    private static GameObject Monster(string name, int id, GameObject attackPrefab, Material shuijing, GameObject effAim)
    {
        var go = new GameObject(name);
        go.tag = "Monster";
        go.layer = NpcLayer;
        Sphere(go, 0.5f);
        go.AddComponent<Rigidbody>();
        go.AddComponent<NavMeshAgent>().speed = 2f;
        var anim = go.AddComponent<Animator>();
        // The animation events call methods on the monster at the given time into a clip. Id 1
        // gets LongAttack, every other id gets Fs1Attack, and every monster gets DieDown one
        // second into Die.
        anim.AddEvent("Attack", id == 1 ? "LongAttack" : "Fs1Attack", 0.5f);
        anim.AddEvent("Die", "DieDown", 1f);
        var m = go.AddComponent<Moveing>();
        m.id = id;
        m.MonsterHP = 30f;
        m.AttackPrefab = attackPrefab;
        m.AttakPos = Obj("AttackPos", new Vector3(0f, 1f, 0.6f), go.transform).transform;
        // Attacked points at the same transform as AttakPos.
        m.Attacked = m.AttakPos;
        m.Shuijing = shuijing;
        m.effAim = effAim;
        return go.AsPrefab();
    }

    /// <summary>
    /// Builds a projectile prefab with speed 12. The id, damage and splash effect are passed in,
    /// and splash may be null.
    /// </summary>
    private static GameObject TowerBullet(string name, int id, float aggressivity, GameObject splash)
    {
        var go = new GameObject(name);
        Sphere(go, 0.3f);
        var b = go.AddComponent<Bullet>();
        b.id = id;
        b.speed = 12f;
        b.Aggressivity = aggressivity;
        b.FireSputtering = splash;
        return go.AsPrefab();
    }

    /// <summary>
    /// Builds a skill tower with a 14-unit sphere for its range. It starts hidden and is added to
    /// towers, so taList ends up in build order: electric, fire, arrow.
    /// </summary>
    private static GameObject SkillTower(string name, GameObject bullet, List<TowerAttack> towers)
    {
        var go = Obj(name, new Vector3(0f, 0f, 0f));
        Sphere(go, 14f);
        var ta = go.AddComponent<TowerAttack>();
        ta.bulletPrefab = bullet;
        towers.Add(ta);
        go.SetActive(false);
        return go;
    }

    // Tower defence.
    private static void Tower()
    {
        // The camera is 1 unit up and 14 back from the origin, looking along +z at the paths.
        var cam = MainCamera(new Vector3(0f, 1f, -14f));
        Common(cam.transform);
        var shuijing = new Material();
        var effect = Blank("Effect");

        // The exit, the headquarters and the inner tower all sit at the origin with nested spheres
        // of radius 1, 6 and 3, told apart by their tags.
        var exit = Obj("ExitPos", Vector3.zero, null, "Player");
        Sphere(exit, 1f);
        var hq = Obj("HeadquartersTower", Vector3.zero, null, "HeadquartersTower");
        Sphere(hq, 6f);
        var inner = Obj("InHeadTower", Vector3.zero, null, "InHeadTower");
        Sphere(inner, 3f);

        var go = Obj("GameManager", Vector3.zero);
        go.AddComponent<AudioSource>();
        var gm = go.AddComponent<DefensiveTowerGameManager>();
        gm.Shuijing = shuijing;
        gm.Aggressivity = 2f;
        gm._ExitPos = exit.transform;
        gm.HeadquartersTower = hq.AddComponent<Animation>();
        // Three spawn points on an arc: left, centre and right, 15 to 20 units in front of the
        // origin.
        gm.MonsterCreat = new[]
        {
            Obj("Path0", new Vector3(-15f, 0f, 15f)).transform,
            Obj("Path1", new Vector3(0f, 0f, 20f)).transform,
            Obj("Path2", new Vector3(15f, 0f, 15f)).transform,
        };
        gm.BossPostion = new[] { Obj("BossPoint0", new Vector3(-8f, 0f, 18f)).transform, Obj("BossPoint1", new Vector3(8f, 0f, 18f)).transform };
        // The arrow the monsters fire: id 2, damage 11, no splash effect.
        var arrow = TowerBullet("MonsterArrow", 2, 11f, null);
        // Only the Archer (id 1) gets a projectile, which fits its LongAttack event; Brute and
        // Crawler get none.
        gm.Monsters = new[] { Monster("Archer", 1, arrow, shuijing, effect), Monster("Brute", 2, null, shuijing, effect), Monster("Crawler", 3, null, shuijing, effect) };
        gm.BossMonster = new[] { Monster("Boss", 4, null, shuijing, effect) };
        gm.MonsterEff = new[] { effect, effect, effect, effect };
        gm.Attacked_Eff = effect;
        // The game manager plays these 16 clips by index, so their order matters. For example
        // index 0 is "shot", 4 is "reload", 7 is "fail" and 11 is "win".
        gm._audioList = Clips("shot", "sink", "sound2", "sound3", "reload", "sound5", "sound6", "fail", "sound8", "sound9", "empty", "win", "towerHit", "monsterAttack", "spawn", "monsterDie");
        gm.TowerHp = Ui("TowerHPBar").AddComponent<Image>();
        gm.BossHp = Ui("BossHPBar").AddComponent<Image>();
        gm.CheckPoint = Ui("CheckPoint").AddComponent<Text>();
        gm.CurWave = Ui("CurWave").AddComponent<Text>();
        gm.BlueBreakEff = Obj("BlueBreakEff", Vector3.zero);
        gm.GoldBreakEff = Obj("GoldBreakEff", Vector3.zero);
        gm.BlueBreakEff.SetActive(false);
        gm.GoldBreakEff.SetActive(false);

        var banner = Ui("WaveBanner");
        banner.AddComponent<ListenerAnimator>();
        gm.WaveAnimation = banner.AddComponent<Animator>();
        // Two seconds into the wave banner's Delay clip the event calls JustCreatMonster, so a
        // wave's monsters appear after its banner.
        gm.WaveAnimation.AddEvent("Delay", "JustCreatMonster", 2f);

        // The bullet-trajectory point: 5 units ahead of the camera, turning with it.
        gm.Aimpos = Obj("Aimpos", new Vector3(0f, 0f, 5f), cam.transform).transform;
        gm._cam = cam;
        // NpcLayer 8 gives a mask of 256, which selects the monsters for raycasts.
        gm.NPCMask = 1 << NpcLayer;

        var towers = new List<TowerAttack>();
        gm.ShowElectricTower = SkillTower("ElectricTower", TowerBullet("ElectricBall", 1, 30f, null), towers);
        gm.ShowFireTower = SkillTower("FireTower", TowerBullet("FireBall", 3, 30f, effect), towers);
        gm.ShowArrowTower = SkillTower("ArrowTower", TowerBullet("Arrow", 1, 30f, null), towers);
        gm.taList = towers.ToArray();
        gm.ElerictCooling = Ui("ElectricCooling").AddComponent<Image>();
        gm.FireCooling = Ui("FireCooling").AddComponent<Image>();
        gm.ArrowCooling = Ui("ArrowCooling").AddComponent<Image>();
        // The three skill cooldown bars start empty, so every tower skill starts ready.
        gm.ElerictCooling.fillAmount = gm.FireCooling.fillAmount = gm.ArrowCooling.fillAmount = 0f;

        Open("tower", () => string.Format("wave {0} | tower HP {1:F0} (bar {2:F2}) | bullets {3} | monsters {4} | towers: electric {5}, fire {6}, arrow {7} | break effects {8} | \"{9}\" | boss bar {10:F2}",
            gm.WaveNum, gm.HeadTowerHp, gm.TowerHp.fillAmount, gm.Bulletnum, gm.MonsterClone.Count, On(gm.ShowElectricTower), On(gm.ShowFireTower), On(gm.ShowArrowTower), On(gm.BlueBreakEff), gm.CheckPoint.text, gm.BossHp.fillAmount));
    }

    /// <summary>
    /// A radius of 0 skips the collider; the space scene's CannonBall is built that way.
    /// </summary>
    private static GameObject PlayerBullet(string name, string tag, float radius)
    {
        var go = new GameObject(name);
        go.tag = tag;
        if (radius > 0f)
        {
            Sphere(go, radius);
        }
        go.AddComponent<JJBulletPlayer>();
        return go.AsPrefab();
    }

    // Zombies.
    private static void Zombie()
    {
        // The rig puts the camera at eye height (1.6) while the camera itself stays at local zero,
        // so its aim and spawn children move with it.
        var rig = Obj("CameraRig", new Vector3(0f, 1.6f, 0f));
        var cam = MainCamera(Vector3.zero, rig.transform);
        Common(cam.transform);
        var effect = Blank("Effect");

        var zombie = new GameObject("Zombie");
        zombie.tag = "Zombie";
        Sphere(zombie, 0.8f);
        // A reference to the ZombieMove component is kept before the object becomes a prefab, and
        // that component is what the player's Zombie list holds.
        var zombiePrefab = zombie.AddComponent<ZombieMove>();
        zombie.AsPrefab();

        var go = Obj("Player", Vector3.zero);
        var player = go.AddComponent<ArGameZombie>();
        player.PlayerHp = 5000f;
        player.Zombie.Add(zombiePrefab);
        // Builds three spawn points at z 16. Each gets a two-step path that moves it toward the
        // centre line: for x = 10 the path runs (10,0,16), then (5,0,10), then (2.5,0,6).
        float[] xs = { -10f, 0f, 10f };
        for (int i = 0; i < xs.Length; i++)
        {
            var point = Obj("SpawnPoint" + i, new Vector3(xs[i], 0f, 16f));
            point.AddComponent<PositionManager>().path = new[]
            {
                Obj("Way" + i + "a", new Vector3(xs[i] / 2f, 0f, 10f)).transform,
                Obj("Way" + i + "b", new Vector3(xs[i] / 4f, 0f, 6f)).transform,
            };
            player.CreatZombiePosition.Add(point.transform);
        }
        player._Bullet = PlayerBullet("Bullet", "Bullet", 0.2f);
        player._Bullet.GetComponent<JJBulletPlayer>().speed = 40f;
        player.Fireposition = Obj("Fireposition", new Vector3(0f, -0.1f, 0.5f), cam.transform).transform;
        // Shootpos is 20 units straight ahead of the camera, and Fireposition sits just below and
        // in front of the lens.
        player.Shootpos = Obj("Shootpos", new Vector3(0f, 0f, 20f), cam.transform).transform;
        player._Cam = cam;
        // The chained assignment gives all four fields the same blank effect.
        player.ZombieDeathEff = player.ZombieAttackEff = player.ZombieUnderEff = player.TankBullet = effect;
        player.breakTexList = Textures(2);

        Open("zombie", () => string.Format("player HP {0:F0} | zombies alive {1} | kills {2} | elapsed {3:F0}s",
            player.PlayerHp, player.TempZombie.Count, player.killNum, player.gameTime));
    }

    // The sniper.
    private static void Sniper()
    {
        var playerRoot = Obj("Player", Vector3.zero);
        var flier = Obj("Flier", Vector3.zero);
        var move = playerRoot.AddComponent<SniperMove>();
        move.Target = new[] { Obj("Waypoint1", new Vector3(0f, 0f, 20f)).transform, Obj("Waypoint2", new Vector3(10f, 0f, 40f)).transform };
        // followTarget is set through Wire, by reflection, and points at the Flier object.
        Wire(move, "followTarget", flier.transform);
        var cam = MainCamera(new Vector3(0f, 1.6f, 0f), playerRoot.transform);
        cam.gameObject.AddComponent<JJGyroController>();
        // Motion blur is added turned off.
        cam.gameObject.AddComponent<CameraMotionBlur>().enabled = false;
        Common(cam.transform);

        var uiRoot = Ui("UIRoot");
        // A separate orthographic camera 10 units back serves the NGUI-style widgets under UIRoot.
        var uiCam = Obj("NGUICamera", new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
        uiCam.orthographic = true;
        var pc = uiRoot.AddComponent<PlayerController>();
        pc.mainCamera = cam;
        pc.uCamera = uiCam;
        pc.demage = 500;
        pc.maxSeconds = 180f;
        pc.timeTX = Ui("Time", uiRoot.transform).AddComponent<UILabel>();
        pc.zx = Ui("zx", uiRoot.transform);
        pc.sight = Ui("Sight", uiRoot.transform).AddComponent<UISprite>();
        // The scope sprite starts invisible; the status line reports the scope as open once its
        // alpha is above 0.
        pc.sight.alpha = 0f;
        pc.sightBG = Ui("SightBG", uiRoot.transform).AddComponent<UISprite>();
        // The tween callbacks are wired here. When the sight's scale tween ends,
        // onSightFinishScale runs, and when the background's position tween ends,
        // onSightPositionChanged runs.
        Tween<TweenScale>(pc.sight.gameObject, 0.3f).onFinished = pc.onSightFinishScale;
        Tween<TweenPosition>(pc.sight.gameObject, 0.2f);
        Tween<TweenAlpha>(pc.sightBG.gameObject, 0.3f);
        Tween<TweenPosition>(pc.sightBG.gameObject, 0.2f).onFinished = pc.onSightPositionChanged;
        var jump = Ui("jump", uiRoot.transform);
        jump.AddComponent<UILabel>();
        Tween<TweenAlpha>(jump, 1f);
        pc.shootSound = uiRoot.AddComponent<AudioSource>();
        pc.shootSound.clip = new AudioClip("rifle");
        pc.hitMonsterEffcet = pc.bmob = Blank("Effect");
        pc.breakTexList = Textures(2);
        pc.jjBullet = PlayerBullet("SniperBullet", "Untagged", 0.2f).GetComponent<JJBulletPlayer>();
        pc.shootpos = Obj("ShootPos", new Vector3(0f, -0.3f, 0.5f), cam.transform).transform;

        var enemy = new GameObject("Enemy");
        enemy.tag = "NPC";
        Sphere(enemy, 0.6f);
        enemy.AddComponent<Animator>().AddEvent("Shoot", "Show", 0.5f);
        enemy.AddComponent<ShootAnimation>();
        enemy.AddComponent<JJEnemyController>();
        pc.jjEnemy = new[] { enemy.AsPrefab() };
        // Builds the first group of four enemy spots, tagged "POS", along a shallow V. z = 16 +
        // |x| / 2, so x = -6 gives z 19 and x = 2 gives z 17.
        float[] xs = { -6f, -2f, 2f, 6f };
        for (int i = 0; i < xs.Length; i++)
        {
            Obj("POS" + i, new Vector3(xs[i], 0f, 16f + Math.Abs(xs[i]) / 2f), null, "POS");
        }
        // Builds the second group, tagged "POS1": the same x offsets shifted 10 to the right, all
        // at z 56.
        for (int i = 0; i < xs.Length; i++)
        {
            Obj("POS1_" + i, new Vector3(10f + xs[i], 0f, 56f), null, "POS1");
        }
        Sphere(Obj("Bucket", new Vector3(3f, 0f, 10f), null, "Bucket"), 0.5f);

        Open("sniper", () => string.Format("fov {0:F0} | scope {1} | {2} | ammo {3}/{4} | HP {5} | kills {6} | enemies {7} | player at {8}, waypoints reached {9} | \"{10}\"",
            cam.fieldOfView, pc.sight.alpha > 0 ? "open" : "closed", pc.gun_type, pc.firstAmmo_cur, pc.secondAmmo_cur, pc.curHP, pc.killNum, pc.currentMonsterList.Count,
            playerRoot.transform.position, move._Length, jump.GetComponent<UILabel>().text));
    }

    // The space shooter and the fish game share one scene, told apart by scene_type.
    private static void Space(Scene_TYPE type)
    {
        var cam = MainCamera(Vector3.zero);
        // The skybox and motion blur start disabled.
        var skybox = cam.gameObject.AddComponent<Skybox>();
        skybox.enabled = false;
        cam.gameObject.AddComponent<CameraMotionBlur>().enabled = false;
        MsZXController zx = Common(cam.transform);

        // An orthographic UI camera carrying the UGUICamera and UICamera components; the player
        // gets it as uCamera.
        var ugui = Obj("UGUICamera", Vector3.zero).AddComponent<Camera>();
        ugui.orthographic = true;
        ugui.gameObject.AddComponent<UGUICamera>();
        ugui.gameObject.AddComponent<UICamera>();

        var ctrlGo = Obj("SceneCtrl", Vector3.zero);
        var ctrl = ctrlGo.AddComponent<TkswzSceneCtrl>();
        ctrl.scene_type = type;
        var npc = new GameObject(type == Scene_TYPE.space ? "Ship" : "Fish");
        npc.tag = "npc";
        npc.layer = NpcLayer;
        Sphere(npc, 1f);
        // The single NPC template is a ship with 30 HP in space or a fish with 60 HP in the fish
        // game.
        npc.AddComponent<NpcCtrl>().MaxHP = type == Scene_TYPE.space ? 30 : 60;
        Wire(ctrl, "npcPrefabs", new[] { npc.AsPrefab() });
        Wire(ctrl, "bronpos", new[]
        {
            Obj("Spawn0", new Vector3(-6f, 1f, 20f)).transform, Obj("Spawn1", new Vector3(6f, 1f, 20f)).transform,
            Obj("Spawn2", new Vector3(-3f, 4f, 24f)).transform, Obj("Spawn3", new Vector3(3f, -2f, 24f)).transform,
        });
        Wire(ctrl, "effect_die", Blank("Effect"));
        // Three sky materials, named sky0 to sky2.
        Wire(ctrl, "skyboxMaterials", new[] { new Material { name = "sky0" }, new Material { name = "sky1" }, new Material { name = "sky2" } });

        var playerGo = Obj("Player", Vector3.zero);
        playerGo.AddComponent<VuforiaBehaviour>();
        var player = playerGo.AddComponent<PlayerCtrl>();
        var missile = new GameObject("Missile");
        missile.AddComponent<BulletManager>();
        Wire(player, "bulletPrefab", PlayerBullet("CannonBall", "Untagged", 0f));
        Wire(player, "bulletFollowPrefab", missile.AsPrefab());
        Wire(player, "bulletPos", Obj("BulletPos", new Vector3(0f, -0.3f, 0.5f), cam.transform).transform);
        Wire(player, "CrossPoint", Obj("CrossPoint", new Vector3(0f, 0f, 10f), cam.transform).transform);
        Wire(player, "uCamera", ugui);
        Wire(player, "myUIPoint", Ui("UIPoint").transform);
        // The 1 << 8 mask is cast to LayerMask because the player's field has that type.
        Wire(player, "layerList", (LayerMask)(1 << NpcLayer));
        Wire(player, "hitMonsterEffcet", Blank("HitEffect"));
        player.breakTexList = Textures(2);
        player.msZX = zx;

        var waves = Ui("Waves");
        // The three wave ripples don't loop and the shield loops; the status line counts the
        // ripples that are playing.
        var ripples = new RawImageAnimation[3];
        for (int i = 0; i < ripples.Length; i++)
        {
            ripples[i] = RawImageAnim(Ui("Ripple" + i, waves.transform), false);
        }
        Wire(waves.AddComponent<TK_WavesView>(), "rawImageAnimations", ripples);
        Wire(player, "waves", waves.GetComponent<TK_WavesView>());
        var shield = RawImageAnim(Ui("Shield"), true);
        Wire(player, "shieldEffect", shield);

        // The text tip template starts at font size 20 and gets a duration of 0.5 s and a target
        // size of 40.
        var tipText = new GameObject("TextTip", typeof(RectTransform));
        tipText.AddComponent<Text>().fontSize = 20;
        tipText.AddComponent<CanvasGroup>();
        var textTip = tipText.AddComponent<UITextTipView>();
        textTip.duration = 0.5f;
        textTip.toFontSize = 40;
        Ui("TipView").AddComponent<MS_TipView>().tipPrefab = tipText.AsPrefab().GetComponent<UITextTipView>();
        var goldTip = new GameObject("GoldTip", typeof(RectTransform));
        goldTip.AddComponent<Text>();
        // The component is added before the object becomes a prefab, so the goldPrefab reference
        // and the template share that component.
        Ui("GoldTipView").AddComponent<UITipView>().goldPrefab = goldTip.AddComponent<UIGoldTipView>();
        goldTip.AsPrefab();

        // The level index is 0-based, so the status line adds 1. The tips part collects the text
        // of every Text that has a tip view on it.
        Open(type.ToString(), () => string.Format("level {0} | gun {1} | shield {2} | ripples playing {3} | NPCs {4} (radar dots {5}) | tips: {6}",
            (int)Read(ctrl, "currLevelIndex") + 1, zx.gunModels[1].activeSelf ? "tracker" : "cannon", shield.Playing ? "up" : "down",
            Array.FindAll(ripples, r => r.Playing).Length, UnityEngine.Object.FindObjectsOfType<NpcCtrl>().Length, UISceneCommonView.m_UISceneCommonView.radar.childCount,
            string.Join(", ", Array.ConvertAll(Array.FindAll(UnityEngine.Object.FindObjectsOfType<Text>(), t => t.GetComponent<UITextTipView>() != null || t.GetComponent<UIGoldTipView>() != null), t => t.text))));
    }

    /// <summary>
    /// Gives the element a disabled RawImage and 10 frame textures, with looping set as given.
    /// </summary>
    private static RawImageAnimation RawImageAnim(GameObject go, bool loop)
    {
        go.AddComponent<RawImage>().enabled = false;
        var anim = go.AddComponent<RawImageAnimation>();
        Wire(anim, "textures", Textures(10));
        Wire(anim, "isLoop", loop);
        return anim;
    }

    /// <summary>A UI element's mesh as the renderer hands it over: a 100-unit-tall strip of two quads, white.</summary>
    public static VertexHelper Strip()
    {
        // Vertices go in pairs per row at y 0, 50 and 100, with x 0 then 100, so row r uses
        // indices 2r and 2r+1. Row 0's quad is triangles (0,2,3) and (3,1,0).
        var vh = new VertexHelper();
        for (int row = 0; row < 3; row++)
        {
            vh.AddVert(new UIVertex { position = new Vector3(0f, row * 50f, 0f), color = Color.white });
            vh.AddVert(new UIVertex { position = new Vector3(100f, row * 50f, 0f), color = Color.white });
        }
        for (int row = 0; row < 2; row++)
        {
            int i = row * 2;
            vh.AddTriangle(i, i + 2, i + 3);
            vh.AddTriangle(i + 3, i + 1, i);
        }
        return vh;
    }

    public static string Vertices(VertexHelper vh)
    {
        var lines = new List<string>();
        // One UIVertex is reused; PopulateUIVertex overwrites it for each index before its values
        // are read.
        var v = new UIVertex();
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref v, i);
            lines.Add("y=" + v.position.y + " " + v.color);
        }
        return string.Join(", ", lines);
    }

    // The Gradient mesh effect, on one element where it is on and one where it is off.
    private static void GradientScene()
    {
        // Title keeps the Gradient enabled and Plain disables it, so the two status lines compare
        // what ModifyMesh does in each case.
        var title = Ui("Title").AddComponent<Gradient>();
        var plain = Ui("Plain").AddComponent<Gradient>();
        plain.enabled = false;
        Open("gradient", () =>
        {
            // Fresh strips are built on every report, so repeated reports don't apply the effect
            // twice to the same mesh.
            VertexHelper a = Strip();
            title.ModifyMesh(a);
            VertexHelper b = Strip();
            plain.ModifyMesh(b);
            return "Title (Gradient on): " + Vertices(a) + "\n  Plain (Gradient off): " + Vertices(b);
        });
    }

    // MonsterControl's debug keys.
    private static void MonsterScene()
    {
        var go = Obj("Monster", Vector3.zero);
        var anim = go.AddComponent<Animator>();
        go.AddComponent<MonsterControl>();
        Open("monster", () =>
        {
            bool idle;
            // TryGetValue leaves idle false while MonsterControl has never set the "Idle" bool.
            anim.bools.TryGetValue("Idle", out idle);
            return "animator: Idle=" + idle + ", triggers set: " + string.Join(" ", anim.triggers);
        });
    }
}
