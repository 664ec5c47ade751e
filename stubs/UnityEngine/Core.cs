// Stand-in for the Unity engine (not Unity itself): objects, components, transforms and the player's frame loop,
// just enough for the game's scripts to run in the example host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        // A component's name is its object's
        public string name
        {
            get { Component c = this as Component; return c != null ? c.gameObject.name : objectName; }
            set { objectName = value; }
        }

        // True while the object lives
        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        // Copies a GameObject, or a component's GameObject, with its children and components
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.Copy(null, map);
            // Fields are copied by reflection, private ones too unless marked NonSerialized, and
            // each UnityEvent becomes a new empty event; Unity copies only serialized fields and
            // keeps an event's inspector listeners.
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                for (Type t = pair.Key.GetType(); pair.Key is Component && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized) continue;
                        object value = f.GetValue(pair.Key);
                        Object o = value as Object;
                        f.SetValue(pair.Value, o != null && map.ContainsKey(o) ? map[o] : value is UnityEventBase ? Activator.CreateInstance(value.GetType()) : value);
                    }
                }
            }
            copy.name = source.name + "(Clone)";
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        // Takes effect at the end of the frame
        public static void Destroy(Object o)
        {
            Player.destroyQueue.Add(o);
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            activeSelf = true;
            Player.objects.Add(this);
            transform = (Transform)AddComponent(components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform));
            foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Sends no OnEnable or OnDisable, unlike Unity; activating only runs Awake on components
        /// that have not had it.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy) Wake();
        }

        // Awake runs once the object is active in the hierarchy
        void Wake()
        {
            foreach (Component c in components.ToList()) Player.Awake(c);
            foreach (Transform child in transform.children.ToList()) if (child.gameObject.activeSelf) child.gameObject.Wake();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Player.components.Add(c);
            if (transform != null && activeInHierarchy) Player.Awake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, transform.GetType());
            copy.activeSelf = parent != null && activeSelf;
            copy.layer = layer;
            copy.transform.parent = parent;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Where(c => c != transform)) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Sends OnDisable but no OnDestroy, unlike Unity, which calls OnDestroy on destroyed
        /// components that had awoken.
        /// </summary>
        internal override void Kill()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
            foreach (Component c in components)
            {
                if (c.gameObject.activeInHierarchy) Player.Send(c, "OnDisable");
                c.Kill();
                Player.components.Remove(c);
            }
            transform.parent = null;
            Player.objects.Remove(this);
            base.Kill();
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        [NonSerialized] internal bool awoken, started;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Player.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        // Keeps the world position and rotation, as in Unity
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : Vector3.Scale(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), new Vector3(1 / parentTransform.localScale.x, 1 / parentTransform.localScale.y, 1 / parentTransform.localScale.z)); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        /// <summary>
        /// Scales by this transform's own localScale only, not by its parents' scale as Unity's
        /// world matrix does.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(localScale, point);
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    // The player's loop, driven by the host: scenes, frames, coroutines and destruction
    public static class Player
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static bool Quitting;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static string nextScene;
        static AsyncOperation loading;

        public static List<GameObject> Roots
        {
            get { return objects.Where(o => o.transform.parent == null).ToList(); }
        }

        // Replaces the current scene's objects with the registered scene
        public static void LoadScene(string name)
        {
            foreach (GameObject root in Roots) root.Kill();
            destroyQueue.Clear();
            coroutines.Clear();
            Scenes[name]();
        }

        internal static AsyncOperation ScheduleScene(string name)
        {
            nextScene = name;
            return loading = new AsyncOperation();
        }

        public static void Frame()
        {
            Input.NextFrame();
            foreach (Component c in components.Where(Runs).ToList())
            {
                if (c.started || !Runs(c)) continue;
                c.started = true;
                Send(c, "Start");
            }
            // FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
            // per frame depending on the fixed timestep.
            foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
            {
                foreach (Component c in components.Where(c => c.started).ToList()) if (Runs(c)) Send(c, message);
            }
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in coroutines.ToList())
            {
                AsyncOperation wait = routine.Value.Current as AsyncOperation;
                if (routine.Key && wait != null && !wait.isDone) continue;
                if (!routine.Key || !routine.Value.MoveNext()) coroutines.Remove(routine);
            }
            foreach (Object o in destroyQueue.ToList()) o.Kill();
            destroyQueue.Clear();
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                LoadScene(name);
                loading.isDone = true;
                loading.progress = 1f;
            }
        }

        static bool Runs(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            // An exception in a message leaves Frame and reaches the caller, unlike Unity, which
            // logs it and goes on with the other scripts.
            if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
