/*
 * Controls the stats section header: tab changes, the two rows of player subheader buttons and the
 * achievements help flyout. Tab 2 shows the offense subheader row and tab 3 the defense row. Each
 * row remembers its own selected index, which UpdateSubheader turns into one visible foreground
 * per row. Subheader handlers play a click only when the choice changes, store the new index,
 * refresh the foregrounds and ask ShellManager to show the batters or pitchers menu for that
 * index.
 */
using UnityEngine;

public class StatsHeader : ShellHeader
{
	public Transform StatsAchievementsHeaderLocation;
	
	/// <summary>
	/// Created in Init and switched on or off every frame by Update.
	/// </summary>
	private GameObject helpItem;
	
	public GameObject PlayersSubheaderOffense = null;
	public GameObject PlayersSubheaderDefense = null;
	public GameObject[] PlayersSubheaderForegroundsOffense = null;
	public GameObject[] PlayersSubheaderForegroundsDefense = null;
	/// <summary>
	/// Selected subheader index for each row; the foreground arrays are indexed by these.
	/// </summary>
	private int currentPlayersSubheaderOffense = 0;
	private int currentPlayersSubheaderDefense = 0;

	public override void Init()
	{
		base.Init();
		// Update toggles this item every frame, so it is set up here first.
		helpItem = ShellManager.Instance.SetupHelpItem(StatsAchievementsHeaderLocation);
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		// Only the offense choice is reset on entering; the defense choice carries over.
		currentPlayersSubheaderOffense = 0;
	}

	public void Update()
	{
		// The flyout shows only while the user still needs the achievements help, a secondary menu
		// is open and that menu is not the achievements menu.
		bool showFlyout = AppManager.Instance.UserData.DoesUserNeedCollectAchievementsHelp();
		if(showFlyout && ShellManager.Instance.SecondaryMenuOn)
		{
			if(ShellManager.Instance.IsActiveMenuAchievementsMenu())
			{
				helpItem.SetActive(false);
			}
			else
			{
				helpItem.SetActive(true);
			}
		}
		else
		{
			helpItem.SetActive(false);
		}
	}

	void GamesStatsPressed()
	{
		ShellManager.Instance.StatsGamesPressed();
	}

	void TeamStatsPressed()
	{
		ShellManager.Instance.StatsTeamPressed();
	}

	void StatsBattersPressed()
	{
		// Opens the menu with the remembered category, then syncs the foregrounds.
		ShellManager.Instance.StatsBattersPressed(currentPlayersSubheaderOffense);
		UpdateSubheader();
	}

	void StatsSubheader1PressedOffense()
	{
		// The click sounds only on a change; pressing the active button again still refreshes the
		// menu.
		if (currentPlayersSubheaderOffense != 0)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderOffense = 0;
		UpdateSubheader();
		ShellManager.Instance.StatsBattersPressed(currentPlayersSubheaderOffense);
	}
	
	void StatsSubheader2PressedOffense()
	{
		if (currentPlayersSubheaderOffense != 1)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderOffense = 1;
		UpdateSubheader();
		ShellManager.Instance.StatsBattersPressed(currentPlayersSubheaderOffense);
	}
	
	void StatsSubheader3PressedOffense()
	{
		if (currentPlayersSubheaderOffense != 2)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderOffense = 2;
		UpdateSubheader();
		ShellManager.Instance.StatsBattersPressed(currentPlayersSubheaderOffense);
	}
	
	void StatsSubheader4PressedOffense()
	{
		if (currentPlayersSubheaderOffense != 3)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderOffense = 3;
		UpdateSubheader();
		ShellManager.Instance.StatsBattersPressed(currentPlayersSubheaderOffense);
	}
	
	void StatsSubheader5PressedOffense()
	{
		if (currentPlayersSubheaderOffense != 4)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderOffense = 4;
		UpdateSubheader();
		ShellManager.Instance.StatsBattersPressed(currentPlayersSubheaderOffense);
	}
	
	void StatsPitchersPressed()
	{
		// Unlike StatsBattersPressed, this does not refresh the subheader foregrounds itself.
		ShellManager.Instance.StatsPitchersPressed(currentPlayersSubheaderDefense);
	}

	void StatsSubheader1PressedDefense()
	{
		// Mirrors the offense handlers but drives the pitchers menu and the defense index.
		if (currentPlayersSubheaderDefense != 0)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderDefense = 0;
		UpdateSubheader();
		ShellManager.Instance.StatsPitchersPressed(currentPlayersSubheaderDefense);
	}
	
	void StatsSubheader2PressedDefense()
	{
		if (currentPlayersSubheaderDefense != 1)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderDefense = 1;
		UpdateSubheader();
		ShellManager.Instance.StatsPitchersPressed(currentPlayersSubheaderDefense);
	}
	
	void StatsSubheader3PressedDefense()
	{
		if (currentPlayersSubheaderDefense != 2)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderDefense = 2;
		UpdateSubheader();
		ShellManager.Instance.StatsPitchersPressed(currentPlayersSubheaderDefense);
	}
	
	void StatsSubheader4PressedDefense()
	{
		if (currentPlayersSubheaderDefense != 3)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderDefense = 3;
		UpdateSubheader();
		ShellManager.Instance.StatsPitchersPressed(currentPlayersSubheaderDefense);
	}
	
	void StatsSubheader5PressedDefense()
	{
		if (currentPlayersSubheaderDefense != 4)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		currentPlayersSubheaderDefense = 4;
		UpdateSubheader();
		ShellManager.Instance.StatsPitchersPressed(currentPlayersSubheaderDefense);
	}
	
	void StatsAchievementsPressed()
	{
		ShellManager.Instance.StatsAchievementsPressed();
	}

	public override void SetActiveTabIndex(int index)
	{
		base.SetActiveTabIndex(index);

		// Subheader handling is skipped entirely when no offense subheader is assigned.
		if ( PlayersSubheaderOffense != null )
		{
			switch (index)
			{
				// Tab 2 is the offense player tab and tab 3 the defense one; they share the
				// subheader area, so showing one row hides the other.
				case 2:
					PlayersSubheaderOffense.SetActive(true);
					PlayersSubheaderDefense.SetActive(false);
					UpdateSubheader();
					break;
				case 3:
					PlayersSubheaderDefense.SetActive(true);
					PlayersSubheaderOffense.SetActive(false);
					UpdateSubheader();
					break;
				default:
					PlayersSubheaderOffense.SetActive(false);
					PlayersSubheaderDefense.SetActive(false);
					break;
			}
		}
	}
	
	void UpdateSubheader()
	{
		// All foregrounds are hidden first so that exactly one per row stays visible; an index
		// outside the array leaves that row with none.
		foreach(GameObject headerBG in PlayersSubheaderForegroundsOffense)
		{
            headerBG.SetActive(false);
		}
		if ( (currentPlayersSubheaderOffense >= 0) && (currentPlayersSubheaderOffense < PlayersSubheaderForegroundsOffense.Length) )
		{
			PlayersSubheaderForegroundsOffense[currentPlayersSubheaderOffense].SetActive(true);
		}

		foreach(GameObject headerBG in PlayersSubheaderForegroundsDefense)
		{
            headerBG.SetActive(false);
		}
		if ( (currentPlayersSubheaderDefense >= 0) && (currentPlayersSubheaderDefense < PlayersSubheaderForegroundsDefense.Length) )
		{
			PlayersSubheaderForegroundsDefense[currentPlayersSubheaderDefense].SetActive(true);
		}
	}
}
