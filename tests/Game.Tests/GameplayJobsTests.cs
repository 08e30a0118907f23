using System;
using System.Collections.Generic;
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

    /// <summary>The signed-in user joins the contest, with its fee given on the server.</summary>
    static void JoinBlitz(Blitz blitz)
    {
        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(AppManager.Instance.UserData, ECurrencyType.SOFT, blitz.Cost, done));
        ShellManager.Instance.JoinBlitz(blitz);
    }

    /// <summary>
    /// The booted user joins the contest and waits in its new game; a second entrant, on another
    /// device, joins the same game and autoplays his turn, which gives the turn to the first.
    /// Returns the game's ID.
    /// </summary>
    static string TwoBlitzEntrantsAndTheSecondsTurnPlayed()
    {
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
        Assert.Equal(ResponseStatus.NO_ERROR, Await<ResponseStatus>(done => Persistence.User.DeviceLogin("second device", second, UserData.DefaultUserAttributes, done)));
        AppManager.Instance.UserData = second;
        JoinBlitz(blitz);
        RunUntil(EGameState.PreGameMatchup, 300);
        UnityEngine.Object.FindObjectOfType<DialogBlitzMatchup>().OKAction();
        Assert.Equal(gameId, AppManager.Instance.ActiveGame.ID);
        Assert.Equal(first, AppManager.Instance.ActiveGame.OpponentTeam().UserID);

        UnityEngine.Object.FindObjectOfType<DialogStartOfTurn>().AutoplayPressed();
        RunUntil(EGameState.NotYourTurn, 5000);
        return gameId;
    }

    [Fact]
    public void TwoBlitzEntrantsShareOneGameTheSecondsTurnIsAcceptedAndTheFirstsRunOutTurnEndsItAsHisResignation()
    {
        UnityEngine.Random.seed = 8;
        string gameId = TwoBlitzEntrantsAndTheSecondsTurnPlayed();
        string first = AppManager.Instance.ActiveGame.OpponentTeam().UserID;
        GameData game = Await<GameData>(done => Persistence.Game.GetGameAndAttributes(new GameData(gameId), GameData.AllSavableGameAttributes, (stored, status) => done(stored)));
        Assert.Equal(first, game.NextTurnUserID());
        Assert.True(game.Scoreboard.bHomeTeamTurnCompleteInCollegeOT);
        Assert.True(game.LiveGameExpireTime > AppManager.Instance.CurrentDateTime(), "the first entrant's turn has not expired");

        // The first entrant lets his turn run out: the game ends as his resignation, which the
        // second saves though the turn is not his.
        GameServerManager.Instance.ClockOffset = System.TimeSpan.FromDays(2);
        UnityEngine.Object.FindObjectOfType<DialogEndOfTurn>().OKAction();
        RunUntil(EGameState.ShowEndOfGame, 3000);
        EngineHost.Run(10);
        game = Await<GameData>(done => Persistence.Game.GetGameAndAttributes(new GameData(gameId), GameData.AllSavableGameAttributes, (stored, status) => done(stored)));
        Assert.True(game.Complete);
        Assert.Equal(first, game.ResignedBy);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheSecondEntrantWaitingLiveComesToHisTurnPastAFailedPollAndAFailedFetchOfTheGame()
    {
        UnityEngine.Random.seed = 8;
        string gameId = TwoBlitzEntrantsAndTheSecondsTurnPlayed();
        string second = AppManager.Instance.UserData.ID;
        GameplayManager gameplay = GameplayManager.Instance;
        UnityEngine.Object.FindObjectOfType<DialogEndOfTurn>().OKAction();
        RunUntil(EGameState.OpponentTurnDuringCollegeOTGame, 300);
        EngineHost.Run(10);
        // The next poll fails.
        GameServerManager.Instance.FailNextRequests = 1;
        EngineHost.Run(1200, done: () => GameServerManager.Instance.FailNextRequests == 0 && !gameplay.waitingForUpdate);

        // The first entrant, on his device, plays his turn and gives the turn back.
        LoginResponse first = Await<LoginResponse>(done => GameServerManager.Instance.DeviceLogin(SystemInfo.deviceUniqueIdentifier, new List<string>(), done));
        GameAndAttributesResponse stored = Await<GameAndAttributesResponse>(done => GameServerManager.Instance.GetGameAndAttributes(first.SessionId, gameId, new List<string>(), done));
        Assert.Equal(ResponseStatus.NO_ERROR, Await<GameResponse>(done => GameServerManager.Instance.SetGameAttributes(first.SessionId, gameId, stored.Game.MetaData, second, false,
            new Dictionary<string, string> { { "UserIDCurrentTurn", second } }, done)).ResponseStatus);

        // The fetch of the game that a poll finding the second's turn starts fails.
        EngineHost.Run(1200, done: () => !gameplay.waitingForUpdate);
        EngineHost.Run(1200, done: () => gameplay.waitingForUpdate);
        GameServerManager.Instance.FailNextRequests = 1;
        RunUntil(EGameState.StartOfUserTurn, 3000);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheFirstBlitzEntrantComesBackToHisTurnAndLosesItWithNothingWonAndTheGameIsOver()
    {
        // The second entrant kicks a field goal, and the first will score nothing.
        UnityEngine.Random.seed = 9;
        string gameId = TwoBlitzEntrantsAndTheSecondsTurnPlayed();
        GameplayManager.Instance.ExitToMainMenu();
        EngineHost.Run(300, done: () => Application.loadedLevelName == "MainMenu" && !Loading.isLoading);

        // The first entrant, back on his device, opens the game and plays his turn, behind.
        UserData first = new UserData();
        Assert.Equal(ResponseStatus.NO_ERROR, Await<ResponseStatus>(done => Persistence.User.DeviceLogin(SystemInfo.deviceUniqueIdentifier, first, UserData.DefaultUserAttributes, done)));
        AppManager.Instance.UserData = first;
        GameData game = Await<GameData>(done => Persistence.Game.GetGameAndAttributes(new GameData(gameId), GameData.AllSavableGameAttributes, (stored, status) => done(stored)));
        ShellManager.Instance.LoadGameForGameplay(game.ToMetaData());
        RunUntil(EGameState.PreGameMatchup, 600);
        UnityEngine.Object.FindObjectOfType<DialogBlitzMatchup>().OKAction();
        UnityEngine.Object.FindObjectOfType<DialogStartOfTurn>().AutoplayPressed();
        RunUntil(EGameState.ShowEndOfGame, 5000);
        // The loss's reward is drawn: nothing, which adds to no blitz total.
        UnityEngine.Random.seed = 1;
        UnityEngine.Object.FindObjectOfType<DialogEndOfGame>().OKAction();
        EngineHost.Run(300);
        Assert.Equal(0, first.MiscUserData.TotalBlitzSoftWinnings);
        game = Await<GameData>(done => Persistence.Game.GetGameAndAttributes(new GameData(gameId), GameData.AllSavableGameAttributes, (stored, status) => done(stored)));
        Assert.True(game.Complete);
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
    public void AUserCallsHisStrategyThrowsThePassHimselfAndChoosesTheTryAfterHisTouchdownWithTheHudShowingTheDownSpotAndScore()
    {
        UnityEngine.Random.seed = 3;
        GameplayManager gameplay = StartFullSimGame();
        StartFirstTurn(gameplay).PlayPressed();
        EngineHost.Run(300, done: () => UnityEngine.Object.FindObjectOfType<DialogKickoffResults>() != null);

        // The user's team received: the ball came down short of where the return ended.
        DialogKickoffResults kickoff = UnityEngine.Object.FindObjectOfType<DialogKickoffResults>();
        GameData game = AppManager.Instance.ActiveGame;
        int line = game.Scoreboard.iStatisticalSpotLineOfScrimmage;
        int returned = game.UserTeam().TeamStats.Get(EStats.KickoffReturnTotalYards);
        int landing = int.Parse(kickoff.KickInfo1Label.text.Substring("KICK TO THE ".Length));
        Assert.InRange(line - returned - landing, -1, 1);
        Assert.Equal("RETURNED TO THE " + line + " YARD LINE", kickoff.KickInfo2Label.text);
        kickoff.Close();
        EngineHost.Run(2);

        // The snap is called, the HUD's markers stand at the ball and ten yards on.
        UnityEngine.Object.FindObjectOfType<DialogChooseOffensiveStrategy>().PassFirstPressed();
        DialogPrePlay prePlay = UnityEngine.Object.FindObjectOfType<DialogPrePlay>();
        HUDController hud = HUDController.Instance;
        Assert.Equal("1ST & 10", prePlay.DownAndDistanceLabel.text);
        Assert.Equal("1ST & 10", hud.onFieldDownText.text);
        Assert.Equal("Quick Pass to Foster", prePlay.PlayLabel.text);
        Assert.Equal(line, Mathf.RoundToInt(hud.LineOfScrimmage.transform.localPosition.y));
        Assert.Equal(hud.LineOfScrimmage.transform.localPosition.y + 10f, hud.FirstDownLine.transform.localPosition.y, 3);

        // The user's starters and the Rookies' defense take the field, nine a side; Foster
        // catches the pass and carries it into the end zone.
        RunUntil(EGameState.Play, 600);
        EngineHost.Run(20);
        FieldingManager field = gameplay.fieldingManager;
        Assert.Equal(9, new HashSet<FootballPlayer>(field.OffensivePlayers).Count);
        Assert.Equal(9, new HashSet<FootballPlayer>(field.DefensivePlayers).Count);
        Assert.Equal("A1", field.GetOffensivePlayerIDForOnFieldPosition(EOnFieldOffensivePosition.QB));
        Assert.Equal("A11", field.GetOffensivePlayerIDForOnFieldPosition(EOnFieldOffensivePosition.C));
        Assert.Equal("B21", field.GetDefensivePlayerForOnFieldPosition(EOnFieldDefensivePosition.RCB).Data.ID);
        Assert.Equal("B13", field.GetDefensivePlayerForOnFieldPosition(EOnFieldDefensivePosition.LT).Data.ID);
        FootballPlayer foster = field.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.WRWideRight);
        ClickHudButton("PassPressed");
        EngineHost.Run(90, done: () => field.Ball.Owner == foster);
        Assert.Equal("A6", foster.Data.ID);
        Assert.Equal(EAssignmentType.RunTowardEndZone, foster.GetCurrentAssignmentType());
        RunUntil(EGameState.SelectingConversion, 900);

        // The score is shown with the try's choice and kept on the server.
        Assert.Equal(67, game.UserTeam().TeamStats.Get(EStats.TotalYards));
        Assert.Equal("Player1 6 - Rookies 0", UnityEngine.Object.FindObjectOfType<DialogChooseConversion>().ScoreLabel.text);
        GameData stored = Await<GameData>(done => Persistence.Game.GetGameAndAttributes(new GameData(game.ID), GameData.AllSavableGameAttributes, (saved, status) => done(saved)));
        Assert.Equal(6, stored.Scoreboard.VisitingTeamScore);

        // Going for two: the try is snapped from the 2, with no first down line.
        UnityEngine.Object.FindObjectOfType<DialogChooseConversion>().TwoPointConversionPressed();
        EngineHost.Run(5);
        Assert.Equal("2 PT CONV", hud.onFieldDownText.text);
        Assert.Equal(98f, hud.LineOfScrimmage.transform.localPosition.y);
        Assert.True(hud.FirstDownLine.Dismissed());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ATiredBackRestoredForAnEnergyBarIsFreshAgainAndWithNoBarTheEnergyBarPopupOpensAndNothingIsSpent()
    {
        foreach (int bars in new[] { 0, 1 })
        {
            // The user autoplays his turns until his back is tired at the start of one, then plays it.
            NewProgram();
            UnityEngine.Random.seed = 21;
            GameplayManager gameplay = StartFullSimGame();
            StartFirstTurn(gameplay);
            GameData game = AppManager.Instance.ActiveGame;
            string back = game.UserTeam().RosterData.GetID(ERosterPositionType.RB);
            while (gameplay.fieldingManager.GetStaminaStatusForPlayerID(game, back) == EStaminaStatusType.Strong)
            {
                UnityEngine.Object.FindObjectOfType<DialogStartOfTurn>().AutoplayPressed();
                RunUntil(EGameState.StartOfUserTurn, 5000);
            }
            ConsumablesOwned owned = AppManager.Instance.UserData.ConsumablesOwned;
            for (int i = 0; i < bars; i++)
            {
                owned.Add(AppManager.Instance.Configuration.Consumables.FindByCategory("Energy Bar"));
            }
            UnityEngine.Object.FindObjectOfType<DialogStartOfTurn>().PlayPressed();
            DialogRosterFatigue dialog = UnityEngine.Object.FindObjectOfType<DialogRosterFatigue>();
            Assert.Equal(1, dialog.table.GetItemsCount());
            dialog.table.GetItemInstance(back).GetComponent<RosterFatigueItem>().RestorePressed();
            EngineHost.Run(5);

            Assert.Equal(0, owned.HowManyOwned("Energy Bar"));
            Assert.Equal(bars == 0 ? EStaminaStatusType.Tiring : EStaminaStatusType.Strong, gameplay.fieldingManager.GetStaminaStatusForPlayerID(game, back));
            Assert.Equal(bars == 0, UnityEngine.Object.FindObjectOfType<DialogBuyEnergyBar>() != null);
            Assert.Equal(bars == 0 ? EGameState.DoesUserNeedToSeeFatigueDialog : EGameState.SelectingOffensiveStrategy, gameplay.GetGameState());
            Assert.True(dialog == null);
        }
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AnAudibleChangesTheCalledPassToTheRunAndWithNoneLeftItsPlayOpensTheStoreAndTheCalledRunIsRun()
    {
        UnityEngine.Random.seed = 3;
        GameplayManager gameplay = StartFullSimGame();
        DialogChooseOffensiveStrategy strategy = StartFirstDrive(gameplay);
        ConsumablesOwned owned = AppManager.Instance.UserData.ConsumablesOwned;
        owned.Add(AppManager.Instance.Configuration.Consumables.FindByCategory("Audible"));
        strategy.PassFirstPressed();
        DialogPrePlay prePlay = UnityEngine.Object.FindObjectOfType<DialogPrePlay>();
        Assert.True(prePlay.AudibleButton.activeSelf);
        prePlay.AudiblePressed();

        DialogChooseAudible audible = UnityEngine.Object.FindObjectOfType<DialogChooseAudible>();
        Assert.Equal("Quick Pass to Foster", audible.playLabel.text);
        Assert.Equal("You have 1 Audible", audible.audibleCountLabel.text);
        Assert.Equal("Run", audible.option1Label.text);
        audible.Option1Pressed();
        EngineHost.Step();

        // The audible is spent and the run called. With none left the call still offers one, whose
        // play is not paid: the store's popup opens, and once it is closed the called run is run.
        prePlay = UnityEngine.Object.FindObjectOfType<DialogPrePlay>();
        Assert.Equal("Run by Barker", prePlay.PlayLabel.text);
        Assert.Equal(0, owned.HowManyOwned("Audible"));
        Assert.True(prePlay.AudibleButton.activeSelf);
        prePlay.AudiblePressed();
        audible = UnityEngine.Object.FindObjectOfType<DialogChooseAudible>();
        Assert.Equal("You have 0 Audibles", audible.audibleCountLabel.text);
        audible.Option2Pressed();
        UnityEngine.Object.FindObjectOfType<DialogBuyEnergyBar>().CancelChoiceAction();
        RunUntil(EGameState.PostPlay, 900);
        Assert.Equal(1, AppManager.Instance.ActiveGame.UserTeam().TeamStats.Get(EStats.RushesAttempted));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheTutorialHasAMissedTapTriedAgainThenTeachesEachTapAndLeavesTheUserAtTheMainMenuHavingTriedIt()
    {
        UnityEngine.Random.seed = 3;
        BootToMainMenu().StartTutorialGame();
        GameplayManager gameplay = RunUntil(EGameState.TutorialStepIntro, 600);
        EngineHost.Run(600, done: () => !Loading.isLoading);
        Assert.Equal("Welcome! Learn to Play:", UnityEngine.Object.FindObjectOfType<DialogTutorial>().titleLabel.text);

        // A step's snap: its note dismissed, the user taps the HUD's button (or not) once the play
        // is that many frames old, and the next note tells how it went.
        Func<int, string, DialogTutorial> snap = (frames, button) =>
        {
            UnityEngine.Object.FindObjectOfType<DialogTutorial>().Close();
            RunUntil(EGameState.Play, 600);
            EngineHost.Run(frames);
            if (button != null)
            {
                ClickHudButton(button);
            }
            EngineHost.Run(900, done: () => gameplay.GetGameState() == EGameState.TutorialStepIntro || gameplay.GetGameState() == EGameState.TutorialRetry);
            return UnityEngine.Object.FindObjectOfType<DialogTutorial>();
        };
        DialogTutorial missed = snap(60, null);
        Assert.Equal("Try Again!", missed.titleLabel.text);
        Assert.Equal("Tap to Pass!", missed.textLabel.text);
        Assert.Equal("Nice!  Now:", snap(45, "PassPressed").titleLabel.text);
        Assert.Equal("Good! On Run Plays:", snap(75, "QBPressed").titleLabel.text);
        Assert.False(AppManager.Instance.UserData.MiscUserData.HasTriedTutorial);
        Assert.Equal("Solid!  Finally:", snap(15, "RunPressed").titleLabel.text);
        Assert.Equal("Great Job!", snap(35, "PassPressed").titleLabel.text);

        UnityEngine.Object.FindObjectOfType<DialogTutorial>().Close();
        EngineHost.Run(600, done: () => Application.loadedLevelName == "MainMenu" && !Loading.isLoading);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(AppManager.Instance.UserData.MiscUserData.HasTriedTutorial);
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
        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(user, boost.CurrencyType, boost.Price, done));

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
    public void TheGameEventsFlyTheCameraOverThePreGameMatchup()
    {
        StartFullSimGame();
        GameplayManager gameplay = RunUntil(EGameState.PreGameMatchup, 300);
        Vector3 before = gameplay.cameraManager.GetCurrentCamPosition();
        EngineHost.Run(3);

        // On the path from (0,0,0) to (10,0,0) that bulges up to 7.5; once its second has
        // passed, the camera stays at its end with its field of view and the path is dropped.
        Vector3 flying = gameplay.cameraManager.GetCurrentCamPosition();
        Assert.True(gameplay.cameraManager.HasCameraPathBehaviour());
        Assert.NotEqual(before, flying);
        Assert.InRange(flying.x, 0f, 10f);
        Assert.InRange(flying.y, 0f, 7.5f);
        EngineHost.Run(30);
        Assert.Equal(new Vector3(10, 0, 0), gameplay.cameraManager.GetCurrentCamPosition());
        Assert.Equal(60f, gameplay.cameraManager.MainCamera.fieldOfView);
        Assert.False(gameplay.cameraManager.HasCameraPathBehaviour());
        Assert.True(UnityEngine.Object.FindObjectOfType<HdCameraPath>() == null);
        Assert.Empty(EngineHost.Exceptions);
    }
}
