/*
 * Saves and reads the game's values through PlayerPrefs under fixed keys: coin total, first-start
 * marker, Facebook share flag and language. saveCoin overwrites the total, so callers add to
 * loadCoin first; both loads give 0 for an unsaved key.
 */
using UnityEngine;

public static class MyPlayerPrefsManager
{
    public static int loadCoin ()
    {
        return PlayerPrefs.GetInt ("Coin", 0);
    }

    public static void saveCoin (int coinAmount)
    {
        PlayerPrefs.SetInt ("Coin", coinAmount);
    }

    // 0 until the first start has been saved
    public static int loadZeroIfFirstTime ()
    {
        return PlayerPrefs.GetInt ("ZeroIfFirstTime", 0);
    }

    public static void saveZeroIfFirstTime (int value)
    {
        PlayerPrefs.SetInt ("ZeroIfFirstTime", value);
    }

    public static void saveIfSharedAppUsingFacebook (int value)
    {
        PlayerPrefs.SetInt ("IfSharedAppUsingFacebook", value);
    }

    public static void saveLanguage (string language)
    {
        PlayerPrefs.SetString ("Language", language);
    }
}
