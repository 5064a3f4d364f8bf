/*
 * Drives the training shooting game's boot, menu, level grid, weapon shop, skin panel, upgrade
 * panel, store and achievements through EngineHost, which loads scenes and advances frames or
 * seconds, then checks saved PlayerPrefs values and which UI objects are active. Menu builds the
 * managers and opens the MainMenu scene. Shop is then built on top of that menu, so it must come
 * after Menu: it needs the scene's MainMenuManager and looks up its LevelSelection. Most state
 * passes between steps through PlayerPrefHelper values and the GameManager and Check_Achievements
 * singletons. Most tests therefore set prefs first, then act, then advance time before asserting.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The Training game's menu and shop jobs, T1 to T11 and T22.</summary>
public class TrainingMenuTests : EngineTest
{
    /// <summary>The shooting game's menu scene as the car game opens it.</summary>
    static MainMenuManager Menu()
    {
        // The managers are built and flushed before MainMenu loads. The one Frame after the load
        // gives the scene a frame to run before Find returns its MainMenuManager.
        Scenes.Managers();
        EngineHost.Flush();
        EngineHost.LoadNow("MainMenu");
        EngineHost.Frame();
        return Find<MainMenuManager>();
    }

    /// <summary>The weapon shop, skin panel, upgrade panel and store of the menu scene, with five guns.</summary>
    sealed class Shop
    {
        /// <summary>
        /// The gun picker that the skin panel, upgrade panel and store all point back to.
        /// </summary>
        public GunSelection guns;
        public SkinSelection skins;
        public ShopeManager store;
        /// <summary>
        /// Holds the five Gun components in button order, so index i here is also gun button i and
        /// prefab i.
        /// </summary>
        public Gun[] all = new Gun[5];

        public Shop(MainMenuManager manager)
        {
            GameObject[] prefabs = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                // Each prefab gets a "Model" child with a MeshRenderer. The skin test reads the
                // chosen skin material back from that renderer on the preview gun.
                prefabs[i] = EngineHost.Prefab(Obj("Gun" + i));
                Obj("Model", prefabs[i].transform, typeof(MeshRenderer));
                Gun gun = all[i] = prefabs[i].AddComponent<Gun>();
                gun.GunName = "Gun" + i;
                // Price is 1000 times the index: Gun0 costs 0, Gun2 costs 2000 and Gun4 costs
                // 4000. The buy tests use these amounts to sit one coin short or exactly at the
                // price.
                gun.GunMoney = 1000 * i;
                gun.GunRealMoney = 1.99f;
                gun.skins = new[] { new Material("Black"), new Material("Gold"), new Material("Camo"), new Material("Red") };
                gun.skinsImage = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
                gun.skinNames = new[] { "Black", "Gold", "Camo", "Red" };
                // Skin prices line up with the four skin names, so skin 1 ("Gold") costs 100 in
                // the skin panel test.
                gun.SkinMoney = new[] { 0, 100, 200, 300 };
                // Capacity, ReloadTime and Accuracy each hold three levels, indexed by the saved
                // upgrade index 0 to 2. For example, index 1 shows capacity 8, reload 1.5 and
                // stability 80.
                gun.Capacity = new[] { 6, 8, 10 };
                gun.ReloadTime = new[] { 2f, 1.5f, 1f };
                gun.Accuracy = new[] { 70, 80, 90 };
                // Two prices cover the two steps, index 0 to 1 and index 1 to 2. At index 1 the
                // panel shows the second price, 600.
                gun.UpgradesMoney = new[] { 300, 600 };
            }
            GameObject shopObject = Obj("WeaponShop");
            // The shop object stays inactive while its fields are filled. In Unity, components
            // added to an inactive object get no Awake or OnEnable until it is activated, and that
            // happens only at the end of the constructor.
            shopObject.SetActive(false);
            guns = shopObject.AddComponent<GunSelection>();
            guns.manager = manager;
            guns.allGuns = all;
            guns.gunPrefabs = prefabs;
            guns.buttonsObject = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject button = Scenes.UI("GunButton" + i, shopObject.transform, typeof(Image), typeof(Button));
                // Each button holds a Panel, which holds Lock, Image and Name in that order. So
                // Lock is child 0 of child 0, the path that Lock(gun) reads.
                GameObject panel = Scenes.UI("Panel", button.transform);
                Scenes.UI("Lock", panel.transform);
                Scenes.UI("Image", panel.transform, typeof(Image));
                Scenes.UI("Name", panel.transform, typeof(Text));
                guns.buttonsObject[i] = button;
            }
            guns.buyButton = Scenes.UI("Buy", shopObject.transform);
            // The buy button gets three Text children; the gun shop test reads the prices from
            // children 1 and 2.
            for (int i = 0; i < 3; i++) Scenes.UI("Label" + i, guns.buyButton.transform, typeof(Text));
            var upgrades = Add<UpgradeSystem>("Upgrades");
            upgrades.manager = manager;
            upgrades.gunSelection = guns;
            // The gun picker, upgrade system and store reference each other. All of these links
            // are set before any of them is enabled.
            guns._upgradeSystem = upgrades;
            store = Wired<ShopeManager>("Store");
            store.allGuns = all;
            store._gunSelection = guns;
            guns._Shope = store;
            EngineHost.Wire(guns);

            GameObject skinObject = Scenes.UI("SkinPanel", null);
            // The skin panel also starts inactive. Enabling it is what shows its buttons and lifts
            // the gun view; disabling it hides them again.
            skinObject.SetActive(false);
            skins = skinObject.AddComponent<SkinSelection>();
            // Six skin buttons are made for guns that have four skins. The test checks that button
            // 3 is shown once the panel opens.
            skins.buttonsObject = new GameObject[6];
            for (int i = 0; i < 6; i++)
                Scenes.UI("Preview", (skins.buttonsObject[i] = Scenes.UI("SkinButton" + i, skinObject.transform, typeof(Image), typeof(Button))).transform, typeof(Image));
            skins.manager = manager;
            skins.gunSelection = guns;
            skins._shope = store;
            // Two heights are set: changePostionInY for while the panel is open and
            // defaultPostionInY for after it closes. After closing, the skin test expects GunView
            // back at y 1.
            skins.changePostionInY = 2;
            skins.defaultPostionInY = 1;
            EngineHost.Wire(skins);
            store._skinSelection = skins;
            // The store takes the LevelSelection that the MainMenu scene already holds. That
            // lookup is why Shop needs Menu to have run first.
            store._levelSelection = Find<LevelSelection>();
            EngineHost.Flush();
            // The weapon shop becomes active only after everything is wired and flushed, so its
            // first enable already sees the guns, buttons and store.
            guns.gameObject.SetActive(true);
        }

        /// <summary>
        /// Invokes the gun button's onClick listeners, just as a tap would.
        /// </summary>
        public void Press(int gun) => guns.buttonsObject[gun].GetComponent<Button>().onClick.Invoke();
        public GameObject Lock(int gun) => guns.buttonsObject[gun].transform.GetChild(0).GetChild(0).gameObject;
    }

    // T1
    [Fact]
    public void BootLoadsTheHomeSceneAfterOneSecondAndMakesTheFirstTimeUnlocksOnce()
    {
        // A first launch grants mode 1, one level in each of modes 1 and 2, the Pistol and skin 0
        // of gun 0. All of these are in place straight after the load.
        EngineHost.LoadNow("Boot");
        GameManager first = GameManager._Instance;
        Assert.True(PlayerPrefHelper.getModeUnlocked(1));
        Assert.Equal(1, PlayerPrefHelper.getLevelUnlocked(1));
        Assert.Equal(1, PlayerPrefHelper.getLevelUnlocked(2));
        Assert.True(PlayerPrefHelper.isGunUnlocked("Pistol"));
        Assert.True(PlayerPrefHelper.isGunSkinUnLocked(0, 0));
        // The switch to Home happens between 0.9 and 1.1 seconds after Boot loads.
        EngineHost.Run(0.9f);
        Assert.Equal("Boot", SceneManager.GetSceneAt(0).name);
        EngineHost.Run(0.2f);
        Assert.Equal("Home", SceneManager.GetSceneAt(0).name);
        Assert.Equal(first, GameManager._Instance);
        // The GameManager survives the scene change by living in the DontDestroyOnLoad scene.
        Assert.Equal("DontDestroyOnLoad", first.gameObject.scene.name);

        // Loading Boot a second time keeps the first GameManager, and a single Check_Achievements
        // remains, so the boot objects are not duplicated.
        EngineHost.LoadNow("Boot");
        EngineHost.Frame();
        Assert.Equal(first, GameManager._Instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Check_Achievements>());
    }

    [Fact]
    public void LaterLaunchesAndFullGameInstallsMakeNoFirstTimeUnlocks()
    {
        // With the first-time flag already at 1, Boot grants nothing on load.
        PlayerPrefs.SetInt(PlayerPrefHelper.IS_FIRST_TIME_OPEN, 1);
        EngineHost.LoadNow("Boot");
        Assert.False(PlayerPrefHelper.isGunUnlocked("Pistol"));
        // Destroy in Unity takes effect at the end of the frame, so the Frame runs before the next
        // Boot. That lets the next Boot make its own GameManager.
        UnityEngine.Object.Destroy(GameManager._Instance.gameObject);
        EngineHost.Frame();

        PlayerPrefs.DeleteAll();
        // After all prefs are cleared, a full-game flag of 2 still makes Boot save the first-time
        // flag as 1. It grants no Pistol and no mode 2 level.
        PlayerPrefs.SetInt("UnlockFullGame", 2);
        EngineHost.LoadNow("Boot");
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefHelper.IS_FIRST_TIME_OPEN));
        Assert.False(PlayerPrefHelper.isGunUnlocked("Pistol"));
        Assert.Equal(0, PlayerPrefHelper.getLevelUnlocked(2));
    }

    // T2
    [Fact]
    public void LoadingScreenFillsItsBarShowsTheLevelAndStaysOpenForAnAdditiveLoad()
    {
        GameManager manager = Scenes.Managers();
        EngineHost.Flush();
        PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_LEVEL, 7);
        manager.LoadLevel("Extra", LoadSceneMode.Additive);
        // Half a second into the load the bar reads 0.15. The glow sits at 0.15 × 1540 − 770 =
        // −539, on a track from −770 to 770.
        EngineHost.Frame(0.5f);
        Assert.Equal(0.15f, manager.loadingBarImage.fillAmount, 3);
        Assert.Equal(0.15f * 1540 - 770, manager.loadingBarGlow.localPosition.x, 2);
        // The level number comes from CURRENT_LEVEL, padded to two digits: 7 shows as "07".
        Assert.Equal("LEVEL 07", manager.levelnoText.text);
        EngineHost.Run(1.5f);
        Assert.Equal(100, manager.levelLoadProgress);
        Assert.Equal(2, SceneManager.sceneCount);
        // For an additive load the loading image stays up after progress reaches 100, with both
        // scenes loaded.
        Assert.True(manager.loadingImage.activeSelf);
        // The label follows CURRENT_LEVEL frame by frame even after loading has finished.
        PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_LEVEL, 12);
        EngineHost.Frame();
        Assert.Equal("LEVEL 12", manager.levelnoText.text);

        // Index 2 matches no loaded scene while two are open, so nothing is removed. Index 1, the
        // additive scene, is removed on the next call.
        manager.removeScene(2);
        EngineHost.Frame();
        Assert.Equal(2, SceneManager.sceneCount);
        manager.removeScene(1);
        EngineHost.Frame();
        Assert.Equal(1, SceneManager.sceneCount);
    }

    // T3
    [Fact]
    public void BackButtonReturnsFromEachStateTheMenuSets()
    {
        MainMenuManager menu = Menu();
        Assert.True(menu.LeveSelectionCanvas.activeSelf);
        Assert.Equal("LEVEL SELECTION", menu.HeaderText.text);
        // The back state "MODEMENU" sends Back from the level grid to mode selection.
        Assert.Equal("MODEMENU", BackButtonHelper._Instance.backState);
        menu.Back();
        Assert.Equal("MODE SELECTION", menu.HeaderText.text);
        Assert.Equal("Mode", menu.modeAnimator.currentState);
        Assert.False(menu.LeveSelectionCanvas.activeSelf);

        menu.OpenWeaponShop();
        Assert.Equal("MAINMENU_BY_WEPONMENU", BackButtonHelper._Instance.backState);
        menu.Back();
        Assert.Equal("MenuToWeponSelectionReverse", menu.CameraAnimator.currentState);
        // The canvas is switched off here so that the test can see when Back turns it on again.
        menu.MainMenuCanvas.SetActive(false);
        // Going back from the weapon shop turns the main menu canvas on again between 0.6 and 0.8
        // seconds after the call, once the reverse camera animation has had time to play.
        EngineHost.Run(0.6f);
        Assert.False(menu.MainMenuCanvas.activeSelf);
        EngineHost.Run(0.2f);
        Assert.True(menu.MainMenuCanvas.activeSelf);
        Assert.True(menu.ArenaObject.activeSelf);
        Assert.False(menu.CommanaCanvas.activeSelf);

        menu.StoreOn();
        Assert.Equal("STORE", menu.HeaderText.text);
        // Going back from the store turns the main menu canvas on again straight away, with no
        // delay like the weapon shop's.
        menu.MainMenuCanvas.SetActive(false);
        menu.Back();
        Assert.True(menu.MainMenuCanvas.activeSelf);
        Assert.False(menu.CommanaCanvas.activeSelf);

        menu.OpenSkinShope();
        Assert.True(menu.SkinCanvas.activeSelf);
        // Back from the skin shop returns to the weapon shop, not to the main menu. The back state
        // stays MAINMENU_BY_WEPONMENU, and the shared header canvas returns within 0.7 seconds.
        menu.Back();
        Assert.Equal("WEAPON SHOP", menu.HeaderText.text);
        Assert.Equal("ModeReverse", menu.modeAnimator.currentState);
        EngineHost.Run(0.7f);
        Assert.True(menu.CommanaCanvas.activeSelf);
        Assert.Equal("MAINMENU_BY_WEPONMENU", BackButtonHelper._Instance.backState);
    }

    [Fact]
    public void MenuPromptsTogglesLinksAndTheWayBackToTheCarGame()
    {
        MainMenuManager menu = Menu();
        // Opening settings hides the play UI; the exit prompt's false answer shows the play UI
        // again.
        menu.SettingOn(true);
        Assert.True(menu.MainMenuSetting.activeSelf);
        Assert.False(menu.MainMenuPlayUI.activeSelf);
        menu.ExitOn(false);
        Assert.True(menu.MainMenuPlayUI.activeSelf);
        // Each toggle flips its saved flag from 1 to 0 and swaps in the matching off sprite. A
        // second SoundOnOff writes 1 again.
        menu.SoundOnOff();
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefHelper.IS_SOUND_ON));
        Assert.False(menu.SoundAduio.activeSelf);
        Assert.Equal(menu.SoundSpriteOff, menu.SoundImage.sprite);
        menu.SoundOnOff();
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefHelper.IS_SOUND_ON));
        menu.MusicOnOff();
        Assert.Equal(menu.MusicSpriteOff, menu.MusicImage.sprite);
        menu.VibrationOnOff();
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefHelper.IS_VIBRATION_ON));

        menu.More_Game_URL = "https://games.example/more";
        menu.privacy_Policy_URL = "https://games.example/privacy";
        menu.MoreGames();
        menu.PrivacyPolicy();
        // The two link buttons open their URLs in call order, recorded by Application.openedURLs.
        Assert.Equal(new[] { "https://games.example/more", menu.privacy_Policy_URL }, Application.openedURLs);
        menu.Exit();
        Assert.Equal(1, Application.quitCalls);

        // Returning to the car game sets a static flag, and the Home scene is loaded within 1.6
        // seconds.
        menu.BacktoCrimeMode();
        Assert.True(MainMenuManager.isFromTraingGamePlay);
        EngineHost.Run(1.6f);
        Assert.Equal("Home", SceneManager.GetSceneAt(0).name);
    }

    // T4
    [Fact]
    public void ModeSelectionShowsStarsAndLocksAndFlagsTheUnlockPromptOnce()
    {
        PlayerPrefHelper.setModeUnlocked(1);
        // Mode 1 has 3 unlocked levels. Stars are stored for levels 1, 3 and 4.
        PlayerPrefHelper.setLevelUnLocked(1, 3);
        PlayerPrefHelper.setLevelStar(1, 1, 3);
        PlayerPrefHelper.setLevelStar(1, 3, 2);
        PlayerPrefHelper.setLevelStar(1, 4, 3);
        var modes = Add<ModeSelection>("Modes");
        modes.mode = new[] { Obj("Mode1"), Obj("Mode2") };
        modes.starsTextMode = new[] { Add<Text>("Stars1"), Add<Text>("Stars2") };
        modes.lokedImages = new[] { Add<Image>("Lock1"), Add<Image>("Lock2") };
        EngineHost.Flush();
        // Only stars within the unlocked range count: level 1's 3 plus level 3's 2 give 5. Level
        // 4's 3 stars are left out, and mode 2 with nothing stored shows 0.
        Assert.Equal("5", modes.starsTextMode[0].text);
        Assert.Equal("0", modes.starsTextMode[1].text);
        Assert.False(modes.lokedImages[0].gameObject.activeSelf);
        Assert.True(modes.lokedImages[1].gameObject.activeSelf);
        // The unlock prompt flag stays false while mode 2 is locked.
        Assert.False(PlayerPrefHelper.isUnlockModePromptShown());

        PlayerPrefHelper.setModeUnlocked(2);
        // Toggling the object off and on runs OnEnable again, which refreshes the locks. With mode
        // 2 now unlocked, that pass also saves the prompt as shown.
        modes.gameObject.SetActive(false);
        modes.gameObject.SetActive(true);
        Assert.False(modes.lokedImages[1].gameObject.activeSelf);
        Assert.True(PlayerPrefHelper.isUnlockModePromptShown());
    }

    // T5
    [Fact]
    public void LevelGridShowsLocksStarsAndTotalAndAppliesPurchasesOnce()
    {
        PlayerPrefHelper.setLevelUnLocked(1, 3);
        PlayerPrefHelper.setLevelStar(1, 1, 3);
        PlayerPrefHelper.setLevelStar(1, 2, 1);
        Menu();
        var grid = Find<LevelSelection>();
        Transform[] cards = Array.ConvertAll(grid.allLevels, c => (Transform)c);
        Assert.Equal(20, cards.Length);
        // Three unlocked levels leave cards 0 to 2 open. Card 3 shows its lock and hides its
        // bottom star panel.
        Assert.False(cards[2].Find("LevelLocked").gameObject.activeSelf);
        Assert.True(cards[3].Find("LevelLocked").gameObject.activeSelf);
        Assert.False(cards[3].Find("BottomPanel").gameObject.activeSelf);
        // A level's star count turns on star children from index 0 up. Level 1 with 3 stars lights
        // child 2; level 2 with 1 star lights child 0 but not child 1.
        Assert.True(cards[0].Find("BottomPanel/Stars").GetChild(2).gameObject.activeSelf);
        Assert.True(cards[1].Find("BottomPanel/Stars").GetChild(0).gameObject.activeSelf);
        Assert.False(cards[1].Find("BottomPanel/Stars").GetChild(1).gameObject.activeSelf);
        // The total is 3 + 1 = 4.
        Assert.Equal("4", grid.StarText.text);
        Assert.True(grid.unlockModeInfo.activeSelf);
        Assert.True(grid.unlockAllSkinButton.activeSelf);

        // Purchase flags set to 1 are applied on the next frame and then saved as 2. That way the
        // unlock of all 20 levels and the button hiding happen once, not again on later frames.
        PlayerPrefs.SetInt("UnlockAllTraingLevel", 1);
        PlayerPrefs.SetInt("RemoveAds", 1);
        EngineHost.Frame();
        Assert.Equal(20, PlayerPrefHelper.getLevelUnlocked(1));
        Assert.False(cards[19].Find("LevelLocked").gameObject.activeSelf);
        Assert.False(grid.unlockAllSkinButton.activeSelf);
        Assert.False(grid.UnlockRemovesAds.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockAllTraingLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("RemoveAds"));
        // The full-game offer button stays visible after the other two purchases.
        Assert.True(grid.UnlockFullGame.activeSelf);

        // The card and its lock are changed by hand here. This shows that OnEnable refreshes cards
        // that are inactive and keeps the same card list rather than building a new one.
        cards[4].gameObject.SetActive(false);
        cards[4].Find("LevelLocked").gameObject.SetActive(true);
        grid.OnEnable();
        Assert.Equal(cards, Array.ConvertAll(grid.allLevels, c => (Transform)c));
        Assert.False(cards[4].Find("LevelLocked").gameObject.activeSelf);
    }

    [Fact]
    public void ChosenModeTwoShowsItsOwnGridAndStartsItsOwnLevels()
    {
        // Registers a Mode2 scene so that starting a mode 2 level has a scene to load.
        EngineHost.RegisterScene("Mode2", Scenes.ModeUI);
        PlayerPrefHelper.setLevelUnLocked(2, 3);
        PlayerPrefHelper.setLevelStar(2, 1, 2);
        PlayerPrefHelper.setLevelStar(2, 2, 1);
        PlayerPrefHelper.setLevelStar(2, 3, 3);
        MainMenuManager menu = Menu();
        var grid = Find<LevelSelection>();
        menu.OpenModeSelection();
        // Mode 2 is still locked here, so the call leaves the level grid closed and CURRENT_MODE
        // at 1.
        menu.OpneLevelSelection(2);
        Assert.False(menu.LeveSelectionCanvas.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE));

        PlayerPrefHelper.setModeUnlocked(2);
        menu.OpneLevelSelection(2);
        Assert.True(grid.mode2.activeSelf);
        Assert.False(grid.mode1.activeSelf);
        // The grid rebuilds allLevels from the first child of the chosen mode's container.
        // Switching modes therefore switches which cards the same list points to.
        Assert.Equal(grid.mode2.transform.GetChild(0), grid.allLevels[0].parent);
        Assert.False(grid.allLevels[2].Find("LevelLocked").gameObject.activeSelf);
        Assert.True(grid.allLevels[3].Find("LevelLocked").gameObject.activeSelf);
        Assert.True(grid.allLevels[2].Find("BottomPanel/Stars").GetChild(2).gameObject.activeSelf);
        Assert.False(grid.allLevels[1].Find("BottomPanel/Stars").GetChild(1).gameObject.activeSelf);
        // Mode 2 has 3 unlocked levels with 2, 1 and 3 stars, a total of 6.
        Assert.Equal("6", grid.StarText.text);

        menu.OpenModeSelection();
        menu.OpneLevelSelection(1);
        Assert.True(grid.mode1.activeSelf);
        Assert.False(grid.mode2.activeSelf);
        Assert.Equal(grid.mode1.transform.GetChild(0), grid.allLevels[0].parent);

        menu.OpenModeSelection();
        menu.OpneLevelSelection(2);
        menu.Level(2);
        // Declining extra coins goes straight to loading. The mode scene is up within 1.6 seconds,
        // and its level is added as the second scene within the next 1.6 seconds.
        menu.extraCoin(false);
        EngineHost.Run(1.6f);
        Assert.Equal("Mode2", SceneManager.GetSceneAt(0).name);
        EngineHost.Run(1.6f);
        Assert.Equal("Mode2Level2", SceneManager.GetSceneAt(1).name);
    }

    // T6
    [Fact]
    public void ExtraCoinsComeOnlyAfterTheRewardedAdThenTheModeLoads()
    {
        MainMenuManager menu = Menu();
        PlayerPrefHelper.setGameMoney(100);
        // Choosing a level saves it as CURRENT_LEVEL and raises the extra-coin prompt before
        // anything loads.
        menu.Level(3);
        Assert.Equal(3, PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL));
        Assert.True(menu.extraCoinPrompt.activeSelf);
        menu.extraCoin(true);
        Assert.False(menu.extraCoinPrompt.activeSelf);
        menu.Level(3);
        menu.extraCoin(true);
        // Right after the second yes the balance is still 100; one frame later it is 600. Across
        // both yes answers a single 500-coin reward is paid, and it arrives a frame late.
        Assert.Equal(100, PlayerPrefHelper.getGameMoney());
        EngineHost.Frame();
        Assert.Equal(600, PlayerPrefHelper.getGameMoney());
        EngineHost.Run(1.6f);
        Assert.Equal("Mode1", SceneManager.GetSceneAt(0).name);
        EngineHost.Run(1.6f);
        Assert.Equal("Mode1Level3", SceneManager.GetSceneAt(1).name);
        // Loading the mode and its level leaves the reward at 600, with no second payment.
        Assert.Equal(600, PlayerPrefHelper.getGameMoney());
    }

    [Fact]
    public void DecliningExtraCoinsInModeZeroLoadsItsLevelSceneAdditively()
    {
        MainMenuManager menu = Menu();
        // Mode 0 loads its level scene additively beside MainMenu instead of first swapping to a
        // mode scene.
        PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_MODE, 0);
        menu.Level(2);
        menu.extraCoin(false);
        EngineHost.Run(1.6f);
        Assert.Equal(new[] { "MainMenu", "Mode0Level2" }, new[] { SceneManager.GetSceneAt(0).name, SceneManager.GetSceneAt(1).name });
        Assert.Equal(0, PlayerPrefHelper.getGameMoney());
    }

    // T7
    [Fact]
    public void WeaponShopSelectsOwnedGunsAndBuysWithEnoughCoinsOnly()
    {
        var shop = new Shop(Menu());
        // Achievement reports need a signed-in player, so one is signed in before the purchases.
        Social.SignInForTest("Ann");
        Check_Achievements._Instance.Weapon_master_ID = "master";
        Check_Achievements._Instance.Weapon_expert_ID = "expert";
        Assert.Equal("Gun0", shop.guns.GunNameText.text);
        Assert.False(shop.guns.buyButton.activeSelf);
        // Gun0 is free and selected on open, so no buy button shows; gun 2 starts locked.
        Assert.True(shop.Lock(2).activeSelf);

        GameObject preview = shop.guns.gun;
        shop.Press(2);
        EngineHost.Frame();
        // Choosing another gun destroys the old preview; Unity's == null is true for it one frame
        // later. The new preview is placed under GunSpownPoint.
        Assert.True(preview == null);
        Assert.Equal(shop.guns.manager.GunSpownPoint.transform, shop.guns.gun.transform.parent);
        Assert.True(shop.guns.buyButton.activeSelf);
        Assert.Equal("3000", shop.guns.buyButton.transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("2000", shop.guns.buyButton.transform.GetChild(2).GetComponent<Text>().text);
        // Previewing a locked gun does not change the saved selection; it stays 0.
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX));

        // One coin short of Gun2's 2000 shows the prompt and changes nothing, not even an
        // achievement.
        PlayerPrefHelper.setGameMoney(1999);
        shop.guns.buyGun();
        Assert.True(shop.guns.NotEnoughMoney_Prompt.activeSelf);
        Assert.False(PlayerPrefHelper.isGunUnlocked("Gun2"));
        Assert.Empty(Social.reportedAchievements);

        PlayerPrefHelper.setGameMoney(2000);
        // At exactly 2000 the purchase succeeds. It spends all of it, unlocks the gun with skin 0,
        // selects it, hides its lock and reports the master achievement.
        shop.guns.buyGun();
        Assert.True(PlayerPrefHelper.isGunUnlocked("Gun2"));
        Assert.True(PlayerPrefHelper.isGunSkinUnLocked(2, 0));
        Assert.Equal(0, PlayerPrefHelper.getGameMoney());
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX));
        Assert.False(shop.Lock(2).activeSelf);
        Assert.False(shop.guns.NotEnoughMoney_Prompt.activeSelf);
        Assert.Equal(new[] { "master" }, Social.reportedAchievements);

        // Gun 4 offers a real-money button showing its 1.99 price and hides the skin button.
        shop.Press(4);
        Assert.False(shop.guns.skinSelectionButton.activeSelf);
        Assert.True(shop.guns.buyWithDollerButton.activeSelf);
        Assert.Equal("1.99", shop.guns.buyWithDollerAmountText.text);
        PlayerPrefHelper.setGameMoney(4000);
        // Buying gun 4 reports master again and then expert, so a report can repeat for one
        // achievement id.
        shop.guns.buyGun();
        Assert.Equal(new[] { "master", "master", "expert" }, Social.reportedAchievements);
    }

    [Fact]
    public void BuyingAGunWithMoneyAsksTheStoreAndUnlocksOnlyOnItsGrant()
    {
        var shop = new Shop(Menu());
        shop.Press(3);
        // This buy goes through the store. Half a second later nothing is unlocked and the buy
        // button is still shown.
        shop.guns.buyGunWithCoin();
        EngineHost.Run(0.5f);
        Assert.False(PlayerPrefHelper.isGunUnlocked("Gun3"));
        Assert.True(shop.guns.buyButton.activeSelf);

        // Only the store grant call unlocks gun 3, hides its lock and buy button, and selects it.
        shop.store.unlockGun4();
        Assert.True(PlayerPrefHelper.isGunUnlocked("Gun3"));
        Assert.False(shop.Lock(3).activeSelf);
        Assert.False(shop.guns.buyButton.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX));

        // Moving the panel left shows the left arrow and hides the right one on the next frame.
        shop.guns.Panel.localPosition = new Vector3(-300, 0, 0);
        EngineHost.Frame();
        Assert.True(shop.guns.leftArrow.activeSelf);
        Assert.False(shop.guns.rightArrow.activeSelf);
    }

    // T8
    [Fact]
    public void SkinPanelPreviewsBuysAndSelectsSkins()
    {
        var shop = new Shop(Menu());
        // Only skin 0 of gun 0 is owned, so opening the panel shows the select button for it.
        PlayerPrefHelper.setGunSkinUnLocked(0, 0);
        shop.skins.gameObject.SetActive(true);
        Assert.True(shop.skins.selectButton.activeSelf);
        Assert.Equal("Black", shop.skins.SkinNameText.text);
        Assert.True(shop.skins.buttonsObject[3].activeSelf);
        Assert.Equal(-198, ((RectTransform)shop.skins.transform).offsetMin.y);

        // Tapping skin 1 shows its name and price and puts its material on the preview model,
        // before any purchase.
        shop.skins.buttonsObject[1].GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Gold", shop.skins.SkinNameText.text);
        Assert.Equal("100", shop.skins.skinBuyMoneyText.text);
        Assert.Equal(shop.all[0].skins[1], shop.guns.gun.GetComponentInChildren<MeshRenderer>().material);
        Assert.True(shop.skins.buyButton.activeSelf);
        // 99 is one coin below the 100 price, so the prompt shows and the skin stays locked.
        PlayerPrefHelper.setGameMoney(99);
        shop.skins.buySkin();
        Assert.True(shop.skins.notEnaughCoin.activeSelf);
        Assert.False(PlayerPrefHelper.isGunSkinUnLocked(0, 1));

        // Buying at 150 leaves 150 − 100 = 50 and switches to the select button. selectSkin then
        // saves index 1 for gun 0.
        PlayerPrefHelper.setGameMoney(150);
        shop.skins.buySkin();
        Assert.True(PlayerPrefHelper.isGunSkinUnLocked(0, 1));
        Assert.Equal(50, PlayerPrefHelper.getGameMoney());
        Assert.True(shop.skins.selectButton.activeSelf);
        shop.skins.selectSkin();
        Assert.Equal(1, PlayerPrefHelper.getGunSkinIndex(0));

        // Asking to buy all skins unlocks nothing by itself; the store grant unlocks up to skin 3
        // and hides the button.
        shop.skins.buyAllSkin();
        shop.store.unlock_All_Skins();
        Assert.True(PlayerPrefHelper.isGunSkinUnLocked(0, 3));
        Assert.False(shop.skins.unlockAllskinButton.activeSelf);

        // Closing the panel hides its buttons and puts GunView back at defaultPostionInY, which is
        // 1.
        shop.skins.gameObject.SetActive(false);
        Assert.False(shop.skins.buttonsObject[0].activeSelf);
        Assert.Equal(1, shop.guns.manager.GunView.transform.position.y);
    }

    // T9
    [Fact]
    public void UpgradePanelShowsTheSelectedGunsFiguresAndHidesWhenFullyUpgraded()
    {
        MainMenuManager menu = Menu();
        // The upgrade index is saved before the shop is built, so the first press already shows
        // level 1 figures.
        PlayerPrefHelper.setGunUpgradeIndex("Gun1", 1);
        var shop = new Shop(menu);
        shop.Press(1);
        Assert.Equal("Gun1", menu.UpgradeGunName.text);
        Assert.Equal("8", menu.capacityValue.text);
        Assert.Equal("1.5", menu.ReloadValue.text);
        Assert.Equal("80", menu.StabilityValue.text);
        // The bars show 0.8 for capacity 8 with top capacity 10, 1 for the next capacity 10, and
        // 0.9 for the next accuracy 90.
        Assert.Equal(0.8f, menu.currentCapacityValueBar.fillAmount, 3);
        Assert.Equal(1f, menu.nextCapacityValueBar.fillAmount, 3);
        Assert.Equal(0.9f, menu.nextStabilityValueBar.fillAmount, 3);
        Assert.Equal("600", menu.upgradeAmount.text);
        Assert.True(menu.UpgradeButton.activeSelf);

        // At the last index, 2, the panel shows capacity 10 and hides both the upgrade button and
        // its price.
        PlayerPrefHelper.setGunUpgradeIndex("Gun1", 2);
        shop.Press(1);
        Assert.Equal("10", menu.capacityValue.text);
        Assert.False(menu.UpgradeButton.activeSelf);
        Assert.False(menu.upgradeAmountUi.activeSelf);
    }

    [Fact]
    public void UpgradeButtonSpendsTheNextPriceRaisesTheGunAndCountsTheUpgrade()
    {
        MainMenuManager menu = Menu();
        var shop = new Shop(menu);
        // Prices changed to 300 and 700 so that each step's cost shows separately in the balance.
        shop.all[0].UpgradesMoney = new[] { 300, 700 };
        PlayerPrefHelper.setGameMoney(200);
        shop.Press(0);
        // 200 is below the first price, 300, so the prompt shows and neither money nor index
        // changes.
        menu.GunUpgrade();
        Assert.True(shop.guns.NotEnoughMoney_Prompt.activeSelf);
        Assert.Equal(200, PlayerPrefHelper.getGameMoney());
        Assert.Equal(0, PlayerPrefHelper.getGunUpgradeIndex("Gun0"));

        PlayerPrefHelper.setGameMoney(1000);
        // From 1000: the first upgrade costs 300, leaving 700 and index 1, and the next price
        // shows as 700. The second spends exactly 700, leaving 0 and index 2.
        menu.GunUpgrade();
        Assert.Equal(700, PlayerPrefHelper.getGameMoney());
        Assert.Equal(1, PlayerPrefHelper.getGunUpgradeIndex("Gun0"));
        Assert.Equal("8", menu.capacityValue.text);
        Assert.Equal("700", menu.upgradeAmount.text);
        menu.GunUpgrade();
        Assert.Equal(0, PlayerPrefHelper.getGameMoney());
        Assert.Equal(2, PlayerPrefHelper.getGunUpgradeIndex("Gun0"));
        // The saved counter counts both upgrades.
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefHelper.Professional_Skills_enhancement_counter));
        Assert.False(menu.UpgradeButton.activeSelf);
        Assert.False(menu.upgradeAmountUi.activeSelf);
    }

    // T10
    [Fact]
    public void FreeCoinsAreSavedAtOnceAndCountUpAfterTheAd()
    {
        var shop = new Shop(Menu());
        shop.store.freeCoinAds = 1000;
        PlayerPrefHelper.setGameMoney(200);
        // The reward is saved at once. After 51 frames the saved money is 1200 while the text has
        // counted up only to 700, and one sound has played.
        shop.store.freeCoinWatchAds();
        EngineHost.Frame();
        for (int i = 0; i < 50; i++) EngineHost.Frame();
        Assert.Equal(1200, PlayerPrefHelper.getGameMoney());
        Assert.Equal("700", shop.store.gameMoneyText.text);
        Assert.Single(shop.store._audio.played);

        // One frame after coinAdd the text reads 1201. After two seconds at 30 frames per second
        // both the saved money and the text read 1250.
        shop.store.coinAdd(50);
        EngineHost.Frame();
        Assert.Equal("1201", shop.store.gameMoneyText.text);
        EngineHost.Run(2f, 1f / 30f);
        Assert.Equal(1250, PlayerPrefHelper.getGameMoney());
        Assert.Equal("1250", shop.store.gameMoneyText.text);
    }

    [Fact]
    public void StoreGrantsUnlockWhatTheyName()
    {
        MainMenuManager menu = Menu();
        var shop = new Shop(menu);
        shop.store.removeAds();
        // After removeAds the Chartboost call shows nothing.
        menu.ShowChartboostAds();
        Assert.Equal(0, menu.chartboostObj.shown);
        shop.store.removeAds_2x();
        Assert.True(PlayerPrefHelper.isDoubleCash());

        shop.store.unlock_All_levels_shoter();
        Assert.Equal(20, PlayerPrefHelper.getLevelUnlocked(1));
        // The full-game grant unlocks all 20 levels of mode 2 and the mode itself. It also gives
        // the last gun at upgrade index 2 with skin 3.
        shop.store.unlock_full_game();
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockFullGame"));
        Assert.Equal(20, PlayerPrefHelper.getLevelUnlocked(2));
        Assert.True(PlayerPrefHelper.getModeUnlocked(2));
        Assert.True(PlayerPrefHelper.isGunUnlocked("Gun4"));
        Assert.Equal(2, PlayerPrefHelper.getGunUpgradeIndex("Gun4"));
        Assert.True(PlayerPrefHelper.isGunSkinUnLocked(4, 3));

        PlayerPrefHelper.setGameMoney(10);
        shop.store.special_offer();
        // The special offer adds 5000, so 10 becomes 5010 after four seconds at 30 frames per
        // second.
        EngineHost.Run(4f, 1f / 30f);
        Assert.Equal(5010, PlayerPrefHelper.getGameMoney());
    }

    [Fact]
    public void BarEditionGrantUnlocksModeTwo()
    {
        var shop = new Shop(Menu());
        var modes = Add<ModeSelection>("Modes");
        modes.mode = new[] { Obj("Mode1"), Obj("Mode2") };
        modes.starsTextMode = new[] { Add<Text>("Stars1"), Add<Text>("Stars2") };
        modes.lokedImages = new[] { Add<Image>("Lock1"), Add<Image>("Lock2") };
        // The store is given this ModeSelection so that its grant can refresh the mode locks at
        // once.
        shop.store._modeSelection = modes;
        EngineHost.Flush();
        Assert.True(modes.lokedImages[1].gameObject.activeSelf);
        shop.store.unlock_BarEdition();
        Assert.True(PlayerPrefHelper.getModeUnlocked(2));
        Assert.False(modes.lokedImages[1].gameObject.activeSelf);
    }

    // T11
    [Fact]
    public void CoinHeaderShowsMoneyWithThousandsSeparatorsAndTheProfile()
    {
        Menu();
        Check_Achievements._Instance._myImage = new Sprite();
        var header = Wired<CommanPanel>("Header2");
        // Money is shown with thousands separators: 1234567 as "1,234,567" and 123456 as
        // "123,456". 999 needs none. Each change shows after one frame.
        PlayerPrefHelper.setGameMoney(1234567);
        EngineHost.Frame();
        Assert.Equal("1,234,567", header.GameMoneyText.text);
        Assert.Equal("Player", header.UserNameText.text);
        Assert.Equal(Check_Achievements._Instance._myImage, header.UserImage.sprite);
        PlayerPrefHelper.setGameMoney(123456);
        EngineHost.Frame();
        Assert.Equal("123,456", header.GameMoneyText.text);
        PlayerPrefHelper.setGameMoney(999);
        EngineHost.Frame();
        Assert.Equal("999", header.GameMoneyText.text);
    }

    // T22
    [Fact]
    public void AchievementsAreReportedAndShownOnlyWhenSignedIn()
    {
        MainMenuManager menu = Menu();
        Check_Achievements achievements = Check_Achievements._Instance;
        achievements.Survivor_ID = "survivor";
        // Before sign-in, unlocking reports nothing and the achievements screen does not open.
        achievements.UnlockAchievements(achievements.Survivor, achievements.Survivor_ID);
        menu.Acievements();
        Assert.Empty(Social.reportedAchievements);
        Assert.Equal(0, Social.achievementScreens);

        Social.SignInForTest("Ann");
        // After sign-in the same unlock reports the id once, and the screen opens once.
        achievements.UnlockAchievements(achievements.Survivor, achievements.Survivor_ID);
        menu.Acievements();
        Assert.Equal(new[] { "survivor" }, Social.reportedAchievements);
        Assert.Equal(1, Social.achievementScreens);
        Assert.Equal("Player", achievements.profileName);

        // A second Check_Achievements is removed within a frame, so the first stays the only
        // instance.
        Add<Check_Achievements>("Second");
        EngineHost.Frame();
        Assert.Equal(achievements, Check_Achievements._Instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Check_Achievements>());
    }
}
