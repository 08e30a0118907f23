/*
 * Shows the user's franchise slots and the next step: fill a slot, buy another one, or nothing
 * more to buy. UpdateCount reads the roster data and the franchise player configuration. It shows
 * one marker per unlocked slot and one per rostered player, then shows exactly one of three roots.
 * The buy button and the store button hand off to the shell.
 */
using UnityEngine;
using Zenmetor.Localization;

public class FranchiseSlotsInfo : MonoBehaviour
{
    public GameObject[] EmptyFranchiseSlots;
    public GameObject[] FilledFranchiseSlots;
    public GameObject BuySlotRoot;
    public UILabel PriceLabel;
    public GameObject GetPlayersRoot;
    public GameObject FullRoot;

    public void UpdateCount()
    {
        FranchiseRosterData FRD = AppManager.Instance.UserData.FranchiseRosterData;
        FranchisePlayers FPL = AppManager.Instance.Configuration.FranchisePlayers;
        if ((FRD != null) && (FPL != null))
        {
            if (EmptyFranchiseSlots != null)
            {
                // Markers past the unlocked count are hidden. With 3 unlocked slots and 5 markers,
                // indexes 0 to 2 show and indexes 3 and 4 are hidden.
                for (int i = 0; i < EmptyFranchiseSlots.Length; ++i)
                {
                    if (i < FRD.UnlockedSlots)
                    {
                        EmptyFranchiseSlots[i].SetActive(true);
                    }
                    else
                    {
                        EmptyFranchiseSlots[i].SetActive(false);
                    }
                }
            }
            if (FilledFranchiseSlots != null)
            {
                for (int i = 0; i < FilledFranchiseSlots.Length; ++i)
                {
                    if (i < FRD.Players.Count)
                    {
                        FilledFranchiseSlots[i].SetActive(true);
                    }
                    else
                    {
                        FilledFranchiseSlots[i].SetActive(false);
                    }
                }
            }
        }

        // FRD and FPL are used from here on, so stop when either is missing.
        if ((FRD == null) || (FPL == null))
        {
            return;
        }
        // A free unlocked slot takes priority, so the get-players root shows even when more slots
        // could still be bought.
        if (FRD.UnlockedSlots > FRD.Players.Count)
        {
            if (GetPlayersRoot != null)
            {
                GetPlayersRoot.SetActive(true);
            }
            if (BuySlotRoot != null)
            {
                BuySlotRoot.SetActive(false);
            }
            if (FullRoot != null)
            {
                FullRoot.SetActive(false);
            }
        }
        else if (FRD.UnlockedSlots < FPL.HardCurrencyCost.Length)
        {
            if (GetPlayersRoot != null)
            {
                GetPlayersRoot.SetActive(false);
            }
            if (BuySlotRoot != null)
            {
                BuySlotRoot.SetActive(true);
            }
            if (FullRoot != null)
            {
                FullRoot.SetActive(false);
            }
            if (PriceLabel != null)
            {
                // The cost table is indexed by the number of unlocked slots, so with 2 slots
                // unlocked the price shown is HardCurrencyCost[2]. This branch runs only while
                // that index is inside the table.
                int price = FPL.HardCurrencyCost[FRD.UnlockedSlots];
                PriceLabel.text = price.ToString();
            }
        }
        else
        {
            // Every unlocked slot is filled and the cost table has no further entry, so only the
            // full root is shown.
            if (GetPlayersRoot != null)
            {
                GetPlayersRoot.SetActive(false);
            }
            if (BuySlotRoot != null)
            {
                BuySlotRoot.SetActive(false);
            }
            if (FullRoot != null)
            {
                FullRoot.SetActive(true);
            }
        }
    }
    private void BuyPressed()
    {
        ShellManager.Instance.PurchaseFranchiseSlot();
    }
    private void GoToStorePressed()
    {
        ShellManager.Instance.FranchisePressed();
    }
}
