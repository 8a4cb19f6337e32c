// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component, Transform):
// only the members the project calls, with no renderer, physics or scene loading behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        DontRequireReceiver,
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool IsDestroyed { get { return destroyed; } }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.IsDestroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Sends no Awake or OnEnable to the copy, whereas Unity calls them on an active clone.
        /// Components are shallow copies, so a list field is shared with the original, where
        /// Unity's copy gets its own list.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            original.CopyInto(copy);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // Immediate here: the object leaves its parent and the scene at once.
        public static void Destroy(GameObject obj)
        {
            obj.transform.Attach(null);
            obj.Kill();
        }

        // No scenes load here, so there is nothing to keep an object through.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class GameObject : Object
    {
        static readonly List<GameObject> scene = new List<GameObject>();

        readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public readonly Transform transform;

        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                activeSelf = value;
                // Only this object's components get the message. Unity also notifies the
                // components of children that are active in the hierarchy, and skips disabled
                // behaviours.
                SendMessage(value ? "OnEnable" : "OnDisable", SendMessageOptions.DontRequireReceiver);
            }
        }

        // For the host: no lifecycle method is called.
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        // Calls the parameterless method of that name, public or not, on each component.
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(c, null);
                }
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // Checks activeSelf only, so an object under an inactive parent is still found; Unity
            // needs the object active in the hierarchy. For an undefined tag this returns null,
            // whereas Unity throws.
            return scene.Find(go => go.activeSelf && go.tag == tag);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name exactly. Unity's Find also accepts a path split by '/'.
            return scene.Find(go => go.activeSelf && go.name == name);
        }

        internal void CopyInto(GameObject copy)
        {
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
            {
                if (!(c is Transform))
                {
                    copy.components.Add(c.CloneFor(copy));
                }
            }
            foreach (Transform child in transform)
            {
                GameObject childCopy = new GameObject(child.name);
                child.gameObject.CopyInto(childCopy);
                childCopy.transform.Attach(copy.transform);
            }
        }

        internal void Kill()
        {
            destroyed = true;
            scene.Remove(this);
            foreach (Transform child in transform)
            {
                child.gameObject.Kill();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool IsDestroyed { get { return gameObject.destroyed; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CloneFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, whereas Unity's property
        /// does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    // Position and rotation pass through the parents; scale stays local.
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Setting it keeps the world pose.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Attach(value);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        internal void Attach(Transform newParent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }

        // Path of child names split by '/'; the first match at each step.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        // About the local axes, z first, then x, then y.
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(yAngle, Vector3.up) * Quaternion.AngleAxis(xAngle, new Vector3(1, 0, 0)) * Quaternion.AngleAxis(zAngle, new Vector3(0, 0, 1));
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
