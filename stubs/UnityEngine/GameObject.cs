// Stand-in for the Unity engine's GameObject: a named node of the scene that holds a Transform and
// components. AddComponent runs Awake then OnEnable while the object is active, as the engine does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        readonly Transform _transform;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            isAsset = asAsset;
            _transform = new Transform();
            _transform.Attach(this);
            components.Add(_transform);
            if (!isAsset)
                Engine.Register(this);
        }

        public Transform transform { get { return _transform; } }

        /// <summary>This object itself, and the Camera on it or null (Unity 4's shortcuts).</summary>
        public GameObject gameObject { get { return this; } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        /// <summary>The Collider on this object, or null (Unity 4's shortcut).</summary>
        public Collider collider { get { return GetComponent<Collider>(); } }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed)
                    return false;
                Transform parent = _transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActiveChanged(this, was);
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            return default(T);
        }

        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, c => { if (c is T) found.Add((T)(object)c); });
            return found.ToArray();
        }

        static void Collect(GameObject go, bool includeInactive, Action<Component> add)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isAsset)
                return;
            foreach (Component c in go.components)
                if (!c.destroyed)
                    add(c);
            foreach (Transform child in go._transform.children)
                Collect(child.gameObject, includeInactive, add);
        }

        /// <summary>
        /// Calls the method of that name, public or not, on every MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Engine.SendMessage(this, methodName, value, options);
        }

        /// <summary>
        /// This stub only compares whole names, so a name containing '/' is matched as a plain
        /// name, unlike Unity, which reads it as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy && go.name == name)
                    return go;
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// In this stub a tag that is not defined simply matches no object, which gives an empty
        /// array here and null from FindWithTag, unlike Unity, which throws a UnityException for an
        /// undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy && go.tag == tag)
                    found.Add(go);
            return found.ToArray();
        }
    }
}
