// Plain stand-in for the Unity engine's scene: objects, components, transforms, coroutines, frames and
// text prefabs, with only what the program calls. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal virtual bool Dead => false;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => a is null || a.Dead ? b is null || b.Dead : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destroys at once, unlike Unity, which waits until the end of the frame; this stub also
        /// accepts only a GameObject, whereas Unity can destroy a single component.
        /// </summary>
        public static void Destroy(Object o) => ((GameObject)o).Kill();
        /// <summary>
        /// Builds a new object from the prefab's lines rather than copying the given object as
        /// Unity does, so only a GameObject from Resources.Load can be instantiated.
        /// </summary>
        public static GameObject Instantiate(GameObject original) => Resources.Build(original.lines);
        public static T[] FindObjectsOfType<T>() =>
            GameObject.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> Scene = new();
        internal readonly List<Component> components = new();
        internal readonly string[] lines; // a prefab's, which stays out of the scene
        bool destroyed;
        public string name;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(RectTransform));
            Scene.Add(this);
        }

        internal GameObject(string[] lines) => this.lines = lines;

        internal override bool Dead => destroyed;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            if (GetComponent<T>() is T own) return own;
            foreach (Transform child in transform.children)
                if (child.gameObject.GetComponentInChildren<T>(includeInactive) is T found) return found;
            return default;
        }

        internal void Kill()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
            transform.SetParent(null);
            destroyed = true;
            Scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool Dead => gameObject.Dead;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }
    }

    public class Canvas : Component { }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        public Transform parent { get; private set; }
        public Vector3 localScale = Vector3.one;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Keeps local position and scale as they are, unlike Unity's one-argument SetParent, which
        /// changes them so that the world position stays.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(parent.childCount);

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(Math.Min(index, parent.childCount), this);
        }

        // A path "a/b" below this transform; inactive children are found too.
        public Transform Find(string path) =>
            path.Split('/').Aggregate(this, (t, name) => t?.children.FirstOrDefault(c => c.gameObject.name == name));
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 anchorMin = new(0.5f, 0.5f), anchorMax = new(0.5f, 0.5f), pivot = new(0.5f, 0.5f);
        public Vector2 sizeDelta = new(100, 100), anchoredPosition;
        float z;

        public Vector3 anchoredPosition3D
        {
            get => new(anchoredPosition.x, anchoredPosition.y, z);
            set { anchoredPosition = new(value.x, value.y); z = value.z; }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - sizeDelta * pivot;
            set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += d * (Vector2.one - pivot); }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + sizeDelta * (Vector2.one - pivot);
            set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += d * pivot; }
        }

        // A root measures the screen.
        Vector2 AnchorSpan => parent == null ? new(Screen.width, Screen.height) : ((RectTransform)parent).rect.size * (anchorMax - anchorMin);
        public Rect rect => new(parent == null ? AnchorSpan : AnchorSpan + sizeDelta);

        public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
            sizeDelta = axis == Axis.Horizontal ? new(size - AnchorSpan.x, sizeDelta.y) : new(sizeDelta.x, size - AnchorSpan.y);
    }

    public class MonoBehaviour : Component
    {
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> Routines = new();
        bool started;

        // Runs the routine up to its first yield at once; PlayerLoop steps it once a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            var r = (this, routine);
            Routines.Add(r);
            if (!routine.MoveNext()) Routines.Remove(r);
        }

        public void StopCoroutine(IEnumerator routine) => Routines.RemoveAll(r => r.routine == routine);

        internal void Tick()
        {
            // Only Start and Update are called here; Unity also sends Awake, OnEnable and other
            // messages.
            if (!started) { started = true; Call("Start"); }
            Call("Update");
        }

        void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    // The stand-in's own frame loop.
    public static class PlayerLoop
    {
        public static void Run(int frames)
        {
            for (int f = 0; f < frames; f++)
            {
                Time.time += 1f / 60;
                var routines = MonoBehaviour.Routines.ToArray();
                foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                    if (b.gameObject.activeInHierarchy) b.Tick();
                foreach (var r in routines)
                    if (MonoBehaviour.Routines.Contains(r) && (r.owner == null || !r.routine.MoveNext())) MonoBehaviour.Routines.Remove(r);
                foreach (GameObject root in GameObject.Scene.Where(g => g.transform.parent == null).ToArray())
                    UI.LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)root.transform);
            }
        }
    }

    // Prefabs are Resources/<path>.prefab beside the program: one object a line, children indented two
    // spaces under their parent: "name Component... field=child/path...".
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            return File.Exists(file) ? new GameObject(File.ReadAllLines(file)) as T : null;
        }

        internal static GameObject Build(string[] lines)
        {
            var parents = new List<GameObject>();
            var fields = new List<(GameObject owner, string name, string path)>();
            foreach (string line in lines.Where(l => l.Trim() != ""))
            {
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string[] words = line.Trim().Split(' ');
                var go = new GameObject(words[0]);
                if (depth > 0) go.transform.SetParent(parents[depth - 1].transform);
                parents.RemoveRange(depth, parents.Count - depth);
                parents.Add(go);
                foreach (string word in words.Skip(1))
                    if (word.Contains('=')) fields.Add((go, word.Split('=')[0], word.Split('=')[1]));
                    else go.AddComponent(FindType(word));
            }
            foreach (var (owner, name, path) in fields)
            {
                var (c, field) = owner.components.Select(c => (c, c.GetType().GetField(name))).First(p => p.Item2 != null);
                GameObject target = owner.transform.Find(path).gameObject;
                field.SetValue(c, field.FieldType == typeof(GameObject) ? target : target.GetComponent(field.FieldType));
            }
            return parents[0];
        }

        static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name) ?? a.GetType("UnityEngine.UI." + name)).First(t => t != null);
    }
}
