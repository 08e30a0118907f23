/*
 * Turns the counted stat totals that the game keeps into the names and text the stats screens
 * show, and lists which stats each team or player table holds. Format is the one path for values.
 * It reads totals through a getter, so a team's Stats and one player's entries in a
 * DictionaryOfStats go through the same code. It then tries the per-game, average, percentage and
 * made-tried tables in turn, then a few special stats, and otherwise falls back to the raw count.
 * Names come from one table of three strings per stat and pass through Strings.GetString. Helpers
 * cover winning percentage, streaks, the highest value any player holds, and which tables a player
 * has anything to show in.
 */
using System;
using System.Collections.Generic;
using Zenmetor.Localization;

/// <summary>
/// The stats screens' view of the stat counters: which stats each table shows, their names and
/// abbreviations, and their text. Stats keeps only counted totals; averages, percentages,
/// per-game values, "made-tried" pairs, the passer rating and time of possession are worked out
/// here from those totals. Per-game stats are named with "/Game" and abbreviated with "/G".
/// </summary>
public static class FootballStatFormat
{
    #region Stat tables

    /// <summary>
    /// The team tables: each "For" table and its "Against" table list the same rows in the same
    /// order, the user's team's stat and its opponents' stat.
    /// </summary>
    public static readonly EStats[] aStatsFirstDownsTeamFor = { EStats.FirstDownsTotal, EStats.FirstDownsPerGame, EStats.ThirdDownMadeOfTried, EStats.ThirdDownConversionPct, EStats.FourthDownMadeOfTried, EStats.FourthDownConversionPct };
    /// <summary>
    /// Index i here pairs with index i of the "For" table above. The names table holds no Opponent
    /// stats, so a row's name should be taken from the "For" entry at the same index. An Opponent
    /// stat passed to the name lookups falls back to its enum name.
    /// </summary>
    public static readonly EStats[] aStatsFirstDownsTeamAgainst = { EStats.OpponentFirstDownsTotal, EStats.OpponentFirstDownsPerGame, EStats.OpponentThirdDownMadeOfTried, EStats.OpponentThirdDownConversionPct, EStats.OpponentFourthDownMadeOfTried, EStats.OpponentFourthDownConversionPct };
    /// <summary>
    /// Each per-game entry in these tables is worked out by dividing its total by GamesPlayed from
    /// the same getter, not read as a stored counter.
    /// </summary>
    public static readonly EStats[] aStatsPlaysTeamFor = { EStats.TotalPlays, EStats.TotalPlaysPerGame };
    public static readonly EStats[] aStatsPlaysTeamAgainst = { EStats.OpponentTotalPlays, EStats.OpponentTotalPlaysPerGame };
    /// <summary>
    /// YardsPerPlay divides TotalYards by TotalPlays through the averages table. The YDS/G rows
    /// divide by GamesPlayed through the per-game table.
    /// </summary>
    public static readonly EStats[] aStatsYardsTeamFor = { EStats.TotalYards, EStats.YardsPerPlay, EStats.YardsPerGame, EStats.PassingYards, EStats.PassingYardsPerGame, EStats.RushingYards, EStats.RushingYardsPerGame };
    public static readonly EStats[] aStatsYardsTeamAgainst = { EStats.OpponentTotalYards, EStats.OpponentYardsPerPlay, EStats.OpponentYardsPerGame, EStats.OpponentPassingYards, EStats.OpponentPassingYardsPerGame, EStats.OpponentRushingYards, EStats.OpponentRushingYardsPerGame };
    /// <summary>
    /// FieldGoalsMadeOfTried shows as "made-tried" text, while FieldGoalPct is 100 times made over
    /// attempts with one decimal.
    /// </summary>
    public static readonly EStats[] aStatsSpecialTeamsFor = { EStats.FieldGoalsMadeOfTried, EStats.FieldGoalPct, EStats.PuntAverageDistance, EStats.PuntReturnAverage, EStats.KickoffReturnAverage };
    public static readonly EStats[] aStatsSpecialTeamsAgainst = { EStats.OpponentFieldGoalsMadeOfTried, EStats.OpponentFieldGoalPct, EStats.OpponentPuntAverageDistance, EStats.OpponentPuntReturnAverage, EStats.OpponentKickoffReturnAverage };

    /// <summary>
    /// Points, turnovers and possession of one game (in-game stats).
    /// </summary>
    public static readonly EStats[] aStatsMiscTeamsFor = { EStats.ScoringTotalPoints, EStats.Turnovers, EStats.TimeOfPossessionInSeconds };
    /// <summary>
    /// The time of possession rows show as minutes and seconds, through the switch at the end of
    /// Format.
    /// </summary>
    public static readonly EStats[] aStatsMiscTeamsAgainst = { EStats.OpponentScoringTotalPoints, EStats.OpponentTurnovers, EStats.OpponentTimeOfPossessionInSeconds };

    /// <summary>
    /// Points, turnovers and possession over the user's career, with their per-game values.
    /// </summary>
    public static readonly EStats[] aStatsUserMiscTeamsFor = { EStats.ScoringTotalPoints, EStats.ScoringPointsPerGame, EStats.Turnovers, EStats.TimeOfPossessionPerGame };
    /// <summary>
    /// TimeOfPossessionPerGame also shows as minutes and seconds, but from whole seconds per game,
    /// so any remainder seconds from the division are dropped.
    /// </summary>
    public static readonly EStats[] aStatsUserMiscTeamsAgainst = { EStats.OpponentScoringTotalPoints, EStats.OpponentScoringPointsPerGame, EStats.OpponentTurnovers, EStats.OpponentTimeOfPossessionPerGame };

    /// <summary>
    /// The player tables, one column per stat.
    /// </summary>
    public static readonly EStats[] aStatsPassingPlayer = { EStats.PassesComplete, EStats.PassesThrown, EStats.PassingCompletionPct, EStats.PassingYards, EStats.PassingYardsPerAttempt, EStats.PassingTDs, EStats.PassingInterceptions, EStats.PassingLongestPlay, EStats.QBRating, EStats.PassingYardsPerGame };
    /// <summary>
    /// RushingYardsPerAttempt comes from the averages table; the other columns are plain counts,
    /// apart from the per-game value.
    /// </summary>
    public static readonly EStats[] aStatsRushingPlayer = { EStats.RushesAttempted, EStats.RushingYards, EStats.RushingYardsPerAttempt, EStats.RushingTDs, EStats.RushingLongestPlay, EStats.RushingPlays20YardsOrMore, EStats.RushingFumbles, EStats.RushingYardsPerGame };
    public static readonly EStats[] aStatsReceivingPlayer = { EStats.Receptions, EStats.ReceivingYards, EStats.ReceivingYardsPerCatch, EStats.ReceivingTDs, EStats.ReceivingLongestPlay, EStats.ReceivingPlays20YardsOrMore, EStats.ReceivingDrops, EStats.ReceivingYardsPerGame };
    /// <summary>
    /// Each of the five distance columns is its own made-tried pair, built from that range's made
    /// and tried counters.
    /// </summary>
    public static readonly EStats[] aStatsFieldGoalsPlayer = { EStats.FieldGoalsMadeOfTried, EStats.FieldGoalPct, EStats.FieldGoalLongest, EStats.FieldGoalsMadeOfTried1To19, EStats.FieldGoalsMadeOfTried20To29, EStats.FieldGoalsMadeOfTried30To39, EStats.FieldGoalsMadeOfTried40To49, EStats.FieldGoalsMadeOfTried50Plus };
    /// <summary>
    /// Every stat here is a plain count. FieldGoalsMade is only a part of derived stats elsewhere,
    /// so it prints as its raw total.
    /// </summary>
    public static readonly EStats[] aStatsScoringPlayer = { EStats.ScoringTouchdowns, EStats.ScoringTwoPointConversions, EStats.ScoringExtraPoints, EStats.FieldGoalsMade, EStats.ScoringTotalPoints };
    /// <summary>
    /// DoesPlayerHaveDefenseStats loops over this array, so adding or removing a column also
    /// changes which players count as having defense stats.
    /// </summary>
    public static readonly EStats[] aStatsDefensePlayer = { EStats.DefenseTackles, EStats.DefenseTacklesForLoss, EStats.DefenseSacks, EStats.DefenseInterceptions, EStats.DefenseInterceptionTDs, EStats.DefenseFumblesForced, EStats.DefenseFumblesRecovered, EStats.DefensiveTouchdowns };
    /// <summary>
    /// PuntAverageNetYards is not in any derived table; it has its own case in Format that
    /// subtracts return yards allowed.
    /// </summary>
    public static readonly EStats[] aStatsPuntsPlayer = { EStats.Punts, EStats.PuntTotalYardage, EStats.PuntAverageDistance, EStats.PuntLongest, EStats.PuntsInside20YardLine, EStats.PuntTouchbacks, EStats.PuntAverageNetYards };
    /// <summary>
    /// KickoffTouchbackPct is a percentage of Kickoffs, so no kickoffs shows "0.0".
    /// </summary>
    public static readonly EStats[] aStatsKickoffsPlayer = { EStats.Kickoffs, EStats.KickoffsForTouchback, EStats.KickoffTouchbackPct };
    public static readonly EStats[] aStatsKickoffReturnsPlayer = { EStats.KickoffReturns, EStats.KickoffReturnTotalYards, EStats.KickoffReturnAverage, EStats.KickoffReturnLongest };
    public static readonly EStats[] aStatsPuntReturnsPlayer = { EStats.PuntReturns, EStats.PuntReturnTotalYards, EStats.PuntReturnAverage, EStats.PuntReturnLongest, EStats.PuntReturnFairCatches };

    #endregion

    #region Derived stats

    /// <summary>
    /// Per-game stats: the total they divide by the games played.
    /// </summary>
    private static readonly Dictionary<EStats, EStats> perGame = new Dictionary<EStats, EStats>
    {
        { EStats.FirstDownsPerGame, EStats.FirstDownsTotal }, { EStats.OpponentFirstDownsPerGame, EStats.OpponentFirstDownsTotal },
        { EStats.TotalPlaysPerGame, EStats.TotalPlays }, { EStats.OpponentTotalPlaysPerGame, EStats.OpponentTotalPlays },
        { EStats.YardsPerGame, EStats.TotalYards }, { EStats.OpponentYardsPerGame, EStats.OpponentTotalYards },
        { EStats.PassingYardsPerGame, EStats.PassingYards }, { EStats.OpponentPassingYardsPerGame, EStats.OpponentPassingYards },
        { EStats.RushingYardsPerGame, EStats.RushingYards }, { EStats.OpponentRushingYardsPerGame, EStats.OpponentRushingYards },
        { EStats.ReceivingYardsPerGame, EStats.ReceivingYards },
        { EStats.ScoringPointsPerGame, EStats.ScoringTotalPoints }, { EStats.OpponentScoringPointsPerGame, EStats.OpponentScoringTotalPoints },
        { EStats.TimeOfPossessionPerGame, EStats.TimeOfPossessionInSeconds }, { EStats.OpponentTimeOfPossessionPerGame, EStats.OpponentTimeOfPossessionInSeconds }
    };

    /// <summary>
    /// Averages (one total over another) and percentages (the same, times 100).
    /// </summary>
    private static readonly Dictionary<EStats, EStats[]> averages = new Dictionary<EStats, EStats[]>
    {
        { EStats.PuntAverageDistance, new[] { EStats.PuntTotalYardage, EStats.Punts } },
        { EStats.OpponentPuntAverageDistance, new[] { EStats.OpponentPuntTotalYardage, EStats.OpponentPunts } },
        { EStats.PuntReturnYardsAllowedAverage, new[] { EStats.PuntReturnYardsAllowed, EStats.PuntsReturned } },
        { EStats.PuntReturnAverage, new[] { EStats.PuntReturnTotalYards, EStats.PuntReturns } },
        { EStats.OpponentPuntReturnAverage, new[] { EStats.OpponentPuntReturnYards, EStats.OpponentPuntReturns } },
        { EStats.KickoffReturnAverage, new[] { EStats.KickoffReturnTotalYards, EStats.KickoffReturns } },
        { EStats.OpponentKickoffReturnAverage, new[] { EStats.OpponentKickoffReturnYards, EStats.OpponentKickoffReturns } },
        { EStats.PassingYardsPerAttempt, new[] { EStats.PassingYards, EStats.PassesThrown } },
        { EStats.RushingYardsPerAttempt, new[] { EStats.RushingYards, EStats.RushesAttempted } },
        { EStats.ReceivingYardsPerCatch, new[] { EStats.ReceivingYards, EStats.Receptions } },
        { EStats.YardsPerPlay, new[] { EStats.TotalYards, EStats.TotalPlays } },
        { EStats.OpponentYardsPerPlay, new[] { EStats.OpponentTotalYards, EStats.OpponentTotalPlays } }
    };

    /// <summary>
    /// Percentages use the same one-decimal average with the numerator times 100. For example, 3 of
    /// 4 gives 300 / 4, shown as "75.0".
    /// </summary>
    private static readonly Dictionary<EStats, EStats[]> percentages = new Dictionary<EStats, EStats[]>
    {
        { EStats.PuntPctInside20YardLine, new[] { EStats.PuntsInside20YardLine, EStats.Punts } },
        { EStats.FieldGoalPct, new[] { EStats.FieldGoalsMade, EStats.FieldGoalAttempts } },
        { EStats.OpponentFieldGoalPct, new[] { EStats.OpponentFieldGoalsMade, EStats.OpponentFieldGoalAttempts } },
        { EStats.KickoffTouchbackPct, new[] { EStats.KickoffsForTouchback, EStats.Kickoffs } },
        { EStats.PassingCompletionPct, new[] { EStats.PassesComplete, EStats.PassesThrown } },
        { EStats.ThirdDownConversionPct, new[] { EStats.ThirdDownConversions, EStats.ThirdDownPlays } },
        { EStats.OpponentThirdDownConversionPct, new[] { EStats.OpponentThirdDownConversions, EStats.OpponentThirdDownPlays } },
        { EStats.FourthDownConversionPct, new[] { EStats.FourthDownConversions, EStats.FourthDownPlays } },
        { EStats.OpponentFourthDownConversionPct, new[] { EStats.OpponentFourthDownConversions, EStats.OpponentFourthDownPlays } }
    };

    /// <summary>
    /// "Made-tried" pairs, shown as "3-5".
    /// </summary>
    private static readonly Dictionary<EStats, EStats[]> madeOfTried = new Dictionary<EStats, EStats[]>
    {
        { EStats.FieldGoalsMadeOfTried, new[] { EStats.FieldGoalsMade, EStats.FieldGoalAttempts } },
        { EStats.FieldGoalsMadeOfTried1To19, new[] { EStats.FieldGoalsMade1To19, EStats.FieldGoalsTried1To19 } },
        { EStats.FieldGoalsMadeOfTried20To29, new[] { EStats.FieldGoalsMade20To29, EStats.FieldGoalsTried20To29 } },
        { EStats.FieldGoalsMadeOfTried30To39, new[] { EStats.FieldGoalsMade30To39, EStats.FieldGoalsTried30To39 } },
        { EStats.FieldGoalsMadeOfTried40To49, new[] { EStats.FieldGoalsMade40To49, EStats.FieldGoalsTried40To49 } },
        { EStats.FieldGoalsMadeOfTried50Plus, new[] { EStats.FieldGoalsMade50Plus, EStats.FieldGoalsTried50Plus } },
        { EStats.OpponentFieldGoalsMadeOfTried, new[] { EStats.OpponentFieldGoalsMade, EStats.OpponentFieldGoalAttempts } },
        { EStats.ThirdDownMadeOfTried, new[] { EStats.ThirdDownConversions, EStats.ThirdDownPlays } },
        { EStats.OpponentThirdDownMadeOfTried, new[] { EStats.OpponentThirdDownConversions, EStats.OpponentThirdDownPlays } },
        { EStats.FourthDownMadeOfTried, new[] { EStats.FourthDownConversions, EStats.FourthDownPlays } },
        { EStats.OpponentFourthDownMadeOfTried, new[] { EStats.OpponentFourthDownConversions, EStats.OpponentFourthDownPlays } }
    };

    /// <summary>
    /// The text of a stat read through get: counted totals as whole numbers, averages, percentages
    /// and per-game values with one decimal (0.0 when nothing was counted), time in minutes and
    /// seconds.
    /// </summary>
    private static string Format(EStats stat, Func<EStats, int> get)
    {
        // The four tables are tried in the order per-game, averages, percentages, made-tried, and
        // the first match returns. A stat added to more than one table would only ever take the
        // first form.
        EStats[] pair;
        EStats total;
        if (perGame.TryGetValue(stat, out total))
        {
            // Time of possession per game is kept in whole seconds, so it gets integer division
            // and clock text rather than a one-decimal number.
            if (total == EStats.TimeOfPossessionInSeconds || total == EStats.OpponentTimeOfPossessionInSeconds)
            {
                int games = get(EStats.GamesPlayed);
                // With no games the value is 0 and shows "0:00". Otherwise 3605 seconds over 2
                // games gives 1802, shown as "30:02".
                return FormatTime(games > 0 ? get(total) / games : 0);
            }
            // For example, 45 first downs over 2 games gives "22.5"; zero games gives "0.0".
            return CalculateAverageWithOneDecimalPlace(get(total), get(EStats.GamesPlayed));
        }
        if (averages.TryGetValue(stat, out pair))
        {
            // pair[0] is the total and pair[1] the count it is spread over. For example, 230 punt
            // yards over 5 punts gives "46.0".
            return CalculateAverageWithOneDecimalPlace(get(pair[0]), get(pair[1]));
        }
        if (percentages.TryGetValue(stat, out pair))
        {
            return CalculateAverageWithOneDecimalPlace(100 * get(pair[0]), get(pair[1]));
        }
        if (madeOfTried.TryGetValue(stat, out pair))
        {
            // Both counts are shown as raw integers with no division, so 0 attempts shows "0-0".
            return get(pair[0]) + "-" + get(pair[1]);
        }
        switch (stat)
        {
            case EStats.PuntAverageNetYards:
                // Net average takes the yards given back on returns off the gross punt yards
                // before dividing by punts. For example, (230 - 30) / 5 gives "40.0".
                return CalculateAverageWithOneDecimalPlace(get(EStats.PuntTotalYardage) - get(EStats.PuntReturnYardsAllowed), get(EStats.Punts));
            case EStats.QBRating:
                // The rating is a float; "0.0" gives one decimal, so 100.69 shows "100.7".
                return QBRating(get(EStats.PassesComplete), get(EStats.PassesThrown), get(EStats.PassingYards), get(EStats.PassingTDs), get(EStats.PassingInterceptions)).ToString("0.0");
            case EStats.TurnoverDifferential:
                // The differential is opponent turnovers minus the team's own, so it is positive
                // when the team took the ball away more often. For example, 3 - 1 gives "2".
                return (get(EStats.OpponentTurnovers) - get(EStats.Turnovers)).ToString();
            case EStats.TimeOfPossessionInSeconds:
            case EStats.OpponentTimeOfPossessionInSeconds:
                // These raw seconds totals reach the switch only when asked for directly; their
                // per-game forms were handled earlier.
                return FormatTime(get(stat));
        }
        // Any stat not matched above, including stats missing from every table, prints as its raw
        // integer.
        return get(stat).ToString();
    }

    private static string FormatTime(int seconds)
    {
        // Minutes are not padded and are not capped at 59, while seconds always take two digits.
        // For example, 1802 gives "30:02" and 65 gives "1:05".
        return (seconds / 60) + ":" + (seconds % 60).ToString("00");
    }

    /// <summary>
    /// The passer rating: completion rate, yards, touchdowns and interceptions per attempt, each
    /// held to 0..2.375, averaged and scaled to 0..158.3.
    /// </summary>
    private static float QBRating(int completions, int attempts, int yards, int touchdowns, int interceptions)
    {
        // No attempts gives a rating of 0, which keeps the per-attempt divisions below from
        // dividing by zero.
        if (attempts == 0)
        {
            return 0f;
        }
        float a = (float)attempts;
        // The four parts are completion rate above 30% times 5, yards per attempt above 3 times
        // 0.25, touchdowns per attempt times 20, and 2.375 less interceptions per attempt times
        // 25. For example, 20 of 30 for 250 yards, 2 touchdowns and 1 interception gives about
        // 1.833 + 1.333 + 1.333 + 1.542 = 6.042.
        float sum = Clamp((completions / a - 0.3f) * 5f) + Clamp((yards / a - 3f) * 0.25f) +
            Clamp(touchdowns / a * 20f) + Clamp(2.375f - interceptions / a * 25f);
        // Four parts each capped at 2.375 sum to at most 9.5, and 9.5 / 6 * 100 is about 158.3.
        // The example above gives 6.042 / 6 * 100, about 100.7.
        return sum / 6f * 100f;
    }

    private static float Clamp(float value)
    {
        // Holds each part to 0..2.375, so an extreme value in one part cannot push the rating past
        // its bounds or below zero.
        return Math.Max(0f, Math.Min(2.375f, value));
    }

    #endregion

    #region Names

    /// <summary>
    /// Per stat: its column abbreviation, its row name and its long name (as a title).
    /// </summary>
    private static readonly Dictionary<EStats, string[]> names = new Dictionary<EStats, string[]>
    {
        { EStats.FirstDownsTotal, new[] { "1ST", "First Downs", "Total First Downs" } },
        { EStats.FirstDownsPerGame, new[] { "1ST/G", "First Downs/Game", "First Downs Per Game" } },
        { EStats.ThirdDownMadeOfTried, new[] { "3RD", "3rd Down Conversions", "3rd Down Conversions" } },
        { EStats.ThirdDownConversionPct, new[] { "3RD%", "3rd Down %", "3rd Down Conversion Percentage" } },
        { EStats.FourthDownMadeOfTried, new[] { "4TH", "4th Down Conversions", "4th Down Conversions" } },
        { EStats.FourthDownConversionPct, new[] { "4TH%", "4th Down %", "4th Down Conversion Percentage" } },
        { EStats.TotalPlays, new[] { "PLAYS", "Total Plays", "Total Plays" } },
        { EStats.TotalPlaysPerGame, new[] { "PLAYS/G", "Plays/Game", "Plays Per Game" } },
        { EStats.TotalYards, new[] { "YDS", "Total Yards", "Total Yards" } },
        { EStats.YardsPerPlay, new[] { "Y/P", "Yards/Play", "Yards Per Play" } },
        { EStats.YardsPerGame, new[] { "YDS/G", "Yards/Game", "Yards Per Game" } },
        { EStats.PassingYards, new[] { "YDS", "Passing Yards", "Passing Yards" } },
        { EStats.PassingYardsPerGame, new[] { "YDS/G", "Passing Yards/Game", "Passing Yards Per Game" } },
        { EStats.RushingYards, new[] { "YDS", "Rushing Yards", "Rushing Yards" } },
        { EStats.RushingYardsPerGame, new[] { "YDS/G", "Rushing Yards/Game", "Rushing Yards Per Game" } },
        { EStats.FieldGoalsMadeOfTried, new[] { "FG", "Field Goals", "Field Goals Made" } },
        { EStats.FieldGoalPct, new[] { "PCT", "Field Goal %", "Field Goal Percentage" } },
        { EStats.PuntAverageDistance, new[] { "AVG", "Punt Average", "Punting Average" } },
        { EStats.PuntReturnAverage, new[] { "AVG", "Punt Return Average", "Punt Return Average" } },
        { EStats.KickoffReturnAverage, new[] { "AVG", "Kickoff Return Average", "Kickoff Return Average" } },
        { EStats.ScoringTotalPoints, new[] { "PTS", "Points", "Total Points" } },
        { EStats.ScoringPointsPerGame, new[] { "PTS/G", "Points/Game", "Points Per Game" } },
        { EStats.Turnovers, new[] { "TO", "Turnovers", "Turnovers" } },
        { EStats.TimeOfPossessionInSeconds, new[] { "TOP", "Time of Possession", "Time of Possession" } },
        { EStats.TimeOfPossessionPerGame, new[] { "TOP/G", "Time of Possession/Game", "Time of Possession Per Game" } },
        { EStats.PassesComplete, new[] { "CMP", "Completions", "Pass Completions" } },
        { EStats.PassesThrown, new[] { "ATT", "Attempts", "Pass Attempts" } },
        { EStats.PassingCompletionPct, new[] { "PCT", "Completion %", "Completion Percentage" } },
        { EStats.PassingYardsPerAttempt, new[] { "Y/A", "Yards/Attempt", "Passing Yards Per Attempt" } },
        { EStats.PassingTDs, new[] { "TD", "Passing TDs", "Passing Touchdowns" } },
        { EStats.PassingInterceptions, new[] { "INT", "Interceptions", "Interceptions Thrown" } },
        { EStats.PassingLongestPlay, new[] { "LNG", "Longest Pass", "Longest Pass" } },
        { EStats.QBRating, new[] { "RTG", "Passer Rating", "Passer Rating" } },
        { EStats.RushesAttempted, new[] { "ATT", "Rushes", "Rushing Attempts" } },
        { EStats.RushingYardsPerAttempt, new[] { "AVG", "Yards/Rush", "Rushing Yards Per Attempt" } },
        { EStats.RushingTDs, new[] { "TD", "Rushing TDs", "Rushing Touchdowns" } },
        { EStats.RushingLongestPlay, new[] { "LNG", "Longest Rush", "Longest Rush" } },
        { EStats.RushingPlays20YardsOrMore, new[] { "20+", "Rushes of 20+ Yards", "Rushes of 20 or More Yards" } },
        { EStats.RushingFumbles, new[] { "FUM", "Fumbles", "Fumbles" } },
        { EStats.Receptions, new[] { "REC", "Receptions", "Receptions" } },
        { EStats.ReceivingYards, new[] { "YDS", "Receiving Yards", "Receiving Yards" } },
        { EStats.ReceivingYardsPerCatch, new[] { "AVG", "Yards/Catch", "Receiving Yards Per Catch" } },
        { EStats.ReceivingTDs, new[] { "TD", "Receiving TDs", "Receiving Touchdowns" } },
        { EStats.ReceivingLongestPlay, new[] { "LNG", "Longest Reception", "Longest Reception" } },
        { EStats.ReceivingPlays20YardsOrMore, new[] { "20+", "Receptions of 20+ Yards", "Receptions of 20 or More Yards" } },
        { EStats.ReceivingDrops, new[] { "DRP", "Drops", "Dropped Passes" } },
        { EStats.ReceivingYardsPerGame, new[] { "YDS/G", "Receiving Yards/Game", "Receiving Yards Per Game" } },
        { EStats.FieldGoalLongest, new[] { "LNG", "Longest Field Goal", "Longest Field Goal" } },
        { EStats.FieldGoalsMadeOfTried1To19, new[] { "1-19", "Field Goals 1-19", "Field Goals From 1 to 19 Yards" } },
        { EStats.FieldGoalsMadeOfTried20To29, new[] { "20-29", "Field Goals 20-29", "Field Goals From 20 to 29 Yards" } },
        { EStats.FieldGoalsMadeOfTried30To39, new[] { "30-39", "Field Goals 30-39", "Field Goals From 30 to 39 Yards" } },
        { EStats.FieldGoalsMadeOfTried40To49, new[] { "40-49", "Field Goals 40-49", "Field Goals From 40 to 49 Yards" } },
        { EStats.FieldGoalsMadeOfTried50Plus, new[] { "50+", "Field Goals 50+", "Field Goals of 50 or More Yards" } },
        { EStats.FieldGoalsMade, new[] { "FGM", "Field Goals Made", "Field Goals Made" } },
        { EStats.ScoringTouchdowns, new[] { "TD", "Touchdowns", "Touchdowns Scored" } },
        { EStats.ScoringTwoPointConversions, new[] { "2PT", "2 Point Conversions", "2 Point Conversions" } },
        { EStats.ScoringExtraPoints, new[] { "XP", "Extra Points", "Extra Points" } },
        { EStats.DefenseTackles, new[] { "TKL", "Tackles", "Tackles" } },
        { EStats.DefenseTacklesForLoss, new[] { "TFL", "Tackles for Loss", "Tackles for Loss" } },
        { EStats.DefenseSacks, new[] { "SCK", "Sacks", "Sacks" } },
        { EStats.DefenseInterceptions, new[] { "INT", "Interceptions", "Interceptions" } },
        { EStats.DefenseInterceptionTDs, new[] { "ITD", "Interception TDs", "Interception Touchdowns" } },
        { EStats.DefenseFumblesForced, new[] { "FF", "Forced Fumbles", "Forced Fumbles" } },
        { EStats.DefenseFumblesRecovered, new[] { "FR", "Fumbles Recovered", "Fumbles Recovered" } },
        { EStats.DefensiveTouchdowns, new[] { "DTD", "Defensive TDs", "Defensive Touchdowns" } },
        { EStats.Punts, new[] { "PUNTS", "Punts", "Punts" } },
        { EStats.PuntTotalYardage, new[] { "YDS", "Punt Yards", "Punt Yards" } },
        { EStats.PuntLongest, new[] { "LNG", "Longest Punt", "Longest Punt" } },
        { EStats.PuntsInside20YardLine, new[] { "IN20", "Punts Inside 20", "Punts Inside the 20" } },
        { EStats.PuntTouchbacks, new[] { "TB", "Touchbacks", "Punt Touchbacks" } },
        { EStats.PuntAverageNetYards, new[] { "NET", "Net Punt Average", "Net Punting Average" } },
        { EStats.Kickoffs, new[] { "KO", "Kickoffs", "Kickoffs" } },
        { EStats.KickoffsForTouchback, new[] { "TB", "Touchbacks", "Kickoff Touchbacks" } },
        { EStats.KickoffTouchbackPct, new[] { "TB%", "Touchback %", "Kickoff Touchback Percentage" } },
        { EStats.KickoffReturns, new[] { "RET", "Kickoff Returns", "Kickoff Returns" } },
        { EStats.KickoffReturnTotalYards, new[] { "YDS", "Kickoff Return Yards", "Kickoff Return Yards" } },
        { EStats.KickoffReturnLongest, new[] { "LNG", "Longest Kickoff Return", "Longest Kickoff Return" } },
        { EStats.PuntReturns, new[] { "RET", "Punt Returns", "Punt Returns" } },
        { EStats.PuntReturnTotalYards, new[] { "YDS", "Punt Return Yards", "Punt Return Yards" } },
        { EStats.PuntReturnLongest, new[] { "LNG", "Longest Punt Return", "Longest Punt Return" } },
        { EStats.PuntReturnFairCatches, new[] { "FC", "Fair Catches", "Fair Catches" } }
    };

    /// <summary>
    /// which picks 0 for the abbreviation, 1 for the row name or 2 for the long name, so it must be
    /// 0 to 2. A stat with no entry passes its enum name to Strings.GetString as the key.
    /// </summary>
    private static string Name(EStats stat, int which)
    {
        string[] statNames;
        return Strings.GetString(names.TryGetValue(stat, out statNames) ? statNames[which] : stat.ToString());
    }

    /// <summary>
    /// The stat's column heading; per-game stats end with "/G".
    /// </summary>
    public static string GetStatAbbreviation(EStats stat)
    {
        return Name(stat, 0);
    }

    /// <summary>
    /// The row name of a team stat (given as its "For" stat); per-game stats end with "/Game".
    /// </summary>
    public static string GetStatNameForTeamForAndAgainst(EStats stat)
    {
        // Only "For" stats have entries, so an Opponent stat here would come back as its enum name
        // through the lookup.
        return Name(stat, 1);
    }

    /// <summary>
    /// The stat's full name, for a title.
    /// </summary>
    public static string GetLongStatNameForTeamForAndAgainst(EStats stat)
    {
        return Name(stat, 2);
    }

    #endregion

    #region Values

    public static string GetFormattedTeamStat(EStats stat, Stats stats)
    {
        // The Stats.Get method is the getter, so every total, including GamesPlayed, is read from
        // the same team Stats object.
        return Format(stat, stats.Get);
    }

    public static string GetFormattedPlayerStat(string playerID, EStats stat, DictionaryOfStats stats)
    {
        // The lambda binds playerID, so GamesPlayed is also read for that player, and per-game
        // values divide by the player's own games.
        return Format(stat, s => stats.Get(playerID, s));
    }

    /// <summary>
    /// total / count with one decimal, as the current culture writes numbers; "0.0" for no count.
    /// </summary>
    public static string CalculateAverageWithOneDecimalPlace(int total, int count)
    {
        // The cast to float comes before dividing, so 7 / 2 gives 3.5 rather than 3. The "0.0"
        // format rounds to one decimal and uses the current culture's decimal separator.
        return (count == 0 ? 0f : (float)total / count).ToString("0.0");
    }

    /// <summary>
    /// Wins over games played, as ".750" (".000" before any game, "1.000" for no loss).
    /// </summary>
    public static string GetWinningPercentage(int wins, int losses)
    {
        // Only wins and losses count as games; there is no tie count here.
        int games = wins + losses;
        string text = (games == 0 ? 0.0 : (double)wins / games).ToString("0.000");
        // The leading zero is cut so 3 wins and 1 loss (0.75 to "0.750") shows ".750". A perfect
        // record keeps "1.000", since it does not start with "0".
        return text.StartsWith("0") ? text.Substring(1) : text;
    }

    /// <summary>
    /// "W3" for three wins in a row, "L2" for two losses, "-" for none.
    /// </summary>
    public static string GetStreak(int streak)
    {
        // The sign of streak tells wins from losses and its size is the length. For example, -2
        // gives "L2".
        if (streak > 0)
        {
            return "W" + streak;
        }
        if (streak < 0)
        {
            return "L" + (-streak);
        }
        return "-";
    }

    /// <summary>
    /// The most any one player made of the stat in the game's stats.
    /// </summary>
    public static int GetHighestSingleGameStatForAnyPlayer(EStats stat, DictionaryOfStats gameStats)
    {
        // Starting at 0 means an empty set of players, or a stat no one has, gives 0.
        int highest = 0;
        foreach (string playerID in gameStats.Items.Keys)
        {
            highest = Math.Max(highest, gameStats.Get(playerID, stat));
        }
        return highest;
    }

    /// <summary>
    /// The most any one player has made of the stat over his career, counting the game in progress
    /// when its stats are given (null: the career totals alone).
    /// </summary>
    public static int GetHighestCareerStatForAnyPlayer(EStats stat, DictionaryOfStats careerStats, DictionaryOfStats gameStats)
    {
        // Career keys are joined with game keys so a player whose first stats come in the game in
        // progress is still checked.
        HashSet<string> playerIDs = new HashSet<string>(careerStats.Items.Keys);
        if (gameStats != null)
        {
            playerIDs.UnionWith(gameStats.Items.Keys);
        }
        int highest = 0;
        foreach (string playerID in playerIDs)
        {
            // Each player's value is the career total plus the current game's. For example, 10 in
            // his career plus 2 today counts as 12.
            highest = Math.Max(highest, careerStats.Get(playerID, stat) + (gameStats == null ? 0 : gameStats.Get(playerID, stat)));
        }
        return highest;
    }

    #endregion

    #region Which players have stats

    public static bool DoesPlayerHavePassingStats(string playerID, DictionaryOfStats stats)
    {
        // Each of these checks tests one attempt-type counter above zero, and a screen can use it
        // to decide whether to show the player's row in that table.
        return stats.Get(playerID, EStats.PassesThrown) > 0;
    }

    public static bool DoesPlayerHaveRushingStats(string playerID, DictionaryOfStats stats)
    {
        return stats.Get(playerID, EStats.RushesAttempted) > 0;
    }

    public static bool DoesPlayerHaveReceivingStats(string playerID, DictionaryOfStats stats)
    {
        return stats.Get(playerID, EStats.Receptions) > 0;
    }

    public static bool DoesPlayerHaveFieldGoalStats(string playerID, DictionaryOfStats stats)
    {
        // Attempts are tested rather than makes, so a kicker who missed every try still shows.
        return stats.Get(playerID, EStats.FieldGoalAttempts) > 0;
    }

    public static bool DoesPlayerHaveScoringStats(string playerID, DictionaryOfStats stats)
    {
        // This tests total points, so a player whose only scoring stats add to zero points does
        // not show.
        return stats.Get(playerID, EStats.ScoringTotalPoints) > 0;
    }

    /// <summary>
    /// Any tackle, sack, takeaway or defensive score.
    /// </summary>
    public static bool DoesPlayerHaveDefenseStats(string playerID, DictionaryOfStats stats)
    {
        // Returns at the first stat above zero in the defense table, so any single tackle, sack or
        // takeaway is enough.
        foreach (EStats stat in aStatsDefensePlayer)
        {
            if (stats.Get(playerID, stat) > 0)
            {
                return true;
            }
        }
        return false;
    }

    public static bool DoesPlayerHavePuntStats(string playerID, DictionaryOfStats stats)
    {
        return stats.Get(playerID, EStats.Punts) > 0;
    }

    public static bool DoesPlayerHaveKickoffStats(string playerID, DictionaryOfStats stats)
    {
        // Tests kickoffs, not touchbacks, so every kicker who kicked off shows even with no
        // touchback.
        return stats.Get(playerID, EStats.Kickoffs) > 0;
    }

    public static bool DoesPlayerHaveKickoffReturnStats(string playerID, DictionaryOfStats stats)
    {
        return stats.Get(playerID, EStats.KickoffReturns) > 0;
    }

    public static bool DoesPlayerHavePuntReturnStats(string playerID, DictionaryOfStats stats)
    {
        // Only counted punt returns qualify, so a player whose only entry is a fair catch does not
        // show in this table.
        return stats.Get(playerID, EStats.PuntReturns) > 0;
    }

    #endregion
}
