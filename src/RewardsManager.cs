/*
 * Turns game results and configured payoff tables into RewardData objects. The end-of-game,
 * league/tourney and championship methods each choose a mapping number from configuration,
 * GetRewardFromRewardPayoffTable draws a weighted random reward type and quantity from that
 * mapping's table, and GetReward packs the pair into a new RewardData. A mapping of -1 means no
 * table, which leads to RewardType.Nothing and a null result. Configuration and user progression
 * are read through AppManager.Instance, and the class keeps no state of its own. The naming
 * helpers turn a RewardType or RewardData into fixed internal name and category strings.
 */
using System;
using UnityEngine;

public class RewardsManager
{
    /// <summary>
    /// Builds a fresh RewardData with only the fields for the given type set. Nothing returns null
    /// rather than an empty object, so every method below that ends with RewardType.Nothing hands
    /// null to its caller. A type with no case here returns a RewardData with no field set.
    /// Quantity is stored as given, with no range check.
    /// </summary>
    public static RewardData GetReward(RewardType rewardType, int quantity)
    {
        var reward = new RewardData();
        
        switch (rewardType)
        {
            case RewardType.Nothing:
                {
                    return null;
                }

            case RewardType.SoftCurrency:
                {
                    reward.SoftCurrency = quantity;
                    break;
                }

            case RewardType.HardCurrency:
                {
                    reward.HardCurrency = quantity;
                    break;
                }

            // The four draft pick types share DraftPickID and DraftPickCount, and the ID string
            // tells the round; for example FirstRoundDraftPick with quantity 2 gives DraftPickID
            // "FirstRoundDraftPick" and DraftPickCount 2.
            case RewardType.Number1DraftPick:
                {
                    reward.DraftPickID = "NumberOneDraftPick";
                    reward.DraftPickCount = quantity;
                    break;
                }

            case RewardType.FirstRoundDraftPick:
                {
                    reward.DraftPickID = "FirstRoundDraftPick";
                    reward.DraftPickCount = quantity;
                    break;
                }

            case RewardType.SecondRoundDraftPick:
                {
                    reward.DraftPickID = "SecondRoundDraftPick";
                    reward.DraftPickCount = quantity;
                    break;
                }

            case RewardType.LateRoundDraftPick:
                {
                    reward.DraftPickID = "LateRoundDraftPick";
                    reward.DraftPickCount = quantity;
                    break;
                }

            // The four consumable types share ConsumableID and ConsumableCount; these ID strings
            // are the same as the names GetInternalNameForRewardType returns for the matching
            // types.
            case RewardType.EnergyBar:
                {
                    reward.ConsumableID = "Energy Bar";
                    reward.ConsumableCount = quantity;
                    break;
                }

            case RewardType.BonusGame:
                {
                    reward.ConsumableID = "Bonus Game";
                    reward.ConsumableCount = quantity;
                    break;
                }

            case RewardType.Audible:
                {
                    reward.ConsumableID = "Audible";
                    reward.ConsumableCount = quantity;
                    break;
                }

            case RewardType.FranchisePlayerCoin:
                {
                    reward.ConsumableID = "Franchise Player Coin";
                    reward.ConsumableCount = quantity;
                    break;
                }

            // The two money tree types ignore quantity and set only their ID field.
            case RewardType.MoneyTreeEndorsement:
                {
                    reward.MoneyTreeEndorsementID = string.Empty;
                    break;
                }

            case RewardType.MoneyTreeStadium:
                {
                    reward.MoneyTreeStadiumID = string.Empty;
                    break;
                }
        }

        return reward;
    }

    /// <summary>
    /// Returns true for every match type; the argument is not read.
    /// </summary>
    public bool DoesGameTypeHaveRewards(MatchType match)
    {
        return true;
    }

    /// <summary>
    /// On a win, pays the configured blitz win amount in hard or soft currency; on a loss, falls
    /// back to the standard end-of-game payoff tables.
    /// </summary>
    public RewardData GetRewardForEndOfCollegeOTGame(bool bUserWon, string strBlitzGameID)
    {
        if (bUserWon)
        {   // Reward for OT win
            // When no blitz entry has the given ID, the first configured entry is used, so the
            // blitz list needs at least one item.
            Blitz iBlitz = AppManager.Instance.Configuration.BlitzList.GetByID(strBlitzGameID);
            if (iBlitz == null)
            {
                iBlitz = AppManager.Instance.Configuration.BlitzList.Items[0];
            }

            RewardType iType;
            // Only the exact, case-sensitive string "HARD" selects hard currency; any other value
            // pays soft currency.
            if (iBlitz.CurrencyType.Equals("HARD"))
            {
                iType = RewardType.HardCurrency;
            }
            else
            {
                iType = RewardType.SoftCurrency;
            }

            int iAmount = iBlitz.WinRewardAmount;
            return GetReward(iType, iAmount);
        }
        else
        {   // Give reward for just losing the game
            // With both ranks 1 and a Friend match, GetRewardForEndOfGame finds the same division
            // at rank 1, uses the standard table, and reads the Lose1 mapping.
            return GetRewardForEndOfGame(false, MatchType.Friend, 1, 1);
        }
    }

    /// <summary>
    /// Chooses one mapping field from EndOfGameRewardPayoffMappings by match type, outcome and the
    /// lower division rank, then draws the reward from that mapping's table. Only ranks 0 through 6
    /// have cases; any other rank leaves the mapping at -1, so the result is Nothing and GetReward
    /// returns null.
    /// </summary>
    public RewardData GetRewardForEndOfGame(bool bUserWon, MatchType match, int iVisDivisionRank, int iHomeDivisionRank)
    {
        var endOfGameRewardPayoffMapping = AppManager.Instance.Configuration.EndOfGameRewardPayoffMappings;
        // -1 means no table was chosen and is tested after both switches.
        int iRewardMapping = -1;        
        RewardType iType = RewardType.Nothing;
        int iAmount = 0;        

        // Determine which team is in the lower division, or if they are in the same division..
        bool bInSameDivision;
        int iLowerDivisionRank;
        // Example: visitor 2 and home 4 give lower rank 2, not the same division; visitor 3 and
        // home 3 give lower rank 3, same division; visitor 5 and home 1 give lower rank 1, not the
        // same division.
        if (iVisDivisionRank < iHomeDivisionRank)
        {   // Vis team is in a better division than Home team, so let Vis team be "lower division"
            iLowerDivisionRank = iVisDivisionRank;
            bInSameDivision = false;
        }
        else
        {   // Home team is in same or better division than Vis team, so make it the lower
            iLowerDivisionRank = iHomeDivisionRank;
            if (iHomeDivisionRank == iVisDivisionRank)
            {
                bInSameDivision = true;
            }
            else
            {
                bInSameDivision = false;
            }
        }

        // If it's a Tournament, they are in the same division (override)
        if (match == MatchType.TournamentSimulation)
        {
            // A tournament simulation takes the visitor's rank and always counts as the same
            // division. It is not Simulation or ShortSimulation, so it still reads the standard
            // table below.
            iLowerDivisionRank = iVisDivisionRank;
            bInSameDivision = true;
        }

        // The simulation fields depend only on rank and outcome; bInSameDivision is not consulted
        // here.
        if (match == MatchType.Simulation || match == MatchType.ShortSimulation)
        {   // Sim always uses the simulation table
            switch (iLowerDivisionRank)
            {
                case 0:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win0Sim;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose0Sim;
                    }
                    break;

                case 1:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win1Sim;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose1Sim;
                    }
                    break;

                case 2:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win2Sim;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose2Sim;
                    }
                    break;

                case 3:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win3Sim;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose3Sim;
                    }
                    break;

                case 4:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win4Sim;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose4Sim;
                    }
                    break;

                case 5:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win5Sim;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose5Sim;
                    }
                    break;

                case 6:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win6Sim;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose6Sim;
                    }
                    break;
            }
        }
        else
        {   // Use the standard table
            // In the standard table only a win at rank 0 looks at bInSameDivision, choosing Win0
            // for the same division and Win0FromHigher otherwise. Example: visitor 0, home 2,
            // Friend match, user won gives lower rank 0, not the same division, and so
            // Win0FromHigher.
            switch (iLowerDivisionRank)
            {
                case 0:
                    if (bUserWon)
                    {
                        if (bInSameDivision)
                        {
                            iRewardMapping = endOfGameRewardPayoffMapping.Win0;
                        }
                        else
                        {
                            iRewardMapping = endOfGameRewardPayoffMapping.Win0FromHigher;
                        }
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose0;
                    }
                    break;

                case 1:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win1;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose1;
                    }
                    break;

                case 2:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win2;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose2;
                    }
                    break;

                case 3:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win3;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose3;
                    }
                    break;

                case 4:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win4;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose4;
                    }
                    break;

                case 5:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win5;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose5;
                    }
                    break;

                case 6:
                    if (bUserWon)
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Win6;
                    }
                    else
                    {
                        iRewardMapping = endOfGameRewardPayoffMapping.Lose6;
                    }
                    break;
            }
        }

        iAmount = 0;
        // The table lookup is skipped when no case matched, leaving Nothing with amount 0, which
        // GetReward turns into null.
        if (iRewardMapping != -1)
        {
            iType = GetRewardFromRewardPayoffTable(iRewardMapping, out iAmount);
        }        

        return GetReward(iType, iAmount);
    }

	/// <summary>
	/// Only the mapping for the actual outcome is used and the other is ignored; -1 for that
	/// outcome gives Nothing and a null result.
	/// </summary>
	public RewardData GetRewardForEndOfLeagueTourneyOrPrimeEventGame(bool bUserWon, int iRewardMappingWin, int iRewardMappingLoss)
	{
		RewardType iType = RewardType.Nothing;
		int iAmount = 0;
                
		if( bUserWon && iRewardMappingWin != -1 )
		{
			iType = GetRewardFromRewardPayoffTable( iRewardMappingWin, out iAmount );
		}
		else if( !bUserWon && iRewardMappingLoss != -1 )
		{
			iType = GetRewardFromRewardPayoffTable( iRewardMappingLoss, out iAmount );
		}
		
		return GetReward( iType, iAmount );
	}
    
    /// <summary>
    /// Pays only while the user's progression data flags a playoff win that just promoted them or
    /// won the highest division championship; otherwise it returns null. iWhichReward 1, 2 or 3
    /// selects one of the division's three reward tables, and any other value gives null. Each call
    /// makes its own random draw, so calling with 1, 2 and 3 yields three independent rewards.
    /// </summary>
    public RewardData GetRewardForProgressionChampionshipWin(int iWhichReward)
    {
        int iRewardMapping = -1;        
        RewardType iType = RewardType.Nothing;
        int iAmount = 0;

        UserProgressionData udp = AppManager.Instance.UserData.UserProgressionData;
        if (udp.JustWonPlayoffsAndGotPromoted || udp.JustWonPlayoffsForHighestDivChampionship)
        {
            // The division comes from the rank stored with the most recent playoff win, not from a
            // parameter; the division returned by getByRank is used without a null check.
            int iWonDivisionRank = udp.DivisionRankForMostRecentPlayoffWin;
            ProgressionDivision iDivision = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(iWonDivisionRank);
            switch (iWhichReward)
            {
                case 1:
                    iRewardMapping = iDivision.WonPlayoffsRewardTable1;
                    break;

                case 2:
                    iRewardMapping = iDivision.WonPlayoffsRewardTable2;
                    break;

                case 3:
                    iRewardMapping = iDivision.WonPlayoffsRewardTable3;
                    break;
            }

            if (iRewardMapping != -1)
            {
                iType = GetRewardFromRewardPayoffTable(iRewardMapping, out iAmount);
            }            
        }


        return GetReward(iType, iAmount);
    }

    /// <summary>
    /// Does the same table lookup as GetRewardForProgressionChampionshipWin for any given rank,
    /// without checking the progression flags. The table is still drawn at random, so the reward
    /// returned here can differ from the one that method pays for the same rank and index.
    /// </summary>
    public RewardData GetRewardToShowForProgressionDivisionChampionshipWin(int iDivisionRank, int iWhichReward)
    {
        int iRewardMapping = -1;
        RewardType iType = RewardType.Nothing;
        int iAmount = 0;

        int iWonDivisionRank = iDivisionRank;
        ProgressionDivision iDivision = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(iWonDivisionRank);
        switch (iWhichReward)
        {
            case 1:
                iRewardMapping = iDivision.WonPlayoffsRewardTable1;
                break;

            case 2:
                iRewardMapping = iDivision.WonPlayoffsRewardTable2;
                break;

            case 3:
                iRewardMapping = iDivision.WonPlayoffsRewardTable3;
                break;
        }

        if (iRewardMapping != -1)
        {
            iType = GetRewardFromRewardPayoffTable(iRewardMapping, out iAmount);
        }                

        return GetReward(iType, iAmount);
    }

    /// <summary>
    /// Weighted random pick: the thirteen chance values of the table are summed, one number is
    /// drawn between 0 and that sum, and the buckets are walked in a fixed order with a running
    /// total until the draw falls below it. Currency buckets take their amount from the table, and
    /// every draft pick and consumable bucket gives quantity 1.
    /// </summary>
    public RewardType GetRewardFromRewardPayoffTable(int iTable, out int iQuantity)
    {
        RewardType iType = RewardType.Nothing;
        // An unknown mapping makes getByMapping's result null here, and the method returns Nothing
        // with quantity 0.
        iQuantity = 0;
        RewardPayoffTable iRewardPayoffTable = AppManager.Instance.Configuration.RewardPayoffTables.getByMapping(iTable);

        if (iRewardPayoffTable != null)
        {
            // Every chance added to this total also has a step in the walk below, so each weight
            // covers a slice of exactly its own size.
            float iTotalChances = 0;
            iTotalChances += iRewardPayoffTable.ChanceNothing;
            iTotalChances += iRewardPayoffTable.ChanceLowSoftCurrency;
            iTotalChances += iRewardPayoffTable.ChanceHighSoftCurrency;
            iTotalChances += iRewardPayoffTable.ChanceLowHardCurrency;
            iTotalChances += iRewardPayoffTable.ChanceHighHardCurrency;
            iTotalChances += iRewardPayoffTable.ChanceLateRoundDraftPick;
            iTotalChances += iRewardPayoffTable.ChanceSecondRoundDraftPick;
            iTotalChances += iRewardPayoffTable.ChanceFirstRoundDraftPick;
            iTotalChances += iRewardPayoffTable.ChanceNumberOneDraftPick;
            iTotalChances += iRewardPayoffTable.ChanceEnergyBar;
            iTotalChances += iRewardPayoffTable.ChanceBonusGame;
            iTotalChances += iRewardPayoffTable.ChanceAudible;
            iTotalChances += iRewardPayoffTable.ChanceFranchisePlayerCoin;
                        
            // UnityEngine.Random.Range with float arguments can return the upper bound itself; a
            // draw equal to the total passes every bucket and leaves Nothing. With a total of 0
            // the draw is 0, no test passes, and the result is Nothing.
            float iRand = UnityEngine.Random.Range(0, iTotalChances);
            
            // i1 is the running upper edge of the current bucket. Example: Nothing 50,
            // LowSoftCurrency 30, HighSoftCurrency 20, all others 0 gives a total of 100. A draw
            // of 65 fails 65 < 50, passes 65 < 80 and pays LowSoftCurrencyAmount, while a draw of
            // 85 reaches 85 < 100 and pays HighSoftCurrencyAmount.
            float i1 = iRewardPayoffTable.ChanceNothing;
            if (iRand < i1)
            {
                iType = RewardType.Nothing;
            }
            else
            {
                i1 += iRewardPayoffTable.ChanceLowSoftCurrency;
                if (iRand < i1)
                {
                    iType = RewardType.SoftCurrency;
                    iQuantity = iRewardPayoffTable.LowSoftCurrencyAmount;                    
                }
                else
                {
                    // Low and high soft currency both give RewardType.SoftCurrency and differ only
                    // in the amount taken from the table; the same holds for hard currency below.
                    i1 += iRewardPayoffTable.ChanceHighSoftCurrency;
                    if (iRand < i1)
                    {
                        iType = RewardType.SoftCurrency;
                        iQuantity = iRewardPayoffTable.HighSoftCurrencyAmount;
                    }
                    else
                    {
                        i1 += iRewardPayoffTable.ChanceLowHardCurrency;
                        if (iRand < i1)
                        {
                            iType = RewardType.HardCurrency;
                            iQuantity = iRewardPayoffTable.LowHardCurrencyAmount;
                        }
                        else
                        {
                            i1 += iRewardPayoffTable.ChanceHighHardCurrency;
                            if (iRand < i1)
                            {
                                iType = RewardType.HardCurrency;
                                iQuantity = iRewardPayoffTable.HighHardCurrencyAmount;
                            }
                            else
                            {
                                // A zero chance adds nothing to i1, so its test repeats the
                                // previous edge, fails, and the bucket can never be chosen.
                                i1 += iRewardPayoffTable.ChanceLateRoundDraftPick;
                                if (iRand < i1)
                                {
                                    // Draft picks and consumables always come with quantity 1,
                                    // whatever the table's currency amounts are.
                                    iType = RewardType.LateRoundDraftPick;
                                    iQuantity = 1;
                                }
                                else
                                {
                                    i1 += iRewardPayoffTable.ChanceSecondRoundDraftPick;
                                    if (iRand < i1)
                                    {
                                        iType = RewardType.SecondRoundDraftPick;
                                        iQuantity = 1;
                                    }
                                    else
                                    {
                                        i1 += iRewardPayoffTable.ChanceFirstRoundDraftPick;
                                        if (iRand < i1)
                                        {
                                            iType = RewardType.FirstRoundDraftPick;
                                            iQuantity = 1;
                                        }
                                        else
                                        {
                                            i1 += iRewardPayoffTable.ChanceNumberOneDraftPick;
                                            if (iRand < i1)
                                            {
                                                iType = RewardType.Number1DraftPick;
                                                iQuantity = 1;
                                            }
                                            else
                                            {
                                                i1 += iRewardPayoffTable.ChanceEnergyBar;
                                                if (iRand < i1)
                                                {
                                                    iType = RewardType.EnergyBar;
                                                    iQuantity = 1;
                                                }
                                                else
                                                {
                                                    i1 += iRewardPayoffTable.ChanceBonusGame;
                                                    if (iRand < i1)
                                                    {
                                                        iType = RewardType.BonusGame;
                                                        iQuantity = 1;
                                                    }
                                                    else
                                                    {
                                                        i1 += iRewardPayoffTable.ChanceAudible;
                                                        if (iRand < i1)
                                                        {
                                                            iType = RewardType.Audible;
                                                            iQuantity = 1;
                                                        }
                                                        else
                                                        {
                                                            i1 += iRewardPayoffTable.ChanceFranchisePlayerCoin;
                                                            if (iRand < i1)
                                                            {
                                                                iType = RewardType.FranchisePlayerCoin;
                                                                iQuantity = 1;
                                                            }                                                            
                                                        }
                                                    }
                                                }
                                            }
                                        }                                            
                                    }
                                }
                            }
                        }
                    }                    
                }
            }
        }

        return iType;
    }

    /// <summary>
    /// Returns a fixed internal name for each rewardable type; Nothing, and any type without a
    /// case, returns null. Consumable names match the ConsumableID strings set in GetReward, but
    /// draft pick names are worded differently from the DraftPickID strings.
    /// </summary>
    public static string GetInternalNameForRewardType(RewardType type)
    {
        string strName = null;
        switch (type)
        {
            case RewardType.SoftCurrency:
                strName = "Soft Currency";
                break;

            case RewardType.HardCurrency:
                strName = "Hard Currency";
                break;

            case RewardType.Number1DraftPick:
                strName = "Number 1 Draft Pick";
                break;

            case RewardType.FirstRoundDraftPick:
                strName = "First Round Draft Pick";
                break;

            case RewardType.SecondRoundDraftPick:
                strName = "Second Round Draft Pick";
                break;

            case RewardType.LateRoundDraftPick:
                strName = "Late Round Draft Pick";
                break;

            case RewardType.EnergyBar:
                strName = "Energy Bar";
                break;

            case RewardType.BonusGame:
                strName = "Bonus Game";
                break;

            case RewardType.Audible:
                strName = "Audible";
                break;

            case RewardType.FranchisePlayerCoin:
                strName = "Franchise Player Coin";
                break;

            case RewardType.MoneyTreeEndorsement:
                strName = "Money Tree Endorsement";
                break;

            case RewardType.MoneyTreeStadium:
                strName = "Money Tree Stadium";
                break;
        }

        return strName;
    }

    /// <summary>
    /// Tests each Is predicate in turn; later tests overwrite earlier ones, so if several are true
    /// the last match wins. Returns null when none match.
    /// </summary>
    public static string GetInternalNameForRewardType(RewardData type)
    {
        string strName = null;
        if (type.IsSoftCurrency())
        {
            strName = "Soft Currency";
        }
        if (type.IsHardCurrency())
        {
            strName = "Hard Currency";
        }
        if (type.IsNumberOneDraftPick())
        {
            strName = "Number 1 Draft Pick";
        }
        if (type.IsFirstRoundDraftPick())
        {
            strName = "First Round Draft Pick";
        }
        if (type.IsSecondRoundDraftPick())
        {
            strName = "Second Round Draft Pick";
        }
        if (type.IsLateRoundDraftPick())
        {
            strName = "Late Round Draft Pick";
        }
        if (type.IsEnergyBar())
        {
            strName = "Energy Bar";
        }
        if (type.IsBonusGame())
        {
            strName = "Bonus Game";
        }
        if (type.IsAudible())
        {
            strName = "Audible";
        }
        if (type.IsFranchisePlayerCoin())
        {
            strName = "Franchise Player Coin";
        }
        if (type.IsMoneyTreeEndorsement())
        {
            strName = "Money Tree Endorsement";
        }
        if (type.IsMoneyTreeStadium())
        {
            strName = "Money Tree Stadium";
        }
        return strName;
    }

    /// <summary>
    /// Groups the four draft pick types under "Draft Pick", the four consumables under "Consumable"
    /// and both money tree types under "Money Tree"; any other type, including Nothing, returns
    /// null.
    /// </summary>
    public static string GetInternalCategoryNameForRewardType(RewardType type)
    {
        string strName = null;
        switch (type)
        {
            case RewardType.SoftCurrency:
                strName = "Soft Currency";
                break;

            case RewardType.HardCurrency:
                strName = "Hard Currency";
                break;

            case RewardType.Number1DraftPick:
            case RewardType.FirstRoundDraftPick:
            case RewardType.SecondRoundDraftPick:
            case RewardType.LateRoundDraftPick:
                strName = "Draft Pick";
                break;

            case RewardType.EnergyBar:
            case RewardType.BonusGame:
            case RewardType.Audible:
            case RewardType.FranchisePlayerCoin:
                strName = "Consumable";
                break;

            case RewardType.MoneyTreeEndorsement:
            case RewardType.MoneyTreeStadium:
                strName = "Money Tree";
                break;
        }

        return strName;
    }

    /// <summary>
    /// As in the RewardData name overload, the last true predicate wins. For money tree rewards
    /// this returns the separate endorsement and stadium strings, not the single "Money Tree"
    /// category that the RewardType overload returns.
    /// </summary>
    public static string GetInternalCategoryNameForRewardType(RewardData type)
    {
        string strName = null;
        if (type.IsSoftCurrency())
        {
            strName = "Soft Currency";
        }
        if (type.IsHardCurrency())
        {
            strName = "Hard Currency";
        }
        if (type.IsDraftPick())
        {
            strName = "Draft Pick";
        }
        if (type.IsConsumableItem())
        {
            strName = "Consumable";
        }
        if (type.IsMoneyTreeEndorsement())
        {
            strName = "Money Tree Endorsement";
        }
        if (type.IsMoneyTreeStadium())
        {
            strName = "Money Tree Stadium";
        }
        return strName;
    }
}
