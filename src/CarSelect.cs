/*
 * Drives the garage screen, where one car model, its name, price and feature panel are shown at a
 * time, indexed by ID. Ownership and coins live in PlayerPrefs: "CarN" equal to 3 marks car N as
 * owned, "Tcoins" holds the balance and "CarID" holds the car on show. NextCar and PrevCar move ID
 * and refresh the view, BuyCar spends coins, and SelectCar hands an owned car to MainMenu.
 * ModeSelection either opens the garage or loads a scene through LoadAsynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarSelect : MonoBehaviour
{

    public GameObject[] cars;
    public Transform point;
    public Transform point2;
    /// <summary>
    /// Price per car, indexed in step with cars, Names and CarFeatures; each of these arrays needs
    /// an entry for every index in cars.
    /// </summary>
    public int[] Values;
    public string[] Names;
    public GameObject[] CarFeatures;
    public GameObject Lock;
    public GameObject Buy;
    public GameObject Select;
    public GameObject PrevBtn;
    public GameObject NextBtn;

    /// <summary>
    /// Index of the car on show; every array lookup and every "CarN" key in this class is built
    /// from it.
    /// </summary>
    private int ID;

    public Text TotalScore;
    public Text TotalScore2,TotalScore3,TotalScore4;
    public Text CarValue;
    public Text playerName;
    public GameObject CarSelectObj;
    public GameObject LevelPgObj;
    public MainMenu gamemanagerObj;
    public GameObject LoadingMenuObj;
    public DOTweenAnimation[] powerAnim;
    public DOTweenAnimation preanim;
    public DOTweenAnimation nextanim;
    AsyncOperation ao;
    public Image fillImage;
    GameObject tempG;
    public GameObject[] respawns;
    // Use this for initialization
    void Start()
    {
        gamemanagerObj = FindObjectOfType<MainMenu>();

        if (PlayerPrefs.GetInt("FirstRun") != 3)
        {
            PlayerPrefs.SetInt("Car0", 3);
            PlayerPrefs.SetInt("FirstRun", 3);
        }
        // Car 0 is marked owned on every start, not only the first, so there is always one car
        // that can be selected.
        PlayerPrefs.SetInt("Car0", 3);
        SetTotalcoins();

        // The default 0 shows the first car with Prev hidden; the stored value has to lie within 0
        // to cars.Length - 1 for the lookups below.
        ID = PlayerPrefs.GetInt("CarID");
        if (ID == 0)
        {
            PrevBtn.SetActive(false);
        }

        if (ID == cars.Length - 1)
        {
            NextBtn.SetActive(false);
        }

        for (int i = 0; i < cars.Length; i++)
        {
            cars[i].SetActive(false);
        }
        // The car on show is placed at height 0, keeping its X and Z.
        cars[ID].transform.position = new Vector3(cars[ID].transform.position.x, 0, cars[ID].transform.position.z);

        cars[ID].SetActive(true);


        TotalScore.text = PlayerPrefs.GetInt("Tcoins").ToString();

        // Owned cars hide the price panel; others show it as "$ " plus the price, for example "$
        // 300".
        if (PlayerPrefs.GetInt("Car" + ID.ToString()) == 3)
        {
            CarValue.text = string.Empty;
            CarValue.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            CarValue.text = "$ " + Values[ID].ToString();
            CarValue.transform.parent.gameObject.SetActive(true);
        }

        playerName.text = string.Empty + Names[ID];

        for (int i = 0; i < CarFeatures.Length; i++)
        {
            CarFeatures[i].SetActive(false);
        }

        CarFeatures[ID].SetActive(true);

        if (PlayerPrefs.GetInt("Car" + ID.ToString()) == 3)
        {
            Buy.SetActive(false);
        }
        else
        {
            Buy.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetTotalcoins()
    {
        TotalScore.text = PlayerPrefs.GetInt("Tcoins").ToString();
        TotalScore2.text = PlayerPrefs.GetInt("Tcoins").ToString();
       TotalScore3.text = PlayerPrefs.GetInt("Tcoins").ToString();
		TotalScore4.text = PlayerPrefs.GetInt("Tcoins").ToString();
    }
    public void NextCar()
    {
        // At the last car a click only hides Next, so with three cars Next stays visible on ID 2
        // until it is pressed once more.
        if (ID < cars.Length - 1)
        {
            ID++;

            if (!PrevBtn.activeSelf)
            {
                PrevBtn.SetActive(true);
                // Showing Prev again replays its appear tween from the start.
                preanim.DORestart(false);
            }

            // CarID is saved on every step, so browsing alone changes the stored car even if
            // SelectCar is never called.
            PlayerPrefs.SetInt("CarID", ID);


            for (int i = 0; i < cars.Length; i++)
            {
                cars[i].SetActive(false);
            }

            cars[ID].transform.position = new Vector3(cars[ID].transform.position.x, 0, cars[ID].transform.position.z);
            cars[ID].SetActive(true);


            if (PlayerPrefs.GetInt("Car" + ID.ToString()) == 3)
            {
                Buy.SetActive(false);
            }
            else
            {
                Buy.SetActive(true);
            }


            if (PlayerPrefs.GetInt("Car" + ID.ToString()) == 3)
            {
                CarValue.text = string.Empty;
                CarValue.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                CarValue.text = "$ " + Values[ID].ToString();
                CarValue.transform.parent.gameObject.SetActive(true);
            }

            playerName.text = string.Empty + Names[ID];

            for (int i = 0; i < CarFeatures.Length; i++)
            {
                CarFeatures[i].SetActive(false);
            }

            CarFeatures[ID].SetActive(true);
        }
        else
        {
            NextBtn.SetActive(false);

        }
    }

    public void PrevCar()
    {
        // Mirrors NextCar: at ID 0 a click only hides Prev.
        if (ID > 0)
        {
            ID--;

            if (!NextBtn.activeSelf)
            {
                NextBtn.SetActive(true);
                nextanim.DORestart(false);
            }
            PlayerPrefs.SetInt("CarID", ID);

            for (int i = 0; i < cars.Length; i++)
            {
                cars[i].SetActive(false);
            }


            cars[ID].transform.position = new Vector3(cars[ID].transform.position.x, 0, cars[ID].transform.position.z);
            cars[ID].SetActive(true);
            if (PlayerPrefs.GetInt("Car" + ID.ToString()) == 3)
            {
                Buy.SetActive(false);
            }
            else
            {
                Buy.SetActive(true);
            }

            if (PlayerPrefs.GetInt("Car" + ID.ToString()) == 3)
            {
                CarValue.text = string.Empty;
                CarValue.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                CarValue.text = "$ " + Values[ID].ToString();
                CarValue.transform.parent.gameObject.SetActive(true);
            }

            playerName.text = string.Empty + Names[ID];

            for (int i = 0; i < CarFeatures.Length; i++)
            {
                CarFeatures[i].SetActive(false);
            }

            CarFeatures[ID].SetActive(true);
        }
        else
        {
            PrevBtn.SetActive(false);
        }

    }

    /// <summary>
    /// Deactivates every object in powerAnim; nothing is shown here.
    /// </summary>
    public void showPowerOnStart()
    {

        for (int i = 0; i < powerAnim.Length; i++)
        {
            powerAnim[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unowned cars are ignored; an owned one is saved as CarID and MainMenu moves on to the level
    /// menu.
    /// </summary>
    public void SelectCar()
    {
        if (PlayerPrefs.GetInt("Car" + ID.ToString()) == 3)
        {
            PlayerPrefs.SetInt("CarID", ID);
            gamemanagerObj.GarageSeltoLevelMenu();
        }
    }

    public void BuyCar()
    {
        // With 500 coins and a price of 300, the car becomes owned and 200 coins remain; a price
        // above the balance opens MainMenu's buy prompt instead.
        if (Values[ID] <= PlayerPrefs.GetInt("Tcoins"))
        {
            PlayerPrefs.SetInt("Car" + ID.ToString(), 3);
            PlayerPrefs.SetInt("Tcoins", PlayerPrefs.GetInt("Tcoins") - Values[ID]);
            Buy.SetActive(false);
            TotalScore.text = PlayerPrefs.GetInt("Tcoins").ToString();

            // The flag was just set to 3, so this branch hides the price panel.
            if (PlayerPrefs.GetInt("Car" + ID.ToString()) == 3)
            {
                CarValue.text = string.Empty;
                CarValue.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                CarValue.text = "$ " + Values[ID].ToString();
                CarValue.transform.parent.gameObject.SetActive(true);
            }

        }
        else
        {
            gamemanagerObj.BuyPromptShow();
        }
    }

    /// <summary>
    /// Shows the loading menu and copies the load progress into the fill image once per frame until
    /// the scene is done.
    /// </summary>
    IEnumerator LoadAsynchronously(string levelName)
    {
        ao = SceneManager.LoadSceneAsync(levelName);
        LoadingMenuObj.SetActive(true);
        while (!ao.isDone)
        {
            fillImage.fillAmount = ao.progress;
            yield return null;
        }

    }

    /// <summary>
    /// The name picks the value stored under "Mode": Arrival 1, FreeMode 4, Training 5; any other
    /// name does nothing. Arrival goes on to the garage, while the other two load a scene at once.
    /// </summary>
    public void ModeSelection(string name)
    {
        if (name == "Arrival")
        {
            gamemanagerObj.HomeMode = MainMenu.MenuMode.Arrivial;
            PlayerPrefs.SetInt("Mode", 1);
            gamemanagerObj.ModetoGarageSelMenu();
        }
        else if (name == "FreeMode")
        {
            gamemanagerObj.loadingTxt.SetActive(false);
            gamemanagerObj.HomeMode = MainMenu.MenuMode.FreeMode;
            PlayerPrefs.SetInt("Mode", 4);
            StartCoroutine(LoadAsynchronously("Play2"));
        }
        else if (name == "Training")
        {
            gamemanagerObj.loadingTxt.SetActive(false);
            Debug.Log("Training Mode Selection");
            gamemanagerObj.HomeMode = MainMenu.MenuMode.Training;
            PlayerPrefs.SetInt("Mode", 5);
            PlayerPrefs.SetInt(PlayerPrefHelper.CURRENT_MODE, PlayerPrefHelper.MODE_SHOOTER);
            StartCoroutine(LoadAsynchronously("MainMenu"));
        }
    }
}
