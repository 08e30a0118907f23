/*
 * Shows a store row for a multi-draft bundle that combines several draft pick types. Set fills the
 * labels, the icons and the blue or green buy button. A tap first checks that every pick in the
 * bundle can still yield players, then buys the bundle and, on success, opens all of its picks at
 * once. Opening draws players while excluding those already drawn, moves each one into the user's
 * data, records which user data parts changed and saves them. After the save, the shell refreshes
 * its menus and shows the acquired dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenmetor.Localization;
using System.Linq;

public class MultiDraftItem : MonoBehaviour
{
    public UILabel name;
    public UILabel description;
    public UILabel price;
    public GameObject BuyButtonBlue;
    public GameObject BuyButtonGreen;
    public GameObject HardCurrencyIcon;
    public GameObject SoftCurrencyIcon;
    private MultiDraft _md;
    public GameObject[] draftIcons;
    private DialogMultiDraftSummary _summaryScreen;
    private ERosterPositionType rosterPos;
    private List<string> playerExclusionList = new List<string>();

    /// <summary>
    /// A null summary screen leaves any earlier one in place, so a later Set call without one still
    /// closes the earlier screen on click.
    /// </summary>
    public void Set(MultiDraft md, DialogMultiDraftSummary summaryScreen = null)
    {
        if(summaryScreen != null)
        {
            _summaryScreen = summaryScreen;
        }
        _md = md;
        if (name != null)
        {
            name.text = Strings.GetString(md.Name).ToUpper();
        }
        SetIcons();

        if (description != null)
        {
            description.text = Strings.GetString(md.Description);
        }
        if (price != null)
        {
            price.text = md.GetPriceForUser().ToString();
        }
        if (md.PriceCurrencyType == ECurrencyType.SOFT)
        {
            if (BuyButtonBlue != null)
            {
                if (SoftCurrencyIcon != null)
                {
                    SoftCurrencyIcon.SetActive(true);
                }
                BuyButtonBlue.SetActive(true);
            }
            if (BuyButtonGreen != null)
            {
                BuyButtonGreen.SetActive(false);
            }
        }
        else
        {
            if (BuyButtonGreen != null)
            {
                if (HardCurrencyIcon != null)
                {
                    HardCurrencyIcon.SetActive(true);
                }
                BuyButtonGreen.SetActive(true);
            }
            if (BuyButtonBlue != null)
            {
                BuyButtonBlue.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills icon slots in order, one per name from the bundle. With 2 names and 4 slots, slots 0
    /// and 1 get sprites and slots 2 and 3 are hidden. A slot that has no UISprite child is hidden
    /// as well.
    /// </summary>
    private void SetIcons()
    {
        GameObject draftIcon = null;
        List<string> iconList = _md.GetIconNames();
        int numIconsRequired = iconList.Count;
        int iconCount = 0;
        UISprite iconSprite = null;

        for (int i = 0; i < draftIcons.Length; ++i)
        {
            iconCount += 1;
            draftIcon = draftIcons[i];

            if(iconCount <= numIconsRequired && draftIcon != null)
            {
                iconSprite = draftIcon.GetComponentInChildren<UISprite>();
                if (iconSprite != null)
                {
                    draftIcon.SetActive(true);
                    iconSprite.spriteName = iconList[i];
                }
                else
                {
                    draftIcon.SetActive(false);
                }
            }
            else
            {
                draftIcon.SetActive(false);
            }
        }
    }

    public void ClickAction()
    {
        // The tap stops here when the shell declines the click.
        if(!ShellManager.Instance.ProposeClick(this.gameObject.GetComponent<Collider>(), 1))
        {
            return;
        }

        if(_summaryScreen != null)
        {
            _summaryScreen.CloseAction();
        }
        OnMultiDraftBuy();
    }

    public void InfoAction()
    {
        OnMultiDraftInfo();
    }

    private void OnMultiDraftInfo()
    {
        OnMultiDraftBuy();
    }
    private void OnMultiDraftBuy()
    {
        if (CanConsumeAllDraftedPlayersInTheMultiDraft())
        {
            GameActions.ConsumableActions.BuyMultiDraft(_md, ok => OnMultiDraftBuyComplete(ok));
        }
        else
        {
            ShellManager.Instance.ShowNoPlayersAvailablePopup(true);
        }

    }
    /// <summary>
    /// Succeeds only if every pack entry names a known draft pick and the store has enough players
    /// for its quantity. The first failure ends the loop, and an empty pack list returns false.
    /// </summary>
    private bool CanConsumeAllDraftedPlayersInTheMultiDraft()
    {
        bool success = false;
        for (int i = 0; i < _md.DraftPickPacks.Items.Length; ++i)
        {
            DraftPick dp = AppManager.Instance.Configuration.GetDraftPick(_md.DraftPickPacks.Items[i].DraftPickID);
            if (dp != null)
            {
                if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, _md.DraftPickPacks.Items[i].Quantity, false))
                {
                    success = true;
                }
                else
                {
                    success = false;
                    break;
                }
            }
            else
            {
                success = false;
                break;
            }
        }

        return success;
    }

    /// <summary>
    /// Opening runs only after the purchase reports success.
    /// </summary>
    private void OnMultiDraftBuyComplete(bool success)
    {
        if(success)
        {
            OnMultiDraftOpen();
        }
    }

    private void AddToExclusionList(string playerID)
    {
        if (playerExclusionList != null)
        {
            playerExclusionList.Add(playerID);
        }
    }

    private void OnMultiDraftOpen()
    {
        // Both lists are cleared before drawing, so players from an earlier opening are neither
        // excluded nor reported as bought.
        playerExclusionList.Clear();
        _md.BoughtPlayers.Clear();
        // These two parts change on every draw, while other parts are added only when their data
        // changes.
        List<string> saveAttributes = new List<string>() { "InactivePlayers", "DraftPicksOwned" };

        for (int i = 0; i < _md.DraftPickPacks.Items.Length; ++i)
		{
            DraftPick dp = AppManager.Instance.Configuration.GetDraftPick(_md.DraftPickPacks.Items[i].DraftPickID);
            if (dp != null)
            {
                for (int j = 0; j < _md.DraftPickPacks.Items[i].Quantity; ++j)
                {
                    // Each draw passes the growing exclusion list, so the same player is not drawn
                    // twice within one opening.
                    PlayerData pd = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(dp, playerExclusionList, false);
                    _md.BoughtPlayers.Add(pd);
                    AddToExclusionList(pd.ID);
                    AppManager.Instance.UserData.DraftPicksOwned.Pop(dp.ID);
                    AppManager.Instance.UserData.InactivePlayers.PlayerIds.Add(pd.ID);
                    bool addedNewMiscUserData = false;
                    // The early draft pick counter stops at 5 and the hard currency counter at 3,
                    // so only the first draws are reported to analytics.
                    if (AppManager.Instance.UserData.MiscUserData.FirstFewDraftPickCounter < 5)
                    {
                        AppManager.Instance.UserData.MiscUserData.FirstFewDraftPickCounter += 1;
                        GameAnalytics.ReportUsersEarlyDraftPick(AppManager.Instance.UserData.MiscUserData.FirstFewDraftPickCounter, dp.Name, pd.ID, pd.OverallRating, pd.Firstname + " " + pd.Lastname);
                        addedNewMiscUserData = true;
                    }
                    if (AppManager.Instance.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter < 3 && dp.PriceCurrencyType == ECurrencyType.HARD)
                    {
                        AppManager.Instance.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter += 1;
                        GameAnalytics.ReportUsersEarlyHardCurrencyDraftPick(AppManager.Instance.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter, dp.Name, pd.ID, pd.OverallRating, pd.Firstname + " " + pd.Lastname);
                        addedNewMiscUserData = true;
                    }
                    // The Contains checks keep each name in the save list only once, however many
                    // draws change that data.
                    if (addedNewMiscUserData && !saveAttributes.Contains("MiscUserData"))
                    {
                        saveAttributes.Add("MiscUserData");
                    }
                    // Roster data is saved only when at least one drawn player was added to the
                    // team.
                    bool playerAdded = AppManager.Instance.UserData.AddNewlyAcquiredPlayerToTeam(pd.ID, out rosterPos);
                    if (playerAdded)
                    {
                        if (!saveAttributes.Contains("RosterData"))
                        {
                            saveAttributes.Add("RosterData");
                        }
                        if (!saveAttributes.Contains("FranchiseRosterData"))
                        {
                            saveAttributes.Add("FranchiseRosterData");
                        }
                    }
                }
            }
		}
        // One save covers every draw, with OnDraftPickOpenComplete run as its callback.
        GameActions.StoreActions.SaveAttributes(null, saveAttributes, OnDraftPickOpenComplete);

    }

    private void OnDraftPickOpenComplete()
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
        ShellManager.Instance.UpdateMenusAfterPlayerBought();
        ShellManager.Instance.ShowDialogMultiDraftAcquired(_md);
    }
}
