using System;
using System.Collections.Generic;
using GameServer;
using Persistence.Utils;

namespace Persistence
{
    /// <summary>
    /// Static wrappers over the server's account and user-attribute calls. A login keeps the
    /// session and fills the local UserData from what the server has stored; account changes are
    /// copied into the local user once the server accepts them. Every callback is optional and is
    /// invoked with the server status whether or not the call succeeded.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Signs in as this device's user, whom the server creates on the device's first login.
        /// </summary>
        public static void DeviceLogin(string deviceId, UserData userData, List<string> attributeNames, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.DeviceLogin(deviceId, attributeNames,
                delegate(LoginResponse response)
                {
                    OnLogin(userData, response, SessionType.DEVICE, callback);
                });
        }

        /// <summary>
        /// Signs in again through the session this device kept, as the same user and session type;
        /// a session the server no longer knows gives UNAUTHORIZED.
        /// </summary>
        public static void ResumeSession(UserData userData, List<string> attributeNames, Action<ResponseStatus> callback)
        {
            SessionType sessionType = Session.GetSessionType();
            GameServerManager.Instance.ResumeSession(Session.GetSessionId(), attributeNames,
                delegate(LoginResponse response)
                {
                    OnLogin(userData, response, sessionType, callback);
                });
        }

        /// <summary>
        /// Signs in to an email account; a wrong address or password gives
        /// INVALID_USERNAME_OR_PASSWORD and leaves the current session as it was.
        /// </summary>
        public static void EmailLogin(UserData userData, string email, string password, List<string> attributeNames, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.EmailLogin(email, password, attributeNames,
                delegate(LoginResponse response)
                {
                    OnLogin(userData, response, SessionType.EMAIL, callback);
                });
        }

        /// <summary>
        /// Signs in with a Facebook account: as the user it is linked to, or, the first time, by
        /// linking it to the signed-in user.
        /// </summary>
        public static void FacebookLogin(UserData userData, string facebookId, List<string> attributeNames, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.FacebookLogin(Session.GetSessionId(), facebookId, attributeNames,
                delegate(LoginResponse response)
                {
                    OnLogin(userData, response, SessionType.FACEBOOK, callback);
                });
        }

        private static void OnLogin(UserData userData, LoginResponse response, SessionType sessionType, Action<ResponseStatus> callback)
        {
            if (response.ResponseStatus == ResponseStatus.NO_ERROR)
            {
                Session.Start(response.SessionId, sessionType);
                userData.ID = response.UserId;
                userData.Name = response.Nickname;
                userData.Email = response.Email;
                userData.WantsToPlay = response.WantsToPlay;

                Dictionary<string, string> attributes = new Dictionary<string, string>();
                foreach (UserAttribute attribute in response.UserAttributes)
                {
                    attributes[attribute.AttributeName] = attribute.AttributeValue;
                }
                userData.FromAttributes(attributes);
                Currency.GetCurrencies(userData, response.Currencies);
            }

            if (callback != null)
            {
                callback(response.ResponseStatus);
            }
        }

        /// <summary>
        /// Attaches an email account to the signed-in user, whose session then counts as an email
        /// one. An address that already has an account gives ACCOUNT_ALREADY_EXISTS.
        /// </summary>
        public static void CreateEmailAccount(string email, string password, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.CreateEmailAccount(Session.GetSessionId(), email, password,
                delegate(Response response)
                {
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR)
                    {
                        AppManager.Instance.UserData.Email = email;
                        Session.SetSessionType(SessionType.EMAIL);
                    }

                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        public static void ChangePassword(string oldPassword, string newPassword, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.ChangePassword(Session.GetSessionId(), oldPassword, newPassword,
                delegate(Response response)
                {
                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        /// <summary>
        /// Sets a new password with the code the server mailed for a forgotten one; the code works
        /// once.
        /// </summary>
        public static void ResetPasswordWithCode(string code, string newPassword, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.ResetPasswordWithCode(code, newPassword,
                delegate(Response response)
                {
                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        /// <summary>
        /// Renames the user's team; a name another user has gives DUPLICATE_NICKNAME.
        /// </summary>
        public static void SetNickname(string nickname, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.SetNickname(Session.GetSessionId(), nickname,
                delegate(Response response)
                {
                    if (response.ResponseStatus == ResponseStatus.NO_ERROR)
                    {
                        AppManager.Instance.UserData.Name = nickname;
                    }

                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        /// <summary>
        /// Closes the session on the server; this device forgets it whatever the server answers.
        /// </summary>
        public static void Logout(Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.Logout(Session.GetSessionId(),
                delegate(Response response)
                {
                    Session.End();

                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }

        /// <summary>
        /// Saves the named parts of userData (see UserData.ToAttributes) as user attributes.
        /// </summary>
        public static void SetAttributes(UserData userData, List<string> attributeNames, Action<ResponseStatus> callback = null)
        {
            GameServerManager.Instance.SetUserAttributes(Session.GetSessionId(), userData.ToAttributes(attributeNames),
                delegate(Response response)
                {
                    if (callback != null)
                    {
                        callback(response.ResponseStatus);
                    }
                });
        }
    }
}
