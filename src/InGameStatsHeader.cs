/// <summary>
/// Drives the in-game stats header. Five tab handlers and ten subheader handlers record which table
/// is shown, then ask dialogInGameStats.ChangeTable to rebuild it from the tab and a subheader
/// index. The tab is kept in currentActiveTab as an int cast from EStatsType. The offense and
/// defense subheaders each keep their own selected index, so switching between an offense tab and a
/// defense tab brings back the last choice on that side. SetActiveTabIndex shows the subheader
/// group that fits the tab, and UpdateSubheader highlights the chosen entry in both groups.
/// </summary>
public class InGameStatsHeader : ShellHeader
{
	public DialogInGameStats dialogInGameStats;
	
	public UnityEngine.Transform StatsAchievementsHeaderLocation;
	
	private UnityEngine.GameObject helpItem;
	/// <summary>
	/// Holds an EStatsType value as an int and starts on Teams, matching OnStart.
	/// </summary>
	private int currentActiveTab = (int)EStatsType.Teams;
	
	/// <summary>
	/// Roots of the offense and defense subheader groups; SetActiveTabIndex shows at most one of
	/// them at a time.
	/// </summary>
	public UnityEngine.GameObject PlayersSubheaderOffense;
	public UnityEngine.GameObject PlayersSubheaderDefense;
	/// <summary>
	/// One foreground per subheader entry; UpdateSubheader turns on only the one at the matching
	/// current index.
	/// </summary>
	public UnityEngine.GameObject[] PlayersSubheaderForegroundsOffense;
	public UnityEngine.GameObject[] PlayersSubheaderForegroundsDefense;
	/// <summary>
	/// Selected entry in each group, set to 0 through 4 by the press handlers, so offense and
	/// defense tabs each remember their own choice.
	/// </summary>
	int currentPlayersSubheaderOffense;
	int currentPlayersSubheaderDefense;

	public void OnStart()
	{		
		// Only the offense index is reset here; the defense index keeps whatever value it already
		// had.
		this.currentPlayersSubheaderOffense = 0;
		this.currentActiveTab = (int)EStatsType.Teams;
		// For Teams this hides both groups, and UpdateSubheader still refreshes the highlights so
		// they are correct when a player tab is opened later.
		SetActiveTabIndex(this.currentActiveTab);
		UpdateSubheader();
	}

	
	private void YourOffAction() 
	{
		// The click sounds only on a real tab change; pressing the active tab again still rebuilds
		// the table, just silently.
		if (currentActiveTab != (int) EStatsType.YourOffense) 
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentActiveTab = (int) EStatsType.YourOffense;
		SetActiveTabIndex(currentActiveTab);
		UpdateSubheader();

		// Offense tabs pass the offense index and defense tabs pass the defense index, so the Your
		// and Their views of the same side share one selection.
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderOffense);
	}
	
	private void YourDefAction() 
	{
		if (currentActiveTab != (int) EStatsType.YourDefense) 
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentActiveTab = (int) EStatsType.YourDefense;
		SetActiveTabIndex(currentActiveTab);
		UpdateSubheader();
		
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderDefense);
	}
	
	private void TheirOffAction() 
	{
		if (currentActiveTab != (int) EStatsType.TheirOffense) 
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentActiveTab = (int) EStatsType.TheirOffense;
		SetActiveTabIndex(currentActiveTab);
		UpdateSubheader();
		
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderOffense);
	}
	
	private void TheirDefAction() 
	{
		if (currentActiveTab != (int) EStatsType.TheirDefense) 
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentActiveTab = (int) EStatsType.TheirDefense;
		SetActiveTabIndex(currentActiveTab);
		UpdateSubheader();
		
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderDefense);
	}
	
	/// <summary>
	/// Teams has no subheader, so this handler skips UpdateSubheader and always passes 0 as the
	/// index.
	/// </summary>
	private void TeamsAction() 
	{
		if (currentActiveTab != (int) EStatsType.Teams) 
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentActiveTab = (int) EStatsType.Teams;
		SetActiveTabIndex(currentActiveTab);
	
		dialogInGameStats.ChangeTable(currentActiveTab, 0);		
	}


	/// <summary>
	/// Each press handler maps its button to a fixed index (button 1 to 0 through button 5 to 4),
	/// refreshes the highlights and rebuilds the table for whatever tab is current.
	/// </summary>
	private void StatsSubheader1PressedOffense()
	{
		if(currentPlayersSubheaderOffense != 0)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderOffense = 0;
		UpdateSubheader();
		
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderOffense);
	}
	private void StatsSubheader2PressedOffense()
	{
		if(currentPlayersSubheaderOffense != 1)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}		
		currentPlayersSubheaderOffense = 1;
		UpdateSubheader();
		
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderOffense);
	}
	private void StatsSubheader3PressedOffense()
	{
		if(currentPlayersSubheaderOffense != 2)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderOffense = 2;
		UpdateSubheader();
		
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderOffense);
	}
	private void StatsSubheader4PressedOffense()
	{		
		if(currentPlayersSubheaderOffense != 3)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderOffense = 3;
		UpdateSubheader();
		
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderOffense);
	}
	private void StatsSubheader5PressedOffense()
	{
		if(currentPlayersSubheaderOffense != 4)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderOffense = 4;
		UpdateSubheader();
		
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderOffense);
	}
	
	/// <summary>
	/// Same pattern as the offense handlers, but it writes only the defense index; the two indices
	/// never change each other.
	/// </summary>
	private void StatsSubheader1PressedDefense()
	{
		if(currentPlayersSubheaderDefense != 0)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderDefense = 0;
		UpdateSubheader();
		
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderDefense);
	}
	private void StatsSubheader2PressedDefense()
	{
		if(currentPlayersSubheaderDefense != 1)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderDefense = 1;
		UpdateSubheader();
		
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderDefense);
	}	
	private void StatsSubheader3PressedDefense()
	{
		if(currentPlayersSubheaderDefense != 2)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderDefense = 2;
		UpdateSubheader();
		
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderDefense);
	}
	private void StatsSubheader4PressedDefense()
	{
		if(currentPlayersSubheaderDefense != 3)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderDefense = 3;
		UpdateSubheader();
		
		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderDefense);
	}
	private void StatsSubheader5PressedDefense()
	{
		if(currentPlayersSubheaderDefense != 4)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderDefense = 4;
		UpdateSubheader();

		dialogInGameStats.ChangeTable(currentActiveTab, currentPlayersSubheaderDefense);
	}

	/// <summary>
	/// Lets the base class switch the tab, then shows the offense group for offense tabs, the
	/// defense group for defense tabs, or neither for Teams. An index outside these cases leaves
	/// both groups as they were.
	/// </summary>
	public override void SetActiveTabIndex(int index)
	{
		base.SetActiveTabIndex(index);		
		if(PlayersSubheaderOffense != null)
		{
			switch( (EStatsType) index )
			{
				case EStatsType.YourOffense:					
					PlayersSubheaderOffense.SetActive(true);
					PlayersSubheaderDefense.SetActive(false);
					UpdateSubheader();					
					break;
				case EStatsType.YourDefense:				
					PlayersSubheaderDefense.SetActive(true);
					PlayersSubheaderOffense.SetActive(false);
					UpdateSubheader();				
					break;
				case EStatsType.TheirOffense:
					PlayersSubheaderOffense.SetActive(true);
					PlayersSubheaderDefense.SetActive(false);
					UpdateSubheader();				
					break;
				case EStatsType.TheirDefense:
					PlayersSubheaderDefense.SetActive(true);
					PlayersSubheaderOffense.SetActive(false);
					UpdateSubheader();
					break;
				case EStatsType.Teams:
					PlayersSubheaderOffense.SetActive(false);
					PlayersSubheaderDefense.SetActive(false);
					break;
			}
		}
	}
	
	/// <summary>
	/// Clears every foreground in both groups, then lights the one at each current index. For
	/// example, offense index 2 with five foregrounds turns on element 2 only, while an index
	/// outside 0 to Length-1 leaves that whole group dark.
	/// </summary>
	void UpdateSubheader()
	{
		foreach(UnityEngine.GameObject go in PlayersSubheaderForegroundsOffense)
		{
			go.SetActive(false);
		}
		if( currentPlayersSubheaderOffense >= 0 && currentPlayersSubheaderOffense < PlayersSubheaderForegroundsOffense.Length)
		{
			PlayersSubheaderForegroundsOffense[currentPlayersSubheaderOffense].SetActive(true);
		}
		
		foreach(UnityEngine.GameObject go in PlayersSubheaderForegroundsDefense)
		{
			go.SetActive(false);
		}
		if( currentPlayersSubheaderDefense >= 0 && currentPlayersSubheaderDefense < PlayersSubheaderForegroundsDefense.Length)
		{
			PlayersSubheaderForegroundsDefense[currentPlayersSubheaderDefense].SetActive(true);
		}
		
	}
}
