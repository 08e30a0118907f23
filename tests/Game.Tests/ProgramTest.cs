using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs the program from its start on the example's scenes (Scenes.Register), on an
/// empty server stand-in.
/// </summary>
public abstract class ProgramTest : EngineTest
{
    protected ProgramTest()
    {
        NewProgram();
    }

    /// <summary>An empty engine and server stand-in, with the example's scenes registered.</summary>
    protected static void NewProgram()
    {
        NewEngine();
        GameServerManager.Reset();
        Scenes.Register();
    }

    /// <summary>Runs frames until the call answers, and returns the answer.</summary>
    protected static T Await<T>(System.Action<System.Action<T>> call)
    {
        bool answered = false;
        T result = default(T);
        call(answer => { result = answer; answered = true; });
        EngineHost.Run(10, done: () => answered);
        Assert.True(answered);
        return result;
    }

    /// <summary>
    /// Loads "Boot" and runs frames until the main menu is up: the MainMenu scene loaded, its
    /// shell set up and the loading screen gone.
    /// </summary>
    protected static ShellManager BootToMainMenu()
    {
        Application.LoadLevel("Boot");
        EngineHost.Run(600, done: () => Application.loadedLevelName == "MainMenu" && !Loading.isLoading);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.False(Loading.isLoading);
        return ShellManager.Instance;
    }

    /// <summary>
    /// Opens the main menu again through the loading screen. Its ShellManager is handed to menus
    /// before it starts, to be given the shell's menus and their prefabs: scene data, which the
    /// example's scenes leave out. Frames then run until the main menu is up.
    /// </summary>
    protected static ShellManager OpenMainMenu(System.Action<ShellManager> menus)
    {
        Loading.LoadMenu(Loading.LoadFrom.MAINMENU);
        EngineHost.Step();
        EngineHost.Run(600, done: () => ShellManager.Instance != null);
        menus(ShellManager.Instance);
        EngineHost.Run(600, done: () => !Loading.isLoading);
        Assert.False(Loading.isLoading);
        return ShellManager.Instance;
    }

    /// <summary>
    /// Boots to the main menu and starts a full simulated game there; see the overload.
    /// </summary>
    protected static GameplayManager StartFullSimGame()
    {
        return StartFullSimGame(BootToMainMenu());
    }

    /// <summary>
    /// Starts a full simulated game from the main menu's shell (ShellManager.StartFullSimGame),
    /// then runs frames until the Gameplay scene's game loop is there, before its first state;
    /// AppManager.Instance.ActiveGame is the game.
    /// </summary>
    protected static GameplayManager StartFullSimGame(ShellManager shell)
    {
        shell.StartFullSimGame();
        EngineHost.Run(600, done: () => GameplayManager.Instance != null);
        Assert.Equal("Gameplay", Application.loadedLevelName);
        return GameplayManager.Instance;
    }

    /// <summary>
    /// Runs a new game to its pre-game matchup and dismisses it; returns the dialog that starts
    /// the user's first turn.
    /// </summary>
    protected static DialogStartOfTurn StartFirstTurn(GameplayManager gameplay)
    {
        EngineHost.Run(300, done: () => gameplay.GetGameState() == EGameState.PreGameMatchup);
        Object.FindObjectOfType<DialogMatchUp>().OKAction();
        Assert.Equal(EGameState.StartOfUserTurn, gameplay.GetGameState());
        return Object.FindObjectOfType<DialogStartOfTurn>();
    }

    /// <summary>
    /// Plays a new game from its pre-game matchup: the user has the whole game autoplayed, and
    /// frames run until its end is shown.
    /// </summary>
    protected static void AutoplayWholeGame(GameplayManager gameplay)
    {
        StartFirstTurn(gameplay).AutoplayWholeGamePressed();
        EngineHost.Run(40000, done: () => gameplay.GetGameState() == EGameState.ShowEndOfGame);
        Assert.Equal(EGameState.ShowEndOfGame, gameplay.GetGameState());
    }
}
