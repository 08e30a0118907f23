/*
 * Shows a store row for a player pack bought with gold. Set walks the pack's players and shows
 * each one as listed, or as a replacement player or a draft pick when the user already owns them.
 * It collects what will be granted into _players and _draftPicks. ClickAction passes those lists
 * to the purchase, so Set must run first, and the lists reflect ownership at the time of that
 * call.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Localization;

public class PlayerPackItem : MonoBehaviour
{
	public UILabel 			NameLabel;
	public UILabel 			PriceHCLabel;
    public PlayerItem[]     PlayerItems;
    public DraftPickNewItem[]   DraftPickItems;
    public UILabel[] ReplaceDescriptionLabel;

    private PlayerPack _playerPack;
    // What the pack gives as shown: the players and the draft picks in place of owned ones.
    private List<PlayerData> _players = new List<PlayerData>();
    private List<DraftPick> _draftPicks = new List<DraftPick>();

	public void Set(PlayerPack playerPack)
	{
        Configuration config = AppManager.Instance.Configuration;
        UserData userData = AppManager.Instance.UserData;
        _playerPack = playerPack;
        _players.Clear();
        _draftPicks.Clear();

        // Only as many entries as there are player item slots are shown, so a 5-player pack in 3
        // slots shows just the first 3. DraftPickItems and ReplaceDescriptionLabel are indexed the
        // same way and need at least that many entries.
        int count = Mathf.Min( PlayerItems.Length, playerPack.Players.Length );

        for (int i = 0; i < count; ++i)
        {
            if (userData.IsPlayerOwned(playerPack.Players[i].PlayerID, false))
            {
                // An owned player becomes a draft pick when no replacement is set or the
                // replacement is also owned. Otherwise the replacement player is shown and
                // granted.
                if (string.IsNullOrEmpty(playerPack.Players[i].ReplacementPlayerID) || userData.IsPlayerOwned(playerPack.Players[i].ReplacementPlayerID, false))
                {
                    // The pick is added to the grant list even when no draft pick item is assigned
                    // for this slot.
                    _draftPicks.Add(config.GetDraftPick(playerPack.Players[i].DraftPickID));
                    if (PlayerItems[i] != null)
                    {
                        PlayerItems[i].gameObject.SetActive(false);
                    }
                    if (DraftPickItems[i] != null)
                    {
                        DraftPickItems[i].gameObject.SetActive(true);
                        DraftPickItems[i].Set(config.GetDraftPick(playerPack.Players[i].DraftPickID));
                        if (ReplaceDescriptionLabel[i] != null)
                        {
                            PlayerData pd = AppManager.Instance.PlayerDataList.getByID(playerPack.Players[i].PlayerID);
                            if (pd != null)
                            {
                                ReplaceDescriptionLabel[i].enabled = true;
                                ReplaceDescriptionLabel[i].text = string.Format(Strings.GetString("You already have {0}. Replaced with Draft Pick."), pd.Lastname);
                            }
                            else
                            {
                                // The replacement note is hidden when the owned player's data
                                // cannot be found.
                                ReplaceDescriptionLabel[i].enabled = false;
                            }
                        }
                    }
                }
                else
                {
                    if (PlayerItems[i] != null)
                    {
                        PlayerItems[i].gameObject.SetActive(true);
                        PlayerItems[i].Set(playerPack.Players[i].ReplacementPlayerID, EPlayerPosition.None);
                    }
                    _players.Add(AppManager.Instance.PlayerDataList.getByID(playerPack.Players[i].ReplacementPlayerID));
                    if (DraftPickItems[i] != null)
                    {
                        DraftPickItems[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (PlayerItems[i] != null)
                {
                    PlayerItems[i].gameObject.SetActive(true);
                    PlayerItems[i].Set(playerPack.Players[i].PlayerID, EPlayerPosition.None);
                }
                // A player the user does not own is shown and granted as listed.
                _players.Add(AppManager.Instance.PlayerDataList.getByID(playerPack.Players[i].PlayerID));
                if (DraftPickItems[i] != null)
                {
                    DraftPickItems[i].gameObject.SetActive(false);
                }
            }
        }

		if(NameLabel != null)
		{
			NameLabel.text = Strings.GetString(playerPack.Name);
		}
		if(PriceHCLabel != null)
		{
			// The label shows the price for this user, which is the same value ClickAction
			// charges.
			PriceHCLabel.text = playerPack.GetHardCurrencyPriceForUser().ToString();
		}
	}

    /// <summary>
    /// Buys the pack as shown, for its gold price; the menus then show the new players.
    /// </summary>
    public void ClickAction()
    {
        GameActions.StoreActions.PurchasePlayerPack(_players, _draftPicks, null, 0, _playerPack.GetHardCurrencyPriceForUser(), (bool success) =>
        {
            if (success)
            {
                ShellManager.Instance.UpdateMenusAfterPlayerBought();
            }
        });
    }
}
