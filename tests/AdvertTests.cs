using System;
using System.Collections.Generic;
using System.IO;
using Calretro.Game.Adverts;
using UnityEngine;
using Xunit;

namespace Calretro.Tests
{
    public class AdvertTests
    {
        // What the ad stand-in writes when it shows an interstitial during these calls.
        static string ShownBy(AdvertAdmob admob, int calls)
        {
            // Keep the real writer so it can be put back; otherwise later output in the run would
            // keep landing in this buffer.
            TextWriter stdout = Console.Out;
            StringWriter shown = new StringWriter();
            Console.SetOut(shown);
            for (int i = 0; i < calls; ++i)
            {
                admob.ShowInterstitial();
            }
            Console.SetOut(stdout);
            return shown.ToString();
        }

        [Fact]
        public void InterstitialShowsOnTheDrawnCallThenLoadsAnew()
        {
            AdvertAdmob admob = Scene.Single<AdvertAdmob>();
            // Equal min and max pin the drawn count to 3, so the test can expect exactly the third
            // call of each round to show.
            admob.showCountMin = 3;
            admob.showCountMax = 3;
            admob.Start();

            // Four rounds check that the count starts over after every showing: LateUpdate, then
            // two silent calls, then a third that prints an InterstitialAd.
            for (int round = 0; round < 4; ++round)
            {
                admob.LateUpdate();
                Assert.Equal("", ShownBy(admob, 2));
                Assert.Contains("InterstitialAd", ShownBy(admob, 1));
            }
        }

        [Fact]
        public void NoInterstitialWhenDontShow()
        {
            AdvertAdmob admob = Scene.Single<AdvertAdmob>();
            // The flag is set before Start so it is in force from the first LateUpdate.
            admob.isDontShowInterstitial = true;
            admob.Start();
            admob.LateUpdate();

            // Ten calls go well past any drawn count, and still nothing may be printed.
            Assert.Equal("", ShownBy(admob, 10));
        }

        [Fact]
        public void RewardShowsTheMarkerAndGivesTheRewardedObjects()
        {
            GameObject marker = new GameObject("WatchVideo");
            // The tag matches rewardActivUntTag below, which is how the marker is expected to be
            // found.
            marker.tag = "RewardMarker";
            GameObject unit = Scene.Child(marker, "unit");
            unit.SetActive(false);
            AdvertAdmob admob = Scene.Single<AdvertAdmob>();
            admob.rewardActivUntTag = "RewardMarker";
            AdvertAdmob.RewardedObject gem = new AdvertAdmob.RewardedObject { unit = new GameObject("Gem"), position = new Vector3(1, 2, 0), rotation = Quaternion.identity };
            admob.rewardedObjects = new List<AdvertAdmob.RewardedObject> { gem };
            admob.Start();
            // Two LateUpdate calls are made before the test expects isReward to be set and the
            // marker's hidden child to be active again.
            admob.LateUpdate();
            admob.LateUpdate();

            Assert.True(admob.isReward);
            Assert.True(unit.activeSelf);

            admob.ShowReward();
            // The clone is found by its name, "[Admob Clone - " plus the rewarded unit's name; its
            // position must match the RewardedObject's (1, 2).
            GameObject clone = GameObject.Find("[Admob Clone - Gem]");
            Assert.Equal(1, clone.transform.position.x);
            Assert.Equal(2, clone.transform.position.y);
            UnityEngine.Object.Destroy(clone);
            // Find must fail straight after Destroy, so the clone is expected to be gone at once
            // here.
            Assert.Null(GameObject.Find("[Admob Clone - Gem]"));
        }
    }
}
