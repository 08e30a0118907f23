using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Games as the booted program starts them from the main menu (ShellManager's start methods),
/// played on the Gameplay scene as GameplaySceneTests builds it.
/// </summary>
public class GameplayJobsTests : EngineTest
{
    readonly GameplaySceneTests gameplayScene;

    public GameplayJobsTests()
    {
        GameServerManager.Reset();
        gameplayScene = new GameplaySceneTests();
        gameplayScene.RegisterGameplayScene();
        EngineHost.RegisterScene("Boot", () =>
        {
            GameObject app = new GameObject("AppManager");
            app.AddComponent<AppManager>();
            GameObject crowd = new GameObject("CrowdManager");
            crowd.transform.parent = app.transform;
            crowd.AddComponent<CrowdManager>();
        });
        EngineHost.RegisterScene("Loading", () =>
        {
            new GameObject("Loading").AddComponent<Loading>();
            GameObject restart = EngineHost.CreatePrefab("DialogNetworkRestart");
            restart.AddComponent<DialogOk>();
            new GameObject("NetworkPopupsManager").AddComponent<NetworkPopupsManager>().dialogNetworkRestart = restart;
        });
        EngineHost.RegisterScene("MainMenu", () =>
        {
            new GameObject("ShellManager").AddComponent<ShellManager>();
            GameObject progress = EngineHost.CreatePrefab("DialogNetworkProgress");
            progress.AddComponent<UIDialog>();
            new GameObject("NetworkPopupsManager").AddComponent<NetworkPopupsManager>().dialogNetworkProgress = progress;
        });
    }

    static void BootToMainMenu()
    {
        Application.LoadLevel("Boot");
        EngineHost.Run(600, done: () => Application.loadedLevelName == "MainMenu" && !Loading.isLoading);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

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
        StartFullSimGame();
        UnityEngine.Object.FindObjectOfType<DialogStartOfTurn>().AutoplayWholeGamePressed();
        RunUntil(EGameState.ShowEndOfGame, 40000);
        EngineHost.Run(5);

        GameData game = ServerGame(AppManager.Instance.ActiveGame.ID);
        Assert.True(game.Complete && game.Scoreboard.IsFinal());
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>The booted user's full simulated game, started from the main menu, at its first turn.</summary>
    static GameplayManager StartFullSimGame()
    {
        BootToMainMenu();
        ShellManager.Instance.StartFullSimGame();
        GameplayManager gameplay = RunUntil(EGameState.PreGameMatchup, 300);
        UnityEngine.Object.FindObjectOfType<DialogMatchUp>().OKAction();
        return gameplay;
    }

    [Fact]
    public void TheKickoffDialogShowsWhereTheBallCameDown()
    {
        UnityEngine.Random.seed = 3;
        StartFullSimGame();
        HUDController.Instance.DialogKickoffResultsPrefab = GameplaySceneTests.Prefab("DialogKickoffResults", typeof(DialogKickoffResults));
        UnityEngine.Object.FindObjectOfType<DialogStartOfTurn>().PlayPressed();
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
}
