/*
 * Wraps the Everyplay video recording SDK behind a service singleton. Awake subscribes to the
 * SDK's recording, readiness and upload events, and OnDestroy removes the same handlers. Readiness
 * lives in a static flag that only OnReadyForRecording sets. RecStart and RecStop check that flag,
 * together with a static deny flag, before calling the SDK. Upload completion is passed on through
 * the OnUploaded action, and a group of hardware-test constants and counters supports frame-rate
 * sampling for new plays.
 */
using System;
using UnityEngine;

public class ServiceEveryplay : Service<ServiceEveryplay>
{
    // Everyplay Hardware test VALUES:
    private const int ATTEMPTS = 1;
    private const int SAMPLES = 120;
    private const int MIN_FPS = 15;
    private enum TEST_STS { NOT_DONE_YET, OK, FAIL };
    private const string PrefTest = "EveryplayHardwareTest";
    private const string PrefCounterTry = "EveryplayHardwareCounterTry";
    private const string PrefCounterOk = "EveryplayHardwareCounterOk";
    /// <summary>
    /// This is static, so the deny state is shared by every instance. While it is true, IsReady,
    /// IsRecordingReady, RecStart and RecStop all refuse to act.
    /// </summary>
    private static bool EveryplayDenied = false;
    static int CounterTry;
    static int CounterOk;
    static float fps_average;
    static float fps_samples;
    /// <summary>
    /// RecStart counts a new try only when this is 1, then sets it to 2, so later starts within the
    /// same play are not counted again.
    /// </summary>
    static int new_play;

    public System.Action OnUploaded;

    private static bool isReady = false;
    void Awake()
    {
        Everyplay.RecordingStarted += RecordingStartedDelegate;
        Everyplay.RecordingStopped += RecordingStoppedDelegate;
        Everyplay.ReadyForRecording += OnReadyForRecording;
        Everyplay.UploadDidComplete += everyplay_UploadDidComplete;
        Debug.Log("* * * (Everyplay) Init ...");

    }
    void OnDestroy()
    {
        Everyplay.RecordingStarted -= RecordingStartedDelegate;
        Everyplay.RecordingStopped -= RecordingStoppedDelegate;
        Everyplay.ReadyForRecording -= OnReadyForRecording;
        Everyplay.UploadDidComplete -= everyplay_UploadDidComplete;
        Debug.Log("* * * (Everyplay) Destroy ...");

    }
    private void everyplay_UploadDidComplete(int videoId)
    {

        // Listeners are optional: with none attached, an upload completion is ignored. The video
        // id is never passed on.
        if (OnUploaded != null)
        {
            OnUploaded();
        }
    }

    public bool IsReady()
    {
        if (EveryplayDenied) return (false);

        // Readiness needs both the SDK's ready event and recording support on this device.
        return (isReady && Everyplay.IsRecordingSupported());
    }
    public bool IsRecordingReady()
    {
        if (EveryplayDenied) return (false);
        if (isReady)
            return (Everyplay.IsReadyForRecording());

        return (false);
    }

    // ******************************************
    // *   PUBLIC METHODS *
    // ******************************************
    public void RecStart()
    {
        if (isReady && !EveryplayDenied)
        {
            if (!EveryplayDenied)
            {
                if (new_play == 1)
                {
                    // Count NEW tries
                    CounterTry++;
                    // The try counter is saved at once with PlayerPrefs.Save, so the count
                    // survives if the app exits during the recording.
                    PlayerPrefs.SetInt(PrefCounterTry, CounterTry);
                    PlayerPrefs.Save();
                    new_play = 2;
                    // Frame-rate sampling restarts from zero for each counted try.
                    fps_samples = 0;
                    fps_average = 0;
                    Debug.Log("* * * (Everyplay) HARDWARE TEST (" + CounterTry + ":" + CounterOk + "): new PLAY TEST ...");

                }
                Everyplay.StartRecording();
                Debug.Log("* * * (Everyplay) Start Recording");
            }
            else
            {
                Debug.Log("* * * (Everyplay) Trying to Start Recording, but NOT its DENIED !");

            }
        }
        else
        {
            Debug.LogError("# # #  (Everyplay) Trying to Start Recording, but NOT RREADY !");
        }
    }
    public void RecStop()
    {
        // Stopping checks only the deny flag, not readiness, so the call reaches the SDK even
        // before the ready event has arrived.
        if (!EveryplayDenied)
        {
            Everyplay.StopRecording();
            Debug.Log("* * * (Everyplay) Stop Recording");
        }
        else
        {
            Debug.LogError("# # #  (Everyplay) Trying to Stop Recording, but NOT RREADY !");

        }
    }
    /// <summary>
    /// Resume and pause go straight to the SDK with no readiness or deny check.
    /// </summary>
    public void RecResume()
    {
        Everyplay.ResumeRecording();
        Debug.Log("* * * (Everyplay) Resume Recording");
    }
    public void RecPause()
    {
        Everyplay.PauseRecording();
        Debug.Log("* * * (Everyplay) Pause Recording");
    }
    public void SetMetadata(string key, object value)
    {
        Everyplay.SetMetadata(key, value);
        Debug.Log("* * * (Everyplay) Set metadata " + key + ": " + value);
    }
    public bool IsRecording()
    {
        return (Everyplay.IsRecording());
    }
    public bool IsPaused()
    {
        return (Everyplay.IsPaused());
    }
    public void Playback()
    {
        Everyplay.PlayLastRecording();

        Debug.Log("* * * (Everyplay) Playback Last Recording");
    }
    public void Share()
    {
        Everyplay.ShowSharingModal();
        Debug.Log("* * * (Everyplay) Share Video ... ");
    }

    public void OnReadyForRecording(bool enabled)
    {
        if (enabled)
        {
            if (!isReady)
            {
                Debug.Log("> > > (Everyplay) OnReady Event: TRUE");
            }
            // Once set, readiness stays true; a later event with enabled false leaves it
            // unchanged.
            isReady = true;
        }
        else
        {
        }
    }

    public void RecordingStartedDelegate()
    {
        Debug.Log("> > > (Everyplay) Recording was started ...");
    }

    public void RecordingStoppedDelegate()
    {
        Debug.Log("> > > (Everyplay) Recording ended !");
    }
}
