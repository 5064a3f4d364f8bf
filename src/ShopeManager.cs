/*
 * Holds the shop's grant actions. Coin grants and rewarded ads raise the saved money at once, then
 * count the on-screen total up over several frames in Update. Purchase handlers write unlock flags
 * through PlayerPrefHelper and ask the gun, skin, level or mode screens to redraw. The request
 * methods only log, except requestUnLock_all_skins, which stores the gun index that
 * unlock_All_Skins later uses, so that request must come first. IAPPacks maps an integer to
 * IAP_PAcks and logs the choice.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopeManager : MonoBehaviour
{
    public float[] coinPackPurchesAmount; //for Coin pack
    public int[] coidPackGameMoney;
    public int freeCoinAds;
    public Text gameMoneyText;
    public Animator gameMoneyAnimator;

    public AudioSource _audio;
    public AudioClip _MoneyCollectingSoundClip;

    public LevelSelection _levelSelection;
    public GunSelection _gunSelection;
    public SkinSelection _skinSelection;
    public ModeSelection _modeSelection;

    [Header("For Gun Unlock Object")]
    public Gun[] allGuns;
    //variables
    private int currentGameMoney;
    /// <summary>
    /// The count-up state, IncrementRatio and the two money fields are shared: coinAdd and adShown
    /// set them, and Update consumes them until the target is reached.
    /// </summary>
    private bool isUpdateGameMoney;
    private bool V;
    private int IncrementRatio;
    private int updateGameMoney;
    /// <summary>
    /// Limits the coin sound to one play per count-up; it is cleared when the count-up finishes.
    /// </summary>
    private bool isAudioPlay;
    private int currentPackChoise;
    private int skinUnlockGunIndex;


    /// <summary>
    /// Integers passed to IAPPacks map by position: 0 to 5 are pack1 to pack6, 6 is RemoveAds, 7 is
    /// RemoveAds_2x and 8 is unlock_full_game.
    /// </summary>
    public enum IAP_PAcks
    {
        pack1,
        pack2,
        pack3,
        pack4,
        pack5,
        pack6,
        RemoveAds,
        RemoveAds_2x,
        unlock_full_game,
        
    }


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isUpdateGameMoney)
        {
            Debug.Log("--money::" + currentGameMoney);
            // Each frame adds IncrementRatio to the shown value. Because the comparison is
            // inclusive, the last step may pass the target before the else branch sets the text to
            // updateGameMoney and stops.
            if (currentGameMoney <= updateGameMoney)
            {
                gameMoneyAnimator.SetBool("isUpdateGameMoney", isUpdateGameMoney);
                currentGameMoney = currentGameMoney + IncrementRatio;
                gameMoneyText.text = currentGameMoney + "";

                Debug.Log("money::" + currentGameMoney);

                if (!isAudioPlay)
                {
                    _audio.PlayOneShot(_MoneyCollectingSoundClip);
                    isAudioPlay = true;
                }
            }
            else
            {
                // The grant saved the target already; this saves it again and shows it exactly.
                PlayerPrefHelper.setGameMoney(updateGameMoney);
                gameMoneyText.text = updateGameMoney + "";
                isUpdateGameMoney = false;
                isAudioPlay = false;
                gameMoneyAnimator.SetBool("isUpdateGameMoney", isUpdateGameMoney);
            }
        }
    }

    public void freeCoinWatchAds()
    {
        // The handler is added before the ad is shown, and adShown removes itself, so each
        // subscription pays one reward.
        AdManager._Instance.AdShown += adShown;
        AdManager._Instance.ShowRewardedAd();
    }


    public void coinAdd(int money)
    {
        isUpdateGameMoney = true;
        V = true;
        currentGameMoney = PlayerPrefHelper.getGameMoney();
        updateGameMoney = currentGameMoney + money;
        // Saved at once, so a later grant or a closed game during the count-up loses nothing.
        PlayerPrefHelper.setGameMoney(updateGameMoney);
        // Steps are about a hundredth of the grant, with a minimum of 1. Adding 5000 gives steps
        // of 50, about 100 frames; adding 50 gives 50 / 100 = 0, raised to 1, so about 50 frames.
        IncrementRatio = Mathf.Max(1, (updateGameMoney - currentGameMoney) / 100);
        Debug.Log("Coin add" + money + "current GameMoney" + currentGameMoney + " updateGameMoney::" + updateGameMoney+" isUpdtaGM:"+isUpdateGameMoney);
    }

    public void unlockGun4()
    {
        // Index 3 is the fourth entry of allGuns, so the array must hold at least four guns.
        PlayerPrefHelper.setGunUnLocked(allGuns[3].GunName);
        _gunSelection.succesBuyGunWithCoin();
    }
    public void unlockGun5()
    {
        PlayerPrefHelper.setGunUnLocked(allGuns[4].GunName);
        _gunSelection.succesBuyGunWithCoin();
    }
    public void removeAds()
    {
        PlayerPrefHelper.setRemoveAds();
    }

    public void removeAds_2x()
    {
        PlayerPrefHelper.setRemoveAds();
        PlayerPrefHelper.setDoubleCash();

    }

    public void unlock_full_game()
    {

        PlayerPrefHelper.setUnlockFullGame();
        // Unlocks the second mode and sets both modes to 20 unlocked levels. Then, for every gun,
        // it marks the gun unlocked, sets its upgrade index to the length of UpgradesMoney, and
        // unlocks each skin by the gun's position i.
        PlayerPrefHelper.setModeUnlocked(PlayerPrefHelper.MODE_BAR_EDITION);
        PlayerPrefHelper.setLevelUnLocked(PlayerPrefHelper.MODE_SHOOTER, 20);
        PlayerPrefHelper.setLevelUnLocked(PlayerPrefHelper.MODE_BAR_EDITION, 20);

        for (int i = 0; i < allGuns.Length; i++)
        {
            PlayerPrefHelper.setGunUnLocked(allGuns[i].GunName);
            Debug.Log("GunUnlocked::"+allGuns[i].GunName);
            PlayerPrefHelper.setGunUpgradeIndex(allGuns[i].GunName, allGuns[i].UpgradesMoney.Length);

            for (int j = 0; j < allGuns[i].skinNames.Length; j++)
            {
                PlayerPrefHelper.setGunSkinUnLocked(i, j);
            }
        }

        _gunSelection.succesBuyGunWithCoin();
    }

    public void special_offer()
    {
        PlayerPrefHelper.setGunUnLocked(allGuns[3].GunName);
        _gunSelection.succesBuyGunWithCoin1();
        PlayerPrefHelper.setRemoveAds();
        // coinAdd both saves the 5000 and starts the animated count-up.
        coinAdd(5000);
    }

    public void unlock_All_Skins()
    {
        // Uses the gun index stored by requestUnLock_all_skins; without that call the index keeps
        // its previous value, which starts at 0.
        for (int i = 0; i < allGuns[skinUnlockGunIndex].skinNames.Length; i++)
        {
            PlayerPrefHelper.setGunSkinUnLocked(skinUnlockGunIndex,i);
        }
        _skinSelection.succesBuyAllSkin();
    }

    public void unlock_All_levels_shoter()
    {
        PlayerPrefHelper.setLevelUnLocked(PlayerPrefHelper.MODE_SHOOTER, 20);
        // Re-running OnEnable redraws the level cards from the new count.
        _levelSelection.OnEnable();
    }
    public void unlock_All_levels_barEdition()
    {
        PlayerPrefHelper.setLevelUnLocked(PlayerPrefHelper.MODE_BAR_EDITION, 20);
        _levelSelection.OnEnable();
    }
    public void unlock_BarEdition()
    {
        PlayerPrefHelper.setModeUnlocked(PlayerPrefHelper.MODE_BAR_EDITION);
        _modeSelection.OnEnable();
    }

    /// <summary>
    /// Runs when AdManager raises AdShown and repeats the steps of coinAdd, with freeCoinAds as the
    /// amount.
    /// </summary>
    void adShown()
    {
        isUpdateGameMoney = true;
        currentGameMoney = PlayerPrefHelper.getGameMoney();
        updateGameMoney = currentGameMoney + freeCoinAds;
        PlayerPrefHelper.setGameMoney(updateGameMoney);
        IncrementRatio = Mathf.Max(1, (updateGameMoney - currentGameMoney) / 100);

        AdManager._Instance.AdShown -= adShown;
    }


    public void IAPPacks(int vale)
    {
        
        // Values outside 0 to 8 match no case and do nothing.
        switch ((IAP_PAcks)vale)
        {
            case IAP_PAcks.pack1:
                Debug.Log("Pack1 Select");
                break;
            case IAP_PAcks.pack2:
                Debug.Log("Pack2 Select");
                break;
            case IAP_PAcks.pack3:
                Debug.Log("Pack3 Select");
                break;

            case IAP_PAcks.pack4:
                Debug.Log("Pack4 Select");
                break;
            case IAP_PAcks.pack5:
                Debug.Log("Pack5 Select");
                break;
            case IAP_PAcks.pack6:
                Debug.Log("Pack6 Select");
                break;

            case IAP_PAcks.RemoveAds:
                Debug.Log("RemoveAds Select");
                break;
            case IAP_PAcks.RemoveAds_2x:
                Debug.Log("RemoveAds_2x Select");
                break;
            case IAP_PAcks.unlock_full_game:
                Debug.Log("unlock_full_game Select");
                break;

        }

    }

    public void requestUnlock_gun4()
    {
        Debug.Log("requestUnlock_gun4 Select");
    }
    public void requestUnlock_gun5()
    {
        Debug.Log("requestUnlock_gun5 Select");
    }

    public void requestspecial_offer()
    {
        Debug.Log("requestspecial_offer");
    }

    public void requestUnLock_all_skins(int gunIndex)
    {
        Debug.Log("requestUnlock_all_skins Select Index::"+gunIndex);
        skinUnlockGunIndex = gunIndex;
    }
 
    public void requestUnlock_all_Levels_SuperShooter()
    {
        Debug.Log("requestUnlock_all_level_superShooter");
    }

    public void requestUnlock_all_Levels_BarEdition()
    {
        Debug.Log("requestUnlock_all_level_BarEdition");
    }

    public void requestUnlock_Baredition()
    {
        Debug.Log("requestUnlock_BarEdition");
    }
}
