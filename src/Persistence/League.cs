using System;
using System.Collections.Generic;
using GameServer;
using Persistence.Utils;

namespace Persistence
{
    /// <summary>
    /// Static wrappers over the server's leagues: the local user's entry in a league is saved, and
    /// the list of the user's leagues is read with every member's entry.
    /// </summary>
    public class League
    {
        /// <summary>
        /// Saves the local user's entry in the league; the callback gets true only for NO_ERROR.
        /// </summary>
        public static void UpdateLeagueUserData(LeagueData leagueData, Action<bool> callback)
        {
            LeagueUserData userEntry = leagueData.GetLeagueUserDataForID(AppManager.Instance.UserData.ID);
            GameServerManager.Instance.UpdateLeagueUserData(Session.GetSessionId(), leagueData.LeagueId, leagueData.LeagueTypeId,
                userEntry == null ? null : userEntry.ToXML(),
                delegate(Response response)
                {
                    if (callback != null)
                    {
                        callback(response.ResponseStatus == ResponseStatus.NO_ERROR);
                    }
                });
        }

        /// <summary>
        /// Rebuilds leagueList from the server's list of the user's leagues; on failure the list is
        /// left as it was. Chat counts already read are kept for leagues still listed.
        /// </summary>
        public static void GetUserLeagues(LeagueList leagueList, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.GetUserLeagues(Session.GetSessionId(),
                delegate(LeaguesResponse response)
                {
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR)
                    {
                        List<LeagueData> previous = leagueList.ToList();
                        leagueList.Clear();
                        foreach (UserLeague league in response.Leagues)
                        {
                            LeagueData leagueData = new LeagueData();
                            leagueData.LeagueId = league.LeagueId;
                            leagueData.LeagueTypeId = league.LeagueTypeId;
                            LeagueData known = previous.Find(l => l.LeagueId == league.LeagueId);
                            if (known != null)
                            {
                                leagueData.UnreadMessageCount = known.UnreadMessageCount;
                            }
                            foreach (LeagueMember member in league.Members)
                            {
                                if (!string.IsNullOrEmpty(member.LeagueUserData))
                                {
                                    leagueData.Users.Add(LeagueUserData.FromXML(member.LeagueUserData));
                                }
                            }
                            leagueList.Add(leagueData);
                        }
                    }

                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }
    }
}
