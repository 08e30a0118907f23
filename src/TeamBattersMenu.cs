/*
 * Builds the offense roster menu as one scrolling table: franchise players with a coin counter
 * and, while the franchise list is shorter than HardCurrencyCost, a slots item, then
 * skill-position and offensive-line starters from the roster, then inactive offensive players.
 * Refresh rebuilds the table from scratch; OnEnter only updates the counter items kept from the
 * last Refresh.
 */
using System;
using UnityEngine;

public class TeamBattersMenu : TeamMenu
{
	public GameObject ownedPlayerPrefab;

	public GameObject coinsCountPrefab;
	public GameObject slotsPrefab;

	private FranchiseCoinsItem coinsItem;
	private FranchiseSlotsInfo slotsItem;

	public override void Init()
	{
		base.Init();
		// Also stored on ShellManager.Instance as the current team menu.
		State = TeamMenuType.BattersMenu;
		ShellManager.Instance.currentTeamMenu = State;
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		if ( coinsItem != null )
		{
			coinsItem.UpdateCount();
		}
		
		if ( slotsItem != null )
		{
			slotsItem.UpdateCount();
		}
	}

	public override void Refresh()
	{
		RosterData roster = AppManager.Instance.UserData.RosterData;
		
		// The table is emptied and the selection reset, so rows appear in the order the Add calls
		// below run.
		selectedPlayerID = null;
		
		table.Clear();
		table.SetScrollY( 0 );
		
		AddRosterTitle( Zenmetor.Localization.Strings.GetString( "Franchise Players" ) );

		AddCoinsItem();
		
		FranchiseRosterData franchiseRoster = AppManager.Instance.UserData.FranchiseRosterData;
		FranchisePlayers franchisePlayers = AppManager.Instance.Configuration.FranchisePlayers;
		
		for ( int i = 0; i < franchiseRoster.Players.Count; ++i )
		{
			AddOwnedPlayer( franchiseRoster.Players[ i ] );
		}
		
		// The slots item appears only while owned franchise players are fewer than the entries in
		// HardCurrencyCost.
		if ( franchiseRoster.Players.Count < franchisePlayers.HardCurrencyCost.Length )
		{
			AddSlotsItem();
		}

		AddRosterTitle( Zenmetor.Localization.Strings.GetString( "Skill Positions" ) );
		
		int count = RosterData.aRosterPositionsSkillPositions.Length;
		for ( int i = 0; i < count; ++i )
		{
			// With no roster, both starter sections keep their titles but get no rows.
			if ( roster != null )
			{
				AddRosterItem( roster.GetID( RosterData.aRosterPositionsSkillPositions[i] ) );
			}			
		}
		
		AddRosterTitle( Zenmetor.Localization.Strings.GetString( "Offensive Line" ) );
		
		count = RosterData.aRosterPositionsOffensiveLine.Length;
		for ( int i = 0; i < count; ++i )
		{
			if ( roster != null )
			{
				AddRosterItem( roster.GetID( RosterData.aRosterPositionsOffensiveLine[i] ) );
			}
		}

		AddRosterTitle( Zenmetor.Localization.Strings.GetString( "Inactives" ) );
		foreach ( string playerId in AppManager.Instance.UserData.InactivePlayers.PlayerIds )
		{
			PlayerData playerData = AppManager.Instance.PlayerDataList.getByID( playerId );
			// Only inactive players whose position counts as offense are listed.
			if ( PlayerPositions.IsOffense( playerData.PlayerPosition ) == true )
			{
				AddRosterItem( playerId );
			}
		}
	}
	
	/// <summary>
	/// The clone joins the table only if it carries a FranchisePlayerItem.
	/// </summary>
	void AddOwnedPlayer( FranchiseRosterPlayer player )
	{
		GameObject instance = (GameObject) GameObject.Instantiate( ownedPlayerPrefab );
		
		if ( instance != null )
		{
			FranchisePlayerItem itemData = instance.GetComponent<FranchisePlayerItem>();
			
			if ( itemData != null )
			{
				itemData.Set( player );
				
				table.AddItem( instance, null );
				ShellMenu.SetForwardEventsTarget( instance, table.gameObject );
			}
		}
	}
		
	void AddCoinsItem()
	{
		GameObject instance = (GameObject)GameObject.Instantiate( coinsCountPrefab );
		
		if ( instance != null )
		{
			table.AddItem( instance, null );
			ShellMenu.SetForwardEventsTarget( instance, table.gameObject );
			
			// coinsItem and slotsItem are kept so OnEnter can update their counts without a
			// rebuild.
			coinsItem = instance.GetComponent<FranchiseCoinsItem>();
			if( coinsItem != null )
			{
				coinsItem.UpdateCount();
			}
		}
	}
			
	void AddSlotsItem()
	{
		GameObject instance = (GameObject)GameObject.Instantiate(slotsPrefab);
		
		if(instance != null)
		{
			table.AddItem(instance, null);
			ShellMenu.SetForwardEventsTarget(instance, table.gameObject);
			
			slotsItem = instance.GetComponent<FranchiseSlotsInfo>();
			if(slotsItem != null)
			{
				slotsItem.UpdateCount();
			}
		}
	}
}
