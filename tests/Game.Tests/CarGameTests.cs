/*
 * Drives the car game's scripts through the engine host and checks what they leave behind:
 * PlayerPrefs values, which panels are active, label texts, sounds recorded on
 * SoundController.Static's first audio source and the flags of scene objects. Menu tests start
 * from Home, which clears two static menu flags and loads the kept managers before the "Home"
 * scene. Gameplay tests instead build small object trees with Add, Obj and Wired, giving each
 * script the components and tags it looks for. After a call, tests run EngineHost.Frame or Run
 * before asserting on anything the game does on later frames or after a delay. Many tests write
 * PlayerPrefs before building the scene, since the expected start-up state follows from those
 * saved values.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The car game's jobs, C1 to C15.</summary>
public class CarGameTests : EngineTest
{
    /// <summary>The home scene as the game reaches it: the kept managers, then "Home".</summary>
    static MainMenu Home()
    {
        // Both flags are static, so they are cleared here to keep a value set by an earlier test
        // from changing how Home opens; a true training flag makes Home open on the mode menu, as
        // the training-return test shows.
        MainMenuManager.isFromTraingGamePlay = false;
        MainMenu.isPurchasedOrEarned = false;
        // The managers are set up and flushed before Home is loaded, and one frame runs
        // afterwards, so the menu returned has already been through its first frame.
        Scenes.Managers();
        EngineHost.Flush();
        EngineHost.LoadNow("Home");
        EngineHost.Frame();
        return Find<MainMenu>();
    }

    static void PressEscape()
    {
        // The release is queued and one frame runs, so the menu's per-frame key check sees exactly
        // one Escape.
        Input.released.Add(KeyCode.Escape);
        EngineHost.Frame();
    }

    /// <summary>
    /// Button clicks land on the first audio source, so tests compare this count before and after a
    /// call to tell whether a click sound played.
    /// </summary>
    static int Clicks() => SoundController.Static.audioSources[0].played.Count;

    // C1
    [Fact]
    public void HomeMenuStartWritesFirstRunDefaultsOnceAndGreetsTheGuest()
    {
        MainMenu menu = Home();
        // With empty PlayerPrefs the first Home start writes these defaults; FirstRun 3 is the
        // marker that they have been written.
        Assert.Equal(3, PlayerPrefs.GetInt("FirstRun"));
        Assert.Equal(911811711, PlayerPrefs.GetInt("Tcoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("ArrivalLevelNum"));
        Assert.Equal(1, PlayerPrefs.GetInt("controll"));
        foreach (var label in new[] { menu.HomeusernameTxt, menu.GaragusernameTxt, menu.MissionusernameTxt, menu.CashStoreTxt })
            Assert.Equal("Welcome Guest", label.text);
        Assert.Equal("1.0 Version", menu.infoVrTxt.text);
        Assert.True(menu.homemenuObj.activeSelf);
        // Home asks ChatboostAds for one ad when it starts.
        Assert.Equal(1, Find<ChatboostAds>().requests);

        // FirstRun is now 3, so reloading Home must not write the defaults again and the changed
        // coin count of 5 survives the reload.
        PlayerPrefs.SetInt("Tcoins", 5);
        EngineHost.LoadNow("Home");
        EngineHost.Frame();
        Assert.Equal(5, PlayerPrefs.GetInt("Tcoins"));
    }

    [Fact]
    public void HomeMenuAppliesSavedSoundFlagsAndHidesBoughtOffers()
    {
        // FirstRun is set to 3 first so Home treats this as a later run and does not overwrite the
        // saved values below with defaults.
        PlayerPrefs.SetInt("FirstRun", 3);
        // For GMusic and VSound a stored 1 means off, so Home is expected to show the off buttons
        // and set the listener volume to 0.
        PlayerPrefs.SetInt("GMusic", 1);
        PlayerPrefs.SetInt("VSound", 1);
        PlayerPrefs.SetInt("ArrivalLevelID", 25);
        PlayerPrefs.SetInt("UnlockFullGame", 2);
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.SetInt("Spacial", 2);
        PlayerPrefs.SetInt("UnlockAll", 1);
        MainMenu menu = Home();
        Assert.False(menu.MusicON.activeSelf);
        Assert.True(menu.MusicOFF.activeSelf);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(menu.vehicleOFF.activeSelf);
        // A saved ArrivalLevelID of 25 is expected to be reset to 0, which the label shows as
        // "Level 01".
        Assert.Equal(0, PlayerPrefs.GetInt("ArrivalLevelID"));
        Assert.Equal("Level 01", menu.levelnotxt.text);
        // UnlockFullGame 2 hides its offer; RemoveAds 1 hides the remove-ads offer and is expected
        // to be rewritten to 2.
        Assert.False(menu.UnlockFullGame.activeSelf);
        Assert.False(menu.UnlockRemovesAds.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("RemoveAds"));
        Assert.False(menu.spacialofferBtn.activeSelf);
        Assert.False(menu.UnlockAll.activeSelf);
        // UnlockAll 1 hides the UnlockAll button and brings up the unlock success prompt and the
        // police-level unlock object instead.
        Assert.True(menu.successPromptUnlockObj.activeSelf);
        Assert.True(menu.UnlockAllPoliceLevel.activeSelf);
    }

    // C2
    [Fact]
    public void HomeMenuNavigationSwapsPanelsAndEscapeClosesTheTopmostOne()
    {
        MainMenu menu = Home();
        // Walks Home to car selection, then to levels, back to car selection and on to the mode
        // menu, checking HomeMode at each step.
        menu.HometoSelMenu();
        Assert.True(menu.SelectionMenuObj.activeSelf);
        Assert.False(menu.MainMenuObj.activeSelf);
        Assert.Equal(MainMenu.MenuMode.CarSelection, menu.HomeMode);
        menu.GarageSeltoLevelMenu();
        Assert.True(menu.LevelPageObj.activeSelf);
        Assert.Equal(MainMenu.MenuMode.LevelSelection, menu.HomeMode);
        menu.LeveltoGarageSelMenu();
        // Going back from the level page to car selection shows one ChatboostAds ad.
        Assert.Equal(1, Find<ChatboostAds>().shown);
        Assert.False(menu.LevelPageObj.activeSelf);
        menu.GarageSeltoModeMenu();
        Assert.True(menu.ModeMenuObj.activeSelf);
        // Each of the four navigation calls is expected to add at least one click sound.
        Assert.True(Clicks() >= 4);

        // The first Escape closes the mode menu and returns to the main menu; the second opens the
        // exit menu with a background sprite from exitSp and shows one interstitial; the third
        // closes the exit menu again.
        PressEscape();
        Assert.False(menu.ModeMenuObj.activeSelf);
        Assert.True(menu.MainMenuObj.activeSelf);
        Assert.Equal(MainMenu.MenuMode.MainMenu, menu.HomeMode);
        PressEscape();
        Assert.True(menu.ExitMenuObj.activeSelf);
        Assert.False(menu.MainMenuObj.activeSelf);
        Assert.Contains(menu.exitBg.sprite, menu.exitSp);
        Assert.Equal(1, Find<InterstitialAdTest>().shown);
        PressEscape();
        Assert.False(menu.ExitMenuObj.activeSelf);
        Assert.True(menu.MainMenuObj.activeSelf);
    }

    [Fact]
    public void AdsStayAwayAfterRemoveAdsAndWhenComingBackFromTraining()
    {
        MainMenu menu = Home();
        // Opening the mode menu from Home shows the play ad once.
        menu.HometoModeMenu();
        Assert.Equal(1, adMobManager.myAdmobInstance.playShown);
        // With the training flag set, the reloaded Home opens straight on the mode menu. It shows
        // no play ad on that path, and it sets the flag back to false.
        MainMenuManager.isFromTraingGamePlay = true;
        EngineHost.LoadNow("Home");
        EngineHost.Frame();
        menu = Find<MainMenu>();
        Assert.True(menu.ModeMenuObj.activeSelf);
        Assert.Equal(0, adMobManager.myAdmobInstance.playShown);
        Assert.False(MainMenuManager.isFromTraingGamePlay);

        // A RemoveAds value of 2 means ads were removed, so opening the exit menu must show no
        // interstitial.
        PlayerPrefs.SetInt("RemoveAds", 2);
        menu.ModeMenutoHome();
        menu.ExitMenu();
        Assert.True(menu.ExitMenuObj.activeSelf);
        Assert.Equal(0, Find<InterstitialAdTest>().shown);
    }

    // C3
    [Fact]
    public void SettingsPersistSoundVibrationAndSteering()
    {
        MainMenu menu = Home();
        // GMusic stores 1 for off and 0 for on; turning it on again plays the music source and
        // restores volume 1.
        menu.gameSoundToOFF();
        Assert.Equal(1, PlayerPrefs.GetInt("GMusic"));
        Assert.True(menu.MusicOFF.activeSelf);
        Assert.Equal(0, AudioListener.volume);
        menu.gameSoundToON();
        Assert.Equal(0, PlayerPrefs.GetInt("GMusic"));
        Assert.True(menu.musicSource.isPlaying);
        Assert.Equal(1, AudioListener.volume);

        menu.vehicleSoundToOFF();
        Assert.Equal(1, PlayerPrefs.GetInt("VSound"));
        Assert.True(menu.vehicleOFF.activeSelf);
        // VSound is 1 here, so VibrationToOFF plays no click; after vehicleSoundToON, that call
        // and VibrationToON each add one, giving clicks + 2.
        int clicks = Clicks();
        menu.VibrationToOFF();
        Assert.Equal(clicks, Clicks());
        Assert.Equal(1, PlayerPrefs.GetInt("vibration"));
        menu.vehicleSoundToON();
        menu.VibrationToON();
        Assert.Equal(0, PlayerPrefs.GetInt("vibration"));
        Assert.True(menu.VibrationON.activeSelf);
        Assert.Equal(clicks + 2, Clicks());

        // ControllMenu flips controll between 1 (arrow steering) and 2 (wheel steering).
        menu.ControllMenu();
        Assert.Equal(2, PlayerPrefs.GetInt("controll"));
        Assert.True(menu.wheelSteerON.activeSelf);
        Assert.False(menu.ArrowSteerON.activeSelf);
        menu.ControllMenu();
        Assert.Equal(1, PlayerPrefs.GetInt("controll"));
        Assert.True(menu.ArrowSteerON.activeSelf);
        // A value of 0 is neither 1 nor 2: ControllMenu leaves it at 0 and keeps arrow steering
        // shown.
        PlayerPrefs.SetInt("controll", 0);
        menu.ControllMenu();
        Assert.Equal(0, PlayerPrefs.GetInt("controll"));
        Assert.True(menu.ArrowSteerON.activeSelf);
    }

    // C4
    [Fact]
    public void GarageBrowsesBuysAndSelectsCars()
    {
        MainMenu menu = Home();
        var garage = Find<CarSelect>();
        // 1500 coins buy the second car for 1000 but not the third one.
        PlayerPrefs.SetInt("Tcoins", 1500);
        Assert.False(garage.PrevBtn.activeSelf);
        Assert.True(garage.cars[0].activeSelf);
        // On the first car the Prev button and the price panel are hidden.
        Assert.False(garage.CarValue.transform.parent.gameObject.activeSelf);

        // NextCar saves the shown index as CarID and shows the price "$ 1000" and Buy for the
        // unbought second car.
        garage.NextCar();
        Assert.Equal(1, PlayerPrefs.GetInt("CarID"));
        Assert.True(garage.PrevBtn.activeSelf);
        Assert.True(garage.cars[1].activeSelf);
        Assert.False(garage.cars[0].activeSelf);
        Assert.Equal("$ 1000", garage.CarValue.text);
        Assert.Equal("Sedan", garage.playerName.text);
        Assert.True(garage.Buy.activeSelf);
        // Selecting a car that is not bought must not open the level page.
        garage.SelectCar();
        Assert.False(menu.LevelPageObj.activeSelf);

        // Buying saves Car1 as 3, the owned mark, and takes the price off the coins: 1500 - 1000 =
        // 500, shown as "500".
        garage.BuyCar();
        Assert.Equal(3, PlayerPrefs.GetInt("Car1"));
        Assert.Equal(500, PlayerPrefs.GetInt("Tcoins"));
        Assert.Equal("500", garage.TotalScore.text);
        Assert.False(garage.Buy.activeSelf);
        garage.SelectCar();
        Assert.True(menu.LevelPageObj.activeSelf);

        // The third car costs more than the 500 left, so BuyCar opens the buy prompt and changes
        // neither Car2 nor the coins.
        garage.NextCar();
        garage.BuyCar();
        Assert.True(menu.buypromptObj.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Car2"));
        Assert.Equal(500, PlayerPrefs.GetInt("Tcoins"));

        // There are four cars, indices 0 to 3; Next hides on the last one and Prev brings it back.
        garage.NextCar();
        Assert.True(garage.NextBtn.activeSelf);
        garage.NextCar();
        Assert.False(garage.NextBtn.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("CarID"));
        Assert.True(garage.cars[3].activeSelf);
        garage.PrevCar();
        Assert.True(garage.NextBtn.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("CarID"));
    }

    // C5
    [Fact]
    public void VehiclePickChargesBusAndTruckOnceAndOpensTheStoreWhenShort()
    {
        MainMenu menu = Home();
        // 39999 coins are one short of the bus price, so the cash store opens and nothing is saved
        // or charged.
        PlayerPrefs.SetInt("Tcoins", 39999);
        menu.VehicleSel(1);
        Assert.True(menu.CashStoreObj.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("BusBuy"));
        Assert.Equal(0, PlayerPrefs.GetInt("CarID"));
        Assert.Equal(39999, PlayerPrefs.GetInt("Tcoins"));

        // From 50000 coins, 10000 remain after the bus, so the bus costs 40000; BusBuy 1 marks it
        // bought and CarID becomes 1.
        PlayerPrefs.SetInt("Tcoins", 50000);
        menu.VehicleSel(1);
        Assert.Equal(1, PlayerPrefs.GetInt("BusBuy"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarID"));
        Assert.Equal(10000, PlayerPrefs.GetInt("Tcoins"));
        // Picking the bus again after another vehicle does not charge again, because BusBuy is
        // already 1.
        menu.VehicleSel(0);
        menu.VehicleSel(1);
        Assert.Equal(1, PlayerPrefs.GetInt("CarID"));
        Assert.Equal(10000, PlayerPrefs.GetInt("Tcoins"));

        // 80000 coins leave 0 after the truck, so the truck costs 80000 and TruckBuy becomes 1.
        PlayerPrefs.SetInt("Tcoins", 80000);
        menu.VehicleSel(2);
        Assert.Equal(1, PlayerPrefs.GetInt("TruckBuy"));
        Assert.Equal(0, PlayerPrefs.GetInt("Tcoins"));
    }

    // C6
    [Fact]
    public void ModeChoiceSavesTheModeAndTrainingLoadsTheShootingMenu()
    {
        MainMenu menu = Home();
        var garage = Find<CarSelect>();
        // CarSelect.ModeSelection saves Race as 0, Arrival as 1 and Training as 5; Arrival keeps
        // the selection menu up.
        garage.ModeSelection("Race");
        Assert.Equal(0, PlayerPrefs.GetInt("Mode"));
        garage.ModeSelection("Arrival");
        Assert.Equal(1, PlayerPrefs.GetInt("Mode"));
        Assert.Equal(MainMenu.MenuMode.CarSelection, menu.HomeMode);
        Assert.True(menu.SelectionMenuObj.activeSelf);

        // Training also writes 1 under PlayerPrefHelper.CURRENT_MODE and shows the loading panel;
        // after 0.5 s of run time the first scene is "MainMenu" with a MainMenuManager in it.
        garage.ModeSelection("Training");
        Assert.Equal(5, PlayerPrefs.GetInt("Mode"));
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE));
        Assert.True(garage.LoadingMenuObj.activeSelf);
        EngineHost.Run(0.5f);
        Assert.Equal("MainMenu", SceneManager.GetSceneAt(0).name);
        Assert.NotNull(Find<MainMenuManager>());
    }

    [Fact]
    public void LevelMenuModeChoiceLoadsTheDriveOrTraining()
    {
        MainMenu menu = Home();
        var levels = Find<LevelSelect>();
        // In LevelSelect, Arrival saves mode 1 and keeps the level page; FreeMode saves 4, hides
        // the arrival levels and loads "Play2" after 0.5 s.
        levels.ModeSelection("Arrival");
        Assert.Equal(1, PlayerPrefs.GetInt("Mode"));
        Assert.True(menu.LevelPageObj.activeSelf);
        levels.ModeSelection("FreeMode");
        Assert.Equal(4, PlayerPrefs.GetInt("Mode"));
        Assert.False(levels.ArrivalLevel.activeSelf);
        EngineHost.Run(0.5f);
        Assert.Equal("Play2", SceneManager.GetSceneAt(0).name);
    }

    // C7
    [Fact]
    public void ArrivalLevelsShowUnlocksStarsAndTimesAndLoadOnlyUnlockedLevels()
    {
        PlayerPrefs.SetInt("FirstRun", 3);
        // ArrivalLevelNum 3 unlocks levels 0 to 2, leaving level 3 locked; level 0 has 3 stars and
        // level 1 has 1.
        PlayerPrefs.SetInt("ArrivalLevelNum", 3);
        PlayerPrefs.SetInt("LevelStarAR0", 3);
        PlayerPrefs.SetInt("LevelStarAR1", 1);
        PlayerPrefs.SetFloat("ArrivalMinutes0", 1);
        PlayerPrefs.SetFloat("ArrivalSeconds0", 5.9f);
        Home();
        var levels = Find<LevelSelect>();
        Transform first = levels.ArrivalLevels[0].transform, second = levels.ArrivalLevels[1].transform;
        // Child 2 of a level button is the one expected active on a locked level: it is off on
        // level 0 and on for level 3.
        Assert.False(first.GetChild(2).gameObject.activeSelf);
        // Level 0 with 3 stars has child 8 active, while level 1 with 1 star has child 7 inactive.
        Assert.True(first.GetChild(8).gameObject.activeSelf);
        Assert.False(second.GetChild(7).gameObject.activeSelf);
        // Level 2, unlocked but without stars, shows levelsp[0]; level 1, which has a star, does
        // not.
        Assert.Equal(levels.levelsp[0], levels.ArrivalLevels[2].GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.NotEqual(levels.levelsp[0], levels.ArrivalLevels[1].GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.True(levels.ArrivalLevels[3].transform.GetChild(2).gameObject.activeSelf);
        // 1 minute and 5.9 seconds are shown as "01:05", so the seconds are cut off and not
        // rounded.
        Assert.Equal("01:05", levels.ArrivalbestTime[0].text);

        // Level 3 is locked, so neither call opens the prompt, saves the level or leaves Home.
        levels.ShowPrompt(3);
        levels.LoadLevel(3);
        EngineHost.Run(0.5f);
        Assert.False(levels.coinPromptObj.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("ArrivalLevelID"));
        Assert.Equal("Home", SceneManager.GetSceneAt(0).name);

        // Raising ArrivalLevelNum to 4 and refreshing with SetLeveltoUnlockAll unlocks level 3.
        // Its prompt then opens and saves the ID, and OkPrompt loads "Play2".
        PlayerPrefs.SetInt("ArrivalLevelNum", 4);
        levels.SetLeveltoUnlockAll();
        levels.ShowPrompt(3);
        Assert.True(levels.coinPromptObj.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("ArrivalLevelID"));
        levels.OkPrompt();
        Assert.False(levels.coinPromptObj.activeSelf);
        EngineHost.Run(0.5f);
        Assert.Equal("Play2", SceneManager.GetSceneAt(0).name);
    }

    [Fact]
    public void PressedLevelButtonIsTheOnlyOneHighlighted()
    {
        PlayerPrefs.SetInt("FirstRun", 3);
        // With two levels unlocked, the newest one, level 1, starts out highlighted at scale 1.5
        // with a yellow name.
        PlayerPrefs.SetInt("ArrivalLevelNum", 2);
        Home();
        var levels = Find<LevelSelect>();
        var pressed = levels.ArrivalLevels[0].AddComponent<UIButtonsPressed>();
        pressed.levname = levels.LevelNames[0];
        EngineHost.Frame();
        Assert.Equal(1.5f, levels.ArrivalLevels[1].transform.localScale.x);
        Assert.Equal(Color.yellow, levels.LevelNames[1].color);

        // Pressing level 0 moves the highlight to it and turns level 1 back to scale 1 and a white
        // name.
        pressed.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
        Assert.Equal(1f, levels.ArrivalLevels[1].transform.localScale.x);
        Assert.Equal(Color.white, levels.LevelNames[1].color);
        Assert.Equal(1.5f, levels.ArrivalLevels[0].transform.localScale.x);
        Assert.Equal(Color.yellow, levels.LevelNames[0].color);
    }

    // C8
    static IStoreController StartStore(out Purchaser purchaser)
    {
        // Purchaser keeps its store controller in a private static field. It is cleared before the
        // Purchaser is added, so a controller from an earlier test cannot stand in for this one.
        FieldInfo controller = typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static);
        controller.SetValue(null, null);
        purchaser = Add<Purchaser>("Store");
        EngineHost.Frame();
        // The controller is read back after one frame; a null cast gives null, and the test then
        // fails on its first use.
        return (IStoreController)controller.GetValue(null);
    }

    [Fact]
    public void StoreIsInitialisedWithTwelveProductsAndDeclinesEveryPurchase()
    {
        Home();
        IStoreController store = StartStore(out Purchaser purchaser);
        // The store is set up with twelve products.
        Assert.Equal(12, store.products.all.Length);
        // Both purchases are declined, so after 0.5 s the coins still hold the first-run default,
        // nothing is unlocked and isPurchasedOrEarned stays false.
        purchaser.BuyUnlockFullGame8();
        purchaser.BuyCarPack1();
        EngineHost.Run(0.5f);
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockFullGame"));
        Assert.Equal(911811711, PlayerPrefs.GetInt("Tcoins"));
        Assert.False(MainMenu.isPurchasedOrEarned);
    }

    [Fact]
    public void ProcessedPurchasesGrantTheirProductAndTheMenuAcknowledgesThem()
    {
        MainMenu menu = Home();
        IStoreController store = StartStore(out Purchaser purchaser);
        // unlock_game grants the full game: UnlockFullGame 1, Car7 marked owned with 3, and 21
        // arrival levels unlocked.
        purchaser.ProcessPurchase(new PurchaseEventArgs(store.products.WithID("unlock_game")));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockFullGame"));
        Assert.Equal(3, PlayerPrefs.GetInt("Car7"));
        Assert.Equal(21, PlayerPrefs.GetInt("ArrivalLevelNum"));
        // On the next frame the menu hides the offer and moves UnlockFullGame from 1 (granted) to
        // 2 (shown to the player).
        EngineHost.Frame();
        Assert.False(menu.UnlockFullGame.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockFullGame"));

        // The hatchback pack adds 10000 coins: 100 + 10000 = 10100, shown in CarSelect's
        // TotalScore4 with the coin success prompt.
        PlayerPrefs.SetInt("Tcoins", 100);
        purchaser.ProcessPurchase(new PurchaseEventArgs(store.products.WithID("01pack_hatchback")));
        EngineHost.Frame();
        Assert.Equal(10100, PlayerPrefs.GetInt("Tcoins"));
        Assert.Equal("10100", Find<CarSelect>().TotalScore4.text);
        Assert.True(menu.successCoinPromptObj.activeSelf);
        // Confirming the prompt writes 2 under isPurchased.
        menu.OkPromptBuy();
        Assert.Equal(2, PlayerPrefs.GetInt("isPurchased"));

        // The crime-city pack writes 2 under UnlockAllPoliceLevel and hides the lock child of
        // level 20.
        purchaser.ProcessPurchase(new PurchaseEventArgs(store.products.WithID("unlocklevels_crimecity")));
        EngineHost.Frame();
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockAllPoliceLevel"));
        Assert.False(menu.levelSelObj.ArrivalLevels[20].transform.GetChild(2).gameObject.activeSelf);
    }

    // C9
    [Fact]
    public void ProfileHeaderShowsGuestOrSavedNameAndCoinsEveryFrame()
    {
        // The header rewrites the coin text on each frame, so a change from 1200 to 1300 appears
        // one frame later.
        var info = Wired<UserInfo>("Header");
        PlayerPrefs.SetInt("Tcoins", 1200);
        EngineHost.Frame();
        Assert.Equal("Welcome Guest", info.HomeusernameTxt.text);
        Assert.Equal("1200", info.TotalScore.text);
        Assert.Equal(info.profileSP, info.profileIMG.sprite);
        PlayerPrefs.SetInt("Tcoins", 1300);
        EngineHost.Frame();
        Assert.Equal("1300", info.TotalScore.text);

        // A saved name replaces the guest greeting in a header created after it was saved.
        PlayerPrefs.SetString("name", "Ann");
        var named = Wired<UserInfo>("Header2");
        EngineHost.Frame();
        Assert.Equal("Ann", named.HomeusernameTxt.text);
    }

    // C10
    static CheckPointManger Course(out Collider car)
    {
        // Builds two courses of three points each; every point has a renderer, a minimap item, an
        // Arrow child and a CheckPointSR numbered 0 to 2.
        EngineHost.Wire(Add<SoundController>("Sounds"));
        Add<LevelManagerCrime>("LevelManager");
        GameObject root = Obj("Checkpoints");
        var manager = root.AddComponent<CheckPointManger>();
        manager.checkpoints = new GameObject[2];
        for (int c = 0; c < 2; c++)
        {
            GameObject course = Obj("Course" + c, root.transform);
            for (int i = 0; i < 3; i++)
            {
                GameObject point = Obj("Point" + i, course.transform, typeof(MeshRenderer), typeof(bl_MiniMapItem));
                Obj("Arrow", point.transform, typeof(MeshRenderer));
                point.AddComponent<CheckPointSR>().checkpointNo = i;
            }
            // Both courses start inactive, so the active one afterwards shows which course the
            // manager chose from the saved mode and level ID.
            course.SetActive(false);
            manager.checkpoints[c] = course;
        }
        // The Hud gets eight marker children; the tests expect markers 5 to 7 to follow points 0
        // to 2.
        manager.checkPointBG = Obj("Hud");
        for (int i = 0; i < 8; i++) Obj("Marker" + i, manager.checkPointBG.transform);
        // The car is tagged Player, which is the tag the tests use to separate the car from other
        // colliders.
        GameObject player = Obj("PlayerCar", null, typeof(BoxCollider), typeof(RCC_CarControllerV3));
        player.tag = "Player";
        car = player.GetComponent<BoxCollider>();
        // Two frames run before the manager is returned, so the tests' first checks see it after
        // start-up, with playrcar already set.
        EngineHost.Frame();
        EngineHost.Frame();
        return manager;
    }

    static CheckPointSR Point(CheckPointManger manager, int course, int i) =>
        manager.checkpoints[course].transform.GetChild(i).GetComponent<CheckPointSR>();

    [Fact]
    public void CheckpointCourseCountsPointsOnlyInOrder()
    {
        // Mode 2 with CkPointLevelID 1 activates course 1 only.
        PlayerPrefs.SetInt("Mode", 2);
        PlayerPrefs.SetInt("CkPointLevelID", 1);
        CheckPointManger manager = Course(out Collider car);
        Assert.True(manager.checkpoints[1].activeSelf);
        Assert.False(manager.checkpoints[0].activeSelf);
        Assert.NotNull(manager.playrcar);

        // Passing point 0 checks it, plays the checkpoint sound once, hides its renderer and
        // switches marker 5 off.
        Point(manager, 1, 0).SendMessage("OnTriggerEnter", car);
        Assert.True(Point(manager, 1, 0).ischecked);
        Assert.Equal(SoundController.Static.CheckPointSound, Assert.Single(SoundController.Static.audioSources[0].played));
        Assert.False(Point(manager, 1, 0).GetComponent<MeshRenderer>().enabled);
        Assert.False(manager.checkPointBG.transform.GetChild(5).gameObject.activeSelf);
        Point(manager, 1, 1).GetComponent<MeshRenderer>().enabled = false;

        // Point 2 comes before point 1 in this order, so it is not checked, marker 7 stays on and
        // the course is not done.
        Point(manager, 1, 2).SendMessage("OnTriggerEnter", car);
        Assert.False(Point(manager, 1, 2).ischecked);
        Assert.True(manager.checkPointBG.transform.GetChild(7).gameObject.activeSelf);
        Assert.False(manager.isAllCheckPTchecked);

        // A collider not tagged Player does not check a point.
        Point(manager, 1, 1).SendMessage("OnTriggerEnter", Obj("Cone", null, typeof(BoxCollider)).GetComponent<Collider>());
        Assert.False(Point(manager, 1, 1).ischecked);
        // Checking point 1 shows point 2's renderer as the next target; passing point 2 then
        // completes the course and turns marker 7 off.
        Point(manager, 1, 1).SendMessage("OnTriggerEnter", car);
        Assert.True(Point(manager, 1, 2).GetComponent<MeshRenderer>().enabled);
        Point(manager, 1, 2).SendMessage("OnTriggerEnter", car);
        Assert.True(manager.isAllCheckPTchecked);
        Assert.False(manager.checkPointBG.transform.GetChild(7).gameObject.activeSelf);
    }

    [Fact]
    public void ParkingCourseSwitchesOffEachPassedMarker()
    {
        // Mode 3 with ParkingLevelID 0 activates course 0.
        PlayerPrefs.SetInt("Mode", 3);
        PlayerPrefs.SetInt("ParkingLevelID", 0);
        CheckPointManger manager = Course(out Collider car);
        Assert.True(manager.checkpoints[0].activeSelf);
        Point(manager, 0, 0).SendMessage("OnTriggerEnter", car);
        Point(manager, 0, 1).SendMessage("OnTriggerEnter", car);
        // The passed point's minimap item is switched off, while the next point's item stays on.
        Assert.False(Point(manager, 0, 1).GetComponent<bl_MiniMapItem>().enabled);
        Assert.True(Point(manager, 0, 2).GetComponent<bl_MiniMapItem>().enabled);
        Point(manager, 0, 2).SendMessage("OnTriggerEnter", car);
        Assert.True(manager.isAllCheckPTchecked);
    }

    // C11
    static AIHealth Rivals(int count, out GameObject[] bars, out FinishLineSR finish)
    {
        // Each rival gets a Canvas child holding a HealthBar, so a bar's root is its rival; the
        // wreck particle starts inactive.
        EngineHost.Wire(Add<SoundController>("Sounds"));
        var level = Add<LevelManagerCrime>("LevelManager");
        // The finish line's complete menu is hidden first, so showing it later marks the level as
        // complete.
        finish = Wired<FinishLineSR>("FinishLine");
        finish.levelCompleteMenu.SetActive(false);
        level.finishlineObj = finish;
        bars = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            GameObject rival = Obj("Rival" + i, null, typeof(RCC_AICarController), typeof(bl_MiniMapItem));
            bars[i] = Obj("HealthBar", Obj("Canvas", rival.transform).transform);
        }
        var health = Add<AIHealth>("Health");
        health.particleObj = Obj("Wreck");
        health.particleObj.SetActive(false);
        EngineHost.Frame();
        return health;
    }

    [Fact]
    public void WreckingTheLastRivalCompletesTheArrivalLevelAndUnlocksTheNext()
    {
        PlayerPrefs.SetInt("Mode", 1);
        // ArrivalLevelNum 3 and ArrivalLevelID 2 mean the level being played is the newest
        // unlocked one.
        PlayerPrefs.SetInt("ArrivalLevelNum", 3);
        PlayerPrefs.SetInt("ArrivalLevelID", 2);
        AIHealth health = Rivals(1, out GameObject[] bars, out FinishLineSR finish);
        // The bar's x scale goes from 1 to 0.5 after a hit of 2, and a hit of 0 leaves it. The
        // next hit of 2 does not complete the level; only the hit after that wrecks the rival, as
        // in the next test, where a bar already at 0 wrecks on one hit.
        health.setHealthBar(2, bars[0]);
        Assert.Equal(0.5f, bars[0].transform.localScale.x);
        health.setHealthBar(0, bars[0]);
        Assert.Equal(0.5f, bars[0].transform.localScale.x);
        health.setHealthBar(2, bars[0]);
        Assert.False(LevelManagerCrime.StaticInstance.isLevelComplete);
        health.setHealthBar(2, bars[0]);
        // With the last rival wrecked, the level completes, shows the finish menu and moves the
        // particle under the rival. ArrivalLevelNum goes from 3 to 4 because the newest level was
        // won.
        Assert.True(LevelManagerCrime.StaticInstance.isLevelComplete);
        Assert.True(finish.levelCompleteMenu.activeSelf);
        Assert.Equal(bars[0].transform.root, health.particleObj.transform.parent);
        Assert.Equal(4, PlayerPrefs.GetInt("ArrivalLevelNum"));
        Assert.Single(SoundController.Static.audioSources[0].played);
        // A further hit on the wrecked rival counts no second crash and plays no second sound.
        health.setHealthBar(2, bars[0]);
        Assert.Equal(1, AIHealth.totalCrashes);
        Assert.Single(SoundController.Static.audioSources[0].played);
    }

    [Fact]
    public void WreckedRivalGoesInSlowMotionAndAReplayUnlocksNothing()
    {
        PlayerPrefs.SetInt("Mode", 1);
        PlayerPrefs.SetInt("ArrivalLevelNum", 3);
        // ArrivalLevelID 0 is an older level than the newest unlocked one (2), so winning it is a
        // replay.
        PlayerPrefs.SetInt("ArrivalLevelID", 0);
        AIHealth health = Rivals(2, out GameObject[] bars, out FinishLineSR finish);
        bars[0].transform.localScale = new Vector3(0, 1, 1);
        // A hit on an empty bar wrecks the rival, drops Time.timeScale to 0.07 and shows the
        // particle.
        health.setHealthBar(4, bars[0]);
        Assert.Equal(0.07f, Time.timeScale);
        Assert.True(health.particleObj.activeSelf);
        // The rival stays active after 5 s of run time and is gone after 6 s. Its minimap item is
        // marked destroyed, the time scale is back at 1 and the particle is hidden.
        EngineHost.Run(5f);
        Assert.True(bars[0].transform.root.gameObject.activeSelf);
        EngineHost.Run(1f);
        Assert.False(bars[0].transform.root.gameObject.activeSelf);
        Assert.True(bars[0].transform.root.GetComponent<bl_MiniMapItem>().itemDestroyed);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(health.particleObj.activeSelf);

        // Wrecking the second and last rival completes the level, but ArrivalLevelNum stays 3
        // because a replay unlocks nothing.
        bars[1].transform.localScale = new Vector3(0, 1, 1);
        health.setHealthBar(4, bars[1]);
        Assert.True(finish.levelCompleteMenu.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("ArrivalLevelNum"));
    }

    // C12
    [Fact]
    public void RespawnPutsTheAICarOnItsPreviousWaypointAndClearsItsCounters()
    {
        GameObject car = Obj("AICar");
        var ai = car.AddComponent<AICarScript>();
        ai.path = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Waypoint i sits at x = 10 * i with yaw 30 * i, so waypoint 1 is (10, 0, 5) at 30
            // degrees and waypoint 2 is (20, 0, 5) at 60 degrees.
            ai.path[i] = Obj("Waypoint" + i).transform;
            ai.path[i].position = new Vector3(10 * i, 0, 5);
            ai.path[i].eulerAngles = new Vector3(0, 30 * i, 0);
        }
        ai.currentPathObj = 1;
        ai.respawnCounter = ai.deadlockcounter = ai.reverCounter = 7;
        ai.reversing = true;
        // The Respawn trigger is on the "top" child; the car's own body is tagged AI too, to check
        // that the car does not respawn on itself.
        GameObject top = Obj("Top", car.transform, typeof(BoxCollider));
        top.tag = "top";
        Obj("OwnBody", car.transform, typeof(BoxCollider)).tag = "AI";
        var respawn = top.AddComponent<Respawn>();
        GameObject other = Obj("OtherCar", null, typeof(BoxCollider));
        other.tag = "AI";
        EngineHost.Frame();

        // The car's own AI-tagged child leaves currentPathObj at 1.
        respawn.SendMessage("OnTriggerEnter", car.transform.GetChild(1).GetComponent<Collider>());
        Assert.Equal(1, ai.currentPathObj);
        // Another AI car triggers a respawn: the car moves to waypoint 1 with yaw 30,
        // currentPathObj moves on to 2, and the three counters and reversing are cleared.
        respawn.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        Assert.Equal(2, ai.currentPathObj);
        Assert.Equal(ai.path[1].position, car.transform.position);
        Assert.Equal(30f, car.transform.eulerAngles.y, 3);
        Assert.Equal(0, ai.respawnCounter + ai.deadlockcounter + ai.reverCounter);
        Assert.False(ai.reversing);
        // PathScripts.isreadytospawn is set by the respawn and is expected false again after 5.1
        // s.
        Assert.True(PathScripts.isreadytospawn);
        EngineHost.Run(5.1f);
        Assert.False(PathScripts.isreadytospawn);

        // From currentPathObj 2 the car goes to waypoint 2 at 60 degrees, and the index wraps to 0
        // because there are three waypoints.
        respawn.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        Assert.Equal(0, ai.currentPathObj);
        Assert.Equal(ai.path[2].position, car.transform.position);
        Assert.Equal(60f, car.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void SensorsSetAndClearTheirFlagForObstaclesOnly()
    {
        GameObject car = Obj("AICar");
        var ai = car.AddComponent<AICarScript>();
        // The two sensors differ only in their object names and are expected to set different
        // flags: BRSensor sets isBreakFront and LSLSensor sets isLestside.
        var brake = Obj("BRSensor", car.transform).AddComponent<SensorSR>();
        var left = Obj("LSLSensor", car.transform).AddComponent<SensorSR>();
        Collider wall = Obj("Wall", null, typeof(BoxCollider)).GetComponent<Collider>();
        GameObject road = Obj("Road", null, typeof(BoxCollider));
        road.tag = "road";
        EngineHost.Frame();
        // A collider tagged road is not an obstacle and sets no flag.
        brake.SendMessage("OnTriggerEnter", road.GetComponent<Collider>());
        Assert.False(ai.isBreakFront);
        brake.SendMessage("OnTriggerEnter", wall);
        left.SendMessage("OnTriggerEnter", wall);
        Assert.True(ai.isBreakFront);
        Assert.True(ai.isLestside);
        Assert.False(ai.isFrontMidSensor);
        // Leaving clears only the flag of the sensor that was left.
        brake.SendMessage("OnTriggerExit", wall);
        Assert.False(ai.isBreakFront);
        Assert.True(ai.isLestside);
    }

    // C13
    [Fact]
    public void RaceTimerCountsDownOnlyOnceTheLevelIsReady()
    {
        Add<LevelManagerCrime>("LevelManager");
        var timer = Wired<TimerShow>("Timer");
        timer.minutes = 1;
        timer.seconds = 0;
        EngineHost.Flush();
        // The countdown does not move when TimeDown is called before any frame: minutes stay 1 and
        // the text stays empty.
        timer.TimeDown();
        Assert.Equal(1, timer.minutes);
        Assert.Equal(string.Empty, timer._text.text);

        // One 0.5 s frame later the countdown runs; at 1:00 it borrows a minute and shows 0:59,
        // and the next 0.5 s frame gives 58.5.
        EngineHost.Frame(0.5f);
        Assert.Equal(0, timer.minutes);
        Assert.Equal(59, timer.seconds);
        Assert.Equal("00:59", timer._text.text);
        EngineHost.Frame(0.5f);
        Assert.Equal(58.5f, timer.seconds);
        // From 0.2 s left, a further second stops at 0 and shows "00:00"; it does not go below
        // zero.
        timer.minutes = 0;
        timer.seconds = 0.2f;
        EngineHost.Run(1f, 0.5f);
        Assert.Equal(0, timer.seconds);
        Assert.Equal("00:00", timer._text.text);
    }

    // C14
    [Fact]
    public void MinimapFollowsTheCarAndCarSwitchHandsTheCameraOver()
    {
        var minimap = Add<MinimapSR>("MinimapCamera");
        // The minimap camera starts at height 100, and the car stands at (5, 0, 7) turned 90
        // degrees.
        minimap.transform.position = new Vector3(0, 100, 0);
        minimap.playerCar = Obj("Car").transform;
        minimap.playerCar.position = new Vector3(5, 0, 7);
        minimap.playerCar.eulerAngles = new Vector3(0, 90, 0);
        minimap.minimapUIObj = Obj("Marker").transform;

        var cameraObject = Obj("Camera", null, typeof(VehicleCamera));
        var switcher = Add<CarSwitch>("Switcher");
        switcher.MyCamera = cameraObject.transform;
        switcher.Cars = new[] { Obj("CarA", null, typeof(VehicleControl)).transform, Obj("CarB", null, typeof(VehicleControl)).transform };
        EngineHost.Frame();
        // After one frame the camera keeps its height of 100 and sits 50 units along x and z from
        // the car, (55, 100, 57); the marker takes the car's yaw of 90 as its z rotation.
        Assert.Equal(new Vector3(55, 100, 57), minimap.transform.position);
        Assert.Equal(90f, minimap.minimapUIObj.eulerAngles.z, 3);

        // Switching to car 1 points the camera at it and hands over that car's own
        // cameraSwitchView. It also turns on control for car 1 only.
        switcher.CurrentCarActive(1);
        var view = cameraObject.GetComponent<VehicleCamera>();
        Assert.Equal(switcher.Cars[1], view.target);
        Assert.Same(switcher.Cars[1].GetComponent<VehicleControl>().carSetting.cameraSwitchView, view.cameraSwitchView);
        Assert.True(switcher.Cars[1].GetComponent<VehicleControl>().activeControl);
        Assert.False(switcher.Cars[0].GetComponent<VehicleControl>().activeControl);
    }

    [Fact]
    public void ColourButtonPaintsTheShownCar()
    {
        // CarID 1 picks the shown car's material, materials[1], and the object name "3" picks
        // newcolor[3].
        PlayerPrefs.SetInt("CarID", 1);
        var paint = Add<ChangeMaterials>("3");
        paint.materials = new[] { new Material("Car0"), new Material("Car1") };
        paint.newcolor = new Color[14];
        paint.newcolor[3] = Color.blue;
        paint.changeCol();
        Assert.Equal(Color.blue, paint.materials[1].color);
        Assert.Equal(Color.white, paint.materials[0].color);
        // After renaming the object, changing newcolor[3] no longer repaints, which shows the
        // colour index comes from the name.
        paint.gameObject.name = "Paint";
        paint.newcolor[3] = Color.red;
        paint.changeCol();
        Assert.Equal(Color.blue, paint.materials[1].color);
    }

    [Fact]
    public void WheelFollowsItsColliderAndBikeCirclesThePoint()
    {
        var wheel = Add<AIWheelScript>("Wheel");
        wheel.myWheelCollider = Obj("WheelCollider").AddComponent<WheelCollider>();
        wheel.myWheelCollider.transform.position = new Vector3(0, 1, 0);
        wheel.myWheelCollider.radius = 0.4f;
        wheel.myWheelCollider.suspensionDistance = 0.3f;
        wheel.myWheelCollider.rpm = 40;
        // The wheel collider is disabled, so the Physics queries leave it out and only the Ground
        // box added later can be hit.
        wheel.myWheelCollider.enabled = false;
        Obj("Point").transform.position = new Vector3(0, 0, 0);
        var bike = Add<BIkeRotation>("Bike");
        bike.transform.position = new Vector3(10, 0, 0);
        // With nothing below, the wheel hangs at the full suspension distance, 1 - 0.3 = 0.7. At
        // 40 rpm it turns 40 * 360 / 60 = 240 degrees a second, so 60 degrees in 0.25 s.
        EngineHost.Frame(0.25f);
        Assert.Equal(new Vector3(0, 0.7f, 0), wheel.transform.position);
        Assert.Equal(60f, wheel.transform.eulerAngles.x, 2);
        // The bike starts 10 units from the Point and is expected to stay at that distance while
        // moving toward positive z.
        Assert.Equal(10f, (bike.transform.position - bike.target.position).magnitude, 3);
        Assert.True(bike.transform.position.z > 0);

        // The unit Ground box tops out at y 0.5, so the wheel rests at 0.5 + 0.4 radius = 0.9.
        Obj("Ground", null, typeof(BoxCollider)).transform.position = new Vector3(0, 0, 0);
        EngineHost.Frame(0.25f);
        Assert.Equal(0.9f, wheel.transform.position.y, 3);
    }

    [Fact]
    public void PathGizmosJoinTheWaypointsInChildOrder()
    {
        var path = Add<PathScripts>("Paths2");
        for (int i = 0; i < 3; i++) Obj("Node" + i, path.transform).transform.position = new Vector3(i, 0, 0);
        // On OnDrawGizmos the path takes its children in child order and joins consecutive nodes
        // in green, so three nodes give two lines and no closing line.
        path.SendMessage("OnDrawGizmos");
        Assert.Equal(3, path.path.Length);
        Assert.Equal("Node2", path.path[2].name);
        Assert.Equal(2, Gizmos.drawn.FindAll(d => d.shape == "line" && d.color == Color.green).Count);

        var point = Add<Points>("Point");
        point.radius = 2;
        // With radius 2, the last gizmo drawn for the Point is expected to have (2, 2, 2) as its b
        // value.
        point.SendMessage("OnDrawGizmosSelected");
        Assert.Equal(new Vector3(2, 2, 2), Gizmos.drawn[Gizmos.drawn.Count - 1].b);
    }

    // C15
    [Fact]
    public void MenuSoundsPlayUnlessVehicleSoundIsOffOrTheListenerIsPaused()
    {
        var sounds = EngineHost.Wire(Add<SoundController>("Sounds"));
        EngineHost.Frame();
        // Sounds are recorded on the first source in call order.
        SoundController.Static.PlayButtonClickSound();
        SoundController.Static.PlayHornSound();
        Assert.Equal(new[] { sounds.BtnSound, sounds.HornSound }, sounds.audioSources[0].played);
        // Neither call plays: the first because VSound 1 turns sounds off, the second because the
        // listener is paused. The count stays at 2.
        PlayerPrefs.SetInt("VSound", 1);
        SoundController.Static.PlayLevlComptSound();
        PlayerPrefs.SetInt("VSound", 0);
        AudioListener.pause = true;
        SoundController.Static.PlayStartEngineSound();
        Assert.Equal(2, sounds.audioSources[0].played.Count);
        // Once the listener is resumed, the back sound plays as the third entry.
        AudioListener.pause = false;
        SoundController.Static.playBackSound();
        Assert.Equal(sounds.BackSound, sounds.audioSources[0].played[2]);
    }
}
