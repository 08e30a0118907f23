/*
 * Fills a level-up prize dialog with a title, a status line, a prizes heading and four prize
 * slots, then closes on OK. Setup is the single entry point. It attaches the caller's callback to
 * the dialog's OnClose and writes the text labels. For each slot it reads one RewardData, sets the
 * slot's name text and switches each of the slot's ten icons on or off. Every UI reference is
 * optional, and an unassigned label or icon is skipped without error. OKButtonAction only closes
 * the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DialogPostLevelUpPrize : UIDialog
{
	/// <summary>
	/// Setup overwrites this label with the localized "OK" string, so any text set in the scene is
	/// replaced.
	/// </summary>
	public UILabel ButtonOKLabel;
	public UILabel OverallTitleLabel;
	public UILabel StatusLine1Label;

	public UILabel PrizesTitleLabel;

	/// <summary>
	/// Prize slot 1: this label and the ten icons below it show rewards[0]. Slots 2, 3 and 4 repeat
	/// the same set of fields for rewards[1], rewards[2] and rewards[3].
	/// </summary>
	public UILabel Prize1TextLabel;
	public GameObject Prize1HardCurrencyIcon;
	public GameObject Prize1SoftCurrencyIcon;
	public GameObject Prize1BonusGameIcon;
	public GameObject Prize1IceWrapIcon;
	public GameObject Prize1EnergyBarIcon;
	public GameObject Prize1FranchisePlayerCoinIcon;
	public GameObject Prize1NumberOnePickIcon;
	public GameObject Prize1FirstRoundPickIcon;
	public GameObject Prize1SecondRoundPickIcon;
	public GameObject Prize1LateRoundPickIcon;
	/// <summary>
	/// Slot 2 fields, filled from rewards[1].
	/// </summary>
	public UILabel Prize2TextLabel;
	public GameObject Prize2HardCurrencyIcon;
	public GameObject Prize2SoftCurrencyIcon;
	public GameObject Prize2BonusGameIcon;
	public GameObject Prize2IceWrapIcon;
	public GameObject Prize2EnergyBarIcon;
	public GameObject Prize2FranchisePlayerCoinIcon;
	public GameObject Prize2NumberOnePickIcon;
	public GameObject Prize2FirstRoundPickIcon;
	public GameObject Prize2SecondRoundPickIcon;
	public GameObject Prize2LateRoundPickIcon;
	/// <summary>
	/// Slot 3 fields, filled from rewards[2].
	/// </summary>
	public UILabel Prize3TextLabel;
	public GameObject Prize3HardCurrencyIcon;
	public GameObject Prize3SoftCurrencyIcon;
	public GameObject Prize3BonusGameIcon;
	public GameObject Prize3IceWrapIcon;
	public GameObject Prize3EnergyBarIcon;
	public GameObject Prize3FranchisePlayerCoinIcon;
	public GameObject Prize3NumberOnePickIcon;
	public GameObject Prize3FirstRoundPickIcon;
	public GameObject Prize3SecondRoundPickIcon;
	public GameObject Prize3LateRoundPickIcon;
	/// <summary>
	/// Slot 4 fields, filled from rewards[3].
	/// </summary>
	public UILabel Prize4TextLabel;
	public GameObject Prize4HardCurrencyIcon;
	public GameObject Prize4SoftCurrencyIcon;
	public GameObject Prize4BonusGameIcon;
	public GameObject Prize4IceWrapIcon;
	public GameObject Prize4EnergyBarIcon;
	public GameObject Prize4FranchisePlayerCoinIcon;
	public GameObject Prize4NumberOnePickIcon;
	public GameObject Prize4FirstRoundPickIcon;
	public GameObject Prize4SecondRoundPickIcon;
	public GameObject Prize4LateRoundPickIcon;
	
	/// <summary>
	/// Precondition: a non-null rewards list must hold at least four entries. Indexes 0 to 3 are
	/// read without a count check, and List indexing past Count throws ArgumentOutOfRangeException.
	/// Entries after the fourth are ignored. A null list leaves every prize slot as it was in the
	/// scene, while the titles and the status line are still written.
	/// </summary>
	public void Setup(string overallTitle, string status1Str, string prizesTitle, List<RewardData> rewards, Action _okButtonAction)
	{
		// The callback is added with += rather than assigned, so calling Setup again on the same
		// dialog subscribes it a second time alongside the first.
		OnClose += _okButtonAction;
		
		if (ButtonOKLabel != null)
		{
			ButtonOKLabel.text = Zenmetor.Localization.Strings.GetString("OK");
		}
		
		if (OverallTitleLabel != null)
		{
			OverallTitleLabel.text = overallTitle;
		}

		if (PrizesTitleLabel != null)
		{
			PrizesTitleLabel.text = prizesTitle;
		}
		
		if (rewards != null)
		{
			// All four entries are read up front, so a list shorter than four fails here before
			// slot 1 is touched.
			RewardData r1 = rewards[0];
			RewardData r2 = rewards[1];
			RewardData r3 = rewards[2];
			RewardData r4 = rewards[3];
			
			// Setup Prize 1
			if (Prize1TextLabel != null)
			{
				Prize1TextLabel.text = r1.GetNameFromQuantityTypeAndID();
			}
			
			// Each icon's active state is written from its own predicate, true or false, so a
			// reused dialog shows no icon left over from an earlier reward. The ice-wrap icon
			// follows IsAudible. Slots 2 to 4 repeat this exact pattern.
			if (Prize1BonusGameIcon != null)
			{
				Prize1BonusGameIcon.SetActive(r1.IsBonusGame());
			}
			
			if (Prize1IceWrapIcon != null)
			{
				Prize1IceWrapIcon.SetActive(r1.IsAudible());
			}
			
			if (Prize1EnergyBarIcon != null)
			{
				Prize1EnergyBarIcon.SetActive(r1.IsEnergyBar());
			}
			
			if (Prize1FranchisePlayerCoinIcon != null)
			{
				Prize1FranchisePlayerCoinIcon.SetActive(r1.IsFranchisePlayerCoin());
			}
			
			if (Prize1NumberOnePickIcon != null)
			{
				Prize1NumberOnePickIcon.SetActive(r1.IsNumberOneDraftPick());
			}
			
			if (Prize1FirstRoundPickIcon != null)
			{
				Prize1FirstRoundPickIcon.SetActive(r1.IsFirstRoundDraftPick());
			}
			
			if (Prize1SecondRoundPickIcon != null)
			{
				Prize1SecondRoundPickIcon.SetActive(r1.IsSecondRoundDraftPick());
			}
			
			if (Prize1LateRoundPickIcon != null)
			{
				Prize1LateRoundPickIcon.SetActive(r1.IsLateRoundDraftPick());
			}
			
			if (Prize1HardCurrencyIcon != null)
			{
				Prize1HardCurrencyIcon.SetActive(r1.IsHardCurrency());
			}
			
			if (Prize1SoftCurrencyIcon != null)
			{
				Prize1SoftCurrencyIcon.SetActive(r1.IsSoftCurrency());
			}

			// Setup Prize 2
			if (Prize2TextLabel != null)
			{
				// Slot 2 mirrors slot 1 using r2.
				Prize2TextLabel.text = r2.GetNameFromQuantityTypeAndID();
			}
			
			if (Prize2BonusGameIcon != null)
			{
				Prize2BonusGameIcon.SetActive(r2.IsBonusGame());
			}
			
			if (Prize2IceWrapIcon != null)
			{
				Prize2IceWrapIcon.SetActive(r2.IsAudible());
			}
			
			if (Prize2EnergyBarIcon != null)
			{
				Prize2EnergyBarIcon.SetActive(r2.IsEnergyBar());
			}
			
			if (Prize2FranchisePlayerCoinIcon != null)
			{
				Prize2FranchisePlayerCoinIcon.SetActive(r2.IsFranchisePlayerCoin());
			}
			
			if (Prize2NumberOnePickIcon != null)
			{
				Prize2NumberOnePickIcon.SetActive(r2.IsNumberOneDraftPick());
			}
			
			if (Prize2FirstRoundPickIcon != null)
			{
				Prize2FirstRoundPickIcon.SetActive(r2.IsFirstRoundDraftPick());
			}
			
			if (Prize2SecondRoundPickIcon != null)
			{
				Prize2SecondRoundPickIcon.SetActive(r2.IsSecondRoundDraftPick());
			}
			
			if (Prize2LateRoundPickIcon != null)
			{
				Prize2LateRoundPickIcon.SetActive(r2.IsLateRoundDraftPick());
			}
			
			if (Prize2HardCurrencyIcon != null)
			{
				Prize2HardCurrencyIcon.SetActive(r2.IsHardCurrency());
			}
			
			if (Prize2SoftCurrencyIcon != null)
			{
				Prize2SoftCurrencyIcon.SetActive(r2.IsSoftCurrency());
			}
			
			// Setup Prize 3
			if (Prize3TextLabel != null)
			{
				// Slot 3 mirrors slot 1 using r3.
				Prize3TextLabel.text = r3.GetNameFromQuantityTypeAndID();
			}
			
			if (Prize3BonusGameIcon != null)
			{
				Prize3BonusGameIcon.SetActive(r3.IsBonusGame());
			}
			
			if (Prize3IceWrapIcon != null)
			{
				Prize3IceWrapIcon.SetActive(r3.IsAudible());
			}
			
			if (Prize3EnergyBarIcon != null)
			{
				Prize3EnergyBarIcon.SetActive(r3.IsEnergyBar());
			}
			
			if (Prize3FranchisePlayerCoinIcon != null)
			{
				Prize3FranchisePlayerCoinIcon.SetActive(r3.IsFranchisePlayerCoin());
			}
			
			if (Prize3NumberOnePickIcon != null)
			{
				Prize3NumberOnePickIcon.SetActive(r3.IsNumberOneDraftPick());
			}
			
			if (Prize3FirstRoundPickIcon != null)
			{
				Prize3FirstRoundPickIcon.SetActive(r3.IsFirstRoundDraftPick());
			}
			
			if (Prize3SecondRoundPickIcon != null)
			{
				Prize3SecondRoundPickIcon.SetActive(r3.IsSecondRoundDraftPick());
			}
			
			if (Prize3LateRoundPickIcon != null)
			{
				Prize3LateRoundPickIcon.SetActive(r3.IsLateRoundDraftPick());
			}
			
			if (Prize3HardCurrencyIcon != null)
			{
				Prize3HardCurrencyIcon.SetActive(r3.IsHardCurrency());
			}
			
			if (Prize3SoftCurrencyIcon != null)
			{
				Prize3SoftCurrencyIcon.SetActive(r3.IsSoftCurrency());
			}
			
			// Setup Prize 4
			if (Prize4TextLabel != null)
			{
				// Slot 4 mirrors slot 1 using r4.
				Prize4TextLabel.text = r4.GetNameFromQuantityTypeAndID();
			}

			if (Prize4BonusGameIcon != null)
			{
				Prize4BonusGameIcon.SetActive(r4.IsBonusGame());
			}
			
			if (Prize4IceWrapIcon != null)
			{
				Prize4IceWrapIcon.SetActive(r4.IsAudible());
			}
			
			if (Prize4EnergyBarIcon != null)
			{
				Prize4EnergyBarIcon.SetActive(r4.IsEnergyBar());
			}
			
			if (Prize4FranchisePlayerCoinIcon != null)
			{
				Prize4FranchisePlayerCoinIcon.SetActive(r4.IsFranchisePlayerCoin());
			}
			
			if (Prize4NumberOnePickIcon != null)
			{
				Prize4NumberOnePickIcon.SetActive(r4.IsNumberOneDraftPick());
			}
			
			if (Prize4FirstRoundPickIcon != null)
			{
				Prize4FirstRoundPickIcon.SetActive(r4.IsFirstRoundDraftPick());
			}
			
			if (Prize4SecondRoundPickIcon != null)
			{
				Prize4SecondRoundPickIcon.SetActive(r4.IsSecondRoundDraftPick());
			}
			
			if (Prize4LateRoundPickIcon != null)
			{
				Prize4LateRoundPickIcon.SetActive(r4.IsLateRoundDraftPick());
			}
			
			if (Prize4HardCurrencyIcon != null)
			{
				Prize4HardCurrencyIcon.SetActive(r4.IsHardCurrency());
			}
			
			if (Prize4SoftCurrencyIcon != null)
			{
				Prize4SoftCurrencyIcon.SetActive(r4.IsSoftCurrency());
			}
		}
		
		// The status line is written last and outside the rewards check, so it updates even when
		// rewards is null.
		if (StatusLine1Label != null)
		{
			StatusLine1Label.text = status1Str;
		}
	}
	
	/// <summary>
	/// Bound to the OK button. It does not invoke the Setup callback itself; it only closes the
	/// dialog, whose OnClose now carries that callback.
	/// </summary>
	public void OKButtonAction()
	{
		Close();
	}
}
