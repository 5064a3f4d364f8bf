/*
 * These tests play the Training level through its real scenes and UI, covering shooting,
 * reloading, targets, the pass and fail panels, the retry and navigation buttons, slow motion,
 * aiming input, bystanders and the small movement scripts. StartLevel is called first by most
 * tests; it sets the current mode and level prefs, loads "Mode1" and waits until the level scene
 * has joined it. The helpers look objects up again on every call, because retries and scene loads
 * replace them. Shooting always goes through the ShootButton's onClick, so it takes the same path
 * as a player's press.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The Training game's level jobs, T12 to T21, in the example's "Mode1" and "Mode1Level1" scenes.</summary>
public class TrainingLevelTests : EngineTest
{
    /// <summary>Level 1 of mode 1 as the menu starts it: the UI scene, then the level scene additively.</summary>
    static LevelManager StartLevel()
    {
        // counter1 is static, so it outlives the per-test engine reset and is zeroed here;
        // otherwise one test's value would carry into the next.
        LevelUIManager.counter1 = 0;
        Scenes.Managers();
        EngineHost.Flush();
        // Both prefs must be set before "Mode1" loads, because the test at 185 expects that load
        // to add "Mode1Level1" as the second scene.
        PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_MODE, 1);
        PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_LEVEL, 1);
        EngineHost.LoadNow("Mode1");
        // 1.6 seconds gives the additive level load time to finish before the LevelManager is
        // looked up.
        EngineHost.Run(1.6f);
        return Find<LevelManager>();
    }

    /// <summary>
    /// These are properties rather than cached fields, because ReTry and scene changes destroy the
    /// old objects and a stored reference would then be null.
    /// </summary>
    static LevelUIManager Ui => Find<LevelUIManager>();
    static ShootingMechanism Shooting => Find<ShootingMechanism>();
    static Transform Player => GameObject.Find("Player").transform;

    /// <summary>
    /// The order comes from FindObjectsOfType, and tests index into it, for example bottles[1] at
    /// 215.
    /// </summary>
    static GameObject[] Bottles() =>
        Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<ExplosionBottle>(), b => b.gameObject);

    /// <summary>
    /// Each argument is a child index taken in turn from the Canvas, so Hud(3, 0, 0) is the first
    /// child of the first child of the Canvas's fourth child; any reordering of the HUD hierarchy
    /// changes what these indices reach.
    /// </summary>
    static Text Hud(params int[] path)
    {
        Transform t = GameObject.Find("Canvas").transform;
        foreach (int i in path) t = t.GetChild(i);
        return t.GetComponent<Text>();
    }

    static void Fire() => GameObject.Find("ShootButton").GetComponent<Button>().onClick.Invoke();

    static void Shoot(Vector3 target)
    {
        Player.LookAt(target);
        Fire();
        // The 0.3 seconds lets each shot's effects run, so several Shoot calls in a row are
        // treated as separate shots.
        EngineHost.Run(0.3f);
    }

    /// <summary>
    /// Shots aim at the bottle's first child, the glass itself, rather than at the bottle's root.
    /// </summary>
    static void Shoot(GameObject bottle) => Shoot(bottle.transform.GetChild(0).position);
    /// <summary>
    /// A point 60 units up and 8 ahead, which the tests use as a shot that hits no target.
    /// </summary>
    static void Miss() => Shoot(new Vector3(0, 60, 8));

    /// <summary>An object in the line of fire 4 units ahead of the player, under the level manager.</summary>
    static GameObject Target(string tag, params Type[] components)
    {
        GameObject g = Obj(tag, Find<LevelManager>().transform, components);
        // Without a collider the shot would pass through the target.
        g.AddComponent<BoxCollider>();
        g.transform.position = new Vector3(0, 1, 4);
        g.tag = tag;
        return g;
    }

    static Boys_Animation_play Boy(Transform parent, out Rigidbody limb)
    {
        GameObject body = Obj("Body");
        // All three limbs are tagged "People" and carry their own Rigidbody and BoxCollider, which
        // the ragdoll assertions later inspect.
        for (int i = 0; i < 3; i++) Obj("Limb" + i, body.transform, typeof(Rigidbody), typeof(BoxCollider)).tag = "People";
        // The middle limb is handed back so callers can place it in the line of fire and check its
        // physics.
        limb = body.transform.GetChild(1).GetComponent<Rigidbody>();
        GameObject boy = Obj("Boy", parent);
        // Passing false keeps the body's local position, so it sits at the boy's origin.
        body.transform.SetParent(boy.transform, false);
        var script = boy.AddComponent<Boys_Animation_play>();
        script.childGameObject = body;
        script.animationType = Boys_Animation_play.Animations.Sitting;
        EngineHost.Wire(script);
        return script;
    }

    // T12
    [Fact]
    public void LevelStartBindsTheHudFillsTheDetailPanelAndStartsTheClockOnOk()
    {
        LevelManager level = StartLevel();
        Assert.Equal("Mode1Level1", SceneManager.GetSceneAt(1).name);
        Assert.False(GameManager._Instance.loadingImage.activeSelf);
        Assert.True(GameObject.Find("ModeCanvas").transform.GetChild(0).gameObject.activeSelf);
        Transform figures = level.DetailPanel.transform.GetChild(0).GetChild(1);
        Assert.True(level.DetailPanel.activeSelf);
        Assert.Equal("3", figures.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("6", figures.GetChild(3).GetComponent<Text>().text);
        Assert.Equal("01:00 min", figures.GetChild(5).GetComponent<Text>().text);
        Assert.Equal("01", Hud(6, 1).text);
        Assert.Equal("3", Hud(3, 0, 0).text);
        Assert.Equal("6", Hud(3, 1, 0).text);
        Assert.Equal("6", Hud(4, 0, 0).text);
        EngineHost.Run(1f);
        // One second passes with the detail panel still open and leftTime stays at 60, so the
        // clock only starts once OK is pressed.
        Assert.Equal(60f, level.leftTime);

        level.DetailOkButton.onClick.Invoke();
        EngineHost.Run(1f);
        // One second after OK, 60 minus 1 gives 59, and the HUD shows it at 203.
        Assert.Equal(59f, level.leftTime, 3);
        Assert.Equal("59", Hud(3, 2, 0).text);
        // The red fill shows the elapsed share of the minute, 1 of 60 seconds.
        Assert.Equal(1f / 60, GameObject.Find("RedFill").GetComponent<Image>().fillAmount, 3);
    }

    // T13
    [Fact]
    public void CrosshairShotBreaksTheBottleInViewAndCountsIt()
    {
        LevelManager level = StartLevel();
        GameObject[] bottles = Bottles();
        Gun gun = Shooting.gun;
        // Aiming must be on, and a frame must pass while the player looks at a bottle, before the
        // crosshair's focus flag turns on.
        gun.isGunAiming = true;
        Player.LookAt(bottles[1].transform.GetChild(0).position);
        EngineHost.Frame();
        Assert.True(level.crosHairAnimator.GetBool("isFouseCrossHair"));

        Fire();
        Assert.Equal(1, level.shotBottles);
        // Six bullets minus this shot leaves 5 both in the level count and in the magazine.
        Assert.Equal(5, level.leftBullets);
        Assert.Equal(5, Shooting.currentMagazineSize);
        Assert.Equal(1, Vibration.calls);
        Assert.Equal("Shoot", gun.animatorController.currentState);
        Assert.True(bottles[1].GetComponent<ExplosionBottle>().particles.isPlaying);
        Assert.True(Assert.Single(bottles[1].transform.Find("Shards").GetComponentsInChildren<AudioSource>()).isPlaying);
        Player.LookAt(bottles[0].transform.GetChild(0).position);
        Fire();
        // A second press straight after the first spends no bullet, and the test at 235 to 237
        // confirms that it broke nothing.
        Assert.Equal(5, level.leftBullets);
        EngineHost.Run(1.1f);
        Assert.True(bottles[1] == null);
        // After 1.1 seconds the broken bottle is destroyed and the HUD counts the two bottles
        // still standing.
        Assert.Equal("2", Hud(3, 0, 0).text);

        Miss();
        // Only the miss spends a bullet here, taking the count from 5 to 4.
        Assert.Equal(4, level.leftBullets);
        Assert.Equal(1, level.shotBottles);
        Assert.True(bottles[0] != null);
    }

    [Fact]
    public void EmptyMagazineFiresNothingAndTheDraggedHandleReloadsIt()
    {
        LevelManager level = StartLevel();
        level.leftBullets = 20;
        Shooting.isAutoReload = false;
        // With auto-reload off, six misses empty the six-round magazine and leave 20 minus 6, so
        // 14, in reserve.
        for (int i = 0; i < 6; i++) Miss();
        Assert.Equal(0, Shooting.currentMagazineSize);
        var handle = Find<ReloadGunUI>();
        Animator icon = handle.GetComponentInChildren<Animator>();
        Assert.Equal("ReloadIcon", icon.currentState);
        Fire();
        // Firing on an empty magazine spends nothing, so the reserve stays at 14, but the reload
        // icon switches to its focus state.
        Assert.Equal(14, level.leftBullets);
        Assert.Equal("FocusOnReloading", icon.currentState);

        handle.BegainDrag();
        Input.mousePosition = new Vector3(0, 300, 0);
        // Dragging to a mouse height of 300 ends the drag and starts the reload animation at half
        // speed.
        handle.drag();
        Assert.False(handle.isDraging);
        Assert.Equal("Reload", Shooting.gun.animatorController.currentState);
        Assert.Equal(0.5f, Shooting.gun.animatorController.speed);
        EngineHost.Run(1.9f);
        Assert.Equal(0, Shooting.currentMagazineSize);
        EngineHost.Run(0.2f);
        // The magazine refills between 1.9 and 2.1 seconds after the drag, and the animator
        // returns to normal speed once it does.
        Assert.Equal(6, Shooting.currentMagazineSize);
        Assert.Equal(1f, Shooting.gun.animatorController.speed);
        Assert.Equal("StartMenu", icon.currentState);
    }

    [Fact]
    public void AutoReloadRefillsWithWhatIsLeftAfterTheMagazineEmpties()
    {
        LevelManager level = StartLevel();
        level.leftBullets = 10;
        for (int i = 0; i < 6; i++) Miss();
        Fire();
        // Ten bullets minus six misses leaves 4, and the extra press on the empty magazine spends
        // none of them.
        Assert.Equal(4, level.leftBullets);
        EngineHost.Run(2f);
        // Auto-reload fills the magazine with the 4 bullets that are left, not a full 6.
        Assert.Equal(4, Shooting.currentMagazineSize);
    }

    [Fact]
    public void IceGasCylinderChainAndBonusBottleReactToTheirShot()
    {
        LevelManager level = StartLevel();
        var ice = Target("Ice").AddComponent<Ice>();
        ice.iceOneHitPowe = 5;
        ice.iceTotalPower = 12;
        EngineHost.Frame();
        Shoot(ice.transform.position);
        Shoot(ice.transform.position);
        // Each shot takes 5 from a power of 12, so two shots leave 2, and the third takes it to
        // zero or below and destroys the ice.
        Assert.Equal(2f, ice.iceTotalPower);
        Shoot(ice.transform.position);
        Assert.True(ice == null);

        GameObject chain = Target("Chain", typeof(HingeJoint), typeof(Rigidbody));
        EngineHost.Frame();
        Shoot(chain.transform.position);
        // A hit on a chain sets the hinge's break force to 0.001 and gives the body an upward
        // velocity.
        Assert.Equal(0.001f, chain.GetComponent<HingeJoint>().breakForce);
        Assert.True(chain.GetComponent<Rigidbody>().velocity.y > 0);
        UnityEngine.Object.Destroy(chain);

        GameObject bonus = Obj("BonusBottle");
        bonus.transform.position = new Vector3(0, 1, 4);
        GameObject bonusGlass = Scenes.BottleAt(new Vector3(0, 1, 4));
        // Only the glass child carries the "BonusBottle" tag, so the shot breaks it with particles
        // while shotBottles stays 0.
        bonusGlass.transform.GetChild(0).tag = "BonusBottle";
        EngineHost.Frame();
        Shoot(bonusGlass.transform.GetChild(0).position);
        Assert.Equal(0, level.shotBottles);
        Assert.True(bonusGlass.GetComponent<ExplosionBottle>().particles.isPlaying);
        EngineHost.Run(1f);

        var gas = Target("GasCylinder", typeof(MeshRenderer)).AddComponent<GasCylinder>();
        gas._levelManager = level;
        gas._audioManaegr = Find<AudioManager>();
        gas.ExplosionEfectRadius = 3;
        gas.power = 10;
        gas.ExplosionParticalPrefab = EngineHost.Prefab(Obj("Fire"));
        Rigidbody crate = Obj("Crate", null, typeof(Rigidbody), typeof(BoxCollider)).GetComponent<Rigidbody>();
        // The crate stands 1 unit from the cylinder, inside the 3-unit radius, on its +x side, so
        // the blast must make it dynamic and push it along +x.
        crate.transform.position = new Vector3(1, 1, 4);
        crate.isKinematic = true;
        crate.useGravity = false;
        EngineHost.Frame();
        Shoot(gas.transform.position);
        Assert.False(gas.GetComponent<MeshRenderer>().enabled);
        Assert.False(crate.isKinematic);
        Assert.True(crate.velocity.x > 0);
        Assert.False(Ui.HumanKilledPanel.activeSelf);
        EngineHost.Run(2f);
        // The human-killed panel is not shown at the moment of the blast, only after up to 2
        // seconds, and the game is then paused at time scale 0.
        Assert.True(Ui.HumanKilledPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        // Continue with code 3 when nobody has been recorded for revival must log no errors, close
        // the panel and resume time.
        Ui.countinue(3);
        EngineHost.Frame();
        Assert.Empty(EngineHost.Errors);
        Assert.False(Ui.HumanKilledPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        level.StartCoroutine(level.HumanKilled(0));
        EngineHost.Frame();
        Assert.True(Ui.HumanKilledPanel.activeSelf);
        // Calling HumanKilled directly shows the panel without its continue button.
        Assert.False(Ui.HumanKilledContinueButton.activeSelf);
    }

    [Fact]
    public void ShotBystanderFallsAndTheLevelFailsAsHumanKilled()
    {
        LevelManager level = StartLevel();
        Boys_Animation_play boy = Boy(level.transform, out Rigidbody limb);
        // Only the limb is moved into the line of fire; the boy and his body stay where they are.
        limb.transform.position = new Vector3(0, 1, 4);
        EngineHost.Frame();
        Shoot(limb.transform.position);
        Assert.False(boy._animator.enabled);
        Assert.False(limb.isKinematic);
        // The limb goes from kinematic to dynamic and is pushed along +z, away from the player.
        Assert.True(limb.velocity.z > 0);
        // The shot boy is stored as peopleForRevive, which the continue at 361 uses to bring him
        // back.
        Assert.Equal(boy.gameObject, level.peopleForRevive);
        Assert.Contains(boy.killSound, Find<AudioManager>()._audioSource.played);
        EngineHost.Run(0.8f);
        // After 0.8 seconds the boy is hidden and the panel appears with its continue button.
        Assert.False(boy.gameObject.activeSelf);
        Assert.True(Ui.HumanKilledPanel.activeSelf);
        Assert.True(Ui.HumanKilledContinueButton.activeSelf);

        Ui.countinue(3);
        EngineHost.Frame();
        Assert.True(boy.gameObject.activeSelf);
        Assert.True(boy._animator.enabled);
        Assert.False(Ui.HumanKilledPanel.activeSelf);
        Assert.False(Ui.HumanKilledContinueButton.activeSelf);
        // After the revive the boy is active and animated again, both the panel and its button
        // close, and isHumanKilledContinue turns true.
        Assert.True(level.isHumanKilledContinue);
    }

    // T14
    [Fact]
    public void ClearingEveryBottleCompletesTheLevelWithStarsCashAndTheNextLevel()
    {
        LevelManager level = StartLevel();
        // Signing in lets the achievement report show up in Social.reportedAchievements at 381.
        Social.SignInForTest("Ann");
        Check_Achievements._Instance.Complete_1st_mission_ID = "first";
        level.DetailOkButton.onClick.Invoke();
        foreach (GameObject bottle in Bottles()) Shoot(bottle);
        EngineHost.Run(1f);
        Assert.True(Ui.LevelCompletePanel.activeSelf);
        Assert.Equal(new[] { "first" }, Social.reportedAchievements);
        // Once the level is complete the additive level scene is unloaded, leaving only the UI
        // scene.
        Assert.Equal(1, SceneManager.sceneCount);
        Transform summary = Ui.LevelCompletePanel.transform.GetChild(2);
        Assert.Equal("3", summary.GetChild(0).GetChild(1).GetComponent<Text>().text);
        Assert.Equal("3", summary.GetChild(0).GetChild(3).GetComponent<Text>().text);
        // Three shots of 0.3 seconds each, after the clock starts, come to under a second and a
        // half, which is shown as "0 min 1 sec".
        Assert.Equal("0 min 1 sec", summary.GetChild(0).GetChild(5).GetComponent<Text>().text);
        EngineHost.Run(0.7f);
        // The third star's object becomes active only 0.7 seconds after the panel opens.
        Assert.True(Ui.LevelCompletePanel.transform.GetChild(1).GetChild(2).gameObject.activeSelf);
        Assert.Equal(3, PlayerPrefHelper.getLevelStar(1, 1));
        Assert.Equal(2, PlayerPrefHelper.getLevelUnlocked(1));
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL));
        // The cash total is still 0 here; it counts up over the next two seconds of 60 fps frames
        // to 1400.
        Assert.Equal(0, PlayerPrefHelper.getGameMoney());
        EngineHost.Run(2f, 1f / 60);
        Assert.Equal(1400, PlayerPrefHelper.getGameMoney());
        Assert.Equal("1400", summary.GetChild(2).GetComponent<Text>().text);

        // The 2x reward counts up a second 1400, to 2800, and hides its button.
        Ui.Rewards_2x();
        EngineHost.Run(2f, 1f / 60);
        Assert.Equal(2800, PlayerPrefHelper.getGameMoney());
        Assert.Equal("2800", summary.GetChild(2).GetComponent<Text>().text);
        Assert.False(Ui.rewarded_2x_button.activeSelf);

        EngineHost.LoadNow("MainMenu");
        EngineHost.Frame();
        // Loading the main menu leaves the unlocked level count at 2.
        Assert.Equal(2, PlayerPrefHelper.getLevelUnlocked(1));
    }

    [Fact]
    public void CashFollowsLevelModeAndStarsAndAWorseReplayKeepsTheBetterStars()
    {
        LevelManager level = StartLevel();
        PlayerPrefHelper.setDoubleCash();
        // Mode and level are changed after the level has started, so the reward and the stars use
        // the prefs as they stand at completion time.
        PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_MODE, 2);
        PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_LEVEL, 5);
        PlayerPrefHelper.setLevelStar(2, 5, 3);
        GameObject[] bottles = Bottles();
        Shoot(bottles[0]);
        Miss();
        Shoot(bottles[1]);
        Shoot(bottles[2]);
        EngineHost.Run(4f, 1f / 60);
        // Worked through, the expression is 2 × (1000 + 1200), so 4400.
        Assert.Equal(2 * (1000 + 1000 * 4 * 15 * 2 / 100), PlayerPrefHelper.getGameMoney());
        // The stored 3 stars survive a replay that earns fewer, and the third star's object stays
        // inactive at 424.
        Assert.Equal(3, PlayerPrefHelper.getLevelStar(2, 5));
        Assert.False(Ui.LevelCompletePanel.transform.GetChild(1).GetChild(2).gameObject.activeSelf);
        // Completing level 5 of mode 2 unlocks level 6 of that mode.
        Assert.Equal(6, PlayerPrefHelper.getLevelUnlocked(2));
    }

    [Fact]
    public void LastLevelOfModeOneUnlocksNoLevelTwentyOneAndMovesOnToModeTwo()
    {
        LevelManager level = StartLevel();
        PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_LEVEL, 20);
        PlayerPrefHelper.setLevelUnLocked(1, 20);
        foreach (GameObject bottle in Bottles()) Shoot(bottle);
        EngineHost.Run(4f, 1f / 60);
        Assert.Equal("TRAINING COMPLETE", Ui.LevelCompleteText.text);
        Assert.False(Ui.LevelCompletNextButton.activeSelf);
        Assert.True(Ui.LevelCompleteNext_newMode.activeSelf);
        // On level 20 the unlocked count stays at 20, and the current prefs move on to mode 2,
        // level 1.
        Assert.Equal(20, PlayerPrefHelper.getLevelUnlocked(1));
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE));
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL));
        // The expression works out to 1400 + 2660, so 4060.
        Assert.Equal(1400 + 1400 * 19 * 10 / 100, PlayerPrefHelper.getGameMoney());
    }

    [Fact]
    public void EnoughStarsInModeOneUnlockTheBarEdition()
    {
        PlayerPrefHelper.setLevelUnLocked(1, 13);
        // Twelve three-star levels are stored before the level starts, so finishing it opens the
        // mode 2 unlock panel and sets mode 2 as unlocked.
        for (int i = 1; i <= 12; i++) PlayerPrefHelper.setLevelStar(1, i, 3);
        LevelManager level = StartLevel();
        foreach (GameObject bottle in Bottles()) Shoot(bottle);
        EngineHost.Run(1f);
        Assert.True(Ui.congoMode2UnlockPanel.activeSelf);
        Assert.True(PlayerPrefHelper.getModeUnlocked(2));
    }

    // T15
    [Fact]
    public void BulletsOverShowsItsPanelAndOneContinueGivesTheReviveBullets()
    {
        LevelManager level = StartLevel();
        // With one bullet left, a single miss empties the supply, and 2 seconds later the
        // bullets-over panel pauses the game.
        level.leftBullets = 1;
        Miss();
        EngineHost.Run(2f);
        Assert.True(Ui.bulletOverPanel.activeSelf);
        Assert.True(Ui.bulletOverContinueButton.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        Ui.countinue(1);
        // Right after continue the count is still 0; the revive bullets and the resumed time scale
        // only appear after the next frame.
        Assert.Equal(0, level.leftBullets);
        EngineHost.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(level.reviveBullet, level.leftBullets);
        Assert.False(Ui.bulletOverPanel.activeSelf);
        Assert.False(Ui.bulletOverContinueButton.activeSelf);

        for (int i = 0; i < 3; i++) Miss();
        EngineHost.Run(2f);
        Assert.True(Ui.bulletOverPanel.activeSelf);
        // A second bullets-over shows the panel without its continue button, so this continue can
        // be used once.
        Assert.False(Ui.bulletOverContinueButton.activeSelf);
    }

    [Fact]
    public void TimeOverContinueGivesTheReviveTimeOnce()
    {
        LevelManager level = StartLevel();
        level.DetailOkButton.onClick.Invoke();
        level.leftTime = 0.15f;
        // A quarter-second left runs out within 0.3 seconds of the clock running.
        EngineHost.Run(0.3f);
        Assert.True(Ui.TimeOutPanel.activeSelf);
        Assert.True(Ui.TimeOverContinueButton.activeSelf);
        Ui.countinue(2);
        EngineHost.Frame();
        // Continue with code 2 sets leftTime to reviveTime, to one decimal place.
        Assert.Equal(level.reviveTime, level.leftTime, 1);
        Assert.False(Ui.TimeOutPanel.activeSelf);
        EngineHost.Run(10.2f);
        Assert.True(Ui.TimeOutPanel.activeSelf);
        // When the revived time runs out the panel returns without its continue button.
        Assert.False(Ui.TimeOverContinueButton.activeSelf);
    }

    // T16
    [Fact]
    public void PauseAndRetryFromThePausePanelShowAnAdOnEverySecondRetry()
    {
        StartLevel();
        LevelUIManager ui = Ui;
        AudioSource music = ui.MusicAudio.GetComponent<AudioSource>();
        ui.pauseOrResume();
        Assert.True(ui.pausePanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // Pausing drops the music to 0.4 volume and the time scale to 0; ReTry puts both back to
        // 1.
        Assert.Equal(0.4f, music.volume);
        ui.ReTry();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, music.volume);
        EngineHost.Frame();
        // The first retry from the pause panel shows no ad.
        Assert.Equal(0, Find<ChatboostAds>().shown);
        Assert.Equal("Mode1Level1", SceneManager.GetSceneAt(1).name);
        // The retry reloads the level scene with all three bottles in it again.
        Assert.Equal(3, Bottles().Length);
        ui.ReTry();
        EngineHost.Frame();
        // The second retry shows the first ad.
        Assert.Equal(1, Find<ChatboostAds>().shown);
        ui.pausePanel.SetActive(false);
        ui.ReTry();
        ui.ReTry();
        // With the pause panel hidden, two more retries add no ad.
        Assert.Equal(1, Find<ChatboostAds>().shown);
    }

    [Fact]
    public void VibrationIconStartsOnAndItsSwitchStopsTheShotsVibrating()
    {
        StartLevel();
        Assert.Equal(Ui.VibrationSprirteOn, Ui.VibrationImage.sprite);
        Miss();
        // A shot vibrates by default; after VibrationOnOff the count stays at 1.
        Assert.Equal(1, Vibration.calls);
        Ui.VibrationOnOff();
        Miss();
        Assert.Equal(1, Vibration.calls);
    }

    [Fact]
    public void RetryOnPauseReloadsTheCurrentModesLevelAndResumes()
    {
        StartLevel();
        LevelUIManager ui = Ui;
        ui.pauseOrResume();
        ui.ReTryOnPause();
        EngineHost.Frame();
        Assert.False(ui.pausePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // The UI scene stays loaded and the level scene is loaded again beside it, making two
        // scenes.
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.Equal("Mode1Level1", SceneManager.GetSceneAt(1).name);
    }

    [Fact]
    public void LeavingTheLevelLoadsHomeLevelsTheNextLevelOrTheNextMode()
    {
        StartLevel();
        LevelUIManager ui = Ui;
        ui.SoundOnOff();
        ui.MusicOnOff();
        ui.VibrationOnOff();
        // Turning off sound, music and vibration stores 0 for all three prefs, so their sum is 0.
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefHelper.IS_SOUND_ON) + PlayerPrefs.GetInt(PlayerPrefHelper.IS_MUSIC_ON) + PlayerPrefs.GetInt(PlayerPrefHelper.IS_VIBRATION_ON));
        Assert.False(ui.MusicAudio.activeSelf);
        Assert.Equal(ui.VibrationSpriteOff, ui.VibrationImage.sprite);

        PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_LEVEL, 2);
        ui.LevelCompletePanel.SetActive(true);
        ui.Next();
        EngineHost.Frame();
        Assert.False(ui.LevelCompletePanel.activeSelf);
        // Next hides the complete panel and loads level 2 of the current mode, expected at scene
        // index 2.
        Assert.Equal("Mode1Level2", SceneManager.GetSceneAt(2).name);

        ui.Levels();
        // Levels records "Levels" as the main menu state before the main menu scene loads.
        Assert.Equal("Levels", GameManager._Instance.MainMenuState);
        EngineHost.Run(1.6f);
        Assert.Equal("MainMenu", SceneManager.GetSceneAt(0).name);

        EngineHost.LoadNow("Mode1");
        Ui.NextWithnewMode();
        // NextWithnewMode loads "Mode1" again, since CURRENT_MODE is still 1 here.
        EngineHost.Run(1.6f);
        Assert.Equal("Mode1", SceneManager.GetSceneAt(0).name);
        Time.timeScale = 0;
        Ui.Home();
        EngineHost.Frame();
        Assert.Equal("Home", SceneManager.GetSceneAt(0).name);
        // Home loads the "Home" scene and resets the time scale from 0 back to 1.
        Assert.Equal(1f, Time.timeScale);
    }

    // T17
    [Fact]
    public void FarLastBottleGoesToASlowBulletThatTheCameraFollows()
    {
        LevelManager level = StartLevel();
        ShootingMechanism shooting = Shooting;
        // A 5-unit slow-motion threshold and a bullet travel time of 100 make the last shot slow
        // enough for the later frames to observe it.
        shooting.minimumSlowMotionDistance = 5;
        shooting.bulletMovementTime = 100;
        GameObject[] bottles = Bottles();
        Shoot(bottles[0]);
        Shoot(bottles[1]);
        Assert.Equal(2, level.shotBottles);
        Player.LookAt(bottles[2].transform.GetChild(0).position);
        Fire();
        // Two short frames are needed before the slow-motion state is set up.
        EngineHost.Frame(0.05f);
        EngineHost.Frame(0.05f);
        // While the bullet flies, time runs at 0.2, the HUD canvas and player camera are off, and
        // the follow camera's rig is active.
        Assert.Equal(0.2f, Time.timeScale);
        Assert.False(shooting.canvasUI.activeSelf);
        Assert.False(shooting.PlayerCamera.enabled);
        GameObject rig = shooting.slowMotionCamera.transform.parent.parent.gameObject;
        Assert.True(rig.activeSelf);
        var follow = shooting.slowMotionCamera.GetComponentInParent<BulletFollowScript>();
        Assert.NotNull(follow.bullet);
        // The last bottle is not counted until the slow bullet reaches it.
        Assert.Equal(2, level.shotBottles);

        // The loop allows up to 300 frames of 0.05 seconds and stops as soon as the third bottle
        // counts.
        for (int i = 0; i < 300 && level.shotBottles < 3; i++) EngineHost.Frame(0.05f);
        Assert.Equal(3, level.shotBottles);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(bottles[2].GetComponent<ExplosionBottle>().particles.isPlaying);
        EngineHost.Run(1.1f);
        // After 1.1 seconds the player camera returns, the rig turns off and the complete panel
        // shows.
        Assert.True(shooting.PlayerCamera.enabled);
        Assert.False(rig.activeSelf);
        Assert.True(Ui.LevelCompletePanel.activeSelf);
    }

    [Fact]
    public void NearLastBottleBreaksAtOnceWithoutSlowMotion()
    {
        LevelManager level = StartLevel();
        // With a 9-unit threshold the last shot breaks at once, time stays at 1 and the player
        // camera stays on.
        Shooting.minimumSlowMotionDistance = 9;
        foreach (GameObject bottle in Bottles()) Shoot(bottle);
        Assert.Equal(3, level.shotBottles);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shooting.PlayerCamera.enabled);
    }

    // T18
    [Fact]
    public void MouseDragTurnsTheAimWithinItsRange()
    {
        StartLevel();
        Input.axes["Mouse X"] = 1;
        Input.mouseButtons[0] = true;
        EngineHost.Run(1f);
        // A held mouse with Mouse X at 1 for one second turns the player to 60°, and it stays
        // there once the input stops.
        Assert.Equal(60f, Player.eulerAngles.y, 0);
        Input.axes["Mouse X"] = 0;
        Input.mouseButtons[0] = false;
        EngineHost.Run(0.5f);
        Assert.Equal(60f, Player.eulerAngles.y, 1);

        Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(-100, 0) });
        EngineHost.Run(1f);
        Input.touches.Clear();
        EngineHost.Run(1f);
        // A left touch drag turns the player the other way, to 300°, which is the same limit 60°
        // on the other side of 0.
        Assert.Equal(300f, Player.eulerAngles.y, 1);

        Input.acceleration = new Vector3(-1, 0.5f, 0);
        EngineHost.Run(1.5f);
        Input.acceleration = Vector3.zero;
        EngineHost.Run(1f);
        Assert.Equal(60f, Player.eulerAngles.y, 1);
        // Tilting turns the player back to 60° of yaw and 30° of pitch.
        Assert.Equal(30f, Player.eulerAngles.x, 1);

        var upper = Add<SwipeRotation>("UpperAim");
        upper.targetPlayer = upper.transform;
        upper.transform.eulerAngles = new Vector3(0, 320, 0);
        // The yaw range runs from 300 through 0 to 60, so a start of 320 lies inside it.
        upper.minX = -30; upper.maxX = 30; upper.minY = 300; upper.maxY = 60;
        Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(10, 0) });
        EngineHost.Frame(0.1f);
        Input.touches.Clear();
        EngineHost.Run(1f);
        // One 0.1-second touch frame moves the aim from 320 to 330, and it stays there after the
        // touch ends.
        Assert.Equal(330f, upper.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void GunAimHoldsStillWhileAUiElementIsSelected()
    {
        var events = Add<EventSystem>("EventSystem");
        var aim = Add<SwipeRotationGun>("GunAim");
        aim.targetPlayer = aim.transform;
        aim.minX = -30; aim.maxX = 30; aim.minY = 300; aim.maxY = 60;
        events.SetSelectedGameObject(aim.gameObject);
        Input.axes["Mouse X"] = 1;
        Input.mouseButtons[0] = true;
        EngineHost.Run(1f);
        // While an EventSystem object is selected, the held mouse leaves the gun aim at 0.
        Assert.Equal(0f, aim.transform.eulerAngles.y);
        events.SetSelectedGameObject(null);
        EngineHost.Run(1f);
        Assert.Equal(60f, aim.transform.eulerAngles.y, 0);

        var upper = Add<SwipeRotationGun>("UpperAim");
        upper.targetPlayer = upper.transform;
        upper.transform.eulerAngles = new Vector3(0, 320, 0);
        upper.minX = -30; upper.maxX = 30; upper.minY = 300; upper.maxY = 60;
        Input.axes["Mouse X"] = 0.5f;
        EngineHost.Frame(0.1f);
        Input.mouseButtons[0] = false;
        EngineHost.Run(1f);
        // Half a Mouse X for one 0.1-second frame also moves the aim from 320 to 330.
        Assert.Equal(330f, upper.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void CameraControllerHearsTheMouseAndFacesItsTarget()
    {
        Add<InputManager>("Input");
        var camera = Add<CameraController>("Camera");
        camera.target = Obj("Target").transform;
        camera.target.position = new Vector3(5, 0, 5);
        float moved = 0;
        InputManager.MouseMoved += (x, y) => moved += x;
        EngineHost.Frame();
        Input.axes["Mouse X"] = 2;
        EngineHost.Frame();
        // The MouseMoved event passes on the Mouse X of 2.
        Assert.Equal(2f, moved);
        // From the origin, (5, 0, 5) lies at a heading of 45°; the expected 47° is two degrees
        // past it.
        Assert.Equal(47f, camera.transform.eulerAngles.y, 2);
        // The squared distance to the target stays at 25 + 25 = 50.
        Assert.Equal(50f, (camera.target.position - camera.transform.position).sqrMagnitude, 2);
    }

    // T19
    [Fact]
    public void BulletThroughModeFiresARealBulletAndItsHitsBreakBottles()
    {
        LevelManager level = StartLevel();
        // Turning raycast shooting off makes the gun fire a physical bullet.
        Shooting.isRayCastShoot = false;
        Player.LookAt(new Vector3(0, 1, 10));
        Fire();
        // The newest Rigidbody found is expected to be the bullet clone.
        var bullet = UnityEngine.Object.FindObjectsOfType<Rigidbody>()[^1];
        Assert.Equal("Bullet(Clone)", bullet.name);
        Assert.Equal(50f, bullet.velocity.z, 0);
        // Along x the bullet is only required to fall between 0.6 and 2.6.
        Assert.InRange(bullet.velocity.x, 0.6f, 2.6f);
        Assert.Equal(1, bullet.GetComponentInChildren<TrailRenderer>().clears);
        Assert.Equal(0, level.shotBottles);

        var hit = bullet.gameObject.AddComponent<Bullet>();
        hit.gun = Shooting.gun;
        GameObject wall = Obj("Wall", null, typeof(BoxCollider));
        wall.tag = "Static";
        hit.SendMessage("OnCollisionEnter", new Collision { collider = wall.GetComponent<Collider>(), contacts = new[] { new ContactPoint { point = new Vector3(1, 2, 3) } } });
        EngineHost.Frame(0.2f);
        // A hit on a "Static" wall destroys the bullet and places a "Hit" effect at the contact
        // point.
        Assert.True(bullet == null);
        Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Hit(Clone)").transform.position);

        Bottle glass = Bottles()[0].GetComponentInChildren<Bottle>();
        glass.explosionForce = 5;
        glass.SendMessage("OnCollisionEnter", new Collision { collider = wall.GetComponent<Collider>(), relativeVelocity = new Vector3(0, 0, 4) });
        // A relative speed of 4 is below the explosion force of 5 and breaks nothing.
        Assert.Equal(0, level.shotBottles);
        glass.SendMessage("OnCollisionEnter", new Collision { collider = wall.GetComponent<Collider>(), relativeVelocity = new Vector3(0, 0, 6) });
        glass.SendMessage("OnCollisionEnter", new Collision { collider = wall.GetComponent<Collider>(), relativeVelocity = new Vector3(0, 0, 6) });
        // The first speed-6 hit breaks the glass, and the second hit does not count it again.
        Assert.Equal(1, level.shotBottles);
        EngineHost.Run(1.1f);
        // 1.1 seconds after it breaks, the bottle is gone, leaving 2.
        Assert.Equal(2, Bottles().Length);
    }

    [Fact]
    public void ThrownBottlesAndShellsGetTheirPush()
    {
        var thrower = Add<BottleThrough>("Thrower");
        thrower.Bottle = Obj("Held", null, typeof(Rigidbody));
        thrower.rigiBody = thrower.Bottle.GetComponent<Rigidbody>();
        thrower.force = 4;
        var shell = Add<BulletShell>("Shell");
        shell._rigidBody = shell.gameObject.AddComponent<Rigidbody>();
        shell.speed = 60;
        EngineHost.Frame(0.1f);
        // The thrower gives its held body a velocity of 4 along z.
        Assert.Equal(new Vector3(0, 0, 4), thrower.rigiBody.velocity);
        // After one 0.1-second frame the shell's speed of 60 shows as 6 along y.
        Assert.Equal(new Vector3(0, 6, 0), shell._rigidBody.velocity);
        EngineHost.Run(2.1f);
        GameObject thrown = GameObject.Find("Held(Clone)");
        Assert.Null(thrown.transform.parent);
        // After 2.1 seconds a detached "Held(Clone)" exists, rigiBody now points to it, and it has
        // the same push.
        Assert.Equal(thrown.GetComponent<Rigidbody>(), thrower.rigiBody);
        Assert.Equal(new Vector3(0, 0, 4), thrower.rigiBody.velocity);
    }

    // T20
    [Fact]
    public void BystandersAnimateTheirTypeAndFallAsRagdolls()
    {
        Boys_Animation_play boy = Boy(null, out Rigidbody limb);
        boy.animationType = Boys_Animation_play.Animations.TwoBottleJuggling;
        var girl = Obj("Girl").AddComponent<Girl_Animation_play>();
        girl.childGameObject = Obj("GirlBody", girl.transform);
        Obj("Limb", girl.childGameObject.transform, typeof(Rigidbody), typeof(BoxCollider));
        girl.animationType = Girl_Animation_play.Animations.WalkWithTray;
        EngineHost.Wire(girl);
        EngineHost.Frame();
        // TwoBottleJuggling maps to the animator integer 6 and shows both extra bottles.
        Assert.Equal(6, boy._animator.GetInteger("AnimationType"));
        Assert.True(boy.Bottle2.activeSelf && boy.Bottle3.activeSelf);
        Assert.Contains(boy.SkinRenderer.material, boy.BarTenderSkin);
        Assert.True(limb.isKinematic);
        // Before a ragdoll starts, the limbs are kinematic trigger colliders.
        Assert.True(limb.GetComponent<Collider>().isTrigger);
        Assert.True(girl.Tray.activeSelf);
        Assert.False(girl.Glass.activeSelf);
        // WalkWithTray maps to 5, showing the tray and hiding the glass.
        Assert.Equal(5, girl._animator.GetInteger("AnimationType"));

        boy.EnableRagdoll();
        Assert.False(boy._animator.enabled);
        // EnableRagdoll turns the animator off and makes the limb colliders solid.
        Assert.False(limb.GetComponent<Collider>().isTrigger);
        EngineHost.Run(1.1f);
        Assert.False(boy.gameObject.activeSelf);
        boy.gameObject.SetActive(true);
        Assert.True(boy._animator.enabled);
        // After 1.1 seconds the boy is hidden, and making him active again restores the animator
        // and the kinematic limbs.
        Assert.True(limb.isKinematic);
    }

    [Fact]
    public void BartenderSwitchesAnimationAndRagdollFollowsTheKeyAndTheForce()
    {
        var bartender = Obj("Bartender", null, typeof(Rigidbody)).AddComponent<BarTander>();
        Obj("Arm", bartender.transform, typeof(Rigidbody), typeof(BoxCollider));
        EngineHost.Wire(bartender);
        bartender.Tray.SetActive(false);
        var cameraObject = Obj("MainCamera", null, typeof(Camera));
        cameraObject.tag = "MainCamera";
        var walker = Obj("Walker", null, typeof(CapsuleCollider), typeof(Rigidbody), typeof(Animator)).AddComponent<Ragdoll_Script>();
        Rigidbody leg = Obj("Leg", walker.transform, typeof(Rigidbody), typeof(BoxCollider)).GetComponent<Rigidbody>();
        walker.transform.position = new Vector3(1, 0, 2);
        EngineHost.Frame();
        Animator bartenderAnimator = bartender._animator;
        // With no animation chosen, the bartender starts in "2_Bottle_Juggling" with Bottle1
        // shown.
        Assert.Equal("2_Bottle_Juggling", bartenderAnimator.currentState);
        Assert.True(bartender.Bottle1.activeSelf);
        bartender.change = BarTander.Animations.WalkCycleWithTray;
        EngineHost.Frame();
        // Setting change only takes effect on the next frame.
        Assert.Equal("walk_Cycle_With_Tray", bartenderAnimator.currentState);
        Assert.True(bartender.Tray.activeSelf);
        bartender.EnableRagdoll();
        Assert.False(bartender.allPartsRigibody[1].isKinematic);

        Assert.Equal("Walking", walker.GetComponent<Animator>().currentState);
        Assert.True(leg.GetComponent<Collider>().isTrigger);
        Assert.False(leg.useGravity);
        // Pressing P turns off the walker's capsule and gives its limbs gravity.
        Input.pressed.Add(KeyCode.P);
        EngineHost.Frame();
        Assert.False(walker.GetComponent<CapsuleCollider>().enabled);
        Assert.True(leg.useGravity);
        walker.ApplyForce(leg, Vector3.forward);
        // ApplyForce on a forward unit vector gives the leg a velocity of 300 along z.
        Assert.Equal(new Vector3(0, 0, 300), leg.velocity);
        walker.transform.position = Vector3.zero;
        walker.ResetCharacter();
        // ResetCharacter returns the walker to the position it had at its first frame and restores
        // the walking, kinematic and trigger state.
        Assert.Equal(new Vector3(1, 0, 2), walker.transform.position);
        Assert.Equal("Walking", walker.GetComponent<Animator>().currentState);
        Assert.True(leg.GetComponent<Collider>().isTrigger);
        Assert.True(leg.isKinematic);
        Assert.True(walker.GetComponent<CapsuleCollider>().enabled);
        Assert.True(walker.GetComponent<Rigidbody>().isKinematic);
        Assert.False(walker.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void WalkerFollowsItsWaypointsAndLoops()
    {
        var walker = Add<HumanAI>("Walker");
        walker.wayPointsObject = Obj("Route").transform;
        walker.speed = 10;
        for (int i = 0; i < 3; i++) Obj("Point" + i, walker.wayPointsObject).transform.position = new Vector3(i * 2, 0, 0);
        EngineHost.Frame(0.1f);
        // With 1 unit per frame at speed 10, the first frame leaves the walker at point 0.
        Assert.Equal(new Vector3(0, 0, 0), walker.transform.position);
        EngineHost.Frame(0.1f);
        Assert.Equal(new Vector3(1, 0, 0), walker.transform.position);
        // The next step moves it to x = 1, now facing +x at 90°.
        Assert.Equal(90f, walker.transform.eulerAngles.y, 1);
        EngineHost.Run(0.4f);
        Assert.Equal(new Vector3(4, 0, 0), walker.transform.position);
        EngineHost.Run(0.2f);
        // After reaching x = 4, the walker turns back and is at x = 3 0.2 seconds later.
        Assert.Equal(new Vector3(3, 0, 0), walker.transform.position);
    }

    // T21
    [Fact]
    public void MoversSpinSlideAndBounceBetweenPoints()
    {
        var spinner = Add<Rotation>("Spinner");
        spinner.speed = new Vector3(0, 90, 0);
        var runner = Add<MoveToDirection>("Runner");
        runner.speed = 0.5f;
        var shuttle = Add<TransfromBetwenTwoPoint>("Shuttle");
        shuttle.onePoint = Vector3.zero;
        shuttle.twoPoint = new Vector3(0, 0, 2);
        shuttle.speed = 4;
        var bullet = Add<BulletRotted>("Bullet");
        bullet.ratationSpeed = 1;
        var fps = EngineHost.Wire(Add<Optimization>("Fps"));
        var spark = Add<AutoDestroy>("Spark");
        spark.time = 0.2f;
        // This runs two frames of 0.25 seconds, half a second in all.
        EngineHost.Run(0.5f, 0.25f);
        // 90° per second for half a second gives 45°.
        Assert.Equal(45f, spinner.transform.eulerAngles.y, 2);
        Assert.Equal(new Vector3(0, 0, 1), runner.transform.position);
        // Speed 4 for half a second covers the 2 units to twoPoint; one more frame brings it back
        // to z = 1.
        Assert.Equal(new Vector3(0, 0, 2), shuttle.transform.position);
        Assert.Equal(25f, bullet.transform.eulerAngles.z, 2);
        // One frame of 0.25 seconds is shown as 4 frames per second.
        Assert.Equal("4", fps.frameRate.text);
        // The spark has been destroyed, since its 0.2-second life is shorter than the run.
        Assert.True(spark == null);
        EngineHost.Frame(0.25f);
        Assert.Equal(new Vector3(0, 0, 1), shuttle.transform.position);
    }
}
