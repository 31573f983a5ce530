using UnityEngine;

/// <summary>
/// This script controls beheavour of
/// the action of going back to a screen.
/// </summary>

public class UIBack : UIButton
{
    private void Update()
    {
        // The Escape key is also the Android back button, so both paths share the click behaviour.
        if(Input.GetKeyDown(KeyCode.Escape))
            onClick();
    }

    protected override void onClick()
    {
        Service<UIScene>.Instance.Back();
    }
}
