/*
 * Runs the in-level UI around a level scene loaded additively next to it. Start loads the saved
 * mode and level and applies the stored sound, music and vibration settings, and LevelComplete or
 * one of the failure methods shows the matching panel. LevelComplete also unloads the level scene
 * and starts a cash count-up, which Update animates frame by frame and then adds to the saved
 * money. The continue and double-cash buttons subscribe callbacks to the ad manager's AdShown
 * event, and each callback unsubscribes itself. Pausing, failures and retries share Time.timeScale
 * and the music volume, which drops to 0.4 while the game is stopped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;


public class LevelUIManager : MonoBehaviour
{
	public bool isEditorMode = true;
	public GameObject pausePanel;

	[Header("Level Complet Panel")]
    public GameObject LevelCompletePanel;
    public Text LevelCompleteText;
    public GameObject LevelCompletNextButton;
    public GameObject LevelCompleteNext_newMode;
    public GameObject rewarded_2x_button;
    public GameObject bulletOverPanel;
    public GameObject bulletOverContinueButton;
    public GameObject TimeOutPanel;
    public GameObject TimeOverContinueButton;
    public GameObject HumanKilledPanel;
    public GameObject HumanKilledContinueButton;
    public Text GameOverLevelNoText;
    /// <summary>
    /// Turned on by LevelComplete and by each of the three failure methods.
    /// </summary>
    public GameObject camera; 
    public Animator canvasAnimator;
    public GameObject congoMode2UnlockPanel;

    [Header("Music Objects")]
    public GameObject SoundAduio;
    public GameObject MusicAudio;
    public AudioSource _audioSource;
    public AudioClip moneyAudioClip;
    public Image SoundImage;
    public Image MusicImage;
    public Image VibrationImage;

    public Sprite SoundSpriteOn;
    public Sprite SoundSpriteOff;
    public Sprite MusicSpriteOn;
    public Sprite MusicSpriteOff;
    public Sprite VibrationSprirteOn;
    public Sprite VibrationSpriteOff;

    /// <summary>
    /// Taken from MusicAudio in Start. Its volume falls to 0.4 when the game pauses or a failure
    /// panel opens, and it returns to 1 on resume, retry, Home, Levels or a continue.
    /// </summary>
    private AudioSource musicAudioSource ;
    /// <summary>
    /// Only pauseOrResume toggles this flag; ReTry, Home and Levels clear it. ReTryOnPause needs it
    /// to be true so that its call to pauseOrResume resumes the game rather than pausing it.
    /// </summary>
    private bool isPause =false;
    private LevelManager _levelManager;
    //cash variables
    private bool isCashEarned = false;
    private bool isMoneyAudioPlay = false;
    /// <summary>
    /// The amount the count-up advances each frame: one hundredth of the amount left, in integer
    /// division, so a count from 0 to 250 moves in steps of 2.
    /// </summary>
    private int IncrementRatio;
    private int cashEarnedAmount;
    /// <summary>
    /// The value the count-up is currently showing; it resets to 0 when a count finishes.
    /// </summary>
    private int startingCashEarnedAmount=0;
    public ChatboostAds chartboostObj;
	public InterstitialAdMissionTraining interstitialAdsObj;
    /// <summary>
    /// Set from the button argument: 1 means bullets ran out, 2 time ran out, and 3 a human was
    /// killed. callBackAdShown reads it.
    /// </summary>
    private int continueButtonType = 0;
    /// <summary>
    /// Marks a count-up started by the double-cash reward, so that when it finishes only half of
    /// the doubled amount is credited.
    /// </summary>
    private bool isRewardedAd = false;
    /// <summary>
    /// Static, so the count survives scene reloads. ReTry and ShowAdson2ndRetry use it to show an
    /// ad on every second counted retry.
    /// </summary>
    public static int counter1 = 0;
    /// <summary>
    /// Rises once for each LevelComplete on this instance; the achievement unlocks when it reaches
    /// exactly 5.
    /// </summary>
    int achivementShooterFullStreakCounter = 0;
    /// <summary>
    /// The shooter-mode star total must be greater than this value, not equal to it, to unlock the
    /// bar edition mode.
    /// </summary>
    [Header("minStarNeedToUnlockMode2")]
    public int minStar = 35;







    // Use this for initialization
    void Awake()
    {
		
        if(!isEditorMode)
        {
        }
        
    }
    void Start()
    {

      chartboostObj =  FindObjectOfType<ChatboostAds>();
	 	interstitialAdsObj = FindObjectOfType<InterstitialAdMissionTraining>();

        // Loads the level next to this UI scene, using the name Mode{mode}Level{level}; for
        // example, mode 1 level 3 gives Mode1Level3.
        GameManager._Instance.LoadLevel("Mode" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE) + "Level" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL), LoadSceneMode.Additive);

        musicAudioSource = MusicAudio.GetComponent<AudioSource>();
        GameOverLevelNoText.text = PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL) + string.Empty;
      
        _levelManager = GameObject.FindObjectOfType<LevelManager>();

        

        // An unsaved preference reads as 1, so on a first run sound, music and vibration all start
        // on.
        if (PlayerPrefs.GetInt(PlayerPrefHelper.IS_SOUND_ON, 1) == 0)
        {
            SoundAduio.SetActive(false);
            SoundImage.sprite = SoundSpriteOff;
        }
        else
        {
            SoundAduio.SetActive(true);
            SoundImage.sprite = SoundSpriteOn;
        }
        if (PlayerPrefs.GetInt(PlayerPrefHelper.IS_MUSIC_ON, 1) == 0)
        {
            MusicAudio.SetActive(false);
            MusicImage.sprite = MusicSpriteOff;
        }
        else
        {
            MusicAudio.SetActive(true);
            MusicImage.sprite = MusicSpriteOn;
        }
        // Vibration only changes the icon here; no object is switched on or off.
        if (PlayerPrefs.GetInt(PlayerPrefHelper.IS_VIBRATION_ON, 1) == 0)
        {
            VibrationImage.sprite = VibrationSpriteOff;
        }
        else 
            VibrationImage.sprite = VibrationSprirteOn;
               
    }
    void Update()
    {
        // Each frame shows the current value and adds one step, and plays the money clip once per
        // count. When the value passes the target, the count stops and the money is credited.
        if (isCashEarned)
        {
            if (startingCashEarnedAmount <= cashEarnedAmount)
            {
                LevelCompletePanel.transform.GetChild(2).GetChild(2).GetComponent<Text>().text = startingCashEarnedAmount + string.Empty;
                startingCashEarnedAmount = startingCashEarnedAmount + IncrementRatio;
                canvasAnimator.SetBool("isCash", true);
                if (!isMoneyAudioPlay)
                {
                    _audioSource.PlayOneShot(moneyAudioClip);
                    isMoneyAudioPlay = true;
                }

            }
            else
            {
                isCashEarned = false;
                isMoneyAudioPlay = false;
                // The reward callback already doubled cashEarnedAmount, so halving it adds the
                // original amount; for example, 300 doubled to 600 credits 300 here.
                if (isRewardedAd)
                {
                    Debug.Log("+++++++++++" + (cashEarnedAmount / 2)+ " , pref value"+ PlayerPrefHelper.getGameMoney() );

                    PlayerPrefHelper.setGameMoney(PlayerPrefHelper.getGameMoney() + (cashEarnedAmount / 2));
                    isRewardedAd = false;
                }
                else
                {
                   
					Debug.Log("---------" + cashEarnedAmount + " , pref value" + PlayerPrefHelper.getGameMoney());

					PlayerPrefHelper.setGameMoney(PlayerPrefHelper.getGameMoney() + cashEarnedAmount);

				}
				// Writes the exact total, because the integer steps can stop short of it; for
				// example, 255 counted in steps of 2 last shows 254.
				LevelCompletePanel.transform.GetChild(2).GetChild(2).GetComponent<Text>().text = cashEarnedAmount + string.Empty;
                canvasAnimator.SetBool("isCash", false);
                // Reset so the next count, such as the double-cash one, starts from 0.
                startingCashEarnedAmount = 0;
            }

        }
    }
    public void ShowFacebookAds()
    {
        // An unset RemoveAds key reads as 0, so ads show until the key is 1 or more. The same
        // check guards each ad method.
        if(PlayerPrefs.GetInt("RemoveAds")< 1)
            interstitialAdsObj.ShowInterstitial();


    }
    public void ShowAdmobAds()
    {
        if (PlayerPrefs.GetInt("RemoveAds") < 1)
            adMobManager.myAdmobInstance.ShowInterAdLevelCompletion();


    }
    
    public void Next()
    {
        SceneManager.LoadScene("Mode" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE) + "Level" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL), LoadSceneMode.Additive);
        LevelCompletePanel.SetActive(false);
    }
    /// <summary>
    /// Loads the scene named by the saved mode alone, for example Mode2, with no level number.
    /// </summary>
    public void NextWithnewMode()
    {
        GameManager._Instance.LoadLevel("Mode"+ PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE));
    }

    public void ReTry()
    {
        Time.timeScale = 1;
        musicAudioSource.volume = 1f;
        // A retry counts toward the ad only while the pause panel is open. On the second counted
        // retry the ad is shown and the counter resets.
        if (pausePanel.activeSelf)
        {
            counter1++;
            
        }
        if (counter1 >= 2) {

            ShowChartboostAds();
            counter1 = 0;
        }
        
        this.isPause = false;
        // Takes the level to be the scene at index 1, after this UI scene, and unloads it before
        // loading a fresh copy additively.
        SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(1));

        SceneManager.LoadScene("Mode" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE) + "Level" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL), LoadSceneMode.Additive);
        bulletOverPanel.SetActive(false);
        HumanKilledPanel.SetActive(false);
        TimeOutPanel.SetActive(false);
    }
    public void ShowChartboostAds()
    {
        // counter1 resets only when the ad is actually shown; with RemoveAds set, it keeps
        // counting.
        if (PlayerPrefs.GetInt("RemoveAds") < 1)
        {
            this.chartboostObj.showAds();
            counter1 = 0;
        }
    }
    public void Home()
    {
        // Sets timeScale back to 1 first, because a pause or failure panel leaves it at 0. Loading
        // Home without the additive mode replaces every open scene.
        Time.timeScale = 1;
        musicAudioSource.volume = 1f;
        GameManager._Instance.MainMenuState = "MainMenu";
        SceneManager.LoadScene("Home");
        this.isPause = false;

    }
    public void PauseToHome()
    {
        Home();
    }
    public void Levels()
    {
        Time.timeScale = 1;
        musicAudioSource.volume = 1f;
        GameManager._Instance.MainMenuState = "Levels";
        GameManager._Instance.LoadLevel("MainMenu");
        this.isPause = false;

    }
  

    public void countinue(int countinue_case)
    {
        // Stores which failure to resume, requests the rewarded ad, and then subscribes the
        // callback, which removes itself after it runs.
        continueButtonType = countinue_case;
        AdManager._Instance.ShowRewardedAd();
        AdManager._Instance.AdShown += callBackAdShown;
    }
    public void Rewards_2x()
    {
        // Subscribes before requesting the ad, the reverse of the order in countinue.
        AdManager._Instance.AdShown += callBackRewards_2x;
        AdManager._Instance.ShowRewardedAd();
    }
    void callBackRewards_2x()
    {
        rewarded_2x_button.SetActive(false);
        isCashEarned = true;
        isRewardedAd = true;
        cashEarnedAmount = 2 * cashEarnedAmount;
        // Counts toward the doubled total from the value now on screen. If the first count has
        // finished, that value is 0, so 600 moves in steps of 6.
        IncrementRatio = (cashEarnedAmount - startingCashEarnedAmount) / 100;
        AdManager._Instance.AdShown -= callBackRewards_2x;
        Debug.Log("Cash earnde"+ cashEarnedAmount);
       
    }
    /// <summary>
    /// Unlocks the survivor achievement, restores time and music, hides the failure panel and
    /// continue button that match continueButtonType, and asks the LevelManager to resume from that
    /// failure. Any other type value only unsubscribes.
    /// </summary>
    void callBackAdShown()
    {
        Check_Achievements._Instance.UnlockAchievements(Check_Achievements._Instance.Survivor, Check_Achievements._Instance.Survivor_ID);
        LevelManager _lcm = GameObject.FindObjectOfType<LevelManager>();
        Time.timeScale = 1 ;
        musicAudioSource.volume = 1f;
        Debug.Log("Call back Ad"+ continueButtonType);
        switch (continueButtonType) {
            case 1:
                bulletOverContinueButton.SetActive(false);
                bulletOverPanel.SetActive(false);
                 _lcm.continueWithBulletOver();
                break;
            case 2:
                TimeOverContinueButton.SetActive(false);
                TimeOutPanel.SetActive(false);
                _lcm.continueWithTimeOver();
                break;
            case 3:
                HumanKilledContinueButton.SetActive(false);
                HumanKilledPanel.SetActive(false);
                _lcm.ContinueWithHumanKilled();
                break;

        }
        // Unsubscribing here keeps a later ad from running this continue again.
        AdManager._Instance.AdShown -= callBackAdShown;
    }

    public void PauseToLevels()
    {
        Levels();
    }

    /// <summary>
    /// Freezes game time with timeScale 0 and dims the music to 0.4; a second call undoes both, and
    /// isPause records which state is active.
    /// </summary>
    public void pauseOrResume()
    {
        if (!isPause)
        {
            pausePanel.SetActive(true);
            Time.timeScale = 0;
            musicAudioSource.volume = .4f;
        }

        else
        {
            pausePanel.SetActive(false);
            Time.timeScale = 1;
            musicAudioSource.volume = 1f;
        }

        isPause = !isPause;

    }
    /// <summary>
    /// Shares counter1 with ReTry but does not reset it itself; ShowChartboostAds resets it when
    /// the ad is shown.
    /// </summary>
    public void ShowAdson2ndRetry()
    {

        counter1++;
        if (counter1 >= 2)
        {
            
            ShowChartboostAds();
        }
    }
    public void ReTryOnPause()
    {       
       
        SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(1));

        SceneManager.LoadScene("Mode" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE) + "Level" + PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL), LoadSceneMode.Additive);
        LevelCompletePanel.SetActive(false);
        // Reloads the level the same way ReTry does, then closes the pause panel and restores
        // time, provided isPause is still true.
        pauseOrResume();


    }
    
    public void SoundOnOff()
    {
        // Each toggle reads the saved flag (default 1), flips the audio object and the icon, and
        // saves the opposite value.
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
            Debug.Log("Music off");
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
            Debug.Log("Vibratin off");
            
            VibrationImage.sprite = VibrationSprirteOn;
            PlayerPrefs.SetInt(PlayerPrefHelper.IS_VIBRATION_ON, 1);
        }
        else
        {
            
            VibrationImage.sprite = VibrationSpriteOff;
            PlayerPrefs.SetInt(PlayerPrefHelper.IS_VIBRATION_ON, 0);
        }
    }
    
    public void LevelComplete(int shootBottles , int useBullet , float useTime, int cashEarned , int stars)
    {
        achivementShooterFullStreakCounter++;
        if(achivementShooterFullStreakCounter == 5)
        {
            Check_Achievements._Instance.UnlockAchievements(Check_Achievements._Instance.Shooter_in_full_streak, Check_Achievements._Instance.Shooter_in_full_streak_ID);

        }
        // With the double-cash preference set, the reward doubles before the count-up, so 150
        // becomes 300.
        if(PlayerPrefHelper.isDoubleCash())
        {
            cashEarned = 2 * cashEarned;
        }
        int currentLevel = PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL, 0);
        int currentMode = PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE, 0);

        // Level 20 ends the mode: the Next button is hidden, and in shooter mode the saved
        // progress moves to level 1 of the bar edition.
        if (currentLevel == 20)
        {
            LevelCompleteText.text = "TRAINING COMPLETE";
            LevelCompletNextButton.SetActive(false) ;
        
            if (currentMode==PlayerPrefHelper.MODE_SHOOTER) {
                PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_LEVEL, 1);
                PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_MODE, PlayerPrefHelper.MODE_BAR_EDITION);
                LevelCompleteNext_newMode.SetActive(true);

            }
            
        }
        // Adds up the stars of shooter levels for i from 1 while i is less than getLevelUnlocked.
        // For example, a value of 13 sums levels 1 to 12, and with the default minStar of 35 the
        // unlock needs 36 stars or more.
        if (!PlayerPrefHelper.getModeUnlocked(PlayerPrefHelper.MODE_BAR_EDITION))
        {
            int starCounter = 0 ;
            for(int i=1;  i< PlayerPrefHelper.getLevelUnlocked(PlayerPrefHelper.MODE_SHOOTER); i++)
            {
                starCounter += PlayerPrefHelper.getLevelStar(PlayerPrefHelper.MODE_SHOOTER, i);
            }
            if(starCounter > minStar)
            {
                congoMode2UnlockPanel.SetActive(true);
                PlayerPrefHelper.setModeUnlocked(PlayerPrefHelper.MODE_BAR_EDITION);
            }
        }

        camera.SetActive(true);
        
        LevelCompletePanel.SetActive(true);
        rewarded_2x_button.SetActive(true);

        Debug.Log("Animation Play");
        canvasAnimator.Play("LevelComplete");
        // Unloads the level scene at index 1, while the completion panel stays in this scene.
        SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(1));
        // The child indices follow the panel's layout: children 2/0/1, 3 and 5 are the stat
        // labels, and child 2/2 is the cash label that Update writes.
        LevelCompletePanel.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<Text>().text = shootBottles + string.Empty;
        LevelCompletePanel.transform.GetChild(2).GetChild(0).GetChild(3).GetComponent<Text>().text = useBullet + string.Empty;
        // Splits seconds into minutes and remaining seconds, so 135.7 is shown as 2 min 15 sec.
        LevelCompletePanel.transform.GetChild(2).GetChild(0).GetChild(5).GetComponent<Text>().text = (int)useTime / 60 + " min " + (int)useTime % 60 + " sec";
       
        isCashEarned = true;
        cashEarnedAmount = cashEarned;
        IncrementRatio = (cashEarnedAmount - startingCashEarnedAmount) / 100;
        Transform starsParent =  LevelCompletePanel.transform.GetChild(1);
        // All three stars are hidden first, then shown 0.3 s apart; a stars value outside 1 to 3
        // leaves them all hidden.
        starsParent.GetChild(0).gameObject.SetActive(false);
        starsParent.GetChild(1).gameObject.SetActive(false);
        starsParent.GetChild(2).gameObject.SetActive(false);

        switch (stars) {
            
            case 1:
                StartCoroutine(ActiveObjectAfterTime(starsParent.GetChild(0).gameObject,0));
                
                break;
            case 2:
                StartCoroutine(ActiveObjectAfterTime(starsParent.GetChild(0).gameObject,0));
                StartCoroutine(ActiveObjectAfterTime(starsParent.GetChild(1).gameObject,0.3f));
                break;
            case 3:
                StartCoroutine(ActiveObjectAfterTime(starsParent.GetChild(0).gameObject,0));
                StartCoroutine(ActiveObjectAfterTime(starsParent.GetChild(1).gameObject,0.3f));
                StartCoroutine(ActiveObjectAfterTime(starsParent.GetChild(2).gameObject,0.6f));


                break;


        }

    }
    /// <summary>
    /// WaitForSeconds runs on scaled time, so a delayed star waits while timeScale is 0.
    /// </summary>
    IEnumerator ActiveObjectAfterTime(GameObject obj , float time)
    {
        yield return new WaitForSeconds(time);
        obj.SetActive(true);
    }
    
    public void LevelBulletOver()
    {

        Time.timeScale = 0;
        musicAudioSource.volume = .4f;
        // Shows the continue button only while the LevelManager's matching flag is false. The two
        // failure methods below follow the same pattern.
        bulletOverContinueButton.SetActive(!FindObjectOfType<LevelManager>().isBulletContinue);
        camera.SetActive(true);
        bulletOverPanel.SetActive(true);
    }

    public void LevelTimeOver()
    {
        Time.timeScale = 0;
        musicAudioSource.volume = .4f;
        TimeOverContinueButton.SetActive(!FindObjectOfType<LevelManager>().isTimeOverContinue);
        camera.SetActive(true);
        TimeOutPanel.SetActive(true);
    }

    public void LevelFaildHumanKilled()
    {
        Time.timeScale = 0;
        musicAudioSource.volume = .4f;
        HumanKilledContinueButton.SetActive(!FindObjectOfType<LevelManager>().isHumanKilledContinue);
        camera.SetActive(true);
        HumanKilledPanel.SetActive(true);
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }
}
