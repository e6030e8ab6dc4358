using UnityEngine;

public class MyVideoAdManager : MonoBehaviour
{
    // Flurry is the only video ad network of the game: after it none is left to try.
    public void ShowVideo_TryAnother (string failedAdNetwork)
    {
        Debug.Log ("MyVideoAdManager. ShowVideo_TryAnother. No video ad network left after: " + failedAdNetwork);
    }

    public void giveCoinsForPlayingVideo ()
    {
        MyPlayerPrefsManager.saveCoin (MyPlayerPrefsManager.loadCoin () + MyGameConstants.COIN_WATCH_VIDEO);
        Debug.Log ("MyVideoAdManager. giveCoinsForPlayingVideo. Coins:" + MyPlayerPrefsManager.loadCoin ());
    }
}
