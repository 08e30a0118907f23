using System;
using GameServer;

namespace GameActions
{
    /// <summary>
    /// Class to encapsulate actions on the user's leagues.
    /// </summary>
    public class LeagueActions
    {
        /// <summary>
        /// Reloads the user's leagues from the server into UserData.LeagueList. The callback gets
        /// true on success; callers decide whether to retry.
        /// </summary>
        public static void RefreshLeagues(Action<bool> callback)
        {
            Persistence.League.GetUserLeagues(AppManager.Instance.UserData.LeagueList,
                (ResponseStatus status) =>
                {
                    if (callback != null)
                    {
                        callback(status == ResponseStatus.NO_ERROR);
                    }
                });
        }
    }
}
