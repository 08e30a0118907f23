using System;
using System.Collections.Generic;

/// <summary>
/// The store's player market: free agents are the active players of the player database that the
/// user does not own; draft picks give such players by position and by the odds of each star rating.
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

    /// <summary>
    /// The IDs of every free agent, in the order of the player database.
    /// </summary>
    public List<string> GetFreeAgentIds()
    {
        List<string> ids = new List<string>();
        UserData userData = AppManager.Instance.UserData;
        foreach (PlayerData player in AppManager.Instance.PlayerDataList.Players)
        {
            if (player.Active && !userData.IsPlayerOwned(player.ID))
            {
                ids.Add(player.ID);
            }
        }
        return ids;
    }

    /// <summary>
    /// The user has not had the first time spender pick yet and has paid real money: his premium
    /// picks then draw with the pick's Spender odds.
    /// </summary>
    public bool IsFirstTimeSpenderAvailable()
    {
        UserData userData = AppManager.Instance.UserData;
        return userData.HasMonetizedCount > 0 && !userData.MiscUserData.HasGottenFirstTimeSpenderDraftPick;
    }

    /// <summary>
    /// Whether the pick can give at least count players. With forInfo the players are only shown,
    /// so the user's own players count too.
    /// </summary>
    public bool IsPlayersAvailableForDraftPick(DraftPick dp, int count, bool forInfo = false)
    {
        return GetDraftPickPlayers(dp, null, forInfo).Count >= count;
    }

    /// <summary>
    /// A player the pick gives: a star rating drawn with the pick's odds among the ratings it still
    /// has players of, then one of those players at random. Null when the pick has no player.
    /// </summary>
    public PlayerData GetPlayerFromDraftPick(DraftPick dp, List<string> playerExclusionList, bool forInfo)
    {
        List<PlayerData> players = GetDraftPickPlayers(dp, playerExclusionList, forInfo);
        if (players.Count == 0)
        {
            return null;
        }
        Chances chances = GetDraftPickChances(dp);
        if (chances != null)
        {
            List<float> ratings = new List<float>();
            float total = 0f;
            foreach (PlayerData player in players)
            {
                if (!ratings.Contains(player.OverallRating))
                {
                    ratings.Add(player.OverallRating);
                    total += GetChanceForStarRating(chances, player.OverallRating);
                }
            }
            float roll = UnityEngine.Random.Range(0f, total);
            float rating = ratings[ratings.Count - 1];
            foreach (float candidate in ratings)
            {
                roll -= GetChanceForStarRating(chances, candidate);
                if (roll < 0f)
                {
                    rating = candidate;
                    break;
                }
            }
            players = players.FindAll(player => player.OverallRating == rating);
        }
        return players[UnityEngine.Random.Range(0, players.Count)];
    }

    /// <summary>
    /// One of the lowest rated players the pick gives, or null.
    /// </summary>
    public PlayerData GetLowestRatingPlayerFromDraftPick(DraftPick dp, List<string> playerExclusionList, bool forInfo)
    {
        return GetExtremeRatingPlayerFromDraftPick(dp, playerExclusionList, forInfo, false);
    }

    /// <summary>
    /// One of the highest rated players the pick gives, or null.
    /// </summary>
    public PlayerData GetHighestRatingPlayerFromDraftPick(DraftPick dp, List<string> playerExclusionList, bool forInfo)
    {
        return GetExtremeRatingPlayerFromDraftPick(dp, playerExclusionList, forInfo, true);
    }

    /// <summary>
    /// A random player of exactly that star rating and position (any position for None) whom the
    /// user does not own and the list does not exclude; with none, a player drawn from the pick.
    /// </summary>
    public PlayerData GetRandomPlayerWithGivenStarRating(float starRating, DraftPick dp, List<string> playerExclusionList, EPlayerPosition position)
    {
        List<PlayerData> players = new List<PlayerData>();
        foreach (PlayerData player in AppManager.Instance.PlayerDataList.Players)
        {
            if (player.OverallRating == starRating && IsDraftablePlayer(player, position, playerExclusionList, false))
            {
                players.Add(player);
            }
        }
        if (players.Count == 0)
        {
            return GetPlayerFromDraftPick(dp, playerExclusionList, false);
        }
        return players[UnityEngine.Random.Range(0, players.Count)];
    }

    /// <summary>
    /// A pick that allows trades, for which the user's inactive players (all of them go in the
    /// trade) are together worth at least its equivalent star value.
    /// </summary>
    public bool CanUserTradeForDraftPicks(DraftPick dp)
    {
        List<string> inactives = AppManager.Instance.UserData.InactivePlayers.PlayerIds;
        if (!dp.Active || !dp.TradeForPickAllowed || inactives.Count == 0)
        {
            return false;
        }
        float stars = 0f;
        foreach (string playerID in inactives)
        {
            PlayerData player = AppManager.Instance.PlayerDataList.getByID(playerID);
            if (player != null)
            {
                stars += player.OverallRating;
            }
        }
        return stars >= dp.TradeForPickEquivalentPlayerStarValue;
    }

    PlayerData GetExtremeRatingPlayerFromDraftPick(DraftPick dp, List<string> playerExclusionList, bool forInfo, bool highest)
    {
        List<PlayerData> players = GetDraftPickPlayers(dp, playerExclusionList, forInfo);
        if (players.Count == 0)
        {
            return null;
        }
        float rating = players[0].OverallRating;
        foreach (PlayerData player in players)
        {
            rating = highest ? Math.Max(rating, player.OverallRating) : Math.Min(rating, player.OverallRating);
        }
        players = players.FindAll(player => player.OverallRating == rating);
        return players[UnityEngine.Random.Range(0, players.Count)];
    }

    /// <summary>
    /// The players a pick gives: active, not prime, of its position, of a star rating its odds can
    /// give (any rating for a pick with no odds), not excluded and, unless only shown (forInfo),
    /// neither owned nor franchise players. When the exclusion list leaves nobody it is dropped:
    /// it only keeps the players shown together apart.
    /// </summary>
    List<PlayerData> GetDraftPickPlayers(DraftPick dp, List<string> playerExclusionList, bool forInfo)
    {
        Chances chances = GetDraftPickChances(dp);
        EPlayerPosition position = dp.GetLegalPlayerPositionsForDraftPickType();
        List<PlayerData> players = new List<PlayerData>();
        List<PlayerData> excluded = new List<PlayerData>();
        foreach (PlayerData player in AppManager.Instance.PlayerDataList.Players)
        {
            if ((chances == null || GetChanceForStarRating(chances, player.OverallRating) > 0f) && IsDraftablePlayer(player, position, null, forInfo))
            {
                (playerExclusionList != null && playerExclusionList.Contains(player.ID) ? excluded : players).Add(player);
            }
        }
        return players.Count > 0 ? players : excluded;
    }

    bool IsDraftablePlayer(PlayerData player, EPlayerPosition position, List<string> playerExclusionList, bool forInfo)
    {
        return player.Active && !player.PrimePlayer &&
            (position == EPlayerPosition.None || (player.PlayerPosition & position) != 0) &&
            (playerExclusionList == null || !playerExclusionList.Contains(player.ID)) &&
            (forInfo || !AppManager.Instance.UserData.IsPlayerOwned(player.ID, true));
    }

    /// <summary>
    /// The pick's odds: its Spender set for a premium pick while the first time spender offer
    /// stands, else its Standard set; null for a pick with no odds.
    /// </summary>
    Chances GetDraftPickChances(DraftPick dp)
    {
        if (dp.Chances == null || dp.Chances.Length == 0)
        {
            return null;
        }
        Chances chances = null;
        if (dp.IsPremium && IsFirstTimeSpenderAvailable())
        {
            chances = dp.GetChancesByType(DraftPick.kSpenderChanceType);
        }
        return chances ?? dp.GetChancesByType(DraftPick.kStandardChanceType);
    }

    static float GetChanceForStarRating(Chances chances, float rating)
    {
        switch ((int)Math.Round(rating * 2f))
        {
            case 10: return chances.Chance5Star;
            case 9: return chances.Chance4AndAHalfStar;
            case 8: return chances.Chance4Star;
            case 7: return chances.Chance3AndAHalfStar;
            case 6: return chances.Chance3Star;
            case 5: return chances.Chance2AndAHalfStar;
            case 4: return chances.Chance2Star;
            case 3: return chances.Chance1AndAHalfStar;
            case 2: return chances.Chance1Star;
            default: return 0f;
        }
    }
}
