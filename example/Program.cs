// The start: a small console program that plays the engine's part for the scripts of src/. It builds
// a scene with each script on a GameObject, its fields set as in the editor, calls Awake, OnEnable
// and Start, runs frames (FixedUpdate, Update, LateUpdate and the coin counter's coroutine) and
// prints what each script changed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Calretro.Game.Adverts;
using Calretro.Game.Anim;
using Calretro.Game.Fx;
using Calretro.Game.PoolMngr;
using Calretro.Game.SaveDatas.Shop;
using Calretro.Game.Units.Enemys;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts OnStep calls. SendMessage also finds non-public methods, so this private method runs for
/// every OnStep message sent to the hero's object, and the total is printed at the end.
/// </summary>
public class StepListener : MonoBehaviour
{
    public int steps;

    void OnStep()
    {
        steps++;
    }
}

public static class Program
{
    /// <summary>
    /// Root objects that Send drives. Objects made with new GameObject instead of Add (the reward
    /// marker, the coin text, the buttons, all children) never get lifecycle messages from it.
    /// </summary>
    static readonly List<GameObject> scene = new List<GameObject>();

    /// <summary>
    /// AddComponent runs no lifecycle method, so Main can set fields before Awake.
    /// </summary>
    static T Add<T>(string name) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        scene.Add(go);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Parents first, then sets localPosition. The parent setter keeps the world pose, so a local
    /// position set before parenting would be shifted by the parent's pose. Any component works as
    /// the parent, a Transform included.
    /// </summary>
    static GameObject Child(Component parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// Walks a copy of the list and skips roots whose activeSelf is false. SendMessage reaches only
    /// that root's own components, never its children's.
    /// </summary>
    static void Send(string method)
    {
        foreach (GameObject go in scene.ToArray())
        {
            if (go.activeSelf)
            {
                go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public static void Main()
    {
        // Never added to the scene list. It exists to be found by the tag later given to
        // rewardActivUntTag, and its child's activeSelf is printed at frame 20.
        GameObject marker = new GameObject("WatchVideoButton");
        marker.tag = "RewardButton";
        GameObject markerUnit = Child(marker.transform, "unit", Vector3.zero);
        AdvertAdmob admob = Add<AdvertAdmob>("Adverts");
        admob.rewardActivUntTag = "RewardButton";
        admob.rewardedObjects = new List<AdvertAdmob.RewardedObject>();
        admob.rewardedObjects.Add(new AdvertAdmob.RewardedObject { unit = new GameObject("Coin"), position = new Vector3(1, 2, 0), rotation = Quaternion.identity });

        // ReadAllText throws if walk.xml is not beside the program. The same text is deserialized
        // again at the end to print the material.
        string xml = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "walk.xml"));
        AnimMoveSprite anim = Add<AnimMoveSprite>("Hero");
        anim.xmlAnim = new TextAsset(xml);
        anim.eventsListener = anim.gameObject;
        StepListener listener = anim.gameObject.AddComponent<StepListener>();

        FxTimeSlow slow = Add<FxTimeSlow>("SlowMotion");

        ShopManager shop = Add<ShopManager>("Shop");
        shop.allCollectedCoints = 120;
        // Not made through Add, so Send never calls its Start; the host runs that coroutine itself
        // below. The TextMesh is in place before any lifecycle call.
        FxTxtMeshCashCount counter = new GameObject("CoinText").AddComponent<FxTxtMeshCashCount>();
        TextMesh coinText = counter.gameObject.AddComponent<TextMesh>();

        FxVariousRandomGraphics looks = Add<FxVariousRandomGraphics>("Enemy");
        foreach (string look in new[] { "Red", "Green", "Blue", Enemy.FX_BOX })
        {
            Child(looks, look, Vector3.zero);
        }

        Calretro.Game.FxMove.FxMove mover = Add<Calretro.Game.FxMove.FxMove>("Platform");
        Child(mover, "0", Vector3.zero);
        Child(mover, "1", new Vector3(4, 0, 0));
        mover.movingObject = new GameObject("Body");
        mover.movingObject.AddComponent<Rigidbody2D>();
        mover.unitFromAToB = Child(mover.movingObject.transform, "GoingRight", Vector3.zero);
        mover.unitFromBToA = Child(mover.movingObject.transform, "GoingLeft", Vector3.zero);
        mover.unitWait = Child(mover.movingObject.transform, "Waiting", Vector3.zero);
        foreach (GameObject unit in new[] { mover.unitFromAToB, mover.unitFromBToA, mover.unitWait })
        {
            unit.SetActive(false);
        }
        // Half a second each: at the fixed step of 0.02 s and a time scale of 1, that is 25
        // frames.
        mover.offsetTime = 0.5f;
        mover.stopTime = 0.5f;
        mover.displacementTime = 0.5f;

        RestoreOnPool pool = Add<RestoreOnPool>("Pooled");
        // Arm starts at (1, 0, 0). Frame 20 moves it to (3, 3, 0) and frame 150 turns the pooled
        // object off and on; the Arm's position is then printed at the end.
        Child(pool, "Arm", new Vector3(1, 0, 0));
        pool.units = new[] { new RestoreUnit { name = "Arm" } };

        FXWave wave = Add<FXWave>("Water");
        wave.border = new Vector2(5, 5);
        // A 5 by 5 grid in the x-z plane, where index i maps to x = i % 5 and z = i / 5. So vertex
        // 6 is the inner point (1, 0, 1) and vertex 0 is the corner (0, 0, 0); both are printed at
        // the end.
        Vector3[] grid = new Vector3[25];
        for (int i = 0; i < grid.Length; ++i)
        {
            grid[i] = new Vector3(i % 5, 0, i / 5);
        }
        // The mesh stores a copy, so changing grid afterwards would not reach it.
        wave.gameObject.AddComponent<MeshFilter>().mesh.vertices = grid;

        FxUnlockShop unlock = Add<FxUnlockShop>("ShopUnlock");
        unlock.buttonShop = new GameObject("ShopButton").AddComponent<Button>();
        unlock.buttonToObserv = new GameObject("PlayButton").AddComponent<Button>();
        unlock.buttonToObserv.interactable = false;
        FxUnlockShop_COOP unlockCoop = Add<FxUnlockShop_COOP>("ShopUnlockCoop");
        unlockCoop.buttonShop = new GameObject("CoopShopButton").AddComponent<Button>();
        unlockCoop.objectToObserv = new GameObject("Partner");

        Spiral spiral = Add<Spiral>("Spiral");
        spiral.rotationSpeed = 0.5f;
        spiral.waitLittle = 1;

        // Each message reaches every active root before the next one starts, so every Awake runs
        // before any OnEnable, and every OnEnable before any Start.
        Send("Awake");
        Send("OnEnable");
        Send("Start");
        // Calling Start only builds the iterator; the first MoveNext runs it to its first yield.
        // Each yielded value must be a WaitForSeconds, or the next line throws.
        IEnumerator coinCoroutine = counter.Start();
        coinCoroutine.MoveNext();
        float coinResume = Time.time + ((WaitForSeconds)coinCoroutine.Current).seconds;
        float slowest = Time.timeScale;

        for (int frame = 1; frame <= 300; ++frame)
        {
            // One frame is one fixed step of unscaled time, 0.02 s. Scaled time grows by that step
            // times timeScale, e.g. 0.01 s at a scale of 0.5. The scale used is the one left by
            // the previous frame's scripts.
            Time.unscaledDeltaTime = Time.fixedDeltaTime;
            Time.unscaledTime += Time.unscaledDeltaTime;
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Send("FixedUpdate");
            Send("Update");
            Send("LateUpdate");
            // Checked after LateUpdate and resumed at most once per frame. A wait of 0.1 s at
            // scale 1 ends after about five frames.
            if (Time.time >= coinResume)
            {
                coinCoroutine.MoveNext();
                coinResume = Time.time + ((WaitForSeconds)coinCoroutine.Current).seconds;
            }
            slowest = Math.Min(slowest, Time.timeScale);

            // Frames 25, 50 and so on up to 300: twelve calls.
            if (frame % 25 == 0)
            {
                admob.ShowInterstitial();
            }
            // The loaded flag and the marker are printed before ShowReward runs.
            if (frame == 20)
            {
                Console.WriteLine("Adverts: rewarded video loaded {0}, reward marker shown {1}", admob.isReward, markerUnit.activeSelf);
                admob.ShowReward();
                pool.transform.Find("Arm").localPosition = new Vector3(3, 3, 0);
                shop.allCollectedCoints = 150;
            }
            if (frame == 150)
            {
                anim.SetAnimationClip("jump");
                anim.Turn = -1;
                // Off then on sends OnDisable and then OnEnable to the pooled object's components
                // within the same frame.
                pool.gameObject.SetActive(false);
                pool.gameObject.SetActive(true);
                unlock.buttonToObserv.interactable = true;
                unlockCoop.objectToObserv.SetActive(false);
            }
            if (frame % 50 == 0)
            {
                Console.WriteLine("FxMove: frame {0}, body at {1}, going right {2}, going left {3}, waiting {4}", frame, mover.movingObject.transform.position, mover.unitFromAToB.activeSelf, mover.unitFromBToA.activeSelf, mover.unitWait.activeSelf);
            }
        }

        // Find matches active objects by exact name and gives null when none matches, which prints
        // as nothing.
        GameObject clone = GameObject.Find("[Admob Clone - Coin]");
        Console.WriteLine("Adverts: reward gave {0} at {1}", clone == null ? "nothing" : clone.name, clone == null ? Vector3.zero : clone.transform.position);
        AnimationInfo info = (AnimationInfo)new XmlSerializer(typeof(AnimationInfo)).Deserialize(new StringReader(xml));
        Console.WriteLine("AnimMoveSprite: clip {0}, cell {1}, sprite at {2}, steps heard {3}, turned {4}, material {5}", anim.CurrentClipName, anim.CurrentClipIndex, anim.transform.localPosition, listener.steps, anim.Turn, info.GetMaterial() == null ? "missing" : info.GetMaterial().name);
        Console.WriteLine("FxTimeSlow: slowest time scale {0:F2}, now {1:F2}, object active {2}, instance null {3}", slowest, Time.timeScale, slow.gameObject.activeSelf, FxTimeSlow.instance == null);
        Console.WriteLine("FxTxtMeshCashCount: text shows {0}", coinText.text);
        foreach (Transform look in looks.transform)
        {
            Console.WriteLine("FxVariousRandomGraphics: {0} active {1}", look.name, look.gameObject.activeSelf);
        }
        Console.WriteLine("RestoreOnPool: Arm back at {0}", pool.transform.Find("Arm").localPosition);
        Console.WriteLine("FXWave: inner vertex height {0:F2}, border vertex height {1:F2}", wave.GetComponent<MeshFilter>().mesh.vertices[6].y, wave.GetComponent<MeshFilter>().mesh.vertices[0].y);
        Console.WriteLine("FxUnlockShop: shop interactable {0}; FxUnlockShop_COOP: shop interactable {1}", unlock.buttonShop.interactable, unlockCoop.buttonShop.interactable);
        Console.WriteLine("Spiral: turned up to {0}", spiral.transform.rotation * Vector3.up);
    }
}
