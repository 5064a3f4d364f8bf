// Does Unity's part for the main flow: what each scene file would hold, built as objects with
// their inspector fields set. Fields a job does not read back are filled by EngineHost.Wire.
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The names must match what the game loads: Home comes from the preloader's MainMenuLevelName
    /// set in Boot, and the mode 1 level scene is built with level number 1.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("Boot", Boot);
        EngineHost.RegisterScene("Home", Home);
        EngineHost.RegisterScene("MainMenu", TrainingMenu);
        EngineHost.RegisterScene("Mode1", ModeUI);
        EngineHost.RegisterScene("Mode1Level1", () => Level(1));
    }

    /// <summary>
    /// With a parent, SetParent with worldPositionStays false keeps the object's local position,
    /// rotation and scale as they are; without one it stays at the scene root.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    /// <summary>A UI object (RectTransform) with the given components.</summary>
    public static GameObject UI(string name, Transform parent, params Type[] components)
    {
        GameObject g = Obj(name, parent, components);
        g.AddComponent<RectTransform>();
        return g;
    }

    /// <summary>Children 0..count-1 under parent, each a UI object; the listed ones hold a Text.</summary>
    static void Texts(Transform parent, int count, params int[] withText)
    {
        // Example: Texts(parent, 6, 1, 3, 5) makes Item0 to Item5, and only Item1, Item3 and Item5
        // get a Text.
        for (int i = 0; i < count; i++)
            UI("Item" + i, parent, Array.IndexOf(withText, i) >= 0 ? new[] { typeof(Text) } : new Type[0]);
    }

    /// <summary>Boot: the objects kept across scenes, then the car game's home after 1 s.</summary>
    public static void Boot()
    {
        // The managers come first in the boot scene, so the objects kept across scenes exist
        // before the preloader moves on to Home.
        Managers();
        Obj("PreLoader").AddComponent<PreLoderManager>().MainMenuLevelName = "Home";
    }

    /// <summary>The objects kept across scenes: game manager with ads and sounds, achievements.</summary>
    public static GameManager Managers()
    {
        GameObject managers = Obj("GameManager");
        var gm = managers.AddComponent<GameManager>();
        // One gun name, matching the single gun GunPrefab builds, whose GunName is also Pistol.
        gm.gunSName = new[] { "Pistol" };
        // loadingImage is read on the next line, so it must be one of the fields Wire fills, and
        // Wire must run first.
        EngineHost.Wire(gm, managers.transform);
        gm.loadingImage.SetActive(false);
        managers.AddComponent<AdManager>();
        EngineHost.Wire(managers.AddComponent<SoundController>(), managers.transform);
        var achievements = Obj("Achievements").AddComponent<Check_Achievements>();
        // This name stays only until a successful platform sign-in replaces it in
        // Check_Achievements.Awake.
        achievements.profileName = "Player";
        return gm;
    }

    /// <summary>The car game's home menu: MainMenu, the garage and the Arrival level list.</summary>
    public static void Home()
    {
        // The home scene's ad objects sit together on one object; adMobManager registers itself as
        // its static instance when it wakes.
        Obj("Ads", null, typeof(ChatboostAds), typeof(InterstitialAdTest), typeof(adMobManager), typeof(UnityAdsExample));
        GameObject menu = Obj("MainMenu");
        var mainMenu = EngineHost.Wire(menu.AddComponent<MainMenu>());
        // All of these panels come from Wire, so they can only be hidden after it runs; the home
        // page then starts with none of them open.
        foreach (GameObject panel in new[] { mainMenu.ExitMenuObj, mainMenu.CashStoreObj, mainMenu.buypromptObj, mainMenu.SettingMenuObj,
            mainMenu.SelectionMenuObj, mainMenu.ModeMenuObj, mainMenu.LevelPageObj, mainMenu.InfomenuObj, mainMenu.successCoinPromptObj,
            mainMenu.successPromptUnlockObj, mainMenu.spacialofferSuccess })
            panel.SetActive(false);
        var carSelect = menu.AddComponent<CarSelect>();
        // Values and Names are parallel arrays, so index 0 is the Hatchback at price 0 and index 3
        // the Deputy at 20000.
        carSelect.Values = new[] { 0, 1000, 5000, 20000 };
        carSelect.Names = new[] { "Hatchback", "Sedan", "Muv", "Deputy" };
        EngineHost.Wire(carSelect);
        // The price label sits in a panel that CarSelect shows or hides.
        carSelect.CarValue.transform.SetParent(Obj("PricePanel").transform, false);
        mainMenu.carselectObj = carSelect;
        var levelSelect = menu.AddComponent<LevelSelect>();
        levelSelect.mainmenuSR = mainMenu;
        // Arrival levels 0 to 20; an unlock-all purchase unlocks up to 21.
        levelSelect.ArrivalLevels = new GameObject[21];
        levelSelect.LevelNames = new Text[21];
        for (int i = 0; i < 21; i++)
        {
            // Children 1 and 2 are the open and locked faces, 6 to 8 the stars.
            GameObject button = UI("Level" + (i + 1), null, typeof(Image));
            // Makes children Item0 to Item8, with a Text only on Item0, which the next lines store
            // as the level's name label.
            Texts(button.transform, 9, 0);
            levelSelect.ArrivalLevels[i] = button;
            levelSelect.LevelNames[i] = button.transform.GetChild(0).GetComponent<Text>();
        }
        EngineHost.Wire(levelSelect);
        // Both objects come from Wire and start hidden.
        levelSelect.coinPromptObj.SetActive(false);
        levelSelect.LoadingMenuObj.SetActive(false);
        mainMenu.levelSelObj = levelSelect;
    }

    /// <summary>The shooting game's menu, opened on mode 1's level grid.</summary>
    public static void TrainingMenu()
    {
        Obj("Ads", null, typeof(ChatboostAds));
        Obj("BackButton").AddComponent<BackButtonHelper>();
        GameObject menu = Obj("MenuManager");
        var manager = menu.AddComponent<MainMenuManager>();
        GameObject grid = UI("LevelSelectionCanvas", null);
        // The level grid starts hidden and is handed to MainMenuManager as its level selection
        // canvas.
        grid.SetActive(false);
        manager.LeveSelectionCanvas = grid;
        var levels = grid.AddComponent<LevelSelection>();
        levels.mode1 = UI("Mode1Levels", grid.transform);
        levels.mode2 = UI("Mode2Levels", grid.transform);
        foreach (GameObject mode in new[] { levels.mode1, levels.mode2 })
        {
            Transform cards = UI("Cards", mode.transform).transform;
            // Each mode gets 20 cards, numbered from 1; a card's child 0 is BottomPanel holding
            // Stars, and child 1 is LevelLocked.
            for (int i = 1; i <= 20; i++)
            {
                GameObject card = UI("Level" + i, cards);
                Transform stars = UI("Stars", UI("BottomPanel", card.transform).transform).transform;
                // The three star images start hidden.
                for (int s = 0; s < 3; s++) UI("Star" + s, stars, typeof(Image)).SetActive(false);
                UI("LevelLocked", card.transform);
            }
        }
        EngineHost.Wire(levels);
        EngineHost.Wire(manager);
        var header = Obj("Header").AddComponent<CommanPanel>();
        EngineHost.Wire(header);
    }

    /// <summary>The UI scene of mode 1; it loads its level scene additively.</summary>
    public static void ModeUI()
    {
        Obj("Ads", null, typeof(ChatboostAds), typeof(InterstitialAdMissionTraining));
        GameObject managerObject = Obj("Manager");
        var ui = managerObject.AddComponent<LevelUIManager>();
        // The music plays on its own AudioSource object, apart from the level's effects.
        ui.MusicAudio = Obj("Music", null, typeof(AudioSource));
        // Child 1 holds the three stars; child 2 the bottles, bullets and time texts (1, 3, 5
        // of its child 0) and the cash text (its child 2).
        ui.LevelCompletePanel = UI("LevelCompletePanel", null);
        ui.LevelCompletePanel.SetActive(false);
        UI("Title", ui.LevelCompletePanel.transform);
        // Three plain children for the three stars, with no Text.
        Texts(UI("Stars", ui.LevelCompletePanel.transform).transform, 3);
        Transform summary = UI("Summary", ui.LevelCompletePanel.transform).transform;
        Texts(UI("Figures", summary).transform, 6, 1, 3, 5);
        // Space sits between Figures and Cash so that Cash is child 2 of the summary, as the
        // comment above needs.
        UI("Space", summary);
        UI("Cash", summary, typeof(Text));
        EngineHost.Wire(ui);
        // These panels come from Wire, so they can only be hidden after it runs.
        foreach (GameObject panel in new[] { ui.pausePanel, ui.bulletOverPanel, ui.TimeOutPanel, ui.HumanKilledPanel, ui.camera, ui.congoMode2UnlockPanel })
            panel.SetActive(false);
    }

    /// <summary>
    /// A level of mode 1: its manager and HUD canvas, the player with the gun and cameras, and
    /// three bottles standing 8 units ahead, straight on and 30 degrees to each side.
    /// </summary>
    public static void Level(int level)
    {
        // The HUD is built first because shooting.canvasUI finds it by the name Canvas further
        // down.
        Canvas();
        GameObject modeCanvas = UI("ModeCanvas", null);
        UI("ModeLoading", modeCanvas.transform).SetActive(false);

        var audio = Obj("AudioManger", null, typeof(AudioSource)).AddComponent<AudioManager>();

        GameObject managerObject = Obj("LevelManager");
        var manager = managerObject.AddComponent<LevelManager>();
        // Three bottles match the three built at the end, and 6 bullets match the pistol's base
        // capacity of 6.
        manager.NoOfBottle = 3;
        manager.maxBullet = 6;
        manager.maxTime = 60;

        GameObject playerObject = Obj("Player");
        // The player sits 1 unit up, the same height as the bottles, so a shot aimed at a bottle
        // runs level.
        playerObject.tag = "Player";
        playerObject.transform.position = new Vector3(0, 1, 0);
        var camera = Obj("PlayerCamera", playerObject.transform).AddComponent<Camera>();
        camera.gameObject.tag = "MainCamera";
        var player = playerObject.AddComponent<Player>();
        player._gunManager = Obj("GunManager").AddComponent<GunManager>();
        // The gun manager holds only the pistol.
        player._gunManager.AllGuns = new[] { GunPrefab() };

        GameObject rig = Obj("SlowMotionRig");
        GameObject follow = Obj("BulletFollow", rig.transform);
        var followScript = follow.AddComponent<BulletFollowScript>();
        var slowCamera = Obj("SlowMotionCamera", follow.transform).AddComponent<Camera>();
        // The slow motion rig and its camera start inactive.
        rig.SetActive(false);

        var shooting = playerObject.AddComponent<ShootingMechanism>();
        shooting.PlayerCamera = camera;
        shooting.slowMotionCamera = slowCamera;
        shooting.manager = manager;
        shooting.audioManager = audio;
        shooting.slowMotionTime = 0.2f;
        shooting.bulletMovementTime = 1f;
        // The bottles below stand 8 units from the player, less than this 20.
        shooting.minimumSlowMotionDistance = 20;
        shooting.isAutoReload = true;
        shooting.canvasUI = GameObject.Find("Canvas");
        followScript._ShootingMechanism = shooting;
        manager._shootingMechanism = shooting;
        manager.player = playerObject;
        manager.slowMmotionCamera = rig;

        var swipe = playerObject.AddComponent<SwipeRotation>();
        swipe.targetPlayer = playerObject.transform;
        swipe.minX = -30; swipe.maxX = 30; swipe.minY = 300; swipe.maxY = 60;

        // The angles are -30, 0 and 30 degrees; sin and cos of 30 degrees give about (-4, 1,
        // 6.93), (0, 1, 8) and (4, 1, 6.93), so each bottle stands 8 units from the origin.
        for (int i = 0; i < 3; i++)
        {
            float angle = (i - 1) * 30 * Mathf.Deg2Rad;
            BottleAt(new Vector3(8 * Mathf.Sin(angle), 1, 8 * Mathf.Cos(angle)));
        }
    }

    /// <summary>The level's HUD; LevelManager finds its parts by child index.</summary>
    static void Canvas()
    {
        // Canvas children end up in this order: CrossHair 0, Unused1 1, Unused2 2, Hud 3,
        // MagazinePanel 4, DetailPanel 5, LevelNo 6, ReloadHandle 7, so adding or moving a child
        // shifts the indices LevelManager uses.
        Transform canvas = UI("Canvas", null).transform;
        Transform crossHair = UI("CrossHair", canvas).transform;
        // Program presses this button by name to fire.
        UI("ShootButton", crossHair, typeof(Button));
        UI("CrossHairImage", crossHair, typeof(Image), typeof(Animator));
        // These two fill indices 1 and 2, so Hud lands at index 3.
        UI("Unused1", canvas);
        UI("Unused2", canvas);
        Transform hud = UI("Hud", canvas).transform;
        Texts(UI("Bottles", hud).transform, 1, 0);
        Texts(UI("Bullets", hud).transform, 1, 0);
        Transform timer = UI("Timer", hud).transform;
        // The time text is Timer's child 0; Clock with its red fill and arm is child 1.
        UI("TimeText", timer, typeof(Text));
        Transform clock = UI("Clock", timer, typeof(Animator)).transform;
        UI("RedFill", clock, typeof(Image));
        UI("Arm", clock);
        Texts(UI("Magazine", UI("MagazinePanel", canvas).transform).transform, 1, 0);
        Transform detail = UI("DetailPanel", canvas).transform;
        Transform box = UI("Box", detail).transform;
        UI("Title", box);
        Texts(UI("Figures", box).transform, 6, 1, 3, 5);
        UI("Ok", box, typeof(Button));
        // Item0 and Item1, with the Text on Item1.
        Texts(UI("LevelNo", canvas).transform, 2, 1);
        GameObject reload = UI("ReloadHandle", canvas, typeof(ReloadGunUI));
        UI("ReloadIcon", reload.transform, typeof(Animator));
    }

    /// <summary>A bottle: the parent explodes it, the tagged child is what the ray hits.</summary>
    public static GameObject BottleAt(Vector3 position)
    {
        GameObject root = Obj("Bottle");
        root.transform.position = position;
        var explosion = root.AddComponent<ExplosionBottle>();
        // Only the glass child has the collider, renderer, rigidbody and the Bottle tag; the root
        // holds the explosion.
        GameObject glass = Obj("Glass", root.transform, typeof(BoxCollider), typeof(MeshRenderer), typeof(Rigidbody));
        glass.tag = "Bottle";
        // The hit box is 0.5 wide, 1 tall and 0.5 deep.
        glass.GetComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0.5f);
        var bottle = glass.AddComponent<Bottle>();
        // The glass and the explosion point at each other: Bottle to its ExplosionBottle, and the
        // explosion back to the glass as its standing bottle.
        bottle._explosion = explosion;
        bottle.colorMaterials = new[] { new Material("Green") };
        explosion.standerBottle = glass;
        explosion.crackedBottleParent = Obj("Shards", root.transform).transform;
        explosion.explosionCenter = Obj("Center", root.transform);
        explosion.particles = Obj("Burst", root.transform).AddComponent<ParticleSystem>();
        explosion.particles2 = Obj("Splash", root.transform).AddComponent<ParticleSystem>();
        // The cracked bottle is registered as a prefab with a sound source and one shard tagged
        // BottleChunk that has its own renderer, rigidbody and collider.
        GameObject cracked = EngineHost.Prefab(Obj("CrackedBottle", null, typeof(AudioSource)));
        Obj("Shard", cracked.transform, typeof(MeshRenderer), typeof(Rigidbody), typeof(BoxCollider)).tag = "BottleChunk";
        explosion.crackedBottlePrefab = cracked;
        return root;
    }

    /// <summary>The pistol prefab: 6 rounds, then 8 after its one upgrade.</summary>
    public static GameObject GunPrefab()
    {
        GameObject root = EngineHost.Prefab(Obj("Pistol"));
        root.tag = "Gun";
        var gun = root.AddComponent<Gun>();
        gun.GunName = "Pistol";
        gun.RecoilTime = 0.2f;
        gun.RecoilMovement = 1;
        // Index 0 is the base gun and index 1 the upgraded one; UpgradesMoney has one price, for
        // going from 0 to 1. In UpgradeSystem at index 0, capacity fills 6/8 = 0.75 now and 1
        // next, reload 1.5/2 = 0.75 now and 1 next, and accuracy 0.75 now and 0.9 next.
        gun.Capacity = new[] { 6, 8 };
        gun.ReloadTime = new[] { 2f, 1.5f };
        gun.Accuracy = new[] { 75, 90 };
        gun.UpgradesMoney = new[] { 500 };
        gun.skins = new[] { new Material("Steel") };
        gun.gunPrefab = Obj("Model", root.transform, typeof(MeshRenderer));
        gun.bulletSpawn = Obj("Muzzle", root.transform).transform;
        gun.GunMazeParticle = Obj("Flash", root.transform).AddComponent<ParticleSystem>();
        gun.bulletShell = Obj("Shell", root.transform);
        // The shell starts inactive.
        gun.bulletShell.SetActive(false);
        gun.animatorController = root.AddComponent<Animator>();
        gun.bulletHitParicleObject = EngineHost.Prefab(Obj("Hit"));
        // The bullet is a prefab with a rigidbody and a trail child.
        GameObject bullet = EngineHost.Prefab(Obj("Bullet", null, typeof(Rigidbody)));
        Obj("Trail", bullet.transform, typeof(TrailRenderer));
        gun.bulletPrefab = bullet;
        return root;
    }
}
