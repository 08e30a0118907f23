// Stand-in for the Unity engine's player loop: the live objects, the script lifecycle (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, deferred
// destruction and level loading. EngineHost is the host's public handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<AsyncOperation> pendingLevelOperations = new List<AsyncOperation>();
        static readonly List<MonoBehaviour> awaitingSceneAwake = new List<MonoBehaviour>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static string pendingLevel;
        static int buildingScene;

        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static List<GameObject> LiveObjects() { return objects.FindAll(o => !o.destroyed); }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(required.m_Type0) == null)
                    AddComponent(go, required.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(go);
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !go.isAsset)
            {
                behaviours.Add(mb);
                if (buildingScene > 0)
                    awaitingSceneAwake.Add(mb);
                else if (go.activeInHierarchy)
                    Awaken(mb);
            }
            return c;
        }

        /// <summary>Adds a component for a clone; it wakes once the whole clone is built.</summary>
        internal static Component AddComponentAsleep(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(go);
            go.components.Add(c);
            if (c is MonoBehaviour && !go.isAsset)
                behaviours.Add((MonoBehaviour)c);
            return c;
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed)
                return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                Call(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (go.isAsset || wasActive == now)
                return;
            if (now)
                Activated(go);
            else
                Deactivated(go);
        }

        static void Activated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                    continue;
                if (!mb.awoken)
                    Awaken(mb);
                else if (mb.enabled)
                    Call(mb, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Activated(child.gameObject);
        }

        static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !mb.awoken)
                    continue;
                if (mb.enabled)
                    Call(mb, "OnDisable");
                StopCoroutines(mb, co => true);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Deactivated(child.gameObject);
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            Transform parent = go.transform.parent;
            if (parent != null && parent.gameObject.isAsset && !go.isAsset)
                MakeAsset(go);
            ActiveChanged(go, wasActive);
        }

        static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Component c in go.components)
                if (c is MonoBehaviour)
                    behaviours.Remove((MonoBehaviour)c);
            foreach (Transform child in go.transform.children)
                MakeAsset(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.destroyed || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy)
                return;
            Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            string key = type.FullName + ":" + name + ":" + withArgument;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == (withArgument ? 1 : 0))
                    {
                        found = m;
                        break;
                    }
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a message method; an exception is logged and the frame goes on, as in the engine.</summary>
        internal static object Call(MonoBehaviour target, string name, object argument = null)
        {
            MethodInfo m = (argument != null ? FindMethod(target.GetType(), name, true) : null) ?? FindMethod(target.GetType(), name, false) ?? FindMethod(target.GetType(), name, true);
            return m == null ? null : Invoke(target, m, argument);
        }

        static object Invoke(MonoBehaviour target, MethodInfo m, object argument)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            EngineHost.Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed)
                        continue;
                    MethodInfo m = (value != null ? FindMethod(mb.GetType(), name, true) : null) ?? FindMethod(mb.GetType(), name, false) ?? FindMethod(mb.GetType(), name, true);
                    if (m != null)
                    {
                        received = true;
                        Invoke(mb, m, value);
                    }
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.lastStepFrame = Time.frameCount;
            while (true)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Finish(c);
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator)
                {
                    c.stack.Push((IEnumerator)yielded);
                    continue;
                }
                c.waitingFor = yielded;
                if (yielded is WaitForSeconds)
                    c.resumeAt = Time.time + ((WaitForSeconds)yielded).seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        /// <summary>
        /// Anything yielded other than WaitForSeconds, a Coroutine or an AsyncOperation, null
        /// included, lets the coroutine go on in the next frame. So in this stub a
        /// WaitForEndOfFrame resumes one frame later, unlike Unity, which resumes it at the end of
        /// the same frame.
        /// </summary>
        static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.lastStepFrame)
                return false;
            if (c.waitingFor is WaitForSeconds)
                return Time.time >= c.resumeAt;
            if (c.waitingFor is Coroutine)
                return ((Coroutine)c.waitingFor).done;
            if (c.waitingFor is AsyncOperation)
                return ((AsyncOperation)c.waitingFor).isDone;
            return true;
        }

        static void RunCoroutines()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool advanced = false;
                foreach (Coroutine c in coroutines.ToArray())
                {
                    if (c.done)
                        continue;
                    if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                    {
                        Finish(c);
                        continue;
                    }
                    if (Ready(c))
                    {
                        Advance(c);
                        advanced = true;
                    }
                }
                if (!advanced)
                    return;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner && match(c))
                    Finish(c);
        }

        internal static void QueueDestroy(Object obj)
        {
            pendingDestroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject)
                DestroyGameObject((GameObject)obj);
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component)
                DestroyComponent((Component)obj);
            else
                obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awoken && !c.gameObject.isAsset)
            {
                if (mb.enabled && c.gameObject.activeInHierarchy)
                    Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            if (mb != null)
            {
                behaviours.Remove(mb);
                StopCoroutines(mb, co => true);
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                DestroyGameObject(child.gameObject);
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !go.isAsset)
                {
                    if (mb.enabled && active)
                        Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                if (mb != null)
                {
                    behaviours.Remove(mb);
                    StopCoroutines(mb, co => true);
                }
            }
            Transform parent = go.transform.parent;
            if (parent != null)
                parent.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void ProcessDestroys()
        {
            foreach (Object pending in pendingDestroys.ToArray())
            {
                pendingDestroys.Remove(pending);
                DestroyNow(pending);
            }
        }

        internal static void QueueLevelLoad(string name, AsyncOperation operation)
        {
            pendingLevel = name;
            if (operation != null)
                pendingLevelOperations.Add(operation);
        }

        /// <summary>
        /// Destroys every root object not kept with DontDestroyOnLoad, then builds the new level with
        /// the builder the host registered for it. As when the engine loads a scene, the scene's
        /// scripts wake only once all of its objects are built and wired.
        /// </summary>
        static void LoadPendingLevel()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in LiveObjects())
                if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.destroyed)
                    DestroyGameObject(go);
            Application.loadedLevelName = name;
            Action build;
            if (sceneBuilders.TryGetValue(name, out build))
            {
                buildingScene++;
                try
                {
                    build();
                }
                finally
                {
                    buildingScene--;
                }
            }
            WakeAll(awaitingSceneAwake);
            foreach (AsyncOperation operation in pendingLevelOperations.ToArray())
                operation.isDone = true;
            pendingLevelOperations.Clear();
        }

        static void WakeAll(List<MonoBehaviour> sleepers)
        {
            MonoBehaviour[] toWake = sleepers.ToArray();
            sleepers.Clear();
            foreach (MonoBehaviour mb in toWake)
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                    Awaken(mb);
        }

        internal static void WakeClone(GameObject root)
        {
            if (root.isAsset)
                return;
            List<MonoBehaviour> sleepers = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                sleepers.Add(mb);
            if (buildingScene > 0)
                awaitingSceneAwake.AddRange(sleepers);
            else
                WakeAll(sleepers);
        }

        /// <summary>
        /// A frame of this stub never calls FixedUpdate or OnGUI and runs no physics or rendering
        /// step, unlike Unity, which calls FixedUpdate on its fixed time step alongside Update.
        /// </summary>
        internal static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            if (pendingLevel != null)
            {
                ProcessDestroys();
                LoadPendingLevel();
            }
            bool startedAny = true;
            for (int pass = 0; startedAny && pass < 100; pass++)
            {
                startedAny = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (!mb.started && Runs(mb))
                    {
                        mb.started = true;
                        startedAny = true;
                        object result = Call(mb, "Start");
                        if (result is IEnumerator)
                            StartCoroutine(mb, (IEnumerator)result);
                    }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runs(mb))
                    Call(mb, "Update");
            RunCoroutines();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runs(mb))
                    Call(mb, "LateUpdate");
            ProcessDestroys();
            if (pendingLevel != null)
                LoadPendingLevel();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static Object Instantiate(Object original)
        {
            GameObject sourceObject = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceObject == null)
            {
                Object copy = original.CloneObject();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(sourceObject, null, map);
            clone.name = sourceObject.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is MonoBehaviour || (pair.Key is Component && !(pair.Key is Transform)))
                    Cloner.CopyFields(pair.Key, pair.Value, map);
            WakeClone(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.active = source.active;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
                copy.transform.SetParentDirect(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed)
                    map[c] = AddComponentAsleep(copy, c.GetType());
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static void Reset()
        {
            foreach (GameObject go in LiveObjects())
                if (go.transform.parent == null && !go.destroyed)
                    DestroyGameObject(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pendingLevelOperations.Clear();
            awaitingSceneAwake.Clear();
            sceneBuilders.Clear();
            pendingLevel = null;
            buildingScene = 0;
            Application.loadedLevelName = "";
        }
    }
}
