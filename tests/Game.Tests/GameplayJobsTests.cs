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

    /// <summary>The user's total yards in the booted user's full simulated game, played out with the boost given.</summary>
    int TotalYardsWithBoost(string primeBoostID)
    {
        NewProgram();
        UnityEngine.Random.seed = 4;
        GameplayManager gameplay = StartFullSimGame();
        GameData game = AppManager.Instance.ActiveGame;
        game.UserTeam().PrimeBoostID = primeBoostID;
        AutoplayWholeGame(gameplay);
        Assert.Empty(EngineHost.Exceptions);
        return game.UserTeam().TeamStats.Get(EStats.TotalYards);
    }

    [Fact]
    public void ABoughtPrimeBoostChangesTheSimulatedGains()
    {
        int without = TotalYardsWithBoost(null);
        int with = TotalYardsWithBoost(AppManager.Instance.Configuration.PrimeBoosts.Items[0].ID);
        Assert.NotEqual(without, with);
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
