/*
 * Keeps one GameManager alive across scene loads, seeds default unlocks in PlayerPrefs on first
 * launch, and loads scenes behind an animated loading screen. LoadLevel shows the screen and sets
 * isLoading so that Update animates the bar. A coroutine then loads the scene asynchronously and
 * holds activation back until progress reaches 0.9. Only the single-scene overload hides the
 * screen itself; LevelManager.Awake also calls CloseLodingImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Holds the raw async progress, between 0 and 0.9, while loading, and is set to 100 once
    /// activation is released.
    /// </summary>
    public float levelLoadProgress;
	public string MainMenuState;
    AsyncOperation ao;
	public bool isDevelopmentBuild;
	public string[] gunSName;
	
	/// <summary>
	/// Set by the first instance to reach Awake; other scripts such as LevelManager reach the
	/// manager through it.
	/// </summary>
	public static GameManager _Instance;
	
    [Header("LodingObject")]
    public GameObject loadingImage;
        public Image loadingBarImage;
        public Transform loadingBarGlow;
	    public float loadingAmount;
        public Text gameIsLodingText;
        bool isLoading;
	    public Text levelnoText;

	// Use this for initialization
	void Awake ()
    {
		if(_Instance != null)
			return;
		_Instance = this;
		DontDestroyOnLoad(_Instance); 
		if(isDevelopmentBuild)
			PlayerPrefs.DeleteAll();
	    firstTimeOnly();
	}

	void firstTimeOnly()
	{
		// A stored UnlockFullGame value of 1 or 2 marks the first launch as done, so the default
		// unlocks below are skipped.
		if(PlayerPrefs.GetInt ("UnlockFullGame") == 1 || PlayerPrefs.GetInt ("UnlockFullGame")==2)
		{
			PlayerPrefs.SetInt (PlayerPrefHelper.IS_FIRST_TIME_OPEN, 1);
		}

		// This runs once per install, since the flag is set before any content is unlocked;
		// DeleteAll in a development build clears it first, so there it runs every launch.
		if(PlayerPrefs.GetInt (PlayerPrefHelper.IS_FIRST_TIME_OPEN) == 0)
		{
            Debug.Log("1232342342314");
            PlayerPrefs.SetInt(PlayerPrefHelper.IS_FIRST_TIME_OPEN, 1);
			PlayerPrefHelper.setModeUnlocked (PlayerPrefHelper.MODE_SHOOTER);

			PlayerPrefHelper.setLevelUnLocked (PlayerPrefHelper.MODE_SHOOTER, 1);
			PlayerPrefHelper.setLevelUnLocked (PlayerPrefHelper.MODE_BAR_EDITION, 1);
            // gunSName needs at least one entry whenever this branch runs, or the index throws.
            PlayerPrefHelper.setGunUnLocked(gunSName[0]);
			PlayerPrefHelper.setGunSkinUnLocked(0, 0);
			Debug.Log (gunSName[0] + ",,,,---,,,," + 1);
		}
	}

    // Update is called once per frame
    void Update()
    {
        if (isLoading)
        {
            if (loadingAmount < 1)
            {
                // At 0.3 per second the bar fills in about 3.3 seconds, then drops back to 0 and
                // refills while loading continues.
                loadingAmount += Time.deltaTime * 0.3f;
                loadingBarImage.fillAmount = loadingAmount;
                // Maps a fill of 0..1 onto a glow x of -770..770: 0 gives -770, 0.5 gives 0 and 1
                // gives 770.
                float posX = loadingAmount * 2 * 770 - 770;
                Vector3 pos = new Vector3(posX, loadingBarGlow.localPosition.y, loadingBarGlow.localPosition.z);
                loadingBarGlow.localPosition = pos;
				// Pads single-digit levels: level 7 shows LEVEL 07, and level 12 shows LEVEL 12.
				if(PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL)<=9)
					levelnoText.text = "LEVEL 0"+PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL);
				else
					levelnoText.text = "LEVEL "+PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_LEVEL);

            }
            else
            {
                loadingAmount = 0;
            }
        }
    }

    void OpenLodingImage()
    {
        loadingImage.SetActive(true);
        isLoading = true;
        loadingAmount = 0;
    }
    public void CloseLodingImage()
    {
        loadingImage.SetActive(false);
        isLoading = false;
    }
    IEnumerator closeLodingScreen(float time)
    {
        yield return new WaitForSeconds(time);
        loadingImage.SetActive(false);
    }

    public void LoadLevel(string name)
    {
        OpenLodingImage();
        StartCoroutine(LoadLevelE(name));
    }
    IEnumerator LoadLevelE(string name)
    {
        yield return new WaitForSeconds(1);

       ao= SceneManager.LoadSceneAsync(name);
        ao.allowSceneActivation = false;
        while (!ao.isDone)
        {
            Debug.Log("1" + ao.progress);
            // Unity holds progress at 0.9 while allowSceneActivation is false, so this branch
            // releases the scene and hides the loading screen.
            if (ao.progress == 0.9f)
            {
                ao.allowSceneActivation = true;
                levelLoadProgress = 100;
                CloseLodingImage();
            }
            else
            {
                levelLoadProgress = ao.progress;
            }         
            yield return null; 
        }
    }

	public void LoadLevel(string name, LoadSceneMode loadSceneMode)
    {
        OpenLodingImage();
        StartCoroutine(LoadLevelE(name,loadSceneMode));
    }
    IEnumerator LoadLevelE(string name, LoadSceneMode loadSceneMode)
    {
        yield return new WaitForSeconds(1);

        ao = SceneManager.LoadSceneAsync(name, loadSceneMode);
        ao.allowSceneActivation = false;
        while (!ao.isDone)
        {
            Debug.Log("1" + ao.progress);
            if (ao.progress == 0.9f)
            {
                ao.allowSceneActivation = true;
                levelLoadProgress = 100;
            }
            else
            {
                levelLoadProgress = ao.progress;
            }
            yield return null;
        }
    }

    public void removeScene(int index)
    {
        // Accepts only indices below SceneManager.sceneCount: with two scenes loaded, 0 and 1 pass
        // and 2 is ignored.
        if (SceneManager.sceneCount - 1 >= index)
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(index));
        }
    }

	public void LoadMainMenu(bool isLevelOpen)
	{
	}
}
