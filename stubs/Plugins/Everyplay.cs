// Stands in for the Everyplay SDK (static class Everyplay): gameplay recording, playback and video sharing.
// Events arrive on a later frame, never inside the call that caused them.
using System;
using UnityEngine;

public static class Everyplay
{
    public delegate void UploadDidCompleteDelegate(int videoId);

    public static event Action RecordingStarted;
    public static event Action RecordingStopped;
    public static event UploadDidCompleteDelegate UploadDidComplete;

    static Action<bool> readyHandlers;
    static bool ready, recording, paused;
    static int recordingsMade, lastUploadId;

    /// <summary>The SDK is ready once the engine runs: each listener hears ReadyForRecording(true) a frame after subscribing.</summary>
    public static event Action<bool> ReadyForRecording
    {
        add
        {
            readyHandlers += value;
            Engine.Later(0, () =>
            {
                ready = true;
                if (readyHandlers != null && Array.IndexOf(readyHandlers.GetInvocationList(), value) >= 0) value(true);
            });
        }
        remove { readyHandlers -= value; }
    }

    public static bool IsRecordingSupported() => true;
    public static bool IsReadyForRecording() => ready;
    public static bool IsRecording() => recording;
    public static bool IsPaused() => paused;

    public static void StartRecording()
    {
        if (recording) return;
        recording = true;
        paused = false;
        Debug.Log("Everyplay: recording started");
        Engine.Later(0, () => RecordingStarted?.Invoke());
    }

    public static void StopRecording()
    {
        if (!recording) return;
        recording = false;
        paused = false;
        recordingsMade++;
        Debug.Log("Everyplay: recording stopped (" + recordingsMade + " made)");
        Engine.Later(0, () => RecordingStopped?.Invoke());
    }

    public static void PauseRecording() { if (recording) paused = true; }
    public static void ResumeRecording() { if (recording) paused = false; }

    public static void SetMetadata(string key, object value) { }

    public static void PlayLastRecording()
    {
        Debug.Log(recordingsMade > 0 ? "Everyplay: playing the last recording" : "Everyplay: no recording to play");
    }

    /// <summary>With a finished recording the user shares it: the upload completes a little later with a new video id.</summary>
    public static void ShowSharingModal()
    {
        if (recordingsMade == 0 || recording)
        {
            Debug.Log("Everyplay: sharing modal shown with no finished recording; nothing uploaded");
            return;
        }
        int id = ++lastUploadId;
        Debug.Log("Everyplay: sharing modal shown, uploading video " + id);
        Engine.Later(1f, () => UploadDidComplete?.Invoke(id));
    }
}
