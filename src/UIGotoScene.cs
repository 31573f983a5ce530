using UnityEngine;

/// <summary>
/// This script controls beheavour of
/// the action of going to a screen.
/// </summary>

public class UIGotoScene : UIButton
{
    //--------------------------------------------------------------------------
    // PROPERTIES
    //--------------------------------------------------------------------------

    public UIScenes Scene;
    public bool IsIgnoringHistory = false;

    //--------------------------------------------------------------------------
    // OVERRIDES
    //--------------------------------------------------------------------------

    protected override void onClick()
    {
        // SetScene with true changes the scene without recording it for Back.
        if(IsIgnoringHistory)
            Service<UIScene>.Instance.SetScene(Scene, true);
        else
            Service<UIScene>.Instance.Scene = Scene;
    }
}
