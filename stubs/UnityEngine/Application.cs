// Stand-in for the Unity engine's Application: level loading goes through the scene builders that
// the host registers with EngineHost.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying { get { return true; } }

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>The folder of the program's data: where the program runs from here.</summary>
        public static string dataPath { get { return System.AppContext.BaseDirectory; } }

        /// <summary>Loads the level at the end of the current frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.QueueLevelLoad(name, null);
        }

        /// <summary>Loads the level at the end of the current frame; the operation is done once it has.</summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.QueueLevelLoad(levelName, operation);
            return operation;
        }

        /// <summary>There is no browser here: the link is only logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }
}
