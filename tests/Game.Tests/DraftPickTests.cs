using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// What draft picks give (the store's draws by star rating odds) and how far a division bump
/// goes, on the shipped configuration and player database.
/// </summary>
public class DraftPickTests : ProgramTest
{
    readonly AppManager app;
    readonly UserData user = new UserData { ID = "U1", Name = "Bears" };

    public DraftPickTests()
    {
        BootToMainMenu();
        app = AppManager.Instance;
        app.UserData = user;
        // The user fields the Veterans' roster: every 4 star player but one free agent (F3).
        user.RosterData = app.Configuration.PlayoffRosters.getByRank(1).RosterData;
    }

    [Fact]
    public void APickGivesOnlyPlayersOfItsOddsThatTheUserDoesNotOwn()
    {
        StoreManager store = app.StoreManager;
        DraftPick firstRound = app.Configuration.GetDraftPick("FirstRoundDraftPick");
        DraftPick numberOne = app.Configuration.GetDraftPick("NumberOneDraftPick");

        Assert.True(store.IsPlayersAvailableForDraftPick(firstRound, 2, false));
        Assert.False(store.IsPlayersAvailableForDraftPick(firstRound, 3, false));
        Assert.True(store.IsPlayersAvailableForDraftPick(firstRound, 3, true));
        Assert.Equal("F2", store.GetLowestRatingPlayerFromDraftPick(firstRound, null, false).ID);
        Assert.Equal("F3", store.GetHighestRatingPlayerFromDraftPick(firstRound, null, false).ID);
        Assert.Equal("F3", store.GetPlayerFromDraftPick(firstRound, new List<string> { "F2" }, false).ID);
        Assert.Contains(store.GetPlayerFromDraftPick(firstRound, new List<string> { "F2", "F3" }, false).ID, new[] { "F2", "F3" });

        // Its only player of 4.5 stars or more is a franchise player: shown, never drafted.
        Assert.Equal("F1", store.GetPlayerFromDraftPick(numberOne, null, true).ID);
        Assert.Null(store.GetPlayerFromDraftPick(numberOne, null, false));
        Assert.False(store.IsPlayersAvailableForDraftPick(numberOne, 1));
    }

    [Fact]
    public void ABumpPassesEveryDivisionWhosePlayoffTeamTheRosterMatches()
    {
        Assert.Equal(1, user.GetUserDivisionToBumpUpTo());

        user.RosterData = app.Configuration.PlayoffRosters.getByRank(0).RosterData;
        Assert.Equal(0, user.GetUserDivisionToBumpUpTo());
    }
}
