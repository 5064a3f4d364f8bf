/*
 * Drives the weapon shop. Each gun button selects a gun, shows whether it is locked and what it
 * costs, and spawns a preview model with the saved skin material. Awake caches each button's child
 * widgets and wires the click handlers. OnEnable refreshes the skin thumbnails and reselects the
 * saved gun index. buttonClick is the hub: the coin purchase and the store-success callbacks run
 * it again after saving to PlayerPrefs, so the price, lock and preview UI match the stored state.
 * Each selection ends by calling the upgrade system's gunChange.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunSelection : MonoBehaviour
{
    public MainMenuManager manager;
    public AudioSource audioSource;
    public UpgradeSystem _upgradeSystem;



    public Text GunNameText;

    [Header("Guns")]
    public Gun[] allGuns;
    public GameObject[] gunPrefabs;


    [Header("Gun selection UI")]
    public GameObject[] buttonsObject;

    public Sprite selectedSprite;
    public Sprite deSelectedSprite;
    private Image[] buttonBackImages;
    private Text[] buttonGunNameText;
    private Image[] buttonGunImage;
    private GameObject[] buttonLockObject;
    Button[] button;

    public RectTransform Panel;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public GameObject buyButton;
    public GameObject NotEnoughMoney_Prompt;
    public GameObject unLockedButtons;
    public GameObject skinSelectionButton;

    [Header("Buy With doller button")]
    public GameObject buyWithDollerButton;
    public Text buyWithDollerAmountText;

    [Header("IAP")]
    public ShopeManager _Shope;


    [HideInInspector]
    public int currentGunSelection;
    [HideInInspector]
    public GameObject gun;

    void Awake()
    {
        // These caches are indexed in step with buttonsObject. allGuns is read with the same
        // index, so it needs at least as many entries as there are buttons.
        button = new Button[buttonsObject.Length];
        buttonBackImages = new Image[buttonsObject.Length];
        buttonGunNameText = new Text[buttonsObject.Length];
        buttonGunImage = new Image[buttonsObject.Length];
        buttonLockObject = new GameObject[buttonsObject.Length];
        for (int i = 0; i < buttonsObject.Length; i++)
        {
            Debug.Log("Button ");
            button[i] = buttonsObject[i].GetComponent<Button>();
            buttonBackImages[i] = buttonsObject[i].GetComponent<Image>();
            // Each button's first child must hold, in order, the lock icon, the gun image and the
            // name text. A different child order picks up the wrong component.
            Transform lockPanel = buttonsObject[i].transform.GetChild(0);
            buttonLockObject[i] = lockPanel.GetChild(0).gameObject;
            buttonGunImage[i] = lockPanel.GetChild(1).GetComponent<Image>();
            buttonGunNameText[i] = lockPanel.GetChild(2).GetComponent<Text>();
            buttonGunNameText[i].text = allGuns[i].GunName;
        }
        CheackGunLockedOrNot();
        // There is one handler per fixed index, so buttonsObject needs at least five entries. Each
        // lambda captures a constant, not a loop variable.
        button[0].onClick.AddListener(() =>
        {
            Debug.Log("Button clicked::" + 0);
            buttonClick(0);
        });
        button[1].onClick.AddListener(() =>
        {
            Debug.Log("Button clicked::" + 1);
            buttonClick(1);
        });
        button[2].onClick.AddListener(() =>
        {
            Debug.Log("Button clicked::" + 2);
            buttonClick(2);
        });
        button[3].onClick.AddListener(() =>
        {
            Debug.Log("Button clicked::" + 3);
            buttonClick(3);
        });
        button[4].onClick.AddListener(() =>
        {
            Debug.Log("Button clicked::" + 3);
            buttonClick(4);
        });
        addEventOnButton();
    }

    private void OnEnable()
    {
        for (int i = 0; i < buttonsObject.Length; i++)
        {
            // Each thumbnail uses the skin index saved for that gun, so every gun's skinsImage
            // must have an entry at that index.
            buttonGunImage[i].sprite = allGuns[i].skinsImage[PlayerPrefHelper.getGunSkinIndex(i)];
        }
        Debug.Log("material changein gun->" + PlayerPrefHelper.getGunSkinIndex(PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX)));
        // Reselects the saved gun every time the panel is shown, which rebuilds the preview, the
        // price and the button highlight.
        buttonClick(PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX));
    }

    void addEventOnButton()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // The left arrow shows while the scroll panel's x is below 270. The right arrow hides once
        // x drops below -270. At x 0 both arrows show, at x 300 only the right one shows, and at x
        // -300 only the left one shows.
        if (Panel.localPosition.x < 270)
        {
            leftArrow.SetActive(true);
        }
        else
        {
            leftArrow.SetActive(false);
        }
        if (Panel.localPosition.x < -270)
        {
            rightArrow.SetActive(false);
        }
        else
        {
            rightArrow.SetActive(true);
        }
    }

    void CheackGunLockedOrNot()
    {
        for (int i = 0; i < buttonLockObject.Length; i++)
        {
            // Unlock state is looked up by the gun's name, not by its index.
            if (PlayerPrefHelper.isGunUnlocked(allGuns[i].GunName))
            {
                buttonLockObject[i].SetActive(false);
            }
            else
            {
                buttonLockObject[i].SetActive(true);
            }
        }
    }

    void buttonClick(int buttonNo)
    {
        NotEnoughMoney_Prompt.SetActive(false);
        // Gun index 4 hides the skin selection button; every other index shows it.
        if (buttonNo == 4)
        {
            skinSelectionButton.SetActive(false);
        }
        else
        {
            skinSelectionButton.SetActive(true);
        }
        // Only indexes 3 and 4 offer a real-money price. The owned branch below hides that button
        // again.
        if (buttonNo == 3 || buttonNo == 4)
        {
            buyWithDollerButton.SetActive(true);
            Debug.Log("Buy with doller");
            buyWithDollerAmountText.text = allGuns[buttonNo].GunRealMoney + string.Empty;
        }
        else
        {
            buyWithDollerButton.SetActive(false);

        }
        // A gun counts as owned when it is saved as unlocked or its coin price is 0. Only then is
        // it saved as the selected gun, so picking a locked gun leaves the stored selection
        // unchanged.
        if (PlayerPrefHelper.isGunUnlocked(allGuns[buttonNo].GunName) || allGuns[buttonNo].GunMoney==0)
        {
            PlayerPrefs.SetInt(PlayerPrefHelper.SELECTED_GUN_INDEX, buttonNo);
            buyButton.SetActive(false);
            unLockedButtons.SetActive(true);

            buyWithDollerButton.SetActive(false);
        }
        else
        {

            // Child 1 shows 1.5 times the coin price and child 2 shows the price itself. With
            // GunMoney 2000 they read 3000 and 2000.
            buyButton.transform.GetChild(1).GetComponent<Text>().text = (1.5 * allGuns[buttonNo].GunMoney) + string.Empty;
            buyButton.transform.GetChild(2).GetComponent<Text>().text = (allGuns[buttonNo].GunMoney) + string.Empty;
            buyButton.SetActive(true);
            unLockedButtons.SetActive(false);
        }
        currentGunSelection = buttonNo;
        Debug.Log("button clicked" + PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX));
        for (int i = 0; i < buttonsObject.Length; i++)
        {
            if (i == buttonNo)
            {
                buttonBackImages[i].sprite = selectedSprite;
            }
            else
            {
                buttonBackImages[i].sprite = deSelectedSprite;
            }
        }

        // The previous preview is destroyed before the new one is spawned, so each selection
        // leaves one model under the spawn point.
        if (gun != null)
        {
            Destroy(gun);
            Debug.Log("Destroy gun");
        }
        gun = Instantiate(gunPrefabs[currentGunSelection], manager.GunSpownPoint.transform);
        GunNameText.text = allGuns[currentGunSelection].GunName;
        audioSource.PlayOneShot(allGuns[currentGunSelection].shootAudioClip);
        
        
        // The skin index saved for this gun picks the material, and that material is put on every
        // MeshRenderer in the spawned model.
        Material material= allGuns[currentGunSelection].skins[PlayerPrefHelper.getGunSkinIndex(currentGunSelection)];
        MeshRenderer[] meshes = gun.GetComponentsInChildren<MeshRenderer>();
        foreach (var item in meshes)
        {
            item.material = material;
        }

        _upgradeSystem.gunChange();
    }
    public void buyGun()
    {
        Debug.Log("buy Gun clicked :::"+ currentGunSelection);
        // When coins cover the price, the gun is unlocked along with skin 0 and the price is
        // deducted. buttonClick then runs again, so the now-owned gun is saved as selected and the
        // buy button hides. For example, 2500 coins and price 2000 leave 500.
        if(allGuns[currentGunSelection].GunMoney <= PlayerPrefHelper.getGameMoney())
        {
            PlayerPrefHelper.setGunUnLocked(allGuns[currentGunSelection].GunName);
            PlayerPrefHelper.setGunSkinUnLocked(currentGunSelection,0);
            PlayerPrefHelper.setGameMoney(PlayerPrefHelper.getGameMoney() - allGuns[currentGunSelection].GunMoney);
            buttonClick(currentGunSelection);
            CheackGunLockedOrNot();

            Check_Achievements._Instance.UnlockAchievements(Check_Achievements._Instance.Weapon_master,Check_Achievements._Instance.Weapon_master_ID);
            // Every coin purchase triggers the first achievement. Buying the last gun in allGuns
            // also triggers the second.
            if(currentGunSelection== allGuns.Length - 1)
            {
                Check_Achievements._Instance.UnlockAchievements(Check_Achievements._Instance.Weapon_expert, Check_Achievements._Instance.Weapon_expert_ID);
            }
        }
        else
        {
            NotEnoughMoney_Prompt.SetActive(true);
        }
    }

    public void buyGunWithCoin()
    {
        // Only indexes 3 and 4 map to store requests; any other selection does nothing.
        if(currentGunSelection==3)
        {
            _Shope.requestUnlock_gun4();
        }
        if (currentGunSelection == 4)
        {
            _Shope.requestUnlock_gun5();
        }
    }
    /// <summary>
    /// Unlocks skin 0 for the current gun without refreshing any UI.
    /// </summary>
    public void succesBuyGunWithCoin1()
    {
        PlayerPrefHelper.setGunSkinUnLocked(currentGunSelection, 0);
    }
    public void succesBuyGunWithCoin()
    {
        // Does the same skin unlock, then reruns selection and the lock icons so the buttons
        // reflect the saved state.
        PlayerPrefHelper.setGunSkinUnLocked(currentGunSelection, 0);
        buttonClick(currentGunSelection);
        CheackGunLockedOrNot();
    }
}
