/*
 * Fetches the user's currency balances from the game server for the current session and copies
 * them into AppManager.Instance.UserData, retrying automatically when a request fails.
 */
using System;
using GameServer;


namespace GameActions
{
    public class UserActions
    {
        /// <summary>
        /// Number of automatic retries after the first failed fetch; the fourth failure shows the
        /// restart popup.
        /// </summary>
        public const int RETRY_COUNT = 3;
        public static void RefreshCurrencies(Action callback)
        {
            Action doRefresh = null;
            int retryCount = 0;
            doRefresh = () =>
            {
                NetworkPopupsManager.Instance.ShowNetworkProgress();
                GameServerManager.Instance.GetUserCurrencies(Persistence.Utils.Session.GetSessionId(),
                    (obj) =>
                    {
                        NetworkPopupsManager.Instance.HideNetworkProgress();
                        if (obj.ResponseStatus == GameServer.ResponseStatus.NO_ERROR)
                        {
                            // The callback runs only after the fetched balances have been written
                            // into UserData.
                            Persistence.Currency.GetCurrencies(AppManager.Instance.UserData, obj.Currencies);
                            if (callback != null)
                            {
								callback();
							}
						}
						else
                        {
                            ++retryCount;
                            if(retryCount <= RETRY_COUNT)
                            {
                                // Unlike StoreActions.SaveAttributes, the retry runs at once with
                                // no prompt and shows progress again.
                                doRefresh();
                            }
                            else
                            {
                                NetworkPopupsManager.ShowNetworkRestart();
                            }
                        }
                    });
            };
            doRefresh();
        }
    }
}
