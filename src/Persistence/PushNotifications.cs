using System;
using GameServer;
using Persistence.Utils;

namespace Persistence
{
    /// <summary>
    /// Tells the server where to push the user's notifications.
    /// </summary>
    public class PushNotifications
    {
        /// <summary>
        /// Stores the device's push token for the signed-in user (null when the device has none);
        /// the callback gets true only for NO_ERROR.
        /// </summary>
        public static void UpdateDeviceToken(string deviceToken, Action<bool> callback)
        {
            GameServerManager.Instance.UpdateDeviceToken(Session.GetSessionId(), deviceToken,
                delegate(Response response)
                {
                    if (callback != null)
                    {
                        callback(response.ResponseStatus == ResponseStatus.NO_ERROR);
                    }
                });
        }
    }
}
