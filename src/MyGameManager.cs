/*
 * Runs launch setup and then starts the UI. It grants the starting coins once and builds file-URI
 * connection strings for the three database files in the persistent data path. It then copies
 * those files there from StreamingAssets and forces the default language. Finally it calls
 * MyScreensLoader.StartInterface. The copies block until done, so the files exist before the
 * interface starts.
 */
using UnityEngine;
using System.IO;

[RequireComponent (typeof(MyScreensLoader))]

public class MyGameManager : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // FIRST TIME
        if (MyPlayerPrefsManager.loadZeroIfFirstTime () == 0) {
            // A stored 0 marks the first launch; saving 1 afterwards stops the starting balance
            // from being set again.
            MyPlayerPrefsManager.saveCoin (MyGameConstants.COIN_FIRST_TIME);
            MyPlayerPrefsManager.saveZeroIfFirstTime (1);
        }
        MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION = "URI=file:" + Application.persistentDataPath + "/" + MyGameConstants.FILE_QUESTION_NAME;
        MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE = "URI=file:" + Application.persistentDataPath + "/" + MyGameConstants.FILE_GAMESTATE_NAME;
        MyGameConstants.DB_CONNECTION_STRING_FILE_HINT = "URI=file:" + Application.persistentDataPath + "/" + MyGameConstants.FILE_HINT_NAME;
        
        // The question file always ends up matching the StreamingAssets copy, while the game state
        // and hint files keep their existing contents once present.
        CopyFile (MyGameConstants.FILE_QUESTION_NAME);
        CopyFileIfNoFile (MyGameConstants.FILE_GAMESTATE_NAME);
        CopyFileIfNoFile (MyGameConstants.FILE_HINT_NAME);
        
        Localization.language = MyGameConstants.DEFAULT_LANGUAGE;
        MyPlayerPrefsManager.saveLanguage (MyGameConstants.DEFAULT_LANGUAGE);
        
        Debug.Log ("MyGameManager. End SetLanguage. Time:" + Time.realtimeSinceStartup);
        
        Debug.Log ("MyGameManager. Start StartInterface. Time:" + Time.realtimeSinceStartup);
        // Found by name, so the object must be called GameManager and carry MyScreensLoader, which
        // RequireComponent adds to this object.
        GameObject.Find("GameManager").GetComponent<MyScreensLoader>().StartInterface();
        Debug.Log ("MyGameManager. End StartInterface. Time:" + Time.realtimeSinceStartup);
    }

    public void CopyFileIfNoFile(string filename)
    {
        string destinationFile = Application.persistentDataPath + "/" + filename;
        if (!File.Exists (destinationFile)) {
            WWW loadDB = new WWW(Application.streamingAssetsPath + "/" + filename);
            // Spins on the main thread until the load completes. WWW is used because on Android,
            // StreamingAssets sits inside the APK and can't be read with File methods.
            while (!loadDB.isDone) {
            }
            File.WriteAllBytes(destinationFile, loadDB.bytes);
        }
    }

    public void CopyFile (string filename)
    {
        string destinationFile = Application.persistentDataPath + "/" + filename;
        WWW loadDB = new WWW(Application.streamingAssetsPath + "/" + filename);
        while (!loadDB.isDone) {
        }
        File.WriteAllBytes(destinationFile, loadDB.bytes);
    }
}
