// Stand-in for the game server's matchmaking and leagues: users looking for a random opponent,
// bonus-game scores that pick competition opponents, lookups of a user to challenge, and the
// leagues with each member's entry (an XML blob).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameServerManager
    {
        sealed class ServerLeague
        {
            public string LeagueId;
            public string LeagueTypeId;
            public readonly Dictionary<string, string> Members = new Dictionary<string, string>();
        }

        readonly Dictionary<string, ServerLeague> leagues = new Dictionary<string, ServerLeague>();

        static UserProfile Profile(ServerUser user, List<string> attributeNames)
        {
            return new UserProfile { UserId = user.Id, Nickname = user.Nickname, UserAttributes = SelectAttributes(user, attributeNames) };
        }

        static UsersResponse Found(IEnumerable<ServerUser> found, List<string> attributeNames)
        {
            UsersResponse response = Ok<UsersResponse>();
            response.Users = found.Select(u => Profile(u, attributeNames)).ToList();
            if (response.Users.Count == 0)
                response.ResponseStatus = ResponseStatus.NOT_FOUND;
            return response;
        }

        /// <summary>Records the score that bonus-game matchmaking pairs this user by.</summary>
        public void UpdateBonusGameScore(string sessionId, long score, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<Response>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                user.BonusGameScore = score;
                user.BonusGameScoreAt = Now();
                return Ok<Response>();
            });
        }

        /// <summary>
        /// Up to count other users whose bonus-game score lies within [minScore, maxScore], the
        /// most recently active first, with the named attributes; NOT_FOUND when there is none.
        /// </summary>
        public void GetBonusGameOpponents(string sessionId, long minScore, long maxScore, List<string> attributeNames, int count, Action<UsersResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<UsersResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                return Found(users.Values.Where(u => u != user && u.BonusGameScore >= minScore && u.BonusGameScore <= maxScore)
                    .OrderByDescending(u => u.BonusGameScoreAt).ThenBy(u => u.Id, StringComparer.Ordinal).Take(count), attributeNames);
            });
        }

        /// <summary>
        /// Pairs the user with whoever has waited longest for a random opponent, taking both off
        /// the waiting list; with no one waiting, the user starts waiting and gets NOT_FOUND.
        /// </summary>
        public void FindRandomOpponent(string sessionId, List<string> attributeNames, Action<UsersResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<UsersResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                ServerUser waiting = users.Values.Where(u => u != user && u.WantsToPlay).OrderBy(u => u.WantsToPlaySince).FirstOrDefault();
                if (waiting == null)
                {
                    if (!user.WantsToPlay)
                        user.WantsToPlaySince = Now();
                    user.WantsToPlay = true;
                    return Fail<UsersResponse>(ResponseStatus.NOT_FOUND, "No one is waiting for a game");
                }
                waiting.WantsToPlay = false;
                user.WantsToPlay = false;
                return Found(new[] { waiting }, attributeNames);
            });
        }

        public void UnsetUserAsWantsToPlay(string sessionId, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<Response>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                user.WantsToPlay = false;
                return Ok<Response>();
            });
        }

        /// <summary>The user with this nickname (any case), or NOT_FOUND.</summary>
        public void FindUserByNickname(string sessionId, string nickname, List<string> attributeNames, Action<UsersResponse> callback)
        {
            Answer(callback, () => SessionUser(sessionId) == null ? Fail<UsersResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session")
                : Found(users.Values.Where(u => SameText(u.Nickname, nickname)), attributeNames));
        }

        /// <summary>The user whose email account has this address (any case), or NOT_FOUND.</summary>
        public void FindUserByEmail(string sessionId, string email, List<string> attributeNames, Action<UsersResponse> callback)
        {
            Answer(callback, () => SessionUser(sessionId) == null ? Fail<UsersResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session")
                : Found(users.Values.Where(u => SameText(u.Email, email)), attributeNames));
        }

        /// <summary>The user linked to this Facebook account, or NOT_FOUND.</summary>
        public void FindUserByFacebookId(string sessionId, string facebookId, List<string> attributeNames, Action<UsersResponse> callback)
        {
            Answer(callback, () => SessionUser(sessionId) == null ? Fail<UsersResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session")
                : Found(users.Values.Where(u => facebookId != null && u.FacebookId == facebookId), attributeNames));
        }

        /// <summary>
        /// Stores the user's entry in the league, joining it (a league id not seen before opens a
        /// league of that type); an existing league of another type is refused.
        /// </summary>
        public void UpdateLeagueUserData(string sessionId, string leagueId, string leagueTypeId, string leagueUserData, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<Response>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                ServerLeague league;
                if (string.IsNullOrEmpty(leagueId))
                    return Fail<Response>(ResponseStatus.NOT_FOUND, "No league id");
                if (!leagues.TryGetValue(leagueId, out league))
                    leagues[leagueId] = league = new ServerLeague { LeagueId = leagueId, LeagueTypeId = leagueTypeId };
                else if (league.LeagueTypeId != leagueTypeId)
                    return Fail<Response>(ResponseStatus.NOT_FOUND, "League " + leagueId + " is of another type");
                league.Members[user.Id] = leagueUserData;
                return Ok<Response>();
            });
        }

        /// <summary>The leagues the user is a member of, each with every member's entry in joining order.</summary>
        public void GetUserLeagues(string sessionId, Action<LeaguesResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<LeaguesResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                LeaguesResponse response = Ok<LeaguesResponse>();
                response.Leagues = leagues.Values.Where(l => l.Members.ContainsKey(user.Id)).Select(l => new UserLeague
                {
                    LeagueId = l.LeagueId,
                    LeagueTypeId = l.LeagueTypeId,
                    Members = l.Members.Select(m => new LeagueMember { LeagueUserData = m.Value }).ToList()
                }).ToList();
                return response;
            });
        }
    }
}
