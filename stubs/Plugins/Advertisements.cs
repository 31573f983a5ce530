// Stands in for Unity Ads (namespace UnityEngine.Advertisements: Advertisement, ShowOptions, ShowResult).
// A video is ready a frame after Initialize; Show reports its result after the play time, never inside Show.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public const float PlaySeconds = 3f;

        /// <summary>Test switch: the result of the next Show (Skipped or Failed); used once, then back to Finished.</summary>
        public static ShowResult? NextResultForTest;

        static bool initialized, ready;
        static float showingUntil;   // game time; kept as a time so a scene reset cannot leave a show stuck

        public static bool isSupported => true;

        public static void Initialize(string gameId, bool testMode)
        {
            if (!initialized) Debug.Log("UnityAds: initializing game " + gameId + (testMode ? " (test mode)" : ""));
            initialized = true;
            if (!ready) Engine.Later(0, () => ready = true);
        }

        public static bool IsReady() => ready && Time.time >= showingUntil;

        public static void Show(string placementId, ShowOptions options)
        {
            var callback = options?.resultCallback;
            if (!IsReady())
            {
                Debug.Log("UnityAds: Show with no video ready");
                Engine.Later(0, () => callback?.Invoke(ShowResult.Failed));
                return;
            }
            var result = NextResultForTest ?? ShowResult.Finished;
            NextResultForTest = null;
            float seconds = result == ShowResult.Failed ? 0 : result == ShowResult.Skipped ? PlaySeconds / 2 : PlaySeconds;
            showingUntil = Time.time + seconds;
            Debug.Log("UnityAds: showing " + (placementId ?? "the default placement"));
            Engine.Later(seconds, () =>
            {
                Debug.Log("UnityAds: video " + result);
                callback?.Invoke(result);
            });
        }
    }
}
