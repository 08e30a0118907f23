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

	public static void ReportDraftPickOpen(string draftPickName, int overallRating)
	{
		client.LogEvent("DraftPickOpen", draftPickName, null, null, 0, overallRating);
	}

	/// <summary>
	/// counter is how many draft picks of the kind the user had made before this one.
	/// </summary>
	public static void ReportUsersEarlyDraftPick(int counter, string draftPickName, string playerID, int overallRating, string playerName)
	{
		client.LogEvent("EarlyDraftPick", draftPickName, playerID, playerName, counter, overallRating);
	}

	public static void ReportUsersEarlyHardCurrencyDraftPick(int counter, string draftPickName, string playerID, int overallRating, string playerName)
	{
		client.LogEvent("EarlyHardCurrencyDraftPick", draftPickName, playerID, playerName, counter, overallRating);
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
}
