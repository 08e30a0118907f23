// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: what scripts derive from.
// Coroutines and Invoke run on the frames that EngineHost drives.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        internal virtual void Attach(GameObject owner) { go = owner; }

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        /// <summary>The Rigidbody on the same object, or null (Unity 4's shortcut property).</summary>
        public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }

        /// <summary>The Camera and Renderer on the same object, or null (Unity 4's shortcuts).</summary>
        public Camera camera { get { return go.GetComponent<Camera>(); } }
        public Renderer renderer { get { return go.GetComponent<Renderer>(); } }

        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

        public string tag { get { return go.tag; } set { go.tag = value; } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public Component GetComponent(string type) { return go.GetComponent(type); }

        public Component[] GetComponents(Type type) { return go.GetComponents(type); }

        public T[] GetComponents<T>() { return go.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

        public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }

        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message) { Debug.Log(message); }

        /// <summary>
        /// Runs the routine now up to its first yield, then resumes it on later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            object result = Engine.Call(this, methodName, value);
            return result is IEnumerator ? StartCoroutine((IEnumerator)result) : null;
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.root == routine); }

        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        /// <summary>Calls the named method after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

        public void CancelInvoke() { Engine.CancelInvokes(this, null); }

        public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
    }
}
