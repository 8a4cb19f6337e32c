/*
 * Loads a small XML animation into AnimMoveSprite, calls FixedUpdate by hand, and reads the
 * transform, the clip index, the clip time and a listener that counts Step actions. The expected
 * positions match the start (10, 0) plus the current cell's posx and posy. A separate test covers
 * AnimationInfo's material lookup by name.
 */
using Calretro.Game.Anim;
using UnityEngine;
using Xunit;

namespace Calretro.Tests
{
    /// <summary>
    /// Counts Step calls; the walk clip's two cells both name Step as their action, so the count
    /// tracks how many of those cells were reached.
    /// </summary>
    public class StepCounter : MonoBehaviour
    {
        public int steps;

        void Step()
        {
            steps++;
        }
    }

    public class AnimTests
    {
        const string Xml = "<animation materialName=\"SpriteMaterial\" defaultClip=\"walk\">"
            + "<clip name=\"walk\"><cell posx=\"1\" action=\"Step\"/><cell posx=\"2\" posy=\"1\" action=\"Step\"/></clip>"
            + "<clip name=\"loop\" repeatIndexCell=\"1\"><cell posx=\"1\"/><cell posx=\"2\"/><cell posx=\"3\"/></clip>"
            + "<clip name=\"once\" noLoop=\"true\"><cell posx=\"1\"/><cell posx=\"2\"/></clip>"
            + "<clip name=\"slow\"><cell waitTime=\"3\"/></clip></animation>";

        // A sprite at (10, 0, 0) after Awake; each cell of no waitTime lasts two fixed steps.
        static AnimMoveSprite Animate()
        {
            // The clip time check of 0.08 s is four ticks of this 0.02 s delta.
            Time.deltaTime = 0.02f;
            GameObject hero = new GameObject("Hero");
            hero.transform.localPosition = new Vector3(10, 0, 0);
            AnimMoveSprite anim = hero.AddComponent<AnimMoveSprite>();
            anim.xmlAnim = new TextAsset(Xml);
            anim.Awake();
            return anim;
        }

        static void Steps(AnimMoveSprite anim, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                anim.FixedUpdate();
            }
        }

        [Fact]
        public void DefaultClipMovesTheSpriteAndSendsEachAction()
        {
            AnimMoveSprite anim = Animate();
            StepCounter listener = new GameObject("Listener").AddComponent<StepCounter>();
            anim.eventsListener = listener.gameObject;

            Steps(anim, 1);
            // After one step the second walk cell (posx 2, posy 1) is shown: 10 + 2 = 12 and 0 + 1
            // = 1, with one Step sent.
            Assert.Equal(12, anim.transform.localPosition.x);
            Assert.Equal(1, anim.transform.localPosition.y);
            Assert.Equal(1, listener.steps);
            Assert.False(anim.isEndAnimation);

            Steps(anim, 2);
            // Two more steps return to the first cell, 10 + 1 = 11 and y 0, with the second Step
            // sent; the end flag is then set.
            Assert.Equal(11, anim.transform.localPosition.x);
            Assert.Equal(0, anim.transform.localPosition.y);
            Assert.Equal(2, listener.steps);
            Assert.True(anim.isEndAnimation);
        }

        [Fact]
        public void ClipsStopOrRepeatAndSwitchByName()
        {
            AnimMoveSprite anim = Animate();
            // An unknown clip name returns false and leaves the current clip in place.
            Assert.False(anim.SetAnimationClip("run"));

            Assert.True(anim.SetAnimationClip("once"));
            // Seven steps are well past both cells of a noLoop clip, so it rests on its last cell
            // (index 1) at 10 + 2 = 12.
            Steps(anim, 7);
            Assert.Equal(1, anim.CurrentClipIndex);
            Assert.Equal(12, anim.transform.localPosition.x);

            Assert.True(anim.SetAnimationClip("loop"));
            // With repeatIndexCell 1, play resumes at index 1 after the last cell rather than at
            // 0; five steps are expected to land there.
            Steps(anim, 5);
            Assert.Equal(1, anim.CurrentClipIndex);

            // waitTime 3 is three ticks on top of the basic one: 0.08 s.
            Assert.True(anim.SetAnimationClipResetTime("slow"));
            Assert.Equal(0.08f, anim.CurrentClipTime, 4);
        }

        [Fact]
        public void MaterialLoadsOnceByName()
        {
            AnimationInfo info = new AnimationInfo { materialName = "SpriteMaterial" };
            Material material = info.GetMaterial();

            Assert.Equal("SpriteMaterial", material.name);
            // The second call must return the same object, so the material is loaded once and
            // kept; an unknown name gives null.
            Assert.Same(material, info.GetMaterial());
            Assert.Null(new AnimationInfo { materialName = "Missing" }.GetMaterial());
        }
    }
}
