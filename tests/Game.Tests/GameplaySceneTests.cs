using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The gameplay scene as the "Gameplay" scene builds it, with the persistent app (its outfit and
/// crowd managers, sounds and data) from before, playing a game of the Veterans (the user, CPU1)
/// against the computer's Rookies (CPU0).
/// </summary>
public class GameplaySceneTests : EngineTest
{
    readonly List<EGameState> states = new List<EGameState>();

    public GameplaySceneTests()
    {
        // A body model: its animator, wrists and uniform mesh.
        GameObject model = EngineHost.CreatePrefab("Player_Model");
        PlayerModelInfo info = model.AddComponent<PlayerModelInfo>();
        info.Animator = model.AddComponent<Animator>();
        info.LeftWrist = Child(model, "LeftWrist").transform;
        info.RightWrist = Child(model, "RightWrist").transform;
        info.MeshesForUniform = new[] { Child(model, "Body").AddComponent<SkinnedMeshRenderer>() };
        foreach (EBodyType body in Enum.GetValues(typeof(EBodyType)))
        {
            EngineHost.RegisterResource("Players/Player_" + body, model);
        }
    }

    internal static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }


    /// <summary>
    /// A prefab with the components, each one's label, sprite and object fields a child of it.
    /// </summary>
    internal static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = EngineHost.CreatePrefab(name);
        foreach (Type component in components)
        {
            Component script = prefab.AddComponent(component);
            foreach (FieldInfo field in component.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(script, Child(prefab, field.Name));
                }
                else if (field.FieldType == typeof(UILabel) || field.FieldType == typeof(UISprite))
                {
                    field.SetValue(script, Child(prefab, field.Name).AddComponent(field.FieldType));
                }
            }
        }
        return prefab;
    }

    /// <summary>
    /// A player, with the points his name and stamina are shown at.
    /// </summary>
    static GameObject PlayerPrefab(string name)
    {
        GameObject prefab = Prefab(name);
        FootballPlayer player = prefab.AddComponent<FootballPlayer>();
        player.NameAttachmentPoint = Child(prefab, "Name").transform;
        player.StaminaAttachmentPoint = Child(prefab, "Stamina").transform;
        return prefab;
    }

    /// <summary>
    /// The persistent app as the boot leaves it: data, sounds, and the crowd manager under it,
    /// which builds the crowd once. The game is a simulation against the
    /// computer, not started yet (first quarter, 15:00), with the computer to receive.
    /// </summary>
    internal static GameData StartApp()
    {
        GameObject appObject = new GameObject("App");
        AppManager app = appObject.AddComponent<AppManager>();
        app.enabled = false;
        app.Configuration = Load<Configuration>("Configuration");
        app.PlayerDataList = Load<PlayerDataList>("PlayerDataList");
        app.UserData = UserData.FromXML(app.Configuration.PlayoffRosters.getByRank(1).ToXML());
        Zenmetor.SoundManager.SoundManager.Init();
        app.GameSoundManager = new GameSoundManager();
        app.GameSoundManager.Init();

        Child(appObject, "CrowdManager").AddComponent<CrowdManager>();
        EngineHost.Run(60, done: () => app.CrowdManager != null && app.CrowdManager.Initialized);

        UniformData kit = new UniformData { PrimaryDarkColor = "0x102060", PrimaryLightColor = "0xFFFFFF" };
        GameData game = new GameData("g1") { Matchup = MatchType.Simulation, UserIDCurrentTurn = "CPU0", strIDWhoReceivedFirstHalfKickoff = "CPU0",
                                              GameStateToResumeTo = EGameState.ShowKickoffResultsStartOfDrive };
        game.HomeTeam = new TeamData { UserID = "CPU0", Name = "Rookies", RosterData = app.Configuration.PlayoffRosters.getByRank(0).RosterData, Uniform = kit,
                                       Gameplan = app.Configuration.PlayoffRosters.getByRank(0).Gameplan,
                                       DefensiveStrategy = EDefensiveStrategy.Vary };
        game.VisitingTeam = new TeamData { UserID = "CPU1", Name = "Veterans", RosterData = app.UserData.RosterData, Uniform = kit, Gameplan = app.UserData.Gameplan,
                                           DefensiveStrategy = EDefensiveStrategy.Vary };
        game.Scoreboard = new ScoreboardData();
        game.Scoreboard.ResetForBeginningOfQuarter(1, true, true);
        app.ActiveGame = game;
        return game;
    }

    /// <summary>
    /// What loading "Gameplay" builds: the outfit manager, which dresses a player for each roster
    /// slot of both sides; the game loop with the fielding manager, the ball, the
    /// camera, the stadium decorations and the crowd; and the HUD with the dialogs the game loop
    /// shows.
    /// </summary>
    internal void RegisterGameplayScene()
    {
        EngineHost.RegisterScene("Gameplay", () =>
        {
            GameObject outfit = new GameObject("OutfitManager");
            outfit.SetActive(false);
            PlayerOutfitManager outfits = outfit.AddComponent<PlayerOutfitManager>();
            outfits.AttackingPlayerMaterial = new Material();
            outfits.DefendingPlayerMaterial = new Material();
            outfits.AttackingHelmetMaterial = new Material();
            outfits.DefendingHelmetMaterial = new Material();
            outfits.HelmetPrefab = Prefab("Helmet");
            Child(outfits.HelmetPrefab, "Shell").AddComponent<MeshRenderer>();
            outfits.AttackingPlayerPrefab = PlayerPrefab("AttackingPlayer");
            outfits.DefendingPlayerPrefab = PlayerPrefab("DefendingPlayer");
            outfit.SetActive(true);

            GameObject manager = new GameObject("GameplayManager");
            GameplayManager gameplay = manager.AddComponent<GameplayManager>();
            gameplay.fieldingManager = manager.AddComponent<FieldingManager>();
            GameObject ball = Child(manager, "Ball");
            ball.AddComponent<Rigidbody>();
            gameplay.fieldingManager.Ball = ball.AddComponent<Ball>();
            GameObject camera = Child(manager, "Camera");
            camera.AddComponent<Camera>();
            gameplay.cameraManager = camera.AddComponent<CameraManager>();
            gameplay.cameraManager.StadiumCameras = new Camera[0];
            DecorationsManager decorations = Child(manager, "Stadium").AddComponent<DecorationsManager>();
            foreach (FieldInfo field in typeof(DecorationsManager).GetFields())
            {
                if (field.FieldType == typeof(MeshRenderer))
                {
                    MeshRenderer renderer = Child(decorations.gameObject, field.Name).AddComponent<MeshRenderer>();
                    renderer.sharedMaterial = new Material();
                    field.SetValue(decorations, renderer);
                }
            }
            decorations.walls = new[] { decorations.goalPostA, decorations.goalPostB };
            decorations.CameramanDefault = decorations.SittingCameraman = decorations.CasualCameraman = new GameObject[0];
            decorations.CartCapCameraman = decorations.CasualCapCameraman = decorations.CapCameraman = new GameObject[0];
            decorations.HomeTeamBench = decorations.VisitingTeamBench = new GameObject[0];
            gameplay.decorationManager = decorations;
            gameplay.crowdAI = Child(manager, "Crowd").AddComponent<CrowdAI>();
            gameplay.AudioBackgroundCrowd = manager.AddComponent<AudioSource>();
            gameplay.OnGameStateChange += (newState, oldState) => states.Add(newState);

            GameObject hudObject = new GameObject("HUD");
            Child(hudObject, "UIRoot");
            HUDController hud = hudObject.AddComponent<HUDController>();
            hud.popupsRoot = Child(hudObject, "Popups").transform;
            hud.PassTargetUIRoot = Child(hudObject, "PassTarget");
            hud.onFieldOverlay = Child(hudObject, "OnFieldOverlay");
            hud.onFieldDownText = Child(hud.onFieldOverlay, "Down").AddComponent<UILabel>();
            hud.onFieldTimerText = Child(hud.onFieldOverlay, "Timer").AddComponent<UILabel>();
            hud.PlayerNameIndicatorPrefab = Prefab("PlayerName", typeof(PlayerNameIndicator));
            hud.PlayerStaminaIndicatorPrefab = Prefab("PlayerStamina", typeof(PlayerStaminaIndicator));
            hud.PlayerHighlightPrefab = Prefab("PlayerHighlight");
            PlayerHighlight highlight = hud.PlayerHighlightPrefab.AddComponent<PlayerHighlight>();
            highlight.myHighlight = Child(hud.PlayerHighlightPrefab, "Mine");
            highlight.opponentHighlight = Child(hud.PlayerHighlightPrefab, "Theirs");
            hud.dialogAutplayingPrefab = Prefab("DialogAutoplay", typeof(DialogAutoplay));
            hud.DialogStartOfTurnPrefab = Prefab("DialogStartOfTurn", typeof(DialogStartOfTurn));
            hud.DialogEndOfTurnPrefab = Prefab("DialogEndOfTurn", typeof(DialogEndOfTurn));
            hud.dialogEndOfGamePrefab = Prefab("DialogEndOfGame", typeof(DialogEndOfGame));
            hud.dialogMatchupPrefab = Prefab("DialogMatchUp");
            hud.dialogMatchupPrefab.AddComponent<DialogMatchUp>().OpaqueBG = Child(hud.dialogMatchupPrefab, "OpaqueBG");
        });
    }

    GameplayManager LoadGameplay()
    {
        RegisterGameplayScene();
        Application.LoadLevel("Gameplay");
        EngineHost.Run(2);
        return GameplayManager.Instance;
    }

    [Fact]
    public void TheComputersTurnIsAutoplayedFromItsKickoffToTheEndOfItsDriveThenTheUsersTurnStarts()
    {
        UnityEngine.Random.seed = 21;
        GameData game = StartApp();
        GameplayManager gameplay = LoadGameplay();

        EngineHost.Run(5000, done: () => gameplay.GetGameState() == EGameState.StartOfUserTurn);

        Assert.Empty(EngineHost.Exceptions);
        Assert.Equal(new[] { EGameState.BeginAutoplayTurn, EGameState.ShowKickoffResultsStartOfDrive, EGameState.PostShowKickoffResultsStartOfDrive,
                             EGameState.SelectingOffensiveStrategy, EGameState.PrePlay, EGameState.PostPlay }, states.GetRange(0, 6));
        Assert.Equal(new[] { EGameState.SelectingDefensiveStrategy, EGameState.EndAutoplayTurn, EGameState.StartOfUserTurn }, states.GetRange(states.Count - 3, 3));

        // The Rookies' drive is logged and counted; the clock ran; the Veterans have the ball.
        DriveRecapLogEntry drive = game.LastTurnLog;
        Assert.Equal("Rookies", drive.OffenseTeamName);
        Assert.True(drive.Plays.Count > 1);
        Assert.Equal(states.FindAll(s => s == EGameState.PostPlay).Count, game.HomeTeam.TeamStats.Get(EStats.TotalPlays));
        Assert.True(game.Scoreboard.iMinutesLeft * 60 + game.Scoreboard.iSecondsLeft < 15 * 60);
        Assert.Equal("CPU1", game.NextTurnUserID());
        Assert.Equal(EGameState.SelectingOffensiveStrategy, game.GameStateToResumeTo);
        Assert.Equal(1, game.Scoreboard.iDown);
        Assert.InRange(game.Scoreboard.iStatisticalSpotLineOfScrimmage, 1, 99);
        Assert.Equal(Math.Min(10, 100 - game.Scoreboard.iStatisticalSpotLineOfScrimmage), game.Scoreboard.iToGo);
        Assert.Equal(drive.OffenseOutgoingScore, game.Scoreboard.HomeTeamScore);
        Assert.Equal(drive.DefenseOutgoingScore, game.Scoreboard.VisitingTeamScore);
        // The Veterans' own players take the field again for the user's turn.
        Assert.Equal(game.VisitingTeam.RosterData.GetID(RosterData.OffenseFirstPosition), AppManager.Instance.OutfitManager.OffensivePlayers[0].Data.ID);
    }

    /// <summary>The scoreboard at a snap (PrePlay) or right after the play (PostPlay).</summary>
    class Snap
    {
        public string Offense;
        public int Quarter, Seconds, Down, ToGo, Line, End, Marker, OffenseScore, DefenseScore;
        public bool TwoPointTry;
        public EPlayState Result;

        public Snap(GameData game, GameplayManager gameplay)
        {
            ScoreboardData s = game.Scoreboard;
            Offense = game.NextTurnUserID();
            Quarter = s.iQuarter;
            Seconds = s.iMinutesLeft * 60 + s.iSecondsLeft;
            Down = s.iDown;
            ToGo = s.iToGo;
            Line = s.iStatisticalSpotLineOfScrimmage;
            End = s.iStatisticalSpotEndOfPlay;
            Marker = s.iStatisticalSpotFirstDownMarker;
            OffenseScore = game.OffenseTeam() == game.HomeTeam ? s.HomeTeamScore : s.VisitingTeamScore;
            DefenseScore = game.OffenseTeam() == game.HomeTeam ? s.VisitingTeamScore : s.HomeTeamScore;
            TwoPointTry = s.bThisIsATwoPointConversionAttempt;
            Result = gameplay.GetPlayState();
        }
    }

    [Fact]
    public void SimulatingTheRestOfTheGamePlaysEveryPlayByTheRulesToAFinalScore()
    {
        UnityEngine.Random.seed = 5;
        GameData game = StartApp();
        // A game as it is created: the user to play first, before the pre-game matchup.
        game.UserIDCurrentTurn = "CPU1";
        game.GameStateToResumeTo = EGameState.PreGameMatchup;
        game.Scoreboard = new ScoreboardData { iQuarter = 1 };
        GameplayManager gameplay = LoadGameplay();
        List<Snap> snaps = new List<Snap>();
        gameplay.OnGameStateChange += (newState, oldState) =>
        {
            if (newState == EGameState.PrePlay || newState == EGameState.PostPlay)
            {
                snaps.Add(new Snap(game, gameplay));
            }
        };
        EngineHost.Run(30, done: () => gameplay.GetGameState() == EGameState.PreGameMatchup);
        UnityEngine.Object.FindObjectOfType<DialogMatchUp>().OKAction();
        Assert.Equal(EGameState.StartOfUserTurn, gameplay.GetGameState());
        Assert.Equal(15, game.Scoreboard.iMinutesLeft);

        UnityEngine.Object.FindObjectOfType<DialogStartOfTurn>().AutoplayWholeGamePressed();
        EngineHost.Run(40000, done: () => gameplay.GetGameState() == EGameState.ShowEndOfGame);

        Assert.Empty(EngineHost.Exceptions);
        Assert.Equal(EGameState.ShowEndOfGame, gameplay.GetGameState());
        Assert.True(game.Complete && game.Scoreboard.IsFinal());
        Assert.Equal(1, states.FindAll(s => s == EGameState.StartOfUserTurn).Count);
        Assert.Equal(game.Scoreboard.HomeTeamScore, game.HomeTeam.TeamStats.Get(EStats.ScoringTotalPoints));
        Assert.Equal(game.Scoreboard.VisitingTeamScore, game.VisitingTeam.TeamStats.Get(EStats.ScoringTotalPoints));

        for (int i = 0; i + 1 < snaps.Count; i += 2)
        {
            Snap before = snaps[i], after = snaps[i + 1];
            string play = "play " + i / 2;
            Assert.True(after.Seconds <= before.Seconds, play);
            if (before.TwoPointTry)
            {
                Assert.Equal(before.OffenseScore + (after.Result == EPlayState.Touchdown ? 2 : 0), after.OffenseScore);
                continue;
            }
            switch (after.Result)
            {
                case EPlayState.Touchdown:
                    Assert.Equal(before.OffenseScore + 6, after.OffenseScore);
                    break;
                case EPlayState.DefensiveTouchdown:
                    Assert.Equal(before.DefenseScore + 7, after.DefenseScore);
                    break;
                case EPlayState.PassIncomplete:
                    // The clock stops: only the play's seconds run; the ball stays where it was.
                    Assert.InRange(before.Seconds - after.Seconds, 0, 10);
                    Assert.Equal(before.Line, after.End);
                    goto default;
                default:
                    bool safety = after.End <= 0 && (after.Result == EPlayState.PlayerTackled || after.Result == EPlayState.QBSacked);
                    bool turnover = after.Result == EPlayState.InterceptionReturn || after.Result == EPlayState.InterceptedForTouchback ||
                                    after.Result == EPlayState.FumbleRecoveredByDefense;
                    Assert.Equal(before.DefenseScore + (safety ? 2 : 0), after.DefenseScore);
                    Assert.Equal(before.OffenseScore, after.OffenseScore);
                    if (safety || turnover)
                    {
                        break;
                    }
                    Assert.InRange(after.End, 1, 99); // short of a goal line is not on it
                    if (after.Result == EPlayState.PlayerTackled)
                    {
                        // The clock keeps running to the next snap.
                        Assert.True(before.Seconds - after.Seconds >= Math.Min(25, before.Seconds), play);
                    }
                    if (after.End >= before.Marker && after.Result != EPlayState.PassIncomplete)
                    {
                        Assert.Equal(1, after.Down);
                        Assert.Equal(Math.Min(after.End + 10, 100), after.Marker);
                    }
                    else
                    {
                        Assert.Equal(before.Down + 1, after.Down);
                        Assert.Equal(before.Marker, after.Marker);
                    }
                    Assert.Equal(after.Marker - after.End, after.ToGo);
                    break;
            }
            // A takeaway or a stop on fourth down gives the other team first and ten where the
            // ball was, from its side.
            bool overOnTheSpot = after.Result == EPlayState.InterceptionReturn || after.Result == EPlayState.FumbleRecoveredByDefense || (after.Down > 4 && !before.TwoPointTry);
            if (overOnTheSpot && i + 2 < snaps.Count && snaps[i + 2].Quarter == after.Quarter)
            {
                Snap next = snaps[i + 2];
                Assert.NotEqual(before.Offense, next.Offense);
                Assert.InRange(next.Line, 100 - after.End - 1, 100 - after.End + 1);
                Assert.Equal(1, next.Down);
            }
        }
        // The team that received the opening kickoff kicks off the second half.
        Snap third = snaps.Find(s => s.Quarter == 3);
        Assert.Equal("CPU0", third.Offense);
    }
}
