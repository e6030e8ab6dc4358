using UnityEngine;

public class MyAdNetworkSelectManager : MonoBehaviour
{
    // Flurry is the only ad network of the game: after it none is left to try.
    public void ShowBanner_TryAnother (string failedAdNetwork)
    {
        Debug.Log ("MyAdNetworkSelectManager. ShowBanner_TryAnother. No ad network left after: " + failedAdNetwork);
    }

    public void ShowInterstitial_TryAnother (string failedAdNetwork)
    {
        Debug.Log ("MyAdNetworkSelectManager. ShowInterstitial_TryAnother. No ad network left after: " + failedAdNetwork);
    }
}
