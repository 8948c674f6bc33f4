// Stand-ins for the three ad SDKs (Google Mobile Ads, Unity Ads, FlyMob): no ad network, only the plain
// state a player would see, printed as it changes.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new();
    }

    public enum AdPosition { Top, Bottom }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        /// <summary>
        /// Loads at once and never fails in this stub, whereas the real SDK loads over the network
        /// and IsLoaded stays false until the ad arrives.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("[AdMob] interstitial loaded");
        }

        public bool IsLoaded() => loaded;
        public void Show() => Console.WriteLine("[AdMob] interstitial shown");
    }

    public class BannerView
    {
        // The banners on the screen that are not destroyed.
        public static readonly List<BannerView> live = new();
        public readonly AdPosition position;
        public bool shown;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.position = position;

        public void LoadAd(AdRequest request)
        {
            live.Add(this);
            Show();
        }

        public void Hide()
        {
            shown = false;
            Say("hidden");
        }

        public void Show()
        {
            shown = true;
            Say("shown");
        }

        public void Destroy()
        {
            live.Remove(this);
            shown = false;
            Say("destroyed");
        }

        void Say(string what) => Console.WriteLine($"[AdMob] banner at {position} {what}");
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        internal static bool ready;

        public static void Initialize(string gameId)
        {
            // Ready at once here; in Unity Ads, IsReady turns true only after an ad has been
            // fetched.
            ready = true;
            System.Console.WriteLine("[Unity Ads] video ready");
        }

        public static bool IsReady() => ready;

        // The stand-in's video always plays to its end.
        public static void Show(ShowOptions options)
        {
            ready = false;
            System.Console.WriteLine("[Unity Ads] video shown");
            options.resultCallback(ShowResult.Finished);
        }
    }

    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }
}

namespace FlyMob
{
    public interface IFlyMobInterstitialListener
    {
        void FlyMobInterstitialLoaded();
        void FlyMobInterstitialFailed();
        void FlyMobInterstitialShown();
        void FlyMobInterstitialClicked();
        void FlyMobInterstitialClosed();
        void FlyMobInterstitialExpired();
    }

    public class FlyMobInterstitial
    {
        readonly List<IFlyMobInterstitialListener> listeners = new();
        bool loaded;

        public FlyMobInterstitial(int zoneId) { }

        public void AddListener(IFlyMobInterstitialListener listener) => listeners.Add(listener);

        public void Load()
        {
            loaded = true;
            Console.WriteLine("[FlyMob] interstitial loaded");
            listeners.ForEach(l => l.FlyMobInterstitialLoaded());
        }

        public void Show()
        {
            if (!loaded) return;
            Console.WriteLine("[FlyMob] interstitial shown");
            listeners.ForEach(l => l.FlyMobInterstitialShown());
        }
    }
}
