// Stand-in for the game server's reply and record types: what GameServerManager hands to the
// callbacks, filled from the stand-in's in-memory store.
using System.Collections.Generic;

namespace GameServer
{
    public class Response
    {
        public ResponseStatus ResponseStatus { get; set; }
        public string Description { get; set; }
    }

    public class GameResponse : Response
    {
        public Game Game { get; set; }
    }

    public class GameAttributesResponse : Response
    {
        public List<GameAttribute> GameAttributes { get; set; }
    }

    public class GameAndAttributesResponse : GameResponse
    {
        public List<GameAttribute> GameAttributes { get; set; }
    }

    public class GameAndAttributesAndCurrencyResponse : GameAndAttributesResponse
    {
        /// <summary>The user's balances after the call, by currency name.</summary>
        public Dictionary<string, long> Currencies { get; set; }
    }

    public class CurrenciesResponse : Response
    {
        public Dictionary<string, long> Currencies { get; set; }
    }

    /// <summary>A signed-in session: the user, their named attributes and balances.</summary>
    public class LoginResponse : Response
    {
        public string SessionId { get; set; }
        public string UserId { get; set; }
        public string Nickname { get; set; }
        public string Email { get; set; }
        public bool WantsToPlay { get; set; }
        public List<UserAttribute> UserAttributes { get; set; }
        public Dictionary<string, long> Currencies { get; set; }
    }

    public class UsersResponse : Response
    {
        public List<UserProfile> Users { get; set; }
    }

    public class LeaguesResponse : Response
    {
        public List<UserLeague> Leagues { get; set; }
    }

    public class UserGamesResponse : Response
    {
        public List<Game> Games { get; set; }
        public List<UnreadMessageCount> UnreadMessageCounts { get; set; }
    }

    public class LeaderboardDataResponse : Response
    {
        /// <summary>Names the board and its period (a day, a week), so a reward is claimed once per board.</summary>
        public string LeaderboardName { get; set; }
        public int TotalEntries { get; set; }
        public LeaderboardEntry Me { get; set; }
        public List<LeaderboardEntry> Top { get; set; }
        public List<LeaderboardEntry> AroundMe { get; set; }
    }

    /// <summary>A game as the server lists it; times are unix seconds, 0 when not set.</summary>
    public class Game
    {
        public string GameId { get; set; }
        public string MetaData { get; set; }
        public long CreatedAt { get; set; }
        public long UpdatedAt { get; set; }
        public long LastNudgeTime { get; set; }
        public long LiveGameExpireTime { get; set; }
    }

    public class GameAttribute
    {
        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
    }

    public class UserAttribute
    {
        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
    }

    /// <summary>Another user as matchmaking hands them out.</summary>
    public class UserProfile
    {
        public string UserId { get; set; }
        public string Nickname { get; set; }
        public List<UserAttribute> UserAttributes { get; set; }
    }

    public class UserLeague
    {
        public string LeagueId { get; set; }
        public string LeagueTypeId { get; set; }
        public List<LeagueMember> Members { get; set; }
    }

    public class LeagueMember
    {
        public string LeagueUserData { get; set; }
    }

    public class UnreadMessageCount
    {
        public string Id { get; set; }
        public long Value { get; set; }
    }

    public class LeaderboardEntry
    {
        public int Position { get; set; }
        public string UserId { get; set; }
        public string Nickname { get; set; }
        public long Points { get; set; }
    }
}
