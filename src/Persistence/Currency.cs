using System;
using System.Collections.Generic;
using GameServer;
using Persistence.Utils;

namespace Persistence
{
    /// <summary>
    /// Static wrappers over the server's currency calls. The server keeps the balances: after each
    /// successful call the local UserData takes the balances it answers with, and on failure the
    /// local balances are left as they were.
    /// </summary>
    public class Currency
    {
        /// <summary>
        /// Copies the server's balances (keyed by currency name, "HARD" and "SOFT") into userData;
        /// a currency the server did not send keeps its local balance.
        /// </summary>
        public static void GetCurrencies(UserData userData, Dictionary<string, long> currencies)
        {
            if (currencies == null)
            {
                return;
            }
            long amount;
            if (currencies.TryGetValue(ECurrencyType.HARD.ToString(), out amount))
            {
                userData.HardCurrency = (int)amount;
            }
            if (currencies.TryGetValue(ECurrencyType.SOFT.ToString(), out amount))
            {
                userData.SoftCurrency = (int)amount;
            }
        }

        /// <summary>
        /// Pays amount and saves the named parts of userData in the same call, so a purchase and
        /// what it bought are stored together. A short balance gives INSUFFICIENT_FUNDS and saves
        /// nothing.
        /// </summary>
        public static void SpendCurrency(UserData userData, ECurrencyType currencyType, long amount, List<string> attributeNames, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.SpendCurrency(Session.GetSessionId(), currencyType.ToString(), amount, userData.ToAttributes(attributeNames ?? new List<string>()),
                delegate(CurrenciesResponse response)
                {
                    OnBalances(userData, response, callback);
                });
        }

        /// <summary>
        /// Adds amount to the balance on the server (a reward); the local balance follows the
        /// server's answer.
        /// </summary>
        public static void UpdateUserCurrency(UserData userData, ECurrencyType currencyType, long amount, Action<ResponseStatus> callback)
        {
            GameServerManager.Instance.UpdateUserCurrency(Session.GetSessionId(), currencyType.ToString(), amount,
                delegate(CurrenciesResponse response)
                {
                    OnBalances(userData, response, callback);
                });
        }

        /// <summary>
        /// Stores new balances (totals, not amounts to add) together with the named parts of
        /// userData.
        /// </summary>
        public static void SetCurrenciesAndAttributes(UserData userData, Dictionary<ECurrencyType, long> currencies, List<string> attributeNames, Action<ResponseStatus> callback)
        {
            Dictionary<string, long> balances = new Dictionary<string, long>();
            foreach (KeyValuePair<ECurrencyType, long> currency in currencies)
            {
                balances[currency.Key.ToString()] = currency.Value;
            }

            GameServerManager.Instance.SetCurrenciesAndAttributes(Session.GetSessionId(), balances, userData.ToAttributes(attributeNames ?? new List<string>()),
                delegate(CurrenciesResponse response)
                {
                    OnBalances(userData, response, callback);
                });
        }

        private static void OnBalances(UserData userData, CurrenciesResponse response, Action<ResponseStatus> callback)
        {
            if (response.ResponseStatus == ResponseStatus.NO_ERROR)
            {
                GetCurrencies(userData, response.Currencies);
            }

            if (callback != null)
            {
                callback(response.ResponseStatus);
            }
        }
    }
}
