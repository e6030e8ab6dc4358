/*
 * Checks the Facebook manager's two share handlers on a freshly built scene. It calls them by
 * SendMessage and reads the console output that Game.Log captures. The app share is expected to
 * post a feed, pay coins on every call, store the share flag and disable the share button. The
 * screenshot share is expected to post a screen-sized PNG through the API, first initialising and
 * logging in as needed, and to pay nothing.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FacebookTest
{
    [Fact]
    public void SharingTheAppGrantsCoinsEachShareAndDisablesTheButton ()
    {
        Game.Start ();
        GameObject facebookManager = GameObject.Find ("FacebookManager");
        string log = Game.Log (() => facebookManager.SendMessage ("FacebookAppShareForCoins"));
        // Game.Start uses a new save folder, so the expected balance is the first-start grant plus
        // one share reward.
        int coins = MyGameConstants.COIN_FIRST_TIME + MyGameConstants.COIN_FACEBOOK_APP_SHARE;
        Assert.Contains ("FB.Feed link=" + MyGameConstants.APP_WEB_URL + " name=2 Fotos 1 Palabra ", log);
        Assert.Equal (coins, MyPlayerPrefsManager.loadCoin ());
        Assert.Equal (coins.ToString (), GameObject.Find ("CoinLabel").GetComponent<UILabel> ().text);
        Assert.Equal (1, PlayerPrefs.GetInt ("IfSharedAppUsingFacebook"));
        Assert.False (GameObject.Find ("FacebookShareButton").GetComponent<UIButton> ().isEnabled);

        // This call runs outside Game.Log, so no frames run after it. The assertion shows the
        // reward is paid again even though the button is now disabled and the flag is set.
        facebookManager.SendMessage ("FacebookAppShareForCoins");
        Assert.Equal (coins + MyGameConstants.COIN_FACEBOOK_APP_SHARE, MyPlayerPrefsManager.loadCoin ());
    }

    [Fact]
    public void SharingAScreenshotPostsAPngOfTheScreenOnceLoggedInAndGivesNoCoins ()
    {
        Game.Start ();
        // With both flags false, the first call must go through initialisation and login before it
        // posts, as the comment below describes.
        FB.IsInitialized = FB.IsLoggedIn = false;
        GameObject facebookManager = GameObject.Find ("FacebookManager");
        // The expected byte count is that of an encoded blank RGB24 texture of screen size.
        int pngBytes = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false).EncodeToPNG ().Length;
        string post = "FB.API POST me/photos image=InteractiveConsole.png (" + pngBytes + " bytes) message=2 Fotos 1 Palabra " + MyGameConstants.APP_WEB_URL;
        // From a fresh start (init and login), then logged out (login), then logged in.
        string log = Game.Log (() => facebookManager.SendMessage ("FacebookAppShareScreenshot"));
        FB.IsLoggedIn = false;
        log += Game.Log (() => facebookManager.SendMessage ("FacebookAppShareScreenshot"));
        log += Game.Log (() => facebookManager.SendMessage ("FacebookAppShareScreenshot"));
        // Three calls give three posts, whatever the login state was before each one.
        Assert.Equal (3, Regex.Matches (log, Regex.Escape (post)).Count);
        Assert.DoesNotContain ("FB.Feed", log);
        Assert.Equal (MyGameConstants.COIN_FIRST_TIME, MyPlayerPrefsManager.loadCoin ());
    }
}
