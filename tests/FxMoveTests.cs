/*
 * Tests FxMove carrying a body with a Rigidbody2D between path children "0" and "1" while
 * FixedUpdate is called by hand. The body's x is read after each batch of steps, along with which
 * of three hidden child units (AToB, BToA, Wait) is shown for the current leg.
 */
using UnityEngine;
using Xunit;

namespace Calretro.Tests
{
    public class FxMoveTests
    {
        // Points "0" at the origin and "1" at (2, 0, 0); the units start hidden. Fixed steps of 0.25 s.
        static Game.FxMove.FxMove Mover()
        {
            // At 0.25 s a step, each 0.5 s setting in the first test spans two FixedUpdate calls.
            Time.fixedDeltaTime = 0.25f;
            GameObject path = new GameObject("Path");
            Scene.Child(path, "0");
            Scene.Child(path, "1").transform.localPosition = new Vector3(2, 0, 0);
            Game.FxMove.FxMove mover = path.AddComponent<Game.FxMove.FxMove>();
            mover.movingObject = new GameObject("Body");
            mover.movingObject.AddComponent<Rigidbody2D>();
            mover.unitFromAToB = Scene.Child(mover.movingObject, "AToB");
            mover.unitFromBToA = Scene.Child(mover.movingObject, "BToA");
            mover.unitWait = Scene.Child(mover.movingObject, "Wait");
            mover.unitFromAToB.SetActive(false);
            mover.unitFromBToA.SetActive(false);
            mover.unitWait.SetActive(false);
            return mover;
        }

        /// <summary>
        /// Returns world x after the steps, so callers can compare positions between batches.
        /// </summary>
        static float Steps(Game.FxMove.FxMove mover, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                mover.FixedUpdate();
            }
            return mover.movingObject.transform.position.x;
        }

        [Fact]
        public void MovesThereAndBackShowingEachLegsUnit()
        {
            Game.FxMove.FxMove mover = Mover();
            mover.offsetTime = 0.5f;
            mover.stopTime = 0.5f;
            mover.displacementTime = 0.5f;
            mover.Start();

            // offsetTime 0.5 covers these first two steps, and the body stays at the origin.
            Assert.Equal(0, Steps(mover, 2));
            // The x at the start of the pause is recorded rather than assumed.
            float paused = Steps(mover, 1);
            Assert.True(mover.unitWait.activeSelf);
            // stopTime 0.5 is two more steps with x unchanged and Wait still shown.
            Assert.Equal(paused, Steps(mover, 2));
            Assert.True(mover.unitWait.activeSelf);

            // The next step starts the outbound leg: only AToB is shown.
            Steps(mover, 1);
            Assert.True(mover.unitFromAToB.activeSelf);
            Assert.False(mover.unitFromBToA.activeSelf);
            Assert.False(mover.unitWait.activeSelf);

            // Six more steps cover the 0.5 s leg and then some, leaving the body at point "1", x 2
            // to four decimal places.
            Assert.Equal(2, Steps(mover, 6), 4);
            Steps(mover, 4);
            // Four steps later the body is on the return leg, and the shown unit has switched to
            // BToA.
            Assert.True(mover.unitFromBToA.activeSelf);
            Assert.False(mover.unitFromAToB.activeSelf);
        }

        [Fact]
        public void EasedMoveTrailsTheLinearOneAndBothReachTheEnd()
        {
            Game.FxMove.FxMove eased = Mover();
            Game.FxMove.FxMove linear = Mover();
            linear.isLinearMove = true;
            eased.Start();
            linear.Start();

            // Each mover advances by its own calls; after the first step the eased one must lag
            // behind the linear one.
            Assert.True(Steps(eased, 1) < Steps(linear, 1));
            // After four steps in all, both must sit at x 2, so easing changes only the path in
            // between, not the end point.
            Assert.Equal(2, Steps(eased, 3), 4);
            Assert.Equal(2, Steps(linear, 3), 4);
        }
    }
}
