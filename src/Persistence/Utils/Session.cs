using GameServer;
using UnityEngine;

namespace Persistence.Utils
{
    /// <summary>
    /// The game server session this device is signed in with. It is kept in PlayerPrefs so that it
    /// outlives a reboot of the app; a device with no session has a null id.
    /// </summary>
    public static class Session
    {
        const string SessionIdKey = "GameServerSessionId";
        const string SessionTypeKey = "GameServerSessionType";

        public static string GetSessionId()
        {
            return PlayerPrefs.HasKey(SessionIdKey) ? PlayerPrefs.GetString(SessionIdKey) : null;
        }

        /// <summary>
        /// How the session was opened: by device, email account or Facebook. A device with no
        /// session counts as DEVICE.
        /// </summary>
        public static SessionType GetSessionType()
        {
            return (SessionType)PlayerPrefs.GetInt(SessionTypeKey, (int)SessionType.DEVICE);
        }

        /// <summary>
        /// Keeps a session the server has opened.
        /// </summary>
        public static void Start(string sessionId, SessionType sessionType)
        {
            PlayerPrefs.SetString(SessionIdKey, sessionId);
            PlayerPrefs.SetInt(SessionTypeKey, (int)sessionType);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The session became another type, for example an email account was attached to it.
        /// </summary>
        public static void SetSessionType(SessionType sessionType)
        {
            PlayerPrefs.SetInt(SessionTypeKey, (int)sessionType);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Forgets the session, after a logout.
        /// </summary>
        public static void End()
        {
            PlayerPrefs.DeleteKey(SessionIdKey);
            PlayerPrefs.DeleteKey(SessionTypeKey);
            PlayerPrefs.Save();
        }
    }
}
