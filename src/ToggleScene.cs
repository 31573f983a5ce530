/*
 * Turns the inherited Tween on when the UI scene service reports a scene contained in the
 * VisibleScene flags, and off otherwise. It subscribes in Awake after the base setup, and
 * unsubscribes in OnDestroy only while the service is still instanced.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ToggleScene : ToggleSimple
{        
    [EnumFlags]
    public UIScenes VisibleScene;
    
    protected override void Awake()
    {
        base.Awake();
        
        if (Service<UIScene>.Instance == null)
        {
            Debug.LogError("UIScene was not set in Scene.");
        }
        
        Service<UIScene>.Instance.OnChanged += onChanged;
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        if (Service<UIScene>.IsInstanced)
        {
            Service<UIScene>.Instance.OnChanged -= onChanged;
        }
    }
    
    void onChanged(UIScenes scene)
    {
        Tween.IsOn = VisibleScene.Has(scene);
    }
}
