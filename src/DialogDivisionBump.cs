/*
 * Announces a division promotion. When the user collects, it grants the championship rewards of
 * every division passed, resets playoff progress and deletes active playoff games before saving.
 * Set captures the previous and target ranks and fills the labels. Collecting resets the
 * progression fields in memory, issues one delete per active playoff game, then starts a coroutine
 * that waits each frame until the delete callbacks report completion. Only then are the rewards
 * awarded with a save of UserProgressionData, after which the dialog closes and the summary opens
 * with Set's ranks. Set must run before CollectAction, since newUserDivision comes from it.
 */
using UnityEngine;
using Zenmetor.Localization;
using System.Collections.Generic;
using System;
using System.Collections;

public class DialogDivisionBump : UIDialog 
{
	public UILabel TitleLabel;
	public UILabel SubTitleLabel;
	
	public UILabel PreviousRankNameLabel;	
	public UISprite PreviousRankIcon;
	
	public UILabel NewRankNameLabel;	
	public UISprite NewRankIcon;
	
	/// <summary>
	/// Ranks captured by Set and passed on to the rewards summary.
	/// </summary>
	private int previousUserDivision;
	private int newUserDivision;

    /// <summary>
    /// Shared by the delete callbacks and the waiting coroutine. playoffGamesToDelete starts at
    /// int.MaxValue so the completion test cannot pass before the real count is set.
    /// </summary>
    private bool playoffGameDeletionFinished = false;
    private int playoffGamesDeleted = 0;
    private int playoffGamesToDelete = int.MaxValue;
	
	public void Set()
	{
        previousUserDivision = AppManager.Instance.UserData.UserProgressionData.DivisionRank;
        newUserDivision      = AppManager.Instance.UserData.GetUserDivisionToBumpUpTo();

		if(TitleLabel != null) 	TitleLabel.text = Strings.GetString("DIVISION PROMOTION");
		if(SubTitleLabel != null) SubTitleLabel.text = Strings.GetString("Your team has been Promoted:");
		
		ProgressionDivision previousRankProgDivision = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(previousUserDivision);
		if (PreviousRankNameLabel != null && previousRankProgDivision != null) PreviousRankNameLabel.text = Strings.GetString(previousRankProgDivision.Name).ToUpper();
		if (PreviousRankIcon != null && previousRankProgDivision != null) PreviousRankIcon.spriteName = previousRankProgDivision.IconName;

		ProgressionDivision newRankProgDivision = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(newUserDivision);
		if (NewRankNameLabel != null && newRankProgDivision != null) NewRankNameLabel.text = Strings.GetString(newRankProgDivision.Name).ToUpper();
		if (NewRankIcon != null && newRankProgDivision != null) NewRankIcon.spriteName = newRankProgDivision.IconName;
	}
	
	public void CollectAction()
	{
        CollectProgressionRewardsAndUpdateUserProgressionData();
    }
	
	private void CollectProgressionRewardsAndUpdateUserProgressionData()
	{
		//Show network progress
		NetworkPopupsManager.Instance.ShowNetworkProgress();

        // Re-read from user data here, while the loop's upper bound is the newUserDivision
        // captured in Set.
        int previousRank = AppManager.Instance.UserData.UserProgressionData.DivisionRank;

		List<RewardData> rewardsGranted = new List<RewardData>();
		
		// Enumerate all divisions since the user may have won a series that was lower in the ranking
		for (int i = previousRank + 1; i <= newUserDivision; ++i) 
		{
			ProgressionDivision division = AppManager.Instance.Configuration.ProgressionDivisions.getByRank (i);
			if (division != null)
			{
				RewardData[] rewardsGranteForRank = new RewardData[3];
				for (int j = 0; j < rewardsGranteForRank.Length; ++j) 
				{
					rewardsGranteForRank[j] = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin (division.RankID, j + 1);
					rewardsGranted.Add (rewardsGranteForRank[j]);
				}
			}
		}
		
		// Because we process multiple rewards at one time we use the already fetched user data.
		// If we awarded rewards after every Championship Win and we knew how many we won we could use that
		// instead to increment these values.

        //Reset playoff game stand
        AppManager.Instance.UserData.UserProgressionData.DivisionRank       = newUserDivision;
        // These fields are changed only in memory here; they are persisted later through the
        // UserProgressionData save key passed with the reward award.
        AppManager.Instance.UserData.UserProgressionData.DivisionWins       = 0;
        AppManager.Instance.UserData.UserProgressionData.CurrentlyInPlayoffs  = false;
        AppManager.Instance.UserData.UserProgressionData.PlayoffWins          = 0;
        AppManager.Instance.UserData.UserProgressionData.PlayoffLosses        = 0;

        List<GameMetaData> playoffGames = AppManager.Instance.UserData.GameList.ToList().FindAll((GameMetaData x) => x.ActivePlayoffGame());

        if (playoffGames != null && playoffGames.Count > 0)
        {
            playoffGameDeletionFinished = false;
            // The counters are reset before any delete is issued, so the callbacks count from zero
            // toward the real total.
            playoffGamesToDelete = playoffGames.Count;
            playoffGamesDeleted = 0;
            foreach (GameMetaData rec in playoffGames)
            {
                Persistence.Game.DeleteGame(rec.ID, OnPlayoffGameDeleted);
            }
        }
        else
        {
            // With no playoff games, the flag is set at once and the coroutine proceeds on its
            // first check.
            playoffGameDeletionFinished = true;
        }

        StartCoroutine(WaitForPlayoffGameDeletion(rewardsGranted));
	}

    /// <summary>
    /// Yields one frame per loop until the flag is set, then awards the rewards and saves
    /// progression in a single call.
    /// </summary>
    IEnumerator WaitForPlayoffGameDeletion(List<RewardData> rewardsToCollect)
    {
        while (playoffGameDeletionFinished == false)
        {
            yield return null;
        }
        ShellManager.Instance.RefreshMainMenu();
        GameActions.AwardActions.AwardRewardsWithSave(rewardsToCollect, OnCollectComplete, new List<string>(new string[] { "UserProgressionData" }));
    }

    /// <summary>
    /// A failed delete is reissued with the same ID and is not counted. For example, with 3 games
    /// and one failing once, four callbacks arrive and the flag flips on the third success.
    /// </summary>
    void OnPlayoffGameDeleted(GameServer.ResponseStatus responseStatus, string gameID)
    {
        // If there was a problem retry till there is no error
        if (responseStatus != GameServer.ResponseStatus.NO_ERROR)
        {
            Persistence.Game.DeleteGame(gameID, OnPlayoffGameDeleted);
        }
        else
        {
            ++playoffGamesDeleted;
        }
        if (playoffGamesDeleted >= playoffGamesToDelete)
        {
            playoffGameDeletionFinished = true;
        }
    }

	/// <summary>
	/// Runs after the rewards are saved. It hides the progress popup shown when collecting began,
	/// then replaces this dialog with the summary.
	/// </summary>
	private void OnCollectComplete()
	{
		GameAnalytics.ReportProgressionBumpUp ();

        // Move to next division so that it will be updated in display
        ShellManager.Instance.RefreshMainMenu();

		NetworkPopupsManager.Instance.HideNetworkProgress ();

		ShowRewardSummary ();
	}

	private void ShowRewardSummary()
	{
		Close ();
        // The summary receives the ranks captured in Set, not the rank re-read while collecting.
        ShellManager.Instance.ShowDialogDivisionBumpRewardsSummary(previousUserDivision, newUserDivision );
	}
}
