/*
 * Tests the States machine's switching and looping, the singleton rule that a second copy destroys
 * itself, and RestoreOnPool putting saved child poses back on re-enable. The state methods share
 * the log and the states field, so one state can hand over to the next.
 */
using System.Collections.Generic;
using System.IO;
using Calretro.Game.PoolMngr;
using Calretro.Game.SaveDatas.Shop;
using Calretro.Game.State;
using UnityEngine;
using Xunit;

namespace Calretro.Tests
{
    public class RuleTests
    {
        readonly List<string> log = new List<string>();
        States states;

        /// <summary>
        /// Logs A, hands over to Second and ends without yielding.
        /// </summary>
        IEnumerator<bool> First()
        {
            log.Add("A");
            states.SetState(Second);
            yield break;
        }

        /// <summary>
        /// Yields once, so Second spans two updates: B, then b.
        /// </summary>
        IEnumerator<bool> Second()
        {
            log.Add("B");
            yield return true;
            log.Add("b");
        }

        [Theory]
        [InlineData(false, "A B b", false)]
        [InlineData(true, "A B b B", true)]
        public void StatesSwitchThenStopOrLoop(bool isLoop, string steps, bool running)
        {
            states = new States(First, isLoop);
            for (int i = 0; i < 4; ++i)
            {
                states.Update();
            }
            Assert.Equal(steps, string.Join(" ", log));
            // States converts to bool, which the test reads as whether it is still running.
            Assert.Equal(running, (bool)states);
        }

        [Fact]
        public void SecondSingletonDestroysItsOwnObject()
        {
            ShopManager first = Scene.Single<ShopManager>();
            ShopManager second = new GameObject("Shop").AddComponent<ShopManager>();
            // Awake is called by hand on the copy while the first is already the instance.
            second.Awake();

            // Unity's == reports a destroyed object as null, so this checks that the copy's object
            // is gone.
            Assert.True(second.gameObject == null);
            Assert.Same(first, ShopManager.instance);
        }

        [Fact]
        public void PoolRestoresTheSavedPoseAndReportsAMissingChild()
        {
            GameObject pooled = new GameObject("Pooled");
            Scene.Child(pooled, "Arm").transform.localPosition = new Vector3(1, 2, 0);
            RestoreOnPool pool = pooled.AddComponent<RestoreOnPool>();
            // Leg names no child, and the missing one is expected to be reported.
            pool.units = new[] { new RestoreUnit { name = "Arm" }, new RestoreUnit { name = "Leg" } };

            // Error output is captured so the report naming [Leg] can be checked, then restored.
            TextWriter stderr = System.Console.Error;
            StringWriter errors = new StringWriter();
            System.Console.SetError(errors);
            pool.Awake();
            // The pose restored later is the one Arm has at these calls: (1, 2, 0) with no
            // rotation.
            pool.OnEnable();
            System.Console.SetError(stderr);
            Assert.Contains("[Leg]", errors.ToString());

            Transform used = pooled.transform.Find("Arm");
            used.localPosition = new Vector3(5, 5, 0);
            used.Rotate(0, 0, 90);
            // Disabling and re-enabling runs OnEnable again, which must restore the saved pose.
            pooled.SetActive(false);
            pooled.SetActive(true);

            Transform arm = pooled.transform.Find("Arm");
            Assert.True(arm.gameObject.activeSelf);
            Assert.Equal(1, arm.localPosition.x);
            Assert.Equal(2, arm.localPosition.y);
            // w = 1 is identity, so the 90 degree turn has been undone.
            Assert.Equal(1, arm.localRotation.w);
        }
    }
}
