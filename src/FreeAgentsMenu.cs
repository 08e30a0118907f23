/*
 * Lists free agents in a one-column table. Entering the menu calls Refresh, which clears the
 * table, adds one row per ID from the store manager and calls SetSelection(0, 0, true). IDs that
 * match a configured franchise player get a franchise row, and all others get a standard player
 * row. A successful currency change refreshes the list again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FreeAgentsMenu : ShellMenu
{
    public GameObject freeAgentPrefab;
    public GameObject franchisePlayerPrefab;
    public UIXTable table;

    private PlayerData _playerDataToBuy;

    public override void Init()
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Refresh();
    }

    public override void OnExit()
    {
    }

    public override void Refresh()
    {
		List<string> freeAgentIds = AppManager.Instance.StoreManager.GetFreeAgentIds();

        // Clearing first makes each refresh replace the rows rather than add to them.
        table.Clear();
        table.AddColumn();

        Debug.Log("Elements in Free Agents list = " + freeAgentIds.Count);

        foreach (string playerID in freeAgentIds)
        {
            AddFreeAgentItem(playerID);
        }
        table.SetSelection(0, 0, true);
    }

	private void AddFreeAgentItem(string playerId)
	{
		// A franchise player is hired here, in the row the team menu shows him in.
		FranchisePlayer franchisePlayer = AppManager.Instance.Configuration.FranchisePlayers.GetByID(playerId);
		if (franchisePlayer != null && franchisePlayerPrefab != null)
		{
			GameObject row = (GameObject)Instantiate(franchisePlayerPrefab);
			row.GetComponent<FranchisePlayerItem>().Set(franchisePlayer);
			table.AddItem(row, 0);
			return;
		}
		// Falls back to the plain free agent prefab when the ID matches no franchise player or no
		// franchise prefab is assigned. A row without a PlayerItem is never added to the table.
		GameObject go = (GameObject)Instantiate(freeAgentPrefab);
		if (go != null)
		{
			PlayerItem dcs = go.GetComponent<PlayerItem>();
			PlayerData pdata = AppManager.Instance.PlayerDataList.getByID(playerId);
			if (dcs != null)
			{
				dcs.Set(pdata.ID, EPlayerPosition.None );
				table.AddItem(go, 0);
			}
		}
	}

    private void OnFreeAgentItemClick(PlayerData player, ECurrencyType type)
    {
        Debug.Log("Buying Free Agent");
        _playerDataToBuy = player;
        List<PlayerData> playersToBuy = new List<PlayerData>();
        playersToBuy.Add(_playerDataToBuy);
    }

    public void OnApplyCurrencyDelta(bool success)
    {
        if (success)
        {
            Refresh();
        }
    }

    public void OnNotificationClose(bool success)
    {
        return;
    }
}
