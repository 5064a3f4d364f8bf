/*
 * Switches between menu screens by activating canvases, playing camera or mode animations and
 * writing a backState string on BackButtonHelper. Start subscribes screen methods to
 * BackButtonHelper's events, so back navigation reuses them, and OnDestroy removes the same
 * subscriptions. Starting a level is two steps: Level saves the level number and shows the
 * extra-coin prompt, then extraCoin either loads the scene at once or first plays a rewarded ad
 * that grants 500 coins. The class also spends coins on gun upgrades and toggles the sound, music
 * and vibration settings kept in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    public GameObject CommanaCanvas;
    public Text HeaderText;
    public Animator CameraAnimator;
    public GameObject SoundAduio;
    public GameObject MusicAudio;

    [Header("WeaponSceneObjects")]
    public GameObject WeaponCanvas;
    public GameObject SkinCanvas;
    public GameObject GunSpownPoint;
    public GameObject GunView;
    public GameObject UpgradeButton;
    public GameObject upgradeAmountUi;

    [Header("UpgradeObjects")]
    public Text upgradeAmount;
    public Text UpgradeGunName;
    public Text capacityValue;
    public Image currentCapacityValueBar;
    public Image nextCapacityValueBar;
    public Text ReloadValue;
    public Image currentReloadValueBar;
    public Image nextReloadValueBar;
    public Text StabilityValue;
    public Image currentStabilityValueBar;
    public Image nextStabilityValueBar;

    [Header("ModeSelection")]
    public GameObject ModeLockedPanel;

    [Header("ShopeSceneObjects")]
    public GameObject ShopeCanvas;

    [Header("MainMenuSceneObjects")]
    public GameObject MainMenuCanvas;
    public GameObject ArenaObject;
    public GameObject MainMenuPlayUI;
    public GameObject MainMenuExitPrompt;
    public GameObject MainMenuInfoPrompt;
    public Animator MainMenuAnimator;
    public GameObject MainMenuSetting;

    public Image SoundImage;
    public Sprite SoundSpriteOn, SoundSpriteOff;
    public Image MusicImage;
    public Sprite MusicSpriteOn, MusicSpriteOff;
    public Image VibrationImage;
    public Sprite VibrationSpriteOn, VibrationSpriteOff;

    [Header("Game URL")]
    public string More_Game_URL;
    public string privacy_Policy_URL;

    [Header("Exit Ads")]
    public Image ExitImage;

    [Header("LevelSelectionSceneObjects")]
    public GameObject ModeSelectionCanvas;
    public GameObject LeveSelectionCanvas;
    public Animator modeAnimator;
    public GameObject extraCoinPrompt;

    [Header("Loding Object")]
    public GameObject LodingUI;
    public Image lodingImage;
    public Text lodingText;
    public GameObject tapToContinue;
    public Text levelnoTxt;

    private bool isTap;
    private AsyncOperation ao;
    public static bool isFromTraingGamePlay;
    private int _mode = PlayerPrefHelper.MODE_SHOOTER;

    public ChatboostAds chartboostObj;
    // Use this for initialization
    private void Awake()
    {
        // Closes GameManager's loading image, but only when an instance exists.
        if (GameManager._Instance != null)
        {
            GameManager._Instance.CloseLodingImage();
        }
        // Unlocks level 1 of the shooter mode and saves shooter as the current mode on each load.
        // Start then reads that mode back when it opens level selection.
        PlayerPrefHelper.setLevelUnLocked(PlayerPrefHelper.MODE_SHOOTER, 1);
        PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_MODE, PlayerPrefHelper.MODE_SHOOTER);
    }
    void Start()
    {
        isFromTraingGamePlay = false;
        // Replaces any inspector assignment with the first active ChatboostAds in the loaded
        // scenes. ShowChartboostAds relies on this reference.
        chartboostObj = FindObjectOfType<ChatboostAds>();
        PlayerPrefHelper.setModeUnlocked(PlayerPrefHelper.MODE_SHOOTER);

        addBackButtonEvents();
        // GameObject.Find only finds active objects, so this disables a leftover active object
        // with that name, if there is one.
        if (GameObject.Find("Camera LevelManager") != null)
        {
            GameObject.Find("Camera LevelManager").SetActive(false);
        }
        // MainMenuState is assigned Levels just before the test, so Start opens level selection
        // for the saved current mode.
        GameManager._Instance.MainMenuState = "Levels";
        if(GameManager._Instance.MainMenuState == "Levels")
        {
            OpneLevelSelection(PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE));
        }
        else
        {
            MainMenuAnimator.Play("StartAnimation");
        }
    }
    void addBackButtonEvents()
    {
        // Binds each back-navigation event to the screen method it reopens. RemoveBackButtonEvents
        // must list the same pairs so OnDestroy leaves no handler on a destroyed menu.
        BackButtonHelper._Instance.openWeaponsMenu += OpenWeaponShopReverse;
        BackButtonHelper._Instance.openMainMenuByWeaponMenu += OpenMainMenuReverse;
        BackButtonHelper._Instance.openMainMenuByStore += OpenMainMenuByStore;
        BackButtonHelper._Instance.openSkinMenu += OpenSkinShope;
        BackButtonHelper._Instance.openModeMenu += OpenModeSelection;
        BackButtonHelper._Instance.openLevelMenu += OpneLevelSelection;
    }
    void RemoveBackButtonEvents()
    {
        BackButtonHelper._Instance.openWeaponsMenu -= OpenWeaponShopReverse;
        BackButtonHelper._Instance.openMainMenuByWeaponMenu -= OpenMainMenuReverse;
        BackButtonHelper._Instance.openMainMenuByStore -= OpenMainMenuByStore;
        BackButtonHelper._Instance.openSkinMenu -= OpenSkinShope;
        BackButtonHelper._Instance.openModeMenu -= OpenModeSelection;
        BackButtonHelper._Instance.openLevelMenu -= OpneLevelSelection;
    }
    // Update is called once per frame
    void Update()
    {
    }
    #region Menu Buttons Methods

    public void Progress()
    {
    }
    public void Shop()
    {
    }
    public void Options()
    {
    }
    public void OpenWeaponShop()
    {
        BackButtonHelper._Instance.backState = "MAINMENU_BY_WEPONMENU";
        HeaderText.text = "WEAPON SHOP";
        CommanaCanvas.SetActive(true);
        ArenaObject.SetActive(false);
        LeveSelectionCanvas.SetActive(false);
        CameraAnimator.Play("MenuToWeponSelection");
    }
    /// <summary>
    /// The reverse mode animation starts at once, and the canvases switch only after the
    /// coroutine's 0.6 second wait.
    /// </summary>
    public void OpenWeaponShopReverse()
    {
        HeaderText.text = "WEAPON SHOP";
        StartCoroutine(OpenWeaponShopReverseIE());
        modeAnimator.Play("ModeReverse");
    }
    public IEnumerator OpenWeaponShopReverseIE()
    {
        yield return new WaitForSeconds(0.6f);
        BackButtonHelper._Instance.backState = "MAINMENU_BY_WEPONMENU";
        CommanaCanvas.SetActive(true);
        ArenaObject.SetActive(false);
        LeveSelectionCanvas.SetActive(false);
    }

    /// <summary>
    /// Stores the mode even when it is locked, so the parameterless overload reopens that mode
    /// later. Level selection opens only for an unlocked mode; a locked mode leaves the screen
    /// unchanged.
    /// </summary>
    public void OpneLevelSelection(int mode)
    {
        _mode = mode;
        if(PlayerPrefHelper.getModeUnlocked(mode))
        {
            HeaderText.text = "LEVEL SELECTION";
            BackButtonHelper._Instance.backState = "MODEMENU";
            Debug.Log("inside Level Select");
            PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_MODE, mode);
            ArenaObject.SetActive(false);
            LeveSelectionCanvas.SetActive(true);
            CommanaCanvas.SetActive(true);
        }
        else
        {
            Debug.Log("inside Locked Level::"+PlayerPrefHelper.getModeUnlocked(mode));
        }
    }
    /// <summary>
    /// Parameterless version, bound to the back-button event. It reopens level selection for the
    /// last mode given to the overload above, or the shooter default.
    /// </summary>
    public void OpneLevelSelection()
    {
        if (PlayerPrefHelper.getModeUnlocked(_mode))
        {
            HeaderText.text = "LEVEL SELECTION";
            BackButtonHelper._Instance.backState = "MODEMENU";
            PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_MODE, _mode);
            ArenaObject.SetActive(false);
            LeveSelectionCanvas.SetActive(true);
            CommanaCanvas.SetActive(true);
        }
        else
        {

        }
    }
    public void OpenSkinShope()
    {
        HeaderText.text = "GUN CUSTOMIZE";
        BackButtonHelper._Instance.backState = "WEPONMENU";
        WeaponCanvas.SetActive(false);
        SkinCanvas.SetActive(true);
        MainMenuCanvas.SetActive(false);
        ArenaObject.SetActive(false);
        ModeSelectionCanvas.SetActive(false);
    }
    public void OpenModeSelection()
    {
        HeaderText.text = "MODE SELECTION";
        BackButtonHelper._Instance.backState = "WEPONMENU";
        ArenaObject.SetActive(false);
        LeveSelectionCanvas.SetActive(false);
        modeAnimator.Play("Mode");
    }
    /// <summary>
    /// Needs one active GunSelection. The price is UpgradesMoney at the gun's saved upgrade index.
    /// On success the index advances by one and the enhancement counter rises by one. For example,
    /// index 0 with UpgradesMoney[0] 300 and 1000 coins leaves 700 coins and index 1. UpgradesMoney
    /// must be longer than the saved index.
    /// </summary>
    public void GunUpgrade()
    {
        GunSelection gunSelection = FindObjectOfType<GunSelection>();
        Gun gun = gunSelection.allGuns[gunSelection.currentGunSelection];
        int index = PlayerPrefHelper.getGunUpgradeIndex(gun.GunName);
        if (gun.UpgradesMoney[index] <= PlayerPrefHelper.getGameMoney())
        {
            PlayerPrefHelper.setGameMoney(PlayerPrefHelper.getGameMoney() - gun.UpgradesMoney[index]);
            PlayerPrefHelper.setGunUpgradeIndex(gun.GunName, index + 1);
            PlayerPrefs.SetInt(PlayerPrefHelper.Professional_Skills_enhancement_counter, PlayerPrefs.GetInt(PlayerPrefHelper.Professional_Skills_enhancement_counter) + 1);
            gunSelection._upgradeSystem.gunChange();
        }
        else
        {
            gunSelection.NotEnoughMoney_Prompt.SetActive(true);
        }
    }
    public void OpenMainMenu()
    {
        ArenaObject.SetActive(true);
        CommanaCanvas.SetActive(false);
        ModeSelectionCanvas.SetActive(false);
    }
    public void OpenMainMenuReverse()
    {
        // The camera's reverse animation starts immediately, and the canvases swap after 0.7
        // seconds.
        StartCoroutine(OpenMainMenuReverseIE());
        CameraAnimator.Play("MenuToWeponSelectionReverse");
    }
    public IEnumerator OpenMainMenuReverseIE()
    {
        yield return new WaitForSeconds(0.7f);
        MainMenuCanvas.SetActive(true);
        ArenaObject.SetActive(true);
        CommanaCanvas.SetActive(false);
        ModeSelectionCanvas.SetActive(false);
    }
    public void OpenMainMenuByStore()
    {
        MainMenuCanvas.SetActive(true);
        ArenaObject.SetActive(true);
        CommanaCanvas.SetActive(false);
        ModeSelectionCanvas.SetActive(false);
    }
    public void Acievements()
    {
        Check_Achievements._Instance.ShowAchievements();
    }
    /// <summary>
    /// Each prompt toggle hides the play UI while the prompt is shown and restores it when the
    /// prompt closes.
    /// </summary>
    public void SettingOn(bool value)
    {
        MainMenuSetting.SetActive(value);
        MainMenuPlayUI.SetActive(!value);
    }
    public void InfoOn(bool value)
    {
        MainMenuInfoPrompt.SetActive(value);
        MainMenuPlayUI.SetActive(!value);
    }
    public void ExitOn(bool value)
    {
        MainMenuExitPrompt.SetActive(value);
        MainMenuPlayUI.SetActive(!value);
        if (value)
        {

        }
    }
    public void exitAdClick()
    {
    }
    public void Exit()
    { Application.Quit(); }
    public void StoreOn()
    {
        HeaderText.text = "STORE";
        BackButtonHelper._Instance.backState = "MAINMENU_BY_STORE";
        ArenaObject.SetActive(true);
        LeveSelectionCanvas.SetActive(false);
        CommanaCanvas.SetActive(true);
    }
    public void MoreGames()
    {
        Application.OpenURL(More_Game_URL);
    }
    public void PrivacyPolicy()
    {
        Application.OpenURL(privacy_Policy_URL);
    }

    public void ShowChartboostAds()
    {
        // A missing RemoveAds key reads as 0, so ads show until a value of 1 or more is saved.
        if (PlayerPrefs.GetInt("RemoveAds") < 1)
        {
            chartboostObj.showAds();
        }
    }
    public void Back()
    {
        Debug.Log("back clicked");
        BackButtonHelper._Instance.BackButtonPressd();
    }
    public void BacktoCrimeMode()
    {
        // The flag is static, so it keeps its value across the Home scene load. This class's Start
        // sets it back to false.
        isFromTraingGamePlay = true;
        GameManager._Instance.LoadLevel("Home");
    }
    #endregion
    public void OpenLevelPrompt()
    {
    }
    public void extraCoin(bool isYes)
    {
        extraCoinPrompt.SetActive(false);
        int level = PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL);
        if (isYes)
        {
            // The handler detaches itself in ShowExtraAdCallBack. One left by an ad that never
            // finished is removed first, so a later ad pays and loads once.
            AdManager._Instance.AdShown -= ShowExtraAdCallBack;
            AdManager._Instance.AdShown += ShowExtraAdCallBack;
            AdManager._Instance.ShowRewardedAd();
        }
        else
        {
            // Mode 0 removes scene 1 and adds the level scene by mode and level, such as
            // Mode0Level3. Any other mode loads a single scene named only by the mode, such as
            // Mode2.
            if (PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE) == 0)
            {
                GameManager._Instance.removeScene(1);
                GameManager._Instance.LoadLevel("Mode" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE) + "Level" + level, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            }
            else
            {
                GameManager._Instance.LoadLevel("Mode" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE));
            }
        }
    }

    public void ShowExtraAdCallBack()
    {
        // Detaches first so one rewarded ad pays once. It then adds 500 coins and loads the same
        // scene the decline path of extraCoin loads.
        AdManager._Instance.AdShown -= ShowExtraAdCallBack;
        PlayerPrefHelper.setGameMoney(PlayerPrefHelper.getGameMoney() + 500);
        int level = PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL);
        if (PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE) == 0)
        {
            GameManager._Instance.removeScene(1);
            GameManager._Instance.LoadLevel("Mode" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE) + "Level" + level, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
        else
                GameManager._Instance.LoadLevel("Mode" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE));
    }
    public void Level(int LevelNo)
    {
        // Saves the chosen level only. Loading waits for the player's answer in extraCoin.
        PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_LEVEL, LevelNo);        
        extraCoinPrompt.SetActive(true);
    }

    public void SoundOnOff()
    {
        // The setting counts as on (1) when nothing is saved, so the first press turns it off.
        // Music and vibration follow the same rule.
        if (PlayerPrefs.GetInt(PlayerPrefHelper.IS_SOUND_ON, 1) == 0)
        {
            SoundAduio.SetActive(true);
            SoundImage.sprite = SoundSpriteOn;
            PlayerPrefs.SetInt(PlayerPrefHelper.IS_SOUND_ON, 1);
        }
        else
        {
            SoundAduio.SetActive(false);
            SoundImage.sprite = SoundSpriteOff;
            PlayerPrefs.SetInt(PlayerPrefHelper.IS_SOUND_ON, 0);
        }
    }
    public void MusicOnOff()
    {
        if (PlayerPrefs.GetInt(PlayerPrefHelper.IS_MUSIC_ON, 1) == 0)
        {
            MusicAudio.SetActive(true);
            MusicImage.sprite = MusicSpriteOn;
            PlayerPrefs.SetInt(PlayerPrefHelper.IS_MUSIC_ON, 1);

        }
        else
        {
            MusicAudio.SetActive(false);
            MusicImage.sprite = MusicSpriteOff;
            PlayerPrefs.SetInt(PlayerPrefHelper.IS_MUSIC_ON, 0);
        }
    }
    public void VibrationOnOff()
    {
        if (PlayerPrefs.GetInt(PlayerPrefHelper.IS_VIBRATION_ON, 1) == 0)
        {
            VibrationImage.sprite = VibrationSpriteOn;
            PlayerPrefs.SetInt(PlayerPrefHelper.IS_VIBRATION_ON, 1);
        }
        else
        {
            VibrationImage.sprite = VibrationSpriteOff;
            PlayerPrefs.SetInt(PlayerPrefHelper.IS_VIBRATION_ON, 0);
        }
    }

    /// <summary>
    /// Loads the current mode's scene with activation held back. While activation is held, Unity
    /// stops reporting progress at 0.9, so that value is treated as fully loaded.
    /// </summary>
    private IEnumerator LoadLevel()
    {
        yield return new WaitForSeconds(1f);
        ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Mode" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE));
        ao.allowSceneActivation = false;
        while (!ao.isDone)
        {
            Debug.Log(ao.progress);
            if (ao.progress == 0.9f)
            {
                ao.allowSceneActivation = true;
                tapToContinue.SetActive(true);
                if (isTap || Input.GetKey(KeyCode.Space))
                {
                    ao.allowSceneActivation = true;
                }
                lodingText.text = "100%";
                lodingImage.fillAmount = 1;
            }
            else
            {
                // Shows whole percent; a progress of 0.45 reads 45%.
                lodingText.text = string.Empty + (int)(ao.progress * 100) + "%";
                lodingImage.fillAmount = ao.progress * 10;
            }
            yield return null;
        }
    }
    public void tpToContinue()
    {
        // Sets the flag that the loading coroutine checks each frame.
        isTap = true;
    }
    private void OnDestroy()
    {
        RemoveBackButtonEvents();
    }
}
