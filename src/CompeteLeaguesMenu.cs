/*
 * A compete menu with an empty table: Init initializes the table and refreshes, and Refresh runs
 * only the base ShellMenu refresh without adding rows.
 */
using UnityEngine;

public class CompeteLeaguesMenu : ShellMenu
{
	[SerializeField] public UIVTable 	table = null;
	
	[SerializeField] public GameObject headerPrefab = null;
	
    public override void Init()
    {
        base.Init();
		table.Init();
		Refresh();
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnExit()
	{
		base.OnExit();
	}

    public override void Refresh()
    {
        base.Refresh();
    }
}
