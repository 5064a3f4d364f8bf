/*
 * Runs the main menu scene. On load it seeds PlayerPrefs defaults on a first run, applies the
 * saved audio settings, and signs in through Google Play Games to fill four name labels and four
 * profile images. It also hides purchase buttons whose PlayerPrefs flag is already 1 or 2. Panels
 * are swapped by paired transition methods: each plays the current panel's DOTween animations
 * backwards, toggles GameObjects, restarts the next panel's animations and records the result in
 * HomeMode. Update sends the Escape key to the close or back method of whichever panel is open,
 * and reacts to the static isPurchasedOrEarned flag by refreshing labels and the coin total.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GooglePlayGames;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
	public GameObject ExitMenuObj;
	/// <summary>
	/// HomeMode holds the panel last opened by a transition method; in this class those methods
	/// assign only MainMenu, CarSelection, ModeSelection and LevelSelection.
	/// </summary>
	public enum MenuMode
	{
		MainMenu,
		CarSelection,
		LevelSelection,
		Arrivial,
		Checkpoint,
		Parking,
		ModeSelection,
		FreeMode,
		Training
	}
	public GameObject CashStoreObj,buypromptObj;
	public int StartingScore=200;

	public GameObject SettingMenuObj;
	public GameObject MainMenuObj;
	public GameObject SelectionMenuObj;
	public GameObject ModeMenuObj;
	public GameObject LevelPageObj;
	public GameObject InfomenuObj;

	/// <summary>
	/// Closing methods play every element backwards, while several opening methods restart only
	/// element 0 (mode, level, cash store, buy prompt) or elements 0 and 1 (settings), so those
	/// arrays need at least that many entries.
	/// </summary>
	public DOTweenAnimation[] homeAnim;
	public DOTweenAnimation[] carSelAnim;
	public DOTweenAnimation[] modeSelAnim;
	public DOTweenAnimation[] levelAnim;
	public DOTweenAnimation[] cashStoreAnim;
	public DOTweenAnimation[] buypromptAnim;
	public DOTweenAnimation exitAnim;
	public DOTweenAnimation[] settingdAnim;
	public DOTweenAnimation infoMenuAnim;



	public GameObject MusicON;
	public GameObject MusicOFF;
	public GameObject vehicleON;
	public GameObject vehicleOFF;
	public GameObject VibrationON;
	public GameObject VibrationOFF;


	public GameObject wheelSteerOFF;
	public GameObject wheelSteerON;
	public GameObject ArrowSteerOFF;
	public GameObject ArrowSteerON;

	public GameObject colorListObj;
	
	public AudioSource musicSource;
	public Text HomeusernameTxt,GaragusernameTxt,MissionusernameTxt,CashStoreTxt;

	public Image profileIMG,profileIMG2,profileIMG3,profileIMG4;
	
	public Sprite profileSP;

	Sprite image;
	
	public string UserName= "";

    public static bool isFirstTime;
	
	void Awake()
	{
        // An ArrivalLevelID above 20 is reset to 0, while 20 itself is kept; SetUserprofiles1
        // later shows the stored ID plus one.
        if (PlayerPrefs.GetInt("ArrivalLevelID") > 20)
        {
            PlayerPrefs.SetInt("ArrivalLevelID", 0);
        }
		// Time scale is forced back to 1 on every load, so that tweens running on scaled time move
		// even if a previous scene left time stopped.
		Time.timeScale = 1;

		// Any stored value other than 3, including the default 0 of a missing key, seeds the
		// defaults; writing 3 first means the block runs on one load only.
		if(PlayerPrefs.GetInt("FirstRun")!=3)
		{
			PlayerPrefs.SetInt("FirstRun", 3);
			PlayerPrefs.SetInt("ArrivalLevelNum", 1);
			PlayerPrefs.SetInt
				("CkPointLevelNum", 1);
			PlayerPrefs.SetInt("ParkingLevelNum", 1);
			PlayerPrefs.SetInt("controll", 1);
			PlayerPrefs.SetInt("pauseback",0);
			PlayerPrefs.SetInt("Car0", 3);
			PlayerPrefs.SetInt("Tcoins", 911811711);
			// GMusic, VSound and vibration use 0 for on and 1 for off, the same values the toggle
			// methods below write.
			PlayerPrefs.SetInt("GMusic", 0);
			PlayerPrefs.SetInt("VSound", 0);
			PlayerPrefs.SetInt("vibration", 0);
			PlayerPrefs.SetInt("Quality", 2);
            Debug.Log("First Enter"+PlayerPrefs.GetInt("ArrivalLevelNum"));
		}
		
		AudioListener.pause = false;

        // Music off stops the music source and sets the global listener volume to 0, which
        // silences every AudioSource in the scene, button sounds included.
        if (PlayerPrefs.GetInt("GMusic") == 1)
        {
            musicSource.Stop();
			MusicON.SetActive(false);
			MusicOFF.SetActive(true);
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }

		// Only the vehicle-sound icons are synced with saved settings here; the vibration and
		// steering icons keep whatever state the scene gives them.
		if (PlayerPrefs.GetInt("VSound") == 1)
		{
			vehicleON.SetActive(false);
			vehicleOFF.SetActive(true);
		}


		// The coroutine does nothing unless the local user is already authenticated.
		StartCoroutine (downloadImg());
	}

    void Start()
    {
		PlayerPrefHelper.setModeUnlocked(PlayerPrefHelper.MODE_SHOOTER);

		// FindObjectOfType returns null when no such object exists, and RequestAds is called on
		// the result right after the lookup.
		chartboostObj = FindObjectOfType<ChatboostAds>();

		interstitialAdsObj = FindObjectOfType<InterstitialAdTest>();

		chartboostObj.RequestAds();

		infoVrTxt.text=Application.version + " Version";
	
		SetUserprofiles1();
		// Returning from a paused level with both pauseback at 1 and
		// LevelManagerCrime.isFromPlayMenu set opens the level page directly; any other case shows
		// the home menu and clears pauseback.
		if (PlayerPrefs.GetInt ("pauseback") == 1 && LevelManagerCrime.isFromPlayMenu) {  							GarageSeltoLevelMenu ();
		} else {
			homemenuObj.SetActive (true);
			PlayerPrefs.SetInt ("pauseback", 0);
		}

		// HometoModeMenu skips its interstitial for this return path and clears the flag itself.
		if(MainMenuManager.isFromTraingGamePlay)
		{
			HometoModeMenu();
		}

		// Cleared so that a later load of this scene does not re-enter the level page.
		LevelManagerCrime.isFromPlayMenu=false;

		unityadaObj = FindObjectOfType<UnityAdsExample>();

		PlayGamesPlatform.Activate ();
		
		// The callback can fire after the code below has run. On success it copies the player name
		// into the four labels and PlayerPrefs "name", then fetches the avatar. On failure it
		// stores the guest text, which the block below then sees on the next load.
		Social.localUser.Authenticate ((bool success) =>
		                               {
			if (success)
			{
				HomeusernameTxt.text = Social.localUser.userName;
				
				MissionusernameTxt.text = Social.localUser.userName;
				
				CashStoreTxt.text = Social.localUser.userName;
				
				GaragusernameTxt.text = Social.localUser.userName;
				
				PlayerPrefs.SetString ("name", HomeusernameTxt.text);
				UserName = PlayerPrefs.GetString("name");
				
				StartCoroutine (downloadImg ());
			}
			else
			{
				PlayerPrefs.SetString("name", "Welcome Guest");
			}
		});

		// An empty "name" (missing key, or never signed in) fills all labels and UserName with the
		// guest text; otherwise the name saved on an earlier run is used.
		if (PlayerPrefs.GetString("name") == string.Empty)
		{
			HomeusernameTxt.text = "Welcome Guest";
			
			MissionusernameTxt.text = "Welcome Guest";
			
			CashStoreTxt.text = "Welcome Guest";
			
			GaragusernameTxt.text = "Welcome Guest";
			
			UserName = "Welcome Guest";
		}
		else
		{
			HomeusernameTxt.text = PlayerPrefs.GetString("name");
			
			MissionusernameTxt.text = PlayerPrefs.GetString("name");
			
			CashStoreTxt.text = PlayerPrefs.GetString("name");
			
			GaragusernameTxt.text = PlayerPrefs.GetString("name");

			UserName = PlayerPrefs.GetString("name");
		}


		StartCoroutine (downloadImg ());
		
		// For each purchase flag, 1 means bought but not yet handled and 2 means handled; either
		// value hides the button, and SetUserprofiles1 processes the 1 state.
		if (PlayerPrefs.GetInt("UnlockAll") == 1 || PlayerPrefs.GetInt("UnlockAll") == 2)
		{
			UnlockAll.SetActive(false);
		}

		if (PlayerPrefs.GetInt("Spacial") == 1 || PlayerPrefs.GetInt("Spacial") == 2)
		{
			spacialofferBtn.SetActive(false);
			spacialofferMenu.SetActive(false);
		}

		if (PlayerPrefs.GetInt("UnlockFullGame") == 1 || PlayerPrefs.GetInt("UnlockFullGame") == 2)
		{
			UnlockFullGame.SetActive(false);
		}

		if (PlayerPrefs.GetInt("RemoveAds") == 1 || PlayerPrefs.GetInt("RemoveAds") == 2)
		{
			UnlockRemovesAds.SetActive(false);
		}

		if (PlayerPrefs.GetInt("UnlockAllPoliceLevel") == 1 || PlayerPrefs.GetInt("UnlockAllPoliceLevel") == 2)
		{
			UnlockAllPoliceLevel.SetActive(false);
		}
		
	}

	void OnApplicationQuit()
	{
		// Cleared on quit so that the next launch opens the home menu instead of the level page.
		PlayerPrefs.SetInt("pauseback",0);
	}
	/// <summary>
	/// Fetches the signed-in player's avatar URL from Play Games, loads the response into a
	/// texture, and wraps it in a sprite that has its pivot at the centre. That sprite then goes to
	/// all four profile images, or profileSP is used instead when no sprite exists or the user is
	/// no longer signed in.
	/// </summary>
	IEnumerator downloadImg()
	{
		if (Social.localUser.authenticated)
		{
			Texture2D texture = new Texture2D(1, 1);

			WWW www = new WWW (PlayGamesPlatform.Activate().GetUserImageUrl());
			yield return www;
			// Authentication is checked again after the yield because the request spans several
			// frames.
			if (www != null && Social.localUser.authenticated)
			{
				Debug.Log("Downloading12345...");
				www.LoadImageIntoTexture(texture);
			}
			else
			{
				Debug.Log("Downloading5555555...");
			}
		
			if(texture != null)
			{
				// The sprite covers the whole texture, from (0,0) to its loaded width and height.
				image = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f,0.5f));
			
			}
			if (image != null && Social.localUser.authenticated)
			{
				profileIMG.sprite = image;
				profileIMG2.sprite = image;
				profileIMG3.sprite = image;
				profileIMG4.sprite = image;
			}
			else
			{
				profileIMG.sprite = profileSP;
				profileIMG2.sprite = profileSP;
				profileIMG3.sprite = profileSP;
				profileIMG4.sprite = profileSP;
			}
		}
		
		
	}
	
	public Text levelnotxt;

	public GameObject homemenuObj;

	public UnityAdsExample unityadaObj;

    public GameObject spacialofferBtn, spacialofferMenu;

	public GameObject spacialofferSuccess;
	
	public GameObject successCoinPromptObj,UnlockAll;

	public GameObject successPromptUnlockObj;

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// The checks run in priority order because panels can overlap; for example the cash
			// store opens over another panel, so Escape closes it before the panel beneath. With
			// no panel open, Escape toggles the exit dialog.
			if(InfomenuObj.activeSelf)
			{
				InfoMenu();
			}
			else if(CashStoreObj.activeSelf)
			{
				CashStoreHide();
			}
			else if(SettingMenuObj.activeSelf)
			{
				SettingMenu();
			}
			else if(SelectionMenuObj.activeSelf)
			{
				GarageSeltoModeMenu();
			}
			else if(ModeMenuObj.activeSelf)
			{
				ModeMenutoHome();
			}
			else if(LevelPageObj.activeSelf)
			{
				LeveltoGarageSelMenu();
			}
			else
			{
				ExitMenu();
			}
		}

		// Being public and static, the flag can be raised from any script; it is cleared before
		// the refresh so the refresh runs once per raise.
		if (isPurchasedOrEarned)
		{
			isPurchasedOrEarned = false;
			
			SetUserprofiles1();
			
			carselectObj.SetTotalcoins();
		}
	}
	
	/// <summary>
	/// Copies the saved name into the labels, formats the level label and processes every purchase
	/// flag that is still at 1. Start calls it, and so does Update after isPurchasedOrEarned is
	/// raised.
	/// </summary>
	public void SetUserprofiles1()
	{
		HomeusernameTxt.text = PlayerPrefs.GetString("name");
		
		MissionusernameTxt.text = PlayerPrefs.GetString("name");

		CashStoreTxt.text = PlayerPrefs.GetString("name");
		
		GaragusernameTxt.text = PlayerPrefs.GetString("name");
		
		// IDs 0 to 8 get a leading zero: ID 0 gives "Level 01" and ID 8 gives "Level 09", while ID
		// 9 gives "Level 10" and ID 20 gives "Level 21".
		if (PlayerPrefs.GetInt("ArrivalLevelID") < 9)
		{
			levelnotxt.text="Level 0"+(PlayerPrefs.GetInt("ArrivalLevelID")+1);
		}
		else
		{
			levelnotxt.text="Level "+(PlayerPrefs.GetInt("ArrivalLevelID")+1);
		}

		// UnlockAll, Spacial and isPurchased stay at 1 until the matching Ok button writes 2, so
		// their success prompt reappears on each call until it is acknowledged.
		if (PlayerPrefs.GetInt("UnlockAll") == 1)
		{
			UnlockAll.SetActive(false);
			
			successPromptUnlockObj.SetActive(true);
		}
		
		if (PlayerPrefs.GetInt("Spacial") == 1)
		{
			spacialofferBtn.SetActive(false);
			
			spacialofferMenu.SetActive(false);
			
			spacialofferSuccess.SetActive(true);
		}
		
		if (PlayerPrefs.GetInt("isPurchased") == 1)
		{
			successCoinPromptObj.SetActive(true);
		}

		// UnlockFullGame, RemoveAds and UnlockAllPoliceLevel move straight to 2 with no prompt, so
		// each branch runs once per purchase.
		if (PlayerPrefs.GetInt("UnlockFullGame") == 1)
		{
			UnlockFullGame.SetActive(false);
			
			PlayerPrefs.SetInt("UnlockFullGame",2);
		}
		
		if (PlayerPrefs.GetInt("RemoveAds") == 1)
		{
			UnlockRemovesAds.SetActive(false);
			
			PlayerPrefs.SetInt("RemoveAds",2);
		}
		
		if (PlayerPrefs.GetInt("UnlockAllPoliceLevel") == 1)
		{
			UnlockAllPoliceLevel.SetActive(false);

			// The level unlock runs only in this 1-to-2 step, never again once the flag is 2.
			levelSelObj.SetLeveltoUnlockAll();
			
			PlayerPrefs.SetInt("UnlockAllPoliceLevel",2);
		}
		
	}
	
	
	public void OkPromptUnlock()
	{
		// Writing 2 stops the prompt from reappearing while Start still hides the button.
		PlayerPrefs.SetInt("UnlockAll",2);
		
		successPromptUnlockObj.SetActive(false);
	}
	
	public void OkPromptOffer()
	{
		PlayerPrefs.SetInt("Spacial", 2);
		
		spacialofferSuccess.SetActive(false);
	}
	
	public void OkPromptBuy()
	{
		PlayerPrefs.SetInt("isPurchased", 2);
		
		successCoinPromptObj.SetActive(false);
	}
	/// <summary>
	/// Takes a build-settings scene index.
	/// </summary>
	public void LoadLevel(int index)
	{
		SceneManager.LoadScene(index);
	}

	public Image exitBg;
	public Sprite[] exitSp;

	public GameObject logo1,logo2;
	public DOTweenAnimation logo1Anim,logo2Anim;
	
	public LevelSelect levelSelObj;

	public static bool isPurchasedOrEarned;
	
	public InterstitialAdTest interstitialAdsObj;

	public CarSelect carselectObj;

	public MenuMode HomeMode;
	
	/// <summary>
	/// Toggles the exit dialog; the click sound plays even when ExitMenuObj is unassigned.
	/// </summary>
	public void ExitMenu()
	{
		if (ExitMenuObj != null)
		{
			if (!ExitMenuObj.activeSelf)
			{
				// The integer overload excludes 4, so randBg is 0 to 3 and exitSp needs four
				// sprites; values 0 to 2 show logo1 and 3 shows logo2, so logo1 appears three
				// times in four.
				int randBg = Random.Range(0, 4);

				exitBg.sprite = exitSp [randBg];

				if(randBg <=2)
				{
					logo1.SetActive(true);
					logo2.SetActive(false);
					logo1Anim.DORestart();
					logo2Anim.DOPlayBackwards();
				}
				else
				{
					logo2.SetActive(true);
					logo1.SetActive(false);
					logo2Anim.DORestart();
					logo1Anim.DOPlayBackwards();
				}

				// RemoveAds below 1 means ads were not removed; values 1 and 2 both suppress the
				// interstitial.
				if(PlayerPrefs.GetInt("RemoveAds") < 1)
				{
					{
						interstitialAdsObj.ShowInterstitial();
					}
				}

				ExitMenuObj.SetActive(true);
				exitAnim.DORestart();
				MainMenuObj.SetActive(false);
			}
			else
			{
				ExitMenuObj.SetActive(false);
				exitAnim.DOPlayBackwards();
				MainMenuObj.SetActive(true);
			}
		}
		SoundController.Static.PlayButtonClickSound();
	}

	/// <summary>
	/// Unlike ExitMenu, this always closes the dialog and restores the main menu.
	/// </summary>
	public void cancelMenu()
	{
		if (ExitMenuObj != null)
		{
			ExitMenuObj.SetActive(false);
			exitAnim.DOPlayBackwards();
			MainMenuObj.SetActive(true);
		}
		SoundController.Static.playBackSound();
	}
	public void CashStoreShow()
	{
		// The store opens over whatever panel is active without hiding it.
		CashStoreObj.SetActive(true);
		cashStoreAnim[0].DORestart();
		SoundController.Static.PlayButtonClickSound();
	}
	public void BuyPromptShow()
	{
		buypromptObj.SetActive(true);
		buypromptAnim[0].DORestart();
		SoundController.Static.PlayButtonClickSound();
	}
	public void CashStoreHide()
	{
		 for (int i = 0; i < cashStoreAnim.Length; i++)
		     {
		 	    cashStoreAnim[i].DOPlayBackwards();
		     }
        CashStoreObj.SetActive(false);
		SoundController.Static.playBackSound();
	}
	public void BuyPromptHide()
	{
		for (int i = 0; i < buypromptAnim.Length; i++)
		{
			buypromptAnim[i].DOPlayBackwards();
		}
		buypromptObj.SetActive(false);
		SoundController.Static.PlayButtonClickSound();
	}
	/// <summary>
	/// Toggles settings; opening restarts only the first two animations, and closing reverses all
	/// of them.
	/// </summary>
	public void SettingMenu()
	{
		if (SettingMenuObj != null)
		{
			if (SettingMenuObj.activeSelf)
			{
				SettingMenuObj.SetActive(false);
				for (int i = 0; i < settingdAnim.Length; i++)
				{
					settingdAnim[i].DOPlayBackwards();
				}
			}
			else
			{
				SettingMenuObj.SetActive(true);
				settingdAnim[0].DORestart();
				settingdAnim[1].DORestart();
			}
		}
		SoundController.Static.PlayButtonClickSound();
	}
	public void CustomizationMenu()
	{
		if (colorListObj != null)
		{
			if (colorListObj.activeSelf)
			{
				colorListObj.SetActive(false);
			}
			else
			{
				colorListObj.SetActive(true);
			}
		}
		SoundController.Static.PlayButtonClickSound();
	}
	/// <summary>
	/// Every transition method follows the same steps: reverse the old panel's animations, swap the
	/// active objects, restart the new panel's animations, set HomeMode and play a sound.
	/// </summary>
	public void HometoSelMenu()
	{
		for (int i = 0; i < homeAnim.Length; i++)
		{
			homeAnim[i].DOPlayBackwards();
		}
		MainMenuObj.SetActive(false);
		SelectionMenuObj.SetActive(true);
		for (int i = 0; i < carSelAnim.Length; i++)
		{
			carSelAnim[i].DORestart();
		}
		HomeMode=MenuMode.CarSelection;
		SoundController.Static.PlayButtonClickSound();
	}
	public void HometoModeMenu()
	{
		for (int i = 0; i < homeAnim.Length; i++)
		{
			homeAnim[i].DOPlayBackwards();
		}
		MainMenuObj.SetActive(false);
		ModeMenuObj.SetActive(true);
		modeSelAnim[0].DORestart();
		HomeMode=MenuMode.ModeSelection;
		SoundController.Static.PlayButtonClickSound();

		// No interstitial is shown when ads were removed or when arriving back from training play;
		// the flag is cleared afterwards, so it affects only this one call.
		if (PlayerPrefs.GetInt("RemoveAds") < 1 && !MainMenuManager.isFromTraingGamePlay)
		{
			adMobManager.myAdmobInstance.ShowInterAdPlay();
		}

		MainMenuManager.isFromTraingGamePlay=false;
	}
	public void ModeMenutoHome()
	{
		for (int i = 0; i < modeSelAnim.Length; i++)
		{
			modeSelAnim[i].DOPlayBackwards();
		}
		ModeMenuObj.SetActive(false);
		MainMenuObj.SetActive(true);
		HomeMode=MenuMode.MainMenu;
		for (int i = 0; i < homeAnim.Length; i++)
		{
			homeAnim[i].DORestart();
		}
		SoundController.Static.PlayButtonClickSound();
	}
	
	public void ModetoGarageSelMenu()
	{
		for (int i = 0; i < modeSelAnim.Length; i++)
		{
			modeSelAnim[i].DOPlayBackwards();
		}
		ModeMenuObj.SetActive(false);
		SelectionMenuObj.SetActive(true);
		for (int i = 0; i < carSelAnim.Length; i++)
		{
			carSelAnim[i].DORestart();
		}
		HomeMode=MenuMode.CarSelection;
		SoundController.Static.PlayButtonClickSound();
	}
	
	public void GarageSeltoModeMenu()
	{
		for (int i = 0; i < carSelAnim.Length; i++)
		{
			carSelAnim[i].DOPlayBackwards();
		}
		SelectionMenuObj.SetActive(false);
		ModeMenuObj.SetActive(true);
		modeSelAnim[0].DORestart();
		HomeMode=MenuMode.ModeSelection;
		SoundController.Static.PlayButtonClickSound();
	}
	public void GarageSeltoLevelMenu()
	{
		for (int i = 0; i < carSelAnim.Length; i++)
		{
			carSelAnim[i].DOPlayBackwards();
		}
		SelectionMenuObj.SetActive(false);
		LevelPageObj.SetActive(true);
		levelAnim[0].DORestart();
		HomeMode = MenuMode.LevelSelection;
		SoundController.Static.PlayButtonClickSound();
	}
	
	public void LeveltoGarageSelMenu()
	{
		// A Chartboost ad is requested on leaving the level page unless ads were removed;
		// LeveltoModeMenu does the same.
		if(PlayerPrefs.GetInt("RemoveAds") < 1)
		{
			{
				chartboostObj.showAds();
			}
		}
		for (int i = 0; i < levelAnim.Length; i++)
		{
			levelAnim[i].DOPlayBackwards();
		}
		LevelPageObj.SetActive(false);
		SelectionMenuObj.SetActive(true);
		for (int i = 0; i < carSelAnim.Length; i++)
		{
			carSelAnim[i].DORestart();
		}
		HomeMode=MenuMode.CarSelection;
		SoundController.Static.PlayButtonClickSound();
	}
	
	/// <summary>
	/// Only activates the mode menu and hides nothing; it pairs with ModetoTraingingLevMenu, which
	/// hides the mode menu without activating any other panel object.
	/// </summary>
	public void TrainingLevtoModeMenu()
	{
		ModeMenuObj.SetActive(true);
		modeSelAnim[0].DORestart();
		HomeMode=MenuMode.ModeSelection;
		SoundController.Static.PlayButtonClickSound();
	}
	public void ModetoTraingingLevMenu()
	{
		for (int i = 0; i < modeSelAnim.Length; i++)
		{
			modeSelAnim[i].DOPlayBackwards();
		}
		ModeMenuObj.SetActive(false);
		HomeMode=MenuMode.LevelSelection;
		SoundController.Static.PlayButtonClickSound();
	}
	
	public void SeltoHomeMenu()
	{
		for (int i = 0; i < carSelAnim.Length; i++)
		{
			carSelAnim[i].DOPlayBackwards();
		}
		SelectionMenuObj.SetActive(false);
		MainMenuObj.SetActive(true);
		HomeMode=MenuMode.MainMenu;
		for (int i = 0; i < homeAnim.Length; i++)
		{
			homeAnim[i].DORestart();
		}
		
		SoundController.Static.playBackSound();
	}
	public void SeltoModeMenu()
	{
		for (int i = 0; i < carSelAnim.Length; i++)
		{
			carSelAnim[i].DOPlayBackwards();
		}
		SelectionMenuObj.SetActive(false);
		ModeMenuObj.SetActive(true);
		modeSelAnim[0].DORestart();
		HomeMode=MenuMode.ModeSelection;
		SoundController.Static.PlayButtonClickSound();
	}
	public void ModetoLevelMenu()
	{
		for (int i = 0; i < modeSelAnim.Length; i++)
		{
			modeSelAnim[i].DOPlayBackwards();
		}
		ModeMenuObj.SetActive(false);
		LevelPageObj.SetActive(true);
		levelAnim[0].DORestart();
		HomeMode=MenuMode.LevelSelection;
		SoundController.Static.PlayButtonClickSound();
	}
	public void LeveltoModeMenu()
	{
		if(PlayerPrefs.GetInt("RemoveAds") < 1)
		{
			{
				chartboostObj.showAds();
			}
		}
		for (int i = 0; i < levelAnim.Length; i++)
		{
			levelAnim[i].DOPlayBackwards();
		}
		ModeMenuObj.SetActive(true);
		LevelPageObj.SetActive(false);
		modeSelAnim[0].DORestart();
		HomeMode=MenuMode.ModeSelection;
		SoundController.Static.PlayButtonClickSound();
	}
	public void ModetoSelMenu()
	{
		for (int i = 0; i < modeSelAnim.Length; i++)
		{
			modeSelAnim[i].DOPlayBackwards();
		}
		ModeMenuObj.SetActive(false);
		SelectionMenuObj.SetActive(true);
		for (int i = 0; i < carSelAnim.Length; i++)
		{
			carSelAnim[i].DORestart();
		}
		// Same as ModetoGarageSelMenu except that it plays the back sound and sets HomeMode after
		// the sound.
		SoundController.Static.playBackSound();
		HomeMode=MenuMode.CarSelection;
	}

	/// <summary>
	/// Index 0 is always free. Index 1 costs 40000 coins once, tracked by BusBuy, and index 2 costs
	/// 80000 once, tracked by TruckBuy. With 50000 coins and BusBuy 0, index 1 sets CarID 1 and
	/// BusBuy 1 and leaves 10000 coins; later picks of index 1 cost nothing. Too few coins opens
	/// the cash store and leaves CarID unchanged, and any other index does nothing.
	/// </summary>
	public void VehicleSel(int index)
	{
		SoundController.Static.playBackSound();

		if (index == 0)
		{
			PlayerPrefs.SetInt ("CarID", index);
		}
		else if(index == 1 && PlayerPrefs.GetInt("Tcoins")>=40000 && PlayerPrefs.GetInt("BusBuy")==0)
		{
            PlayerPrefs.SetInt ("CarID", index);
			PlayerPrefs.SetInt("BusBuy",1);
			PlayerPrefs.SetInt("Tcoins",(PlayerPrefs.GetInt("Tcoins")-40000));
		}
		else if(index == 1 && PlayerPrefs.GetInt("Tcoins")<40000 && PlayerPrefs.GetInt("BusBuy")==0)
		{
			CashStoreShow();
		}
		else if(index == 1 && PlayerPrefs.GetInt("BusBuy")==1)
		{
			PlayerPrefs.SetInt ("CarID", index);
		}
		else if(index == 2 && PlayerPrefs.GetInt("Tcoins")>=80000 && PlayerPrefs.GetInt("TruckBuy")==0)
		{
			PlayerPrefs.SetInt ("CarID", index);
			PlayerPrefs.SetInt("TruckBuy",1);
			PlayerPrefs.SetInt("Tcoins",(PlayerPrefs.GetInt("Tcoins")-80000));
		}
		else if(index == 2 && PlayerPrefs.GetInt("Tcoins")<80000 && PlayerPrefs.GetInt("TruckBuy")==0)
		{
			CashStoreShow();
		}
		else if(index == 2 && PlayerPrefs.GetInt("TruckBuy")==1)
		{
			PlayerPrefs.SetInt ("CarID", index);
		}
	}
	
	
	public void gameSoundToOFF()
	{
		// Stores 1 in GMusic, stops the music source and sets the global volume to 0, matching
		// what Awake restores.
		MusicON.SetActive(false);
		
		MusicOFF.SetActive(true);
		
		PlayerPrefs.SetInt ("GMusic",1);
		
		SoundController.Static.PlayButtonClickSound();
		
		musicSource.Stop();
		AudioListener.volume = 0;
	}
	public void gameSoundToON()
	{
		MusicON.SetActive(true);
		
		MusicOFF.SetActive(false);
		
		PlayerPrefs.SetInt ("GMusic",0);
		
		SoundController.Static.PlayButtonClickSound();
		
		musicSource.Play();
		AudioListener.volume = 1;
	}
	public void vehicleSoundToOFF()
	{
		// Only the icons and the stored VSound value change here; no audio source is touched.
		vehicleON.SetActive(false);
		
		vehicleOFF.SetActive(true);
		
		PlayerPrefs.SetInt ("VSound",1);
		
		SoundController.Static.PlayButtonClickSound();
	}
	public void vehicleSoundToON()
	{
		vehicleON.SetActive(true);
		
		vehicleOFF.SetActive(false);
		
		PlayerPrefs.SetInt ("VSound",0);
		
		SoundController.Static.PlayButtonClickSound();
	}
	public void VibrationToOFF()
	{
		VibrationON.SetActive(false);
		
		VibrationOFF.SetActive(true);
		
		PlayerPrefs.SetInt ("vibration",1);
		
		SoundController.Static.PlayButtonClickSound();
	}
	public void VibrationToON()
	{
		VibrationON.SetActive(true);
		
		VibrationOFF.SetActive(false);
		
		PlayerPrefs.SetInt ("vibration",0);
		
		SoundController.Static.PlayButtonClickSound();
	}
	/// <summary>
	/// Alternates controll between 1 and 2 and swaps the wheel and arrow icons to match; any other
	/// stored value changes nothing except playing the click.
	/// </summary>
	public void ControllMenu()
	{
		if (PlayerPrefs.GetInt("controll") == 1)
		{
			PlayerPrefs.SetInt("controll",2);
			
			wheelSteerOFF.SetActive(false);
			ArrowSteerOFF.SetActive(true);
			
			wheelSteerON.SetActive(true);
			ArrowSteerON.SetActive(false);
			
		}
		else if (PlayerPrefs.GetInt("controll") == 2)
		{
			PlayerPrefs.SetInt("controll",1);
			
			wheelSteerOFF.SetActive(true);
			ArrowSteerOFF.SetActive(false);
			
			wheelSteerON.SetActive(false);
			ArrowSteerON.SetActive(true);
		}
		
		SoundController.Static.PlayButtonClickSound();
	}


	
	#region InfoMenus Functions

	public GameObject UnlockFullGame, UnlockRemovesAds , UnlockAllPoliceLevel;
	
	public Text infoVrTxt;
	public int rang;
	public ChatboostAds chartboostObj;
	public GameObject loadingTxt;

	public void quietgame()
	{
		SoundController.Static.playBackSound();
		Application.Quit();
	}


	/// <summary>
	/// Toggles the info panel; unlike the other panels, no sound is played.
	/// </summary>
	public void InfoMenu()
	{
		if(InfomenuObj.activeSelf)
		{
			InfomenuObj.SetActive(false);
			infoMenuAnim.DOPlayBackwards();
		}
		else
		{
			InfomenuObj.SetActive(true);
			infoMenuAnim.DORestart();
		}
	}
	
	public void showMyAchievement()
	{
			// The achievements UI opens only when the user is already signed in.
			if (Social.localUser.authenticated)
		     {
		    	 Social.ShowAchievementsUI ();
		     }
			 else
			 {
				// Sign-in is retried here; the callback writes the labels only after a successful
				// sign-in, and the achievements UI is not opened afterwards.
				Social.localUser.Authenticate ((bool success) =>
			                               {
					if (!success)
						return;
					HomeusernameTxt.text = Social.localUser.userName;
					
					MissionusernameTxt.text = Social.localUser.userName;
					
					CashStoreTxt.text = Social.localUser.userName;
					
					GaragusernameTxt.text = Social.localUser.userName;
					
					PlayerPrefs.SetString ("name", Social.localUser.userName);
					UserName = PlayerPrefs.GetString("name");
					
					StartCoroutine (downloadImg ());
				});
			}
	}

	public void showPrivacyMenu()
    {
		// Opens the privacy page with the platform's URL handler.
		Application.OpenURL("http://studio.example/privacy-policy.html");
	}

	public void MoreApp()
	{
		SoundController.Static.playBackSound();
		// Plays the back sound before handing the store page to the platform's URL handler.
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games+Studio");
	}

	public void GameAds1()
	{
	}

	public void GameAds2()
	{
	}
	
	#endregion
}
