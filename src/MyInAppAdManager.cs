/*
 * Fills the in-app ad screen with entries fetched from a server. Each time the screen is enabled,
 * or the app resumes, it clears the grid. If the device reports a network, it posts the platform
 * and current language and waits for the reply; otherwise it shows the check-internet label. The
 * reply is read four fields at a time into copies of LblAdOrder_Prefab, and each entry is set up
 * through MyInAppAdButtonManager to open its URL when clicked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyInAppAdManager : MonoBehaviour
{
    public GameObject LblAdOrder_Prefab;
    public GameObject lbl_verifyInternet;
    public GameObject lbl_loading;
    
    public GameObject BackButton;
    
    void Awake ()
    {
        if (BackButton != null){
            UIEventListener.Get(BackButton).onClick = BackButtonOnClick;
        }
    }
    
    void OnEnable(){
        DestroyInAppAdButtons ();
        
        if (IsThereInternetConnection ()) {
            lbl_verifyInternet.SetActive (false);
            lbl_loading.SetActive (true);
            StartCoroutine (loadAdsNew ());
        } else {
            lbl_verifyInternet.SetActive (true);
            lbl_loading.SetActive (false);
        }
    }
    
    void OnApplicationPause (bool pause)
    {
        if (! pause) {
                // A pending load is stopped before the rebuild, so a reply to the old request
                // can't add a second set of entries.
                StopAllCoroutines ();
                OnEnable ();
        }
    }
    
    private void DestroyInAppAdButtons()
    {
        GameObject grid = GameObject.Find ("/UI Root/Camera/InAppAdScreen/Scrollview/Grid");
        // Always reads child 0, so the loop relies on NGUITools.Destroy taking the child out of
        // the grid at once.
        while (grid.transform.childCount>0) {
            NGUITools.Destroy (grid.transform.GetChild(0).gameObject);
        }
        grid.GetComponent<UIGrid> ().Reposition ();
    }
    
    private void BackButtonOnClick(GameObject receivedObj){
        GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
        GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
    }
    
    IEnumerator loadAdsNew ()
    {
        WWWForm form = new WWWForm();
        form.AddField("platform", MyGameConstants.IN_APP_AD_PLATFORM);
        form.AddField("language", Localization.language);
        
        WWW InAppAdData = new WWW(MyGameConstants.IN_APP_AD_URL, form); 
        yield return InAppAdData;
        
        // Hidden whether the request succeeded or failed.
        lbl_loading.SetActive(false);
        
        if(InAppAdData.error != null) 
        { 
            Debug.Log(InAppAdData.error); 
            lbl_verifyInternet.SetActive(true); 
        }else { 
            showAd(InAppAdData.text); 
        }
    }
    
        private void showAd(string adString)
    {
        GameObject grid = GameObject.Find("/UI Root/Camera/InAppAdScreen/Scrollview/Grid");
        // Fields come in groups of four: name, description, icon file, URL. Integer division drops
        // leftovers, so 9 fields give 2 entries and the ninth is ignored. An empty reply splits
        // into one field and gives 0 entries.
        string[] adFields = adString.Split('|');
        int count = adFields.Length/4;
        for(int a=0;a<count;a++)
        {
            GameObject go = NGUITools.AddChild(grid, LblAdOrder_Prefab);
            // Names run 7000, 7001 and so on from PREFIX_IN_APP_AD_ID, while the shown order
            // number starts at 1.
            go.name = (MyGameConstants.PREFIX_IN_APP_AD_ID+a).ToString();
            MyInAppAdButtonManager adButton = go.GetComponent<MyInAppAdButtonManager>();
            adButton.appOrder = (a+1).ToString();
            adButton.appName = adFields[4*a+0];
            // The literal br tag text from the server is turned into newline characters for the
            // label.
            adButton.appDescription = adFields[4*a+1].Replace("<br>", "\n");
            adButton.appIcon = adFields[4*a+2];
            adButton.appURL = adFields[4*a+3];
            
            UIEventListener.Get (go).onClick = AdButtonOnClick;
        }
        grid.GetComponent<UIGrid>().Reposition();
        GameObject scrollview = GameObject.Find("/UI Root/Camera/InAppAdScreen/Scrollview");
        // The scroll bar value is reset to 0 once the grid has been rebuilt.
        scrollview.GetComponent<UIScrollBar>().value = 0;
    }
    
    private void AdButtonOnClick (GameObject ReceivedGO)
    {
        GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundClick ();
        // The URL comes from the clicked entry's own MyInAppAdButtonManager, so each entry opens
        // the link it was built with.
        Application.OpenURL(ReceivedGO.GetComponent<MyInAppAdButtonManager>().appURL);
    }
    
    bool IsThereInternetConnection(){
        // Reports only whether a network is available, not whether the server answers; a failed
        // request is handled in loadAdsNew.
        if (Application.internetReachability != NetworkReachability.NotReachable)
            return true;
        else
            return false;
    }
}
