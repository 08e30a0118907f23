using UnityEngine;

namespace Persistence
{
    /// <summary>
    /// The game's configuration files.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// The game events (Resources/GameEvents.xml) that GameEventManager runs, or null when the
        /// file is not there.
        /// </summary>
        public static TextAsset LoadGameEventsData()
        {
            return Resources.Load("GameEvents") as TextAsset;
        }
    }
}
