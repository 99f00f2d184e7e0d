// Stand-in for the Google Mobile Ads SDK (namespace GoogleMobileAds.Api). Not the SDK: no ad network
// and no ad is drawn. A load succeeds only while the device is online, as
// UnityEngine.Application.internetReachability reports it; a rewarded ad that is shown plays to
// the end.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public AdSize(int width, int height)
        {
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }

        internal static bool Loads()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    public class BannerView
    {
        /// <summary>The banner on the screen, if one shows.</summary>
        public static BannerView onScreen;
        bool loaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = AdRequest.Loads();
        }

        public void Show()
        {
            if (loaded)
            {
                onScreen = this;
            }
        }

        public void Hide()
        {
            if (onScreen == this)
            {
                onScreen = null;
            }
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = AdRequest.Loads();
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>An interstitial is used up when shown.</summary>
        public void Show()
        {
            loaded = false;
        }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdFailedToLoad;

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = AdRequest.Loads();
            if (!loaded)
            {
                OnAdFailedToLoad?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Plays the loaded ad to the end: rewarded, then closed, and used up.</summary>
        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                OnAdRewarded?.Invoke(this, new Reward { Type = "revive", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
