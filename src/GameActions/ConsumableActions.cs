using System;
using System.Collections.Generic;
using GameServer;

namespace GameActions
{
    /// <summary>
    /// Buying and using consumables and draft picks. Purchases follow StoreActions: the balance is
    /// checked locally, the bought items are added to the local user, then the server takes the
    /// price and saves the changed parts in one call; a hard currency spend also credits the
    /// running tiered spending event, or else the stadium.
    /// </summary>
    public class ConsumableActions
    {
        /// <summary>
        /// Adds the pack's consumables. A free pack (a gift) costs nothing; silent leaves out the
        /// progress and not-enough-currency popups.
        /// </summary>
        public static void BuyConsumablePack(ConsumablePack pack, Action<bool> callback, bool free, bool silent)
        {
            int price = free ? 0 : pack.GetPriceForUser();
            Consumable consumable = AppManager.Instance.Configuration.Consumables.FindByCategory(pack.Category);
            Buy(pack.PriceCurrencyType, price, new List<string> { "ConsumablesOwned" }, silent,
                () =>
                {
                    for (int i = 0; i < pack.Quantity; i++)
                    {
                        AppManager.Instance.UserData.ConsumablesOwned.Add(consumable);
                    }
                }, callback);
        }

        /// <summary>
        /// Buys one draft pick at its current price and adds it to the owned picks.
        /// </summary>
        public static void BuyDraftPick(DraftPick draftPick, Action<bool> callback)
        {
            Buy(draftPick.PriceCurrencyType, draftPick.GetPriceForUser(), new List<string> { "DraftPicksOwned" }, false,
                () => AppManager.Instance.UserData.DraftPicksOwned.Add(draftPick), callback);
        }

        /// <summary>
        /// Buys a multi-draft bundle: every pick of its packs, Quantity of each, is added to the
        /// owned picks, and the purchase is remembered in MiscUserData.
        /// </summary>
        public static void BuyMultiDraft(MultiDraft multiDraft, Action<bool> callback)
        {
            Buy(multiDraft.PriceCurrencyType, multiDraft.GetPriceForUser(), new List<string> { "DraftPicksOwned", "MiscUserData" }, false,
                () =>
                {
                    UserData userData = AppManager.Instance.UserData;
                    for (int i = 0; i < multiDraft.DraftPickPacks.Items.Length; ++i)
                    {
                        DraftPick draftPick = AppManager.Instance.Configuration.GetDraftPick(multiDraft.DraftPickPacks.Items[i].DraftPickID);
                        for (int j = 0; draftPick != null && j < multiDraft.DraftPickPacks.Items[i].Quantity; ++j)
                        {
                            userData.DraftPicksOwned.Add(draftPick);
                        }
                    }
                    userData.MiscUserData.MultiDraftPickPackPurchased = true;
                }, callback);
        }

        /// <summary>
        /// Uses one consumable of the category and saves it; the callback runs once saved. Nothing
        /// happens when the user owns none.
        /// </summary>
        public static void UseConsumable(string category, Action callback)
        {
            if (AppManager.Instance.UserData.ConsumablesOwned.Use(category))
            {
                StoreActions.SaveAttributes(null, new List<string> { "ConsumablesOwned" }, callback);
            }
        }

        /// <summary>
        /// Adds a draft pick got without payment (a trade) and saves the owned picks.
        /// </summary>
        public static void AddDraftPickToOwned(DraftPick draftPick)
        {
            AppManager.Instance.UserData.DraftPicksOwned.Add(draftPick);
            StoreActions.SaveAttributes(null, new List<string> { "DraftPicksOwned" }, null);
        }

        private static void Buy(ECurrencyType currencyType, int price, List<string> attributeNames, bool silent, Action addItems, Action<bool> callback)
        {
            UserData userData = AppManager.Instance.UserData;
            if (!userData.IsEnoughCurrency(currencyType, price))
            {
                if (!silent)
                {
                    IAPPopupsManager.ShowNotEnoughCurrencyDialog(currencyType == ECurrencyType.HARD);
                }
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            addItems();
            if (currencyType == ECurrencyType.HARD && price > 0)
            {
                if (userData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(price))
                {
                    attributeNames.Add("UserTieredSpendingData");
                }
                else if (userData.UserMoneyTreeData.UserMoneyTreeStadiumData.UpdateStadiumForHardCurrencySpent(price))
                {
                    attributeNames.Add("UserMoneyTreeData");
                }
            }

            if (!silent)
            {
                NetworkPopupsManager.Instance.ShowNetworkProgress();
            }
            Persistence.Currency.SpendCurrency(userData, currencyType, price, attributeNames,
                (ResponseStatus status) =>
                {
                    if (!silent)
                    {
                        NetworkPopupsManager.Instance.HideNetworkProgress();
                    }
                    if (status != ResponseStatus.NO_ERROR)
                    {
                        NetworkPopupsManager.ShowNetworkRestart();
                    }
                    if (callback != null)
                    {
                        callback(status == ResponseStatus.NO_ERROR);
                    }
                });
        }
    }
}
