/*
 * Serves the more-apps list from a local HTTP server and routes HttpClient's default proxy to it.
 * Checks that the grid gets one button per app, named by its id, with labels and a 64-pixel
 * texture. A click must play the click sound and open the store link, and reloading the screen
 * must not duplicate entries. After the server is disposed, resuming the app must empty the grid
 * and show the internet warning.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

public class InAppAdTest
{
    /// <summary>
    /// The loopback address and port that MoreAppsServer listens on and that requests are proxied
    /// through.
    /// </summary>
    const string Server = "http://127.0.0.1:8079";

    [Fact]
    public void MoreAppsListsTheServersAppsOnceAndOpensTheClickedOne ()
    {
        // Set before the scene is built, so the scene's HttpClient requests reach the local
        // server.
        HttpClient.DefaultProxy = new WebProxy (Server);
        Game.Start ();
        MyScreensLoader screens = GameObject.Find ("GameManager").GetComponent<MyScreensLoader> ();
        GameObject grid;
        using (WebApplication server = MoreAppsServer.Start (Server)) {
            // Run inside Game.Log so the frames that fetch the list and fill the grid run before
            // the grid is read.
            Game.Log (() => screens.LoadScreen ("InAppAdScreen"));
            grid = GameObject.Find ("Grid");
            MyInAppAdButtonManager[] apps = grid.GetComponentsInChildren<MyInAppAdButtonManager> ();
            Assert.Equal (new[] { "7000", "7001", "7002" }, apps.Select (app => app.gameObject.name));
            Assert.Equal (new[] { "2", "Adivina la Bandera", "Reconoce las banderas\nde todo el mundo." },
                apps[1].gameObject.GetComponentsInChildren<UILabel> ().Select (label => label.text));
            Assert.Equal (64, apps[1].gameObject.GetComponentInChildren<UITexture> ().mainTexture.width);
            // Once the list has loaded, neither the loading label nor the internet warning may
            // remain.
            Assert.False (GameObject.Find ("LoadingLabel") != null || GameObject.Find ("VerifyInternetLabel") != null);

            string log = Game.Log (() => GameObject.Find ("7001").SendMessage ("OnClick"));
            Assert.Contains ("AudioSource. PlayOneShot: Click", log);
            Assert.Contains ("Application.OpenURL: market://details?id=com.dratavan.flagquiz_es", log);

            Game.Log (() => {
                screens.GoBack ();
                screens.LoadScreen ("InAppAdScreen");
            });
            // Going back and loading the screen again leaves three children, not six.
            Assert.Equal (3, grid.transform.childCount);
        }
        // This runs after the server is disposed, so the resume finds no server.
        Game.Log (() => GameObject.Find ("InAppAdScreen").SendMessage ("OnApplicationPause", false));
        Assert.Equal (0, grid.transform.childCount);
        Assert.NotNull (GameObject.Find ("VerifyInternetLabel"));
    }
}
