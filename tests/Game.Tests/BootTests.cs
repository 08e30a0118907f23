/*
 * Starts the program from the Boot scene and follows it through Loading to MainMenu by running the
 * engine until a given scene is loaded. RunUntilScene asserts the scene after running, so a test
 * fails at the scene it never reached. Tests cover a first boot, a reboot and a loading failure.
 */
using System;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The start as the program runs it: the Boot scene's AppManager boots on the engine and server
/// stand-ins, then the loading screen opens the main menu.
/// </summary>
public class BootTests : ProgramTest
{
    static void RunUntilScene(string scene)
    {
        EngineHost.Run(300, done: () => Application.loadedLevelName == scene);
        Assert.Equal(scene, Application.loadedLevelName);
    }

    [Fact]
    public void BootSignsInAFreshUserWithTheTutorialTeamAndOpensTheMainMenuThroughLoading()
    {
        // The server clock is set two hours ahead; the app's current time is later expected to
        // follow it within a minute either side (119 to 121 minutes).
        GameServerManager.Instance.ClockOffset = TimeSpan.FromHours(2);
        Application.LoadLevel("Boot");

        RunUntilScene("Loading");
        AppManager app = AppManager.Instance;
        Assert.NotNull(Persistence.Utils.Session.GetSessionId());
        Assert.NotNull(app.UserData.ID);
        Assert.Equal(app.Configuration.TutorialUserData.RosterData.QB, app.UserData.RosterData.QB);
        Assert.NotNull(app.PlayerDataList.getByID(app.UserData.RosterData.QB));
        Assert.InRange((app.CurrentDateTime() - DateTime.UtcNow).TotalMinutes, 119, 121);

        RunUntilScene("MainMenu");
        EngineHost.Run(300, done: () => !Loading.isLoading);
        Assert.False(Loading.isLoading);
        Assert.NotNull(ShellManager.Instance);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RebootBootsAgainAsTheSameUserThroughTheKeptSession()
    {
        Application.LoadLevel("Boot");
        RunUntilScene("MainMenu");
        string userId = AppManager.Instance.UserData.ID;
        AppManager first = AppManager.Instance;

        first.Reboot();
        RunUntilScene("Boot");
        RunUntilScene("Loading");

        // The AppManager of the first boot must no longer exist after the reboot; the new one
        // keeps the same user through the saved session.
        Assert.True(first == null);
        Assert.Equal(userId, AppManager.Instance.UserData.ID);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LoadingShowsTheRestartPopupWhenTheGamesListKeepsFailing()
    {
        Application.LoadLevel("Boot");
        RunUntilScene("MainMenu");
        // Enough failures for every request of this reload to fail, so loading cannot finish and
        // stays in the Loading scene with a network dialog.
        GameServerManager.Instance.FailNextRequests = 100;

        Loading.LoadMenu(Loading.LoadFrom.MAINMENU);
        EngineHost.Run(30);

        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.True(Loading.isLoading);
        Assert.NotNull(GameObject.Find("NetworkPopupsManager").GetComponentInChildren<DialogOk>());
    }
}
