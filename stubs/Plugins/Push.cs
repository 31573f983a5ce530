// Stands in for the push and notification parts of the Android native plugin and Ultimate Mobile
// (GoogleCloudMessageService, GP_GCM_RegistrationResult, UM_NotificationController,
// IOSNotificationController, IOSNotificationDeviceToken, AN_PoupsProxy, AndroidToast) as
// ServicePush.cs calls them. Registration answers on a later frame; local notifications are kept in
// a list; popups and toasts go to Debug.Log.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GP_GCM_RegistrationResult
{
    public bool IsSucceeded { get; }
    internal GP_GCM_RegistrationResult(bool succeeded) { IsSucceeded = succeeded; }
}

public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService>
{
    public static event Action<GP_GCM_RegistrationResult> ActionCMDRegistrationResult;
    public static event Action<string> ActionCouldMessageLoaded;
    public static event Action<string, Dictionary<string, object>> ActionGCMPushLaunched;
    public static event Action<string, Dictionary<string, object>> ActionGCMPushReceived;

    bool initialized;

    public string registrationId { get; private set; }
    public string lastMessage { get; } = string.Empty;   // no push arrives here

    public void Init() => initialized = true;

    /// <summary>Sets registrationId (one per run), then raises ActionCMDRegistrationResult.</summary>
    public void RgisterDevice()
    {
        Engine.Later(0, () =>
        {
            if (initialized) registrationId ??= "local-gcm-" + Guid.NewGuid().ToString("N");
            ActionCMDRegistrationResult?.Invoke(new GP_GCM_RegistrationResult(initialized));
        });
    }

    public void LoadLastMessage() => Engine.Later(0, () => ActionCouldMessageLoaded?.Invoke(lastMessage));
}

public class UM_ScheduledNotification
{
    public int Id { get; }
    public string Text { get; }
    public int DelaySeconds { get; }
    internal UM_ScheduledNotification(int id, string text, int delaySeconds)
    {
        Id = id; Text = text; DelaySeconds = delaySeconds;
    }
}

public class UM_NotificationController : SA_Singleton<UM_NotificationController>
{
    /// <summary>The local notifications scheduled and not cancelled, in scheduling order.</summary>
    public static readonly List<UM_ScheduledNotification> Scheduled = new();
    static int lastId;

    public void ShowNotificationPoup(string title, string message) =>
        Debug.Log("[UM_NotificationController] notification popup: " + title + ": " + message);

    /// <summary>Ids count up from 1.</summary>
    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        var n = new UM_ScheduledNotification(++lastId, message, seconds);
        Scheduled.Add(n);
        return n.Id;
    }

    public void CancelLocalNotification(int id) => Scheduled.RemoveAll(n => n.Id == id);
    public void CancelAllLocalNotifications() => Scheduled.Clear();
}

public class IOSNotificationDeviceToken
{
    public string tokenString { get; }
}

public class IOSNotificationController
{
    // The game never asks for an iOS token, so this is never raised.
    public static event Action<IOSNotificationDeviceToken> OnDeviceTokenReceived;
}

public static class AN_PoupsProxy
{
    public static void showMessage(string title, string message) =>
        Debug.Log("[AN_PoupsProxy] popup: " + title + ": " + message);
}

public static class AndroidToast
{
    public static void ShowToastNotification(string text, int duration) =>
        Debug.Log("[AndroidToast] toast (" + duration + "): " + text);
}
