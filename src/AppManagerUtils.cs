/*
 * Provides date-window checks against the app's current time and a reward substitution that swaps
 * an already-owned or excluded reward player for an unowned one of similar rating. Every method
 * reads its clock and player data from AppManager.Instance, and the class keeps no state of its
 * own. The date checks treat a window as starting at startDate inclusive and ending at endDate
 * exclusive.
 */
using System;

/// <summary>
/// Application utils methods form aggregating app magaer related calls 
/// </summary>
public static class AppManagerUtils
{
    /// <summary>
    /// True only when the current time lies in [startDate, endDate) and less than a day remains;
    /// e.g. end 10 Jun 00:00 and now 9 Jun 12:00 gives 10 Jun 12:00 &gt;= end, so true, while now 8
    /// Jun 12:00 gives 9 Jun 12:00, so false.
    /// </summary>
    public static bool IsTodayTheLastDay(DateTime startDate, DateTime endDate)
    {
        bool isLastDay = false;
        DateTime currentTime = AppManager.Instance.CurrentDateTime();
        if ((currentTime >= startDate) && (currentTime < endDate))
        {
            if (currentTime.AddDays(1) >= endDate)
            {
                isLastDay = true;
            }
        }
        
        return isLastDay;
    }

    /// <summary>
    /// Returns PlayerIDReward unchanged unless it is owned or matches an excluded ID; otherwise it
    /// scans every player for an active, unowned, non-excluded one rated at or below the reward.
    /// </summary>
    public static string GetRewardPlayerIDToAwardGivenLocalUsersTeam(string PlayerIDReward, string strExcludeID1, string strExcludeID2, bool excludeFranchisePlayers = false)
    {
        // Returned as-is when the scan finds no candidate passing the filters.
        string realPlayerID = "2";
        if (AppManager.Instance.UserData.IsPlayerOwned(PlayerIDReward, excludeFranchisePlayers) || (strExcludeID1 != null && PlayerIDReward == strExcludeID1) || (strExcludeID2 != null && PlayerIDReward == strExcludeID2))
        {
            PlayerData playerRewardData = AppManager.Instance.PlayerDataList.getByID(PlayerIDReward);
            float fRatingLookingFor = playerRewardData.OverallRating;
            float fBestRatingFound = -1.0f;
            for (int i = 0, iPlayersListSize = AppManager.Instance.PlayerDataList.Players.Length; i < iPlayersListSize; ++i)
            {
                if (!AppManager.Instance.UserData.IsPlayerOwned(AppManager.Instance.PlayerDataList.Players[i].ID, excludeFranchisePlayers))
                {
                    if (strExcludeID1 != null && AppManager.Instance.PlayerDataList.Players[i].ID == strExcludeID1)
                    {
                        continue;
                    }
                    if (strExcludeID2 != null && AppManager.Instance.PlayerDataList.Players[i].ID == strExcludeID2)
                    {
                        continue;
                    }
                    // Players rated above the reward are never chosen, so a substitute is never
                    // better than the original.
                    if (AppManager.Instance.PlayerDataList.Players[i].Active && AppManager.Instance.PlayerDataList.Players[i].OverallRating <= fRatingLookingFor)
                    {
                        if(AppManager.Instance.PlayerDataList.Players[i].OverallRating  == fRatingLookingFor)
                        {
                            // An equal rating in the same position ends the scan at once. E.g.
                            // with a reward rated 80 and candidates in order 78, then 80 in
                            // another position, then 80 in the same position, the third is
                            // returned.
                            if (AppManager.Instance.PlayerDataList.Players[i].PlayerPosition == playerRewardData.PlayerPosition)
                            {
                                return AppManager.Instance.PlayerDataList.Players[i].ID;
                            }
                            else
                            {
                                // Equal rating in another position counts as a normal best-so-far;
                                // with only 78 and 80 in another position, the 80 is kept.
                                if (AppManager.Instance.PlayerDataList.Players[i].OverallRating > fBestRatingFound)
                                {
                                    realPlayerID = AppManager.Instance.PlayerDataList.Players[i].ID;
                                    fBestRatingFound = AppManager.Instance.PlayerDataList.Players[i].OverallRating;
                                }
                            }
                        }
                        else if(AppManager.Instance.PlayerDataList.Players[i].OverallRating > fBestRatingFound)
                        {
                            // The strict comparison keeps the first player found when several
                            // share the best lower rating.
                            realPlayerID = AppManager.Instance.PlayerDataList.Players[i].ID;
                            fBestRatingFound = AppManager.Instance.PlayerDataList.Players[i].OverallRating;
                        }
                    }
                }
            }
        }
        else
        {
            realPlayerID = PlayerIDReward;
        }
        return realPlayerID;
    }

    /// <summary>
    /// Inclusive at startDate, matching the window start in IsTodayTheLastDay.
    /// </summary>
    public static bool HasDateStarted(DateTime startDate)
    {
        bool hasStarted = false;
        DateTime currentTime = AppManager.Instance.CurrentDateTime();
        if (currentTime >= startDate)
        {
            hasStarted = true;
        }

        return hasStarted;
    }

    /// <summary>
    /// Inclusive at endDate, so the end instant already counts as finished.
    /// </summary>
    public static bool HasDateFinished(DateTime endDate)
    {
        bool hasFinished = false;
        DateTime currentTime = AppManager.Instance.CurrentDateTime();
        if (currentTime >= endDate)
        {
            hasFinished = true;
        }
        
        return hasFinished;
    }
}
