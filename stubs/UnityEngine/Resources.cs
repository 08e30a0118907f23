// Stand-in for the Unity engine's Resources: a data file under the resource folders (src/Resources,
// copied next to the program) loads as a TextAsset, or as the asset asked for when it is the JSON
// data of one (see Assets); art that is not there loads as a blank placeholder of the type asked
// for. Each asset loads once.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv", ".htm", ".html", ".yaml" };
        static readonly Dictionary<string, TextAsset> loaded = new Dictionary<string, TextAsset>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        internal static void Reset() { loaded.Clear(); assets.Clear(); registered.Clear(); }

        /// <summary>
        /// The asset the host registered at path, else the text asset at path (no extension), else
        /// (missing art) a blank prefab.
        /// </summary>
        public static Object Load(string path)
        {
            Object shipped;
            if (registered.TryGetValue(path, out shipped))
                return shipped;
            TextAsset asset;
            if (loaded.TryGetValue(path, out asset))
                return asset;
            foreach (string root in EngineHost.ResourceFolders)
                foreach (string extension in textExtensions)
                {
                    string file = Path.Combine(root, path + extension);
                    if (File.Exists(file))
                    {
                        asset = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
                        loaded[path] = asset;
                        return asset;
                    }
                }
            // Missing art: a blank prefab, the same one for the same path.
            Object missing;
            if (!assets.TryGetValue(path + ":" + typeof(Object).FullName, out missing))
            {
                missing = Placeholder(path, typeof(Object));
                assets[path + ":" + typeof(Object).FullName] = missing;
            }
            return missing;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found = Load(path);
            if (found != null && systemTypeInstance.IsInstanceOfType(found))
                return found;
            string key = path + ":" + systemTypeInstance.FullName;
            Object asset;
            if (!assets.TryGetValue(key, out asset))
            {
                TextAsset data = found as TextAsset;
                bool json = data != null && data.text.TrimStart().StartsWith("{") && systemTypeInstance != typeof(GameObject);
                asset = json ? Assets.FromJson(path, data.text, systemTypeInstance) : Placeholder(path, systemTypeInstance);
                assets[key] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject) || type == typeof(Object))
                return EngineHost.CreatePrefab(name);
            if (type == typeof(TextAsset) || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract)
                return null;
            Object placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = name;
            if (placeholder is ScriptableObject)
                Assets.Ready(placeholder);
            return placeholder;
        }

        /// <summary>
        /// The assets of type T in the folder at path: its data files and the assets the host
        /// registered in it, loaded as T (see Load), in name order; missing art has no files, so
        /// there is none of it.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            SortedSet<string> names = new SortedSet<string>();
            foreach (string key in registered.Keys)
                if (key.StartsWith(path + "/") && key.IndexOf('/', path.Length + 1) < 0)
                    names.Add(key.Substring(path.Length + 1));
            foreach (string root in EngineHost.ResourceFolders)
            {
                string folder = Path.Combine(root, path);
                if (Directory.Exists(folder))
                    foreach (string file in Directory.GetFiles(folder))
                        names.Add(Path.GetFileNameWithoutExtension(file));
            }
            List<T> found = new List<T>();
            foreach (string name in names)
            {
                T asset = Load(path + "/" + name, typeof(T)) as T;
                if (asset != null)
                    found.Add(asset);
            }
            return found.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }
}
