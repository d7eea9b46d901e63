// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, Coroutine): only what the game's scripts call, run as Unity runs it.
// Messages go to scripts by reflection through Engine; a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;
        string mName;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other == null ? IsNull(this) : other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        /// <summary>
        /// Copies a prefab's whole hierarchy with its components; references inside it point at the
        /// copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, and any other type fails the cast, while Unity
            // also accepts a component and returns the matching component on the copy.
            return (T)(Object)Cloner.Clone((GameObject)(Object)original);
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject is accepted, so a component fails the cast, while Unity removes
            // just that component from its object.
            Engine.DestroyObject((GameObject)obj);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Engine.ActiveComponents())
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Component c in Engine.ActiveComponents())
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        bool mActive = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return mActive; }
        }

        public bool activeInHierarchy
        {
            get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            mActive = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            c.gameObject = this;
            components.Add(c);
            Engine.Sync(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>
        /// Finds an active object by name or by a path of names such as "UI Root/Camera".
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Trim('/').Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (go.asset || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.transform;
                int i = names.Length - 1;
                while (i >= 0 && t != null && t.name == names[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0 && (!path.StartsWith("/") || t == null))
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                mEnabled = value;
                Engine.Sync(gameObject);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        bool awoken, waking;
        internal bool started;
        internal bool live;

        /// <summary>
        /// Awake the first time the object is active, then OnEnable or OnDisable as it turns on or off.
        /// </summary>
        internal void Sync(bool active)
        {
            if (waking)
            {
                return;
            }
            if (active && !awoken)
            {
                awoken = waking = true;
                Engine.Send(this, "Awake");
                waking = false;
            }
            bool on = active && enabled && !destroyed && gameObject.activeInHierarchy;
            if (on != live)
            {
                live = on;
                Engine.Send(this, on ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Runs the routine at once up to its first yield; Engine resumes it on later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>
        /// Resumes the routine unless it waits for a nested coroutine that is still running.
        /// </summary>
        internal void Step()
        {
            // Only a nested Coroutine makes the routine wait; any other yielded value resumes it
            // on the next frame, while Unity waits out yield instructions such as WaitForSeconds.
            if (routine.Current is Coroutine inner && !inner.done)
            {
                return;
            }
            done = !Engine.Guard(routine.MoveNext, false);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return mParent; }
        }

        /// <summary>
        /// Keeps the local position, rotation and scale; the callers set them afterwards.
        /// </summary>
        public void SetParent(Transform parent)
        {
            if (mParent != null)
            {
                mParent.children.Remove(this);
            }
            // Unity's one-argument SetParent keeps the world position instead, changing the local
            // values to do so.
            mParent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            Engine.Sync(gameObject);
        }

        /// <summary>
        /// Finds a child, active or not, by name or by a path of names below this transform.
        /// </summary>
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

        /// <summary>
        /// Scales, turns about z and moves a local point into world space.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 s = Vector3.Scale(point, localScale);
            // Only the z angle is used, so x and y rotations have no effect here, unlike in Unity.
            float a = localEulerAngles.z * Mathf.Deg2Rad;
            Vector3 p = new Vector3(s.x * Mathf.Cos(a) - s.y * Mathf.Sin(a), s.x * Mathf.Sin(a) + s.y * Mathf.Cos(a), s.z) + localPosition;
            return mParent == null ? p : mParent.TransformPoint(p);
        }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
        }

        public Vector3 lossyScale
        {
            get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
        }
    }
}
