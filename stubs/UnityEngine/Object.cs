// Stand-in for the Unity engine, written for this project: objects, components and their messages.
// Only what the game's scripts and the host's part call; the frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // A destroyed object compares equal to null and is false, as in Unity.
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Copy(original, position, rotation);

        /// <summary>Removes the object at the end of this frame, or t seconds from now.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) Engine.destroys.Add((obj, Time.time + t));
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.live).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        /// <summary>The host's part: a prefab is kept out of the scene until Instantiate copies it.</summary>
        public bool isPrefab;
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Engine.objects.Add(this);
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => !destroyed && activeInHierarchy && !Root.isPrefab;
        GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Tree()));

        internal void Refresh()
        {
            foreach (var b in Tree().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).ToArray()) b.Refresh();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds what a RequireComponent names first; Awake and OnEnable run on an active object.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in need.types.Where(t => !components.Any(t.IsInstanceOfType)))
                    AddComponent(t);
            var c = Attach(type);
            (c as MonoBehaviour)?.Refresh();
            return c;
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.live && g.tag == tag);

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Send(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { isEnabled = value; (this as MonoBehaviour)?.Refresh(); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>Awake once when the object is first active; OnEnable/OnDisable as it turns on and off.</summary>
        internal void Refresh()
        {
            bool live = gameObject.live && !destroyed;
            if (live && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            bool want = live && enabled;
            if (want == on) return;
            on = want;
            if (!live) routines.Clear();
            Send(want ? "OnEnable" : "OnDisable");
        }

        internal void Send(string message, object arg = null) => Engine.Send(this, message, arg);

        /// <summary>Runs the routine up to its first yield now; the frame loop runs the rest.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            if (c.Step() && gameObject.live) routines.Add(c);
            return c;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float wakeAt;

        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            wakeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Position only follows the parent's position; rotation and scale are the object's own.</summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays) position = world;
            gameObject.Refresh();
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
