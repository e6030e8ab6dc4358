/*
 * Wraps the Flurry Android plugin for banner, interstitial and video ads, and reports to other
 * managers when Flurry can't serve one. The Show and Play calls only request ads for a space.
 * Display happens later in spaceDidReceiveAdEvent, which the plugin raises through static events
 * that are subscribed in OnEnable and removed in OnDisable. On a no-ad or failed-receive event,
 * banner and interstitial requests go to MyAdNetworkSelectManager and videos go to
 * MyVideoAdManager, each tagged "flurry". The two visibility flags stop a second display when more
 * than one receive event arrives for one request.
 */
using UnityEngine;

public class MyFlurryManager : MonoBehaviour
{
    /// <summary>
    /// MyAdNetworkSelectManager is looked up on this object at each failure event rather than
    /// cached.
    /// </summary>
    public GameObject AdNetworkSelectManager;
    public MyVideoAdManager VideoAdManager;
    
    /// <summary>
    /// Reset to false by each ShowBanner request and set true once the banner is displayed, so only
    /// the first receive event per request shows it.
    /// </summary>
    private bool isBannerVisible = false; 
    private bool isInterstitialVisible = false; 
    
    // Monobehaviour
    void OnEnable()
    {
        // Listen to all impression-related events
        FlurryAndroidManager.adAvailableForSpaceEvent += adAvailableForSpaceEvent;
        FlurryAndroidManager.adNotAvailableForSpaceEvent += adNotAvailableForSpaceEvent;
        FlurryAndroidManager.onAdClosedEvent += onAdClosedEvent;
        FlurryAndroidManager.onApplicationExitEvent += onApplicationExitEvent;
        FlurryAndroidManager.onRenderFailedEvent += onRenderFailedEvent;
        FlurryAndroidManager.spaceDidFailToReceiveAdEvent += spaceDidFailToReceiveAdEvent;
        FlurryAndroidManager.spaceDidReceiveAdEvent += spaceDidReceiveAdEvent;

        FlurryAndroidManager.onAdClickedEvent += onAdClickedEvent;
        FlurryAndroidManager.onAdOpenedEvent += onAdOpenedEvent;
        FlurryAndroidManager.onVideoCompletedEvent += onVideoCompletedEvent;
    }
    
    /// <summary>
    /// Mirrors OnEnable handler for handler; because the events are static, a handler left attached
    /// would keep this object receiving callbacks while disabled.
    /// </summary>
    void OnDisable()
    {
        // Remove all event handlers
        FlurryAndroidManager.adAvailableForSpaceEvent -= adAvailableForSpaceEvent;
        FlurryAndroidManager.adNotAvailableForSpaceEvent -= adNotAvailableForSpaceEvent;
        FlurryAndroidManager.onAdClosedEvent -= onAdClosedEvent;
        FlurryAndroidManager.onApplicationExitEvent -= onApplicationExitEvent;
        FlurryAndroidManager.onRenderFailedEvent -= onRenderFailedEvent;
        FlurryAndroidManager.spaceDidFailToReceiveAdEvent -= spaceDidFailToReceiveAdEvent;
        FlurryAndroidManager.spaceDidReceiveAdEvent -= spaceDidReceiveAdEvent;
        
        FlurryAndroidManager.onAdClickedEvent -= onAdClickedEvent;
        FlurryAndroidManager.onAdOpenedEvent -= onAdOpenedEvent;
        FlurryAndroidManager.onVideoCompletedEvent -= onVideoCompletedEvent;
    }
    
    void Start()
    {
        // Runs in Start, after OnEnable has already attached the handlers, so early plugin events
        // are not missed.
        FlurryAndroid.onStartSession( MyGameConstants.FLURRY_APP_API_KEY, true, false );
    }
    
    public void ShowBanner (MyBannerSizeEnum selectedBannerSize)
    {
        // Empty means no banner was chosen: nothing is fetched and the flag is left as it was. Any
        // other size still fetches with BANNER_BOTTOM.
        if (selectedBannerSize == MyBannerSizeEnum.Empty){
            return;
        }
        isBannerVisible = false;
        FlurryAndroid.fetchAdsForSpace(MyGameConstants.FLURRY_ID_BANNER, FlurryAdPlacement.BANNER_BOTTOM); 
    }
    
    public void ShowInterstitial ()
    {
        isInterstitialVisible = false;
        FlurryAndroid.fetchAdsForSpace(MyGameConstants.FLURRY_ID_INTERSTITIAL, FlurryAdPlacement.INTERSTITIAL_FULLSCREEN);
    }
    
    public void PlayVideo ()
    {
        // Video has no visibility flag, so every receive event for the video space displays it.
        FlurryAndroid.fetchAdsForSpace(MyGameConstants.FLURRY_ID_VIDEO, FlurryAdPlacement.INTERSTITIAL_FULLSCREEN); 
    }
    
    public void DestroyBanner ()
    {
        Debug.Log("My Flurry DestroyBanner");
        // Does not reset isBannerVisible; the next ShowBanner does that.
        FlurryAndroid.removeAd(MyGameConstants.FLURRY_ID_BANNER);
    }
    
    void adAvailableForSpaceEvent( string adSpace )
    {
        Debug.Log("My Flurry adAvailableForSpaceEvent: "+adSpace);
    }
    
    void adNotAvailableForSpaceEvent( string adSpace )
    {
        Debug.Log("My Flurry adNotAvailableForSpaceEvent: "+adSpace);
        // Spaces are matched by exact name against the constants; an unknown space is only logged.
        // Interstitial and video spaces are removed before the fallback, but the banner space is
        // not.
        if (adSpace.Equals(MyGameConstants.FLURRY_ID_BANNER)){
            AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowBanner_TryAnother("flurry");
            isBannerVisible=false;
        }
        else if (adSpace.Equals(MyGameConstants.FLURRY_ID_INTERSTITIAL)){
            FlurryAndroid.removeAd(adSpace);
            AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowInterstitial_TryAnother("flurry");
            isInterstitialVisible=false;
        }
        else if (adSpace.Equals(MyGameConstants.FLURRY_ID_VIDEO)){
            FlurryAndroid.removeAd(adSpace);
            VideoAdManager.ShowVideo_TryAnother("flurry");
        }
    }
    
    void spaceDidFailToReceiveAdEvent (string adSpace) 
    { 
        // Same routing as adNotAvailableForSpaceEvent, so either failure signal leads to the same
        // fallback.
        Debug.Log("My Flurry spaceDidFailToReceiveAdEvent: "+adSpace);
        if (adSpace.Equals(MyGameConstants.FLURRY_ID_BANNER)){
            AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowBanner_TryAnother("flurry");
            isBannerVisible=false;
        }
        else if (adSpace.Equals(MyGameConstants.FLURRY_ID_INTERSTITIAL)){
            FlurryAndroid.removeAd(adSpace);
            AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowInterstitial_TryAnother("flurry");
            isInterstitialVisible=false;
        }
        else if (adSpace.Equals(MyGameConstants.FLURRY_ID_VIDEO)){
            FlurryAndroid.removeAd(adSpace);
            VideoAdManager.ShowVideo_TryAnother("flurry");
        }
    }
    
    void spaceDidReceiveAdEvent (string adSpace) 
    { 
        Debug.Log("My Flurry spaceDidReceiveAdEvent: "+adSpace);
        if (adSpace.Equals(MyGameConstants.FLURRY_ID_BANNER)){
            // The flag check means repeated receive events for one request display the banner only
            // once.
            if (isBannerVisible == false){
                FlurryAndroid.displayAd(MyGameConstants.FLURRY_ID_BANNER, FlurryAdPlacement.BANNER_BOTTOM, 1000); 
                isBannerVisible=true;
            }
        }
        else if (adSpace.Equals(MyGameConstants.FLURRY_ID_INTERSTITIAL)){
            if (isInterstitialVisible == false){
                FlurryAndroid.displayAd(MyGameConstants.FLURRY_ID_INTERSTITIAL, FlurryAdPlacement.INTERSTITIAL_FULLSCREEN, 1000); 
                isInterstitialVisible=true;
            }
        }
        else if (adSpace.Equals(MyGameConstants.FLURRY_ID_VIDEO)){
            FlurryAndroid.displayAd(MyGameConstants.FLURRY_ID_VIDEO, FlurryAdPlacement.INTERSTITIAL_FULLSCREEN, 1000); 
        }
    }
    
    // Callback for when the video has been completed
    void onVideoCompletedEvent( string adSpace )
    {
        // Any completed space is removed before the check, but only the video space grants the
        // coin reward through MyVideoAdManager.
        FlurryAndroid.removeAd (adSpace);
        Debug.Log("My Flurry onVideoCompletedEvent: "+adSpace);
        if (adSpace.Equals(MyGameConstants.FLURRY_ID_VIDEO)){
            VideoAdManager.giveCoinsForPlayingVideo ();
        }
    }
    
    void onAdClosedEvent( string adSpace )
    {
        Debug.Log("My Flurry onAdClosedEvent: "+adSpace);
        // Closing any ad removes its space but leaves the visibility flags set; the next Show call
        // resets them.
        FlurryAndroid.removeAd(adSpace);
    }
    
    void onApplicationExitEvent( string adSpace )
    {
        Debug.Log("My Flurry onApplicationExitEvent: "+adSpace);
    }
    
    void onRenderFailedEvent( string adSpace )
    {
        Debug.Log("My Flurry onRenderFailedEvent: "+adSpace);
    }
    
    void onAdClickedEvent( string adSpace )
    {
        Debug.Log("My Flurry onAdClickedEvent: "+adSpace);
    }

    void onAdOpenedEvent( string adSpace )
    {
        Debug.Log("My Flurry onAdOpenedEvent: "+adSpace);
    }
}
