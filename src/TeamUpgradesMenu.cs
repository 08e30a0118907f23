/*
 * Team menu whose constructor, Init and Refresh all do nothing.
 */
using UnityEngine;

public class TeamUpgradesMenu : TeamMenu 
{
	public TeamUpgradesMenu ()
	{
	}
	
	public override void Init ()
	{		
		
	}
	
	public override void Refresh ()
	{
	
	}
}
