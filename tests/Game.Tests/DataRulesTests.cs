/*
 * Checks the rules UserData answers for the menus, FootballStatFormat's derived team and player
 * figures, MultiDraft icons and pricing, free agent costs and reward analytics output. The
 * constructor boots the program and installs a fresh user named Bears with ID U1. Each test
 * therefore starts from a user with no tutorial, games or purchases, and then sets only the fields
 * its rule reads. xUnit creates a new instance for each test, so the changes a test makes to user
 * do not carry into the next test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The user's rules the menus ask, the stats screens' formatting, the store's bundles and the
/// analytics of rewards, on the shipped configuration.
/// </summary>
public class DataRulesTests : ProgramTest
{
    readonly AppManager app;
    readonly UserData user = new UserData { ID = "U1", Name = "Bears" };

    public DataRulesTests()
    {
        BootToMainMenu();
        app = AppManager.Instance;
        app.UserData = user;
    }

    /// <summary>
    /// Builds the minimal game metadata that the start rules look at: an ID, a match type and a
    /// completion flag.
    /// </summary>
    static GameMetaData Game(string id, MatchType matchup, bool complete = false)
    {
        return new GameMetaData { ID = id, Matchup = matchup, Complete = complete };
    }

    [Fact]
    public void HelpIsShownUntilTheUserHasDoneWhatItPointsAt()
    {
        user.ConsumablesOwned.Counts["Bonus Game"] = 1;
        user.ConsumablesOwned.Counts["Franchise Player Coin"] = 1;
        // Owning a Bonus Game and a Franchise Player Coin is not enough for help while the
        // tutorial has not been tried.
        Assert.False(user.DoesUserNeedBonusGameHelp() || user.DoesUserNeedDraftPickHelp() || user.DoesUserNeedFranchisePlayerHelp());
        user.MiscUserData.HasTriedTutorial = true;
        // Silver is unlocked but only Bronze is collected, which leaves an achievement level
        // waiting and triggers the collect-achievements help.
        user.UserAchievementData.SetLevelUnlocked(3, EUserAchievementLevel.Silver);
        user.UserAchievementData.SetLevelCollected(3, EUserAchievementLevel.Bronze);

        Assert.True(user.DoesUserNeedBonusGameHelp() && user.DoesUserNeedQuickBonusGameHelp() && user.DoesUserNeedDraftPickHelp());
        Assert.True(user.DoesUserNeedFranchisePlayerHelp() && user.DoesUserNeedCollectAchievementsHelp() && user.DoesUserNeedMatchMeHelp());
        Assert.False(user.DoesUserNeedChangeNameHelp());

        // Each of these steps clears one help: a bonus game tried, draft pick help disabled, a
        // franchise player gotten, Silver collected and a random-opponent game started. The blank
        // name " " is what makes change-name help appear.
        user.MiscUserData.HasTriedABonusGame = true;
        user.bTemporarilyDisableDraftPickHelp = true;
        user.MiscUserData.HasGottenFranchisePlayer = true;
        user.UserAchievementData.SetLevelCollected(3, EUserAchievementLevel.Silver);
        user.GameList.Add(Game("g1", MatchType.RandomOpponent));
        user.Name = " ";

        Assert.False(user.DoesUserNeedBonusGameHelp() || user.DoesUserNeedQuickBonusGameHelp() || user.DoesUserNeedDraftPickHelp());
        Assert.False(user.DoesUserNeedFranchisePlayerHelp() || user.DoesUserNeedCollectAchievementsHelp() || user.DoesUserNeedMatchMeHelp());
        Assert.True(user.DoesUserNeedChangeNameHelp());
    }

    [Fact]
    public void QuickBonusGameHelpIsForTheFirstDivisionOnly()
    {
        user.MiscUserData.HasTriedTutorial = true;
        user.ConsumablesOwned.Counts["Bonus Game"] = 1;
        // At division rank 1 the general bonus-game help still applies, but the quick bonus-game
        // help does not.
        user.UserProgressionData.DivisionRank = 1;

        Assert.True(user.DoesUserNeedBonusGameHelp());
        Assert.False(user.DoesUserNeedQuickBonusGameHelp());
    }

    [Fact]
    public void GamesInProgressDecideWhichNewGamesMayStart()
    {
        user.UserProgressionData.CurrentlyInPlayoffs = true;
        Assert.True(user.AllowedToStartPlayoffGame() && user.DoesUserNeedPlayoffGameHelp());
        Assert.True(user.AllowedToStartSimGame() && user.AllowedToStartRandomOpponentGame());

        user.GameList.Add(Game("p1", MatchType.PlayoffSimulation));
        // An unfinished playoff simulation blocks a new playoff game, its help and a new sim game.
        Assert.False(user.AllowedToStartPlayoffGame() || user.DoesUserNeedPlayoffGameHelp() || user.AllowedToStartSimGame());

        // A second entry with the same ID, now complete, is added. Afterwards the playoff start is
        // allowed again, while the unfinished short simulation still blocks sim games.
        user.GameList.Add(Game("p1", MatchType.PlayoffSimulation, true));
        user.GameList.Add(Game("s1", MatchType.ShortSimulation));
        Assert.True(user.AllowedToStartPlayoffGame());
        Assert.False(user.AllowedToStartSimGame());

        // Adds the maximum number of random-opponent games with the first one complete, so one
        // fewer than the limit is in progress. Adding r0 again unfinished then reaches the limit
        // and blocks new starts.
        for (int i = 0; i < UserData.MaxRandomOpponentGamesInProgress; i++)
        {
            user.GameList.Add(Game("r" + i, MatchType.RandomOpponent, i == 0));
        }
        Assert.True(user.AllowedToStartRandomOpponentGame());
        user.GameList.Add(Game("r0", MatchType.RandomOpponent));
        Assert.False(user.AllowedToStartRandomOpponentGame());
    }

    [Fact]
    public void TheMainMenuOffersCompetitionsTheUserCanEnter()
    {
        Assert.False(user.ShouldUserHaveOptionToCompeteFromMainMenu());
        user.MiscUserData.HasTriedTutorial = true;
        Assert.True(user.ShouldUserHaveOptionToCompeteFromMainMenu());
        user.UserProgressionData.DivisionRank = 2;
        // The compete option needs the tutorial to have been tried and is no longer offered at
        // division rank 2.
        Assert.False(user.ShouldUserHaveOptionToCompeteFromMainMenu());

        Assert.False(user.ShouldUserHaveOptionToJoinPrimeEventFromMainMenu());
        user.PrimeEventData.PrimeEventID = "Prime1";
        Assert.True(user.ShouldUserHaveOptionToJoinPrimeEventFromMainMenu());
        // The prime-event option is offered for the ID Prime1 but not for the ID Gone.
        user.PrimeEventData.PrimeEventID = "Gone";
        Assert.False(user.ShouldUserHaveOptionToJoinPrimeEventFromMainMenu());
    }

    [Fact]
    public void TeamStatsAreWorkedOutFromTheCountedTotals()
    {
        Stats stats = new Stats();
        stats.Items[EStats.GamesPlayed] = 4;
        stats.Items[EStats.FirstDownsTotal] = 70;
        stats.Items[EStats.ThirdDownConversions] = 3;
        stats.Items[EStats.ThirdDownPlays] = 8;
        stats.Items[EStats.OpponentThirdDownPlays] = 5;
        stats.Items[EStats.TimeOfPossessionInSeconds] = 7230;

        // Per-game figures divide by GamesPlayed: 70 / 4 = 17.5 first downs. Third downs read 3-8,
        // and 3 / 8 gives 37.5. Fourth downs with no plays show 0-0 and 0.0 instead of failing.
        string[] rows = Array.ConvertAll(FootballStatFormat.aStatsFirstDownsTeamFor, s => FootballStatFormat.GetFormattedTeamStat(s, stats));
        string[] against = Array.ConvertAll(FootballStatFormat.aStatsFirstDownsTeamAgainst, s => FootballStatFormat.GetFormattedTeamStat(s, stats));

        Assert.Equal(new[] { "70", "17.5", "3-8", "37.5", "0-0", "0.0" }, rows);
        Assert.Equal(new[] { "0", "0.0", "0-5", "0.0", "0-0", "0.0" }, against);
        // 7230 seconds over 4 games is 1807.5 seconds, shown as 30:07.
        Assert.Equal("30:07", FootballStatFormat.GetFormattedTeamStat(EStats.TimeOfPossessionPerGame, stats));
        Assert.Equal("First Downs/Game", FootballStatFormat.GetStatNameForTeamForAndAgainst(EStats.FirstDownsPerGame));
        Assert.Equal(FootballStatFormat.aStatsUserMiscTeamsFor.Length, FootballStatFormat.aStatsUserMiscTeamsAgainst.Length);
    }

    [Fact]
    public void PlayerStatsRatePassersAndFindTheBestPlayer()
    {
        DictionaryOfStats game = new DictionaryOfStats();
        DictionaryOfStats career = new DictionaryOfStats();
        game.Items["A1"] = new Stats();
        game.Items["A1"].Items[EStats.PassesComplete] = 20;
        game.Items["A1"].Items[EStats.PassesThrown] = 30;
        game.Items["A1"].Items[EStats.PassingYards] = 300;
        game.Items["A1"].Items[EStats.PassingTDs] = 2;
        game.Items["A1"].Items[EStats.PassingInterceptions] = 1;
        career.Items["A1"] = new Stats();
        career.Items["A1"].Items[EStats.PassingTDs] = 4;
        career.Items["B1"] = new Stats();
        career.Items["B1"].Items[EStats.PassingTDs] = 5;

        // The expected 107.6 matches the standard passer rating for these numbers. The completion
        // part is (20/30 - 0.3) * 5 = 1.833 and the yards part is (10 - 3) * 0.25 = 1.75. The
        // touchdown part is 2/30 * 20 = 1.333, and the interception part is 2.375 - 1/30 * 25 =
        // 1.542. Their sum of 6.458, divided by 6 and times 100, gives 107.6.
        Assert.Equal("107.6", FootballStatFormat.GetFormattedPlayerStat("A1", EStats.QBRating, game));
        Assert.Equal("10.0", FootballStatFormat.GetFormattedPlayerStat("A1", EStats.PassingYardsPerAttempt, game));
        Assert.True(FootballStatFormat.DoesPlayerHavePassingStats("A1", game));
        Assert.False(FootballStatFormat.DoesPlayerHaveDefenseStats("A1", game));
        Assert.Equal(2, FootballStatFormat.GetHighestSingleGameStatForAnyPlayer(EStats.PassingTDs, game));
        // A1's career total of 4 plus this game's 2 gives 6, which beats B1's 5. With no game
        // stats passed, B1's 5 is the highest.
        Assert.Equal(6, FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.PassingTDs, career, game));
        Assert.Equal(5, FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.PassingTDs, career, null));
    }

    [Fact]
    public void RecordsShowAsPercentagesAndStreaks()
    {
        // 2 wins and 1 loss give .667 with the leading zero dropped. 3 and 0 give 1.000. A 0-0
        // record gives .000 instead of dividing by zero.
        Assert.Equal(".667", FootballStatFormat.GetWinningPercentage(2, 1));
        Assert.Equal("1.000", FootballStatFormat.GetWinningPercentage(3, 0));
        Assert.Equal(".000", FootballStatFormat.GetWinningPercentage(0, 0));
        // A positive streak is shown as wins with W and a negative one as losses with L. Zero is
        // shown as a dash.
        Assert.Equal("W3", FootballStatFormat.GetStreak(3));
        Assert.Equal("L2", FootballStatFormat.GetStreak(-2));
        Assert.Equal("-", FootballStatFormat.GetStreak(0));
    }

    [Fact]
    public void AMultiDraftShowsAnIconPerPickAndItsSalePriceDuringADraftPickSale()
    {
        MultiDraft md = new System.Xml.Serialization.XmlSerializer(typeof(MultiDraft)).Deserialize(new StringReader(
            "<MultiDraft Name='5 Picks' Price='200' SalePrice='150' PriceCurrencyType='HARD'><DraftPickPacks>" +
            "<DraftPickPack DraftPickID='NumberOneDraftPick' Quantity='1'/><DraftPickPack DraftPickID='FirstRoundDraftPick' Quantity='3'/>" +
            "<DraftPickPack DraftPickID='NoSuchPick' Quantity='1'/></DraftPickPacks></MultiDraft>")) as MultiDraft;

        // A pack with quantity 3 adds three icons, and a pick ID the configuration does not know
        // adds none.
        Assert.Equal(new[] { "DraftPickNumberOne", "DraftPickFirstRound", "DraftPickFirstRound", "DraftPickFirstRound" }, md.GetIconNames());
        Assert.Equal(200, md.GetPriceForUser());
        // Shifts the app's server clock by ServerTimeOffset. At the shifted time the asserted
        // price drops from the regular 200 to the sale price of 150.
        app.ServerTimeOffset = new DateTime(2015, 3, 2, 0, 0, 0, DateTimeKind.Utc) - DateTime.UtcNow;
        Assert.Equal(150, md.GetPriceForUser());
    }

    [Fact]
    public void AFreeAgentCostsWhatHisStarRatingCostsUnlessTheUserOwnsHim()
    {
        PlayerData finch = app.PlayerDataList.getByID("F1");

        Assert.Equal(90, app.StoreManager.GetFreeAgentCost(finch).HardCurrencyPrice);
        user.InactivePlayers.PlayerIds.Add("F1");
        // Once F1 is on the user's inactive list, there is no cost to offer and the result is
        // null.
        Assert.Null(app.StoreManager.GetFreeAgentCost(finch));
    }

    [Fact]
    public void AnEarnedRewardIsReportedByNameAndAnEmptyOneIsNot()
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured so the analytics line can be compared. The finally block
        // restores the real writer even if a report throws.
        Console.SetOut(log);
        try
        {
            GameAnalytics.ReportRewardEarned(new RewardData(RewardType.Nothing, 0, null));
            GameAnalytics.ReportRewardEarned(new RewardData(RewardType.SoftCurrency, 300, null));
        }
        finally
        {
            Console.SetOut(console);
        }

        // Only the soft-currency reward writes a line, named "300 Cash". The Nothing reward writes
        // no output.
        Assert.Equal("[Analytics] RewardEarned | 300 Cash |  |  | 0 | 0" + Environment.NewLine, log.ToString());
    }
}
