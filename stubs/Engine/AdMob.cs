// Stand-in of the AdMob plug-in (GoogleMobileAds.Api); no ad service is reached. A requested ad loads, unless a
// test set MobileAds.FailNext (that many requests raise OnAdFailedToLoad); Show raises what a watched ad raises;
// BannerView.LoadAd shows the banner and Destroy removes it; a tap raises OnAdLeavingApplication. An interstitial
// is used once: after it is shown, it loads no more.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Test settings: how many of the coming requests find no fill; whether the next interstitial shown is tapped.</summary>
        public static int FailNext;
        public static bool TapNext;

        /// <summary>How many requests failed to load.</summary>
        public static int Failed { get; private set; }

        public static void Initialize(string appId)
        {
        }

        internal static bool Fill()
        {
            if (FailNext <= 0)
                return true;
            FailNext--;
            Failed++;
            return false;
        }

        internal static void Reset()
        {
            FailNext = Failed = 0;
            TapNext = false;
            RewardBasedVideoAd.instance = null;
            BannerView.Shown = null;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public enum AdPosition { Top }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner"), SmartBanner = new AdSize("SmartBanner");
        readonly string name;
        AdSize(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public class BannerView
    {
        /// <summary>The banner on the screen, which the player may tap.</summary>
        public static BannerView Shown { get; internal set; }
        readonly AdSize size;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            size = adSize;
        }

        public void LoadAd(AdRequest request)
        {
            Shown = this;
            Engine.Seen.Add("banner shown " + size);
        }

        public void Destroy()
        {
            if (Shown != this)
                return;
            Shown = null;
            Engine.Seen.Add("banner gone");
        }

        public void Tap() => OnAdLeavingApplication?.Invoke(this, EventArgs.Empty);
    }

    public abstract class FullScreenAd
    {
        bool loaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed, OnAdLeavingApplication;

        protected void Load()
        {
            loaded = MobileAds.Fill();
            if (!loaded)
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
        }

        public bool IsLoaded() => loaded;

        protected void Watch(string ad, Action watched)
        {
            loaded = false;
            Engine.Seen.Add("ad " + ad);
            watched();
            if (MobileAds.TapNext)
            {
                MobileAds.TapNext = false;
                OnAdLeavingApplication?.Invoke(this, EventArgs.Empty);
            }
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        bool used;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (!used)
                Load();
        }

        public void Show() => Watch("interstitial (AdMob)", () => used = true);

        public void Destroy()
        {
        }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load();
        public void Show() => Watch("rewarded video (AdMob)", () => OnAdRewarded?.Invoke(this, new Reward()));
    }
}
