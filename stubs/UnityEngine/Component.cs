// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: what scripts derive from.
// Coroutines run on the frames that EngineHost drives.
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

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public Component[] GetComponents(Type type) { return go.GetComponents(type); }

        public T[] GetComponents<T>() { return go.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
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

        /// <summary>
        /// Runs the routine now up to its first yield, then resumes it on later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.root == routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        /// <summary>Cancels the behaviour's pending Invoke calls; the program starts none, so there is nothing to cancel.</summary>
        public void CancelInvoke() { }
    }
}
