/*
 * Stand-ins for the ad services: the Google Mobile Ads interstitial (GoogleMobileAds.Api) and the
 * Unity Ads video (UnityEngine.Advertisements). Nothing is shown; each call prints one line to
 * standard output. An interstitial is loaded after LoadAd until it is shown. Unity Ads is ready
 * once initialized, and Show reports on a later frame that the video was watched to the end
 * (ShowResult.Finished), so the game's reward code runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize { }
    public class AdRequest { }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("[AdMob] interstitial requested (" + adUnitId + ")");
        }
        public bool IsLoaded() { return loaded; }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[AdMob] interstitial shown");
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        static bool initialized;
        /// <summary>Result callbacks waiting for a later frame, with the frame they were asked in.</summary>
        static readonly List<KeyValuePair<int, Action<ShowResult>>> pending = new List<KeyValuePair<int, Action<ShowResult>>>();

        static Advertisement()
        {
            EngineLoop.Ticked += Tick;
            EngineLoop.Resetting += () => { initialized = false; pending.Clear(); };
        }

        public static void Initialize(string gameId)
        {
            initialized = true;
            Console.WriteLine("[UnityAds] initialized with game id " + gameId);
        }
        public static bool IsReady() { return initialized; }
        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[UnityAds] video ad played (" + placementId + ")");
            if (options != null && options.resultCallback != null)
                pending.Add(new KeyValuePair<int, Action<ShowResult>>(Time.frameCount, options.resultCallback));
        }

        static void Tick(float dt)
        {
            foreach (var entry in pending.ToArray())
            {
                if (entry.Key >= Time.frameCount) continue;
                pending.Remove(entry);
                try { entry.Value(ShowResult.Finished); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
