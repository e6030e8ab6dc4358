// Unity's part of the game's scene: its objects, their components and the inspector's wiring of their fields.
using System;
using System.IO;
using UnityEngine;

public static class Scene
{
    // Loads the scene with its save folder: Awake and OnEnable of what is active, then the frames up to idle.
    public static void Build (string saveFolder)
    {
        // Clearing first drops the roots, pending Start calls and coroutines of any earlier Build,
        // so a second Build does not run the old scene too.
        Engine.Clear ();
        // Trimmed so that streamingAssetsPath, built as dataPath + "/StreamingAssets", holds no
        // doubled slash; Localization also reads its table under this folder.
        Application.dataPath = AppContext.BaseDirectory.TrimEnd ('/');
        // CreateDirectory makes the save folder if it is missing, and the full path keeps
        // PlayerPrefs.txt in that folder whatever the current directory is later.
        Application.persistentDataPath = Directory.CreateDirectory (saveFolder).FullName;

        // Roots start inactive and children are built under them, so no Awake or OnEnable runs
        // until the loop at the end activates the roots, after every field below is wired.
        GameObject camera = Child (Root ("UI Root"), "Camera");
        // The screens are built inactive and stay hidden after the roots are activated; a screen's
        // scripts wake only when it is shown, as StartInterface does for StartScreen.
        GameObject startScreen = Child (camera, "StartScreen", false);
        Label (startScreen, "Title", MyGameConstants.APP_NAME_DEFAULT);
        UILabel coinLabel = Label (Child (startScreen, "TopBar"), "CoinLabel", "");
        GameObject shareButton = Button (startScreen, "FacebookShareButton");

        GameObject hintDialogBox = Child (camera, "HintDialogBox", false);
        // HintDialogBox is inactive, so AddComponent runs no Awake here and the icon, label and
        // button fields are all set before the manager first wakes.
        MyHintDialogBoxManager hintDialog = hintDialogBox.AddComponent<MyHintDialogBoxManager> ();
        hintDialog.SolveHintIcon = Child (hintDialogBox, "SolveHintIcon").AddComponent<UISprite> ();
        hintDialog.ShowLetterHintIcon = Child (hintDialogBox, "ShowLetterHintIcon").AddComponent<UISprite> ();
        hintDialog.RemoveLetterHintIcon = Child (hintDialogBox, "RemoveLetterHintIcon").AddComponent<UISprite> ();
        hintDialog.UILabelTitle = Label (hintDialogBox, "Title", "");
        hintDialog.UILabelMessage = Label (hintDialogBox, "Message", "");
        hintDialog.OkButton = Button (hintDialogBox, "OkButton");
        hintDialog.CancelButton = Button (hintDialogBox, "CancelButton");

        GameObject inAppAdScreen = Child (camera, "InAppAdScreen", false);
        MyInAppAdManager inAppAd = inAppAdScreen.AddComponent<MyInAppAdManager> ();
        // These two fields take the label objects, not the UILabel components.
        inAppAd.lbl_verifyInternet = Label (inAppAdScreen, "VerifyInternetLabel", "Verifica tu conexión a Internet").gameObject;
        inAppAd.lbl_loading = Label (inAppAdScreen, "LoadingLabel", "Cargando...").gameObject;
        inAppAd.BackButton = Button (inAppAdScreen, "BackButton");
        GameObject scrollview = Child (inAppAdScreen, "Scrollview");
        scrollview.AddComponent<UIScrollBar> ();
        Child (scrollview, "Grid").AddComponent<UIGrid> ();

        // The ad button prefab is an asset, not in the scene.
        GameObject adButton = new GameObject ("InAppAdButton");
        // A parentless object counts as active only while in Engine.roots, so removing it keeps
        // the prefab and its children inert: AddComponent wakes nothing, and Find and PrintScreen
        // never see it. Live copies come from Instantiate.
        Engine.roots.Remove (adButton);
        adButton.AddComponent<MyInAppAdButtonManager> ();
        adButton.AddComponent<UISprite> ();
        Label (adButton, "Order", "");
        Label (adButton, "Name", "");
        Label (adButton, "Description", "");
        Child (adButton, "Icon").AddComponent<UITexture> ();
        inAppAd.LblAdOrder_Prefab = adButton;

        GameObject gameManager = Root ("GameManager");
        // LoadScreen looks up the other screens as siblings of StartScreen under Camera, so
        // StartScreen must stay a child of that object.
        gameManager.AddComponent<MyScreensLoader> ().StartScreen = startScreen;
        gameManager.AddComponent<MyGameManager> ();

        GameObject soundManager = Root ("SoundManager");
        soundManager.AddComponent<AudioSource> ();
        // The clip's name is what the AudioSource logs on each click.
        soundManager.AddComponent<MySoundManager> ().SoundClick = new AudioClip { name = "Click" };

        MyFacebookManager facebook = Root ("FacebookManager").AddComponent<MyFacebookManager> ();
        facebook.TopBarCoinLabel = coinLabel;
        facebook.FacebookAppShareButton = shareButton.GetComponent<UIButton> ();

        MyFlurryManager flurry = Root ("FlurryManager").AddComponent<MyFlurryManager> ();
        // AdNetworkSelectManager is held as a GameObject, while VideoAdManager is held as its
        // component.
        flurry.AdNetworkSelectManager = Root ("AdNetworkSelectManager");
        flurry.AdNetworkSelectManager.AddComponent<MyAdNetworkSelectManager> ();
        flurry.VideoAdManager = Root ("VideoAdManager").AddComponent<MyVideoAdManager> ();

        // Roots wake in creation order: UI Root, then GameManager, SoundManager, FacebookManager,
        // FlurryManager, AdNetworkSelectManager and VideoAdManager, each with its Awake then
        // OnEnable. The copy guards the loop against objects created meanwhile.
        foreach (GameObject root in Engine.roots.ToArray ()) {
            root.SetActive (true);
        }
        // Runs the Start calls queued by activation, then frames until every coroutine has
        // finished.
        Engine.RunFrames ();
    }

    // What a person sees: each active label with its text, each sprite, and "(disabled)" for a disabled button.
    public static void PrintScreen ()
    {
        Console.WriteLine ("Screen:");
        // Only components on active objects come back, in depth-first tree order, so the lines
        // follow the hierarchy and hidden screens print nothing.
        foreach (MonoBehaviour widget in GameObject.Find ("/UI Root").GetComponentsInChildren<MonoBehaviour> ()) {
            // A button object carries a UISprite and a UIButton, so a disabled button prints two
            // lines: its path, then its path with "(disabled)".
            if (widget is UILabel && widget.enabled) {
                Console.WriteLine ("  " + widget.gameObject.path + ": " + ((UILabel)widget).text);
            } else if (widget is UISprite && widget.enabled) {
                Console.WriteLine ("  " + widget.gameObject.path);
            } else if (widget is UIButton && !((UIButton)widget).isEnabled) {
                Console.WriteLine ("  " + widget.gameObject.path + " (disabled)");
            }
        }
    }

    // Built inactive, so that Awake runs after the wiring, as in Unity.
    static GameObject Root (string name)
    {
        GameObject go = new GameObject (name);
        go.SetActive (false);
        return go;
    }

    static GameObject Child (GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject (name);
        // The constructor put the object in Engine.roots. Setting its parent takes it out, and it
        // has no components yet, so its moment as an active root runs nothing.
        go.transform.parent = parent.transform;
        // Under an inactive ancestor, this only records activeSelf; false keeps the object and its
        // subtree hidden once the roots are activated.
        go.SetActive (active);
        return go;
    }

    static UILabel Label (GameObject parent, string name, string text)
    {
        // The text is set after AddComponent; that is early enough, since no Awake has run yet
        // under the inactive root.
        UILabel label = Child (parent, name).AddComponent<UILabel> ();
        label.text = text;
        return label;
    }

    static GameObject Button (GameObject parent, string name)
    {
        // Callers get the object rather than a component, so FacebookAppShareButton reads its
        // UIButton with GetComponent.
        GameObject button = Child (parent, name);
        button.AddComponent<UISprite> ();
        button.AddComponent<UIButton> ();
        return button;
    }
}
