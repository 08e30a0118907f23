/*
 * Header for the sets screen that passes its three buttons to the shell manager's sets, search and
 * wishlist handlers and shows an interstitial on exit.
 */
using UnityEngine;

public class SetsHeader : ShellHeader {

	public override void Init()
	{
		base.Init();
	}
		
	public override void OnEnter()
	{
		base.OnEnter();
	}
	
	
	public override void OnExit()
	{
		base.OnExit();
		AppManager.Instance.ShowInterstitial("Store Close");
	}
	
	public void TradesAction()
	{
		ShellManager.Instance.SetsPressed();
	}
	
	public void SearchAction()
	{
		ShellManager.Instance.SearchPressed();
	}
	
	public void WishlistAction()
	{
		ShellManager.Instance.WishlistPressed();
	}
}
