/*
 * Quit button: it runs OnQuit, then returns to Intro from any other scene, and quits the
 * application only when Intro is already showing.
 */
using System;
using UnityEngine;

public class UIQuit : UIButton
{
    /* 
	 * Callbacks
	 */

    public Action OnQuit;

    /* 
     * MonoBehaviour 
     */

    private void Start()
    {
        if (OnQuit == null)
        {
            Debug.LogWarning("OnQuit was not set in Editor.");
        }
    }

    /* 
     * Services 
     */

    protected override void onClick()
    {
        if (OnQuit != null)
        {
            OnQuit();
        }

        if (Service<UIScene>.Instance.Scene != UIScenes.Intro)
        {
            // Setting Scene goes through UIScene.SetScene, which records history and refuses while
            // a popup is visible.
            Service<UIScene>.Instance.Scene = UIScenes.Intro;
        }
        else
        {
            Application.Quit();
        }
    }
}
