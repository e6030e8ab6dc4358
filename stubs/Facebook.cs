// Stand-in for the Facebook SDK (a sign-in service, not rebuilt): nothing leaves the machine; each call logs what the
// game sends and answers its callback at once.
using System.Linq;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { GET, POST, DELETE }
}

public delegate void InitDelegate ();

public delegate void HideUnityDelegate (bool isGameShown);

public delegate void FacebookDelegate (FBResult result);

public class FBResult
{
    public string Text;

    public FBResult (string text)
    {
        Text = text;
    }
}

public static class FB
{
    public static bool IsInitialized;
    public static bool IsLoggedIn;

    /// <summary>
    /// onHideUnity is never called here, while the SDK calls it when its own views cover or uncover
    /// the game.
    /// </summary>
    public static void Init (InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
    {
        Debug.Log ("FB.Init");
        IsInitialized = true;
        onInitComplete ();
    }

    public static void Login (string scope, FacebookDelegate callback = null)
    {
        Debug.Log ("FB.Login scope=" + scope);
        // Login succeeds for any scope without a dialog, unlike the SDK, where the person may
        // refuse.
        IsLoggedIn = true;
        callback?.Invoke (new FBResult ("{}"));
    }

    public static void Feed (string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", FacebookDelegate callback = null)
    {
        Debug.Log ("FB.Feed link=" + link + " name=" + linkName + " caption=" + linkCaption + " description=" + linkDescription);
        callback?.Invoke (new FBResult ("{}"));
    }

    public static void API (string query, Facebook.HttpMethod method, FacebookDelegate callback, WWWForm formData = null)
    {
        Debug.Log ("FB.API " + method + " " + query + (formData == null ? "" : string.Concat (formData.fields.Select (field =>
            " " + field.Key + "=" + field.Value + (formData.files.ContainsKey (field.Key) ? " (" + formData.files[field.Key].Length + " bytes)" : "")))));
        callback?.Invoke (new FBResult ("{}"));
    }
}
