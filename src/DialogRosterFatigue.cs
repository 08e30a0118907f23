/*
 * Lists the user team's fatigued key players so the user can spend energy bars to restore them,
 * one at a time or all at once. Setup rebuilds the table: a "Recharge" row first, then one row per
 * key roster position whose stamina is neither Strong nor Max. The recharge-all row is removed
 * when fewer than two players are listed. Each successful restore removes its row and updates the
 * counts. When no fatigued player is left, or after a restore-all succeeds, the done callback runs
 * and the dialog closes. A failed purchase goes to StoreAction when a store callback was given.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogRosterFatigue : UIDialog
{
	public UIVTable table = null;

	public UILabel EnergyBarCountLabel = null;
	
	public UILabel dismissLabel = null;

	public GameObject rosterFatigueItemPrefab;
	
	public GameObject rechargeFatiguedPlayersItemPrefab;

	public ScoreBoard scoreboardItem;

	/// <summary>
	/// Null whenever the recharge-all row has been removed, which makes later count updates skip
	/// it.
	/// </summary>
	private EnergyBarCountItem rechargeFatiguePlayersItem;

	/// <summary>
	/// IDs of the players still shown as fatigued; they also serve as the table keys of their rows.
	/// </summary>
	private List<string> fatigueIDs;
	
	private System.Action _storeButtonPressedAction = null;
	private System.Action<string> _restorePressedAction = null;
	private System.Action _userDoneAction = null;
	//-------------------------------------------------------------------------------------------------	
	public void Setup(System.Action storePressedAction, System.Action<string> restorePressedAction, System.Action userDoneAction)
	{
		_storeButtonPressedAction = storePressedAction;
		_restorePressedAction = restorePressedAction;
		_userDoneAction = userDoneAction;
		
		UpdateEnergyBarCount();

		if(scoreboardItem != null )
		{
			scoreboardItem.Set(AppManager.Instance.ActiveGame);
		}
		

		// The table is emptied and scrolled to the top so that it holds only the rows added below.
		table.Clear();
		
		table.SetScrollY(0f);

		// Added before the player rows so it sits at the top; it is taken out again at the end if
		// the list turns out too short.
		AddRechargeAllItem();
		
		fatigueIDs = new List<string>();

		string playerID = null;
		foreach(ERosterPositionType currentPosition in RosterData.aRosterPositionKeyPlayers)
		{
			playerID = AppManager.Instance.ActiveGame.UserTeam().RosterData.GetID(currentPosition);
			EStaminaStatusType stamina = GameplayManager.Instance.fieldingManager.GetStaminaStatusForPlayerID(AppManager.Instance.ActiveGame, playerID);
			if(stamina == EStaminaStatusType.Strong || stamina == EStaminaStatusType.Max) {
				continue;
			}
			
			AddRosterFatigueItem(playerID, stamina);
			fatigueIDs.Add(playerID);
		}
		
		//remove the recharge all button if less than 2 players are fatigued
		if ( fatigueIDs.Count < 2 )
		{
			RemoveRechargeAllItem();
		}

		if ( rechargeFatiguePlayersItem != null )
		{
			rechargeFatiguePlayersItem.UpdateCount(fatigueIDs.Count);
		}
		
		if ( dismissLabel != null )
		{
			dismissLabel.text = Zenmetor.Localization.Strings.GetString("Not Now!");
		}
	}
	
	
	//-------------------------------------------------------------------------------------------------	
	public void UpdateEnergyBarCount()
	{
		if ( EnergyBarCountLabel != null )
		{
			int energyBarCount = AppManager.Instance.UserData.ConsumablesOwned.HowManyOwned("Energy Bar");

			// Counts of 0 and 1 both take the singular word, while a count of 3 reads "You have 3"
			// followed by "Energy Bars".
			string energyBarString = (energyBarCount <= 1) ? Zenmetor.Localization.Strings.GetString("Energy Bar") : Zenmetor.Localization.Strings.GetString("Energy Bars");
			
			EnergyBarCountLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("You have {0}"), energyBarCount) + " " + energyBarString;
		}
	}

	//-------------------------------------------------------------------------------------------------	
	private void AddRechargeAllItem()
	{
		GameObject item = (GameObject)GameObject.Instantiate(rechargeFatiguedPlayersItemPrefab);
		
		if (item != null)
		{
			// "Recharge" is the key RemoveRechargeAllItem later uses to take this row out.
			table.AddItem( item, "Recharge" );
			
			rechargeFatiguePlayersItem = item.GetComponent<EnergyBarCountItem>();

			if ( rechargeFatiguePlayersItem != null )
			{
				rechargeFatiguePlayersItem.Set(RestoreAllAction);
			}

			SetForwardEventsTarget(item, table.gameObject);
		}
	}
	
	//-------------------------------------------------------------------------------------------------	
	private void RemoveRechargeAllItem()
	{
		table.RemoveItem("Recharge");

		rechargeFatiguePlayersItem = null;
	}

	//-------------------------------------------------------------------------------------------------	
	private void AddRosterFatigueItem(string playerId, EStaminaStatusType stamina)
	{
		GameObject item = (GameObject)GameObject.Instantiate(rosterFatigueItemPrefab);
		
		if (item != null)
		{
			
			table.AddItem( item, playerId );
			
			RosterFatigueItem fatigueItem = item.GetComponent<RosterFatigueItem>();

			if ( fatigueItem != null )
			{
				fatigueItem.Set(playerId, stamina, RestoreAction);
			}

			SetForwardEventsTarget(item, table.gameObject);
		}
	}
	
	//-------------------------------------------------------------------------------------------------	
	private void RemoveRosterFatigueItem(string playerID)
	{
		table.RemoveItem(playerID);
		
		UpdateEnergyBarCount();

		fatigueIDs.Remove(playerID);

		// With three fatigued players, restoring one leaves two, and the recharge-all row shows 2.
		// Restoring another leaves one, and the row is removed. Restoring the last leaves zero,
		// and the dialog finishes through DoneAction.
		if ( fatigueIDs.Count > 1 )
		{
			if ( rechargeFatiguePlayersItem != null )
			{
				rechargeFatiguePlayersItem.UpdateCount(fatigueIDs.Count);
			}
		} else
		{
			RemoveRechargeAllItem();
		}

		if ( fatigueIDs.Count == 0 )
		{
			DoneAction();
		}
	}
	
	//-------------------------------------------------------------------------------------------------		
	private void StoreAction()
	{
		if ( null != _storeButtonPressedAction )
		{
			_storeButtonPressedAction();
		}

		Close();
	}
	
	//-------------------------------------------------------------------------------------------------		
	public void RestoreAction(string playerID)
	{
		List<string> playerIDList = new List<string>();
		playerIDList.Add(playerID);
		// Buys one energy bar's worth of stamina for just this player; the result comes back to
		// OnRestoreComplete with the player ID.
		GameActions.StoreActions.PurchasePlayerStaminaForEnergyBar(1, playerIDList, OnRestoreComplete );
	}
		
	//-------------------------------------------------------------------------------------------------		
	private void OnRestoreComplete(string playerID, bool success)
	{
		if ( success )
		{
			RemoveRosterFatigueItem(playerID);
			
			if ( null != _restorePressedAction )
			{
				_restorePressedAction(playerID);
			}
		} else
		{
			if ( null != _storeButtonPressedAction )
			{
				StoreAction();
			}
		}
	}
	
	//-------------------------------------------------------------------------------------------------		
	public void RestoreAllAction()
	{
		// Spends one bar per listed player, so three fatigued players cost 3.
		GameActions.StoreActions.PurchasePlayerStaminaForEnergyBar(fatigueIDs.Count, fatigueIDs, OnRestoreAllComplete );
	}
	
	//-------------------------------------------------------------------------------------------------		
	private void OnRestoreAllComplete(string playerID, bool success)
	{
		if ( success )
		{
			DoneAction();
			
			if ( null != _restorePressedAction )
			{
				// An empty string is passed in place of a single player ID. This call comes after
				// DoneAction has already closed the dialog.
				_restorePressedAction(string.Empty);
			}
		} else
		{
			if ( null != _storeButtonPressedAction )
			{
				StoreAction();
			}
		}
	}

	//-------------------------------------------------------------------------------------------------		
	public void DoneAction()
	{
		if ( null != _userDoneAction )
		{
			_userDoneAction();
		}
		
		Close();
	}
}
