// The host's loop around the engine stand-in: it registers the builder of each scene, drives the
// frames (advancing Time) and can reset the engine between runs. It stands for the engine's player.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Folders that Resources.Load reads, first match wins; the program's Resources folder by default.</summary>
        public static List<string> ResourceFolders { get; } = new List<string> { DefaultResourceFolder() };

        /// <summary>Every exception that a script threw and the engine logged and went past.</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        static string DefaultResourceFolder() { return Path.Combine(AppContext.BaseDirectory, "Resources"); }

        /// <summary>
        /// Registers what loading the named scene builds: its root objects with their components and
        /// wired fields. A scene with no builder loads empty.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            Engine.sceneBuilders[name] = build;
        }

        /// <summary>Runs one frame that lasts deltaTime seconds of real time.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            Engine.Frame(deltaTime);
        }

        /// <summary>Runs frames until done() is true or maxFrames have run; returns the frames run.</summary>
        public static int Run(int maxFrames, float deltaTime = 1f / 30f, Func<bool> done = null)
        {
            int frames = 0;
            while (frames < maxFrames && (done == null || !done()))
            {
                Step(deltaTime);
                frames++;
            }
            return frames;
        }

        /// <summary>
        /// A prefab asset: it lives outside the scene and none of its scripts run until Instantiate
        /// makes a copy in the scene. Objects parented under it become part of it.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, true);
        }

        /// <summary>Presses the key: Input.GetKeyDown answers true for it during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        /// <summary>
        /// Ships an asset (a prefab, say) in the program's resources at path, where Resources.Load
        /// finds it.
        /// </summary>
        public static void RegisterResource(string path, Object asset)
        {
            Resources.registered[path] = asset;
        }

        /// <summary>Destroys every object and forgets scenes, time, preferences and loaded resources; the device is average again.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Resources.Reset();
            Input.Reset();
            Exceptions.Clear();
            ResourceFolders.Clear();
            ResourceFolders.Add(DefaultResourceFolder());
            AndroidQualitySettings.Quality = new AndroidQuality(3);
        }
    }
}
