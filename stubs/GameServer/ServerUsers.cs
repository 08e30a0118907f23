// Stand-in for the game server's users and sessions: each user has attributes (XML blobs by
// name) and currency balances; a session id names the user who opened it.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameServerManager
    {
        sealed class ServerUser
        {
            public string Id;
            public string DeviceId;
            public string Nickname;
            public long GamesChangedAt;
            public readonly Dictionary<string, string> Attributes = new Dictionary<string, string>();
            public readonly Dictionary<string, long> Currencies = new Dictionary<string, long>();
        }

        sealed class ServerSession
        {
            public string UserId;
            public SessionType Type;
        }

        readonly Dictionary<string, ServerUser> users = new Dictionary<string, ServerUser>();
        readonly Dictionary<string, ServerSession> sessions = new Dictionary<string, ServerSession>();
        int nextUserId = 1;

        string UserOf(string sessionId)
        {
            ServerSession session;
            return sessionId != null && sessions.TryGetValue(sessionId, out session) ? session.UserId : null;
        }

        ServerUser SessionUser(string sessionId)
        {
            string userId = UserOf(sessionId);
            return userId == null ? null : users[userId];
        }

        string NicknameOf(string userId)
        {
            ServerUser user;
            return users.TryGetValue(userId, out user) ? user.Nickname : null;
        }

        static long Balance(ServerUser user, string currencyType)
        {
            long amount;
            return user.Currencies.TryGetValue(currencyType, out amount) ? amount : 0;
        }

        string OpenSession(ServerUser user, SessionType type)
        {
            string sessionId = Guid.NewGuid().ToString("N");
            sessions[sessionId] = new ServerSession { UserId = user.Id, Type = type };
            return sessionId;
        }

        public void GetUserCurrencies(string sessionId, Action<CurrenciesResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<CurrenciesResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                CurrenciesResponse response = Ok<CurrenciesResponse>();
                response.Currencies = new Dictionary<string, long>(user.Currencies);
                return response;
            });
        }
    }
}
