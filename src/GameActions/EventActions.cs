using System;
using GameServer;

namespace GameActions
{
    /// <summary>
    /// Class to encapsulate actions on the user's prime event.
    /// </summary>
    public class EventActions
    {
        /// <summary>
        /// Reads the ranking of the user's prime event, the leaderboard named by its event ID. The
        /// callback gets the event data back with the ranking, or with null when the read failed.
        /// </summary>
        public static void GetEventLeaderboard(UserPrimeEventData eventData, Action<UserPrimeEventData, LeaderboardDataResponse> callback)
        {
            Persistence.Leaderboard.GetSimpleLeaderboardData(eventData.PrimeEventID,
                (LeaderboardDataResponse response) =>
                {
                    if (callback != null)
                    {
                        callback(eventData, response.ResponseStatus == ResponseStatus.NO_ERROR ? response : null);
                    }
                });
        }
    }
}
