/*
 * Runs one bottle-shooting level. Awake finds the HUD under the Canvas by child index, wires the
 * detail panel's OK button to start the timer and the crosshair button to fire, and resets ammo
 * and time. Update refreshes the HUD, counts time down once the timer has started, and reports
 * time-over or bullet-over to LevelUIManager, with flags guarding each report. bottleShoot counts
 * hits and starts LevelComplete when the last bottle falls; LevelComplete scores stars and cash,
 * saves progress and unlocks achievements. The continue methods reset those guards after a revive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    [Header("Revive")]
    public int reviveBullet = 3;
    public float reviveTime = 10.0f;

    [Header("ALl Levels")]
    [HideInInspector]
    public int shotBottles = 0;
    public int NoOfBottle;

    private LevelUIManager _levelUIManager;

    public int maxBullet;
    [HideInInspector]
    public int leftBullets;
    public float maxTime;
    [HideInInspector]
    public float leftTime;

    public ShootingMechanism _shootingMechanism;
    public GameObject player;
    public GameObject slowMmotionCamera;
    [Header("Canvas component")]
    private Image RedFilledTimerImage;
    private RectTransform TimerArm;
    private Text timeText;
    private Text bulletText;
    private Text bottleText;
    private Text LevelNo;
    private Text currentMagazineSizeText;
    public string UI_SCENE_NAME;
    public GameObject crosHair;
    public GameObject DetailPanel;
    public Button DetailOkButton;
    [HideInInspector]
    public Animator crosHairAnimator;

    [HideInInspector]
    public Animator TimerAnimator;

    [HideInInspector]
    public GameObject peopleForRevive;

    /// <summary>
    /// Ranges from 1 to 3 at completion: Start adds 1, passing 80% of the timer takes 1 away once,
    /// and LevelComplete adds 1, plus 1 more for economical shooting.
    /// </summary>
    int levelStars;

    bool isTimerStarAdd;

    bool isTimeStart = false;
    [HideInInspector]
    public bool isTimeOver = false;
    bool isBulletOver = false;

    [HideInInspector]
    public bool isHumanKilledContinue;

    [HideInInspector]
    public bool isBulletContinue;

    [HideInInspector]
    public bool isTimeOverContinue;


    void Awake()
    {
        if (GameManager._Instance != null)
        {
            GameManager._Instance.CloseLodingImage();
        }
        if (GameObject.Find("Camera LevelManager") != null)
        {
            GameObject.Find("Camera LevelManager").SetActive(false);
        }

        // Canvas child indices are fixed: 0 is the crosshair; 3 is the HUD group with bottles (0),
        // bullets (1) and timer (2); 4 is the magazine, 5 the detail panel and 6 the level number.
        // Reordering the Canvas breaks these lookups.
        Transform canvas = GameObject.Find("Canvas").transform;
        timeText = canvas.GetChild(3).GetChild(2).GetChild(0).GetComponent<Text>();
        RedFilledTimerImage = canvas.GetChild(3).GetChild(2).GetChild(1).GetChild(0).GetComponent<Image>();
        TimerArm = canvas.GetChild(3).GetChild(2).GetChild(1).GetChild(1).GetComponent<RectTransform>();
        TimerAnimator = TimerArm.parent.GetComponent<Animator>();
        
        bulletText = canvas.GetChild(3).GetChild(1).GetChild(0).GetComponent<Text>();
        bottleText = canvas.GetChild(3).GetChild(0).GetChild(0).GetComponent<Text>();
        LevelNo = canvas.GetChild(6).GetChild(1).GetComponent<Text>();
        currentMagazineSizeText = canvas.GetChild(4).GetChild(0).GetChild(0).GetComponent<Text>();

        crosHair = canvas.GetChild(0).gameObject;
        DetailPanel = canvas.GetChild(5).gameObject;
        DetailOkButton = canvas.GetChild(5).GetChild(0).GetChild(2).GetComponent<Button>();
        // The timer stays stopped until the player dismisses the detail panel with its OK button.
        DetailOkButton.onClick.AddListener(() =>
        {

            TimerStart();
        });
        crosHair.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
         {
             _shootingMechanism.Shoot();
         });

        // Requires a ModeCanvas object in the loaded scenes; its first child is switched on here.
        GameObject modeLoadingImage = GameObject.Find("ModeCanvas").transform.GetChild(0).gameObject;
        modeLoadingImage.SetActive(true);
        crosHairAnimator = crosHair.transform.GetChild(1).GetComponent<Animator>();
        Debug.Log("==========" + crosHair.transform.GetChild(1).name);
        leftBullets = maxBullet;
        leftTime = maxTime;
        DetailPanelActive();
        isTimeStart = false;
    }
    void DetailPanelActive()
    {
        DetailPanel.SetActive(true);
        DetailPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<Text>().text = NoOfBottle + string.Empty;
        DetailPanel.transform.GetChild(0).GetChild(1).GetChild(3).GetComponent<Text>().text = maxBullet + string.Empty;
        string str = string.Empty;
        // For whole-second values, maxTime 90 gives 01:30 min and maxTime 65 gives 01:05 min; the
        // minutes come from integer division.
        if (maxTime % 60 < 10)
        {
            str = "0" + (int)maxTime / 60 + ":0" + maxTime % 60+ " min";
        }
        else
        {
            str="0" + (int)maxTime / 60 + ":" + maxTime % 60+" min";
        }
        DetailPanel.transform.GetChild(0).GetChild(1).GetChild(5).GetComponent<Text>().text = str;

    }
    void Start()
    {
        shotBottles = 0;
        // Requires an object named Manager that carries a LevelUIManager, which receives every win
        // and fail call.
        _levelUIManager = GameObject.Find("Manager").GetComponent<LevelUIManager>();
        Debug.Log("_levelmanager" + _levelUIManager.gameObject.name);
        levelStars++;
        LevelNo.text = PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL).ToString("00");
    }

    // Update is called once per frame
    void Update()
    {
        bottleText.text = (NoOfBottle - shotBottles) + string.Empty;
        bulletText.text = leftBullets + string.Empty;
        // isTimeOver makes LevelTimeOver fire once; continueWithTimeOver clears it so that a later
        // run-out is reported again.
        if (leftTime <= 0 && !isTimeOver)
        {
            _levelUIManager.LevelTimeOver();
            isTimeOver = true;
        }
        else
        {
            currentMagazineSizeText.text = _shootingMechanism.currentMagazineSize + string.Empty;
            timeText.text = string.Empty + (int)leftTime;
            if (isTimeStart)
            {
                leftTime -= Time.deltaTime;
                // value is the percentage of time used: with maxTime 60 and 12 seconds left it is
                // 80, which gives a 0.8 fill and an arm angle of 90 - 288 = -198 degrees. The arm
                // therefore turns a full 360 degrees over the level.
                float value = 100 - (100 * (leftTime) / maxTime);
                RedFilledTimerImage.fillAmount = value / 100;
                TimerArm.eulerAngles = new Vector3(0, 0, 90 - (3.6f * value));
                // Plays the warning animation on every frame where the used percentage truncates
                // to 80; isTimerStarAdd keeps the penalty to one star.
                if ((int)value == 80)
                {
                    TimerAnimator.Play("Timer");
                    if (!isTimerStarAdd)
                    {

                        levelStars--; 
                        Debug.Log("========="+levelStars);
                        isTimerStarAdd = true;
                    }
                }
            }
            // isBulletOver is set at once, so the two-second BulletOver coroutine starts only once
            // per run-out.
            if (leftBullets <= 0 && !isBulletOver)
            {
                StartCoroutine(BulletOver(2.0f));

                isBulletOver = true;
            }
        }
    }
    public void TimerStart()
    {
        isTimeStart = true;
    }
    public void bottleShoot()
    {
        shotBottles++;
        Debug.Log(NoOfBottle + "Shoot" + shotBottles);
        // The exact equality starts LevelComplete once; hits after the count is reached do not
        // start it again.
        if (shotBottles == NoOfBottle)
        {
            Debug.Log("Level complete");
            StartCoroutine(LevelComplete(1.0f));
        }
    }
    public IEnumerator LevelComplete(float time)
    {
        yield return new WaitForSeconds(time);
        int current_level = PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL);
        int current_mode = PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE);
        levelStars++;
        // The bonus star needs bullets used to be no more than the bottle count: 8 bottles in 8
        // shots earn it, 9 shots do not.
        if ((maxBullet - leftBullets) <= NoOfBottle)
            levelStars++;


        int money = cashEarned(current_level, current_mode, levelStars);
        if (current_level == 1 && current_mode == PlayerPrefHelper.MODE_SHOOTER)
        {
			Check_Achievements._Instance.UnlockAchievements (Check_Achievements._Instance.Complete_1st_mission,Check_Achievements._Instance.Complete_1st_mission_ID);
        }
        _levelUIManager.LevelComplete(NoOfBottle, (maxBullet - leftBullets), (maxTime - leftTime), money, levelStars);
        // Saves the star count only when it beats the stored best for this mode and level.
        if (PlayerPrefHelper.getLevelStar(current_mode, current_level) < levelStars)
        {
            PlayerPrefHelper.setLevelStar(current_mode, current_level, levelStars);
        }
        // Level 20 unlocks no further level and grants the final achievements instead; a mode
        // other than shooter adds one more achievement when peopleForRevive is null.
        if (current_level == 20)
        {
            if (current_mode == PlayerPrefHelper.MODE_SHOOTER)
            {
                //do normal

				Check_Achievements._Instance.UnlockAchievements (Check_Achievements._Instance.Sharp_bottleshooter,Check_Achievements._Instance.Sharp_bottleshooter_ID);
            }
            else
            {
                //do pro

				Check_Achievements._Instance.UnlockAchievements (Check_Achievements._Instance.Ultimate_Bottleshooter,Check_Achievements._Instance.Ultimate_Bottleshooter_ID);
                if (peopleForRevive == null)
                {
					Check_Achievements._Instance.UnlockAchievements (Check_Achievements._Instance.Professional_bottle_shooter,Check_Achievements._Instance.Professional_bottle_shooter_ID);
                }
            }
        }
        else
        {
            PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_LEVEL, (current_level + 1));
            current_level = PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL);
            PlayerPrefHelper.setLevelUnLocked(current_mode, current_level);
        }

        if(PlayerPrefs.GetInt(PlayerPrefHelper.Professional_Skills_enhancement_counter) == 5)
		{
			Check_Achievements._Instance.UnlockAchievements (Check_Achievements._Instance.Professional_Skills_enhancement,Check_Achievements._Instance.Professional_Skills_enhancement_ID);
		}
    }
    int cashEarned(int levelNo, int mode, int noOfStar)
    {
        int cash;
        int baseAmount = 400;
        // levelStars is 1 to 3 here, so the 400 default is also the one-star amount.
        switch (noOfStar)
        {
            case 1:
                baseAmount = 400;
                break;
            case 2:
                baseAmount = 1000;
                break;
            case 3:
                baseAmount = 1400;
                break;
        }
        // Up to level 10, each level past the first adds 15% of the base times the mode value;
        // later levels add 10%. Integer division applies: 3 stars, level 5, mode 1 gives 1400 +
        // 840 = 2240, and 2 stars, level 12, mode 1 gives 1000 + 1100 = 2100.
        if (levelNo <= 10)
        {
            cash = baseAmount + (((baseAmount) * (levelNo - 1) * 15 * mode) / 100);
        }
        else
        {
            cash = baseAmount + (((baseAmount) * (levelNo - 1) * 10 * mode) / 100);
        }
        return cash;
    }
    public void continueWithBulletOver()
    {
        // Refills with reviveBullet and clears isBulletOver, so Update can report a later run-out.
        leftBullets = reviveBullet;
        isBulletOver = false;
        isBulletContinue = true;
    }
    public void continueWithTimeOver()
    {
        isTimeOver = false;
        // Sets the clock to reviveTime and clears isTimeOver; the countdown keeps running because
        // isTimeStart stays set.
        leftTime = reviveTime;
        isTimeOverContinue = true;
    }
    public void ContinueWithHumanKilled()
    {
        // A gas cylinder's fail has no bystander to revive.
        if (peopleForRevive != null)
            peopleForRevive.SetActive(true);
        isHumanKilledContinue = true;
    }
    /// <summary>
    /// These coroutines delay the LevelUIManager fail call by the given number of seconds.
    /// </summary>
    public IEnumerator BulletOver(float time)
    {
        yield return new WaitForSeconds(time);
        _levelUIManager.LevelBulletOver();
    }
    public IEnumerator TimeOut(float time)
    {
        yield return new WaitForSeconds(time);
        _levelUIManager.LevelTimeOver();
    }
    public IEnumerator HumanKilled(float time)
    {
        yield return new WaitForSeconds(time);
        _levelUIManager.LevelFaildHumanKilled();
    }
}
