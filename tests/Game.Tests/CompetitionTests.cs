/*
 * Exercises competition rules against the test server: prime events, random matchmaking with
 * handicaps, leagues, division progression and playoffs, login streaks, A/B test groups,
 * resignation and expiry, and bracket tournaments. Some tests call GameManager's post-game update
 * methods directly on games built by Played; others drive the real menus and autoplay whole games.
 * Signing in again on the same device is used to check what was saved rather than what is held in
 * memory. Helpers such as Join and JoinWithTeam build the shared league L1 that several tests
 * need.
 */
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Matchmaking, leagues, bracket tournaments and the post-game updates of GameManager.</summary>
public class CompetitionTests : ServerTest
{
    [Fact]
    public void AUserPastTheTutorialEntersTheCurrentPrimeEventAtTheMainMenuAndPlaysItsGame()
    {
        UserData user = SignIn("device-A");
        // Marks the user past the tutorial so the main menu enters them in the current prime
        // event.
        user.MiscUserData.HasTriedTutorial = true;
        ShellManager shell = OpenMainMenu(s => s.dialogPrimeEventIntroPrefab = Prefab<DialogPrimeEventIntro>("DialogPrimeEventIntro").gameObject);

        Assert.Equal("Prime1", user.PrimeEventData.PrimeEventID);
        Assert.Equal(PrimeEventState.Started, user.PrimeEventData.State);
        // Read back through a new sign-in, so the event's four opponents must be saved.
        Assert.Equal(4, SignIn("device-A").PrimeEventData.Opponents.Count);
        Assert.NotNull(shell.GetComponentInChildren<DialogPrimeEventIntro>());

        new GameObject("Row").AddComponent<PrimeEventItem>().ButtonAction();
        // The engine is run until the active game is the prime event's simulation.
        EngineHost.Run(10, done: () => App.ActiveGame != null && App.ActiveGame.Matchup == MatchType.PrimeEventSimulation);
        Assert.Equal("Prime1", App.ActiveGame.CompetitionID);
        Assert.Equal("CPU0", App.ActiveGame.HomeTeam.UserID);
    }

    [Fact]
    public void PrimeEventOpponentsComeFromTheDivisionAndArePaddedWithItsRosterThenSaved()
    {
        UserData pro = SignIn("device-B");
        // B's bonus score of 1 and C's of 0 are expected to put them in different divisions, so
        // only B is found for division 1.
        Await<ResponseStatus>(done => Persistence.MatchMaking.UpdateBonusGameScore(1, done));
        SignIn("device-C");
        Await<ResponseStatus>(done => Persistence.MatchMaking.UpdateBonusGameScore(0, done));
        UserData user = SignIn("device-A");

        Assert.True(Await<bool>(done => GameActions.PrimeEventActions.GetOpponentsForPrimeEventForDivisionRank(1, done)));

        // Four opponent slots: the one user found in division 1, then three copies of that
        // division's computer team CPU1.
        Assert.Equal(new[] { pro.ID, "CPU1", "CPU1", "CPU1" }, user.PrimeEventData.Opponents.ConvertAll(o => o.ID).ToArray());
        Assert.Equal(4, SignIn("device-A").PrimeEventData.Opponents.Count);
    }

    [Fact]
    public void AWonPrimeEventGameAddsItsPointsAndTheEventRankingShowsThem()
    {
        UserData user = SignIn("device-A");
        user.PrimeEventData = new UserPrimeEventData { PrimeEventID = "Prime1", State = PrimeEventState.Started, Score = 10 };

        // The 3-7 loss adds nothing and returns false; the 21-7 win returns true.
        Assert.False(GameManager.UpdatePrimeEventInfoAfterGameCompleted(Played(user, 0, 3, 7, MatchType.PrimeEventSimulation), false));
        Assert.True(GameManager.UpdatePrimeEventInfoAfterGameCompleted(Played(user, 0, 21, 7, MatchType.PrimeEventSimulation), false));

        LeaderboardDataResponse ranking = Await<LeaderboardDataResponse>(done => GameActions.EventActions.GetEventLeaderboard(user.PrimeEventData, (data, response) => done(response)));
        // The starting 10 points plus the 21 scored in the won game give 31; the user is the
        // event's only entrant, so position 1.
        Assert.Equal(31, ranking.Me.Points);
        Assert.Equal(1, ranking.Me.Position);
    }

    [Fact]
    public void ARandomOpponentDivisionsBelowTheUserBringsTheHandicapChoiceWhoseYesSetsItAndOneOfHisDivisionDoesNot()
    {
        // A Rookies team waits for a random game; the user, with the Veterans in that division,
        // starts one from the new game dialog and it loads.
        System.Func<int, DialogHandicapChoice> play = division =>
        {
            // Each call signs in its own waiting user, named by division, so the two rounds have
            // distinct waiting teams.
            UserData waiting = SignIn("waiting in " + division);
            waiting.RosterData = App.Configuration.PlayoffRosters.getByRank(0).RosterData;
            Await<ResponseStatus>(done => Persistence.User.SetAttributes(waiting, new List<string> { "RosterData" }, done));
            Await<ResponseStatus>(done => Persistence.MatchMaking.FindRandomOpponent(GameData.UserAttributesForGame, (o, s) => done(s)));
            UserData user = SignIn("device-A");
            user.RosterData = App.Configuration.PlayoffRosters.getByRank(1).RosterData;
            user.UserProgressionData.DivisionRank = division;
            new GameObject("DialogStartNewGame").AddComponent<DialogStartNewGame>().StartRandomGame();
            // Stops at whichever comes first: the handicap question or the matchup, which appears
            // when no handicap is offered.
            EngineHost.Run(600, done: () => Object.FindObjectOfType<DialogHandicapChoice>() != null || Object.FindObjectOfType<DialogMatchUp>() != null);
            return Object.FindObjectOfType<DialogHandicapChoice>();
        };

        // With the user's division equal to the waiting team's, no handicap is offered and the
        // matchup follows directly.
        Assert.Null(play(0));
        Assert.NotNull(Object.FindObjectOfType<DialogMatchUp>());
        GameplayManager.Instance.ExitToMainMenu();
        // Returns to the main menu before the second round starts a new random game.
        EngineHost.Run(600, done: () => Application.loadedLevelName == "MainMenu" && !Loading.isLoading);

        DialogHandicapChoice handicap = play(2);
        // The question names the opponent and how many divisions lower it is, here 2.
        Assert.Equal(App.ActiveGame.OpponentTeam().Name + " is 2 divisions below you. Play with a handicap?", handicap.TextLabel.text);
        handicap.YesPressed();
        Assert.True(App.ActiveGame.UseHandicaps);
        Assert.NotNull(Object.FindObjectOfType<DialogMatchUp>());
        Assert.Empty(EngineHost.Exceptions);
    }

    static void Join(UserData user, string leagueId)
    {
        // Each call sends a league holding only this user's member record; the tests expect the
        // server to merge these into one member list for the league id.
        LeagueData league = new LeagueData { LeagueId = leagueId, LeagueTypeId = "League4" };
        league.Users.Add(new LeagueUserData { ID = user.ID, Name = user.Name, JoinedLeagueTime = AppManager.Instance.CurrentDateTime() });
        Assert.True(Await<bool>(done => Persistence.League.UpdateLeagueUserData(league, done)));
    }

    [Fact]
    public void LeaguesAreRefreshedWithEveryMemberAndAHomeGameCountsInTheStandings()
    {
        List<UserData> members = new List<UserData>();
        // Three devices join L1 in turn, so the League4 league is still waiting for members.
        foreach (string device in new[] { "device-A", "device-B", "device-C" })
        {
            members.Add(SignIn(device));
            Join(App.UserData, "L1");
        }
        Assert.True(Await<bool>(done => GameActions.LeagueActions.RefreshLeagues(done)));
        Assert.True(App.UserData.LeagueList.IsWaitingForLeagueWithTypeToStart("League4"));
        Assert.Equal(ELeagueStatus.WaitingForOthersToJoin, App.UserData.LeagueList.Get("L1").GetStatus());

        members.Add(SignIn("device-D"));
        Join(App.UserData, "L1");
        UserData home = SignIn("device-A");
        Await<bool>(done => GameActions.LeagueActions.RefreshLeagues(done));
        LeagueData league = home.LeagueList.Get("L1");
        // The fourth member starts the league.
        Assert.Equal(ELeagueStatus.InProgress, league.GetStatus());

        // B visits A's home; A wins 21-14.
        GameData game = NewGame(members[1], home, MatchType.LeagueSimulation);
        game.CompetitionID = "L1";
        game.Complete = true;
        game.Scoreboard.HomeTeamScore = 21;
        game.Scoreboard.VisitingTeamScore = 14;
        Assert.True(GameManager.UpdateLeagueInfoAfterHomeGameCompletedByLocalUser(game, false));
        // The same game is not counted a second time.
        Assert.False(GameManager.UpdateLeagueInfoAfterHomeGameCompletedByLocalUser(game, false));
        Assert.True(Await<bool>(done => Persistence.League.UpdateLeagueUserData(league, done)));

        SignIn("device-B");
        Await<bool>(done => GameActions.LeagueActions.RefreshLeagues(done));
        List<LeagueScoreboardUser> standings = App.UserData.LeagueList.Get("L1").GetScoreboardData();
        // A, at 1-0, leads with 1.000; B, at 0-1, is last, one game back: ((1 - 0) + (1 - 0)) / 2
        // = 1.
        Assert.Equal(home.ID, standings[0].ID);
        Assert.Equal("1.000", standings[0].PctToDisplay);
        Assert.Equal(App.UserData.ID, standings[3].ID);
        Assert.Equal("1", standings[3].GamesBack);
        // B's standing matches its index in the standings list.
        Assert.Equal(3, App.UserData.LeagueList.Get("L1").GetUserStanding());
    }

    /// <summary>
    /// The league dialog: its standings table and rows, and its league card with the Start Game button.
    /// </summary>
    static GameObject LeagueInfoDialogPrefab()
    {
        GameObject dialog = Prefab<LeagueInfoDialog>("LeagueInfoDialog").gameObject;
        LeagueInfoDialog info = dialog.GetComponent<LeagueInfoDialog>();
        info.table = dialog.AddComponent<UIVTable>();
        // A plain object serves as the standings header row.
        info.standingsHeaderItem = EngineHost.CreatePrefab("Header");
        info.standingItem = Prefab<LeagueStandingItem>("LeagueStandingItem").gameObject;
        // Standing rows get a label for the team name, which the tests read.
        info.standingItem.GetComponent<LeagueStandingItem>().TeamNameLabel = info.standingItem.AddComponent<UILabel>();
        GameObject card = Child(dialog, "LeagueCard");
        info.leagueInfo = card.AddComponent<LeagueItem>();
        // A scene's serialized arrays are empty, never null.
        info.leagueInfo.RewardItems = new RewardItem[0];
        info.leagueInfo.ChatMessageIndicators = new GameObject[0];
        // A click on the league card calls StartGamePressed, which is how a league game is started
        // from this dialog.
        card.AddComponent<UIButtonMessageWithParam>().functionName = "StartGamePressed";
        return dialog;
    }

    [Fact]
    public void TheMainMenuLeagueRowOpensTheLeaguesInfoDialogWithItsStandings()
    {
        UserData user = SignIn("device-A");
        Join(user, "L1");
        ShellManager shell = OpenMainMenu(s => s.dialogLeagueInfoPrefab = LeagueInfoDialogPrefab());
        GameLeagueItem row = new GameObject("Row").AddComponent<GameLeagueItem>();

        row.Set("L1", false);
        row.ButtonAction();

        LeagueInfoDialog opened = shell.GetComponentInChildren<LeagueInfoDialog>();
        // One header plus one standing row for the league's only member.
        Assert.Equal(2, opened.table.GetItemsCount());
        Assert.Equal(user.Name, opened.table.GetItemInstance(1).GetComponent<LeagueStandingItem>().TeamNameLabel.text);
    }

    /// <summary>Signs the user in on the device as the local user, saves their team and enters them in league L1.</summary>
    static void JoinWithTeam(string device, UserData user)
    {
        Await<ResponseStatus>(done => Persistence.User.DeviceLogin(device, user, UserData.DefaultUserAttributes, done));
        // Made the local user before the save and the join below, which act for App.UserData.
        App.UserData = user;
        Await<ResponseStatus>(done => Persistence.User.SetAttributes(user, GameData.UserAttributesForGame, done));
        Join(user, "L1");
    }

    [Fact]
    public void TwoLeagueGamesStartedFromTheLeagueDialogAreAgainstTwoMembersAndBothAreRecorded()
    {
        UnityEngine.Random.seed = 2;
        UserData user = App.UserData;
        List<string> members = new List<string>();
        foreach (string device in new[] { "device-B", "device-C", "device-D" })
        {
            // An XML round trip of the tutorial user gives each member its own copy of the same
            // team.
            UserData member = UserData.FromXML(App.Configuration.TutorialUserData.ToXML());
            JoinWithTeam(device, member);
            members.Add(member.ID);
        }
        // The booted user joins last, as the fourth member, so the league starts.
        JoinWithTeam(SystemInfo.deviceUniqueIdentifier, user);
        Await<bool>(done => GameActions.LeagueActions.RefreshLeagues(done));

        for (int game = 0; game < 2; game++)
        {
            // Set again each round, after the main menu has been reloaded by the previous game.
            ShellManager.Instance.dialogLeagueInfoPrefab = LeagueInfoDialogPrefab();
            ShellManager.Instance.ShowLeagueInfoDialog(user.LeagueList.Get("L1"));
            ShellManager.Instance.GetComponentInChildren<LeagueInfoDialog>().leagueInfo.gameObject.SendMessage("OnClick");
            EngineHost.Run(600, done: () => GameplayManager.Instance != null);
            GameplayManager gameplay = GameplayManager.Instance;
            AutoplayWholeGame(gameplay);
            Object.FindObjectOfType<DialogEndOfGame>().OKAction();
            EngineHost.Run(300, done: () => gameplay.GetGameState() == EGameState.ShowRewardsAndProgressionStatus);
            gameplay.ExitToMainMenu();
            EngineHost.Run(300, done: () => Application.loadedLevelName == "MainMenu" && !Loading.isLoading);
        }

        // The main menu read the league back from the server.
        List<LeagueGameProgressionData> played = user.LeagueList.Get("L1").GetLeagueUserDataForID(user.ID).LeagueGameProgressionDataList;
        // The two games must have been played against the first two members in join order, B then
        // C.
        Assert.Equal(members.GetRange(0, 2), played.ConvertAll(g => g.OpponentId));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void APromotedUserIsShownThePromotionOnTheMainMenuAndItsCollectRaisesTheDivision()
    {
        UserData user = SignIn("device-A");
        user.RosterData = App.Configuration.PlayoffRosters.getByRank(1).RosterData;
        // Two playoff wins with the promotion flag set make the main menu show the promotion
        // dialog.
        user.UserProgressionData = new UserProgressionData { CurrentlyInPlayoffs = true, PlayoffWins = 2, JustWonPlayoffsAndGotPromoted = true };
        ShellManager shell = OpenMainMenu(s => s.dialogDivisionBumpPrefab = Prefab<DialogDivisionBump>("DialogDivisionBump").gameObject);

        shell.GetComponentInChildren<DialogDivisionBump>().CollectAction();
        EngineHost.Run(10, done: () => shell.GetComponentInChildren<DialogDivisionBump>() == null);

        Assert.Equal(1, user.UserProgressionData.DivisionRank);
        // The sign-in reads back that the saved user has left the playoffs.
        Assert.False(SignIn("device-A").UserProgressionData.CurrentlyInPlayoffs);
        Assert.Equal(1, App.UserData.UserProgressionData.DivisionRank);
    }

    [Fact]
    public void ANextDaySignInGrantsTheStreaksNextDayAndAMissedDayEndsTheStreak()
    {
        UserData user = SignIn("device-A");
        user.MiscUserData.HasTriedTutorial = true;
        user.MiscUserData.LoginBonusDaysSoFar = 1;
        // One day so far, started 2.5 days ago: counted as the streak's next day, so the day's
        // reward (an Energy Bar) is granted and the count becomes 2.
        user.MiscUserData.LoginBonusStartTime = App.CurrentDateTime().AddDays(-2.5);
        System.Action<ShellManager> prefabs = s =>
        {
            s.dialogLoginStreakPrefab = Prefab<DialogLoginStreak>("DialogLoginStreak").gameObject;
            s.dialogLoginStreakEndedPrefab = Prefab<DialogLoginStreakEnded>("DialogLoginStreakEnded").gameObject;
        };
        ShellManager shell = OpenMainMenu(prefabs);

        Assert.NotNull(shell.GetComponentInChildren<DialogLoginStreak>());
        Assert.Equal(1, user.ConsumablesOwned.HowManyOwned("Energy Bar"));
        Assert.Equal(2, SignIn("device-A").MiscUserData.LoginBonusDaysSoFar);

        // 4.5 days since the start counts as a missed day: the ended dialog shows, the count
        // resets to 0 and the start time moves to now.
        App.UserData.MiscUserData.LoginBonusStartTime = App.CurrentDateTime().AddDays(-4.5);
        shell = OpenMainMenu(prefabs);

        Assert.NotNull(shell.GetComponentInChildren<DialogLoginStreakEnded>());
        Assert.Equal(0, SignIn("device-A").MiscUserData.LoginBonusDaysSoFar);
        Assert.InRange((App.CurrentDateTime() - App.UserData.MiscUserData.LoginBonusStartTime).TotalMinutes, 0, 1);
    }

    [Fact]
    public void ANewUserIsPutInAGroupOfEachActiveABTestAtBootAndKeepsIt()
    {
        UserData booted = App.UserData;

        EABTestGroup firstDay = booted.UserABTestGroups.Get(2);
        Assert.Contains(firstDay, new[] { EABTestGroup.Test, EABTestGroup.Control });
        // A user in the Test group must get the named test back as active; in Control, null.
        Assert.Equal(firstDay == EABTestGroup.Test, App.ABTestManager.CheckUserForActiveTestUsingName("FirstDayLocalPushNotification") != null);
        UserData saved = SignIn(SystemInfo.deviceUniqueIdentifier);
        // The saved groups must match those given at boot, for this test and for test 1.
        Assert.Equal(firstDay, saved.UserABTestGroups.Get(2));
        Assert.Equal(booted.UserABTestGroups.Get(1), saved.UserABTestGroups.Get(1));
    }

    [Fact]
    public void TheBootRegistersThisDevicesPushTokenForTheSignedInUser()
    {
        Assert.Equal(ANM_Wrapper.Instance.GetRegistrationId(), GameServerManager.Instance.DeviceTokenOf(App.UserData.ID));
        Assert.Empty(EngineHost.Exceptions);
    }

    GameData Played(UserData user, int opponentDivision, int userScore, int opponentScore, MatchType matchType = MatchType.Friend)
    {
        // The user is the visiting team and the computer side the home team, so userScore goes to
        // the visitor: Played(user, 0, 3, 7) is a 3-7 loss, returned already complete.
        GameData game = NewGame(user, new UserData { ID = "CPU", Name = "Rivals" }, matchType);
        game.HomeTeam.DivisionRank = opponentDivision;
        game.Scoreboard.VisitingTeamScore = userScore;
        game.Scoreboard.HomeTeamScore = opponentScore;
        game.Complete = true;
        return game;
    }

    [Fact]
    public void DivisionWinsReachThePlayoffsWhereEnoughWinsPromoteAndEnoughLossesStartOver()
    {
        UserData user = new UserData { ID = "A", Name = "Ants" };
        App.UserData = user;
        user.UserProgressionData.DivisionWins = 2;

        Assert.False(GameManager.UpdateProgressionInfoForLocalUser(Played(user, 0, 3, 7)));
        // A third division win reaches the playoffs.
        Assert.True(GameManager.UpdateProgressionInfoForLocalUser(Played(user, 0, 7, 3)));
        Assert.True(user.UserProgressionData.CurrentlyInPlayoffs && user.UserProgressionData.JustMadePlayoffs);

        GameManager.UpdateProgressionInfoForLocalUser(Played(user, 0, 7, 3, MatchType.PlayoffSimulation));
        Assert.False(user.UserProgressionData.JustWonPlayoffsAndGotPromoted);
        // Two playoff wins promote, recording division 0 as the one whose playoffs were won.
        GameManager.UpdateProgressionInfoForLocalUser(Played(user, 0, 7, 3, MatchType.PlayoffSimulation));
        Assert.True(user.UserProgressionData.JustWonPlayoffsAndGotPromoted);
        Assert.Equal(0, user.UserProgressionData.DivisionRankForMostRecentPlayoffWin);

        user.UserProgressionData = new UserProgressionData { DivisionRank = 1, CurrentlyInPlayoffs = true, DivisionWins = 4, PlayoffLosses = 2 };
        // A third playoff loss, after two, ends the playoffs and resets division wins to 0.
        GameManager.UpdateProgressionInfoForLocalUser(Played(user, 1, 0, 3, MatchType.PlayoffSimulation));
        Assert.True(user.UserProgressionData.JustLostPlayoffs);
        Assert.False(user.UserProgressionData.CurrentlyInPlayoffs);
        Assert.Equal(0, user.UserProgressionData.DivisionWins);

        GameManager.UpdateProgressionInfoForLocalUser(Played(user, 0, 7, 3));
        // Back in division 1, a win over a division 0 opponent does not count as a division win.
        Assert.Equal(0, user.UserProgressionData.DivisionWins);
    }

    [Fact]
    public void ResigningLosesTheGameAndWhileTrailingCostsADivisionWin()
    {
        UserData user = new UserData { ID = "A", Name = "Ants" };
        App.UserData = user;
        user.UserProgressionData.DivisionWins = 1;
        GameData trailing = Played(user, 0, 3, 10);
        trailing.Complete = false;
        GameData leading = Played(user, 0, 10, 3);
        leading.Complete = false;

        Assert.True(GameManager.WouldCurrentUserGetPenaltyIfHeResignedGame(trailing));
        Assert.False(GameManager.WouldCurrentUserGetPenaltyIfHeResignedGame(leading));
        // A tournament game is expected to carry the penalty even while the user leads.
        Assert.True(GameManager.WouldCurrentUserGetPenaltyIfHeResignedGame(Played(user, 0, 10, 3, MatchType.TournamentSimulation)));

        Assert.True(GameManager.MarkGameAsResigned(trailing));
        // Resigning twice is refused the second time.
        Assert.False(GameManager.MarkGameAsResigned(trailing));
        Assert.True(trailing.GameShouldBeDeleted);
        Assert.False(trailing.DidCurrentUserWon());
        GameManager.UpdateProgressionInfoForLocalUser(trailing);
        // The resigned loss costs the user's one division win.
        Assert.Equal(0, user.UserProgressionData.DivisionWins);

        GameManager.UpdateAllUserTeamAndPlayerStatsForLocalUser(trailing);
        leading.VisitingTeam.TeamStats.Items[EStats.PassingTDs] = 2;
        leading.Complete = true;
        GameManager.UpdateAllUserTeamAndPlayerStatsForLocalUser(leading);
        // One resigned loss, then one win: one overall win and a streak of 1; against this
        // opponent 1 win, 1 loss and a streak of 1.
        Assert.Equal(1, user.UserStatData.OverallWins);
        Assert.Equal(1, user.UserStatData.OverallStreak);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { user.UserStatData.HeadToHeadStats[0].Wins, user.UserStatData.HeadToHeadStats[0].Losses, user.UserStatData.HeadToHeadStats[0].Streak });
        // The user's team totals take the visiting team's 2 passing touchdowns from the completed
        // game.
        Assert.Equal(2, user.ForTeamStats.Get(EStats.PassingTDs));
    }

    [Fact]
    public void ATurnMarkedToExpireEndsAsTheOpponentsResignationOnlyWhileItIsTheirs()
    {
        UserData user = new UserData { ID = "A", Name = "Ants" };
        App.UserData = user;
        GameData game = Played(user, 0, 7, 0);
        game.Complete = false;
        game.UserIDCurrentTurn = "CPU";

        GameManager.ExpireGameForOpponent(game);
        // Without NeedToExpireFor set, expiry leaves the game running.
        Assert.False(game.Complete);

        game.NeedToExpireFor = "CPU";
        GameManager.ExpireGameForOpponent(game);
        // With NeedToExpireFor matching the player whose turn it is, the game ends as that
        // player's resignation and the user wins.
        Assert.True(game.Complete && game.GameShouldBeDeleted);
        Assert.Equal("CPU", game.ResignedBy);
        Assert.True(game.DidCurrentUserWon());
    }

    [Fact]
    public void ABracketTournamentIsWonRoundByRoundAndItsRewardPlayerCollected()
    {
        UserData user = SignIn("device-A");
        user.RosterData = App.Configuration.PlayoffRosters.getByRank(0).RosterData;
        UserData cpu = App.Configuration.PlayoffRosters.getByRank(1);
        List<UserDataForTournament> opponents = new List<UserDataForTournament>();
        for (int i = 0; i < 4; i++)
        {
            opponents.Add(new UserDataForTournament(cpu.ID, cpu.Name, cpu.RosterData, cpu.UpgradesOwned, cpu.ActiveUniformID, cpu.Gameplan, cpu.UserProgressionData));
        }
        user.InitBracketTournamentData("Rookie", opponents);
        Assert.Equal(EBracketTournamentStatus.NeedGameCreated, BracketTournamentStatus.GetBracketTournamentStatus());
        user.BracketTournamentData.GetRoundDataFromIndex(0).GameID = "7";
        // Giving round 0 a game id moves the status from needing a game to game in progress.
        Assert.Equal(EBracketTournamentStatus.GameInProgress, BracketTournamentStatus.GetBracketTournamentStatus());

        for (int round = 0; round < 4; round++)
        {
            Assert.True(GameManager.UpdateBracketTournamentInfoForLocalUser(Played(user, 1, 14 + round, 7, MatchType.TournamentSimulation)));
        }
        Assert.Equal(EBracketTournamentStatus.ReadyToCollectReward, BracketTournamentStatus.GetBracketTournamentStatus());
        // The four rounds were won with 14, 15, 16 and 17 points, so round 3 keeps 17.
        Assert.Equal(17, user.BracketTournamentData.GetRoundDataFromIndex(3).FinalScoreUserMostRecentGame);

        string player = null;
        Assert.True(Await<bool>(done => player = user.BracketTournamentData.CollectRewardPlayer(done)));
        Assert.True(user.IsPlayerOwned(player));
        Assert.False(user.IsUserCurrentlyInTournament());
        UserData again = SignIn("device-A");
        // The championship is saved and read back through a new sign-in.
        Assert.Equal(1, again.UserStatData.BracketPlayoffChampionships);

        again.InitBracketTournamentData("Rookie", opponents);
        GameManager.UpdateBracketTournamentInfoForLocalUser(Played(again, 1, 0, 7, MatchType.TournamentSimulation));
        // A first-round loss ends the tournament.
        Assert.Equal(EBracketTournamentStatus.NotInTournament, BracketTournamentStatus.GetBracketTournamentStatus());
    }

    [Fact]
    public void ATournamentRoundIsPlayedAgainstTheTeamOfTheUserItDrew()
    {
        UserData rival = SignIn("device-B");
        rival.RosterData = App.Configuration.PlayoffRosters.getByRank(0).RosterData;
        Await<ResponseStatus>(done => Persistence.User.SetAttributes(rival, new List<string> { "RosterData" }, done));
        Await<ResponseStatus>(done => Persistence.MatchMaking.UpdateBonusGameScore(0, done));
        // The user who booted, with his team.
        UserData user = SignIn(SystemInfo.deviceUniqueIdentifier);
        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(user, ECurrencyType.SOFT, 200, done));
        Assert.True(Await<bool>(done => GameActions.BracketTournamentActions.StartSinglePlayerTournament(App.Configuration.BracketTournaments.GetByID("Rookie"), done)));

        ShellManager.Instance.StartBracketTournamentGame(user.BracketTournamentData.GetRoundDataFromIndex(0));
        EngineHost.Run(600, done: () => GameplayManager.Instance != null);

        TeamData opponent = App.ActiveGame.HomeTeam;
        Assert.Equal(rival.ID, opponent.UserID);
        Assert.Equal(rival.RosterData.ToXML(), opponent.RosterData.ToXML());
        // The opponent's roster must be the drawn rival's, not the rank-1 playoff roster used for
        // computer teams.
        Assert.NotEqual(App.Configuration.PlayoffRosters.getByRank(1).RosterData.ToXML(), opponent.RosterData.ToXML());

        // The computer plays the drawn user's turns: the finished round is over on the server too.
        AutoplayWholeGame(GameplayManager.Instance);
        Object.FindObjectOfType<DialogEndOfGame>().OKAction();
        EngineHost.Run(300);
        // The game is fetched anew from the server, so Complete reflects what was stored, not the
        // local copy.
        Assert.True(Await<GameData>(done => Persistence.Game.GetGameAndAttributes(new GameData(App.ActiveGame.ID), GameData.AllSavableGameAttributes, (stored, status) => done(stored))).Complete);
        Assert.Empty(EngineHost.Exceptions);
    }
}
