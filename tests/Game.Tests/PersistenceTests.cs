/*
 * Persistence tests that drive a fresh game server through the Persistence API. Each helper hands
 * Await a lambda that starts a call with Await's completion callback, and uses the status that
 * comes back. SignIn also makes the signed-in user the local user, so the order of SignIn calls
 * decides whose point of view later calls take. The tests cover a game's save-and-load round trip,
 * game listing, failures of injected requests, turn hand-off after a game ends, and the nickname
 * and email-account dialogs opened through ShellManager.
 */
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The program booted to its main menu on the example's scenes and a fresh game server; users
/// sign in by device through Persistence.User, and the server's answers arrive on later frames.
/// </summary>
public abstract class ServerTest : ProgramTest
{
    protected ServerTest()
    {
        // Booting happens in the constructor. xUnit builds a new instance for each test, so every
        // test starts from the main menu.
        BootToMainMenu();
    }

    /// <summary>The booted program's AppManager.</summary>
    protected static AppManager App
    {
        get { return AppManager.Instance; }
    }

    /// <summary>Signs in as this device's user, who becomes the local user.</summary>
    protected UserData SignIn(string deviceId)
    {
        UserData user = new UserData();
        // A failed login fails the test right here, before any caller can use a half-filled user.
        Assert.Equal(ResponseStatus.NO_ERROR, Await<ResponseStatus>(done => Persistence.User.DeviceLogin(deviceId, user, UserData.DefaultUserAttributes, done)));
        // The last user signed in becomes the local user. In the tests below the visitor is signed
        // in second, so the visitor is local.
        App.UserData = user;
        return user;
    }

    /// <summary>A game of visitor (first turn) at home, in the configured uniform.</summary>
    protected GameData NewGame(UserData visitor, UserData home, MatchType matchType = MatchType.Friend)
    {
        // Both teams wear the same "Classic" home uniform and start with empty stats.
        UniformData kit = App.Configuration.Uniforms.GetByID("Classic").HomeUniform;
        return new GameData
        {
            Matchup = matchType,
            VisitingTeam = new TeamData { UserID = visitor.ID, Name = visitor.Name, Uniform = kit, TeamStats = new Stats(), PlayerStats = new DictionaryOfStats() },
            HomeTeam = new TeamData { UserID = home.ID, Name = home.Name, Uniform = kit, TeamStats = new Stats(), PlayerStats = new DictionaryOfStats() },
            Scoreboard = new ScoreboardData { iQuarter = 1 },
            UserIDCurrentTurn = visitor.ID,
            SecondsAfterCreatedAtToAutoExpire = GameData.DefaultAutoExpirationSeconds
        };
    }

    protected ResponseStatus Create(GameData game)
    {
        // Both sides are registered as players of the new game.
        List<string> users = new List<string> { game.VisitingTeam.UserID, game.HomeTeam.UserID };
        return Await<ResponseStatus>(done => Persistence.Game.Create(game, users, GameData.AllSavableGameAttributes, done));
    }

    protected static ResponseStatus Save(GameData game, long expireTimeForTurn = -1)
    {
        // An expireTimeForTurn of -1, the default, is passed through unchanged.
        return Await<ResponseStatus>(done => Persistence.Game.SaveGameAttributes(game, GameData.AllSavableGameAttributes, done, expireTimeForTurn));
    }
}

/// <summary>The persistence layer on the game server stand-in: games, currencies, leaderboards, accounts.</summary>
public class PersistenceTests : ServerTest
{
    [Fact]
    public void AGameCreatedSavedAndFetchedBackKeepsItsDataAndTurn()
    {
        UserData home = SignIn("device-B");
        UserData visitor = SignIn("device-A");
        GameData game = NewGame(visitor, home);

        Assert.Equal(ResponseStatus.NO_ERROR, Create(game));
        game.Scoreboard.VisitingTeamScore = 7;
        game.UserIDCurrentTurn = home.ID;
        Assert.Equal(ResponseStatus.NO_ERROR, Save(game));

        // Loading into a new GameData that holds only the ID checks that the data comes from the
        // server and not from the saved object.
        GameData loaded = new GameData(game.ID);
        Assert.Equal(ResponseStatus.NO_ERROR, Await<ResponseStatus>(done => Persistence.Game.GetGameAndAttributes(loaded, GameData.AllSavableGameAttributes, (g, status) => done(status))));
        Assert.Equal(7, loaded.Scoreboard.VisitingTeamScore);
        // The turn saved after creation, which is home's, must come back.
        Assert.Equal(home.ID, loaded.NextTurnUserID());
        Assert.Equal(visitor.Name, loaded.VisitingTeam.Name);
    }

    [Fact]
    public void GetUserGamesListsTheGameForBothPlayers()
    {
        UserData home = SignIn("device-B");
        UserData visitor = SignIn("device-A");
        GameData game = NewGame(visitor, home);
        Create(game);

        // Signing in again as device-B makes home the local user, whose view the listing takes.
        SignIn("device-B");
        GameServerManager.Instance.ClockOffset = TimeSpan.FromMinutes(1);
        Assert.Equal(ResponseStatus.NO_ERROR, Await<ResponseStatus>(done => Persistence.Game.GetUserGames(App.UserData.GameList, App.UserData, done)));

        GameMetaData listed = App.UserData.GameList.Get(game.ID);
        Assert.NotNull(listed);
        Assert.Equal(visitor.ID, listed.UserNextTurnID);
        // The listed next turn is the visitor's, so from home's point of view it is the other
        // side's turn.
        Assert.True(listed.TheirTurnGame());
        // A second listing with nothing changed is expected to answer NOT_MODIFIED.
        Assert.Equal(ResponseStatus.NOT_MODIFIED, Await<ResponseStatus>(done => Persistence.Game.GetUserGames(App.UserData.GameList, App.UserData, done)));
    }

    [Fact]
    public void ANetworkErrorReachesTheCallerAndChangesNothing()
    {
        UserData user = SignIn("device-A");
        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(user, ECurrencyType.SOFT, 30, done));
        // Exactly two requests fail: the spend and the league refresh. The third request, the
        // second spend, succeeds and takes the balance from 30 to 20.
        GameServerManager.Instance.FailNextRequests = 2;

        Assert.Equal(ResponseStatus.NETWORK_ERROR, Await<ResponseStatus>(done => Persistence.Currency.SpendCurrency(user, ECurrencyType.SOFT, 10, new List<string>(), done)));
        Assert.False(Await<bool>(done => GameActions.LeagueActions.RefreshLeagues(done)));
        // The failed spend must leave the local balance at 30.
        Assert.Equal(30, user.SoftCurrency);
        Assert.Equal(ResponseStatus.NO_ERROR, Await<ResponseStatus>(done => Persistence.Currency.SpendCurrency(user, ECurrencyType.SOFT, 10, new List<string>(), done)));
        Assert.Equal(20, user.SoftCurrency);
    }

    [Fact]
    public void GetValidNextTurnIDHandsAFinishedGameOnOnlyWhileOneSideStillOwesItsPostGameUpdate()
    {
        // These users are built locally with no server sign-in, because GetValidNextTurnID is
        // checked on the game object alone.
        UserData home = new UserData { ID = "B", Name = "Bees" };
        UserData visitor = new UserData { ID = "A", Name = "Ants" };
        App.UserData = visitor;
        GameData game = NewGame(visitor, home);
        game.UserIDCurrentTurn = "B";

        // Trace: while the game is incomplete the answer is the current turn, "B". Once complete
        // with no post-game updates it is "-". After the visitor's update it is "B" again. Once
        // both updates are done it is "-".
        Assert.Equal("B", Persistence.Game.GetValidNextTurnID(game));
        game.Complete = true;
        Assert.Equal("-", Persistence.Game.GetValidNextTurnID(game));
        game.VisitingTeamUserDataPostGameUpdate = true;
        Assert.Equal("B", Persistence.Game.GetValidNextTurnID(game));
        game.HomeTeamUserDataPostGameUpdate = true;
        Assert.Equal("-", Persistence.Game.GetValidNextTurnID(game));
    }

    [Fact]
    public void ANicknameWithABadWordIsRefusedAndTheTeamsEmailAccountSignsItInOnAnotherDeviceWithAResetPassword()
    {
        ShellManager shell = ShellManager.Instance;
        // The shell's dialog prefabs are replaced by reflection-wired clones, so its Show methods
        // build dialogs whose fields and children exist.
        shell.dialogChangeNicknamePrefab = HudDialogTests.Prefab<DialogChangeNickname>().gameObject;
        shell.dialogEmailRegistrationPrefab = HudDialogTests.Prefab<DialogCreateEmailAccount>().gameObject;
        shell.dialogEmailLoginPrefab = HudDialogTests.Prefab<DialogEmailLogin>().gameObject;
        shell.dialogNotificationPrefab = HudDialogTests.Prefab<DialogOk>().gameObject;
        shell.dialogForgotEmailPasswordPrefab = HudDialogTests.Prefab<DialogChangeEmailPassword>().gameObject;
        UserData team = App.UserData;

        shell.ShowChangeNicknameDialog(false);
        DialogChangeNickname nickname = shell.GetComponentInChildren<DialogChangeNickname>();
        nickname.input.text = "HellRaisers";
        nickname.ChangeNicknameAction();
        // The bad-word name is refused at once, before any frames are run.
        Assert.Equal("Name is not available", nickname.dynamicLabel.text);
        nickname.input.text = "Hornets";
        nickname.ChangeNicknameAction();
        // The server's answer arrives on a later frame, so five frames are run before the new name
        // is checked.
        EngineHost.Run(5);
        Assert.Equal("Hornets", team.Name);

        shell.ShowEmailRegistrationDialog();
        DialogCreateEmailAccount register = shell.GetComponentInChildren<DialogCreateEmailAccount>();
        register.email.text = "a@example.org";
        register.password.text = register.passwordConfirmation.text = "secret";
        register.CreateEmailAccount();
        EngineHost.Run(5);
        Assert.Equal("Successfully created account", shell.GetComponentInChildren<DialogOk>().textLabel.text);

        // Another device, with a user of its own, resets the forgotten password with the mailed
        // code (a wrong one refused) and logs in to the account.
        SignIn("device-B");
        shell.ShowEmailRegistrationDialog();
        shell.GetComponentInChildren<DialogCreateEmailAccount>().ShowEmailLoginDialog();
        shell.GetComponentInChildren<DialogEmailLogin>().ForgotPasswordAction();
        DialogChangeEmailPassword reset = shell.GetComponentInChildren<DialogChangeEmailPassword>();
        reset.password.text = reset.passwordConfirmation.text = "secret2";
        reset.temporaryPassword.text = "wrong";
        reset.UpdateEmailPasswordAction();
        EngineHost.Run(5);
        Assert.Equal("Cannot change password, your temporary password is invalid!", reset.message.text);
        reset.temporaryPassword.text = GameServerManager.Instance.IssuePasswordResetCode("a@example.org");
        reset.UpdateEmailPasswordAction();
        EngineHost.Run(5);
        // Earlier DialogOk notices are still open, so the message is searched for among all of
        // them.
        Assert.Contains("Password has been reset", Array.ConvertAll(shell.GetComponentsInChildren<DialogOk>(), d => d.textLabel.text));
        shell.ShowEmailRegistrationDialog();
        shell.GetComponentInChildren<DialogCreateEmailAccount>().ShowEmailLoginDialog();
        DialogEmailLogin login = shell.GetComponentInChildren<DialogEmailLogin>();
        login.email.text = "a@example.org";
        login.password.text = "secret2";
        login.EmailLogin();
        // Logging in reloads the Boot scene and then the main menu. Each wait is capped at 600
        // frames.
        EngineHost.Run(600, done: () => Application.loadedLevelName == "Boot");
        EngineHost.Run(600, done: () => Application.loadedLevelName == "MainMenu" && !Loading.isLoading);

        // The other device now holds the team's account, including the nickname saved before.
        Assert.Equal(team.ID, App.UserData.ID);
        Assert.Equal("Hornets", App.UserData.Name);
        // No exception may have been logged during the whole flow.
        Assert.Empty(EngineHost.Exceptions);
    }
}
