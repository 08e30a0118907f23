using System.Collections.Generic;

/// <summary>
/// The store's player market: free agents are the active players of the player database that the
/// user does not own.
/// </summary>
public class StoreManager
{
    /// <summary>
    /// A random free agent of that position and exact star rating, or null when there is none.
    /// </summary>
    public string FindRandomFreeAgentPlayerAtPositionAndGivenStarLevel(EPlayerPosition position, float starRating)
    {
        List<string> candidates = new List<string>();
        UserData userData = AppManager.Instance.UserData;
        foreach (PlayerData player in AppManager.Instance.PlayerDataList.Players)
        {
            if (player.Active && player.PlayerPosition == position && player.OverallRating == starRating && !userData.IsPlayerOwned(player.ID))
            {
                candidates.Add(player.ID);
            }
        }
        if (candidates.Count == 0)
        {
            return null;
        }
        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    /// <summary>
    /// What signing the player costs: the configured cost of his star rating, or null for a player
    /// the user owns or a rating with no cost.
    /// </summary>
    public FreeAgentCost GetFreeAgentCost(PlayerData player)
    {
        if (player == null || AppManager.Instance.UserData.IsPlayerOwned(player.ID))
        {
            return null;
        }
        return AppManager.Instance.Configuration.FreeAgentCosts.GetByStarRating(player.OverallRating);
    }
}
