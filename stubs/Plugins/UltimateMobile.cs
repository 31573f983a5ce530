// Stands in for the Ultimate Mobile plugin family (SA_Singleton, UM_AdManager banners,
// UM_GameServiceManager with its leaderboard and achievement types) as ServiceAdMob.cs and
// ServiceGameCenter.cs call it. State is kept in memory; events arrive on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One shared instance per type, made on first use (plain object, outlives scene loads).</summary>
public abstract class SA_Singleton<T> where T : SA_Singleton<T>, new()
{
    static T instance;
    public static T Instance => instance ??= new T();
}

public static class UM_AdManager
{
    sealed class Banner { public bool Loaded, Shown; }

    static readonly Dictionary<int, Banner> banners = new();
    static int lastId;

    // Banners work without Init as well.
    public static void Init()
    {
        Debug.Log("[UM_AdManager] initialized");
    }

    /// <summary>A new hidden banner; its ad is loaded on the next frame. Ids start at 1.</summary>
    public static int CreateAdBanner(TextAnchor anchor)
    {
        int id = ++lastId;
        var banner = new Banner();
        banners[id] = banner;
        Engine.Later(0, () => banner.Loaded = true);
        return id;
    }

    public static void ShowBanner(int id) { if (Find(id) is { } b) b.Shown = true; }
    public static void HideBanner(int id) { if (Find(id) is { } b) b.Shown = false; }

    // A refresh asks for a new ad; the banner keeps showing the current one until it arrives.
    public static void RefreshBanner(int id) { if (Find(id) is { } b) Engine.Later(0, () => b.Loaded = true); }

    public static void DestroyBanner(int id) { if (Find(id) != null) banners.Remove(id); }

    public static bool IsBannerLoaded(int id) => banners.TryGetValue(id, out var b) && b.Loaded;
    public static bool IsBannerOnScreen(int id) => banners.TryGetValue(id, out var b) && b.Loaded && b.Shown;

    static Banner Find(int id)
    {
        if (banners.TryGetValue(id, out var b)) return b;
        Debug.LogWarning("[UM_AdManager] no banner with id " + id);
        return null;
    }
}

public enum UM_TimeSpan { ALL_TIME }
public enum UM_CollectionType { GLOBAL }

public class UM_Error
{
    public int Code { get; }
    public string Description { get; }
    internal UM_Error(int code, string description) { Code = code; Description = description; }
}

public class UM_LeaderboardResult
{
    public bool IsSucceeded => Error == null;
    public UM_Error Error { get; }
    internal UM_LeaderboardResult(UM_Error error) { Error = error; }
}

public class UM_Score
{
    public long LongScore { get; }
    internal UM_Score(long score) { LongScore = score; }
    public override string ToString() => LongScore.ToString(System.Globalization.CultureInfo.InvariantCulture);
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

    /// <summary>Every Show*UI call, in order: "leaderboards" or "achievements".</summary>
    public static readonly List<string> ShownUI = new();

    bool connected;
    readonly Dictionary<string, long> scores = new();
    readonly Dictionary<string, float> achievements = new();

    public void Connect()
    {
        Engine.Later(0, () =>
        {
            connected = true;
            OnPlayerConnected?.Invoke();
        });
    }

    public void ShowLeaderBoardsUI() => ShowUI("leaderboards");
    public void ShowAchievementsUI() => ShowUI("achievements");

    void ShowUI(string which)
    {
        ShownUI.Add(which);
        Debug.Log("[UM_GameServiceManager] showing the " + which + " UI" + (connected ? "" : " (player not connected)"));
    }

    /// <summary>The leaderboard keeps the player's best score.</summary>
    public void SubmitScore(string leaderboardId, long score)
    {
        Engine.Later(0, () =>
        {
            UM_Error error = null;
            if (!connected)
                error = new UM_Error(1, "player not connected");
            else if (!scores.TryGetValue(leaderboardId, out long best) || score > best)
                scores[leaderboardId] = score;
            ActionScoreSubmitted?.Invoke(new UM_LeaderboardResult(error));
        });
    }

    public UM_Score GetCurrentPlayerScore(string leaderboardId, UM_TimeSpan span, UM_CollectionType collection) =>
        new UM_Score(scores.TryGetValue(leaderboardId, out long s) ? s : 0);

    public void IncrementAchievement(string achievementId, float amount)
    {
        if (!connected)
        {
            Debug.LogWarning("[UM_GameServiceManager] achievement " + achievementId + " not incremented: player not connected");
            return;
        }
        achievements[achievementId] = GetAchievementProgress(achievementId) + amount;
    }

    public float GetAchievementProgress(string achievementId) =>
        achievements.TryGetValue(achievementId, out float p) ? p : 0f;
}
