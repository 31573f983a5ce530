/*
 * Service holding the current UI scene and a back stack. SetScene rejects repeats and changes made
 * while a popup is visible. It pushes the outgoing scene onto the history unless isSilently is set
 * or the scene is unlisted, runs banner or analytics calls for some targets, then raises
 * OnChanged. Back pops the stack and raises OnChanged without pushing to history or making those
 * calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIScene : Service<UIScene>
{
    public Action<UIScenes> OnChanged;

    [SerializeField] protected UIScenes scene;

    public UIScenes Scene
    {
        get
        {
            return scene;
        }
        set
        {
            SetScene(value);
        }
    }

    [SerializeField] protected UIOptions options;

    private readonly Stack<UIScenes> sceneHistory = new Stack<UIScenes>();

    private void Awake()
    {
        // Awake overrides the serialized value with Splash, so the first scene change leaves
        // Splash.
        scene = UIScenes.Splash;

        if (options == null)
        {
            Debug.LogError("Options was not set in Editor.");
        }
    }

    private void Update()
    {
        if (scene == UIScenes.Intro && !options.IsOn && Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void Back()
    {
        // Back needs a non-empty history, because Stack.Pop throws InvalidOperationException when
        // the stack is empty.
        scene = sceneHistory.Pop();

        if (OnChanged != null)
        {
            OnChanged(scene);
        }
    }

    public void SetScene(UIScenes scene, bool isSilently = false)
    {
        if (this.scene == scene)
        {
            Debug.LogWarning(string.Format("Tried changing to the same scene: {0}", scene));
            return;
        }

        if (Service<UIPopup>.Instance.IsVisisble)
        {
            Debug.LogWarning(string.Format("Tried changing the scene while a Popup is visible: {0}", scene));
            return;
        }

        if (!isSilently)
        {
            // History records the scene being left so that Back can return to it. Scenes missing
            // from the list in addSceneToHistory, such as Splash and Gameplay, are not pushed.
            addSceneToHistory(this.scene);
        }

        this.scene = scene;

        switch (this.scene)
        {
            case UIScenes.Intro:
                INTRASERVICE.AdsBanner_Show();
                break;
            case UIScenes.Store:

			  	INTRASERVICE.Analytics_TriggerValueAdd(ANA.PPref.InAppAccess);
                break;

            case UIScenes.Skins:

			  	INTRASERVICE.Analytics_TriggerValueAdd(ANA.PPref.StoreAccess);
                break;
               
        }


        // Handlers run after the field changes, so reading Scene inside them gives the new scene.
        if (OnChanged != null)
        {
            OnChanged(scene);
        }
    }

    private void addSceneToHistory(UIScenes scene)
    {
        switch (scene)
        {
            case UIScenes.Intro:
            case UIScenes.Gameover:
            case UIScenes.Skins:
            case UIScenes.Store:
            case UIScenes.Moregames:
            case UIScenes.Photos:
                sceneHistory.Push(scene);
                break;
        }
    }
}
