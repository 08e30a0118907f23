/*
 * Grants a list of rewards to the current user by changing the local user data in place. Both list
 * methods run ProvisionRewards, which returns the names of the changed user-data attributes, each
 * listed once, and the new totals of any currency that changed. AwardRewardsWithSave passes these,
 * plus any extra attribute names, to StoreActions.SaveAttributes. AwardRewardsWithoutSave hands
 * them to its callback so the caller can save later. The single-reward method wraps its reward in
 * a one-item list and goes through the save path.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameActions {
	public class AwardActions {
		
		#region Public Methods
		// Awards a reward to the user, and triggers a save.
		public static void AwardRewardWithSave(RewardData reward, System.Action callback, List<string> optionalAttributes = null) {
			List<RewardData> rewards = new List<RewardData> ();
			rewards.Add (reward);
			AwardRewardsWithSave (rewards, callback, optionalAttributes);
		}

		// Awards rewards to the user, and triggers a save.
		public static void AwardRewardsWithSave(List<RewardData> rewards, System.Action callback, List<string> optionalAttributes = null) {
			List<string> attributes;
			Dictionary<ECurrencyType, long> currencies;
			ProvisionRewards (rewards, out attributes, out currencies); // performs the local award actions
			if (optionalAttributes != null && attributes != null) { // optional additional attributes to be saved
				// Extra names are appended as given, without the duplicate check ProvisionRewards
				// applies to its own names.
				attributes.AddRange (optionalAttributes);
			}
			// The callback reaches the caller only through SaveAttributes, after the local changes
			// are already made.
			StoreActions.SaveAttributes (currencies, attributes, callback); // invokes server save
		}

		// Awards rewards to the user, but does not trigger a save.
		public static void AwardRewardsWithoutSave(List<RewardData> rewards, System.Action<Dictionary<ECurrencyType, long>, List<string>> callback) {
			List<string> attributes;
			Dictionary<ECurrencyType, long> currencies;
			ProvisionRewards (rewards, out attributes, out currencies); // performs the local award actions
			// A null callback is allowed; the rewards have still been applied to UserData.
			if (callback != null) {
				callback (currencies, attributes);
			}
		}
		#endregion // Public Methods

		#region Private Methods
		// Performs the local award actions.
		private static void ProvisionRewards(List<RewardData> rewards, out List<string> attributes, out Dictionary<ECurrencyType, long> currencies) {
			// Fresh outputs are made on each call, so an empty rewards list yields an empty list
			// and an empty dictionary.
			attributes = new List<string> ();
			currencies = new Dictionary<ECurrencyType, long> ();
			UserData userData = AppManager.Instance.UserData;
			// A stadium or endorsement that can't be found is skipped, and the rewards after it are
			// still given.
			for (int i = 0; i < rewards.Count; i++) {
				// The else-if chain grants one kind per reward, the first set field in this order:
				// free agent, consumable, draft pick, soft currency, hard currency, stadium,
				// endorsement.
				RewardData reward = rewards [i];

				// free agents
				if (!string.IsNullOrEmpty (reward.FreeAgentID)) {
					// The chosen ID is stored on the reward itself, so the caller can read which
					// player was granted.
					reward.FreeAgentIDAwardedToLocalUser = reward.GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster ();
					userData.InactivePlayers.PlayerIds.Add (reward.FreeAgentIDAwardedToLocalUser);
					ERosterPositionType erpo;
					userData.AddNewlyAcquiredPlayerToTeam(reward.FreeAgentIDAwardedToLocalUser, out erpo);
					if (!attributes.Contains ("RosterData"))
						attributes.Add ("RosterData");
					if (!attributes.Contains ("InactivePlayers"))
						attributes.Add ("InactivePlayers");
				}

				// consumables
				else if (!string.IsNullOrEmpty (reward.ConsumableID)) {
					Consumable consumable = AppManager.Instance.Configuration.Consumables.FindByCategory (reward.ConsumableID);
					// A count of zero or less adds no items, but the attribute is still marked as
					// changed.
					for (int j = 0; j < reward.ConsumableCount; j++) {
						userData.ConsumablesOwned.Add (consumable);
					}
					if (!attributes.Contains ("ConsumablesOwned"))
						attributes.Add ("ConsumablesOwned");
				}

				// draftpicks
				else if (!string.IsNullOrEmpty (reward.DraftPickID)) {
					DraftPick draftPick = AppManager.Instance.Configuration.DraftPicks.FindByID (reward.DraftPickID);
					for (int j = 0; j < reward.DraftPickCount; j++) {
						userData.DraftPicksOwned.Add (draftPick);
					}
					if (!attributes.Contains ("DraftPicksOwned"))
						attributes.Add ("DraftPicksOwned");
				}

				// currency
				else if (reward.SoftCurrency > 0) {
					userData.SoftCurrency += reward.SoftCurrency;
					// The dictionary keeps the new running balance, not the amount added: with 100
					// soft, rewards of 50 and 30 leave SOFT at 180.
					if (currencies.ContainsKey (ECurrencyType.SOFT))
						currencies [ECurrencyType.SOFT] = userData.SoftCurrency;
					else
						currencies.Add (ECurrencyType.SOFT, userData.SoftCurrency);
				} else if (reward.HardCurrency > 0) {
					userData.HardCurrency += reward.HardCurrency;
					if (currencies.ContainsKey (ECurrencyType.HARD))
						currencies [ECurrencyType.HARD] = userData.HardCurrency;
					else
						currencies.Add (ECurrencyType.HARD, userData.HardCurrency);
				}

				// money tree stadiums
				else if (reward.IsMoneyTreeStadium ()) {
					MoneyTree moneyTreeData = AppManager.Instance.Configuration.MoneyTree;
					// A missing money tree config or an unknown ID both give null, and the reward
					// is skipped.
					MoneyTreeStadium moneyTreeStadium = moneyTreeData == null ? null : moneyTreeData.MoneyTreeStadiums.GetMoneyTreeStadiumByID (reward.MoneyTreeStadiumID);
					UserMoneyTreeStadiumData userMoneyTreeStadiumData = userData.UserMoneyTreeData.UserMoneyTreeStadiumData;
					if (moneyTreeStadium == null) {
						if (Debug.isDebugBuild)
							Debug.LogError ("[ProvisionRewards] Unable to acquire MoneyTreeStadium");
						continue;
					} else {
						userMoneyTreeStadiumData.OnUpgrade (reward.MoneyTreeStadiumID, 1, 0);
						// Granting a stadium also sets the endorsement availability time to the
						// current time.
						userData.UserMoneyTreeData.EndorsementsAvailableAfter = AppManager.Instance.CurrentDateTime ();
						GameAnalytics.ReportMoneyTreeCollect (true, moneyTreeStadium.ID, moneyTreeStadium.GoldOnPurchase, 1);
						// The stadium's gold is added to hard currency, so the HARD entry is
						// refreshed the same way as for a currency reward.
						userData.HardCurrency += moneyTreeStadium.GoldOnPurchase;
						if (currencies.ContainsKey (ECurrencyType.HARD))
							currencies [ECurrencyType.HARD] = userData.HardCurrency;
						else
							currencies.Add (ECurrencyType.HARD, userData.HardCurrency);
						if (!attributes.Contains ("UserMoneyTreeData"))
							attributes.Add ("UserMoneyTreeData");
						// The dialog opens while rewards are still being provisioned, before any
						// save.
						ShellManager.Instance.ShowMoneyTreeStadiumAcquiredDialog (moneyTreeStadium, true);
					}
				}

				// money tree endorsements
				else if (reward.IsMoneyTreeEndorsement ()) {
					// A user-side endorsement record is created if none exists, so the next level
					// can be worked out from its current level.
					UserMoneyTreeEndorsementData userMoneyTreeEndorsementData = userData.UserMoneyTreeData.GetUserMoneyTreeEndorsementDataByID (reward.MoneyTreeEndorsementID);
					if (userMoneyTreeEndorsementData == null) {
						userData.UserMoneyTreeData.AddUserMoneyTreeEndorsementData (reward.MoneyTreeEndorsementID);
						userMoneyTreeEndorsementData = userData.UserMoneyTreeData.GetUserMoneyTreeEndorsementDataByID (reward.MoneyTreeEndorsementID);
					}
					MoneyTree moneyTreeData = AppManager.Instance.Configuration.MoneyTree;
					MoneyTreeEndorsement moneyTreeEndorsement = moneyTreeData == null ? null : moneyTreeData.MoneyTreeEndorsements.GetMoneyTreeEndorsementByID (reward.MoneyTreeEndorsementID);
					// The next level is the current level plus one: at level 2, level 3 is looked
					// up. If there is no such level, the reward is skipped, but a record created
					// above stays on the user data.
					MoneyTreeEndorsementLevel endorsementLevel = moneyTreeEndorsement == null ? null : moneyTreeEndorsement.GetEndorsementLevel (userMoneyTreeEndorsementData.EndorsementLevel + 1);
					if (endorsementLevel == null) {
						if (Debug.isDebugBuild)
							Debug.LogError ("[ProvisionRewards] Unable to acquire MoneyTreeEndorsementLevel");
						continue;
					} else {
						// The expiry counts from midnight of the current day: with
						// DaysBeforeExpire of 7, it is midnight seven days after today.
						userMoneyTreeEndorsementData.OnUpgrade (endorsementLevel.Level, AppManager.Instance.CurrentDateTime().Date.AddDays (moneyTreeEndorsement.DaysBeforeExpire));
						GameAnalytics.ReportMoneyTreeCollect (false, moneyTreeEndorsement.ID, endorsementLevel.GoldOnPurchase, endorsementLevel.Level);
						userData.HardCurrency += endorsementLevel.GoldOnPurchase;
						if (currencies.ContainsKey (ECurrencyType.HARD))
							currencies [ECurrencyType.HARD] = userData.HardCurrency;
						else
							currencies.Add (ECurrencyType.HARD, userData.HardCurrency);
						if (!attributes.Contains ("UserMoneyTreeData"))
							attributes.Add ("UserMoneyTreeData");
						ShellManager.Instance.ShowMoneyTreeEndorsementAcquiredDialog (moneyTreeEndorsement);
					}
				}
			}
		}
		#endregion // Private Methods
	}
}
