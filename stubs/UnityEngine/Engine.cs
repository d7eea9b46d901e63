// Stand-in for Unity's player loop: the part of the engine that loads a scene, sends the scripts their
// messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), resumes coroutines, advances the
// animators and clones prefabs. The host builds the scene through Build and runs it through Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Action> nextFrame = new List<Action>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int building;

        /// <summary>
        /// Runs build with no messages sent, then wakes the scene's objects in the order they were made,
        /// as Unity does when a scene loads.
        /// </summary>
        public static void Build(Action build)
        {
            Quietly(build);
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Sync(go);
                }
            }
        }

        /// <summary>
        /// One frame: Start for new scripts, Update, coroutines, then the animators and their events.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Action> actions = nextFrame;
            nextFrame = new List<Action>();
            actions.ForEach(a => Guard(() => { a(); return true; }, false));
            List<Component> live = ActiveComponents();
            foreach (Component c in live)
            {
                if (c is MonoBehaviour b && b.live && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // Only Update is sent here, while Unity also sends FixedUpdate and LateUpdate in its
            // frame.
            foreach (Component c in live)
            {
                if (c is MonoBehaviour b && b.live)
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                // A coroutine ends here as soon as its owner is not live, and that includes the
                // script merely being disabled; in Unity, disabling only the script leaves its
                // coroutines running, and only deactivating or destroying the object stops them.
                if (!co.owner.live)
                {
                    co.done = true;
                }
                else if (!co.done)
                {
                    co.Step();
                }
            }
            coroutines.RemoveAll(co => co.done);
            foreach (Component c in live)
            {
                if (c is Animator a && a.isActiveAndEnabled && !a.destroyed)
                {
                    a.Advance(Time.deltaTime);
                }
            }
        }

        /// <summary>
        /// Unity saves the player's preferences when the player quits.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
        }

        internal static void Quietly(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
        }

        internal static void Later(Action action)
        {
            nextFrame.Add(action);
        }

        internal static List<Component> ActiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in objects)
            {
                if (!go.asset && go.activeInHierarchy)
                {
                    list.AddRange(go.components);
                }
            }
            return list;
        }

        internal static void Sync(GameObject go)
        {
            if (building > 0 || go.asset || go.destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    b.Sync(active);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        internal static void MarkAsset(GameObject go)
        {
            go.asset = true;
            foreach (Transform child in go.transform.children)
            {
                MarkAsset(child.gameObject);
            }
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyObject(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b)
                {
                    b.Sync(false);
                    // Destruction happens at once here, while Unity's Destroy waits until the end
                    // of the current frame's update loop.
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            go.transform.SetParent(null);
            objects.Remove(go);
        }

        /// <summary>
        /// Calls the named message, public or not, with no argument or the one given.
        /// </summary>
        internal static void Send(Component target, string message, object arg = null)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + message + (arg == null ? "" : ":" + arg.GetType().Name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, arg == null ? Type.EmptyTypes : new[] { arg.GetType() }, null);
                }
                methods[key] = method;
            }
            if (method != null)
            {
                Guard(() => { method.Invoke(target, arg == null ? null : new[] { arg }); return true; }, false);
            }
        }

        /// <summary>
        /// Unity logs a script's exception and goes on with the frame.
        /// </summary>
        internal static bool Guard(Func<bool> run, bool fallback)
        {
            try
            {
                return run();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
                return fallback;
            }
        }
    }

    /// <summary>
    /// Instantiate's copy: the public and [SerializeField] fields are copied as Unity serializes them,
    /// lists and arrays anew, and references to objects inside the hierarchy point at their copies.
    /// </summary>
    static class Cloner
    {
        internal static GameObject Clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Engine.Quietly(() =>
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
            });
            Engine.Sync(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component clone = (Component)Activator.CreateInstance(c.GetType());
                    clone.gameObject = go;
                    go.components.Add(clone);
                    map[c] = clone;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (serialized && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && !typeof(IDictionary).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // A null field stays null here, while Unity's serializer gives a null field of a
            // [Serializable] class a new instance when it copies.
            if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is string))
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
