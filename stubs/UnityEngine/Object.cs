// Stand-in for the Unity engine (plain own code, not Unity's): objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS0660, CS0661 // == follows Unity: a destroyed object equals null
namespace UnityEngine
{
    public class Object
    {
        static int _count;
        internal readonly int id = ++_count;
        string _name;
        internal bool _destroyed;

        public virtual string name { get => _name; set => _name = value; }
        internal virtual bool destroyed => _destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) =>
            Dead(a) && Dead(b) ? a is null || b is null || ReferenceEquals(a, b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => name;

        /// <summary>Clones the whole hierarchy of a game object or of a component's object into the active scene.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = source.CloneTree();
            copy.name = source.name + "(Clone)";
            Engine.Awaken(copy);
            if (original is GameObject) return copy as T;
            return (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        /// <summary>Destroys a game object at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy((obj as GameObject) ?? ((Component)obj).gameObject);

        public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).persistent = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            Engine.objects.Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool registered;
        internal bool persistent;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        /// <summary>An object made while a scene is loaded belongs to it; one made before is an asset.</summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Attach(new Transform());
            // An object made while no scene is loaded stays out of Engine.objects, so the Find
            // methods never see it, unlike Unity, where every new GameObject joins the active
            // scene.
            registered = Engine.sceneName != null;
            if (registered) Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was && !value) Engine.Deactivated(this);
            if (value) Engine.Awaken(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            Attach(component);
            if (component is MonoBehaviour) Engine.Awaken(this);
            return component;
        }

        /// <summary>This object's and its active children's components, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal GameObject CloneTree()
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (var component in components.Skip(1)) copy.Attach(component.Copy());
            foreach (var child in transform.children)
            {
                var childCopy = child.gameObject.CloneTree();
                childCopy.transform.Adopt(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool destroyed => gameObject._destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        /// <summary>The copy that Instantiate puts on the clone.</summary>
        protected internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        /// <summary>A script on a clone is a new instance, so its field initialisers run.</summary>
        protected internal override Component Copy() => (Component)Activator.CreateInstance(GetType());
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        /// <summary>A child keeps its offset from its parent.</summary>
        public Vector3 position
        {
            // The world position is just the parent's position plus the local offset, ignoring the
            // parent's rotation, unlike Unity, which rotates and scales the offset by the parent.
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// This matches direct children by exact name only, so a path like "a/b" finds nothing,
        /// unlike Unity's Find, which follows paths through grandchildren.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            Adopt(parent);
            position = world;
        }

        internal void Adopt(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        protected internal override Component Copy() => throw new InvalidOperationException();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The host registers its prefabs and clips by path.</summary>
        internal static void Add(string path, Object asset) => _assets[path] = asset;

        public static Object Load(string path) => _assets.TryGetValue(path, out var asset) ? asset : null;

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            return asset as T ?? (asset as GameObject)?.GetComponent<T>();
        }
    }
}
