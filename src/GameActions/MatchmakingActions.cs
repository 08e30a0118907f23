using System;
using System.Collections.Generic;
using GameServer;
using Zenmetor.Localization;

namespace GameActions
{
    /// <summary>
    /// Starting a game against another real user: a random opponent from the server's queue, or a
    /// user challenged by team name, email or Facebook account. The challenger plays the visiting
    /// team and takes the first turn; once the game is created it is added to the user's game list
    /// and loaded for play.
    /// </summary>
    public class MatchmakingActions
    {
        /// <summary>
        /// Pairs the user with someone waiting for a random game. With no one waiting the user
        /// joins the queue (UserData.WantsToPlay) and is told they will be matched later.
        /// </summary>
        public static void StartRandomGame()
        {
            NetworkPopupsManager.Instance.ShowNetworkProgress();
            Persistence.MatchMaking.FindRandomOpponent(GameData.UserAttributesForGame,
                (UserData opponent, ResponseStatus status) =>
                {
                    NetworkPopupsManager.Instance.HideNetworkProgress();
                    if (status == ResponseStatus.NO_ERROR)
                    {
                        CreateGame(opponent, MatchType.RandomOpponent, null);
                    }
                    else if (status == ResponseStatus.NOT_FOUND)
                    {
                        NetworkPopupsManager.Instance.ShowRandomMatchSearchFailed(ShellManager.Instance.RefreshMainMenu);
                    }
                    else
                    {
                        NetworkPopupsManager.Instance.ShowNetworkRetry(StartRandomGame);
                    }
                });
        }

        public static void ChallengeByNickname(string nickname)
        {
            NetworkPopupsManager.Instance.ShowNetworkProgress();
            Persistence.MatchMaking.FindUserByNickname(nickname, GameData.UserAttributesForGame,
                (UserData opponent, ResponseStatus status) => OnChallengedUserFound(opponent, status, null, () => ChallengeByNickname(nickname)));
        }

        public static void ChallengeByEmail(string email)
        {
            NetworkPopupsManager.Instance.ShowNetworkProgress();
            Persistence.MatchMaking.FindUserByEmail(email, GameData.UserAttributesForGame,
                (UserData opponent, ResponseStatus status) => OnChallengedUserFound(opponent, status, null, () => ChallengeByEmail(email)));
        }

        /// <summary>
        /// Challenges a Facebook friend who plays the game; the game shows them by their Facebook
        /// name.
        /// </summary>
        public static void ChallengeByFacebookId(string facebookId, string facebookName)
        {
            NetworkPopupsManager.Instance.ShowNetworkProgress();
            Persistence.MatchMaking.FindUserByFacebookId(facebookId, GameData.UserAttributesForGame,
                (UserData opponent, ResponseStatus status) => OnChallengedUserFound(opponent, status, facebookName, () => ChallengeByFacebookId(facebookId, facebookName)));
        }

        private static void OnChallengedUserFound(UserData opponent, ResponseStatus status, string facebookName, Action retry)
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            if (status == ResponseStatus.NO_ERROR)
            {
                CreateGame(opponent, MatchType.Friend, facebookName);
            }
            else if (status == ResponseStatus.NOT_FOUND)
            {
                ShellManager.Instance.ShowErrorMessageDialog(Strings.GetString("Could not find opponent"), null);
            }
            else
            {
                NetworkPopupsManager.Instance.ShowNetworkRetry(retry);
            }
        }

        /// <summary>
        /// A new game of the user (visiting, first turn) against opponent (home), created on the
        /// server with all its attributes, then listed and loaded. Network errors offer a retry.
        /// </summary>
        private static void CreateGame(UserData opponent, MatchType matchType, string opponentFacebookName)
        {
            UserData userData = AppManager.Instance.UserData;
            GameData gameData = GameData.NewGame(matchType, TeamData.ForNewGame(userData, false), TeamData.ForNewGame(opponent, true), null);
            gameData.IsFacebookFriend = opponentFacebookName != null;
            gameData.OpponentFacebookName = opponentFacebookName;

            Action create = null;
            create = () =>
            {
                NetworkPopupsManager.Instance.ShowNetworkProgress();
                Persistence.Game.Create(gameData, new List<string> { userData.ID, opponent.ID }, GameData.AllSavableGameAttributes,
                    (ResponseStatus status) =>
                    {
                        NetworkPopupsManager.Instance.HideNetworkProgress();
                        if (status == ResponseStatus.NO_ERROR)
                        {
                            GameMetaData metaData = gameData.ToMetaData();
                            metaData.CreatedAt = gameData.CreatedAt;
                            userData.GameList.Add(metaData);
                            ShellManager.Instance.LoadGameForGameplay(metaData);
                        }
                        else
                        {
                            NetworkPopupsManager.Instance.ShowNetworkRetry(create);
                        }
                    });
            };
            create();
        }
    }
}
