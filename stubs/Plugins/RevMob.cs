// Stands in for the RevMob ads SDK (RevMob session, RevMobBanner).
// Events go by name, on a later frame, to the GameObject named in RevMob.Start.
using System.Collections.Generic;
using UnityEngine;

public class RevMob
{
    public enum Position { TOP, BOTTOM }

    readonly string listenerName;

    RevMob(string listenerName) { this.listenerName = listenerName; }

    /// <summary>Starts a session with the Android app id; without one there is no session (null).</summary>
    public static RevMob Start(Dictionary<string, string> appIds, string listenerObjectName)
    {
        if (appIds == null || !appIds.TryGetValue("Android", out var id) || string.IsNullOrEmpty(id))
        {
            Debug.Log("RevMob: no Android app id, session not started");
            return null;
        }
        Debug.Log("RevMob: session started for app " + id + ", events to '" + listenerObjectName + "'");
        return new RevMob(listenerObjectName);
    }

    public RevMobBanner CreateBanner(Position position)
    {
        var banner = new RevMobBanner(this);
        Send("AdDidReceive", "Banner");
        return banner;
    }

    internal void Send(string message, string adType)
    {
        Engine.Later(0, () =>
        {
            var listener = GameObject.Find(listenerName);
            if (listener != null) listener.SendMessage(message, adType);
        });
    }
}

public class RevMobBanner
{
    readonly RevMob session;

    public bool IsShown { get; private set; }
    public bool IsReleased { get; private set; }

    internal RevMobBanner(RevMob session) { this.session = session; }

    public void Show()
    {
        if (IsReleased || IsShown) return;
        IsShown = true;
        session.Send("AdDisplayed", "Banner");
    }

    public void Hide()
    {
        if (IsReleased) return;
        IsShown = false;
        session.Send("AdHidden", "Banner");
    }

    public void Release()
    {
        IsShown = false;
        IsReleased = true;
    }
}
