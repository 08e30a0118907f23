/*
 * Keeps a client's game records in step with the game server. Each public method sends the current
 * session ID with a request to GameServerManager and handles the reply in a delegate. On a
 * successful reply, UpdateGameData copies the server's ID and timestamps into the caller's
 * GameData. Where the call asked for attributes, ProcessAttributes copies those too, and then the
 * optional callback is told the status. GetUserGames rebuilds a whole GameList from server
 * metadata, then prunes history and expired games through DeleteGame, which removes each game from
 * the app's local list before asking the server to delete it.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine;
using GameServer;
using System.Collections.Generic;
using System.Linq;
using Persistence.Utils;


namespace Persistence
{
    public class Game
    {
        /// <summary>
        /// The named attributes and the metadata XML are serialized before the request. The
        /// callback gets the status whether or not the create succeeded, but gameData only gains
        /// its server ID and timestamps on NO_ERROR.
        /// </summary>
        public static void Create(GameData gameData, List<string> userIds, List<string> attributeNames, Action<ResponseStatus> callback)
        {
            Dictionary<string, string> gameAttributes = gameData.ToAttributes(attributeNames);
            GameServerManager.Instance.CreateGame(Session.GetSessionId(), gameData.ToMetaData().ToXML(), gameData.NextTurnUserID(), userIds, gameAttributes,
                delegate (GameResponse response)
                {
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR)
                    {
                        UpdateGameData(gameData, response.Game);
                    }

                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        public static void CreateLiveGame(GameData gameData, List<string> userIds, List<string> attributeNames, ECurrencyType currencyType, long currencyAmount, long expireTime, Action<ResponseStatus> callback)
        {
            // The server receives the currency type as the enum member's name.
            String currencyTypeAsString = currencyType.ToString();

            Dictionary<string, string> gameAttributes = gameData.ToAttributes(attributeNames);

            GameServerManager.Instance.CreateLiveGame(Session.GetSessionId(), gameData.ToMetaData().ToXML(), gameData.NextTurnUserID(), userIds,
                gameAttributes, currencyTypeAsString, currencyAmount, expireTime, 
                delegate (GameAndAttributesAndCurrencyResponse response)
                {
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR)
                    {
                        UpdateGameData(gameData, response.Game);
                        // A joined contest game comes back as the other entrant left it.
                        ProcessAttributes(gameData, response.GameAttributes);

                        // Refreshes the current user's currency data from the currencies returned
                        // with the game.
                        Currency.GetCurrencies(AppManager.Instance.UserData, response.Currencies);
                    }

                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        /// <summary>
        /// Picks the next-turn user ID sent with a save. Unfinished games and CollegeOT games
        /// always pass the metadata's UserNextTurnID. A finished game passes it only when the
        /// current user's side has done its post-game update and the other side has not. For
        /// example, a visiting user with visiting true and home false gets the ID, while both true
        /// or both false give the literal "-".
        /// </summary>
        public static string GetValidNextTurnID(GameData gameData)
        {
            if (!gameData.Complete || gameData.Matchup == MatchType.CollegeOT)
            {
                return gameData.ToMetaData().UserNextTurnID;
            }

            if (gameData.IsCurrentUserVisitingTeam())
            {
                if (gameData.VisitingTeamUserDataPostGameUpdate && !gameData.HomeTeamUserDataPostGameUpdate)
                {
                    return gameData.ToMetaData().UserNextTurnID;
                }
            }
            else
            {
                if (!gameData.VisitingTeamUserDataPostGameUpdate && gameData.HomeTeamUserDataPostGameUpdate)
                {
                    return gameData.ToMetaData().UserNextTurnID;
                }
            }

            return "-";
        }

        /// <summary>
        /// Metadata, next-turn ID, game ID and completion are all read before the request, so the
        /// server gets the state as it was at call time. expireTimeForKnockoutGameTurn is forwarded
        /// as given, or -1 when the caller omits it.
        /// </summary>
        public static void SaveGameAttributes(GameData gameData, List<string> attributeNames, Action<ResponseStatus> callback, long expireTimeForKnockoutGameTurn = -1)
        {
            Dictionary<string, string> gameAttributes = gameData.ToAttributes(attributeNames);

            string metaString = gameData.ToMetaData().ToXML();
            string userNextTurnId = GetValidNextTurnID(gameData);
            string gameIDString = gameData.ID;
            bool isGameOver = gameData.Complete;

            GameServerManager.Instance.SetGameAttributes(Session.GetSessionId(), gameIDString, metaString, userNextTurnId, isGameOver, gameAttributes,
                delegate (GameResponse response)
                {
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR)
                    {
                        UpdateGameData(gameData, response.Game);
                    }

                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                }, expireTimeForKnockoutGameTurn);
        }

        /// <summary>
        /// Fills the caller's gameData in place and hands that same instance to the callback, so on
        /// an error the callback receives it unchanged.
        /// </summary>
        public static void GetGameAndAttributes(GameData gameData, List<string> attributeNames, Action<GameData, ResponseStatus> callback)
        {
            GameServerManager.Instance.GetGameAndAttributes(Session.GetSessionId(), gameData.ID, attributeNames, 
                delegate (GameAndAttributesResponse response)
                {
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR)
                    {
                        UpdateGameData(gameData, response.Game);

                        ProcessAttributes(gameData, response.GameAttributes);
                    }

                    if (callback != null)
                    {
                        callback(gameData, response.ResponseStatus);
                    }
                });
        }

        /// <summary>
        /// No GameData exists beforehand: a new one is built only on NO_ERROR, so the callback
        /// receives null with any other status and must check for it.
        /// </summary>
        public static void HasLiveGameStarted(List<string> attributeNames, Action<GameData, ResponseStatus> callback)
        {
            GameServerManager.Instance.HasLiveGameStarted(Session.GetSessionId(), attributeNames,
                delegate(GameAndAttributesAndCurrencyResponse response)
                {
                    GameData gameData = null;

                    if (response.ResponseStatus == ResponseStatus.NO_ERROR)
                    {
                        gameData = new GameData();

                        UpdateGameData(gameData, response.Game);

                    	ProcessAttributes(gameData, response.GameAttributes);

                        Currency.GetCurrencies(AppManager.Instance.UserData, response.Currencies);
                    }

                    if (callback != null)
                    {
                        callback(gameData, response.ResponseStatus);
                    }
                });
        }

        public static void LiveGameStatus(GameData gameData, List<string> attributeNames, long expireTimeForTurn, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.LiveGameStatus(Session.GetSessionId(), gameData.ID, attributeNames, expireTimeForTurn,
                delegate(GameAndAttributesResponse response)
                {
                    // A GAME_EXPIRED reply is applied to gameData the same way as a successful
                    // one.
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR || response.ResponseStatus == ResponseStatus.GAME_EXPIRED)
                    {
                         UpdateGameData(gameData, response.Game);
                         ProcessAttributes(gameData, response.GameAttributes);
                    }

                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        /// <summary>
        /// Only attribute values change here; the ID and timestamps stay as they were because no
        /// game record is read.
        /// </summary>
        public static void GetGameAttributes(GameData gameData, List<string> attributeNames, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.GetGameAttributes(Session.GetSessionId(), gameData.ID, attributeNames,
                delegate(GameAttributesResponse response)
                {
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR)
                    {
                        ProcessAttributes(gameData, response.GameAttributes);
                    }

                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        /// <summary>
        /// Sends the list's last refresh time as a Unix timestamp. The reply is either a full game
        /// list (NO_ERROR), NOT_MODIFIED where only unread counts are used, or an error that is
        /// logged.
        /// </summary>
        public static void GetUserGames(GameList gameList, UserData userData, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.GetUserGames(Session.GetSessionId(), (long)DateUtils.ToUnixTimestamp(gameList.lastRefreshDateTime),
                delegate(UserGamesResponse response)
                {
                    // Unread counts are collected for both NO_ERROR and NOT_MODIFIED; if a game ID
                    // appears twice, the later count wins.
                    Dictionary<string, long> unreadMessageCounts = new Dictionary<string, long>();
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR || response.ResponseStatus == ResponseStatus.NOT_MODIFIED)
                    {
                        if (response.UnreadMessageCounts != null)
                        {
                            foreach (UnreadMessageCount unreadCount in response.UnreadMessageCounts)
                            {
                                unreadMessageCounts[unreadCount.Id] = unreadCount.Value;
                            }
                        }
                    }

                    if (response.ResponseStatus == ResponseStatus.NO_ERROR)
                    {
                        // A full reply replaces the list. Every entry is cleared and rebuilt from
                        // each game's metadata XML, plus the server's game ID, nudge time and
                        // timestamps.
                        gameList.Clear();

                        foreach (GameServer.Game inGame in response.Games)
                        {
                            GameMetaData gameData = Serializable<GameMetaData>.FromXML(inGame.MetaData);
                            gameData.ID = inGame.GameId;
                            gameData.OpponentNudgeTime = DateUtils.FromUnixTimestamp(inGame.LastNudgeTime);
                            gameData.CreatedAt = DateUtils.FromUnixTimestamp(inGame.CreatedAt);
                            gameData.UpdatedAt = DateUtils.FromUnixTimestamp(inGame.UpdatedAt);
                            if (unreadMessageCounts.ContainsKey(inGame.GameId))
                            {
                                gameData.UnreadMessageCount = unreadMessageCounts[inGame.GameId];
                            }

                            // Games whose metadata fails IsValid are left out of the rebuilt list.
                            if (gameData.IsValid())
                            {
                                gameList.Add(gameData);
                            }
                        }

                        // The next request's timestamp comes from the server's clock, not the
                        // device's.
                        gameList.lastRefreshDateTime = GameServerManager.Instance.getServerTime();

                        // Pruning runs only after the list is rebuilt, history games first and
                        // then expired ones.
                        UpdateHistoryGames(gameList);
                        UpdateExpiredGames(gameList);
                    }
                    else if (response.ResponseStatus == ResponseStatus.NOT_MODIFIED)
                    {
                        //Full Game Data Did Not Change, But Unread Messages Count Might Have
                        foreach (GameMetaData gameData in gameList.ToList())
                        {
                            // Games absent from the counts are reset to zero, so a count that
                            // dropped off the server also clears locally.
                            if (unreadMessageCounts.ContainsKey(gameData.ID))
                            {
                                gameData.UnreadMessageCount = unreadMessageCounts[gameData.ID];
                            }
                            else
                            {
                                gameData.UnreadMessageCount = 0;
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Error retreiving game list: " + response.ResponseStatus + " - " + response.Description);
                    }

                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        /// <summary>
        /// Sorts history games newest first by UpdatedAt and walks them from the oldest end. A game
        /// is deleted when NeedsDeletion says it must be. It is also deleted when
        /// IsItLegalToDeleteThisHistoryGameNow allows it and it is not among the three newest
        /// (index above 2). Example: five eligible history games keep indices 0 to 2 and delete the
        /// two oldest, at 3 and 4.
        /// </summary>
        static void UpdateHistoryGames(GameList list)
        {
            List<GameMetaData> games = list.ToList();
            List<GameMetaData> historyGamesSorted = games.FindAll(x => x.HistoryGame()).ToList().OrderBy(x => x.UpdatedAt).Reverse().ToList();

            GameMetaData gmd = null;
            for (int i = historyGamesSorted.Count - 1; i >= 0; i--)
            {
                gmd = historyGamesSorted[i];
                if (gmd != null)
                {
                    bool mustDelete = gmd.NeedsDeletion(AppManager.Instance.CurrentDateTime());
                    bool legalToDelete = IsItLegalToDeleteThisHistoryGameNow(gmd);

                    if ((legalToDelete && i > 2) || mustDelete)
                    {
                        if (legalToDelete || mustDelete)
                        {
                            DeleteGame(gmd.ID, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every listed game whose AutoExpireDate is earlier than the app's current time,
        /// walking the list by index from the end.
        /// </summary>
        static void UpdateExpiredGames(GameList list)
        {
            List<GameMetaData> games = list.ToList();

            GameMetaData gmd = null;
            for (int i = games.Count - 1; i >= 0; i--)
            {
                gmd = games[i];

                if (AppManager.Instance.CurrentDateTime() > gmd.AutoExpireDate)
                {
                    DeleteGame(gmd.ID, null);
                }
            }
        }

        public static void Nudge(string gameId, string message, Action<ResponseStatus> callback)
        {
            // Builds a small JSON payload by hand with the game ID inserted as given. For example,
            // gameId abc gives {"type": "nudge", "gameId": "abc"}.
            string data = "{\"type\": \"nudge\", " + string.Format("\"gameId\": \"{0}\"", gameId) + "}";
            GameServerManager.Instance.NudgeGameOpponent(Session.GetSessionId(), gameId, message, data, delegate(Response response)
                {
                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        /// <summary>
        /// The local removal happens first and does not wait for the server, so the game leaves the
        /// list even if the server delete fails. The callback also receives the game ID.
        /// </summary>
        public static void DeleteGame(string gameId, Action<ResponseStatus, string> callback)
        {
            GameList gameList = AppManager.Instance.UserData.GameList;
            if (gameList != null && gameList.Count() > 0 && gameList.Contains(gameId))
            {
                gameList.Delete(gameId);
            }

            GameServerManager.Instance.DeleteGame(Session.GetSessionId(), gameId,
                delegate(Response response)
                {
                    if (callback != null)
                    {
                        callback(response.ResponseStatus, gameId);
                    }
                });
        }

        /// <summary>
        /// Turns the server's name and value list into a dictionary for GameData.FromAttributes;
        /// two attributes with the same name make Dictionary.Add throw.
        /// </summary>
        private static void ProcessAttributes(GameData gameData, List<GameAttribute> gameAttributes)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();

            foreach (GameAttribute attribute in gameAttributes)
            {
                attributes.Add(attribute.AttributeName, attribute.AttributeValue);
            }

            gameData.FromAttributes(attributes);
        }

        /// <summary>
        /// Copies the server-owned fields into gameData; a LiveGameExpireTime of 0 leaves the
        /// existing expiry unchanged.
        /// </summary>
        private static void UpdateGameData(GameData gameData, GameServer.Game game)
        {
            gameData.ID = game.GameId;
            gameData.CreatedAt = DateUtils.FromUnixTimestamp(game.CreatedAt);
            gameData.UpdatedAt = DateUtils.FromUnixTimestamp(game.UpdatedAt);
            if (game.LiveGameExpireTime != 0)
            {
                gameData.LiveGameExpireTime = DateUtils.FromUnixTimestamp(game.LiveGameExpireTime);
            }
        }

        /// <summary>
        /// Simulation-style matchups (the seven listed cases) become eligible once complete and
        /// either side has done its post-game update. Any other matchup must be complete and have
        /// both sides' updates, or one side's update with an UpdatedAt more than three days before
        /// now. For example, a complete game updated five days ago with only the home update is
        /// eligible, but one updated a day ago is not.
        /// </summary>
        private static bool IsItLegalToDeleteThisHistoryGameNow(GameMetaData gmd)
        {
            bool willBeDeleted = false;

            switch(gmd.Matchup)
            {
                case(MatchType.Simulation):
                case(MatchType.PlayoffSimulation):
                case(MatchType.Tutorial):
                case(MatchType.TournamentSimulation):
                case(MatchType.LeagueSimulation):
                case(MatchType.PrimeEventSimulation):
                case(MatchType.ShortSimulation):
                {
                    if (gmd.Complete)
                    {
                        if (gmd.HomeTeamUserDataPostGameUpdate || gmd.VisitingTeamUserDataPostGameUpdate)
                        {
                            willBeDeleted = true;                            
                        }
                    }

                    break;
                }

                default:
                {
                    if (gmd.Complete && (gmd.HomeTeamUserDataPostGameUpdate && gmd.VisitingTeamUserDataPostGameUpdate))
                    {
                        willBeDeleted = true;
                    }
                    else if (gmd.Complete)
                    {
                        if (gmd.HomeTeamUserDataPostGameUpdate || gmd.VisitingTeamUserDataPostGameUpdate)
                        {
                            if (gmd.UpdatedAt < AppManager.Instance.CurrentDateTime().AddDays(-3))
                            {
                                willBeDeleted = true;
                            }
                        }
                    }

                    break;
                }
            }

            return willBeDeleted;
        }
    }
}
