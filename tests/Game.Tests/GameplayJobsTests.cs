using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Games as the booted program starts them from the main menu (ShellManager's start methods),
/// played on the example's Gameplay scene.
/// </summary>
public class GameplayJobsTests : ProgramTest
{
    /// <summary>Runs until the game loop reaches state.</summary>
    static GameplayManager RunUntil(EGameState state, int frames = 3000)
    {
        EngineHost.Run(frames, done: () => GameplayManager.Instance != null && GameplayManager.Instance.GetGameState() == state);
        Assert.Equal(state, GameplayManager.Instance.GetGameState());
        return GameplayManager.Instance;
    }

    /// <summary>The game as the server keeps it.</summary>
    static GameData ServerGame(string id)
    {
        GameData stored = null;
        Persistence.Game.GetGameAndAttributes(new GameData(id), GameData.AllSavableGameAttributes, (GameData game, ResponseStatus status) => stored = game);
        EngineHost.Run(5, done: () => stored != null);
        return stored;
    }

    [Fact]
    public void AGameAgainstTheComputerIsSavedCompleteOnTheServerAtItsEnd()
    {
        UnityEngine.Random.seed = 5;
        AutoplayWholeGame(StartFullSimGame());
        EngineHost.Run(5);

        GameData game = ServerGame(AppManager.Instance.ActiveGame.ID);
        Assert.True(game.Complete && game.Scoreboard.IsFinal());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheKickoffDialogShowsWhereTheBallCameDown()
    {
        UnityEngine.Random.seed = 3;
        StartFirstTurn(StartFullSimGame()).PlayPressed();
        EngineHost.Run(300, done: () => UnityEngine.Object.FindObjectOfType<DialogKickoffResults>() != null);

        // The user's team received: the ball came down short of where the return ended.
        DialogKickoffResults dialog = UnityEngine.Object.FindObjectOfType<DialogKickoffResults>();
        GameData game = AppManager.Instance.ActiveGame;
        int line = game.Scoreboard.iStatisticalSpotLineOfScrimmage;
        int returned = game.UserTeam().TeamStats.Get(EStats.KickoffReturnTotalYards);
        int landing = int.Parse(dialog.KickInfo1Label.text.Substring("KICK TO THE ".Length));
        Assert.InRange(line - returned - landing, -1, 1);
        Assert.Equal("RETURNED TO THE " + line + " YARD LINE", dialog.KickInfo2Label.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>The signed-in user joins the contest, with its fee given on the server.</summary>
    static void JoinBlitz(Blitz blitz)
    {
        bool paid = false;
        Persistence.Currency.UpdateUserCurrency(AppManager.Instance.UserData, ECurrencyType.SOFT, blitz.Cost, status => paid = true);
        EngineHost.Run(5, done: () => paid);
        ShellManager.Instance.JoinBlitz(blitz);
    }

    [Fact]
    public void TwoBlitzEntrantsShareOneGameAndTheSecondsTurnIsAccepted()
    {
        UnityEngine.Random.seed = 8;
        BootToMainMenu();
        Blitz blitz = AppManager.Instance.Configuration.BlitzList.Items[0];
        string first = AppManager.Instance.UserData.ID;
        JoinBlitz(blitz);
        GameplayManager gameplay = RunUntil(EGameState.OpponentTurnDuringCollegeOTGame, 300);
        string gameId = AppManager.Instance.ActiveGame.ID;
        gameplay.ExitToMainMenu();
        EngineHost.Run(300, done: () => Application.loadedLevelName == "MainMenu" && !Loading.isLoading);

        // A second entrant on another device.
        UserData second = UserData.FromXML(AppManager.Instance.Configuration.TutorialUserData.ToXML());
        ResponseStatus? signedIn = null;
        Persistence.User.DeviceLogin("second device", second, UserData.DefaultUserAttributes, status => signedIn = status);
        EngineHost.Run(5, done: () => signedIn != null);
        AppManager.Instance.UserData = second;
        JoinBlitz(blitz);
        RunUntil(EGameState.PreGameMatchup, 300);
        UnityEngine.Object.FindObjectOfType<DialogBlitzMatchup>().OKAction();
        Assert.Equal(gameId, AppManager.Instance.ActiveGame.ID);
        Assert.Equal(first, AppManager.Instance.ActiveGame.OpponentTeam().UserID);

        UnityEngine.Object.FindObjectOfType<DialogStartOfTurn>().AutoplayPressed();
        RunUntil(EGameState.NotYourTurn, 5000);
        EngineHost.Run(5);
        GameData game = ServerGame(gameId);
        Assert.Equal(first, game.NextTurnUserID());
        Assert.True(game.Scoreboard.bHomeTeamTurnCompleteInCollegeOT);
        Assert.True(game.LiveGameExpireTime > AppManager.Instance.CurrentDateTime(), "the first entrant's turn has not expired");
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>Clicks a HUD button that sends functionName to the HUD.</summary>
    static void ClickHudButton(string functionName)
    {
        UIButtonMessage button = new GameObject(functionName).AddComponent<UIButtonMessage>();
        button.target = HUDController.Instance.gameObject;
        button.functionName = functionName;
        button.gameObject.SendMessage("OnClick");
    }

    [Fact]
    public void TheStatsAndResignButtonsReachTheirDialogs()
    {
        StartFirstTurn(StartFullSimGame());
        ClickHudButton("StatsPressed");
        ClickHudButton("ResignPressed");
        EngineHost.Run(2);

        Assert.True(UnityEngine.Object.FindObjectOfType<DialogInGameStats>().table.GetItemsCount() > 0);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<DialogResignationConfirmation>());
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// Plays the user's first turn up to his first snap: the opening kickoff's result dismissed,
    /// the offensive strategy dialog is up.
    /// </summary>
    static DialogChooseOffensiveStrategy StartFirstDrive(GameplayManager gameplay)
    {
        StartFirstTurn(gameplay).PlayPressed();
        EngineHost.Run(300, done: () => UnityEngine.Object.FindObjectOfType<DialogKickoffResults>() != null);
        UnityEngine.Object.FindObjectOfType<DialogKickoffResults>().Close();
        EngineHost.Run(2);
        return UnityEngine.Object.FindObjectOfType<DialogChooseOffensiveStrategy>();
    }

    [Fact]
    public void AUserCallsHisStrategyThrowsThePassHimselfAndChoosesTheTryAfterHisTouchdown()
    {
        UnityEngine.Random.seed = 3;
        GameplayManager gameplay = StartFullSimGame();
        StartFirstDrive(gameplay).PassFirstPressed();
        DialogPrePlay prePlay = UnityEngine.Object.FindObjectOfType<DialogPrePlay>();
        Assert.Equal("1ST & 10", prePlay.DownAndDistanceLabel.text);
        Assert.Equal("Quick Pass to Foster", prePlay.PlayLabel.text);

        RunUntil(EGameState.Play, 600);
        EngineHost.Run(20);
        ClickHudButton("PassPressed");
        RunUntil(EGameState.SelectingConversion, 900);

        Assert.Equal(67, AppManager.Instance.ActiveGame.UserTeam().TeamStats.Get(EStats.TotalYards));
        Assert.Equal(6, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<DialogChooseConversion>());
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// What the sim expects, from one seed, of a run by the back and of a quick pass to the wide
    /// receiver on the user's snap now set up.
    /// </summary>
    static float[] ExpectedGains(GameplayManager gameplay)
    {
        FootballSim sim = new FootballSim();
        DefensivePlay defense = new DefensivePlay { defensivePlayType = EDefensivePlayType.Balanced };
        UnityEngine.Random.seed = 1;
        sim.DoSimForUpcomingPlay(AppManager.Instance.ActiveGame, new OffensivePlay { offensivePlayType = EOffensivePlayType.Run, offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RB1 },
                                 defense, gameplay.fieldingManager, gameplay.fieldZoneAssignments, true);
        float run = sim.GetSimPlayInfo().fExpectedGainForRunningPlayPerSim;
        UnityEngine.Random.seed = 1;
        sim.DoSimForUpcomingPlay(AppManager.Instance.ActiveGame, new OffensivePlay { offensivePlayType = EOffensivePlayType.QuickPass, offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.WRWideLeft },
                                 defense, gameplay.fieldingManager, gameplay.fieldZoneAssignments, true);
        return new[] { run, sim.GetSimPlayInfo().fPassGainExpected };
    }

    [Fact]
    public void ABoughtPrimeBoostRaisesTheUsersPassingRushingAndBlockingByItsPointsWhereTheSimReadsThem()
    {
        // A user past the tutorial enters the prime event at the main menu; the boost's price is given on the server.
        BootToMainMenu();
        UserData user = AppManager.Instance.UserData;
        user.MiscUserData.HasTriedTutorial = true;
        Loading.LoadMenu(Loading.LoadFrom.MAINMENU);
        EngineHost.Run(600, done: () => ShellManager.Instance != null && !Loading.isLoading && !ShellManager.Instance.IsLoading());
        PrimeBoost boost = AppManager.Instance.Configuration.PrimeBoosts.Items[0];
        bool paid = false;
        Persistence.Currency.UpdateUserCurrency(user, boost.CurrencyType, boost.Price, status => paid = true);
        EngineHost.Run(5, done: () => paid);

        ShellManager.Instance.StartPrimeEventGame();
        EngineHost.Run(600, done: () => UnityEngine.Object.FindObjectOfType<DialogBoostPrimeGame>() != null);
        UnityEngine.Object.FindObjectOfType<DialogBoostPrimeGame>().Button1Action();
        GameplayManager gameplay = RunUntil(EGameState.PreGameMatchup, 300);
        GameData game = AppManager.Instance.ActiveGame;
        Assert.Equal(0, user.HardCurrency);
        Assert.Equal(boost.ID, game.UserTeam().PrimeBoostID);

        StartFirstDrive(gameplay).BalancedPressed();
        float[] boosted = ExpectedGains(gameplay);
        game.UserTeam().PrimeBoostID = null;
        Assert.NotEqual(boosted, ExpectedGains(gameplay));

        // No boost, and the ratings it raises up by its points: the passer's (the mean of arm and
        // vision), the runner's (of speed and vision) and the line's blocking.
        PlayerDataList players = AppManager.Instance.PlayerDataList;
        players.getByID(gameplay.fieldingManager.GetOffensivePlayerIDForOnFieldPosition(EOnFieldOffensivePosition.QB)).ArmRating += (int)(2 * boost.PassingImprovement);
        PlayerData back = players.getByID(gameplay.fieldingManager.GetOffensivePlayerIDForOnFieldPosition(EOnFieldOffensivePosition.RB1));
        back.SpeedRating += (int)boost.RushingImprovement;
        back.VisionRating += (int)boost.RushingImprovement;
        foreach (ERosterPositionType lineman in new[] { ERosterPositionType.OL1, ERosterPositionType.OL2, ERosterPositionType.OL3 })
        {
            PlayerData player = players.getByID(game.UserTeam().RosterData.GetID(lineman));
            player.RunBlockRating += (int)boost.BlockingImprovement;
            player.PassBlockRating += (int)boost.BlockingImprovement;
        }
        Assert.Equal(boosted, ExpectedGains(gameplay));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ACompletedGamePostsItsValuesToTheLeaderboards()
    {
        UnityEngine.Random.seed = 6;
        AutoplayWholeGame(StartFullSimGame());
        UnityEngine.Object.FindObjectOfType<DialogEndOfGame>().OKAction();
        RunUntil(EGameState.ShowRewardsAndProgressionStatus, 300);

        GameData game = AppManager.Instance.ActiveGame;
        LeaderboardDataResponse board = null;
        Persistence.Leaderboard.GetLeaderboardData("YARDS", ELeaderboardScope.WEEKLY, ELeaderboardRecency.CURRENT, response => board = response);
        EngineHost.Run(5, done: () => board != null);
        Assert.Equal(game.UserTeam().TeamStats.Get(EStats.TotalYards), board.Me.Points);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheGameEventsFlyTheCameraOverThePreGameMatchup()
    {
        StartFullSimGame();
        GameplayManager gameplay = RunUntil(EGameState.PreGameMatchup, 300);
        Vector3 before = gameplay.cameraManager.GetCurrentCamPosition();
        EngineHost.Run(3);

        // On the path from (0,0,0) to (10,0,0) that bulges up to 7.5.
        Vector3 flying = gameplay.cameraManager.GetCurrentCamPosition();
        Assert.True(gameplay.cameraManager.HasCameraPathBehaviour());
        Assert.NotEqual(before, flying);
        Assert.InRange(flying.x, 0f, 10f);
        Assert.InRange(flying.y, 0f, 7.5f);
        Assert.Empty(EngineHost.Exceptions);
    }
}
