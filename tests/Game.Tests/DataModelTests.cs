/*
 * Checks the game's data classes against the shipped configuration and player list: lookups, XML
 * and attribute reading, game metadata, roster and bench swaps, rewards, DES encryption and the
 * quick season simulator. Tests that need a running program call StartApp, which boots to the main
 * menu and installs a user on AppManager.Instance. Tests that only need data load it directly or
 * build it with NewGame. Several expected player IDs depend on which players the rank-0 playoff
 * roster places in each slot.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Network.Commands;
using UnityEngine;
using Xunit;

/// <summary>The data model on the shipped data files: Resources/Configuration.xml and PlayerDataList.xml.</summary>
public class DataModelTests : ProgramTest
{
    /// <summary>The booted program's AppManager, its user given a roster.</summary>
    static AppManager StartApp(UserData user = null)
    {
        // The program has to be booted before AppManager.Instance and its Configuration can be
        // read.
        BootToMainMenu();
        AppManager app = AppManager.Instance;
        // Without a user passed in, the user is built by reading back the XML of the rank-0
        // playoff roster, so swaps and acquisitions start from that roster's lineup.
        app.UserData = user ?? UserData.FromXML(app.Configuration.PlayoffRosters.getByRank(0).ToXML());
        return app;
    }

    [Fact]
    public void ConfigurationLoadsFromResourcesAndAnswersTheLookupsTheCodeMakes()
    {
        Configuration config = Load<Configuration>("Configuration");

        // The draft pick lookup answers null for an unknown ID rather than throwing. Division
        // lookup by rank likewise gives null for rank 7, beyond the highest rank of 1.
        Assert.Equal(40, config.GetDraftPick("FirstRoundDraftPick").SalePriceHardCurrency);
        Assert.Null(config.GetDraftPick("NoSuchPick"));
        Assert.Equal("Pro Division", config.ProgressionDivisions.getByRank(1).Name);
        Assert.Null(config.ProgressionDivisions.getByRank(7));
        Assert.Equal(1, config.ProgressionDivisions.getMaxDivisionRank());
        Assert.Equal("Veterans", config.PlayoffRosters.getByRank(1).Name);
        Assert.Equal("Energy Bar", config.Consumables.FindByCategory("Energy Bar").Category);
        // The tutorial user's roster QB ID must resolve in the separately loaded PlayerDataList.
        Assert.Equal("Abbott", Load<PlayerDataList>("PlayerDataList").getByID(config.TutorialUserData.RosterData.QB).Lastname);
    }

    [Fact]
    public void DraftPicksOwnedReadFromXmlCountsEachPickItLists()
    {
        DraftPicksOwned owned = DraftPicksOwned.FromXML(
            "<DraftPicksOwned><Items><DraftPick ID='LateRoundDraftPick'/><DraftPick ID='LateRoundDraftPick'/></Items></DraftPicksOwned>");

        // Both entries for the same pick are counted, giving 2. After reading, Items is expected
        // to be empty.
        Assert.Equal(2, owned.Ownes("LateRoundDraftPick"));
        Assert.Empty(owned.Items);
    }

    static GameData NewGame()
    {
        Configuration config = Load<Configuration>("Configuration");
        UniformData kit = config.Uniforms.GetByID("Classic").HomeUniform;
        // CPU1 holds the current turn and is also the visiting team, so the meta-data test expects
        // YourTurnGame to be true.
        GameData game = new GameData("g1") { Matchup = MatchType.Friend, UserIDCurrentTurn = "CPU1", GameStateToResumeTo = EGameState.PrePlay };
        game.HomeTeam = new TeamData { UserID = "CPU0", Name = "Rookies", RosterData = config.PlayoffRosters.getByRank(0).RosterData, Uniform = kit };
        game.VisitingTeam = new TeamData { UserID = "CPU1", Name = "Veterans", RosterData = config.PlayoffRosters.getByRank(1).RosterData, Uniform = kit };
        // The visitors lead 21 to 14, so a game marked complete from this state has CPU1 as its
        // winner.
        game.Scoreboard = new ScoreboardData { HomeTeamScore = 14, VisitingTeamScore = 21, iQuarter = 3, iMinutesLeft = 8 };
        return game;
    }

    [Fact]
    public void FromAttributesSkipsABadValueAndLoadsTheRest()
    {
        Dictionary<string, string> attributes = NewGame().ToAttributes(GameData.MostImportantGameAttributes);
        // An enum name that does not exist and an empty value for a bool are the two bad
        // attributes.
        attributes["GameStateToResumeTo"] = "NoSuchState";
        attributes["Complete"] = "";

        // GameStateToResumeTo is preset to Play. The assert below shows the unreadable value
        // leaves it untouched while the score of 14 still loads.
        GameData loaded = new GameData { GameStateToResumeTo = EGameState.Play };
        loaded.FromAttributes(attributes);

        Assert.Equal(EGameState.Play, loaded.GameStateToResumeTo);
        Assert.Equal(14, loaded.Scoreboard.HomeTeamScore);
    }

    [Fact]
    public void MetaDataOfAFinishedGameNamesTheWinnerAndReadsBack()
    {
        StartApp();
        GameData game = NewGame();
        game.MarkComplete();

        // Round-trips the metadata through XML, so every assert checks the values that survive
        // serialization.
        GameMetaData meta = GameMetaData.FromXML(game.ToMetaData().ToXML());

        Assert.Equal("CPU1", meta.WinnerID);
        Assert.True(meta.Complete);
        Assert.Equal("0x102060", meta.HomeTeamPrimaryDarkColor);
        Assert.True(meta.YourTurnGame());
        // Setting the home team's post-game update flag is what turns this completed game into a
        // history game.
        meta.HomeTeamUserDataPostGameUpdate = true;
        Assert.True(meta.HistoryGame());
    }

    [Fact]
    public void RosterSwapsRefuseAPlayerOutOfPositionAndAcceptALegalOne()
    {
        RosterData roster = StartApp().UserData.RosterData;

        // WR1 may not move to RB, so the refused swap must leave B5 in WR1. The Flex swap is
        // allowed and exchanges the two players, B5 and B7.
        Assert.False(roster.Swap(ERosterPositionType.WR1, ERosterPositionType.RB));
        Assert.Equal("B5", roster.WR1);
        Assert.True(roster.Swap(ERosterPositionType.WR1, ERosterPositionType.Flex));
        Assert.Equal("B7", roster.WR1);
        Assert.Equal("B5", roster.Flex);
    }

    [Fact]
    public void BenchSwapsCheckTheIncomingPlayerAndMoveTheStarterToTheBench()
    {
        UserData user = StartApp().UserData;
        user.InactivePlayers.PlayerIds.AddRange(new[] { "F3", "F4" });

        // F4 is refused for the First slot. F3 is accepted at WR2, and the displaced starter B6 is
        // appended to the inactive list after F4.
        Assert.False(user.RosterData.SwapWithInactive("F4", ERosterPositionType.First));
        Assert.True(user.RosterData.SwapWithInactive("F3", ERosterPositionType.WR2));

        Assert.Equal("F3", user.RosterData.WR2);
        Assert.Equal(new[] { "F4", "B6" }, user.InactivePlayers.PlayerIds);
    }

    [Fact]
    public void ANewBetterPlayerTakesTheSlotHeImprovesAndTheOneHeDisplacesGoesToTheBench()
    {
        UserData user = StartApp().UserData;

        ERosterPositionType placed;
        // F2 is placed at RB, and the RB he displaces, B2, stays owned. F1 counts as owned only
        // when the second argument is true.
        Assert.True(user.AddNewlyAcquiredPlayerToTeam("F2", out placed));

        Assert.Equal(ERosterPositionType.RB, placed);
        Assert.Equal("F2", user.RosterData.RB);
        Assert.True(user.IsPlayerOwned("B2"));
        Assert.False(user.IsPlayerOwned("F1"));
        Assert.True(user.IsPlayerOwned("F1", true));
    }

    [Fact]
    public void AnOwnedRewardPlayerIsSwappedForAnUnownedOneNoBetter()
    {
        StartApp();
        RewardData reward = new RewardData { FreeAgentID = "B2" };

        // B2 is already on the user's roster, so another free agent, F4, is returned. F3 is not
        // owned, so it comes back unchanged.
        string awarded = reward.GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster();

        Assert.Equal("F4", awarded);
        Assert.Equal("F3", new RewardData { FreeAgentID = "F3" }.GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster());
    }

    [Fact]
    public void RewardDataKeepsACurrencyAmountThroughItsEncryption()
    {
        RewardData reward = new RewardData(RewardType.HardCurrency, 25, null);
        XmlSerializer serializer = new XmlSerializer(typeof(RewardData));
        System.IO.StringWriter text = new System.IO.StringWriter();
        // Serializes with the plain XmlSerializer, so the amount has to survive whatever encrypted
        // form RewardData writes.
        serializer.Serialize(text, reward);

        RewardData read = (RewardData)serializer.Deserialize(new System.IO.StringReader(text.ToString()));

        Assert.Equal(25, reward.HardCurrency);
        Assert.Equal(25, read.HardCurrency);
        Assert.Equal(0, read.SoftCurrency);
        Assert.Equal("25 Gold", read.GetNameFromQuantityTypeAndID());
        Assert.Equal(300, RewardsManager.GetReward(RewardType.SoftCurrency, 300).SoftCurrency);
    }

    [Fact]
    public void DESEncryptionRoundTripsAndRefusesAnotherPassword()
    {
        DESEncryption des = new DESEncryption();
        string cipher = des.Encrypt("1250", "key one");

        Assert.NotEqual("1250", cipher);
        Assert.Equal("1250", des.Decrypt(cipher, "key one"));
        // The wrong password makes Decrypt throw. ThrowsAny also accepts subclasses of
        // CryptographicException.
        Assert.ThrowsAny<CryptographicException>(() => des.Decrypt(cipher, "key two"));
    }

    [Fact]
    public void QuickSimPlaysGamesBetweenTwoRostersFromTheDatabase()
    {
        Configuration config = StartApp().Configuration;
        RosterData veterans = config.PlayoffRosters.getByRank(1).RosterData;
        RosterData rookies = config.PlayoffRosters.getByRank(0).RosterData;
        // A fixed seed makes the 40 simulated games repeat the same way on every run.
        UnityEngine.Random.seed = 7;
        SeasonSim.FootballSimQuick sim = new SeasonSim.FootballSimQuick();

        int veteranWins = 0;
        for (int game = 0; game < 40; game++)
        {
            int home, away;
            // Veterans are passed first and are counted as the home side. Ties are rejected, and
            // the veterans must win more than half of the 40 games.
            sim.DoSim(veterans, rookies, out home, out away);
            Assert.NotEqual(home, away);
            veteranWins += home > away ? 1 : 0;
        }

        Assert.True(veteranWins > 20, "the 4-star team won only " + veteranWins + " of 40");
    }
}
