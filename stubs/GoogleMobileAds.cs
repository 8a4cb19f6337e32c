// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no network. A load succeeds at once
// and raises OnAdLoaded; nothing fails a load here, and nothing leaves the application. Showing a
// loaded ad writes its ad unit to the console and raises the show events in the SDK's order.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Does nothing here; the SDK starts its services on this call.
        /// </summary>
        public static void Initialize(string appId)
        {
        }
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
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Carries no type or amount, unlike the SDK's reward arguments.
    /// </summary>
    public class Reward : EventArgs
    {
    }

    public abstract class Ad
    {
        protected string unitId;
        protected bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        /// <summary>
        /// Handlers added here are dropped and never run, whereas the SDK raises this event when a
        /// load fails.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }
        public event EventHandler<EventArgs> OnAdLeavingApplication { add { } remove { } }

        protected void Load()
        {
            loaded = true;
            Raise(OnAdLoaded);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Console.WriteLine("Ad shown: {0} {1}", GetType().Name, unitId);
            Raise(OnAdOpening);
            Shown();
            Raise(OnAdClosed);
        }

        protected virtual void Shown()
        {
        }

        protected void Raise(EventHandler<EventArgs> handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId)
        {
            unitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            unitId = adUnitId;
            Load();
        }

        protected override void Shown()
        {
            Raise(OnAdStarted);
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward());
            }
        }
    }
}
