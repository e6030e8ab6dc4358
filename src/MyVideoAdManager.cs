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
        int coinAmount = MyPlayerPrefsManager.loadCoin () + MyGameConstants.COIN_WATCH_VIDEO;
        MyPlayerPrefsManager.saveCoin (coinAmount);
        Debug.Log ("MyVideoAdManager. giveCoinsForPlayingVideo. Coins:" + coinAmount);
    }
}
