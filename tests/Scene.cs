using Calretro.Game.Singleton;
using UnityEngine;
using Xunit;

// The engine's Time and Random are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calretro.Tests
{
    public static class Scene
    {
        public static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        // A fresh singleton after its Awake, the one of an earlier test destroyed first.
        public static T Single<T>() where T : SingleDontDestroy<T>, new()
        {
            if (SingleDontDestroy<T>.instance != null)
            {
                Object.Destroy(SingleDontDestroy<T>.instance.gameObject);
            }
            T single = new GameObject(typeof(T).Name).AddComponent<T>();
            single.Awake();
            return single;
        }
    }
}
