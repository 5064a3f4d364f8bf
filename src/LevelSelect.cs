/*
 * Builds the level-select menu from saved PlayerPrefs and loads the chosen scene asynchronously
 * while filling a progress image. Start and SetModes1 map the saved "Mode" value onto
 * mainmenuSR.HomeMode. Start and SetLeveltoUnlockAll read the unlocked-level count into temp1,
 * then refresh the level buttons, their star icons and the best-time labels. ShowPrompt, LoadLevel
 * and ModeSelection all re-check the mode, and ShowPrompt and LoadLevel accept only level ids
 * below temp1. Every load path goes through the LoadAsynchronously coroutine, which drives
 * fillImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour
{
    /// <summary>
    /// Level buttons, indexed by level id. Each one needs at least nine children, because child
    /// indexes 1, 2 and 6 to 8 are toggled below.
    /// </summary>
    public GameObject[] ArrivalLevels;
    /// <summary>
    /// temp1 holds the saved "ArrivalLevelNum", the number of playable levels. ShowPrompt and
    /// LoadLevel reject ids that are not below it.
    /// </summary>
    [HideInInspector]
    public int temp1, temp2, temp3;
    public Text[] ArrivalbestTime;
    public Text[] LevelNames;
    public GameObject ArrivalLevel;
    public MainMenu mainmenuSR;
    public DOTweenAnimation[] LevelAnim;
    public GameObject LoadingMenuObj;
    /// <summary>
    /// The scene load in progress, kept so the coroutine can poll its progress each frame.
    /// </summary>
    AsyncOperation ao;
    public Image fillImage;
    public GameObject StartBtn;
    public Sprite[] levelsp;

    public GameObject coinPromptObj;

    void Start()
    {
        Debug.Log("unlock all Mission..........." + PlayerPrefs.GetInt("UnlockFullGame"));
        // A missing key and the value 1 both select Arrivial, and 4 selects FreeMode. Any other
        // stored value falls back to Arrivial and is rewritten as 1, so later reads agree.
        if (PlayerPrefs.GetInt("Mode") == 1 || !PlayerPrefs.HasKey("Mode"))
        {
            mainmenuSR.HomeMode = MainMenu.MenuMode.Arrivial;
        }
        else if (PlayerPrefs.GetInt("Mode") == 4)
        {
            mainmenuSR.HomeMode = MainMenu.MenuMode.FreeMode;
        }
        else
        {
            mainmenuSR.HomeMode = MainMenu.MenuMode.Arrivial;
            PlayerPrefs.SetInt("Mode", 1);
        }

        temp1 = PlayerPrefs.GetInt("ArrivalLevelNum");
        // The loop runs up to temp1, but the check below skips i == temp1, so only buttons 0 to
        // temp1-1 change. For example, temp1 = 3 updates buttons 0, 1 and 2.
        for (int i = 0; i <= temp1; i++)
        {

            if (temp1 > i)
            {
                // Only the last playable button, index 2 when temp1 = 3, gets the sprite
                // levelsp[0].
                if (i == temp1 - 1)
                {
                    ArrivalLevels[i].GetComponent<Image>().sprite = levelsp[0];
                }
                // Turns child 1 on and child 2 off for every playable level.
                ArrivalLevels[i].transform.GetChild(1).gameObject.SetActive(true);
                ArrivalLevels[i].transform.GetChild(2).gameObject.SetActive(false);
                // Star count 3, 2 or 1 turns on that many of children 6 to 8. Any other value,
                // including 0 for an unsaved key, leaves all three as they are in the scene.
                if (PlayerPrefs.GetInt("LevelStarAR" + i.ToString()) == 3)
                {
                    ArrivalLevels[i].transform.GetChild(6).gameObject.SetActive(true);
                    ArrivalLevels[i].transform.GetChild(7).gameObject.SetActive(true);
                    ArrivalLevels[i].transform.GetChild(8).gameObject.SetActive(true);
                    Debug.Log("show Callaa");
                }
                else if (PlayerPrefs.GetInt("LevelStarAR" + i.ToString()) == 2)
                {
                    ArrivalLevels[i].transform.GetChild(6).gameObject.SetActive(true);
                    ArrivalLevels[i].transform.GetChild(7).gameObject.SetActive(true);
                    ArrivalLevels[i].transform.GetChild(8).gameObject.SetActive(false);
                }
                else if (PlayerPrefs.GetInt("LevelStarAR" + i.ToString()) == 1)
                {
                    ArrivalLevels[i].transform.GetChild(6).gameObject.SetActive(true);
                    ArrivalLevels[i].transform.GetChild(7).gameObject.SetActive(false);
                    ArrivalLevels[i].transform.GetChild(8).gameObject.SetActive(false);
                }

            }
        }




        // Formats each saved best time as mm:ss with zero-padding. For example, minutes 3 and
        // seconds 7.6 become "03:07". Seconds are floored, while minutes are printed exactly as
        // stored.
        for (int i = 0; i < ArrivalbestTime.Length; i++)
        {
            float Minutes = PlayerPrefs.GetFloat("ArrivalMinutes" + i.ToString());
            float Seconds = PlayerPrefs.GetFloat("ArrivalSeconds" + i.ToString());

            string t1 = Minutes.ToString();
            string t2 = Mathf.Floor(Seconds).ToString();
            if (Minutes < 10)
            {
                t1 = "0" + Minutes.ToString();
            }
            if (Seconds < 10)
            {
                t2 = "0" + Mathf.Floor(Seconds).ToString();
            }
            ArrivalbestTime[i].text = t1 + ":" + t2;
        }
    }
    /// <summary>
    /// Reloads temp1 and runs the same button, star and time refresh as Start. Call it after
    /// "ArrivalLevelNum" changes so the menu and the id limit stay in sync.
    /// </summary>
    public void SetLeveltoUnlockAll()
    {
        temp1 = PlayerPrefs.GetInt("ArrivalLevelNum");
        for (int i = 0; i <= temp1; i++)
        {

            if (temp1 > i)
            {
                if (i == temp1 - 1)
                {
                    ArrivalLevels[i].GetComponent<Image>().sprite = levelsp[0];
                }
                ArrivalLevels[i].transform.GetChild(1).gameObject.SetActive(true);
                ArrivalLevels[i].transform.GetChild(2).gameObject.SetActive(false);
                if (PlayerPrefs.GetInt("LevelStarAR" + i.ToString()) == 3)
                {
                    ArrivalLevels[i].transform.GetChild(6).gameObject.SetActive(true);
                    ArrivalLevels[i].transform.GetChild(7).gameObject.SetActive(true);
                    ArrivalLevels[i].transform.GetChild(8).gameObject.SetActive(true);
                    Debug.Log("show Callaa");
                }
                else if (PlayerPrefs.GetInt("LevelStarAR" + i.ToString()) == 2)
                {
                    ArrivalLevels[i].transform.GetChild(6).gameObject.SetActive(true);
                    ArrivalLevels[i].transform.GetChild(7).gameObject.SetActive(true);
                    ArrivalLevels[i].transform.GetChild(8).gameObject.SetActive(false);
                }
                else if (PlayerPrefs.GetInt("LevelStarAR" + i.ToString()) == 1)
                {
                    ArrivalLevels[i].transform.GetChild(6).gameObject.SetActive(true);
                    ArrivalLevels[i].transform.GetChild(7).gameObject.SetActive(false);
                    ArrivalLevels[i].transform.GetChild(8).gameObject.SetActive(false);
                }

            }
        }




        for (int i = 0; i < ArrivalbestTime.Length; i++)
        {
            float Minutes = PlayerPrefs.GetFloat("ArrivalMinutes" + i.ToString());
            float Seconds = PlayerPrefs.GetFloat("ArrivalSeconds" + i.ToString());

            string t1 = Minutes.ToString();
            string t2 = Mathf.Floor(Seconds).ToString();
            if (Minutes < 10)
            {
                t1 = "0" + Minutes.ToString();
            }
            if (Seconds < 10)
            {
                t2 = "0" + Mathf.Floor(Seconds).ToString();
            }
            ArrivalbestTime[i].text = t1 + ":" + t2;
        }

    }

    public void ContinueMenu()
    {
        // Loads "Play2" directly, with no mode or id check.
        StartCoroutine(LoadAsynchronously("Play2"));
    }
    public void SetModes1()
    {
        // Uses the same mode mapping as Start. A stored 5, which ModeSelection writes for
        // Training, is rewritten to 1 here, so callers then treat it as Arrivial.
        if (PlayerPrefs.GetInt("Mode") == 1 || !PlayerPrefs.HasKey("Mode"))
        {
            mainmenuSR.HomeMode = MainMenu.MenuMode.Arrivial;
        }
        else if (PlayerPrefs.GetInt("Mode") == 4)
        {
            mainmenuSR.HomeMode = MainMenu.MenuMode.FreeMode;
        }
        else
        {
            mainmenuSR.HomeMode = MainMenu.MenuMode.Arrivial;
            PlayerPrefs.SetInt("Mode", 1);
        }
    }

    public void ShowPrompt(int id)
    {
        SetModes1();
        if (mainmenuSR.HomeMode == MainMenu.MenuMode.Arrivial)
        {
            // Stores the id only when it is playable, so OkPrompt and CancelPrompt read the last
            // accepted id back from PlayerPrefs.
            if (id < temp1)
            {
                PlayerPrefs.SetInt("ArrivalLevelID", id);
                coinPromptObj.SetActive(true);
            }
        }
    }
    public void OkPrompt()
    {
        coinPromptObj.SetActive(false);
        LoadLevel(PlayerPrefs.GetInt("ArrivalLevelID"));
    }
    /// <summary>
    /// Does the same as OkPrompt: it closes the prompt and loads the stored level.
    /// </summary>
    public void CancelPrompt()
    {
        coinPromptObj.SetActive(false);
        LoadLevel(PlayerPrefs.GetInt("ArrivalLevelID"));
    }

    public void LoadLevel(int id)
    {
        SetModes1();
        // In Arrivial mode, an id at or above temp1 does nothing. FreeMode loads "Play2" for any
        // id without storing it.
        if (mainmenuSR.HomeMode == MainMenu.MenuMode.Arrivial)
        {
            if (id < temp1)
            {
                PlayerPrefs.SetInt("ArrivalLevelID", id);
                // Plays every menu tween in reverse before the scene load starts.
                for (int i = 0; i < LevelAnim.Length; i++)
                {
                    LevelAnim[i].DOPlayBackwards();
                }
                StartCoroutine(LoadAsynchronously("Play2"));
            }
        }
        else if (mainmenuSR.HomeMode == MainMenu.MenuMode.FreeMode)
        {
            StartCoroutine(LoadAsynchronously("Play2"));
        }
    }

    IEnumerator LoadAsynchronously(string levelName)
    {
        ao = SceneManager.LoadSceneAsync(levelName);
        LoadingMenuObj.SetActive(true);
        // Yields once per frame until the load finishes, copying progress (0 to 1) into the fill
        // image. LoadingMenuObj stays active, because this object is unloaded with the old scene.
        while (!ao.isDone)
        {
            fillImage.fillAmount = ao.progress;
            yield return null;
        }
    }

    public void LoadLevelGO()
    {
        for (int i = 0; i < LevelAnim.Length; i++)
        {
            LevelAnim[i].DOPlayBackwards();
        }
        StartCoroutine(LoadAsynchronously("Play2"));
    }

    /// <summary>
    /// The accepted names are exactly "Arrival", "FreeMode" and "Training". Any other string
    /// changes nothing.
    /// </summary>
    public void ModeSelection(string name)
    {
        if (name == "Arrival")
        {
            mainmenuSR.HomeMode = MainMenu.MenuMode.Arrivial;
            PlayerPrefs.SetInt("Mode", 1);
            // Arrival stays in this scene: it shows the first tween group, hides the second, and
            // switches the menu to the level list.
            LevelAnim[0].DORestart(false);
            LevelAnim[1].DOPlayBackwards();
            mainmenuSR.ModetoLevelMenu();
        }
        else if (name == "FreeMode")
        {
            mainmenuSR.HomeMode = MainMenu.MenuMode.FreeMode;
            PlayerPrefs.SetInt("Mode", 4);
            ArrivalLevel.SetActive(false);
            LevelAnim[0].DOPlayBackwards();
            LevelAnim[1].DORestart(false);
            mainmenuSR.loadingTxt.SetActive(false);
            // FreeMode hides the level list and starts "Play2" at once, without choosing a level.
            LoadLevelGO();
        }
        else if (name == "Training")
        {
            mainmenuSR.HomeMode = MainMenu.MenuMode.Training;
            PlayerPrefs.SetInt("Mode", 5);
            ArrivalLevel.SetActive(false);
            LevelAnim[0].DOPlayBackwards();
            LevelAnim[1].DORestart(false);
            mainmenuSR.loadingTxt.SetActive(false);
            // Training saves mode 5 and reloads the "MainMenu" scene instead of "Play2".
            StartCoroutine(LoadAsynchronously("MainMenu"));
        }
    }
}
