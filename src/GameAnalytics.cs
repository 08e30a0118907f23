using System.Collections.Generic;
using UnityEngine;
using Zenmetor.ZenmetorAnalytic;

/// <summary>
/// The game's analytics events, each sent as one event of the platform's analytics client. This
/// platform has no analytics service, so its client logs the events.
/// </summary>
public static class GameAnalytics
{
	public enum EVideoAdType
	{
		Get20HCUnClick
	}

	private static readonly IZenmetorAnalytic client = new AnalyticsClientEditor();

	/// <summary>
	/// Set when a blitz game was won because the opponent let it expire.
	/// </summary>
	private static bool bBlitzWinDueToExpiration;

	public static void SetBlitzWinFlagDueToExpiration(bool bWon)
	{
		bBlitzWinDueToExpiration = bWon;
	}

	public static void ReportTutorialStepCompleted(string stepName, int stepNumber)
	{
		client.LogTutorialStepComplete(stepName, stepNumber, (int)Time.realtimeSinceStartup, null);
	}

	public static void ReportTutorialCompleted()
	{
		client.LogEvent("TutorialCompleted", null, null, null, 0, 0);
	}

	public static void ReportCurrencySpentOnAnItem(ECurrencyType currency, int amount, string item, string category)
	{
		client.LogEvent("CurrencySpent", currency.ToString(), item, category, 0, amount);
	}

	public static void ReportAchievementRewardCollectedCurrencyEarned(int amount, ECurrencyType currency, string category, string tier)
	{
		client.LogEvent("AchievementRewardCollected", currency.ToString(), category, tier, 0, amount);
	}

	public static void ReportMoneyTreeCollect(bool bStadium, string id, int gold, int level)
	{
		client.LogEvent("MoneyTreeCollect", bStadium ? "Stadium" : "Endorsement", id, null, level, gold);
	}

	public static void ReportDraftPickOpen(string draftPickName, float overallRating)
	{
		client.LogEvent("DraftPickOpen", draftPickName, null, null, 0, 0, Rating(overallRating));
	}

	/// <summary>
	/// counter is how many draft picks of the kind the user had made before this one.
	/// </summary>
	public static void ReportUsersEarlyDraftPick(int counter, string draftPickName, string playerID, float overallRating, string playerName)
	{
		client.LogEvent("EarlyDraftPick", draftPickName, playerID, playerName, counter, 0, Rating(overallRating));
	}

	public static void ReportUsersEarlyHardCurrencyDraftPick(int counter, string draftPickName, string playerID, float overallRating, string playerName)
	{
		client.LogEvent("EarlyHardCurrencyDraftPick", draftPickName, playerID, playerName, counter, 0, Rating(overallRating));
	}

	/// <summary>
	/// A player's star rating (such as 4.5) as the event's data.
	/// </summary>
	private static Dictionary<string, object> Rating(float overallRating)
	{
		return new Dictionary<string, object> { { "overallRating", overallRating } };
	}

	public static void ReportFranchisePlayerAcquiredOrExtended(string playerID)
	{
		client.LogEvent("FranchisePlayerAcquiredOrExtended", playerID, null, null, 0, 0);
	}

	public static void ReportVideoAdEvent(EVideoAdType type)
	{
		client.LogEvent("VideoAd", type.ToString(), null, null, 0, 0);
	}

	public static void ReportAddCurrencyButtonClicked()
	{
		client.LogEvent("AddCurrencyButtonClicked", null, null, null, 0, 0);
	}

	public static void ReportStartNewGameButtonPressed()
	{
		client.LogEvent("StartNewGameButtonPressed", null, null, null, 0, 0);
	}

	public static void ReportMatchMeButtonPressed()
	{
		client.LogEvent("MatchMeButtonPressed", null, null, null, 0, 0);
	}

	public static void ReportFriendInvite()
	{
		client.LogEvent("FriendInvite", null, null, null, 0, 0);
	}

	public static void ReportProgressionLevelUp()
	{
		client.LogEvent("ProgressionLevelUp", null, null, null, 0, 0);
	}

	public static void ReportProgressionBumpUp()
	{
		client.LogEvent("ProgressionBumpUp", null, null, null, 0, 0);
	}

	public static void ReportIAPPurchaseClicked(CurrencyPack pack)
	{
		client.LogEvent("IAPPurchaseClicked", pack.AppleIAPProductID, pack.PackageNameText, pack.OriginalCost, 0, pack.Amount);
	}

	public static void ReportSpecialtyPackClicked(SpecialtyPack pack)
	{
		client.LogEvent("SpecialtyPackClicked", pack.AppleIAPProductID, pack.ID, pack.Cost, pack.DivisionRank, 0);
	}

	/// <summary>
	/// The opponent has let their turn stand for a day or more; val is the whole hours it has stood.
	/// </summary>
	public static void ReportOpponentSlowTurn(GameMetaData game)
	{
		int hours = (int)(AppManager.Instance.CurrentDateTime() - game.UpdatedAt).TotalHours;
		client.LogEvent("OpponentSlowTurn", game.ID, game.Matchup.ToString(), null, 0, hours);
	}

	/// <summary>
	/// A game's reward as the user sees it, with its player or investment; an empty reward is not
	/// reported.
	/// </summary>
	public static void ReportRewardEarned(RewardData reward)
	{
		if (RewardData.IsNullOrEmpty(reward))
		{
			return;
		}
		string id = reward.FreeAgentID ?? reward.MoneyTreeStadiumID ?? reward.MoneyTreeEndorsementID;
		client.LogEvent("RewardEarned", reward.GetNameFromQuantityTypeAndID(), id, null, 0, 0);
	}

	public static void ReportLeaderboardRewardEarned(RewardType type, int quantity)
	{
		client.LogEvent("LeaderboardRewardEarned", type.ToString(), null, null, 0, quantity);
	}

	/// <summary>
	/// tier is the index of the tier the user's spending just unlocked; val is the gold it needs.
	/// </summary>
	public static void ReportTieredSpenderThresholdEarned(TieredSpenderEvent tieredSpenderEvent, int tier)
	{
		TieredSpenderTier reached = tieredSpenderEvent.GetTierByIndex(tier);
		client.LogEvent("TieredSpenderThresholdEarned", tieredSpenderEvent.ID, tieredSpenderEvent.Name, null, tier, reached == null ? 0 : reached.GoldNeededForReward);
	}

	public static void ReportPersonalTieredSpenderEventStarted(TieredSpenderEvent tieredSpenderEvent)
	{
		client.LogEvent("PersonalTieredSpenderEventStarted", tieredSpenderEvent.ID, tieredSpenderEvent.Name, null, 0, 0);
	}
}
