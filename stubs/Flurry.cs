// Stand-in for the Flurry Android ads plug-in (an ad service, not rebuilt): a fetch answers at once through
// FlurryAndroidManager's events, with an ad for any space, or with none when the variable FLURRY_NO_FILL is set;
// a full-screen ad that is displayed is watched to its end.
using System;
using UnityEngine;

public enum FlurryAdPlacement { BANNER_BOTTOM, INTERSTITIAL_FULLSCREEN }

public static class FlurryAndroid
{
    public static void onStartSession (string apiKey, bool enableTestAds, bool enableLogging)
    {
        Debug.Log ("FlurryAndroid. onStartSession: " + apiKey);
    }

    public static void fetchAdsForSpace (string adSpace, FlurryAdPlacement adPlacement)
    {
        Debug.Log ("FlurryAndroid. fetchAdsForSpace: " + adSpace);
        if (Environment.GetEnvironmentVariable ("FLURRY_NO_FILL") == null) {
            FlurryAndroidManager.spaceDidReceiveAd (adSpace);
        } else {
            FlurryAndroidManager.spaceDidFailToReceiveAd (adSpace);
        }
    }

    public static void displayAd (string adSpace, FlurryAdPlacement adPlacement, long timeout)
    {
        Debug.Log ("FlurryAndroid. displayAd: " + adSpace + " at " + adPlacement);
        if (adPlacement == FlurryAdPlacement.INTERSTITIAL_FULLSCREEN) {
            FlurryAndroidManager.onVideoCompleted (adSpace);
        }
    }

    public static void removeAd (string adSpace)
    {
        Debug.Log ("FlurryAndroid. removeAd: " + adSpace);
    }
}

// The plug-in's native side reports to these methods, and they raise the events.
public static class FlurryAndroidManager
{
    public static event Action<string> adAvailableForSpaceEvent, adNotAvailableForSpaceEvent, onAdClosedEvent, onApplicationExitEvent,
        onRenderFailedEvent, spaceDidFailToReceiveAdEvent, spaceDidReceiveAdEvent, onAdClickedEvent, onAdOpenedEvent, onVideoCompletedEvent;

    public static void spaceDidReceiveAd (string adSpace)
    {
        spaceDidReceiveAdEvent?.Invoke (adSpace);
    }

    public static void spaceDidFailToReceiveAd (string adSpace)
    {
        spaceDidFailToReceiveAdEvent?.Invoke (adSpace);
    }

    public static void onVideoCompleted (string adSpace)
    {
        onVideoCompletedEvent?.Invoke (adSpace);
    }
}
