// Stand-in for the game server's users and sessions: each user has attributes (XML blobs by
// name) and currency balances; a session id names the user who opened it. Users sign in by
// device (created on first sight) or by an email account attached to them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameServerManager
    {
        sealed class ServerUser
        {
            public string Id;
            public string DeviceId;
            public string Nickname;
            public string Email;
            public string Password;
            public string DeviceToken;
            public string FacebookId;
            public long GamesChangedAt;
            public bool WantsToPlay;
            public long WantsToPlaySince;
            public long? BonusGameScore;
            public long BonusGameScoreAt;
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
        readonly Dictionary<string, string> resetCodes = new Dictionary<string, string>();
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
                return Balances(user);
            });
        }

        static List<UserAttribute> SelectAttributes(ServerUser user, List<string> attributeNames)
        {
            return user.Attributes.Where(a => attributeNames == null || attributeNames.Contains(a.Key))
                .Select(a => new UserAttribute { AttributeName = a.Key, AttributeValue = a.Value }).ToList();
        }

        LoginResponse SignIn(ServerUser user, SessionType type, List<string> attributeNames, string sessionId = null)
        {
            LoginResponse response = Ok<LoginResponse>();
            response.SessionId = sessionId ?? OpenSession(user, type);
            response.UserId = user.Id;
            response.Nickname = user.Nickname;
            response.Email = user.Email;
            response.WantsToPlay = user.WantsToPlay;
            response.UserAttributes = SelectAttributes(user, attributeNames);
            response.Currencies = new Dictionary<string, long>(user.Currencies);
            return response;
        }

        static bool SameText(string a, string b) { return a != null && b != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

        /// <summary>Signs in the user of this device, creating one (with a numbered nickname) the first time.</summary>
        public void DeviceLogin(string deviceId, List<string> attributeNames, Action<LoginResponse> callback)
        {
            Answer(callback, () =>
            {
                if (string.IsNullOrEmpty(deviceId))
                    return Fail<LoginResponse>(ResponseStatus.UNAUTHORIZED, "No device id");
                ServerUser user = users.Values.FirstOrDefault(u => u.DeviceId == deviceId);
                if (user == null)
                {
                    user = new ServerUser { Id = (nextUserId++).ToString(), DeviceId = deviceId };
                    user.Nickname = "Player" + user.Id;
                    users[user.Id] = user;
                }
                return SignIn(user, SessionType.DEVICE, attributeNames);
            });
        }

        /// <summary>Signs in again through a session opened before; UNAUTHORIZED once it has ended.</summary>
        public void ResumeSession(string sessionId, List<string> attributeNames, Action<LoginResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerSession session;
                if (sessionId == null || !sessions.TryGetValue(sessionId, out session))
                    return Fail<LoginResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                return SignIn(users[session.UserId], session.Type, attributeNames, sessionId);
            });
        }

        public void EmailLogin(string email, string password, List<string> attributeNames, Action<LoginResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = users.Values.FirstOrDefault(u => SameText(u.Email, email));
                if (user == null || user.Password != password)
                    return Fail<LoginResponse>(ResponseStatus.INVALID_USERNAME_OR_PASSWORD, "Wrong email or password");
                return SignIn(user, SessionType.EMAIL, attributeNames);
            });
        }

        /// <summary>
        /// Signs in as the user linked to this Facebook account; an account not linked yet is
        /// linked to the session's user first.
        /// </summary>
        public void FacebookLogin(string sessionId, string facebookId, List<string> attributeNames, Action<LoginResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = users.Values.FirstOrDefault(u => facebookId != null && u.FacebookId == facebookId) ?? SessionUser(sessionId);
                if (user == null || string.IsNullOrEmpty(facebookId))
                    return Fail<LoginResponse>(ResponseStatus.UNAUTHORIZED, "No Facebook account or session");
                user.FacebookId = facebookId;
                return SignIn(user, SessionType.FACEBOOK, attributeNames);
            });
        }

        /// <summary>Gives the session's user an email account; the session becomes an email one.</summary>
        public void CreateEmailAccount(string sessionId, string email, string password, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<Response>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                if (string.IsNullOrEmpty(email) || users.Values.Any(u => u != user && SameText(u.Email, email)))
                    return Fail<Response>(ResponseStatus.ACCOUNT_ALREADY_EXISTS, "This email has an account");
                user.Email = email;
                user.Password = password;
                sessions[sessionId].Type = SessionType.EMAIL;
                return Ok<Response>();
            });
        }

        public void ChangePassword(string sessionId, string oldPassword, string newPassword, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null || user.Email == null)
                    return Fail<Response>(ResponseStatus.UNAUTHORIZED, "No email account signed in");
                if (user.Password != oldPassword)
                    return Fail<Response>(ResponseStatus.INVALID_PASSWORD, "Wrong password");
                user.Password = newPassword;
                return Ok<Response>();
            });
        }

        /// <summary>
        /// The one-time code the server mails to the account's address when its password is
        /// forgotten (null for an unknown address); a test's own call stands in for the mail.
        /// </summary>
        public string IssuePasswordResetCode(string email)
        {
            ServerUser user = users.Values.FirstOrDefault(u => SameText(u.Email, email));
            if (user == null)
                return null;
            string code = Guid.NewGuid().ToString("N").Substring(0, 8);
            resetCodes[code] = user.Id;
            return code;
        }

        public void ResetPasswordWithCode(string code, string newPassword, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                string userId;
                if (code == null || !resetCodes.TryGetValue(code, out userId))
                    return Fail<Response>(ResponseStatus.INVALID_PASSWORD, "Unknown reset code");
                resetCodes.Remove(code);
                users[userId].Password = newPassword;
                return Ok<Response>();
            });
        }

        /// <summary>Nicknames are unique regardless of case.</summary>
        public void SetNickname(string sessionId, string nickname, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<Response>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                if (users.Values.Any(u => u != user && SameText(u.Nickname, nickname)))
                    return Fail<Response>(ResponseStatus.DUPLICATE_NICKNAME, "Nickname taken");
                user.Nickname = nickname;
                return Ok<Response>();
            });
        }

        public void Logout(string sessionId, Action<Response> callback)
        {
            Answer(callback, () => sessionId != null && sessions.Remove(sessionId) ? Ok<Response>() : Fail<Response>(ResponseStatus.UNAUTHORIZED, "Unknown session"));
        }

        /// <summary>Stores each attribute (an XML blob) under its name, replacing the old value.</summary>
        public void SetUserAttributes(string sessionId, Dictionary<string, string> attributes, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<Response>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                StoreAttributes(user, attributes);
                return Ok<Response>();
            });
        }

        static void StoreAttributes(ServerUser user, Dictionary<string, string> attributes)
        {
            foreach (KeyValuePair<string, string> attribute in attributes ?? new Dictionary<string, string>())
                user.Attributes[attribute.Key] = attribute.Value;
        }

        static CurrenciesResponse Balances(ServerUser user)
        {
            CurrenciesResponse response = Ok<CurrenciesResponse>();
            response.Currencies = new Dictionary<string, long>(user.Currencies);
            return response;
        }

        /// <summary>Takes amount off the balance and stores the attributes with it; nothing changes when the balance is short.</summary>
        public void SpendCurrency(string sessionId, string currencyType, long amount, Dictionary<string, string> attributes, Action<CurrenciesResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<CurrenciesResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                if (amount < 0 || Balance(user, currencyType) < amount)
                    return Fail<CurrenciesResponse>(ResponseStatus.INSUFFICIENT_FUNDS, "Not enough " + currencyType);
                user.Currencies[currencyType] = Balance(user, currencyType) - amount;
                StoreAttributes(user, attributes);
                return Balances(user);
            });
        }

        /// <summary>Adds amount (a negative one takes off) to the balance, which may not go below zero.</summary>
        public void UpdateUserCurrency(string sessionId, string currencyType, long amount, Action<CurrenciesResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<CurrenciesResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                if (Balance(user, currencyType) + amount < 0)
                    return Fail<CurrenciesResponse>(ResponseStatus.INSUFFICIENT_FUNDS, "Not enough " + currencyType);
                user.Currencies[currencyType] = Balance(user, currencyType) + amount;
                return Balances(user);
            });
        }

        /// <summary>Sets the given balances and stores the attributes in one step.</summary>
        public void SetCurrenciesAndAttributes(string sessionId, Dictionary<string, long> currencies, Dictionary<string, string> attributes, Action<CurrenciesResponse> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<CurrenciesResponse>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                if ((currencies ?? new Dictionary<string, long>()).Values.Any(v => v < 0))
                    return Fail<CurrenciesResponse>(ResponseStatus.INSUFFICIENT_FUNDS, "A balance cannot be negative");
                foreach (KeyValuePair<string, long> currency in currencies ?? new Dictionary<string, long>())
                    user.Currencies[currency.Key] = currency.Value;
                StoreAttributes(user, attributes);
                return Balances(user);
            });
        }

        /// <summary>The token push notifications reach this user's device by; null clears it.</summary>
        public void UpdateDeviceToken(string sessionId, string deviceToken, Action<Response> callback)
        {
            Answer(callback, () =>
            {
                ServerUser user = SessionUser(sessionId);
                if (user == null)
                    return Fail<Response>(ResponseStatus.UNAUTHORIZED, "Unknown session");
                user.DeviceToken = deviceToken;
                return Ok<Response>();
            });
        }

        /// <summary>
        /// The push token the server keeps for this user (null for none); nothing in the game reads
        /// it back, only a test's own call.
        /// </summary>
        public string DeviceTokenOf(string userId)
        {
            ServerUser user;
            return users.TryGetValue(userId, out user) ? user.DeviceToken : null;
        }
    }
}
