// Stand-in for the game's server, reached through GameServerManager.Instance. It keeps users,
// sessions, user attributes, currencies, games, leaderboards and store receipts in memory and
// answers each request through its callback on a later frame, as a network reply would arrive,
// counting ActiveRequests meanwhile. Every answer is computed from what was stored.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameServer
{
    public partial class GameServerManager
    {
        static GameServerManager instance;

        readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
        readonly Dictionary<string, ServerGame> games = new Dictionary<string, ServerGame>();
        readonly Dictionary<string, Dictionary<string, long>> leaderboards = new Dictionary<string, Dictionary<string, long>>();
        readonly HashSet<string> paidReceipts = new HashSet<string>();
        readonly HashSet<string> consumedReceipts = new HashSet<string>();
        ResponsePump pump;
        int nextGameId = 1;

        public static GameServerManager Instance
        {
            get { return instance ?? (instance = new GameServerManager()); }
        }

        /// <summary>Forgets everything the server stored (a fresh server).</summary>
        public static void Reset() { instance = null; }

        /// <summary>Requests sent whose answer has not been delivered yet.</summary>
        public int ActiveRequests { get { return pending.Count; } }

        /// <summary>The server's clock offset from this machine's, for a test's own call to move it.</summary>
        public TimeSpan ClockOffset { get; set; }

        /// <summary>While above zero, each request fails as if the network were down, and counts down.</summary>
        public int FailNextRequests { get; set; }

        public DateTime getServerTime() { return DateTime.UtcNow + ClockOffset; }

        long Now() { return (long)(getServerTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }

        /// <summary>Marks a store receipt as paid; only a test's own call does this.</summary>
        public void MarkReceiptPaid(string store, string receipt) { paidReceipts.Add(store + ":" + receipt); }

        sealed class ServerGame
        {
            public Game Game;
            public List<string> UserIds;
            public string UserNextTurnId;
            public bool IsGameOver;
            public string StartedBy;
            public bool Live;
            public bool SeenByOpponent;
            public readonly Dictionary<string, string> Attributes = new Dictionary<string, string>();
        }

        /// <summary>Delivers the answers on the engine's frames, as replies reach the main thread.</summary>
        sealed class ResponsePump : MonoBehaviour
        {
            void Update() { Instance.Deliver(); }
        }

        void Answer<T>(Action<T> callback, Func<T> compute) where T : Response, new()
        {
            if (pump == null)
            {
                GameObject go = new GameObject("GameServerResponses");
                UnityEngine.Object.DontDestroyOnLoad(go);
                pump = go.AddComponent<ResponsePump>();
            }
            T response;
            if (FailNextRequests > 0)
            {
                FailNextRequests--;
                response = new T { ResponseStatus = ResponseStatus.NETWORK_ERROR, Description = "No connection" };
            }
            else
            {
                response = compute();
            }
            pending.Add(new KeyValuePair<int, Action>(Time.frameCount, () => { if (callback != null) callback(response); }));
        }

        void Deliver()
        {
            foreach (KeyValuePair<int, Action> reply in pending.ToArray())
                if (reply.Key < Time.frameCount)
                {
                    pending.Remove(reply);
                    reply.Value();
                }
        }

        static T Fail<T>(ResponseStatus status, string description) where T : Response, new()
        {
            return new T { ResponseStatus = status, Description = description };
        }

        static T Ok<T>() where T : Response, new()
        {
            return new T { ResponseStatus = ResponseStatus.NO_ERROR };
        }

        ServerGame StoreGame(string userId, string metaData, string userNextTurnId, List<string> userIds, Dictionary<string, string> attributes, bool live)
        {
            long now = Now();
            ServerGame stored = new ServerGame
            {
                Game = new Game { GameId = (nextGameId++).ToString(), MetaData = metaData, CreatedAt = now, UpdatedAt = now },
                UserIds = new List<string>(userIds ?? new List<string>()),
                UserNextTurnId = userNextTurnId,
                StartedBy = userId,
                Live = live
            };
            if (!stored.UserIds.Contains(userId))
                stored.UserIds.Add(userId);
            foreach (KeyValuePair<string, string> attribute in attributes ?? new Dictionary<string, string>())
                stored.Attributes[attribute.Key] = attribute.Value;
            games[stored.Game.GameId] = stored;
            return stored;
        }

        static string Contest(string metaData)
        {
            return (string)System.Xml.Linq.XElement.Parse(metaData).Attribute("CompetitionID");
        }

        static Game Copy(Game game)
        {
            return new Game { GameId = game.GameId, MetaData = game.MetaData, CreatedAt = game.CreatedAt, UpdatedAt = game.UpdatedAt, LastNudgeTime = game.LastNudgeTime, LiveGameExpireTime = game.LiveGameExpireTime };
        }

        static List<GameAttribute> Select(ServerGame game, List<string> attributeNames)
        {
            return game.Attributes.Where(a => attributeNames == null || attributeNames.Contains(a.Key))
                .Select(a => new GameAttribute { AttributeName = a.Key, AttributeValue = a.Value }).ToList();
        }

        /// <summary>The stored game the session's user takes part in, or the status that refuses it.</summary>
        ResponseStatus FindGame(string sessionId, string gameId, out string userId, out ServerGame game)
        {
            game = null;
            userId = UserOf(sessionId);
            if (userId == null)
                return ResponseStatus.UNAUTHORIZED;
            if (gameId == null || !games.TryGetValue(gameId, out game))
                return ResponseStatus.NOT_FOUND;
            return game.UserIds.Contains(userId) ? ResponseStatus.NO_ERROR : ResponseStatus.UNAUTHORIZED;
        }

        public void CreateGame(string sessionId, string metaData, string userNextTurnId, List<string> userIds, Dictionary<string, string> gameAttributes, Action<GameResponse> callback)
        {
            Answer(callback, () =>
            {
                string userId = UserOf(sessionId);
                if (userId == null)
                    return Fail<GameResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                GameResponse response = Ok<GameResponse>();
                response.Game = Copy(StoreGame(userId, metaData, userNextTurnId, userIds, gameAttributes, false).Game);
                return response;
            });
        }

        /// <summary>
        /// Enters a live contest for currencyAmount of the entrant's currency; refused when the balance
        /// is short. The entrant joins the longest-waiting game of another entrant of the same contest
        /// (the metadata's CompetitionID) that has no second player yet; with none waiting, the
        /// entrant's own game is stored to wait. Either way the answer carries the game.
        /// </summary>
        public void CreateLiveGame(string sessionId, string metaData, string userNextTurnId, List<string> userIds, Dictionary<string, string> gameAttributes,
            string currencyType, long currencyAmount, long expireTime, Action<GameAndAttributesAndCurrencyResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<GameAndAttributesAndCurrencyResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                if (Balance(user, currencyType) < currencyAmount)
                    return Fail<GameAndAttributesAndCurrencyResponse>(ResponseStatus.INSUFFICIENT_FUNDS, "Not enough " + currencyType);
                user.Currencies[currencyType] = Balance(user, currencyType) - currencyAmount;
                ServerGame stored = games.Values.Where(g => g.Live && !g.IsGameOver && g.UserIds.Count == 1 && !g.UserIds.Contains(user.Id)
                    && Contest(g.Game.MetaData) == Contest(metaData)).OrderBy(g => g.Game.CreatedAt).FirstOrDefault();
                if (stored != null)
                    stored.UserIds.Add(user.Id);
                else
                {
                    stored = StoreGame(user.Id, metaData, userNextTurnId, userIds, gameAttributes, true);
                    stored.Game.LiveGameExpireTime = expireTime > 0 ? expireTime : 0;
                }
                GameAndAttributesAndCurrencyResponse response = Ok<GameAndAttributesAndCurrencyResponse>();
                response.Game = Copy(stored.Game);
                response.GameAttributes = Select(stored, null);
                response.Currencies = new Dictionary<string, long>(user.Currencies);
                return response;
            });
        }

        /// <summary>
        /// Saves a turn: only the user holding the turn may save while the game is on; while the
        /// computer (a holder who is not one of the game's players) holds it, any player of the
        /// game may. Once the turn's expiry has passed it is the other way round: the holder who
        /// let it run out is refused and the other player may save (to close the game).
        /// </summary>
        public void SetGameAttributes(string sessionId, string gameId, string metaData, string userNextTurnId, bool isGameOver, Dictionary<string, string> gameAttributes,
            Action<GameResponse> callback, long expireTimeForKnockoutGameTurn = -1)
        {
            Answer(callback, () =>
            {
                string userId;
                ServerGame stored;
                ResponseStatus status = FindGame(sessionId, gameId, out userId, out stored);
                if (status != ResponseStatus.NO_ERROR)
                    return Fail<GameResponse>(status, "Cannot save game " + gameId);
                bool holdsTurn = stored.IsGameOver || string.IsNullOrEmpty(stored.UserNextTurnId) || stored.UserNextTurnId == "-" || stored.UserNextTurnId == userId
                    || !stored.UserIds.Contains(stored.UserNextTurnId);
                bool expired = !stored.IsGameOver && stored.Game.LiveGameExpireTime > 0 && Now() > stored.Game.LiveGameExpireTime;
                if (expired && holdsTurn)
                    return Fail<GameResponse>(ResponseStatus.GAME_EXPIRED, "The turn has expired");
                if (!expired && !holdsTurn)
                    return Fail<GameResponse>(ResponseStatus.NOT_YOUR_TURN, "It is not this user's turn");
                if (stored.Live && stored.UserIds.Count > 1 && !stored.SeenByOpponent)
                    stored.StartedBy = userId;
                stored.Game.MetaData = metaData;
                stored.UserNextTurnId = userNextTurnId;
                stored.IsGameOver = isGameOver;
                stored.Game.UpdatedAt = Now();
                if (expireTimeForKnockoutGameTurn > 0)
                    stored.Game.LiveGameExpireTime = expireTimeForKnockoutGameTurn;
                foreach (KeyValuePair<string, string> attribute in gameAttributes ?? new Dictionary<string, string>())
                    stored.Attributes[attribute.Key] = attribute.Value;
                GameResponse response = Ok<GameResponse>();
                response.Game = Copy(stored.Game);
                return response;
            });
        }

        public void GetGameAndAttributes(string sessionId, string gameId, List<string> attributeNames, Action<GameAndAttributesResponse> callback)
        {
            Answer(callback, () =>
            {
                string userId;
                ServerGame stored;
                ResponseStatus status = FindGame(sessionId, gameId, out userId, out stored);
                if (status != ResponseStatus.NO_ERROR)
                    return Fail<GameAndAttributesResponse>(status, "Cannot read game " + gameId);
                GameAndAttributesResponse response = Ok<GameAndAttributesResponse>();
                response.Game = Copy(stored.Game);
                response.GameAttributes = Select(stored, attributeNames);
                return response;
            });
        }

        public void GetGameAttributes(string sessionId, string gameId, List<string> attributeNames, Action<GameAttributesResponse> callback)
        {
            GetGameAndAttributes(sessionId, gameId, attributeNames, (GameAndAttributesResponse answer) => callback(new GameAttributesResponse
                { ResponseStatus = answer.ResponseStatus, Description = answer.Description, GameAttributes = answer.GameAttributes }));
        }

        /// <summary>
        /// The newest live game that another user started with this one (made it with them, or
        /// saved the first turn after joining their contest game) and that this user has not been
        /// handed yet; NOT_FOUND when there is none.
        /// </summary>
        public void HasLiveGameStarted(string sessionId, List<string> attributeNames, Action<GameAndAttributesAndCurrencyResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<GameAndAttributesAndCurrencyResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                ServerGame started = games.Values.Where(g => g.Live && !g.SeenByOpponent && g.StartedBy != user.Id && g.UserIds.Contains(user.Id))
                    .OrderByDescending(g => g.Game.CreatedAt).FirstOrDefault();
                if (started == null)
                    return Fail<GameAndAttributesAndCurrencyResponse>(ResponseStatus.NOT_FOUND, "No live game has started");
                started.SeenByOpponent = true;
                GameAndAttributesAndCurrencyResponse response = Ok<GameAndAttributesAndCurrencyResponse>();
                response.Game = Copy(started.Game);
                response.GameAttributes = Select(started, attributeNames);
                response.Currencies = new Dictionary<string, long>(user.Currencies);
                return response;
            });
        }

        /// <summary>
        /// Polls a live game: NO_ERROR once it is this user's turn or the game is over, NOT_YOUR_TURN
        /// while the opponent still plays, GAME_EXPIRED once the opponent has held the turn longer
        /// than expireTimeForTurn seconds (the turn then counts as expired from that moment on).
        /// Each carries the game and its attributes.
        /// </summary>
        public void LiveGameStatus(string sessionId, string gameId, List<string> attributeNames, long expireTimeForTurn, Action<GameAndAttributesResponse> callback)
        {
            Answer(callback, () =>
            {
                string userId;
                ServerGame stored;
                ResponseStatus status = FindGame(sessionId, gameId, out userId, out stored);
                if (status != ResponseStatus.NO_ERROR)
                    return Fail<GameAndAttributesResponse>(status, "Cannot read game " + gameId);
                GameAndAttributesResponse response = Ok<GameAndAttributesResponse>();
                bool opponentsTurn = !stored.IsGameOver && stored.UserNextTurnId != userId;
                if (opponentsTurn && expireTimeForTurn > 0 && Now() - stored.Game.UpdatedAt > expireTimeForTurn)
                {
                    response.ResponseStatus = ResponseStatus.GAME_EXPIRED;
                    if (stored.Game.LiveGameExpireTime == 0 || stored.Game.LiveGameExpireTime > stored.Game.UpdatedAt + expireTimeForTurn)
                        stored.Game.LiveGameExpireTime = stored.Game.UpdatedAt + expireTimeForTurn;
                }
                else if (opponentsTurn)
                    response.ResponseStatus = ResponseStatus.NOT_YOUR_TURN;
                response.Game = Copy(stored.Game);
                response.GameAttributes = Select(stored, attributeNames);
                return response;
            });
        }

        /// <summary>
        /// The user's games; NOT_MODIFIED when none changed since lastRefresh (unix seconds), with
        /// the unread counts either way.
        /// </summary>
        public void GetUserGames(string sessionId, long lastRefresh, Action<UserGamesResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<UserGamesResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                List<ServerGame> mine = games.Values.Where(g => g.UserIds.Contains(user.Id)).ToList();
                UserGamesResponse response = Ok<UserGamesResponse>();
                response.UnreadMessageCounts = new List<UnreadMessageCount>();
                if (lastRefresh > 0 && mine.All(g => g.Game.UpdatedAt < lastRefresh) && user.GamesChangedAt < lastRefresh)
                {
                    response.ResponseStatus = ResponseStatus.NOT_MODIFIED;
                    return response;
                }
                response.Games = mine.Select(g => Copy(g.Game)).ToList();
                return response;
            });
        }

        /// <summary>Records a nudge on the game for its other players.</summary>
        public void NudgeGameOpponent(string sessionId, string gameId, string message, string data, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                string userId;
                ServerGame stored;
                ResponseStatus status = FindGame(sessionId, gameId, out userId, out stored);
                if (status != ResponseStatus.NO_ERROR)
                    return Fail<Response>(status, "Cannot nudge in game " + gameId);
                stored.Game.LastNudgeTime = Now();
                return Ok<Response>();
            });
        }

        /// <summary>Removes the game from this user's list; the game goes once no player keeps it.</summary>
        public void DeleteGame(string sessionId, string gameId, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                string userId;
                ServerGame stored;
                ResponseStatus status = FindGame(sessionId, gameId, out userId, out stored);
                if (status != ResponseStatus.NO_ERROR)
                    return Fail<Response>(status, "Cannot delete game " + gameId);
                stored.UserIds.Remove(userId);
                SessionUser(sessionId).GamesChangedAt = Now();
                if (stored.UserIds.Count == 0)
                    games.Remove(gameId);
                return Ok<Response>();
            });
        }

        /// <summary>Valid only for a receipt the store has paid and that was not consumed.</summary>
        public void IAPValidate(string sessionId, string store, string receipt, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                if (UserOf(sessionId) == null)
                    return Fail<Response>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                string key = store + ":" + receipt;
                return paidReceipts.Contains(key) && !consumedReceipts.Contains(key) ? Ok<Response>() : Fail<Response>(ResponseStatus.NOT_FOUND, "No paid purchase for this receipt");
            });
        }

        public void IAPConsume(string sessionId, string store, string receipt, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                if (UserOf(sessionId) == null)
                    return Fail<Response>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                string key = store + ":" + receipt;
                if (!paidReceipts.Contains(key) || !consumedReceipts.Add(key))
                    return Fail<Response>(ResponseStatus.NOT_FOUND, "No unconsumed purchase for this receipt");
                return Ok<Response>();
            });
        }

        /// <summary>Boards run by period: a day for DAILY, a week for WEEKLY, one period for ALL_TIME.</summary>
        string BoardKey(string tag, string scope, bool previous, string group)
        {
            long days = Now() / 86400;
            long period = scope == "DAILY" ? days : scope == "WEEKLY" ? days / 7 : 0;
            if (previous && period > 0)
                period--;
            return tag + "|" + scope + "|" + period + "|" + group;
        }

        /// <summary>Adds the user's values to each named board of their group, in the current period of every scope.</summary>
        public void UpdateLeaderboardData(string sessionId, Dictionary<string, long> values, string subGroup, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<Response>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                foreach (KeyValuePair<string, long> value in values)
                    foreach (string scope in new[] { "ALL_TIME", "DAILY", "WEEKLY" })
                    {
                        Dictionary<string, long> board = Board(BoardKey(value.Key, scope, false, subGroup));
                        board[user.Id] = board.GetValueOrDefault(user.Id) + value.Value;
                    }
                return Ok<Response>();
            });
        }

        public void GetLeaderboardData(string sessionId, string tag, Enum scope, Enum recency, string group, Action<LeaderboardDataResponse> callback)
        {
            Answer(callback, () => Ranking(sessionId, BoardKey(tag, scope.ToString(), recency.ToString() == "PREVIOUS", group)));
        }

        public void UpdateSimpleLeaderboardData(string sessionId, string leaderboardName, long value, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<Response>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                Board(leaderboardName)[user.Id] = value;
                return Ok<Response>();
            });
        }

        public void GetSimpleLeaderboardData(string sessionId, string leaderboardName, Action<LeaderboardDataResponse> callback)
        {
            Answer(callback, () => Ranking(sessionId, leaderboardName));
        }

        Dictionary<string, long> Board(string key)
        {
            Dictionary<string, long> board;
            if (!leaderboards.TryGetValue(key, out board))
                leaderboards[key] = board = new Dictionary<string, long>();
            return board;
        }

        const int TopCount = 10;
        const int AroundMeSpan = 2;

        /// <summary>Top ten by points (ties by user id), the user's own entry, and two either side of it.</summary>
        LeaderboardDataResponse Ranking(string sessionId, string key)
        {
            ServerUser user = SessionUser(sessionId);
            if (user == null)
                return Fail<LeaderboardDataResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
            List<LeaderboardEntry> ranked = Board(key).OrderByDescending(e => e.Value).ThenBy(e => e.Key, StringComparer.Ordinal)
                .Select((e, i) => new LeaderboardEntry { Position = i + 1, UserId = e.Key, Nickname = NicknameOf(e.Key), Points = e.Value }).ToList();
            LeaderboardDataResponse response = Ok<LeaderboardDataResponse>();
            response.LeaderboardName = key;
            response.TotalEntries = ranked.Count;
            response.Top = ranked.Take(TopCount).ToList();
            response.Me = ranked.FirstOrDefault(e => e.UserId == user.Id);
            response.AroundMe = response.Me == null ? new List<LeaderboardEntry>()
                : ranked.Skip(Math.Max(0, response.Me.Position - 1 - AroundMeSpan)).Take(2 * AroundMeSpan + 1).ToList();
            return response;
        }
    }
}
