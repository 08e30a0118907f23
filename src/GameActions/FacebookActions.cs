using System;
using System.Collections.Generic;
using GameServer;
using Zenmetor.Localization;

namespace GameActions
{
    /// <summary>
    /// The user's Facebook account: connecting it (a Facebook sign-in through the SDK, then the
    /// server links the account and opens a Facebook session), disconnecting, challenging friends
    /// who play, and showing the user's Facebook name in a game with a friend.
    /// </summary>
    public class FacebookActions
    {
        /// <summary>
        /// The callback gets true once the account is linked; a failed sign-in or link shows an
        /// error.
        /// </summary>
        public static void FacebookConnectAccount(Action<bool> callback)
        {
            ASocial_Wrapper.Instance.Facebook.Login((bool loggedIn) =>
            {
                if (!loggedIn)
                {
                    OnConnected(false, callback);
                    return;
                }
                NetworkPopupsManager.Instance.ShowNetworkProgress();
                Persistence.User.FacebookLogin(AppManager.Instance.UserData, ASocial_Wrapper.Instance.Facebook.UserId, UserData.DefaultUserAttributes,
                    (ResponseStatus status) =>
                    {
                        NetworkPopupsManager.Instance.HideNetworkProgress();
                        OnConnected(status == ResponseStatus.NO_ERROR, callback);
                    });
            });
        }

        private static void OnConnected(bool connected, Action<bool> callback)
        {
            if (connected)
            {
                ShellManager.Instance.RefreshMainMenu();
            }
            else
            {
                ShellManager.Instance.ShowErrorMessageDialog(Strings.GetString("Could not connect to Facebook"), null);
            }
            if (callback != null)
            {
                callback(connected);
            }
        }

        /// <summary>
        /// Signs out of Facebook and of the Facebook session, then restarts the app, which signs
        /// in by device again.
        /// </summary>
        public static void FacebookLogoutAccount()
        {
            ASocial_Wrapper.Instance.Facebook.Logout();
            NetworkPopupsManager.Instance.ShowNetworkProgress();
            Persistence.User.Logout((ResponseStatus status) =>
            {
                AppManager.Instance.Reboot();
            });
        }

        /// <summary>
        /// Shows the user's Facebook friends who play, to challenge one.
        /// </summary>
        public static void StartGameWithFriend()
        {
            NetworkPopupsManager.Instance.ShowNetworkProgress();
            ASocial_Wrapper.Instance.Facebook.GetInstalledFriends((List<ASocial_Wrapper.FacebookFriend> friends) =>
            {
                NetworkPopupsManager.Instance.HideNetworkProgress();
                List<FacebookFriendData> friendsData = new List<FacebookFriendData>();
                foreach (ASocial_Wrapper.FacebookFriend friend in friends)
                {
                    friendsData.Add(new FacebookFriendData { id = friend.Id, name = friend.Name, pictureUrl = friend.PictureUrl });
                }
                ShellManager.Instance.ShowFacebookFriendSelectDialog(friendsData);
            });
        }

        /// <summary>
        /// Puts the user's Facebook name into a game with a Facebook friend and saves it.
        /// </summary>
        public static void UpdateGameWithMyFacebookName(GameData gameData)
        {
            gameData.UserFacebookName = ASocial_Wrapper.Instance.Facebook.UserName;
            Persistence.Game.SaveGameAttributes(gameData, new List<string> { "UserFacebookName" }, null);
        }
    }
}
