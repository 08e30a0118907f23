/*
 * Confirms a consumable that was bought or granted as a reward, showing its name and quantity and
 * picking an icon by the item's name. Set prepares the view and stores the callback; OKAction
 * reports true to it, plays a UI sound and closes.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class DialogConsumeablePurchased : UIDialog
{
	public UILabel _title;
	public UILabel _youGot;
	public UILabel _itemInfo;
	private Action<bool> _okAction;

	public GameObject BonusGameIcon;
	public GameObject EnergyBarIcon;
	public GameObject IceWrapIcon;
	public GameObject FranchiseCoinIcon;

	public void Set( string itemInfo, int iLevel, bool bRewardNotAPurchase, Action<bool> okAction )
	{
		if( _title != null )
		{
			// The title is chosen by the reward flag: reward wording when true, purchase wording
			// when false.
			if( bRewardNotAPurchase )	_title.text = Strings.GetString("REWARD COLLECTED");
			else						_title.text = Strings.GetString("BOOST PURCHASED!");
		}
		
		if( _youGot != null )	_youGot.text = Strings.GetString("You Got:");
		if( _itemInfo != null )
		{
			// For itemInfo "Energy Bar" and iLevel 3, the localized name and 3 fill the format,
			// and the whole line is then upper-cased.
			string fmt = Strings.GetString("{0}  Qty: {1}");
			_itemInfo.text = string.Format( fmt, Strings.GetString(itemInfo),iLevel ).ToUpper(); 
		}
		
		// Icons match on the unlocalized itemInfo, so any name other than these four hides every
		// icon. The Audible item uses the IceWrapIcon object.
		bool iconIsBonusGame			= itemInfo == "Bonus Game";
		bool iconIsEnergyBar			= itemInfo == "Energy Bar";
		bool iconIsAudible			    = itemInfo == "Audible";
		bool iconIsFranchiseLevelTicket	= itemInfo == "Franchise Player Coin"; 
		
		if(BonusGameIcon != null)	BonusGameIcon.SetActive(iconIsBonusGame);
		if(EnergyBarIcon != null)	EnergyBarIcon.SetActive(iconIsEnergyBar);
		if(IceWrapIcon != null)	IceWrapIcon.SetActive(iconIsAudible);
		if(FranchiseCoinIcon != null) FranchiseCoinIcon.SetActive(iconIsFranchiseLevelTicket);
		
		_okAction = okAction;
	}

	public void OKAction()
	{
		if( _okAction != null )
		{
			// The callback always receives true.
			_okAction( true );
		}

		AppManager.Instance.GameSoundManager.PlayUISlide();
		Close();
	}
}
