/*
 * Drives the level-select screen. On each enable it activates the mode root named by the saved
 * current mode and collects that root's level cards. It then totals the stars earned on unlocked
 * levels and shows each card as locked, or unlocked with up to three stars. Purchase flags kept in
 * PlayerPrefs are read in Start and polled every frame in Update; a value of 1 is applied once and
 * rewritten to 2, and Start hides purchase buttons for either value. UnlockedAllLevel and the
 * shop's level unlocks re-run OnEnable to redraw the cards after the saved unlocked count changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    public GameObject mode1,mode2;
    public GameObject LevelCard;
    public Image lodingImage;
    public GameObject unlockModeInfo;
    public Text StarText;
    [Header("IAP")]
    public ShopeManager _shope;

    public GameObject unlockAllSkinButton;

    /// <summary>
    /// Content rect of the active mode's list, set in lerpToUnlockedLeve and moved by Update while
    /// isLerpLevels is true.
    /// </summary>
    private RectTransform _container;
    public RectTransform[] allLevels;
    private bool isAllLevelUnlocked;
    /// <summary>
    /// Container positions at the two ends of the level list; the scroll target is interpolated
    /// between them.
    /// </summary>
    public Vector3 minPostionOfContainer, maxPostionOfContainer;
    private int unlockedLevel;
    private bool isLerpLevels;
    private Vector3 positionToLerpLevels;

    public GameObject UnlockFullGame, UnlockRemovesAds;

    private void Start()
    {
        Debug.Log("unlock all training..........."+ PlayerPrefs.GetInt("UnlockFullGame"));

        // A value of 1 means the unlock was granted but not yet applied by Update, and 2 means it
        // was applied; either one hides the button here.
        if (PlayerPrefs.GetInt("UnlockAllTraingLevel")==1 || PlayerPrefs.GetInt("UnlockAllTraingLevel") == 2)
        {
            unlockAllSkinButton.SetActive(false);
        }
        
        // A full-game purchase also unlocks all levels through UnlockedAllLevel, which redraws the
        // cards.
        if (PlayerPrefs.GetInt("UnlockFullGame") == 1 || PlayerPrefs.GetInt("UnlockFullGame") == 2)
        {
            UnlockFullGame.SetActive(false);
            UnlockRemovesAds.SetActive(false);
            UnlockedAllLevel();
            unlockAllSkinButton.SetActive(false);
        }
        if (PlayerPrefs.GetInt("RemoveAds") == 1 || PlayerPrefs.GetInt("RemoveAds") == 2)
        {
            UnlockRemovesAds.SetActive(false);
        }
        
    }

    public void OnEnable()
    {
        // Called on every enable, before any of the unlocked counts below are read.
        PlayerPrefHelper.setLevelUnLocked(PlayerPrefHelper.MODE_SHOOTER, 1);

        int stars =0;

        // The saved mode defaults to the shooter mode when none is stored. Each case activates
        // that mode's root and takes the direct children of its first child, in hierarchy order,
        // as the level cards.
        switch (PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE, PlayerPrefHelper.MODE_SHOOTER))
        {
            case PlayerPrefHelper.MODE_SHOOTER:
                mode1.SetActive(true);

                Debug.Log(mode1.transform.GetChild(0).name);

                allLevels = getFirstChildren(mode1.transform.GetChild(0));
                Debug.Log(allLevels);
                stars = 0;
                // Sums the stars for levels 1 through the unlocked count; e.g. 3 unlocked levels
                // with 3, 2 and 0 stars give 5.
                for (int i = 0; i < PlayerPrefHelper.getLevelUnlocked(PlayerPrefHelper.MODE_SHOOTER); i++)
                {
                    stars = stars + PlayerPrefHelper.getLevelStar(PlayerPrefHelper.MODE_SHOOTER, (i + 1));
                }

                // A total below 35 shooter stars shows unlockModeInfo.
                if (stars < 35)
                {
                    unlockModeInfo.SetActive(true);
                }
                // At 20 or more unlocked levels the buy-all button is hidden, otherwise shown.
                if (PlayerPrefHelper.getLevelUnlocked(PlayerPrefHelper.MODE_SHOOTER)>=20)
                {
                    unlockAllSkinButton.SetActive(false);
                }else
                {
                    unlockAllSkinButton.SetActive(true);
                }
                break;

            case PlayerPrefHelper.MODE_BAR_EDITION:
                mode2.SetActive(true);
                unlockModeInfo.SetActive(false);
                allLevels = getFirstChildren(mode2.transform.GetChild(0));
                Debug.Log(allLevels);
                stars = 0;
                for (int i = 0; i < PlayerPrefHelper.getLevelUnlocked(PlayerPrefHelper.MODE_BAR_EDITION); i++)
                {
                    stars = stars + PlayerPrefHelper.getLevelStar(PlayerPrefHelper.MODE_BAR_EDITION, (i + 1));
                }
                if (PlayerPrefHelper.getLevelUnlocked(PlayerPrefHelper.MODE_BAR_EDITION) >= 20)
                {
                    unlockAllSkinButton.SetActive(false);
                }
                else
                {
                    unlockAllSkinButton.SetActive(true);
                }

                break;
        }
        StarText.text = stars+"";

        // Card i is level i+1 and counts as unlocked when the saved count is at least i+1, so with
        // 5 unlocked, cards 0 to 4 show their stars and the rest show LevelLocked. Each card needs
        // a BottomPanel child with a Stars child holding three images, plus a LevelLocked child;
        // otherwise Find returns null and this throws.
        for (int i = 0; i < allLevels.Length; i++)
        {
            GameObject bottomPanel=allLevels[i].transform.Find("BottomPanel").gameObject;

            Debug.Log("Botton Panel.......................::"+ allLevels[i].transform.Find("BottomPanel").gameObject.name);

            if (PlayerPrefHelper.getLevelUnlocked(PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE)) >= i + 1)
            {
                allLevels[i].transform.Find("LevelLocked").gameObject.SetActive(false);
                bottomPanel.SetActive(true);

                int star =PlayerPrefHelper.getLevelStar(PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE), i+1);

                Image[] starImages = new Image[3];
                Transform stars1 = bottomPanel.transform.Find("Stars");
                
                starImages[0]=stars1.GetChild(0).GetComponent<Image>();
                starImages[1]=stars1.GetChild(1).GetComponent<Image>();
                starImages[2]=stars1.GetChild(2).GetComponent<Image>();

                // Star counts of 3, 2 and 1 switch on that many images from the left; any other
                // value switches none on.
                switch (star)
                {
                    case 3:
                        starImages[2].gameObject.SetActive(true);
                        starImages[1].gameObject.SetActive(true);
                        starImages[0].gameObject.SetActive(true);
                        break;

                    case 2:
                        starImages[1].gameObject.SetActive(true);
                        starImages[0].gameObject.SetActive(true);
                        break;

                    case 1:
                        starImages[0].gameObject.SetActive(true);
                        break;
                }


            }
            else
            {
                allLevels[i].transform.Find("LevelLocked").gameObject.SetActive(true);
                bottomPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Waits 0.2 s, then sets the target to min plus (max - min) / 7 times levelNo / 3, using
    /// integer division. For example, levelNo 7 gives 7 / 3 = 2, a target 2/7 of the way from the
    /// min to the max position. Update performs the move.
    /// </summary>
    IEnumerator lerpToUnlockedLeve(GameObject mode,int levelNo)
    {
        yield return new WaitForSeconds(0.2f);
        _container = mode.transform.GetChild(0).GetComponent<RectTransform>();

        Vector3 pos = _container.position;
        Vector3 posOflev = (maxPostionOfContainer-minPostionOfContainer)/(7)*(levelNo/3);

        positionToLerpLevels = minPostionOfContainer + posOflev;

        Debug.Log(levelNo +"_Container::"+ posOflev);
        isLerpLevels = true;
    }

    /// <summary>
    /// Returns only direct children, inactive ones included, so the array has no null slot.
    /// </summary>
    RectTransform[] getFirstChildren(Transform parent)
    {
        // The result holds the parent itself and every deeper descendant, so the parent check
        // below keeps only the first level.
        RectTransform[] rts = parent.GetComponentsInChildren<RectTransform>(true);

        RectTransform[] children = new RectTransform[parent.childCount];

        int childrenIndex = 0;
        foreach (RectTransform rt in rts)
        {
            if (rt.parent == parent)
            {
                children[childrenIndex] = rt;
                childrenIndex++;
            }
        }
        return children;
    }


    public void LevelSelect(int levelNo)
    {
    }

    private void Update()
    {
        // Each frame covers 10 × deltaTime of the remaining distance, about 0.17 at 60 fps, and
        // the move stops once within 1 unit of the target.
        if (isLerpLevels)
        {
            _container.position = Vector3.Lerp(_container.position, positionToLerpLevels, 10*Time.deltaTime);

           if( (positionToLerpLevels-_container.position).magnitude<1)
            {
                isLerpLevels = false;
            }
        }

        // Polled every frame so a purchase made while the screen is open takes effect; rewriting
        // the flag to 2 keeps each grant from being applied twice.
        if (PlayerPrefs.GetInt("UnlockAllTraingLevel") == 1)
        {
            UnlockedAllLevel();
            unlockAllSkinButton.SetActive(false);
            PlayerPrefs.SetInt("UnlockAllTraingLevel", 2);
        }
        if (PlayerPrefs.GetInt("UnlockFullGame")==1)
        {
            UnlockFullGame.SetActive(false);
            UnlockRemovesAds.SetActive(false);
            UnlockedAllLevel();
            unlockAllSkinButton.SetActive(false);
            PlayerPrefs.SetInt("UnlockFullGame", 2);
        }

        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            UnlockRemovesAds.SetActive(false);
            PlayerPrefs.SetInt("RemoveAds", 2);
        }
    }
    private void OnDisable()
    {
        // Both roots are hidden so the next OnEnable shows only the mode saved at that time.
        mode1.SetActive(false);
        mode2.SetActive(false);
    }
    public void UnlockedAllLevel()
    {
        // In the shooter case the count is set to 20, and OnEnable then redraws the cards and star
        // total from it.
        switch (PlayerPrefs.GetInt(PlayerPrefHelper.CURRENT_MODE))
        {
            case PlayerPrefHelper.MODE_SHOOTER:
                PlayerPrefHelper.setLevelUnLocked(PlayerPrefHelper.MODE_SHOOTER,20);
                OnEnable();
                break;
            case PlayerPrefHelper.MODE_BAR_EDITION:
                
                break;
        }

    }

}
