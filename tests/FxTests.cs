/*
 * Tests several small effect components by calling their Unity hooks directly or through
 * SendMessage, with the static Time values set by the test itself. It covers a time-scale
 * slowdown, a coin counter coroutine, a random look picker, a vertex wave, two shop-button unlocks
 * and a spinning spiral.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calretro.Game.Fx;
using Calretro.Game.SaveDatas.Shop;
using Calretro.Game.Units.Enemys;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Calretro.Tests
{
    public class FxTests
    {
        [Fact]
        public void TimeSlowEasesDownHoldsEasesBackAndTurnsOff()
        {
            Time.timeScale = 0.8f;
            // Nothing advances unscaledTime here, so the loop adds this 0.1 s per frame itself.
            Time.unscaledDeltaTime = 0.1f;
            FxTimeSlow slow = new GameObject("Slow").AddComponent<FxTimeSlow>();
            slow.slowValue = 0.5f;
            slow.timeOfSlow = 1;
            slow.lerpScale = 1;
            slow.OnEnable();

            List<float> slowAt = new List<float>();
            // The loop ends when the slow object switches itself off, capped at 100 frames.
            for (int frame = 0; frame < 100 && slow.gameObject.activeSelf; ++frame)
            {
                Time.unscaledTime += Time.unscaledDeltaTime;
                slow.Update();
                // Throughout, the scale must stay between slowValue 0.5 and the starting 0.8.
                Assert.InRange(Time.timeScale, 0.5f, 0.8f);
                if (Time.timeScale == 0.5f)
                {
                    // Exact equality picks out the frames held fully slowed, which measures the
                    // hold.
                    slowAt.Add(Time.unscaledTime);
                }
            }

            // The hold should last about timeOfSlow, 1 s; the range allows for 0.1 s frames and
            // the easing edges.
            Assert.InRange(slowAt.Last() - slowAt.First(), 0.95f, 1.25f);
            Assert.Equal(0.8f, Time.timeScale);
            Assert.False(slow.gameObject.activeSelf);
            // After the slowdown ends, the static instance is cleared as well as the object being
            // switched off.
            Assert.Null(FxTimeSlow.instance);
            // Time is static and shared, so the scale is put back for later tests.
            Time.timeScale = 1;
        }

        [Fact]
        public void CashCountShowsTheShopCoinsAfterEachWait()
        {
            ShopManager shop = Scene.Single<ShopManager>();
            shop.allCollectedCoints = 12;
            FxTxtMeshCashCount counter = new GameObject("Coins").AddComponent<FxTxtMeshCashCount>();
            TextMesh text = counter.gameObject.AddComponent<TextMesh>();

            IEnumerator coroutine = counter.Start();
            // The first MoveNext runs Start up to its first yield, having already written the coin
            // total.
            coroutine.MoveNext();
            Assert.Equal("12", text.text);
            // Refreshes are spaced by a WaitForSeconds of 2.
            Assert.Equal(2, ((WaitForSeconds)coroutine.Current).seconds);

            shop.allCollectedCoints = 30;
            // The next MoveNext stands for the end of that wait; the text is read again from
            // ShopManager and must show the new 30.
            coroutine.MoveNext();
            Assert.Equal("30", text.text);
        }

        [Fact]
        public void RandomGraphicsShowsOneLookAndLeavesTheFxBox()
        {
            GameObject enemy = new GameObject("Enemy");
            enemy.AddComponent<FxVariousRandomGraphics>();
            string[] looks = { "A", "B", "C" };
            foreach (string look in looks)
            {
                Scene.Child(enemy, look);
            }
            // The FX box is a sibling of the looks and must stay active whichever look is picked.
            GameObject box = Scene.Child(enemy, Enemy.FX_BOX);

            HashSet<string> shown = new HashSet<string>();
            // Sixty reruns of Start make it all but certain that each of the three looks comes up
            // at least once.
            for (int run = 0; run < 60; ++run)
            {
                enemy.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
                // Assert.Single requires exactly one look active per run and returns it for the
                // tally.
                shown.Add(Assert.Single(looks, look => enemy.transform.Find(look).gameObject.activeSelf));
                Assert.True(box.activeSelf);
            }
            Assert.Equal(looks.Length, shown.Count);
        }

        [Fact]
        public void WaveRaisesInnerVerticesWithTimeAndKeepsTheBorder()
        {
            FXWave wave = new GameObject("Water").AddComponent<FXWave>();
            wave.border = new Vector2(4, 4);
            Mesh mesh = wave.gameObject.AddComponent<MeshFilter>().mesh;
            // Builds a 4 × 4 grid with x = i % 4, z = i / 4 and every y at -1; for example, i = 6
            // gives (2, -1, 1).
            mesh.vertices = Enumerable.Range(0, 16).Select(i => new Vector3(i % 4, -1, i / 4)).ToArray();
            wave.gameObject.SendMessage("Start", SendMessageOptions.DontRequireReceiver);

            Time.time = 0;
            wave.gameObject.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
            Vector3[] first = mesh.vertices;
            Time.time = 3;
            wave.gameObject.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
            Vector3[] later = mesh.vertices;

            for (int i = 0; i < 16; ++i)
            {
                // Vertices 5, 6, 9 and 10 are the only ones off the outer row and column; the rest
                // form the border.
                if (new[] { 5, 6, 9, 10 }.Contains(i))
                {
                    // At time 0 an inner vertex lies between 0 and scale, and by time 3 it has
                    // moved.
                    Assert.InRange(first[i].y, 0, wave.scale);
                    Assert.NotEqual(first[i].y, later[i].y);
                }
                else
                {
                    // Border vertices keep their original y of -1.
                    Assert.Equal(-1, later[i].y);
                }
            }
        }

        [Fact]
        public void UnlockShopFollowsTheObservedButton()
        {
            FxUnlockShop unlock = new GameObject("Unlock").AddComponent<FxUnlockShop>();
            unlock.buttonShop = new GameObject("Shop").AddComponent<Button>();
            unlock.buttonToObserv = new GameObject("Play").AddComponent<Button>();

            unlock.buttonToObserv.interactable = false;
            // Each Update copies the observed button's interactable state to the shop button.
            unlock.Update();
            Assert.False(unlock.buttonShop.interactable);
            unlock.buttonToObserv.interactable = true;
            unlock.Update();
            Assert.True(unlock.buttonShop.interactable);
        }

        [Fact]
        public void UnlockShopCoopFollowsTheObservedObject()
        {
            FxUnlockShop_COOP unlock = new GameObject("Unlock").AddComponent<FxUnlockShop_COOP>();
            unlock.buttonShop = new GameObject("Shop").AddComponent<Button>();
            unlock.objectToObserv = new GameObject("Partner");

            unlock.objectToObserv.SetActive(false);
            // The COOP variant follows the observed object's activeSelf instead of a button.
            unlock.Update();
            Assert.False(unlock.buttonShop.interactable);
            unlock.objectToObserv.SetActive(true);
            unlock.Update();
            Assert.True(unlock.buttonShop.interactable);
        }

        [Fact]
        public void SpiralWaitsThenTurnsAtTheMappedSpeedAndSign()
        {
            Spiral spiral = new GameObject("Spiral").AddComponent<Spiral>();
            spiral.rotationSpeed = -0.5f;
            spiral.waitLittle = 0.5f;
            Time.deltaTime = 0.25f;
            spiral.Start();

            // With waitLittle 0.5 and 0.25 s frames, the first two Updates leave the rotation at
            // identity (w = 1).
            spiral.Update();
            spiral.Update();
            Assert.Equal(1, spiral.transform.rotation.w);

            spiral.Update();
            // -0.5 maps to -(1 + 499 * 0.5) = -250.5 degrees a second: -62.625 in a quarter second.
            Vector3 up = spiral.transform.rotation * Vector3.up;
            double angle = -62.625 * Math.PI / 180;
            // Turning Vector3.up by angle a about z gives (-sin a, cos a), with a in radians.
            Assert.Equal(-Math.Sin(angle), up.x, 4);
            Assert.Equal(Math.Cos(angle), up.y, 4);
        }
    }
}
