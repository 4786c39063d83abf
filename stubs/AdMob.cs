// Stand-in for the AdMob service (GoogleMobileAds.Api). Ads are a service, not rebuilt: a load
// succeeds at once, and a shown video rewards its viewer and is used up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class BannerView
    {
    }

    public class InterstitialAd
    {
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        int session;
        bool loaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>One per run of the app.</summary>
        public static RewardBasedVideoAd Instance =>
            instance != null && instance.session == Engine.Session ? instance : instance = new RewardBasedVideoAd { session = Engine.Session };

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
