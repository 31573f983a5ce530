// Stands in for the Vungle video ads SDK (static class Vungle, AdFinishedEventArgs).
// A video is playable a frame after init; a play lasts PlaySeconds of game time and ends watched unless a test asks otherwise.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Vungle
{
    public const float PlaySeconds = 3f;

    public static event Action onAdStartedEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<bool> adPlayableEvent;

    static bool initialized, fetched, nextIncomplete;
    static float playingUntil;   // game time; kept as a time so a scene reset cannot leave a play stuck

    /// <summary>Test switch: the next video played is closed before its end (IsCompletedView false).</summary>
    public static void NextViewIncompleteForTest() => nextIncomplete = true;

    public static void init(string androidAppId, string iosAppId, string wp8AppId)
    {
        if (!initialized) Debug.Log("Vungle: initialized with app " + androidAppId);
        initialized = true;
        if (!fetched) Engine.Later(0, () => { if (fetched) return; fetched = true; adPlayableEvent?.Invoke(true); });
    }

    public static bool isAdvertAvailable() => fetched && Time.time >= playingUntil;

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        if (!isAdvertAvailable()) { Debug.Log("Vungle: no ad available to play"); return; }
        playingUntil = Time.time + PlaySeconds;
        bool incentivized = options != null && options.TryGetValue("incentivized", out var v) && v is bool b && b;
        bool completed = !nextIncomplete;
        nextIncomplete = false;
        Debug.Log("Vungle: playing " + (incentivized ? "an incentivized" : "a") + " video");
        Engine.Later(0, () => onAdStartedEvent?.Invoke());
        Engine.Later(PlaySeconds, () =>
        {
            double watched = completed ? PlaySeconds : PlaySeconds / 2;
            onAdFinishedEvent?.Invoke(new AdFinishedEventArgs(watched, PlaySeconds, completed));
            adPlayableEvent?.Invoke(true);   // the next ad is ready
        });
    }
}

public class AdFinishedEventArgs : EventArgs
{
    public double TimeWatched { get; }
    public double TotalDuration { get; }
    public bool IsCompletedView { get; }

    public AdFinishedEventArgs(double timeWatched, double totalDuration, bool isCompletedView)
    {
        TimeWatched = timeWatched;
        TotalDuration = totalDuration;
        IsCompletedView = isCompletedView;
    }
}
