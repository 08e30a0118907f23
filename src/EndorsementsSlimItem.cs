/*
 * Fills a compact row for one endorsement at a given level index: level number, gold per day, full
 * duration in days and purchase bonus. It also shows the price of the first specialty pack whose
 * rewards include this endorsement. Unlike the main item, it keeps no state and has no timer or
 * buttons.
 */
using UnityEngine;
using Zenmetor.Localization;
using System;

public class EndorsementsSlimItem : MonoBehaviour 
{
    public UILabel LevelLabelProxy;
    public UILabel GoldAmountLabelProxy;
    public UILabel DayCountLabelProxy;
    public UILabel CostLabelProxy;
    public UILabel BonusAmountLabelProxy;
    public void Set( MoneyTreeEndorsement mte, int level )
    {
        MoneyTreeEndorsementLevel activeLevel = mte.GetEndorsementLevel(level);
		
		ScreenUtil.SafeSetText( LevelLabelProxy, activeLevel.Level.ToString() ); 
		ScreenUtil.SafeSetText( GoldAmountLabelProxy, activeLevel.GoldPerDay.ToString() ); 
		string daysFormat = Strings.GetString( "FOR {0} DAYS" );
		ScreenUtil.SafeSetText( DayCountLabelProxy, string.Format( daysFormat, mte.DaysBeforeExpire ) ); 
		ScreenUtil.SafeSetText( BonusAmountLabelProxy, activeLevel.GoldOnPurchase.ToString() ); 
		
		SpecialtyPack activePack =  Array.Find( AppManager.Instance.Configuration.SpecialtyPacks.Items, (SpecialtyPack spi) =>
		{
			return ( Array.Find( spi.Items, ( RewardData reward ) =>
			{
				return ( reward.MoneyTreeEndorsementID == mte.ID );
			})  != null );
		} ); 
		
		// The cost label is left as it was when no pack matches; otherwise the store price is
		// used, or the configured Cost when the store has no product.
		if( activePack != null )
		{
			Zenmetor.IAP.IIAPProduct product = IAPManager.GetProduct( activePack.AppleIAPProductID ); 
			string productPrice = product == null ? activePack.Cost : product.priceAsString; 
			string specialPackFormat = Strings.GetString( "{0}" ); 
			ScreenUtil.SafeSetText( CostLabelProxy,  string.Format( specialPackFormat, productPrice ) ); 
		}

    }
}
