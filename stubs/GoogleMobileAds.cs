// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): an ad service is not rebuilt. A load answers in
// the next engine frame; Show logs one line; a shown interstitial or video is watched to its end and closed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class Ad
    {
        readonly string kind;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;

        internal Ad(string kind) { this.kind = kind; }

        public void LoadAd(AdRequest request) => Engine.Later(() =>
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });

        public bool IsLoaded() => loaded;

        /// <summary>Shows the ad, which is used up until it is loaded again.</summary>
        public void Show()
        {
            Debug.Log($"Ads: {kind} shown");
            loaded = false;
            if (kind != "banner")
                Engine.Later(() =>
                {
                    Watched();
                    OnAdClosed?.Invoke(this, EventArgs.Empty);
                });
        }

        internal virtual void Watched() { }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) : base("banner") { }
        public void Destroy() => Debug.Log("Ads: banner destroyed");
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base("interstitial") { }
        public void Destroy() => Debug.Log("Ads: interstitial destroyed");
    }

    public class RewardBasedVideoAd : Ad
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() : base("rewarded video") { }

        public void LoadAd(AdRequest request, string adUnitId) => LoadAd(request);

        internal override void Watched() => OnAdRewarded?.Invoke(this, new Reward { Type = "undo", Amount = 1 });
    }
}
