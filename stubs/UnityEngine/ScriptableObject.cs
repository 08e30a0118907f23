// Stand-in for the Unity engine's ScriptableObject: a data asset, made with CreateInstance or
// loaded with Resources (see Assets). As in the engine, Awake and OnEnable run once it is made or loaded.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
            Assets.Ready(asset);
            return asset;
        }
    }
}
