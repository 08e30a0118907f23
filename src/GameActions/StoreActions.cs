/*
 * Runs the store purchases for the active user. Each Purchase and Buy method checks a balance of
 * currency or consumables and writes any granted item into AppManager.Instance.UserData. It then
 * persists the changed parts of UserData by attribute name. Currency purchases go through
 * Persistence.Currency.SpendCurrency behind a network progress popup and report the result through
 * a callback. A hard-currency spend also credits either the active tiered-spending event or the
 * money tree stadium, and adds that attribute to the save list. Purchases paid only in consumables
 * save through SaveAttributes, which offers up to RETRY_COUNT retries before the restart popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Persistence;

namespace GameActions
{
    /// <summary>
    /// Holds no state of its own: every member is static, and all data read or changed lives in
    /// AppManager.Instance.UserData and AppManager.Instance.Configuration.
    /// </summary>
    public class StoreActions
    {
        /// <summary>
        /// Number of retry prompts SaveAttributes and SaveCurrenciesAndAttributes offer after
        /// failed saves; with 3, the first three failures offer a retry and the fourth shows the
        /// restart popup.
        /// </summary>
        public const int RETRY_COUNT = 3;
        /// <summary>
        /// Buys the next franchise roster slot for hard currency. The cost array is indexed by the
        /// number of slots already unlocked, so its length is the number of slots that can be
        /// bought. Once UnlockedSlots reaches that length, the callback gets false with no dialog
        /// and no request.
        /// </summary>
        public static void PurchaseFranchiseSlot(Action<bool> callback)
        {
            FranchiseRosterData franchiseData = AppManager.Instance.UserData.FranchiseRosterData;
            FranchisePlayers franchiseConf = AppManager.Instance.Configuration.FranchisePlayers;
            if (franchiseData.UnlockedSlots < franchiseConf.HardCurrencyCost.Length)
            {
                // Example: with costs {0, 50, 100} and UnlockedSlots 1, the charge is 50 and buys
                // the second paid entry.
                int cost = franchiseConf.HardCurrencyCost[franchiseData.UnlockedSlots];
                // A short hard-currency balance shows the purchase dialog and returns without
                // invoking the callback.
                if (AppManager.Instance.UserData.IsEnoughCurrency(ECurrencyType.HARD, cost))
                {
                    // Names the UserData parts that SpendCurrency persists together with the
                    // currency change; each later step that changes another part appends that
                    // part's name.
                    List<string> attributeNames = new List<string>() { "FranchiseRosterData" };
                    // Raised before the request so the saved FranchiseRosterData already holds the
                    // new slot; the success handler depends on this when it reads the price back.
                    franchiseData.UnlockedSlots += 1;

                    // A zero-cost slot skips the spending-event credit entirely.
                    if (cost > 0)
                    {
                        // The active tiered-spending event takes precedence: the money tree
                        // stadium is only credited when no event was updated, so at most one of
                        // the two attribute names is added.
                        bool updatedEvent = AppManager.Instance.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(cost);
                        if (updatedEvent)
                        {
                            attributeNames.Add("UserTieredSpendingData");
                        }
                        else if (AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData.UpdateStadiumForHardCurrencySpent(cost))
                        {
                            attributeNames.Add("UserMoneyTreeData");
                        }
                    }

					// The progress popup stays up until the response handler hides it, on both
					// success and failure.
					NetworkPopupsManager.Instance.ShowNetworkProgress();
                    Persistence.Currency.SpendCurrency(AppManager.Instance.UserData,
                        ECurrencyType.HARD,
                        cost,
                        attributeNames,
                        (status) =>
                        {
                            if (status == GameServer.ResponseStatus.NO_ERROR)
                            {
							    // UnlockedSlots was already raised, so subtracting one recovers
							    // the price just paid: with UnlockedSlots now 2 this reads
							    // HardCurrencyCost[1], and the item ID becomes FP_SLOT_2.
							    int amount = franchiseConf.HardCurrencyCost[franchiseData.UnlockedSlots - 1];
							    string itemGAId = "FP_SLOT_" + franchiseData.UnlockedSlots;
							    string cat = "FP_Slot";
							    GameAnalytics.ReportCurrencySpentOnAnItem(ECurrencyType.HARD, amount, itemGAId, cat);

                                if (callback != null)
                                {
                                    callback(true);
                                }
                            }
                            else
                            {
                                // Any status other than NO_ERROR shows the restart popup and
                                // reports false; no retry is offered here, unlike SaveAttributes.
                                NetworkPopupsManager.ShowNetworkRestart();
                                if (callback != null)
                                {
                                    callback(false);
                                }
                            }
                            NetworkPopupsManager.Instance.HideNetworkProgress();
                        });
                }
                else
                {
                    IAPPopupsManager.ShowNotEnoughCurrencyDialog(true);
                }
            }
            else
            {
                // Every slot in the cost array is already unlocked.
                if (callback != null)
                {
                    callback(false);
                }
            }
        }

        /// <summary>
        /// Buys or extends a franchise player for player.PriceHC hard currency. If the player is
        /// already on the roster, player.Games is added to its GamesLeft, so this method never
        /// creates a second entry for the same ID. A short balance shows the purchase dialog only,
        /// and the callback is not invoked.
        /// </summary>
        public static void PurchaseFranchisePlayerForCurrency(FranchisePlayer player, Action<bool> callback)
        {
            if (AppManager.Instance.UserData.IsEnoughCurrency(ECurrencyType.HARD, player.PriceHC))
            {
                // Progress is shown before the roster is changed, and it is hidden only in the
                // SpendCurrency response handler.
                NetworkPopupsManager.Instance.ShowNetworkProgress();
                // GetByID returns null for a player not yet owned; that case creates a fresh
                // roster entry that starts with player.Games games.
                FranchiseRosterPlayer existing = AppManager.Instance.UserData.FranchiseRosterData.GetByID(player.ID);
                if (existing == null)
                {
                    AppManager.Instance.UserData.FranchiseRosterData.Players.Add(new FranchiseRosterPlayer(player.ID, player.Games));
                }
                else
                {
                    existing.GamesLeft += player.Games;
                }

                List<string> attributeNames = new List<string>() { "FranchiseRosterData" };

                // Same event-or-money-tree credit as the slot purchase, skipped when the price is
                // zero.
                if(player.PriceHC > 0)
                {
                    bool updatedEvent = AppManager.Instance.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(player.PriceHC);
                    if (updatedEvent)
                    {
                        attributeNames.Add("UserTieredSpendingData");
                    }
                    else if(AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData.UpdateStadiumForHardCurrencySpent(player.PriceHC))
                    {
                        attributeNames.Add("UserMoneyTreeData");
                    }
                }

                // The roster change made above is saved together with the currency deduction in
                // this single request.
                Persistence.Currency.SpendCurrency(AppManager.Instance.UserData,
                    ECurrencyType.HARD,
                    player.PriceHC,
                    attributeNames,
                    (status) =>
                    {
                        if (status == GameServer.ResponseStatus.NO_ERROR)
                        {
                            // Two reports go out on success: the spend, using the player's ID as
                            // the item ID, and a separate acquired-or-extended event.
                            GameAnalytics.ReportCurrencySpentOnAnItem(ECurrencyType.HARD, player.PriceHC, player.ID, "Franchise Player");
                            GameAnalytics.ReportFranchisePlayerAcquiredOrExtended(player.ID);
                            if (callback != null)
                            {
                                callback(true);
                            }
                        }
                        else
                        {
                            // A failed response shows the restart popup and reports false; no
                            // retry is offered.
                            NetworkPopupsManager.ShowNetworkRestart();
                            if (callback != null)
                            {
                                callback(false);
                            }
                        }
                        NetworkPopupsManager.Instance.HideNetworkProgress();
                    });
            }
            else
            {
                IAPPopupsManager.ShowNotEnoughCurrencyDialog(true);
            }
        }

        /// <summary>
        /// Buys or extends a franchise player with Franchise Player Coin consumables, not currency,
        /// so there is no SpendCurrency call and no spending-event credit. Persistence goes through
        /// SaveAttributes and its retry flow.
        /// </summary>
        public static void PurchaseFranchisePlayerForCoins(FranchisePlayer player, Action<bool> callback)
        {
            ConsumablesOwned consumables = AppManager.Instance.UserData.ConsumablesOwned;

            int requiredCoins = player.PriceCoins;
            // The required count is compared with the owned count first, so the loop never asks
            // for more coins than are held; a price of zero skips the loop and grants the player
            // at no cost.
            if (requiredCoins <= consumables.HowManyOwned("Franchise Player Coin"))
            {
                // Use is called once per coin, so a price of 3 makes three calls.
                for (int i = 0; i < requiredCoins; i++)
                {
                    consumables.Use("Franchise Player Coin");
                }
                FranchiseRosterPlayer existing = AppManager.Instance.UserData.FranchiseRosterData.GetByID(player.ID);
                if (existing == null)
                {
                    AppManager.Instance.UserData.FranchiseRosterData.Players.Add(new FranchiseRosterPlayer(player.ID, player.Games));
                }
                else
                {
                    existing.GamesLeft += player.Games;
                }
                List<string> attributeNames = new List<string>() { "FranchiseRosterData", "ConsumablesOwned" };
                // The flag is set only on the first franchise player obtained this way, and
                // MiscUserData is added to the save list only when the flag actually changed.
                if (!AppManager.Instance.UserData.MiscUserData.HasGottenFranchisePlayer)
                {
                    AppManager.Instance.UserData.MiscUserData.HasGottenFranchisePlayer = true;
                    attributeNames.Add("MiscUserData");
                }
                // A non-null lambda is always passed, even when callback is null, so
                // SaveAttributes shows progress and runs its retry flow. The caller's callback
                // runs only after a successful save and never on the failure path.
                SaveAttributes(null, attributeNames,
                    () =>
                    {
                        if (callback != null)
                        {
                            callback(true);
                        }
                    });
            }
            else
            {
                // The coin dialog is shown only when ShellManager.Instance exists; false is
                // reported either way.
                if (ShellManager.Instance != null)
                {
                    ShellManager.Instance.ShowNotEnoughFranchiseCoinsDialog();
                }
                if (callback != null)
                {
                    callback(false);
                }
            }
        }

        /// <summary>
        /// Spends Energy Bar consumables on in-game stamina, one bar per player in list order.
        /// strPlayerIDs therefore needs at least cost entries, and it must be non-empty even when
        /// cost is 0 because both callback paths report strPlayerIDs[0].
        /// </summary>
        public static void PurchasePlayerStaminaForEnergyBar(int cost, List<string> strPlayerIDs, Action<string, bool> callback)
        {
            ConsumablesOwned consumables = AppManager.Instance.UserData.ConsumablesOwned;
            if (cost <= consumables.HowManyOwned("Energy Bar"))
            {
                for (int i = 0; i < cost; i++)
                {
                    // Each pass uses one bar and restores both game and half stamina for the
                    // player at index i.
                    consumables.Use("Energy Bar");
                    // Both stamina values are read before either setter runs, so the half value is
                    // not affected by the game update.
                    int currentStaminaGame = AppManager.Instance.ActiveGame.UserTeam().TeamStatusFatigueInGame.StatusOfPlayers.Get(strPlayerIDs[i], EPlayerStatus.StaminaRemaining);
                    int currentStaminaHalf = AppManager.Instance.ActiveGame.UserTeam().TeamStatusFatigueInGame.StatusOfPlayers.Get(strPlayerIDs[i], EPlayerStatus.StaminaRemainingThisHalf);
                    // Adds 50 with a floor of 25: a reading of 10 becomes 60, and a reading of -30
                    // becomes 25.
                    AppManager.Instance.ActiveGame.UserTeam().TeamStatusFatigueInGame.SetFatigueForPlayerForGame(strPlayerIDs[i], Mathf.Max(currentStaminaGame + 50, 25));
                    AppManager.Instance.ActiveGame.UserTeam().TeamStatusFatigueInGame.SetFatigueForPlayerForHalf(strPlayerIDs[i], Mathf.Max(currentStaminaHalf + 50, 25));
                }
                // RosterData carries the stamina changes, and ConsumablesOwned carries the used
                // bars.
                List<string> attributeNames = new List<string>() { "RosterData", "ConsumablesOwned" };
                SaveAttributes(null, attributeNames, 
                    () =>
                    {
                        if (callback != null)
                        {
                            callback(strPlayerIDs[0], true);
                        }
                    });
            }
            else
            {
                if (callback != null)
                {
                    callback(strPlayerIDs[0], false);
                }
            }
        }

        /// <summary>
        /// Checks that at least cost Audibles are owned but uses only one, then saves
        /// ConsumablesOwned. The callback receives play back together with the outcome.
        /// </summary>
        public static void PurchasePlayForAudible(int cost, EOffensivePlayType play, Action<EOffensivePlayType, bool> callback)
        {
            ConsumablesOwned consumables = AppManager.Instance.UserData.ConsumablesOwned;
            if (cost <= consumables.HowManyOwned("Audible"))
            {
                consumables.Use("Audible");
                List<string> attributeNames = new List<string>() { "ConsumablesOwned" };
                SaveAttributes(null, attributeNames,
                    () =>
                    {
                        if (callback != null)
                        {
                            callback(play, true);
                        }
                    });
            }
            else
            {
                if (callback != null)
                {
                    callback(play, false);
                }
            }
        }

        /// <summary>
        /// Buys pack.Quantity units of the consumable configured for the pack's category, at the
        /// pack's per-user price in the currency the pack names. Soft-currency purchases skip the
        /// spending-event credit. The callback runs only on success; a failed response shows just
        /// the restart popup.
        /// </summary>
        public static void PurchaseConsumable(ConsumablePack pack, Action<bool> callback)
        {
            ECurrencyType curType = pack.PriceCurrencyType;
            int price = pack.GetPriceForUser();

            bool isHardCurrency = false;
            if (curType == ECurrencyType.HARD)
            {
                isHardCurrency = true;
            }

            if (AppManager.Instance.UserData.IsEnoughCurrency(curType, price))
            {
                // The consumable is looked up once by category and added Quantity times; a
                // Quantity of 0 adds nothing, but SpendCurrency still charges the price.
                Consumable consumable = AppManager.Instance.Configuration.Consumables.FindByCategory(pack.Category);

                for(int i = 0; i < pack.Quantity; i++)
                { 
                    AppManager.Instance.UserData.ConsumablesOwned.Add(consumable);
                }

                List<string> attributeNames = new List<string>() { "ConsumablesOwned" };
                if (isHardCurrency)
                {
                    bool updatedEvent = AppManager.Instance.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(price);
                    if (updatedEvent)
                    {
                        attributeNames.Add("UserTieredSpendingData");
                    }
                    else if (AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData.UpdateStadiumForHardCurrencySpent(price))
                    {
                        attributeNames.Add("UserMoneyTreeData");
                    }
                }
                // Progress is shown only after the balance check passes, so the short-balance path
                // never needs to hide it.
                NetworkPopupsManager.Instance.ShowNetworkProgress();
                Persistence.Currency.SpendCurrency(AppManager.Instance.UserData,
                    curType,
                    price,
                    attributeNames,
                    (status) =>
                    {
                        if (status == GameServer.ResponseStatus.NO_ERROR)
                        {
                            if (callback != null)
                            {
                                callback(true);
                            }
                        }
                        else
                        {
                            NetworkPopupsManager.ShowNetworkRestart();
                        }
                        NetworkPopupsManager.Instance.HideNetworkProgress();
                    });
            }
            else
            {
                // The flag tells the dialog whether the missing currency was hard or soft.
                IAPPopupsManager.ShowNotEnoughCurrencyDialog(curType == ECurrencyType.HARD);
            }
        }

        /// <summary>
        /// Raises one upgrade category by a single level. Levels are capped by the UpgradeCosts max
        /// level, and the charge comes from the next level's cost row: at level 2 with max 5, the
        /// level-3 row is charged. A category already at max, or one with no Upgrade config entry,
        /// does nothing and never calls back.
        /// </summary>
        public static void PurchaseUpgrade(EUpgradeCategory category, ECurrencyType currencyType, Action callback)
        {
            UpgradesOwned owned = AppManager.Instance.UserData.UpgradesOwned;
            int currentLevel = owned.GetUpgradeLevel(category);
            int maxLevel = AppManager.Instance.Configuration.UpgradeCosts.GetMaxLevel();
            if (currentLevel < maxLevel)
            {
                int nextLevel = owned.GetUpgradeLevel(category) + 1;
                Upgrade upgrade = AppManager.Instance.Configuration.Upgrades.GetByCategory(category);
                UpgradeCost cost = AppManager.Instance.Configuration.UpgradeCosts.GetByLevel(nextLevel);
                if (upgrade != null)
                {
                    int currencyAmount = 0;
                    // Hard currency uses the per-user price method; soft currency uses the flat
                    // SoftCurrencyPrice.
                    if (currencyType == ECurrencyType.HARD)
                    {
                        currencyAmount = cost.GetHardCurrencyPriceForUser();
                    }
                    else
                    {
                        currencyAmount = cost.SoftCurrencyPrice;
                    }

                    if (AppManager.Instance.UserData.IsEnoughCurrency(currencyType, currencyAmount))
                    {
                        NetworkPopupsManager.Instance.ShowNetworkProgress();
                        // The new level is set before the request so the saved UpgradesOwned holds
                        // it.
                        owned.SetUpgradeLevel(category, nextLevel);
                        List<string> attributeNames = new List<string>() { "UpgradesOwned" };
                        if (currencyType == ECurrencyType.HARD)
                        {
                            bool updatedEvent = AppManager.Instance.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(currencyAmount);
                            if (updatedEvent)
                            {
                                attributeNames.Add("UserTieredSpendingData");
                            }
                            else if (AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData.UpdateStadiumForHardCurrencySpent(currencyAmount))
                            {
                                attributeNames.Add("UserMoneyTreeData");
                            }
                        }
                        Persistence.Currency.SpendCurrency(AppManager.Instance.UserData,
                            currencyType,
                            currencyAmount,
                            attributeNames, 
                            (status) =>
                            {
                                // Unlike the other purchase handlers, this one hides progress
                                // first, before the analytics report or the restart popup.
                                NetworkPopupsManager.Instance.HideNetworkProgress();
                                if (status == GameServer.ResponseStatus.NO_ERROR)
                                {                              
                                    // The item ID is the category's name joined to the new level,
                                    // so buying level 3 produces the category name followed by _3.
                                    GameAnalytics.ReportCurrencySpentOnAnItem(currencyType, currencyAmount, category + "_" + nextLevel, "Upgrade");                                    
                                    if (callback != null)
                                    {
                                        callback();
                                    }
                                }
                                else
                                {
                                    // A failed response shows the restart popup and does not
                                    // invoke the callback, since callback takes no success flag.
                                    NetworkPopupsManager.ShowNetworkRestart();
                                }
                            });
                    }
                    else
                    {
                        IAPPopupsManager.ShowNotEnoughCurrencyDialog(currencyType == ECurrencyType.HARD);
                    }
                }
            }
        }

        /// <summary>
        /// Buys a uniform at the price configured for its type. The uniform's ID is appended to
        /// UniformsOwned.Items before the request, so the save carries it. The callback runs only
        /// on success; a short balance shows the purchase dialog only.
        /// </summary>
        public static void BuyUniform(Uniform uniform, Action<bool> callback)
        {
            // The cost is looked up by uniform type, so every uniform of one type shares the same
            // price and currency.
            UniformCost cost = AppManager.Instance.Configuration.UniformCosts.GetByType(uniform.Type);
            ECurrencyType curType = cost.PriceCurrencyType;
            int price = cost.GetPriceForUser();

            bool isHardCurrency = false;
            if (curType == ECurrencyType.HARD)
            {
                isHardCurrency = true;
            }

            if (AppManager.Instance.UserData.IsEnoughCurrency(curType, price))
            {
                AppManager.Instance.UserData.UniformsOwned.Items.Add(uniform.ID);
                List<string> attributeNames = new List<string>() { "UniformsOwned" };
                if (isHardCurrency)
                {
                    bool updatedEvent = AppManager.Instance.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(price);
                    if (updatedEvent)
                    {
                        attributeNames.Add("UserTieredSpendingData");
                    }
                    else if (AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData.UpdateStadiumForHardCurrencySpent(price))
                    {
                        attributeNames.Add("UserMoneyTreeData");
                    }
                }
                NetworkPopupsManager.Instance.ShowNetworkProgress();
                Persistence.Currency.SpendCurrency(AppManager.Instance.UserData,
                    curType,
                    price,
                    attributeNames,
                    (status) =>
                    {
                        if (status == GameServer.ResponseStatus.NO_ERROR)
                        {
                            if (callback != null)
                            {
                                callback(true);
                            }
                        }
                        else
                        {
                            NetworkPopupsManager.ShowNetworkRestart();
                        }
                        NetworkPopupsManager.Instance.HideNetworkProgress();
                    });
            }
            else
            {
                IAPPopupsManager.ShowNotEnoughCurrencyDialog(curType == ECurrencyType.HARD);
            }
        }

        /// <summary>
        /// Makes a uniform active and saves it under the ActiveUniformID attribute, with no
        /// ownership or price check. The caller's callback goes straight to SaveAttributes, so a
        /// null callback means a single save with no progress popup and no retry.
        /// </summary>
        public static void SetActiveUniform(Uniform uniform, Action callback)
        {
            AppManager.Instance.UserData.ActiveUniform = uniform;
            List<string> attributeNames = new List<string>() { "ActiveUniformID" };
            SaveAttributes(null, attributeNames, callback);
        }

        /// <summary>
        /// Charges boost.Price in boost.CurrencyType; this method itself records nothing about the
        /// boost in UserData. Progress is shown before the balance check, which is why the
        /// short-balance branch hides it again.
        /// </summary>
        public static void BuyPrimeBoost(PrimeBoost boost, Action<bool> callback)
        {
            NetworkPopupsManager.Instance.ShowNetworkProgress();
            int price = boost.Price;
            ECurrencyType curType = boost.CurrencyType;
            bool isHardCurrency = false;
            if (curType == ECurrencyType.HARD)
            {
                isHardCurrency = true;
            }

            if (AppManager.Instance.UserData.IsEnoughCurrency(curType, price))
            {
                // Starts empty, so a soft-currency boost saves nothing beyond the currency change.
                List<string> attributeNames = new List<string>();
                if (isHardCurrency)
                {
                    if (AppManager.Instance.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(price))
                    {
                        attributeNames.Add("UserTieredSpendingData");
                    }
                    else if (AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData.UpdateStadiumForHardCurrencySpent(price))
                    {
                        attributeNames.Add("UserMoneyTreeData");
                    }
                }
                Persistence.Currency.SpendCurrency(AppManager.Instance.UserData,
                    curType,
                    price,
                    attributeNames,
                    (status) =>
                    {
                        if (status == GameServer.ResponseStatus.NO_ERROR)
                        {
                            if (callback != null)
                            {
                                callback(true);
                            }
                        }
                        else
                        {
                            NetworkPopupsManager.ShowNetworkRestart();
                        }
                        NetworkPopupsManager.Instance.HideNetworkProgress();
                    });
            }
            else
            {
                // Unlike PurchaseConsumable and BuyUniform, this short-balance path also hides
                // progress and reports false.
                IAPPopupsManager.ShowNotEnoughCurrencyDialog(curType == ECurrencyType.HARD);
                NetworkPopupsManager.Instance.HideNetworkProgress();
                if (callback != null)
                {
                    callback(false);
                }
            }
        }

        /// <summary>
        /// Charges a caller-supplied cost for a tournament game restart, following the same flow as
        /// BuyPrimeBoost. Progress is shown up front, hard currency earns the event credit, a short
        /// balance reports false, and a failed response shows the restart popup without calling
        /// back.
        /// </summary>
        public static void BuyTournamentGameRestart(int cost, ECurrencyType currencyType, Action<bool> callback)
        {
            NetworkPopupsManager.Instance.ShowNetworkProgress();

            bool isHardCurrency = false;
            if (currencyType == ECurrencyType.HARD)
            {
                isHardCurrency = true;
            }

            if (AppManager.Instance.UserData.IsEnoughCurrency(currencyType, cost))
            {
                List<string> attributeNames = new List<string>();
                if (isHardCurrency)
                {
                    if (AppManager.Instance.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(cost))
                    {
                        attributeNames.Add("UserTieredSpendingData");
                    }
                    else if (AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData.UpdateStadiumForHardCurrencySpent(cost))
                    {
                        attributeNames.Add("UserMoneyTreeData");
                    }
                }
                Persistence.Currency.SpendCurrency(AppManager.Instance.UserData,
                    currencyType,
                    cost,
                    attributeNames,
                    (status) =>
                    {
                        if (status == GameServer.ResponseStatus.NO_ERROR)
                        {
                            if (callback != null)
                            {
                                callback(true);
                            }
                        }
                        else
                        {
                            NetworkPopupsManager.ShowNetworkRestart();
                        }
                        NetworkPopupsManager.Instance.HideNetworkProgress();
                    });
            }
            else
            {
                IAPPopupsManager.ShowNotEnoughCurrencyDialog(currencyType == ECurrencyType.HARD);
                NetworkPopupsManager.Instance.HideNetworkProgress();
                if (callback != null)
                {
                    callback(false);
                }
            }
        }

        /// <summary>
        /// Buys a pack of players and draft picks. A positive hard price wins: priceSC 500 with
        /// priceHC 20 spends only 20 hard currency, while priceHC 0 spends 500 soft. Players and
        /// picks are applied to UserData before SpendCurrency so that the four roster attributes
        /// saved with it carry them.
        /// </summary>
        public static void PurchasePlayerPack(List<PlayerData> playersToAdd, List<DraftPick> draftPicksToAdd, List<DraftPick> draftPicksToRemove, int priceSC, int priceHC, Action<bool> callback)
        {
            NetworkPopupsManager.Instance.ShowNetworkProgress();

            int spendxAmount = priceSC;
            ECurrencyType spendxType = ECurrencyType.SOFT;
            List<string> attributeNames = new List<string>();
            if (priceHC > 0)
            {
                spendxType = ECurrencyType.HARD;
                spendxAmount = priceHC;
            }

            // Only the chosen currency is checked; the other price plays no part once priceHC
            // decides the type.
            if (AppManager.Instance.UserData.IsEnoughCurrency(spendxType, spendxAmount))
            {
                if (spendxType == ECurrencyType.HARD)
                {
                    if (AppManager.Instance.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(spendxAmount))
                    {
                        attributeNames.Add("UserTieredSpendingData");
                    }
                    else if (AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData.UpdateStadiumForHardCurrencySpent(spendxAmount))
                    {
                        attributeNames.Add("UserMoneyTreeData");
                    }
                }

                // Applied only after the balance check passes, so a short balance leaves the
                // roster untouched.
                UpdatePlayersAndDraftPicks(playersToAdd, draftPicksToAdd, draftPicksToRemove);

                // These four names are appended after any spending-event name, whatever the
                // currency type.
                attributeNames.Add("RosterData");
                attributeNames.Add("InactivePlayers");
                attributeNames.Add("FranchiseRosterData");
                attributeNames.Add("DraftPicksOwned");

                Persistence.Currency.SpendCurrency(AppManager.Instance.UserData,
                    spendxType,
                    spendxAmount,
                    attributeNames,
                    (status) =>
                    {
                        if (status == GameServer.ResponseStatus.NO_ERROR)
                        {
                            if (callback != null)
                            {
                                callback(true);
                            }
                        }
                        else
                        {
                            // A failed response shows the restart popup and reports false.
                            NetworkPopupsManager.ShowNetworkRestart();
                            if (callback != null)
                            {
                                callback(false);
                            }
                        }
                        NetworkPopupsManager.Instance.HideNetworkProgress();
                    });
            }
            else
            {
                // Progress is hidden before the dialog, and no callback is invoked on this path.
                NetworkPopupsManager.Instance.HideNetworkProgress();
                IAPPopupsManager.ShowNotEnoughCurrencyDialog(spendxType == ECurrencyType.HARD);
            }
        }

        /// <summary>
        /// Applies pack contents to UserData. Any of the three lists may be null, and null entries
        /// are skipped. Each new player's ID goes into InactivePlayers and is then handed to
        /// AddNewlyAcquiredPlayerToTeam, whose chosen roster position is discarded. Picks are added
        /// before removals, so a pick present in both lists is added and then popped by its ID.
        /// </summary>
        private static void UpdatePlayersAndDraftPicks(List<PlayerData> playersToAdd, List<DraftPick> draftPicksToAdd, List<DraftPick> draftPicksToRemove)
        {
            if (playersToAdd != null)
            {
                for (int i = 0; i < playersToAdd.Count; ++i)
                {
                    PlayerData playerData = playersToAdd[i];
                    if (playerData != null)
                    {
                        AppManager.Instance.UserData.InactivePlayers.PlayerIds.Add(playerData.ID);
                        ERosterPositionType rosterPosition;
                        AppManager.Instance.UserData.AddNewlyAcquiredPlayerToTeam(playerData.ID, out rosterPosition);
                    }
                }
            }

            if (draftPicksToAdd != null)
            {
                for (int i = 0; i < draftPicksToAdd.Count; ++i)
                {
                    DraftPick draftPick = draftPicksToAdd[i];
                    if(draftPick != null)
                    {
                        AppManager.Instance.UserData.DraftPicksOwned.Add(draftPick);
                    }
                }
            }

            if (draftPicksToRemove != null)
            {
                for (int i = 0; i < draftPicksToRemove.Count; ++i)
                {
                    DraftPick draftPick = draftPicksToRemove[i];
                    if(draftPick != null)
                    {
                        AppManager.Instance.UserData.DraftPicksOwned.Pop(draftPick.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Persists named UserData attributes, and the currencies as well when a map is given. The
        /// callback controls all of the UI. With a non-null callback the save shows progress, calls
        /// back only on NO_ERROR, and on failure offers a retry popup that reruns the same save.
        /// With a null callback the request is sent once, and its result is ignored.
        /// </summary>
        public static void SaveAttributes(Dictionary<ECurrencyType, long> currencies, List<string> attributes, Action callback)
        {
            // Declared as null first so the lambda can refer to itself when it is handed to the
            // retry popup.
            Action doSave = null;
            // Captured by doSave, so the count survives across retries: failures one to three show
            // the retry popup, and the fourth shows the restart popup.
            int retryCount = 0;
            doSave = () =>
            {
                if (callback != null)
                {
                    NetworkPopupsManager.Instance.ShowNetworkProgress();
                }

                // A currency map switches to the combined currency-and-attributes call; without
                // one, only the attributes are sent.
                if (currencies != null)
                {
                    Persistence.Currency.SetCurrenciesAndAttributes(AppManager.Instance.UserData,
                        currencies,
                        attributes,
                        (status) =>
                        {
                            if (callback != null)
                            {
                                NetworkPopupsManager.Instance.HideNetworkProgress();
                                if (status == GameServer.ResponseStatus.NO_ERROR)
                                {
                                    callback();
                                }
                                else
                                {
                                    ++retryCount;
                                    if (retryCount <= RETRY_COUNT)
                                    {
                                        // The popup receives doSave, so a retry repeats the whole
                                        // request, including showing the progress popup again.
                                        NetworkPopupsManager.Instance.ShowNetworkRetry(doSave);
                                    }
                                    else
                                    {
                                        NetworkPopupsManager.ShowNetworkRestart();
                                    }
                                }
                            }
                        });
                }
                else
                {

                    // The same attribute list and the same retry counter are used in this branch
                    // as in the currency branch.
                    User.SetAttributes(AppManager.Instance.UserData,
                        attributes,
                        (status) =>
                        {
                            if (callback != null)
                            {
                                NetworkPopupsManager.Instance.HideNetworkProgress();
                                if (status == GameServer.ResponseStatus.NO_ERROR)
                                {
                                    callback();
                                }
                                else
                                {
                                    ++retryCount;
                                    if (retryCount <= RETRY_COUNT)
                                    {
                                        NetworkPopupsManager.Instance.ShowNetworkRetry(doSave);
                                    }
                                    else
                                    {
                                        NetworkPopupsManager.ShowNetworkRestart();
                                    }
                                }
                            }
                        });
                }
            };

            // The first attempt runs immediately; any later attempts start only from the retry
            // popup.
            doSave();
        }

        /// <summary>
        /// Uses the same retry flow as the currency branch of SaveAttributes. A null map falls back
        /// to SaveAttributes, which then saves only the attributes.
        /// </summary>
        public static void SaveCurrenciesAndAttributes(Dictionary<ECurrencyType, long> currencies, List<string> attributes, Action callback)
        {
            if (currencies == null)
            {
                SaveAttributes(null, attributes, callback);
                return;
            }

            int retryCount = 0;
            Action doSave = null;
            doSave = () =>
            {
                if (callback != null)
                {
                    NetworkPopupsManager.Instance.ShowNetworkProgress();
                }

                Persistence.Currency.SetCurrenciesAndAttributes(AppManager.Instance.UserData,
                    currencies,
                    attributes,
                    (status) =>
                    {
                        if (callback != null)
                        {
                            NetworkPopupsManager.Instance.HideNetworkProgress();
                            if (status == GameServer.ResponseStatus.NO_ERROR)
                            {
                                callback();
                            }
                            else
                            {
                                ++retryCount;
                                if (retryCount <= RETRY_COUNT)
                                {
                                    NetworkPopupsManager.Instance.ShowNetworkRetry(doSave);
                                }
                                else
                                {
                                    NetworkPopupsManager.ShowNetworkRestart();
                                }
                            }
                        }
                    });
            };

            doSave();
        }
    }
}
