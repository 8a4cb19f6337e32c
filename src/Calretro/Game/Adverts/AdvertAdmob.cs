using GoogleMobileAds.Api;
using Calretro.Game.Singleton;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Calretro.Game.Adverts
{
    public class AdvertAdmob : SingleDontDestroy<AdvertAdmob>
    {
        private static readonly string UnitIdInterstitial =
#if UNITY_ANDROID
            "you can replace this data! UnitId Interstitial for Android";
#elif UNITY_IOS
            "you can replace this data! UnitId Interstitial for iOS";
#else
            "unexpected_platform";
#endif

        private static readonly string UnitIdRewald =
#if UNITY_ANDROID
            "you can replace this data! UnitId rewald for Android";
#elif UNITY_IPHONE
            "you can replace this data! UnitId rewald for iOS";
#else
            "unexpected_platform";
#endif

        private static readonly string appId =
#if UNITY_ANDROID
            "you can replace this data! App Id for Android";
#elif UNITY_IPHONE
            "you can replace this data! App Id for iOS";
#else
            "unexpected_platform";
#endif

        public bool isReward {get; private set;}

        [Serializable]
        public class RewardedObject
        {
            public GameObject unit;
            public Vector3 position;
            public Quaternion rotation;
        }


        public bool isDontShowInterstitial;
        public List<RewardedObject> rewardedObjects;
        public string rewardActivUntTag;

        public int showCountMin = 3;
        public int showCountMax = 4;

        private int randomCountShow
        {
            get { return showCountMin + Mathf.RoundToInt(UnityEngine.Random.value * (showCountMax - showCountMin)); }
        }

        private int countToShow;

        private InterstitialAd interstitial;
        private RewardBasedVideoAd reward;

        private GameObject rewardActivUnit;
        private GameObject rewardActivUnitChild;

        public void Start()
        {
            UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks + (int)(UnityEngine.Random.value * 100));
            MobileAds.Initialize(appId);
            countToShow = randomCountShow;
            interstitial = null;
            reward = null;           
        }

        public void LateUpdate()
        {
            RequestInterstitial();
            RequestReward();
            
            if (rewardActivUnit == null)
            {
                rewardActivUnit = GameObject.FindGameObjectWithTag(rewardActivUntTag);
                if (rewardActivUnit != null)
                {
                    Transform c = rewardActivUnit.transform.Find("unit");
                    if (c)
                    {
                        rewardActivUnitChild = c.gameObject; 
                    }
                }
            } 
            else
            {
                if(rewardActivUnitChild != null)
                    rewardActivUnitChild.SetActive(this.isReward);
            }
        }

        public void ShowInterstitial()
        {
            countToShow--;
            if (countToShow <= 0 && interstitial != null && interstitial.IsLoaded())
            {
                interstitial.Show();
                countToShow = randomCountShow;
            }
        }

        private void RequestInterstitial()
        {
            
            if (isDontShowInterstitial)
            {
                return;
            }

            if (interstitial == null)
            {
                interstitial = new InterstitialAd(UnitIdInterstitial);
                interstitial.OnAdLoaded += OnInterLoaded;
                interstitial.OnAdOpening += OnInterOpened;
                interstitial.OnAdFailedToLoad += OnInterFailedToLoad;
                interstitial.OnAdLeavingApplication += OnInterLeaving;
                interstitial.OnAdClosed += OnInterClosed;
                interstitial.LoadAd(new AdRequest.Builder().Build());
            }
        }

        private void DestroyInterstitial()
        {
            if (interstitial != null)
            {
                interstitial.OnAdLoaded -= OnInterLoaded;
                interstitial.OnAdOpening -= OnInterOpened;
                interstitial.OnAdFailedToLoad -= OnInterFailedToLoad;
                interstitial.OnAdLeavingApplication -= OnInterLeaving;
                interstitial.OnAdClosed -= OnInterClosed;
                interstitial.Destroy();
            }

            interstitial = null;
        }

        public void ShowReward()
        {
            if (isReward)
            {
                reward.Show();
            }
        }

        private void RequestReward()
        {
            if (reward == null)
            {
                reward = RewardBasedVideoAd.Instance;
                reward.OnAdLoaded += OnRewardLoaded;
                reward.OnAdFailedToLoad += OnRewardFailedToLoad;
                reward.OnAdOpening += OnRewardOpened;
                reward.OnAdStarted += OnRewardStarted;
                reward.OnAdRewarded += OnRewardRewarded;
                reward.OnAdClosed += OnRewardClosed;
                reward.OnAdLeavingApplication += OnRewardLeaving;
                reward.LoadAd(new AdRequest.Builder().Build(), UnitIdRewald);
            }
        }

        private void DestroyReward()
        {
            if (reward != null)
            {
                reward.OnAdLoaded -= OnRewardLoaded;
                reward.OnAdFailedToLoad -= OnRewardFailedToLoad;
                reward.OnAdOpening -= OnRewardOpened;
                reward.OnAdStarted -= OnRewardStarted;
                reward.OnAdRewarded -= OnRewardRewarded;
                reward.OnAdClosed -= OnRewardClosed;
                reward.OnAdLeavingApplication -= OnRewardLeaving;
            }

            isReward = false;
            reward = null;
        }

        private void OnInterLoaded(object sender, EventArgs e)
        {

        }

        private void OnInterOpened(object sender, EventArgs e)
        {

        }

        private void OnInterFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            DestroyInterstitial();
        }

        private void OnInterLeaving(object sender, EventArgs e)
        {
            DestroyInterstitial();
        }

        private void OnInterClosed(object sender, EventArgs e)
        {
            DestroyInterstitial();
        }

        public void OnRewardLoaded(object sender, EventArgs args)
        {
            isReward = true;
        }

        public void OnRewardOpened(object sender, EventArgs args)
        {
        }

        public void OnRewardStarted(object sender, EventArgs args)
        {

        }

        public void OnRewardFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            DestroyReward();
        }

        public void OnRewardClosed(object sender, EventArgs args)
        {
            DestroyReward();
        }

        public void OnRewardLeaving(object sender, EventArgs args)
        {
            DestroyReward();
        }

        public void OnRewardRewarded(object sender, Reward args)
        {
            if(rewardedObjects != null)
            {
                foreach (var ro in rewardedObjects)
                {
                    GameObject go = GameObject.Instantiate(ro.unit, ro.position, ro.rotation);
                    go.name = string.Format("[Admob Clone - {0}]", ro.unit.name);
                }
            }

            DestroyReward();
        }
    }
}
