/*
 * Wishlist screen whose refresh, also run once during init, only empties its table and scrolls it
 * back to the top.
 */
using UnityEngine;

public class WishlistMenu : ShellMenu {
	
	public UIVTable table;
	
	public override void Init()
	{
		base.Init();
		
		if(table != null)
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
		if(table != null)
		{
			table.Clear();
			table.SetScrollY(0);
		}
	}
}
