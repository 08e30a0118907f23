/*
 * Builds the scrolling list of trade sets, followed by one draft-pick trade. A refresh is
 * requested when the menu is entered, when any set's timer runs out, when a reward is claimed and
 * when a set's requirements are refreshed. Each request asks the user data to update, and its
 * completion callback rebuilds the table. The m_Refreshing flag stays raised while a request is
 * pending, so the per-frame expiry check in Update does not start more requests. Rows are cloned
 * from inactive template objects and grouped by set type under count headers, with the tradeable
 * draft pick of highest value placed last.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetsMenu : ShellMenu {

	public UIVTable table;
	public UILabel PredefinedSetsHeaderLabel;
	
	public GameObject SetsHeaderPrefab;
	public GameObject SetItemPrefab;
	public GameObject SetsInfoHeaderPrefab;
    public GameObject tradeNewItemPrefab;

    private bool m_Refreshing;

	public override void Init()
	{
		base.Init();
		
		if(table != null)
			table.Init();
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		Refresh();
	}
	
	public override void OnExit()
	{
		base.OnExit();
	}
	
	/// <summary>
	/// This is polled every frame. Once an expired set is seen a refresh is requested, and the flag
	/// blocks further requests until RefreshDataComplete runs.
	/// </summary>
	private void Update()
	{
		if(!m_Refreshing && HasAnySetExpired()) {
			Refresh();
		}
	}

	/// <summary>
	/// The templates are hidden so that only their clones appear in the table. Nothing is rebuilt
	/// when no table is assigned.
	/// </summary>
	public override void Refresh()
	{
		if(table != null) {
			SetsHeaderPrefab.SetActive(false);
			SetItemPrefab.SetActive(false);
			SetsInfoHeaderPrefab.SetActive(false);
			
			RefreshData();
		}
	}
	
	private void RefreshData()
	{
		m_Refreshing = true;
		AppManager.Instance.UserData.RefreshUserSetsData(RefreshDataComplete);
	}
	
	private void RefreshDataComplete()
	{
		RefreshUI();
        m_Refreshing = false;
	}
	
	private void ClearUIVTable()
	{
		table.Clear();
	}

    /// <summary>
    /// The refresh flag is raised and RefreshDataComplete is passed along, so the table is rebuilt
    /// and the flag cleared when the claim's data update completes.
    /// </summary>
    private void ClaimReward(UserSet thisSet) {

        m_Refreshing = true;
		ERosterPositionType replacedRosterPosition;
        string claimedPlayerID = AppManager.Instance.UserData.ClaimReward(thisSet, RefreshDataComplete, out replacedRosterPosition);
        // A non-empty returned ID means a player was awarded, so the other menus are refreshed and
        // the acquired-player dialog is shown.
        if (!string.IsNullOrEmpty(claimedPlayerID)) {
            ShellManager.Instance.RefreshMenusAfterRewardAwarded();
            ShowClaimPlayerPopup(claimedPlayerID, replacedRosterPosition);
        }
    }
	
	
	private void RefreshRequirementsForThisUserSet(UserSet thisSet)
	{
		m_Refreshing = true;
		AppManager.Instance.UserData.RefreshRequirementsForThisUserSet(thisSet, RefreshDataComplete);
	}

    private void ShowClaimPlayerPopup(string playerID, ERosterPositionType replacedPos)
	{
		ShellManager.Instance.ShowDialogPlayerAcquired(playerID, null);
	}
	
	private void RefreshUI()
	{
		// remove current items in the table
		ClearUIVTable();
		
		// show current items
		// default sets first
		int position = 0;

        UserSetsData activeSetsData = AppManager.Instance.UserData.ActiveSetsData;
        if (activeSetsData != null) {
            List<UserSet> userSets = activeSetsData.UserSets;
            if (userSets != null) {

                // Counts are taken first so each group's header can show its size before its rows.
                // For example, the types Set, DynamicRandom, Set give "PRESET PICKS : 2", two
                // rows, "MORE PICKS : 1", one row, and no favourites header. Sets of any other
                // type are neither counted nor shown.
                int numSetsType = 0;
                int numDynamicRandomType = 0;
                int numDynamicFavouriteType = 0;
                foreach(UserSet userSet in userSets) {
                    if (userSet.SetsType == UserSetsType.Set) {
                        numSetsType++;
                    }
                    else if (userSet.SetsType == UserSetsType.DynamicRandom) {
                        numDynamicRandomType++;
                    }
                    else if (userSet.SetsType == UserSetsType.DynamicFavourite) {
                        numDynamicFavouriteType++;
                    }
                }

                // position rises by one for each row added, and each set row receives the current
                // value as its index.
                position = AddInfoHeaderToTable(position, "Sets");
                if (numSetsType > 0) {
                    position = AddSetHeaderToTable(position, "PRESET PICKS : " + numSetsType);
                } else {
                    SetsHeaderPrefab.SetActive(false);
                }

                foreach(UserSet userSet in userSets) {
                    if (userSet.SetsType == UserSetsType.Set) {
                        position = AddSetItemToTable(userSet, position, null);
                    }
                }

                if (numDynamicRandomType > 0) {
                    position = AddSetHeaderToTable(position, "MORE PICKS : " + numDynamicRandomType);
                } else {
                    SetsHeaderPrefab.SetActive(false);
                }

                foreach(UserSet userSet in userSets) {
                    if (userSet.SetsType == UserSetsType.DynamicRandom) {
                        position = AddSetItemToTable(userSet, position, null);
                    }
                }

                if (numDynamicFavouriteType > 0) {
                    position = AddSetHeaderToTable(position, "FAVOURITES LINEUP : " + numDynamicFavouriteType);
                } else {
                    SetsHeaderPrefab.SetActive(false);
                }

                foreach(UserSet userSet in userSets) {
                    if (userSet.SetsType == UserSetsType.DynamicFavourite) {
                        position = AddSetItemToTable(userSet, position, null);
                    }
                }
            }
        }
		
		// last item the draft pick
        DraftPick bestDraftPickForTrade = null;
        // Among the draft picks the user can currently trade for, the one with the highest
        // equivalent star value is kept. On a tie the earlier pick stays, because the comparison
        // is strict.
        foreach(DraftPick dp in AppManager.Instance.Configuration.DraftPicks.Items) {
            if (AppManager.Instance.StoreManager.CanUserTradeForDraftPicks(dp)) {
                if (bestDraftPickForTrade == null) {
                    bestDraftPickForTrade = dp;
                } else if (dp.TradeForPickEquivalentPlayerStarValue > bestDraftPickForTrade.TradeForPickEquivalentPlayerStarValue) {
                    bestDraftPickForTrade = dp;
                }
            }
        }
        
        // The TRADES section appears only when at least one pick is tradeable.
        if (bestDraftPickForTrade != null) {
            position = AddSetHeaderToTable(position, "TRADES");
            AddTradeForDraftPickItem(bestDraftPickForTrade);
        }
		
		table.ScrollToTop();
	}
	
	public void OnDraftPickTradeFor(DraftPick dp) {
		
        // take all their inactive players before givning new draft pick
        int iInactivePlayers = AppManager.Instance.UserData.InactivePlayers.PlayerIds.Count;
        List<string> playerExclusionList = new List<string>();
        // The loop walks from the last index down so that RemoveAt never shifts an entry not yet
        // visited. Every inactive player ends up in the exclusion list in reverse order, and the
        // inactive list is left empty.
        for (int i = iInactivePlayers - 1; i >= 0; i--) {
            playerExclusionList.Add(AppManager.Instance.UserData.InactivePlayers.PlayerIds[i]);
            AppManager.Instance.UserData.InactivePlayers.PlayerIds.RemoveAt(i);
        }

        // Stats are updated after the inactive list is emptied, and before the pick is added and
        // opened with the exclusion list.
        AppManager.Instance.UserData.UpdateStatsToRemoveOldPlayers(true);

        GameActions.ConsumableActions.AddDraftPickToOwned(dp);
        OnDraftPickOpen(dp, playerExclusionList);
	}
	
    private void OnDraftPickOpen(DraftPick dp, List<string> playerExclusionList = null) {
        
        // The draft pick popup opens with the exclusion list when the store reports players
        // available for this pick. Otherwise the no-players popup is shown.
        if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1)) {
            parent.ShowDraftPickPopup(dp, true, playerExclusionList);
        }
        else {
            parent.ShowNoPlayersAvailablePopup(false);
        }
    }

	
	/// <summary>
	/// The template is activated only around Instantiate so that the clone starts active, then it
	/// is hidden again. pos rises by one only when a clone was created. The clone forwards its
	/// events to the table and shows id as its label.
	/// </summary>
	private int AddInfoHeaderToTable(int position, string id)
	{
		SetsInfoHeaderPrefab.SetActive(true);
		int pos = position;
		
		GameObject header = (GameObject)Object.Instantiate(SetsInfoHeaderPrefab);
		if(header != null)
		{
			table.AddItem(header,id);
			
			pos++;
			ShellMenu.SetForwardEventsTarget(header, table.gameObject);

            SetsHeaderBar sh = header.GetComponent<SetsHeaderBar>();
            if (sh != null) sh.HeaderLabel.text = id;
		}	
		
		SetsInfoHeaderPrefab.SetActive(false);
		return pos;
	}
	
	/// <summary>
	/// This follows the same pattern as AddInfoHeaderToTable, using the set group header template.
	/// </summary>
	private int AddSetHeaderToTable(int position, string id)
	{
		SetsHeaderPrefab.SetActive(true);
		int pos = position;
		
		GameObject header = (GameObject)Object.Instantiate(SetsHeaderPrefab);
		if(header != null)
		{
			table.AddItem(header,id);
			
			pos++;
			ShellMenu.SetForwardEventsTarget(header, table.gameObject);

            SetsHeaderBar sh = header.GetComponent<SetsHeaderBar>();
            if (sh != null) sh.HeaderLabel.text = id;
		}	
		
		SetsHeaderPrefab.SetActive(false);
		return pos;
	}
	
	/// <summary>
	/// Set rows receive the position before the increment as their index, with ClaimReward and
	/// RefreshRequirementsForThisUserSet as their callbacks. They are added to the table with a
	/// null id.
	/// </summary>
	private int AddSetItemToTable(UserSet set, int position, string id)
	{
		SetItemPrefab.SetActive(true);
		int pos = position;
		
		GameObject setItem = (GameObject)Object.Instantiate(SetItemPrefab);
		if(setItem != null)
		{
            table.AddItem(setItem, id);
            
			pos++;
			
            SetItem setItemBehaviour = setItem.GetComponent<SetItem>();
            if (setItemBehaviour != null)
            {
                setItemBehaviour.Set(set, position, ClaimReward, RefreshRequirementsForThisUserSet);
            }
            ShellMenu.SetForwardEventsTarget(setItem, table.gameObject);
		}	
		
		SetItemPrefab.SetActive(false);
		return pos;
	}

    /// <summary>
    /// The trade item receives the pick, OnDraftPickTradeFor as its action and the current inactive
    /// player count. Unlike the other rows, its template is not toggled and no position is counted
    /// for it.
    /// </summary>
    private void AddTradeForDraftPickItem(DraftPick dp) {
        
        GameObject goItem = (GameObject)Object.Instantiate(tradeNewItemPrefab);
        if (goItem != null) {
            TradeNewItem dpBehaviour = goItem.GetComponent<TradeNewItem>();
            dpBehaviour.Set(dp, OnDraftPickTradeFor, AppManager.Instance.UserData.InactivePlayers.PlayerIds.Count);
            table.AddItem(goItem, null);
            ShellMenu.SetForwardEventsTarget(goItem, table.gameObject);
        }
    }
	
	/// <summary>
	/// Returns true at the first set whose timer is over. Missing set data or an empty list gives
	/// false.
	/// </summary>
	private bool HasAnySetExpired()
	{
		bool bRet = false;
		
        UserSetsData activeSetsData = AppManager.Instance.UserData.ActiveSetsData;
        if (activeSetsData != null) {
            List<UserSet> userSets = activeSetsData.UserSets;
            if (userSets != null) {
				foreach(UserSet userSet in userSets) {
					if(userSet.IsSetTimerOver()) {
						bRet = true;
					break;
					}
				}
			}
		}
		
		return bRet;
	}
	
	private void SetsInfoAction()
	{
        ShellManager.Instance.ShowSetsInfoDialog();
	}
}
