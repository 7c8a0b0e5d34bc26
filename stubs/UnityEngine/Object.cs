// Stand-in for the Unity engine (not Unity's code): objects, components, transforms and scripts,
// written from what the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && !this;
        public override int GetHashCode() => base.GetHashCode();

        // Copies a GameObject (its components with their field values, and its children) into the scene.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var copy = CloneTree(source, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            // The rotation argument is not used here, unlike Unity, which gives the copy that
            // rotation; the copy keeps the source's euler angles instead.
            copy.transform.position = position;
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            copy.activeSelf = source.activeSelf;
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue; // a copy starts with no coroutines and is not started
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(from);
                    f.SetValue(to, value != null && map.TryGetValue(value, out var mapped) ? mapped : value);
                }
            }
        }

        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once in this stub, unlike Unity, which defers it until
            // after the current frame's update.
            var go = obj as GameObject;
            if (go == null) { if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); } return; }
            foreach (var t in go.transform.children.ToList()) Destroy(t.gameObject);
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            foreach (var c in go.components) { c.destroyed = true; (c as MonoBehaviour)?.coroutines.Clear(); }
            Engine.scene.Remove(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            Engine.kept.Add(go);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) foreach (var m in GetAll<MonoBehaviour>(true)) m.coroutines.Clear();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is called when the component is added, unlike Unity, which
            // calls them before AddComponent returns.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() where T : class => GetAll<T>(false).ToArray();

        internal IEnumerable<T> GetAll<T>(bool inactiveToo) where T : class
        {
            if (!inactiveToo && !activeInHierarchy) yield break;
            foreach (var c in components.OfType<T>()) yield return c;
            foreach (var child in transform.children)
                foreach (var c in child.gameObject.GetAll<T>(inactiveToo)) yield return c;
        }

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() where T : class => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Engine.Routine> coroutines = new List<Engine.Routine>();
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { body = routine };
            coroutines.Add(r);
            Engine.Advance(this, r);
        }

        public static void print(object message) => Console.Error.WriteLine(message);

        // Sends a message to the method of that name, private ones included, as Unity does.
        internal void Send(string message, params object[] args)
        {
            var m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(this, m.GetParameters().Length == args.Length ? args : new object[0]); }
            catch (TargetInvocationException e) { print(e.InnerException); } // logged, and the frame goes on, as in Unity
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition { get; set; }
        public Vector3 eulerAngles { get; set; }

        public Vector3 position
        {
            // World position here is only the sum of the local offsets up the parent chain, unlike
            // Unity, which also applies each parent's rotation and scale.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void Rotate(Vector3 eulers)
        {
            var e = eulerAngles + eulers;
            eulerAngles = new Vector3(e.x % 360f, e.y % 360f, e.z % 360f);
        }
    }
}
