/*
 * Shows one screen at a time from a stack whose top is the active one. StartInterface must run
 * first: it hides everything stacked and restarts from StartScreen, and LoadScreen peeks at that
 * top.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyScreensLoader : MonoBehaviour
{
    public GameObject StartScreen;
    
    private Stack<GameObject> screens = new Stack<GameObject> ();

    public void StartInterface ()
    {
        while (screens.Count > 0) {
            screens.Pop ().SetActive (false);
        }
        StartScreen.SetActive (true);
        screens.Push (StartScreen);
    }

    // The screens stand beside the start screen.
    public void LoadScreen (string screenName)
    {
        GameObject screen = StartScreen.transform.parent.Find (screenName).gameObject;
        screens.Peek ().SetActive (false);
        screen.SetActive (true);
        screens.Push (screen);
        Debug.Log ("MyScreensLoader. LoadScreen: " + screenName);
    }

    public void GoBack ()
    {
        // The start screen is never popped, so GoBack from it does nothing.
        if (screens.Count < 2) {
            return;
        }
        screens.Pop ().SetActive (false);
        screens.Peek ().SetActive (true);
    }
}
