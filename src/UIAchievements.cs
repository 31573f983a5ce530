using UnityEngine;

/// <summary>
/// This script controls beheavour of
/// the action of opening the achievements screen.
/// </summary>

public class UIAchievements : UIButton
{
    protected override void onClick()
    {
        // Opens the platform achievements view; no scene changes here.
        INTRASERVICE.GameCenter_AchievementShow();
    }
}
