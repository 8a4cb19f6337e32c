// Stand-in for the Unity engine's runtime services, assets, components and attributes: only the
// members the project calls. Time is set by the host; nothing draws, so Gizmos and the mesh's
// recalculations do nothing.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static float time;
        public static float unscaledTime;
        public static float unscaledDeltaTime;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static float value { get { return (float)generator.NextDouble(); } }

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // max is excluded.
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    // Assets are the files in the folder Resources beside the running program, found by file name
    // without extension; each loads as a blank asset of that name.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, path + ".*").Length == 0)
            {
                return null;
            }
            T asset = new T();
            asset.name = path;
            return asset;
        }
    }

    public class Material : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];

        // A copy each way, as in the engine.
        public Vector3[] vertices
        {
            get { return (Vector3[])points.Clone(); }
            set { points = (Vector3[])value.Clone(); }
        }

        public void RecalculateNormals()
        {
        }

        public void RecalculateBounds()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;

        public void MovePosition(Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }

    // The host resumes the coroutine once this many scaled seconds have passed.
    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class AddComponentMenuAttribute : Attribute
    {
        public AddComponentMenuAttribute(string menuName)
        {
        }
    }

    public class RequireComponentAttribute : Attribute
    {
        public RequireComponentAttribute(Type requiredComponent)
        {
        }
    }
}
