/*
 * Exercises MyFlurryManager's banner, interstitial and video calls, with and without ad fill. In
 * the first test a received ad is reported for the banner space. It expects one banner fetch and
 * one banner display across two ShowBanner calls, displays of the interstitial and the video, and
 * a coin reward for the video. The second test sets FLURRY_NO_FILL around the calls. It expects
 * each request to be handed on and to find no network after flurry, with no display and no reward.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FlurryTest
{
    [Fact]
    public void FetchedAdsAreDisplayedOnceAndTheVideoPays ()
    {
        Game.Start ();
        MyFlurryManager flurry = GameObject.Find ("FlurryManager").GetComponent<MyFlurryManager> ();
        string log = Game.Log (() => {
            flurry.ShowBanner (MyBannerSizeEnum.SmartBanner);
            // Reports a received ad for the banner space, as the network's callback would.
            FlurryAndroidManager.spaceDidReceiveAd (MyGameConstants.FLURRY_ID_BANNER);
            // A second ShowBanner with the Empty size must not cause another fetch or display, as
            // the Single assertions below check.
            flurry.ShowBanner (MyBannerSizeEnum.Empty);
            flurry.ShowInterstitial ();
            flurry.PlayVideo ();
        });
        Assert.Single (Regex.Matches (log, "fetchAdsForSpace: " + MyGameConstants.FLURRY_ID_BANNER));
        Assert.Single (Regex.Matches (log, "displayAd: " + MyGameConstants.FLURRY_ID_BANNER));
        Assert.Contains ("displayAd: " + MyGameConstants.FLURRY_ID_INTERSTITIAL, log);
        Assert.Contains ("displayAd: " + MyGameConstants.FLURRY_ID_VIDEO, log);
        // Only the video adds coins; the banner and interstitial pay nothing.
        Assert.Equal (MyGameConstants.COIN_FIRST_TIME + MyGameConstants.COIN_WATCH_VIDEO, MyPlayerPrefsManager.loadCoin ());
    }

    [Fact]
    public void WithoutAdsEachIsHandedOnAndTheVideoPaysNothing ()
    {
        Game.Start ();
        MyFlurryManager flurry = GameObject.Find ("FlurryManager").GetComponent<MyFlurryManager> ();
        // The variable is process-wide, and the assembly turns off test parallelization, so no
        // other test sees it while it is set.
        Environment.SetEnvironmentVariable ("FLURRY_NO_FILL", "1");
        string log;
        try {
            log = Game.Log (() => {
                flurry.ShowBanner (MyBannerSizeEnum.SmartBanner);
                flurry.ShowInterstitial ();
                flurry.PlayVideo ();
            });
        } finally {
            // Cleared in finally so that later tests get fill again even if the action throws.
            Environment.SetEnvironmentVariable ("FLURRY_NO_FILL", null);
        }
        Assert.Contains ("ShowBanner_TryAnother. No ad network left after: flurry", log);
        Assert.Contains ("ShowInterstitial_TryAnother. No ad network left after: flurry", log);
        Assert.Contains ("ShowVideo_TryAnother. No video ad network left after: flurry", log);
        Assert.DoesNotContain ("displayAd", log);
        Assert.Equal (MyGameConstants.COIN_FIRST_TIME, MyPlayerPrefsManager.loadCoin ());
    }
}
