/*
 * Posts an app link to the user's Facebook feed, which also credits coins, and uploads a
 * screenshot of the current screen to the user's photos. Each public entry point checks the SDK
 * state first. If needed, it runs initialization and then login before the final action, and it
 * passes that action on as the login callback. FacebookFeed(FBResult) and TakeScreenshot(FBResult)
 * only adapt the parameterless actions to the FacebookDelegate shape that FB.Login expects.
 */
using UnityEngine;
using System.Collections;

public class MyFacebookManager : MonoBehaviour
{
    /// <summary>
    /// Optional: FacebookFeed checks it for null and updates it only while the label component is
    /// enabled.
    /// </summary>
    public UILabel TopBarCoinLabel;
    /// <summary>
    /// Not null-checked in FacebookFeed, unlike TopBarCoinLabel, so it has to be assigned before a
    /// share runs.
    /// </summary>
    public UIButton FacebookAppShareButton;
    
    public void FacebookAppShareForCoins ()  
    {
        Debug.Log("Facebook. FacebookAppShareForCoins");
        // Three states: not initialized runs Init, then Login, then the feed; initialized but
        // logged out runs Login, then the feed; otherwise it posts at once. FacebookFeed binds
        // here to the FBResult overload because FacebookInitialize takes a FacebookDelegate.
        if (! FB.IsInitialized)
        {
            Debug.Log("Facebook. if (!FB.IsInitialized)");
            FacebookInitialize (FacebookFeed);
        }
        else if (! FB.IsLoggedIn)
        {
            Debug.Log("Facebook. if (!FB.IsLoggedIn)");
            FacebookLogin(FacebookFeed);
        }
        else
        {
            Debug.Log("Facebook. if (is Initialized and Logged)");
            FacebookFeed ();
        }
    }
    
    public void FacebookAppShareScreenshot ()  
    {
        Debug.Log("Facebook. FacebookAppShareScreenshot");
        if (! FB.IsInitialized)
        {
            Debug.Log("Facebook. if (!FB.IsInitialized)");
            FacebookInitialize (TakeScreenshot);
        }
        else if (! FB.IsLoggedIn)
        {
            Debug.Log("Facebook. if (!FB.IsLoggedIn)");
            FacebookLogin(TakeScreenshot);
        }
        else
        {
            Debug.Log("Facebook. if (is Initialized and Logged)");
            // Already logged in, so the coroutine is started directly instead of going through the
            // FBResult adapter.
            StartCoroutine(TakeScreenshot());
        }
    }
    
    private void FacebookInitialize (FacebookDelegate onLoggedIn)
    {
        Debug.Log("Facebook. FacebookInitialize()");
        // Login is placed in the Init completion callback so it never runs before the SDK is
        // ready.
        FB.Init (() => FacebookLogin (onLoggedIn), OnHideUnity);
    }

    private void FacebookLogin(FacebookDelegate onLoggedIn)
    {
        Debug.Log("Facebook. FacebookLogin()");
        // The adapters ignore the FBResult, so the follow-up action runs without checking whether
        // login succeeded.
        FB.Login ("email", onLoggedIn);
    }

    private void FacebookFeed ()
    {
        Debug.Log("Facebook. FacebookFeed()");
        FB.Feed (
            link: MyGameConstants.APP_WEB_URL,
            linkName: Localization.Get("AppName"),
            linkCaption: MyGameConstants.COMPANY_URL,
            linkDescription: MyGameConstants.APP_DESCRIPTION,
            callback: GiveCoinsForFacebookAppShare
            );
        // Coins are credited right after the feed dialog is requested, not in its callback. For
        // example, with 400 saved coins and COIN_FACEBOOK_APP_SHARE at 250, 650 is saved and
        // shown.
        int sourceCoinAmount = MyPlayerPrefsManager.loadCoin ();
        MyPlayerPrefsManager.saveCoin (sourceCoinAmount + MyGameConstants.COIN_FACEBOOK_APP_SHARE);
        if (TopBarCoinLabel != null && TopBarCoinLabel.enabled){
            TopBarCoinLabel.text = (sourceCoinAmount + MyGameConstants.COIN_FACEBOOK_APP_SHARE).ToString();
        }
        // Stores flag 1 and disables the button, so this button can't start the reward again.
        MyPlayerPrefsManager.saveIfSharedAppUsingFacebook (1);
        FacebookAppShareButton.isEnabled = false;
    }
    
    private void FacebookFeed (FBResult result)
    {
        FacebookFeed ();
    }

    private void GiveCoinsForFacebookAppShare (FBResult response)
    {
    }
    
    private void OnHideUnity (bool isGameShown)
    {
        Debug.Log("Facebook. OnHideUnity(bool isGameShown) isGameShown="+isGameShown);
    }
    
    public void FacebookTakeScreenshot ()
    {
        StartCoroutine(TakeScreenshot());
    }
    
    private void TakeScreenshot (FBResult result)
    {
        FacebookTakeScreenshot ();
    }
    
    IEnumerator TakeScreenshot()
    {
        // ReadPixels needs the frame's rendering to be finished, so the coroutine waits for the
        // end of the frame first.
        yield return new WaitForEndOfFrame();
        
        var width = Screen.width;
        var height = Screen.height;
        
        var tex = new Texture2D(width,height,TextureFormat.RGB24,false);
        tex.ReadPixels(new Rect(0,0,width,height),0,0);
        tex.Apply();
        
        // Only the PNG bytes are kept; the texture is destroyed right after encoding.
        var screenshot = tex.EncodeToPNG();
        Destroy(tex);
        
        // Multipart form for the Graph API photo upload: "image" carries the PNG, and "message" is
        // the localized app name plus the store link.
        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, "InteractiveConsole.png");
        wwwForm.AddField("message", Localization.Get("AppName") + " " + MyGameConstants.APP_WEB_URL);
        FB.API("me/photos", Facebook.HttpMethod.POST, TakeScreenshotCallback, wwwForm);
    }
    
    private void TakeScreenshotCallback (FBResult result)
    { 
    }
}
