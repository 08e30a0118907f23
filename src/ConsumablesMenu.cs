/*
 * Builds the shop's consumables list inside a UIVTable. Refresh empties the table and scrolls it
 * to the top, adds a fan-rewards row when a tiered spending event is visible, then adds a header
 * and rows for three fixed menu sections. Each row groups up to three configured packs for one
 * consumable, sorted by quantity before the row component gets them. Runs of rows whose packs are
 * on sale during an active consumable item sale are wrapped in top and bottom sale bracket rows. A
 * click stores the pack in _productToBuy and starts the purchase, and the success callback reads
 * that stored pack.
 */
using System;
using Zenmetor.Localization;
using UnityEngine;

public class ConsumablesMenu : ShellMenu
{
    /// <summary>
    /// Sets the size of the pack array built for each consumable, the bound of the sort in
    /// AddConsumableItem and the slot count passed to ConsumableItem.Set. A consumable with more
    /// matching packs shows only the first three found, in configuration order.
    /// </summary>
    public const int MAX_PACKS_PER_CATEGORY = 3;

    public GameObject consumablePrefab;

    public UIVTable table;

    /// <summary>
    /// Holds the pack chosen in OnConsumableItemClick so OnBuyConsumable can name it in the dialog
    /// and in analytics once the asynchronous purchase reports back.
    /// </summary>
    private ConsumablePack _productToBuy;

    public GameObject draftPicksHeaderPrefab;

    public GameObject saleTopBracketPrefab;

    public GameObject saleBottomBracketPrefab;

    public override void Init()
    {
    }

    #region Base Functions

    public override void OnEnter()
    {
        base.OnEnter();

        Refresh();
    }

    public override void OnExit()
    {
    }

    /// <summary>
    /// Rebuilds the list from scratch, so calling it again after a purchase replaces every row
    /// rather than appending. Rows appear in the order they are added: the optional fan-rewards row
    /// first, then the three sections in this fixed order.
    /// </summary>
    public override void Refresh()
    {
        table.Clear();
        table.SetScrollY(0);

        UserData userData = AppManager.Instance.UserData;
        UserTieredSpendingEventData utsedVisible = userData.UserTieredSpendingData.GetVisibleForRightNow();
        if (utsedVisible != null)
        {
            AddFanRewardsItem(utsedVisible);
        }

        // Each string is both the MenuSection value that rows are matched against and,
        // upper-cased, the localization key for the section header.
        AddConsumableCategory("Get Top Stars");
        AddConsumableCategory("Play Now");
        AddConsumableCategory("Supplies");

    }

    #endregion

    #region Consumables

    /// <summary>
    /// A header is added even when no configured consumable matches the section. Consumables are
    /// visited by sort index from 1 to Items.Count, and a null lookup or a consumable with no
    /// matching pack is skipped.
    /// </summary>
    private void AddConsumableCategory(string category)
    {
        Consumables consumablesArray = AppManager.Instance.Configuration.Consumables;
        int count = consumablesArray.Items.Count;
        AddHeader(Strings.GetString(category.ToUpper()));
        int i = 0;
        ItemSale itemSale = AppManager.Instance.Configuration.ItemSales.GetActiveForRightNow();
        // saleTopPending means a top bracket should open at the next row that has an on-sale pack.
        // saleOpen means a top bracket has been placed and not yet closed. Neither can become true
        // unless an active sale is flagged for consumables.
        bool saleTopPending = false;
        bool saleOpen = false;
        if (itemSale != null && itemSale.Consumable == true)
        {
            saleTopPending = true;
        }
        for (i = 1; i <= count; i++)
        {
            Consumable item = consumablesArray.GetBySortIndex(i);
            if (item != null)
            {
                if (item.MenuSection == category)
                {
                    // NOTE!!!!!! The code below assumes each consumable category HAS 3 PACKS. The assumption is intentional,
                    // designers wish to keep this code that way. If the numbers of packs differ in different categories,
                    // the code below must be changed accordingly

                    ConsumablePack[] packs = new ConsumablePack[MAX_PACKS_PER_CATEGORY];
                    int packsCounter = 0;
                    // Packs are matched to the consumable by Category in configuration order, and
                    // matching stops at the third. With fewer matches, the remaining slots stay
                    // null.
                    foreach (ConsumablePack cItem in AppManager.Instance.Configuration.ConsumablePacks.Items)
                    {
                        if (cItem.Category == item.Category)
                        {
                            packs[packsCounter] = cItem;
                            packsCounter++;
                            if (packsCounter >= MAX_PACKS_PER_CATEGORY)
                            {
                                break;
                            }
                        }
                    }

                    if (packsCounter > 0)
                    {
                        // Worked example with rows A, B and D on sale and C not: top, A, B,
                        // bottom, C, top, D, bottom. A closing bracket goes before the first
                        // non-sale row and re-arms saleTopPending, so a later on-sale run gets its
                        // own top bracket.
                        if (saleTopPending)
                        {
                            if (AreAnyOfThesePacksCurrentlyOnSale(packs) == true)
                            {
                                AddSaleTopBracket(String.Format(Strings.GetString("SALE! UP TO {0}% OFF!"), itemSale.MaxPercentOff));
                                saleTopPending = false;
                                saleOpen = true;
                            }
                        }
                        else if (saleOpen && AreAnyOfThesePacksCurrentlyOnSale(packs) == false)
                        {
                            AddSaleBottomBracket(itemSale.SaleEndDate);
                            saleTopPending = true;
                            saleOpen = false;
                        }

                        AddConsumableItem(packs, item);
                    }
                }
            }
        }

        // Closes a bracket left open by an on-sale run that reached the end of the section, so
        // brackets never span two sections.
        if (saleOpen)
        {
            AddSaleBottomBracket(itemSale.SaleEndDate);
        }
    }

    /// <summary>
    /// Sorts the pack array in place, so the caller's array changes too, then hands it, the
    /// consumable and the click handler to the row's ConsumableItem. If the prefab has no
    /// ConsumableItem, the instance is not added to the table.
    /// </summary>
    private void AddConsumableItem(ConsumablePack[] aPacks, Consumable cType)
    {
        GameObject consumableGO = (GameObject) GameObject.Instantiate(consumablePrefab);
        if (consumableGO != null)
        {
            // sorting, until Excel defined sorting index for ConsumablePack too
            int i = 0, j = 0;
            ConsumablePack tmpConsumablePack;
            bool shouldSwap = false;
            // This pairwise swap sort moves null slots to the end and puts packs in ascending
            // Quantity. With quantities [10, null, 5], i=0 swaps with j=2 to give [5, null, 10],
            // then i=1 swaps the null with 10 to give [5, 10, null].
            for (i = 0; i < (MAX_PACKS_PER_CATEGORY - 1); i++)
            {
                for (j = i + 1; j < MAX_PACKS_PER_CATEGORY; j++)
                {
                    shouldSwap = false;
                    if (aPacks[i] == null)
                        shouldSwap = true;
                    else
                        if (aPacks[j] == null)
                            shouldSwap = false;
                        else
                            if (aPacks[i].Quantity > aPacks[j].Quantity)
                                shouldSwap = true;

                    if (shouldSwap)
                    {
                        tmpConsumablePack = aPacks[i];
                        aPacks[i] = aPacks[j];
                        aPacks[j] = tmpConsumablePack;
                    }
                } // for - j
            } // for -i

            ConsumableItem item = consumableGO.GetComponent<ConsumableItem>();
            if (item != null)
            {
                item.Set(aPacks, MAX_PACKS_PER_CATEGORY, cType, OnConsumableItemClick);
                table.AddItem(consumableGO);
                SetForwardEventsTarget(consumableGO, table.gameObject);
            }
        }
    }

    private void OnConsumableItemClick(ConsumablePack consumablePack)
    {
        _productToBuy = consumablePack;
        GameActions.ConsumableActions.BuyConsumablePack(consumablePack, OnBuyConsumable, false, false);
    }

    /// <summary>
    /// Only a successful purchase does anything: it shows the purchased dialog for the stored
    /// pack's category and quantity, rebuilds this list, refreshes other menus and reports the
    /// spend. The price is read from _productToBuy through GetPriceForUser after Refresh has run.
    /// </summary>
    public void OnBuyConsumable(bool success)
    {
        if (success == true)
        {
            ShellManager.Instance.ShowConsumeablePurchasedDialog(_productToBuy.Category, _productToBuy.Quantity, false, OnNotificationClose);
            Refresh();
            int price = _productToBuy.GetPriceForUser();
            ShellManager.Instance.UpdateMenusAfterConsumableBought();
            GameAnalytics.ReportCurrencySpentOnAnItem(_productToBuy.PriceCurrencyType, price, _productToBuy.Name, _productToBuy.Category);
        }
    }

    public void OnNotificationClose(bool success)
    {
    }


    #endregion

    #region Controls

    /// <summary>
    /// Header rows use the draft picks header prefab, and the instance is added to the table before
    /// its title is set.
    /// </summary>
    private void AddHeader(string title)
    {
        GameObject itemGO = (GameObject)GameObject.Instantiate(draftPicksHeaderPrefab);
        if (itemGO != null)
        {
            table.AddItem(itemGO);

            DraftPicksHeader item = itemGO.GetComponent<DraftPicksHeader>();
            item.Set(title);
            SetForwardEventsTarget(itemGO, table.gameObject);
        }
    }

    #endregion

    #region Sale

    /// <summary>
    /// Skips the null slots left by sections with fewer than three packs, so an all-null array
    /// returns false.
    /// </summary>
    private bool AreAnyOfThesePacksCurrentlyOnSale(ConsumablePack[] apacks)
    {
        foreach (ConsumablePack item in apacks)
        {
            if (item != null)
            {
                if (item.IsCurrentlyOnSale() == true)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void AddSaleTopBracket(string strText)
    {
        GameObject itemGO = (GameObject) GameObject.Instantiate(saleTopBracketPrefab);
        if (itemGO != null)
        {
            table.AddItem(itemGO);

            SaleTopItem stItem = itemGO.GetComponent<SaleTopItem>();
            stItem.Set(strText);
            SetForwardEventsTarget(itemGO, table.gameObject);
        }
    }

    /// <summary>
    /// Shows the active sale's end date in the closing bracket row.
    /// </summary>
    private void AddSaleBottomBracket(DateTime saleEndDateTime)
    {
        GameObject itemGO = (GameObject) GameObject.Instantiate(saleBottomBracketPrefab);
        if (itemGO != null)
        {
            table.AddItem(itemGO);

            SaleBottomItem sbItem = itemGO.GetComponent<SaleBottomItem>();
            sbItem.Set(saleEndDateTime);
            SetForwardEventsTarget(itemGO, table.gameObject);
        }
    }
    #endregion

    /// <summary>
    /// The row comes from the parent's CreateFullFanRewardsItem rather than from a prefab field
    /// here. A null result adds nothing, and a row without a TieredSpenderItem stays in the table
    /// without Init being called.
    /// </summary>
    private void AddFanRewardsItem(UserTieredSpendingEventData utsed)
    {
        GameObject fanGO = parent.CreateFullFanRewardsItem();
        if (fanGO != null)
        {
            table.AddItem(fanGO);
            SetForwardEventsTarget(fanGO, table.gameObject);

            TieredSpenderItem tsi = fanGO.GetComponent<TieredSpenderItem>();
            if (tsi != null)
            {
                tsi.Init(utsed);
            }
        }
    }
}
