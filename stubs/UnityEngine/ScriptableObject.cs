// Stand-in for the Unity engine's ScriptableObject: a data object that lives outside the scene;
// CreateInstance builds one and sends it Awake and OnEnable, as the engine does.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            instance.name = "";
            foreach (string message in new[] { "Awake", "OnEnable" })
                for (Type t = typeof(T); t != typeof(ScriptableObject); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (m != null)
                    {
                        m.Invoke(instance, null);
                        break;
                    }
                }
            return instance;
        }
    }
}
