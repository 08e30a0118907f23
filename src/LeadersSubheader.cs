/*
 * Switches the leaders screen's daily and weekly subheader tabs: each action sets the two flags to
 * opposite values, shows the matching active and inactive state objects, and then tells
 * leadersScreen to load that period.
 */
using UnityEngine;
using Persistence;

public class LeadersSubheader : ShellHeader
{
    public LeadersScreen leadersScreen = null;
    public GameObject weeklyActiveState;
    public GameObject weeklyInactiveState;
    public GameObject dailyActiveState;
    public GameObject dailyInactiveState;

    private bool weeklyActive = false;
    private bool dailyActive = true;

    public void WeeklyAction()
    {
        weeklyActive = true;
        dailyActive = false;

        // A state pair is updated only when both of its objects are assigned.
        if (weeklyActiveState != null && weeklyInactiveState != null)
        {
            weeklyActiveState.SetActive(weeklyActive);
            weeklyInactiveState.SetActive(!weeklyActive);
        }

        if (dailyActiveState != null && dailyInactiveState != null)
        {
            dailyActiveState.SetActive(dailyActive);
            dailyInactiveState.SetActive(!dailyActive);
        }

		if(weeklyActive)
		{
        	// leadersScreen has no null check here, so it needs to be assigned before either
        	// action runs; LeadersScreen.OnEnter reaches WeeklyAction when headerIndex is 4.
        	leadersScreen.ShowWeekly();
		}
    }

    public void DailyAction()
    {
	
        dailyActive = true;
        weeklyActive = false;

        if (dailyActiveState != null && dailyInactiveState != null)
        {
            dailyActiveState.SetActive(dailyActive);
            dailyInactiveState.SetActive(!dailyActive);
        }

        if (weeklyActiveState != null && weeklyInactiveState != null)
        {
            weeklyActiveState.SetActive(weeklyActive);
            weeklyInactiveState.SetActive(!weeklyActive);
        }

		if(dailyActive)
		{
        	leadersScreen.ShowDaily();
		}
    }
}
