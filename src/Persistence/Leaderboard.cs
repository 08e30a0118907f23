/*
 * Reads and writes leaderboard values through GameServerManager with the current session ID.
 * Grouped leaderboards are split by level: the configured LeaderboardLevels maps the user's
 * TopFinishesLeaderboards count to a group name. That group goes with each read or write unless a
 * caller supplies its own subGroup. Simple leaderboards are addressed by name alone, with no
 * group.
 */
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine;
using GameServer;
using System.Collections.Generic;
using Persistence.Utils;

namespace Persistence
{
    public class Leaderboard
    {
        /// <summary>
        /// The full response, including any error status, goes to the callback unchanged.
        /// </summary>
        public static void GetLeaderboardData(string tag, ELeaderboardScope scope, ELeaderboardRecency recency, Action<LeaderboardDataResponse> callback)
        {
            int topFinishesLeaderboards = AppManager.Instance.UserData.MiscUserData.TopFinishesLeaderboards;
            string group = AppManager.Instance.Configuration.MiscAppConfig.LeaderboardLevels.GetLevelForUser(topFinishesLeaderboards);

            GameServerManager.Instance.GetLeaderboardData(Session.GetSessionId(), tag, scope, recency, group,
                delegate(LeaderboardDataResponse response)
                {
                    if (callback != null)
                    {
                        callback(response);
                    }
                });
        }

        /// <summary>
        /// Derives the group the same way as GetLeaderboardData and delegates to the overload
        /// below, so reads and writes for the same count use the same group.
        /// </summary>
        public static void UpdateLeaderboardData(Dictionary<string, long> values, Action<Response> callback)
        {
            int topFinishesLeaderboards = AppManager.Instance.UserData.MiscUserData.TopFinishesLeaderboards;
            string group = AppManager.Instance.Configuration.MiscAppConfig.LeaderboardLevels.GetLevelForUser(topFinishesLeaderboards);

            Persistence.Leaderboard.UpdateLeaderboardData(values, group, callback);
        }

        /// <summary>
        /// The subGroup is sent as given, so a caller can write to a group other than the user's
        /// own level.
        /// </summary>
        public static void UpdateLeaderboardData(Dictionary<string, long> values, string subGroup, Action<Response> callback)
        {
            GameServerManager.Instance.UpdateLeaderboardData(Session.GetSessionId(), values, subGroup,
                delegate(Response response)
                {
                    if (callback != null)
                    {
                        callback(response);
                    }
                });
        }

        public static void GetSimpleLeaderboardData(string leaderboardName, Action<LeaderboardDataResponse> callback)
        {
            GameServerManager.Instance.GetSimpleLeaderboardData(Session.GetSessionId(), leaderboardName,
                delegate (LeaderboardDataResponse response)
                {
                    if (callback != null)
                    {
                        callback(response);
                    }
                });
        }

        /// <summary>
        /// Only success or failure reaches the callback; the rest of the response is not passed on.
        /// </summary>
        public static void UpdateSimpleLeaderboardData(string leaderboardName, long value, Action<bool> callback)
        {
            GameServerManager.Instance.UpdateSimpleLeaderboardData(Session.GetSessionId(), leaderboardName, value,
                delegate (Response response)
                {
                    if (callback != null)
                    {
                        callback(response.ResponseStatus == ResponseStatus.NO_ERROR);
                    }
                });
        }
    }
}
