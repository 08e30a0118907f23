using System;
using System.Collections.Generic;
using GameServer;
using Persistence.Utils;

namespace Persistence
{
    /// <summary>
    /// Static wrappers over the server's matchmaking: competition (bonus game) opponents picked by
    /// score, the random-opponent queue and the lookup of a user to challenge. Opponents come back
    /// as UserData filled from their user attributes.
    /// </summary>
    public class MatchMaking
    {
        /// <summary>
        /// Sets the score the server pairs this user by for bonus games.
        /// </summary>
        public static void UpdateBonusGameScore(long score, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.UpdateBonusGameScore(Session.GetSessionId(), score,
                delegate(Response response)
                {
                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        /// <summary>
        /// Up to count other users whose bonus-game score lies within [minScore, maxScore], with the
        /// named attributes. An empty list when there is none; null when the call failed.
        /// </summary>
        public static void GetBonusGameOpponents(long minScore, long maxScore, List<string> attributeNames, int count, Action<List<UserData>> callback)
        {
            GameServerManager.Instance.GetBonusGameOpponents(Session.GetSessionId(), minScore, maxScore, attributeNames, count,
                delegate(UsersResponse response)
                {
                    List<UserData> opponents = null;
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR || response.ResponseStatus == ResponseStatus.NOT_FOUND)
                    {
                        opponents = ToUserData(response);
                    }

                    if (callback != null)
                    {
                        callback(opponents);
                    }
                });
        }

        /// <summary>
        /// An opponent who was waiting for a random game. With no one waiting the server puts the
        /// user in the queue instead: the status is NOT_FOUND, the opponent null and the local
        /// user's WantsToPlay set.
        /// </summary>
        public static void FindRandomOpponent(List<string> attributeNames, Action<UserData, ResponseStatus> callback)
        {
            GameServerManager.Instance.FindRandomOpponent(Session.GetSessionId(), attributeNames,
                delegate(UsersResponse response)
                {
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR || response.ResponseStatus == ResponseStatus.NOT_FOUND)
                    {
                        AppManager.Instance.UserData.WantsToPlay = response.ResponseStatus == ResponseStatus.NOT_FOUND;
                    }
                    OnFound(response, callback);
                });
        }

        /// <summary>
        /// Takes the user out of the random-opponent queue.
        /// </summary>
        public static void UnsetUserAsWantsToPlay(Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.UnsetUserAsWantsToPlay(Session.GetSessionId(),
                delegate(Response response)
                {
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR)
                    {
                        AppManager.Instance.UserData.WantsToPlay = false;
                    }

                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        /// <summary>
        /// The user with that team name (any case); NOT_FOUND and null when there is none.
        /// </summary>
        public static void FindUserByNickname(string nickname, List<string> attributeNames, Action<UserData, ResponseStatus> callback)
        {
            GameServerManager.Instance.FindUserByNickname(Session.GetSessionId(), nickname, attributeNames,
                delegate(UsersResponse response)
                {
                    OnFound(response, callback);
                });
        }

        /// <summary>
        /// The user whose email account has that address; NOT_FOUND and null when there is none.
        /// </summary>
        public static void FindUserByEmail(string email, List<string> attributeNames, Action<UserData, ResponseStatus> callback)
        {
            GameServerManager.Instance.FindUserByEmail(Session.GetSessionId(), email, attributeNames,
                delegate(UsersResponse response)
                {
                    OnFound(response, callback);
                });
        }

        /// <summary>
        /// The user linked to that Facebook account; NOT_FOUND and null when there is none.
        /// </summary>
        public static void FindUserByFacebookId(string facebookId, List<string> attributeNames, Action<UserData, ResponseStatus> callback)
        {
            GameServerManager.Instance.FindUserByFacebookId(Session.GetSessionId(), facebookId, attributeNames,
                delegate(UsersResponse response)
                {
                    OnFound(response, callback);
                });
        }

        private static void OnFound(UsersResponse response, Action<UserData, ResponseStatus> callback)
        {
            UserData found = null;
            if (response.ResponseStatus == ResponseStatus.NO_ERROR)
            {
                found = ToUserData(response)[0];
            }

            if (callback != null)
            {
                callback(found, response.ResponseStatus);
            }
        }

        private static List<UserData> ToUserData(UsersResponse response)
        {
            List<UserData> users = new List<UserData>();
            foreach (UserProfile profile in response.Users ?? new List<UserProfile>())
            {
                UserData user = new UserData();
                user.ID = profile.UserId;
                user.Name = profile.Nickname;
                Dictionary<string, string> attributes = new Dictionary<string, string>();
                foreach (UserAttribute attribute in profile.UserAttributes)
                {
                    attributes[attribute.AttributeName] = attribute.AttributeValue;
                }
                user.FromAttributes(attributes);
                users.Add(user);
            }
            return users;
        }
    }
}
