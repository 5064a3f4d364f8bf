/*
 * Reads and writes the shooting game's saved progress in PlayerPrefs, building each key from a
 * prefix plus the mode, level, gun or skin it concerns. Every getter returns 0 or false for a key
 * that was never written, because GetInt defaults to 0, so a fresh install starts with no money,
 * no unlocks and no stars. Flags are written as 1 and read back as true only when the stored value
 * is exactly 1.
 */
using UnityEngine;

/// <summary>
/// Names of the saved keys and the saved progress of the shooting game: money, unlocked modes,
/// levels, stars, guns, skins, upgrades and purchases, all kept in PlayerPrefs.
/// </summary>
public static class PlayerPrefHelper
{
    public const string CURRENT_MODE = "CURRENT_MODE";
    public const string CURRENT_LEVEL = "CURRENT_LEVEL";
    public const string IS_SOUND_ON = "IS_SOUND_ON";
    public const string IS_MUSIC_ON = "IS_MUSIC_ON";
    public const string IS_VIBRATION_ON = "IS_VIBRATION_ON";
    public const string IS_FIRST_TIME_OPEN = "IS_FIRST_TIME_OPEN";
    public const string SELECTED_GUN_INDEX = "SELECTED_GUN_INDEX";
    public const string Professional_Skills_enhancement_counter = "Professional_Skills_enhancement_counter";

    public const int MODE_SHOOTER = 1;
    public const int MODE_BAR_EDITION = 2;

    /// <summary>
    /// The prefixes are private, so other code reaches these keys only through the methods below.
    /// </summary>
    const string GAME_MONEY = "GAME_MONEY";
    const string MODE_UNLOCKED = "MODE_UNLOCKED_";
    const string LEVEL_UNLOCKED = "LEVEL_UNLOCKED_";
    const string LEVEL_STAR = "LEVEL_STAR_";
    const string GUN_UNLOCKED = "GUN_UNLOCKED_";
    const string GUN_SKIN_UNLOCKED = "GUN_SKIN_UNLOCKED_";
    const string GUN_SKIN_INDEX = "GUN_SKIN_INDEX_";
    const string GUN_UPGRADE_INDEX = "GUN_UPGRADE_INDEX_";
    const string DOUBLE_CASH = "DOUBLE_CASH";
    const string UNLOCK_MODE_PROMPT_SHOWN = "UNLOCK_MODE_PROMPT_SHOWN";

    public static int getGameMoney()
    {
        // Returns 0 until money is first saved.
        return PlayerPrefs.GetInt(GAME_MONEY);
    }
    public static void setGameMoney(int money)
    {
        PlayerPrefs.SetInt(GAME_MONEY, money);
    }

    public static bool getModeUnlocked(int mode)
    {
        // Key example: mode 2 reads MODE_UNLOCKED_2.
        return PlayerPrefs.GetInt(MODE_UNLOCKED + mode) == 1;
    }
    public static void setModeUnlocked(int mode)
    {
        PlayerPrefs.SetInt(MODE_UNLOCKED + mode, 1);
    }

    public static int getLevelUnlocked(int mode)
    {
        return PlayerPrefs.GetInt(LEVEL_UNLOCKED + mode);
    }
    /// <summary>
    /// Only ever raises the unlocked count of a mode, since the menus unlock level 1 on every load.
    /// </summary>
    public static void setLevelUnLocked(int mode, int level)
    {
        // Example: with 2 stored for mode 1, setLevelUnLocked(1, 1) writes nothing and
        // setLevelUnLocked(1, 3) stores 3.
        if (level > getLevelUnlocked(mode))
        {
            PlayerPrefs.SetInt(LEVEL_UNLOCKED + mode, level);
        }
    }

    public static int getLevelStar(int mode, int level)
    {
        // The underscore keeps keys distinct: mode 1 level 12 is LEVEL_STAR_1_12, while mode 11
        // level 2 is LEVEL_STAR_11_2.
        return PlayerPrefs.GetInt(LEVEL_STAR + mode + "_" + level);
    }
    public static void setLevelStar(int mode, int level, int stars)
    {
        // The count is stored as given, with no comparison to the value already saved.
        PlayerPrefs.SetInt(LEVEL_STAR + mode + "_" + level, stars);
    }

    public static bool isGunUnlocked(string gunName)
    {
        // Guns are keyed by name here and for upgrades, while skins are keyed by gun index, so
        // renaming a gun or reordering the gun list changes which saved entries it reads.
        return PlayerPrefs.GetInt(GUN_UNLOCKED + gunName) == 1;
    }
    public static void setGunUnLocked(string gunName)
    {
        PlayerPrefs.SetInt(GUN_UNLOCKED + gunName, 1);
    }

    public static bool isGunSkinUnLocked(int gunIndex, int skinIndex)
    {
        return PlayerPrefs.GetInt(GUN_SKIN_UNLOCKED + gunIndex + "_" + skinIndex) == 1;
    }
    public static void setGunSkinUnLocked(int gunIndex, int skinIndex)
    {
        PlayerPrefs.SetInt(GUN_SKIN_UNLOCKED + gunIndex + "_" + skinIndex, 1);
    }

    public static int getGunSkinIndex(int gunIndex)
    {
        return PlayerPrefs.GetInt(GUN_SKIN_INDEX + gunIndex);
    }
    public static void setGunSkinIndex(int gunIndex, int skinIndex)
    {
        PlayerPrefs.SetInt(GUN_SKIN_INDEX + gunIndex, skinIndex);
    }

    /// <summary>
    /// Index 0, the default, is the base gun; UpgradeSystem uses it to index the gun's Capacity,
    /// ReloadTime and Accuracy arrays.
    /// </summary>
    public static int getGunUpgradeIndex(string gunName)
    {
        return PlayerPrefs.GetInt(GUN_UPGRADE_INDEX + gunName);
    }
    public static void setGunUpgradeIndex(string gunName, int index)
    {
        PlayerPrefs.SetInt(GUN_UPGRADE_INDEX + gunName, index);
    }

    public static bool isDoubleCash()
    {
        return PlayerPrefs.GetInt(DOUBLE_CASH) == 1;
    }
    public static void setDoubleCash()
    {
        PlayerPrefs.SetInt(DOUBLE_CASH, 1);
    }

    public static void setRemoveAds()
    {
        // These two flags use literal keys rather than the constants above, and only setters for
        // them are kept here.
        PlayerPrefs.SetInt("RemoveAds", 1);
    }
    public static void setUnlockFullGame()
    {
        PlayerPrefs.SetInt("UnlockFullGame", 1);
    }

    public static bool isUnlockModePromptShown()
    {
        return PlayerPrefs.GetInt(UNLOCK_MODE_PROMPT_SHOWN) == 1;
    }
    public static void setUnlockModePromptShown()
    {
        PlayerPrefs.SetInt(UNLOCK_MODE_PROMPT_SHOWN, 1);
    }
}
