/*
 * Static helpers for the user's money tree stadium and endorsements. Each one reads the user's
 * record from AppManager.Instance.UserData, looks up the matching configuration entry by ID and
 * level, changes the record, and saves the "UserMoneyTreeData" field through StoreActions. The
 * collect methods add a level's daily gold to hard currency and save it with the attributes. Only
 * when that save completes do they show a rewards dialog, and closing the dialog invokes the
 * caller's callback. Spending and upgrading work as a pair: MoneyTreeStadiumCreditSpend adds up
 * gold spent, and MoneyTreeStadiumUpgrade turns that total into level increases.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameActions
{
	/// <summary>
	/// Class to encapsulate actions on a user's Money Tree.
	/// </summary>
	public class MoneyTreeActions
	{		
		/// <summary>
		/// True only when the user owns a stadium and its data permits a collect;
		/// MoneyTreeStadiumCollect does not check this itself, so call this first.
		/// </summary>
		public static bool IsMoneyTreeStadiumCollectReady( )
		{
			UserMoneyTreeStadiumData userMoneyTreeStadiumData = AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData;
			return userMoneyTreeStadiumData.HasStadium( ) && userMoneyTreeStadiumData.CanCollect( );
		}
		
		public static void MoneyTreeStadiumCollect( System.Action callback )
		{
			UserMoneyTreeStadiumData userMoneyTreeStadiumData = AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData;
			MoneyTreeStadium moneyTreeStadium = AppManager.Instance.Configuration.MoneyTree.MoneyTreeStadiums.GetMoneyTreeStadiumByID( userMoneyTreeStadiumData.StadiumID );
			MoneyTreeStadiumLevel moneyTreeStadiumLevel = moneyTreeStadium.GetStadiumLevel( userMoneyTreeStadiumData.StadiumLevel );
			
			// The award is the current level's full GoldPerDay value.
			int collectedGold = moneyTreeStadiumLevel.GoldPerDay;
			
			GameAnalytics.ReportMoneyTreeCollect( true, moneyTreeStadium.ID, collectedGold, userMoneyTreeStadiumData.StadiumLevel );
			
			userMoneyTreeStadiumData.OnCollect( collectedGold );
			// Hard currency is raised locally before the save, so the dictionary below carries the
			// new total, not the collected amount.
			AppManager.Instance.UserData.HardCurrency += collectedGold;
			
			// save user data
			var currencies = new Dictionary< ECurrencyType, long > 
			{
				{ ECurrencyType.HARD, AppManager.Instance.UserData.HardCurrency }
			};
								  
			List<string> userDataFieldNames = new List<string>{ "UserMoneyTreeData" };
			// The caller's callback runs only after the save completes and the rewards dialog
			// reports back, and it is invoked without a null check, so callers must pass one.
			StoreActions.SaveCurrenciesAndAttributes( currencies, userDataFieldNames, ( ) => 
			{ 
				// show success and give callback to update UI
				RewardData rewardData = new RewardData();
				rewardData.HardCurrency = collectedGold;
				List<RewardData> rds = new List<RewardData>();
				rds.Add( rewardData );
				ShellManager.Instance.ShowDialogGeneralRewardsAcquired( rds.ToArray( ), false, null, null, ( success ) => { callback(); } );
			} );
		}
		
		
		/// <summary>
		/// Returns true once the accumulated spend reaches the current level's GoldSpendNeeded,
		/// e.g. needed 100, spends of 60 then 50 give 110 and true. The save is started with the
		/// caller's callback, but the result is computed right away without waiting for it. The
		/// level itself is not changed here.
		/// </summary>
		public static bool MoneyTreeStadiumCreditSpend( int gold, System.Action callback )
		{
			UserMoneyTreeStadiumData userMoneyTreeStadiumData = AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData;
			userMoneyTreeStadiumData.GoldSpentThisLevel += gold;
				
			List<string> userDataFieldNames = new List<string>{ "UserMoneyTreeData" };
			StoreActions.SaveAttributes( null, userDataFieldNames, callback );

			MoneyTreeStadium moneyTreeStadium = AppManager.Instance.Configuration.MoneyTree.MoneyTreeStadiums.GetMoneyTreeStadiumByID( userMoneyTreeStadiumData.StadiumID );
			MoneyTreeStadiumLevel moneyTreeStadiumLevel = moneyTreeStadium.GetStadiumLevel( userMoneyTreeStadiumData.StadiumLevel );
			return userMoneyTreeStadiumData.GoldSpentThisLevel >= moneyTreeStadiumLevel.GoldSpendNeeded;
		}
		
		public static void MoneyTreeStadiumPurchase( MoneyTreeStadium mts, System.Action<bool> callback )
		{
			UserMoneyTreeStadiumData userMoneyTreeStadiumData = AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData;
			// Switches the user to the purchased stadium at level 1 with zero gold spent toward
			// the next level.
			userMoneyTreeStadiumData.OnUpgrade( mts.ID, 1, 0 );

			List<string> userDataFieldNames = new List<string>{ "UserMoneyTreeData" };
			StoreActions.SaveAttributes( null, userDataFieldNames, () => { if( null != callback ) { callback( true ); } } );
		}
		
		public static int MoneyTreeStadiumUpgrade( System.Action<bool> callback )
		{
			UserMoneyTreeStadiumData userMoneyTreeStadiumData = AppManager.Instance.UserData.UserMoneyTreeData.UserMoneyTreeStadiumData;
			MoneyTreeStadium moneyTreeStadium = AppManager.Instance.Configuration.MoneyTree.MoneyTreeStadiums.GetMoneyTreeStadiumByID( userMoneyTreeStadiumData.StadiumID );
			
			int gold = userMoneyTreeStadiumData.GoldSpentThisLevel;
			
			// loop through all levels, incrementing levels if the gold spent exceeds a level upgrade
			int level = userMoneyTreeStadiumData.StadiumLevel;
			MoneyTreeStadiumLevel moneyTreeStadiumLevel = moneyTreeStadium.GetStadiumLevel( level );
			// Carries leftover gold across levels. For example, with 300 spent, level 1 needing
			// 100 and level 2 needing 150, this reaches level 3 with 50 left. It stops when a
			// level needs more than the gold that remains.
			while( gold >= moneyTreeStadiumLevel.GoldSpendNeeded )
			{
				gold -= moneyTreeStadiumLevel.GoldSpendNeeded;
				level++;
				moneyTreeStadiumLevel = moneyTreeStadium.GetStadiumLevel( level );
			}
			
			// If no level was gained, nothing is saved and the callback gets false synchronously;
			// otherwise it gets true after the save.
			if( moneyTreeStadiumLevel.Level != userMoneyTreeStadiumData.StadiumLevel )
			{
				userMoneyTreeStadiumData.OnUpgrade( userMoneyTreeStadiumData.StadiumID, moneyTreeStadiumLevel.Level, gold );
				
				List<string> userDataFieldNames = new List<string>{ "UserMoneyTreeData" };
				StoreActions.SaveAttributes( null, userDataFieldNames, () => { if( null != callback ) { callback( true ); } } );
			}
			else if( null != callback )
				callback( false );
			
			// Returns the resulting level whether or not an upgrade happened.
			return moneyTreeStadiumLevel.Level;
		}
		
		public static bool IsMoneyTreeEndorsementCollectReady( string id )
		{
			UserMoneyTreeEndorsementData userMoneyTreeEndorsementData = AppManager.Instance.UserData.UserMoneyTreeData.GetUserMoneyTreeEndorsementDataByID( id );
			// Returns false when the user has no data for this endorsement ID.
			return null != userMoneyTreeEndorsementData && userMoneyTreeEndorsementData.HasEndorsement( ) && userMoneyTreeEndorsementData.CanCollect( );
		}
		
		/// <summary>
		/// Mirrors the stadium collect for one endorsement. The analytics flag is false here and
		/// true for the stadium. The data lookup is not null-checked, so
		/// IsMoneyTreeEndorsementCollectReady should pass first.
		/// </summary>
		public static void MoneyTreeEndorsementCollect( string id, System.Action callback )
		{
			UserMoneyTreeEndorsementData userMoneyTreeEndorsementData = AppManager.Instance.UserData.UserMoneyTreeData.GetUserMoneyTreeEndorsementDataByID( id );
			MoneyTreeEndorsement moneyTreeEndorsement = AppManager.Instance.Configuration.MoneyTree.MoneyTreeEndorsements.GetMoneyTreeEndorsementByID( userMoneyTreeEndorsementData.EndorsementID );
			MoneyTreeEndorsementLevel moneyTreeEndorsementLevel = moneyTreeEndorsement.GetEndorsementLevel( userMoneyTreeEndorsementData.EndorsementLevel );
			
			int collectedGold = moneyTreeEndorsementLevel.GoldPerDay;
			
			GameAnalytics.ReportMoneyTreeCollect( false, moneyTreeEndorsement.ID, collectedGold, userMoneyTreeEndorsementData.EndorsementLevel );
			
			userMoneyTreeEndorsementData.OnCollect( collectedGold );
			AppManager.Instance.UserData.HardCurrency += collectedGold;
			
			// save user data
			var currencies = new Dictionary< ECurrencyType, long >
			{
				{ ECurrencyType.HARD, AppManager.Instance.UserData.HardCurrency }
			};
			
			List<string> userDataFieldNames = new List<string>{ "UserMoneyTreeData" };
			StoreActions.SaveCurrenciesAndAttributes( currencies, userDataFieldNames, () => 
			{
				// show success and give callback to update UI
				RewardData rewardData = new RewardData();
				rewardData.HardCurrency = collectedGold;
				List<RewardData> rds = new List<RewardData>();
				rds.Add( rewardData );
				ShellManager.Instance.ShowDialogGeneralRewardsAcquired( rds.ToArray( ), false, null, null, ( success ) => { callback(); } );
			} );
        }
    }
}
