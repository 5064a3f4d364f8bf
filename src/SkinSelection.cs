/*
 * Runs the skin panel for the saved gun. OnEnable reads the gun and its saved skin, sizes the
 * panel for a gun with 4, 5 or 6 skins, shows one button per skin and calls buttonClick, the
 * shared refresh path. buttonClick previews the skin's material on the displayed gun, toggles the
 * select and buy buttons, highlights the pressed button and hides the buy-all button once every
 * skin is unlocked. While the panel is enabled, Update slides the gun view toward a raised height,
 * and OnDisable puts it back. Buying a skin and a completed all-skins purchase both end by calling
 * buttonClick again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;
public class SkinSelection : MonoBehaviour
{
    public MainMenuManager manager;
    public GunSelection gunSelection;


    public Text GunNameText, SkinNameText;
    [Header("Buttons")]
    public GameObject selectButton;
    public Text skinBuyMoneyText;
    public GameObject buyButton;
    public GameObject notEnaughCoin;
    public GameObject unlockAllskinButton;

    [Header("Gun selection UI")]
    public GameObject[] buttonsObject;
    public Sprite selectedSprite;
    public Sprite deSelectedSprite;

    public float selectedWidth;
    public float deselectedWidth;

    public float changePostionInY;
    public float defaultPostionInY;

    [Header("IAP")]
    public ShopeManager _shope;
    private RectTransform rectTransform;

    private Vector3 yPostion;

    /// <summary>
    /// Parallel to buttonsObject by index: a button's own Image is its background, and its first
    /// child's Image shows the skin.
    /// </summary>
    Image[] buttonBackImages,gunskinImages;
    Button[] button;
    private int currentGunSkinIndex;
    private int currentGunIndex;

    private bool isAllSkinUnlocked;

    private void Awake()
    {
        // Falls back to a scene lookup when these references are not set in the inspector.
        if (manager == null)
        {
            manager = FindObjectOfType<MainMenuManager>();
        }
        if (gunSelection == null)
        {
            gunSelection = FindObjectOfType<GunSelection>();
        }

        button = new Button[buttonsObject.Length];
        buttonBackImages = new Image[buttonsObject.Length];
        gunskinImages = new Image[buttonsObject.Length];

        for (int i = 0; i < buttonsObject.Length; i++)
        {
            button[i] = buttonsObject[i].GetComponent<Button>();
            buttonBackImages[i] = buttonsObject[i].GetComponent<Image>();
            gunskinImages[i] = buttonsObject[i].transform.GetChild(0).GetComponent<Image>();
        }
        // Listeners are wired for indexes 0 to 5, so buttonsObject needs at least six entries.
        button[0].onClick.AddListener(() => {
            Debug.Log("Button clicked::" + 0);
            buttonClick(0);
        });
        button[1].onClick.AddListener(() => {
            Debug.Log("Button clicked::" + 1);
            buttonClick(1);
        });
        button[2].onClick.AddListener(() => {
            Debug.Log("Button clicked::" + 2);
            buttonClick(2);
        });
        button[3].onClick.AddListener(() => {
            Debug.Log("Button clicked::" + 3);
            buttonClick(3);
        });
        button[4].onClick.AddListener(() => {
            Debug.Log("Button clicked::" + 3);
            buttonClick(4);
        });
        button[5].onClick.AddListener(() => {
            Debug.Log("Button clicked::" + 3);
            buttonClick(5);
        });
    }

    void buttonClick(int buttonNo)
    {
        currentGunSkinIndex = buttonNo;
        // currentGunIndex must be set before this runs; OnEnable sets it before its first call.
        SkinNameText.text = gunSelection.allGuns[currentGunIndex].skinNames[currentGunSkinIndex];
        skinBuyMoneyText.text = gunSelection.allGuns[currentGunIndex].SkinMoney[currentGunSkinIndex]+"";

        Material gunMaterial = gunSelection.allGuns[currentGunIndex].skins[buttonNo];
        // The preview replaces the material on every MeshRenderer under the shown gun, whether or
        // not the skin is unlocked or saved.
        foreach (var i in gunSelection.gun.GetComponentsInChildren<MeshRenderer>())
        {
            i.material = gunMaterial;
        }

        if (PlayerPrefHelper.isGunSkinUnLocked(currentGunIndex, currentGunSkinIndex))
        {
            selectButton.SetActive(true);
            buyButton.SetActive(false);
        }
        else
        {
            selectButton.SetActive(false);
            buyButton.SetActive(true);
        }
        for (int i = 0; i < buttonsObject.Length; i++)
        {
            if (i == buttonNo)
            {
                buttonBackImages[i].sprite = selectedSprite;
                buttonBackImages[i].rectTransform.sizeDelta = new Vector2(selectedWidth, buttonBackImages[i].rectTransform.sizeDelta.y);
            }
            else
            {
                buttonBackImages[i].sprite = deSelectedSprite;
                buttonBackImages[i].rectTransform.sizeDelta = new Vector2(deselectedWidth, buttonBackImages[i].rectTransform.sizeDelta.y);
            }
        }

        // Counts the current gun's unlocked skins; when all are unlocked, e.g. 4 of 4, the buy-all
        // button hides.
        int unLockSkin = 0;
        for (int i = 0; i < gunSelection.allGuns[currentGunIndex].skins.Length; i++)
        {
            gunskinImages[i].sprite = gunSelection.allGuns[currentGunIndex].skinsImage[i];
            if (PlayerPrefHelper.isGunSkinUnLocked(currentGunIndex, i))
            {
                unLockSkin++;
            }
            Debug.Log("unlock skin count::"+unLockSkin);
        }

        if (unLockSkin == gunSelection.allGuns[currentGunIndex].skins.Length)
        {
            unlockAllskinButton.SetActive(false);
            isAllSkinUnlocked = true;
        }else
        {
            unlockAllskinButton.SetActive(true);
            isAllSkinUnlocked = false;
        }
    }

    private void OnEnable()
    {
        Vector3 currentGunViewPosition = manager.GunView.transform.position;
        // Keeps the gun view's x, takes changePostionInY as the target y and uses a fixed z of
        // -9.25; Update lerps toward this point.
        yPostion = new Vector3(currentGunViewPosition.x, changePostionInY, -9.25f);

        int gunIndex = PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX);
        currentGunIndex = gunIndex;
        int skinIndex = PlayerPrefHelper.getGunSkinIndex(gunIndex);

        for (int i = 0; i < gunSelection.allGuns[gunIndex].skins.Length; i++)
        {
            gunskinImages[i].sprite = gunSelection.allGuns[gunIndex].skinsImage[i];
        }

        GunNameText.text = gunSelection.GunNameText.text; 
        buttonClick(skinIndex);



        //setting panel hiearcy
        rectTransform = GetComponent<RectTransform>();


        // The panel's bottom offset depends on the skin count: 4, 5 and 6 skins give -198, -470
        // and -736, and any other count leaves the offsets unchanged.
        switch (gunSelection.allGuns[gunIndex].skins.Length)
        {
            case 4:

                rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, -198);
                rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, 0);

                break;
            case 5:

                rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, -470);
                rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, 0);

                break;
            case 6:

                rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, -736);
                rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, 0);

                break; 
        }

        // Only the first skins.Length buttons are activated; the rest keep their current active
        // state.
        for (int i = 0; i < gunSelection.allGuns[gunIndex].skins.Length; i++)
        {
            Debug.Log("Active object" + i);
            buttonsObject[i].SetActive(true);
        }
    }

    private void Update()
    {
        // Each frame covers 5 × deltaTime of the remaining distance, about 8% at 60 fps, so the
        // view eases in and never flags an end.
        manager.GunView.transform.position = Vector3.Lerp(manager.GunView.transform.position,  yPostion, Time.deltaTime*5);
    }

    private void OnDisable()
    {
        // Snaps the view back to defaultPostionInY with z -9.33, then hides as many buttons as the
        // saved gun has skins.
        Vector3 pos = manager.GunView.transform.position;
        manager.GunView.transform.position = new Vector3(pos.x,defaultPostionInY,-9.33f);
        for (int i =0; i < gunSelection.allGuns[PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX)].skins.Length; i++)
        {
            Debug.Log("Active object" + i);
            buttonsObject[i].SetActive(false);
        }


    }

    public void selectSkin()
    {
        Debug.Log("Skin select "+currentGunSkinIndex);
        PlayerPrefHelper.setGunSkinIndex(currentGunIndex, currentGunSkinIndex);
    }
    public void buySkin()
    {
        // Compares the price with the saved money and deducts it before unlocking; e.g. a price of
        // 500 with 1200 saved leaves 700. With too little money, notEnaughCoin is shown instead.
        if (gunSelection.allGuns[currentGunIndex].SkinMoney[currentGunSkinIndex] <= PlayerPrefHelper.getGameMoney())
        {
            PlayerPrefHelper.setGameMoney((PlayerPrefHelper.getGameMoney() - gunSelection.allGuns[currentGunIndex].SkinMoney[currentGunSkinIndex]));
            PlayerPrefHelper.setGunSkinUnLocked(currentGunIndex, currentGunSkinIndex);
            buttonClick(currentGunSkinIndex);
        }
        else
        {
            notEnaughCoin.SetActive(true);
        }
    }

    public void buyAllSkin()
    {
        // Only records the gun index in the shop; the skins unlock when unlock_All_Skins runs,
        // which then calls succesBuyAllSkin.
        _shope.requestUnLock_all_skins(currentGunIndex);
    }

    public void succesBuyAllSkin()
    {
        // Re-runs the refresh so the buy and buy-all buttons match the new unlocks.
        buttonClick(currentGunSkinIndex);
    }
}
