/*
 * Renders one coaching upgrade as a card: localized name and description, current and next
 * percentage bonus, level text, a progress bar split into owned and next-level parts, buy buttons
 * priced for the next level, and one category graphic. Set stores the category, and UpdateItem
 * rebuilds everything from configuration and the user's owned levels, so it can be rerun at any
 * time. A purchase goes through the store action with OnPurchaseFinished as callback, which
 * redraws the card and shows the confirmation dialog.
 */
using System;
using UnityEngine;

public class UpgradeItem : MonoBehaviour
{
	public UILabel UpgradeName;
	public UILabel Description;
	public UILabel CurrentPercentageImprovementLabel;
	public UILabel NextPercentageImprovementLabel;
	public UILabel ImprovementDescriptionLabel;
	public GameObject NextArrowIcon;
	public UILabel Level;
	public UILabel HardCurrencyPrice;
	public UILabel SoftCurrencyPrice;
	public GameObject HardCurrencyBuyButton;
	public GameObject SoftCurrencyBuyButton;
	public GameObject ForegroundBar;
	public GameObject NextLevelBar;
	public GameObject BackgroundBar;
	
	public GameObject UpgradeDBCoachGraphic;
	public GameObject UpgradeDefensiveCoordinatorGraphic;
	public GameObject UpgradeDLineCoachGraphic;
	public GameObject UpgradeLBCoachhGraphic;
	public GameObject UpgradeOLineCoachGraphic;
	public GameObject UpgradeQBCoachGraphic;
	public GameObject UpgradeRBCoachGraphic;
	public GameObject UpgradeSpecialTeamsCoachGraphic;
	public GameObject UpgradeOffensiveCoordinatorGraphic;
	public GameObject UpgradeWRCoachGraphic;

	/// <summary>
	/// Chosen by Set; every later redraw and purchase uses it.
	/// </summary>
	private EUpgradeCategory category;
	
	public void Set( EUpgradeCategory category )
	{
		this.category = category;
		UpdateItem();
	}
	
	public void UpdateItem()
	{
		Upgrade upgrade = AppManager.Instance.Configuration.Upgrades.GetByCategory( category );
		if ( upgrade == null )
		{
			// With no configured upgrade the card is left as it was.
			return;
		}

		UpgradesOwned upgradesOwned = AppManager.Instance.UserData.UpgradesOwned;

		if ( UpgradeName != null )
		{
			UpgradeName.text = Zenmetor.Localization.Strings.GetString( upgrade.Name ).ToUpper();
		}
		
		if ( Description != null )
		{
			Description.text = Zenmetor.Localization.Strings.GetString( upgrade.Description );
		}
		
		int currentLevel = upgradesOwned.GetUpgradeLevel( category );
		// Bonuses grow linearly: level 3 at 2.5 per level shows +7.5% now and +10.0% next.
		float currentImprovement = currentLevel * upgrade.PctImprovementPerLevel;
		float nextImprovement = currentImprovement + upgrade.PctImprovementPerLevel;
		if ( CurrentPercentageImprovementLabel != null )
		{
			CurrentPercentageImprovementLabel.text = string.Format( Zenmetor.Localization.Strings.GetString( "+{0:0.0}%" ), currentImprovement );
		}
		
		// Below the maximum the next bonus and its description are filled in; at the maximum they
		// are hidden.
		if ( currentLevel < AppManager.Instance.Configuration.UpgradeCosts.GetMaxLevel() )
		{
			if ( NextArrowIcon != null )
			{
				NextArrowIcon.SetActive( true );
			}
				
			if ( NextPercentageImprovementLabel != null )
			{
				NextPercentageImprovementLabel.text = string.Format( Zenmetor.Localization.Strings.GetString( "+{0:0.0}%" ), nextImprovement );
			}
			
			if ( ImprovementDescriptionLabel != null )
			{
				ImprovementDescriptionLabel.text = upgrade.ImprovementDescription;
			}
		}
		else
		{
			if ( NextArrowIcon != null )
			{
				NextArrowIcon.SetActive( false );
			}
				
			if ( NextPercentageImprovementLabel != null )
			{
				NextPercentageImprovementLabel.gameObject.SetActive( false );
			}
			
			if ( ImprovementDescriptionLabel != null )
			{
				ImprovementDescriptionLabel.gameObject.SetActive( false );
			}
		}
		
		if ( Level != null && upgradesOwned != null )
		{
			// Shows the owned level over a fixed 9; the bar below also divides by 9.
			Level.text = string.Format( Zenmetor.Localization.Strings.GetString( "{0}/9" ), upgradesOwned.GetUpgradeLevel( category ).ToString() );
			
		}
		// nextLevel above maxLevel means the upgrade is fully bought.
		int upgradeLevel = upgradesOwned.GetUpgradeLevel( category );
		int nextLevel = upgradeLevel + 1;
		int maxLevel = AppManager.Instance.Configuration.UpgradeCosts.GetMaxLevel();
		
		// At the maximum both buy buttons are hidden and the owned part of the bar takes the
		// background's scale, so the bar reads full.
		if ( nextLevel > maxLevel )
		{
			if ( HardCurrencyBuyButton != null )
			{
				HardCurrencyBuyButton.SetActive( false );
			}
			
			if ( SoftCurrencyBuyButton != null )
			{
				SoftCurrencyBuyButton.SetActive( false );
			}
			
			if ( BackgroundBar != null )
			{
				BackgroundBar.SetActive( false );
				if ( NextLevelBar != null ) { NextLevelBar.SetActive( false ); }
				if ( ForegroundBar != null )
				{
					ForegroundBar.transform.localScale = BackgroundBar.transform.localScale;
					ForegroundBar.SetActive( true );
				}
			}
		}
		else
		{
			// Prices come from the next level's cost. In this branch the buy buttons and price
			// labels are used without null checks, so they must be assigned.
			UpgradeCost costNextLevel = AppManager.Instance.Configuration.UpgradeCosts.GetByLevel( nextLevel );
			
			// A button shows only for a price above zero, so a level can be offered for one
			// currency, both or neither.
			if ( costNextLevel.GetHardCurrencyPriceForUser() > 0 )
			{
				HardCurrencyBuyButton.SetActive( true );
				HardCurrencyPrice.text = costNextLevel.GetHardCurrencyPriceForUser().ToString();
			}
			else
			{
				HardCurrencyBuyButton.SetActive( false );
			}
			
			if ( costNextLevel.SoftCurrencyPrice > 0 )
			{
				SoftCurrencyBuyButton.SetActive( true );
				SoftCurrencyPrice.text = costNextLevel.SoftCurrencyPrice.ToString();
			}
			else
			{
				SoftCurrencyBuyButton.SetActive( false );
			}
			
			if ( BackgroundBar != null )
			{
				BackgroundBar.SetActive( true );
				
				Vector3 origPosition = BackgroundBar.transform.localPosition;
				Vector3 origScale = BackgroundBar.transform.localScale;
			
				Vector3 tempNewScale = new Vector3();
				
				if ( ForegroundBar != null )
				{
					// The owned part is level/9 of the background width: level 3 with a background
					// x-scale of 270 gives 90.
					tempNewScale.x = ((float)upgradeLevel / (9.0f) ) * origScale.x;
					tempNewScale.y = origScale.y;
					tempNewScale.z = origScale.z;
					ForegroundBar.transform.localScale = tempNewScale;
					ForegroundBar.SetActive( true );
				}
				
				if ( NextLevelBar != null )
				{
					// The next-level part starts where the owned part ends (origin x + 90 in that
					// example) and is one ninth wide (30).
					Vector3 tempNewPosition = origPosition;
					tempNewPosition.x += tempNewScale.x;
					NextLevelBar.transform.localPosition = tempNewPosition;
					tempNewScale.x = (1.0f / 9.0f) * origScale.x;
					NextLevelBar.transform.localScale = tempNewScale;
					NextLevelBar.SetActive( true );
				}
			}
		}
		
		// All category graphics are hidden first, then the one for this category is shown; a
		// category with no case shows none.
		if ( UpgradeDBCoachGraphic != null ) { UpgradeDBCoachGraphic.SetActive( false ); }
		if ( UpgradeDefensiveCoordinatorGraphic != null ) { UpgradeDefensiveCoordinatorGraphic.SetActive( false ); }
		if ( UpgradeDLineCoachGraphic != null ) { UpgradeDLineCoachGraphic.SetActive( false ); }
		if ( UpgradeLBCoachhGraphic != null ) { UpgradeLBCoachhGraphic.SetActive( false ); }
		if ( UpgradeOLineCoachGraphic != null ) { UpgradeOLineCoachGraphic.SetActive( false ); }
		if ( UpgradeQBCoachGraphic != null ) { UpgradeQBCoachGraphic.SetActive( false ); }
		if ( UpgradeRBCoachGraphic != null ) { UpgradeRBCoachGraphic.SetActive( false ); }
		if ( UpgradeSpecialTeamsCoachGraphic != null ) { UpgradeSpecialTeamsCoachGraphic.SetActive( false ); }
		if ( UpgradeOffensiveCoordinatorGraphic != null ) { UpgradeOffensiveCoordinatorGraphic.SetActive( false ); }
		if ( UpgradeWRCoachGraphic != null ) { UpgradeWRCoachGraphic.SetActive( false ); }
		
		switch ( category )
		{
		case EUpgradeCategory.DBCoach:
			if ( UpgradeDBCoachGraphic != null ) { UpgradeDBCoachGraphic.SetActive( true ); }
			break;
		case EUpgradeCategory.DefensiveCoordinator:
			if ( UpgradeDefensiveCoordinatorGraphic != null ) { UpgradeDefensiveCoordinatorGraphic.SetActive( true ); }
			break;
		case EUpgradeCategory.DLCoach:
			if ( UpgradeDLineCoachGraphic != null ) { UpgradeDLineCoachGraphic.SetActive( true ); }
			break;
		case EUpgradeCategory.LBCoach:
			if ( UpgradeLBCoachhGraphic != null ) { UpgradeLBCoachhGraphic.SetActive( true ); }
			break;
		case EUpgradeCategory.OffensiveCoordinator:
			if ( UpgradeOffensiveCoordinatorGraphic != null ) { UpgradeOffensiveCoordinatorGraphic.SetActive( true ); }
			break;
		case EUpgradeCategory.OLCoach:
			if ( UpgradeOLineCoachGraphic != null ) { UpgradeOLineCoachGraphic.SetActive( true ); }
			break;
		case EUpgradeCategory.QBCoach:
			if ( UpgradeQBCoachGraphic != null ) { UpgradeQBCoachGraphic.SetActive( true ); }
			break;
		case EUpgradeCategory.RBCoach:
			if ( UpgradeRBCoachGraphic != null ) { UpgradeRBCoachGraphic.SetActive( true ); }
			break;
		case EUpgradeCategory.SpecialTeamsCoach:
			if ( UpgradeSpecialTeamsCoachGraphic != null ) { UpgradeSpecialTeamsCoachGraphic.SetActive( true ); }
			break;
		case EUpgradeCategory.WRCoach:
			if ( UpgradeWRCoachGraphic != null ) { UpgradeWRCoachGraphic.SetActive( true ); }
			break;
		}
	}

	/// <summary>
	/// Passed to PurchaseUpgrade as its completion callback; redraws with the new level before
	/// showing the dialog.
	/// </summary>
	public void OnPurchaseFinished()
	{
		UpdateItem();
		ShellManager.Instance.ShowUpgradePurchasedDialog( category );
	}
	
	public void BuyWithSoftCurrency()
	{
		BuyAction( ECurrencyType.SOFT );
	}
	
	public void BuyWithHardCurrency()
	{
		BuyAction( ECurrencyType.HARD );
	}
	
	/// <summary>
	/// Both buy buttons share this path and differ only in currency type.
	/// </summary>
	private void BuyAction( ECurrencyType type )
	{
		GameActions.StoreActions.PurchaseUpgrade( category, type, OnPurchaseFinished );
	}
}
