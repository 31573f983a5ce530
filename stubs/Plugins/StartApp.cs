// Stands in for the StartApp ads SDK: StartApp.StartAppWrapper (Android) and StartAppWrapperiOS.
// Ads load and play in game time; banner events go by name to the game's ServiceStartApp object.
using System.Collections.Generic;
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public enum AdMode { REWARDED_VIDEO }
        public enum BannerType { AUTOMATIC }
        public enum BannerPosition { BOTTOM, TOP }

        public interface AdEventListener { void onReceiveAd(); void onFailedToReceiveAd(); }
        public interface AdDisplayListener { void adHidden(); void adDisplayed(); void adClicked(); }
        public interface VideoListener { void onVideoCompleted(); }

        public const float LoadSeconds = 1f;
        public const float PlaySeconds = 3f;
        /// <summary>The game component the SDK sends its messages to, by method name.</summary>
        const string Receiver = "ServiceStartApp";

        static bool initialized, videoLoaded, interstitialLoaded;
        static VideoListener videoListener;

        /// <summary>Banner positions currently on screen.</summary>
        public static readonly HashSet<BannerPosition> BannersShown = new HashSet<BannerPosition>();

        public static void init()
        {
            initialized = true;
            Debug.Log("StartApp: initialized");
        }

        public static void setVideoListener(VideoListener listener) => videoListener = listener;

        public static void loadAd(AdMode mode, AdEventListener listener)
        {
            if (!initialized) { Engine.Later(0, () => listener?.onFailedToReceiveAd()); return; }
            Engine.Later(LoadSeconds, () => { videoLoaded = true; listener?.onReceiveAd(); });
        }

        public static void loadAd()
        {
            if (initialized) Engine.Later(LoadSeconds, () => interstitialLoaded = true);
        }

        public static void showAd() => showAd(null);

        /// <summary>Shows the loaded rewarded video (else the loaded interstitial); each load is shown once. The
        /// display listener hears it shown, then hidden when it ends.</summary>
        public static void showAd(AdDisplayListener listener)
        {
            if (videoLoaded)
            {
                videoLoaded = false;
                Debug.Log("StartApp: showing a rewarded video");
                Engine.Later(0, () => listener?.adDisplayed());
                Engine.Later(PlaySeconds, () =>
                {
                    Debug.Log("StartApp: video watched to the end");
                    videoListener?.onVideoCompleted();
                    listener?.adHidden();
                });
            }
            else if (interstitialLoaded)
            {
                interstitialLoaded = false;
                Debug.Log("StartApp: showing an interstitial");
                Engine.Later(0, () => listener?.adDisplayed());
                Engine.Later(PlaySeconds, () => listener?.adHidden());
            }
            else Debug.Log("StartApp: showAd with no ad loaded");
        }

        public static void addBanner(BannerType type, BannerPosition position)
        {
            if (!initialized) { Debug.Log("StartApp: addBanner before init"); return; }
            BannersShown.Add(position);
            Engine.Later(LoadSeconds, () =>
            {
                if (BannersShown.Contains(position)) SendToReceiver("didDisplayBannerAd");
            });
        }

        public static void removeBanner(BannerPosition position) => BannersShown.Remove(position);

        static void SendToReceiver(string message)
        {
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                if (behaviour.GetType().Name == Receiver) { behaviour.gameObject.SendMessage(message); return; }
        }
    }
}

/// <summary>The iOS side of the SDK: on this (Android) build there is no iOS plugin, so calls are only logged.</summary>
public static class StartAppWrapperiOS
{
    public static void showAd() => Debug.Log("StartAppWrapperiOS: showAd ignored (not an iOS build)");
}
