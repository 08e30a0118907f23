using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Globalization;


/// <summary>
/// This displays the top players for a randomly chosen stat while loading.
/// </summary>
/// 
public class DialogBestListLoadingInfo : UIDialog
{
    /// <summary>
    /// the # of rushes attempted/the number of games played
    /// </summary>
    private const float RUSHES_ATTEMPTED_PER_GAME_STAT_QUALIFIER = 6.25f;
    /// <summary>
    /// the number of receptions/the number of games played
    /// </summary>
    private const float RECEPTIONS_PER_GAME_STAT_QUALIFIER = 1.875f;

    /// <summary>
    /// The list of stats to search the stat value for the top players by
    /// </summary>
    private Dictionary<int, EStats> statsRandomizer =
        new Dictionary<int, EStats>()
        {
            //offense

            //rushing
            {(int)TopStatRangeByOffense.RUSH_ATTEMPT_MIN, EStats.RushesAttempted},
            {(int)TopStatRangeByOffense.RUSH_YARDS_MIN, EStats.RushingYards},
            {(int)TopStatRangeByOffense.RUSH_YARDS_PER_ATTEMPT_MIN, EStats.RushingYardsPerAttempt},
            {(int)TopStatRangeByOffense.RUSH_TD_MIN, EStats.RushingTDs},
            {(int)TopStatRangeByOffense.RUSH_LONGEST_PLAY_MIN, EStats.RushingLongestPlay},

            //receiving
            {(int)TopStatRangeByOffense.REC_RECEPTIONS_MIN, EStats.Receptions},
            {(int)TopStatRangeByOffense.REC_YARDS_MIN, EStats.ReceivingYards},
            {(int)TopStatRangeByOffense.REC_YARDS_PER_CATCH_MIN, EStats.ReceivingYardsPerCatch},
            {(int)TopStatRangeByOffense.REC_TD_MIN, EStats.ReceivingTDs},
            {(int)TopStatRangeByOffense.REC_LONGEST_PLAY_MIN, EStats.ReceivingLongestPlay},

            //scoring
            {(int)TopStatRangeByOffense.SCORING_TD_MIN, EStats.ScoringTouchdowns},
            {(int)TopStatRangeByOffense.SCORING_PTS_MIN, EStats.ScoringTotalPoints},

            //defense
            
            {(int)TopStatRangeByDefense.DEFENSE_TACKLE_MIN, EStats.DefenseTackles},
            {(int)TopStatRangeByDefense.DEFENSE_SACKS_MIN, EStats.DefenseSacks},
            {(int)TopStatRangeByDefense.DEFENSE_INTERCEPTION_MIN, EStats.DefenseInterceptions},
            {(int)TopStatRangeByDefense.DEFENSE_FF_MIN, EStats.DefenseFumblesForced}
            
        };

    /// <summary>
    /// Three second delay
    /// </summary>
    private YieldInstruction wait = new WaitForSeconds(3f);

    /// <summary>
    /// The Title Label of the dialog (temporarily used for the description of the stat of the top leaders)
    /// </summary>
    public UILabel TitleLabel;

    /// <summary>
    /// GameObjects representing the top players of the stats roots
    /// </summary>
    public UnityEngine.GameObject[] PlayerRoots;

    /// <summary>
    /// The players labels that will show the stat value
    /// </summary>
    public UILabel[] StatLabels;

    /// <summary>
    /// The popup items reperesenting the top players of the stat shown
    /// </summary>
    public PlayerItem[] PlayerItems;

    /// <summary>
    /// The background texture
    /// </summary>
    public GameObject BGTexture;

    /// <summary>
    /// Sets the dialog to show the top players of a randomly chosen stat
    /// </summary>
    public IEnumerator Set()
    {
        // Random.Range with ints excludes the upper bound, so the draw is 0 to Count-1. It is used
        // as a dictionary key, not a position, so the lookup only resolves when the keys are
        // exactly 0 through Count-1.
        int random = UnityEngine.Random.Range(0, statsRandomizer.Count);
        EStats stat = statsRandomizer[random];

        Setup(stat);

        // Setup runs synchronously, so the coroutine has finished its work before a caller's first
        // yield returns.
        yield break;
    }

    /// <summary>
    /// Test function to cycle through the stat types of leaders that can be listed
    /// </summary>
    private IEnumerator Test()
    {
        // The one cached WaitForSeconds is reused, so each stat stays on screen three seconds
        // before the next replaces it.
        yield return wait;

        EStats stat = EStats.RushesAttempted;
        Setup(stat);

        yield return wait;

        stat = EStats.RushingYards;
        Setup(stat);

        yield return wait;

        stat = EStats.RushingYardsPerAttempt;
        Setup(stat);

        yield return wait;

        stat = EStats.RushingTDs;
        Setup(stat);

        yield return wait;

        stat = EStats.RushingLongestPlay;
        Setup(stat);

        yield return wait;

        stat = EStats.Receptions;
        Setup(stat);

        yield return wait;

        stat = EStats.ReceivingYards;
        Setup(stat);

        yield return wait;

        stat = EStats.ReceivingYardsPerCatch;
        Setup(stat);

        yield return wait;

        stat = EStats.ReceivingTDs;
        Setup(stat);

        yield return wait;

        stat = EStats.ScoringTouchdowns;
        Setup(stat);

        yield return wait;

        stat = EStats.ScoringTotalPoints;
        Setup(stat);

        yield return wait;

        stat = EStats.DefenseTackles;
        Setup(stat);

        yield return wait;

        stat = EStats.DefenseSacks;

        Setup(stat);

        yield return wait;

        stat = EStats.DefenseInterceptions;
        Setup(stat);

        yield return wait;

        stat = EStats.DefenseFumblesForced;
        Setup(stat);
    }

    /// <summary>
    /// Performs all the initial functional duties of the dialog
    /// </summary>
    /// <param name="stat">the stat type to search graded players for</param>
    private void Setup(EStats stat)
    {
        // Activation must come before SetPlayerItems, which may deactivate the dialog again when
        // no leaders qualify; reversing the order would undo that hiding.
        gameObject.SetActive(true);

        SetTitleLabel(stat);
        SetPlayerItems(stat);

        if(BGTexture != null)
        {
            BGTexture.transform.localPosition = new Vector3(0, 92f, 0);
        }
    }

    /// <summary>
    /// Sets the title label with the user friendly name of the stat type
    /// </summary>
    /// <param name="stat">the stat type</param>
    private void SetTitleLabel(EStats stat)
    {
        TitleLabel.text = FootballStatFormat.GetLongStatNameForTeamForAndAgainst(stat);
    }

    /// <summary>
    /// Calls the functions to get the top players and then sets the player items and their labels to those
    /// top players with their stat values
    /// </summary>
    /// <param name="stat">the stat type to search graded players for</param>
    private void SetPlayerItems(EStats stat)
    {
        DictionaryOfStats stats = AppManager.Instance.UserData.PlayerStats;
        // The number of PlayerRoots slots sets how many leaders are fetched.
        List<KeyValuePair<string, float>> topPlayerStatValuePairs = GetTopLeadersWithLargestStatValue(PlayerRoots.Length, stats, stat);

        //if no relevant stats or bad data, then hide the dialog
        if (topPlayerStatValuePairs == null || topPlayerStatValuePairs.Count < 1 || PlayerRoots == null || PlayerItems == null)
        {
            // When no player has a positive qualifying value, the whole dialog is hidden rather
            // than shown empty.
            gameObject.SetActive(false);
        }
        else
        {
            //otherwise, cycle through the top performers and store the names and the stat values in the player item slots
            string playerName;
            GameObject root;
            PlayerItem player;
            UILabel statLabel;

            for (int i = 0; i < PlayerRoots.Length; i++)
            {
                root = PlayerRoots[i];
                if (root != null)
                {
                    // PlayerItems and StatLabels are indexed in step with PlayerRoots, so both
                    // must be at least as long as PlayerRoots.
                    player = PlayerItems[i];
                    statLabel = StatLabels[i];

                    // Slots past the number of leaders are hidden; for example, 5 roots with 3
                    // leaders hides roots 3 and 4.
                    if(i+1 <= topPlayerStatValuePairs.Count)
                    {
                        KeyValuePair<string, float> kvp = topPlayerStatValuePairs[i];
                        playerName = kvp.Key;

                        if(player != null && statLabel != null && !string.IsNullOrEmpty(playerName))
                        {
                            player.Set(playerName, EPlayerPosition.None);
                            // The raw float is written, so no rounding is applied here.
                            statLabel.text = topPlayerStatValuePairs[i].Value.ToString();
                            root.SetActive(true);
                        }
                        else
                        {
                            root.SetActive(false);
                        }
                    }
                    else
                    {
                        root.SetActive(false);
                    }
                }
            }
        }
    }//end of SetPlayerItems

    /// <summary>
    /// Gets the names of the top X number of leaders sorted by the largest stat value in descending order
    /// </summary>
    /// <param name="numberOfLeadersToFind">the number of leaders to search the data for</param>
    /// <param name="matchingStat">the stat type to match</param>
    /// <returns>a collection of the names of the top X number of leaders sorted by the largest stat value in descending order</returns>
    private List<KeyValuePair<string, float>> GetTopLeadersWithLargestStatValue(int numberOfLeadersToFind,
        DictionaryOfStats statValuesToSearchWith, EStats statTypeToSearchWith)
    {
        float tempStatValueToCompareTo = 0f;
        Dictionary<string, float> dictOfStats = new Dictionary<string, float>();
        Stats stats = null;
        bool add = true;
        
        foreach(string playerName in statValuesToSearchWith.Items.Keys)
        {
            add = true;
            if (!string.IsNullOrEmpty(playerName) && statValuesToSearchWith.Items.ContainsKey(playerName))
            {
                stats = statValuesToSearchWith.Items[playerName];

                if (stats != null)
                {
                    if(stats.Items.ContainsKey(statTypeToSearchWith))
                    {
                        tempStatValueToCompareTo = stats.Items[statTypeToSearchWith];
                    }
                    else
                    {
                        // Stats not stored for the player are derived from formatted text. That
                        // text must parse as a number in the current culture, or float.Parse
                        // throws and ends the whole search.
                        tempStatValueToCompareTo = float.Parse(FootballStatFormat.GetFormattedPlayerStat(playerName, statTypeToSearchWith, statValuesToSearchWith), NumberStyles.Float);
                    }

                    //check for some stats to know if they pass a stat qualifier to be considered "passed"
                    //we have to check the stat type and not just the value of the stat because
                    //head coaches with low stat values in those category might skew the results
                    
                    //rushing yards per attempt stat qualifcation
                    if(statTypeToSearchWith == EStats.RushingYardsPerAttempt)
                    {
                        // The per-game average is rounded to one decimal before comparison, so 6.3
                        // passes and 6.2 fails. For example, 56 rushes in 8 games (7.0) passes,
                        // and 48 in 8 (6.0) is dropped.
                        if(RUSHES_ATTEMPTED_PER_GAME_STAT_QUALIFIER <= float.Parse(FootballStatFormat.CalculateAverageWithOneDecimalPlace(statValuesToSearchWith.Get(playerName, EStats.RushesAttempted), statValuesToSearchWith.Get(playerName, EStats.GamesPlayed))))
                        {
                            add = true;
                        }
                        else
                        {
                            add = false;
                        }
                    }
                        
                    //receiving yards per catch stat qualifcation
                    else if(statTypeToSearchWith == EStats.ReceivingYardsPerCatch)
                    {
                        // The same one-decimal rounding means at least 1.9 receptions per game are
                        // needed. For example, 16 catches in 8 games (2.0) passes, and 14 in 8
                        // (1.75) is dropped.
                        if(RECEPTIONS_PER_GAME_STAT_QUALIFIER <= float.Parse(FootballStatFormat.CalculateAverageWithOneDecimalPlace(statValuesToSearchWith.Get(playerName, EStats.Receptions), statValuesToSearchWith.Get(playerName, EStats.GamesPlayed))))
                        {
                            add = true;
                        }
                        else
                        {
                            add = false;
                        }
                    }
                    
                    if(add)
                    {
                        // Keys come from the source dictionary's keys, so Add never meets a
                        // duplicate name.
                        dictOfStats.Add(playerName, tempStatValueToCompareTo);
                    }
                }
            }
        }
        List<KeyValuePair<string, float>> keyValuePairs = dictOfStats.ToList();

        // Zero and negative values are dropped, so a stat nobody has recorded yields an empty
        // list.
        keyValuePairs.RemoveAll(ValueIsLessThanOrEqualToZero);

        //sort list of the topX
        keyValuePairs.Sort(
           delegate(KeyValuePair<string, float> x, KeyValuePair<string, float> y)
           {
               // Swapping the operands sorts descending. List.Sort is not stable, so players with
               // equal values may appear in any order.
               return y.Value.CompareTo(x.Value);
           }
        );

        // Entries are removed from the end down to numberOfLeadersToFind. For example, 10
        // qualifying players and 3 slots removes indices 9 through 3; 0 slots removes all.
        for (int topXIndex = keyValuePairs.Count - 1; topXIndex > numberOfLeadersToFind - 1; topXIndex--)
        {
            keyValuePairs.RemoveAt(topXIndex);
        }

        return keyValuePairs;
    }//end of GetTopLeadersWithLargestStatValue

    private static bool ValueIsLessThanOrEqualToZero(KeyValuePair<string, float> kvp)
    {
        return kvp.Value <= 0f;
    }
}//end of DialogBestListLoadingInfo
