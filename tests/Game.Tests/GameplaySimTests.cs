/*
 * Drives FootballSim and the FieldingManager's players directly, outside the game loop, from a
 * game stopped at the user's first turn with a scoreboard set by hand. SetUpPlay repeats the
 * loop's pre-play sequence: it resets the sim, ball and zones, places the players, simulates the
 * coming play, then hands out assignments and the pass target. Tests either sample the sim many
 * times and compare the two rosters' averages, or advance frames with EngineHost and watch the
 * runner, the blockers and the queued assignments. Each test that checks random outcomes fixes
 * UnityEngine.Random.seed before them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The play simulator and the on-field players of the booted program's full simulated game,
/// between the database rosters of the user's team (the Veterans', ratings 7) and the Rookies
/// (ratings 4).
/// </summary>
public class GameplaySimTests : ProgramTest
{
    /// <summary>
    /// The game at the user's first turn, its loop waiting on the user: the user's team has the
    /// ball, first and ten on its 30.
    /// </summary>
    static GameData StartGame()
    {
        // The whole scoreboard is replaced below, so nothing from the kickoff carries into the
        // tests.
        StartFirstTurn(StartFullSimGame());
        GameData game = AppManager.Instance.ActiveGame;
        // The user whose turn it is has the ball; tests that compare sides reassign this before
        // fielding.
        game.UserIDCurrentTurn = AppManager.Instance.UserData.ID;
        // The line's z of 30 and first-down location of 40 match the statistical spot 30 with ten
        // to go.
        game.Scoreboard = new ScoreboardData { iQuarter = 1, iMinutesLeft = 10, iDown = 1, iToGo = 10, fXLineOfScrimmage = 26.666666f,
                                               fZLineOfScrimmage = 30f, fFirstDownLocationNeeded = 40f, iStatisticalSpotLineOfScrimmage = 30 };
        return game;
    }

    /// <summary>
    /// The scene's fielding manager, set up for the game once the outfit manager has dressed its
    /// players as the game's offense and defense.
    /// </summary>
    static FieldingManager FieldFor(GameData game)
    {
        // Call this after choosing the turn, as the run test does, so the offense and defense are
        // built from the chosen side.
        AppManager.Instance.OutfitManager.UpdatePlayerDataForTeams(game);
        FieldingManager field = GameplayManager.Instance.fieldingManager;
        field.Init(game);
        return field;
    }

    /// <summary>The pre-play steps of the game loop for a called play, on the user's turn.</summary>
    static FootballSim SetUpPlay(GameData game, FieldingManager field, OffensivePlay play, DefensivePlay defense, ActivePlayMiscData misc)
    {
        FootballSim sim = new FootballSim();
        // A new sim for every play; Init runs before Reset, and zone assignments are cleared
        // before players are placed.
        sim.Init();
        FieldZoneAssignments zones = new FieldZoneAssignments();
        sim.Reset();
        field.ResetBallForNewPlay(game);
        zones.ClearFieldZoneAssignmentsForNewPlay();
        field.InitPlayerOnFieldPositionsAndPlayerIDs(game, play, defense);
        field.InitPlayerLocations(game, play, defense);
        // Called here with false, while the run test repeats the same call with true to draw many
        // samples.
        sim.DoSimForUpcomingPlay(game, play, defense, field, zones, false);
        // The assignment steps below read sim.GetSimPlayInfo(), so they follow the simulation and
        // the blocking times.
        sim.SetHowLongDefensivePlayersCanBeBlocked(game, play, defense, field);
        field.SetOffensivePlayPlayerAssignments(play, zones, game.Scoreboard, sim.GetSimPlayInfo(), game, defense);
        field.SetDefensivePlayPlayerAssignments(play, defense, zones, game.Scoreboard, sim.GetSimPlayInfo());
        field.SetPassTargetLocation(play);
        field.UpdateLocalInfoForNewPlay(game, play, misc, sim);
        return sim;
    }

    /// <summary>
    /// A medium out to the wide-right receiver from shotgun trips, shared by the assignment and
    /// blocking tests.
    /// </summary>
    static OffensivePlay MediumOutToTheRight()
    {
        return new OffensivePlay { offensivePlayType = EOffensivePlayType.MediumPass, mediumPassType = EMediumPassType.Out,
                                   offensiveFormation = EOffensiveFormation.ShotgunTrips, offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.WRWideRight };
    }

    static DefensivePlay StopMediumPass()
    {
        // The matching defense against the medium pass.
        return new DefensivePlay { defensivePlayType = EDefensivePlayType.StopMediumPass, defensiveFormation = EDefensiveFormation.StopDownfieldPass };
    }

    [Fact]
    public void RunsGainMoreForTheStrongerRosterAndStuffedRunsGainLittle()
    {
        // average[0] is the visiting team's mean expected run gain and average[1] the home team's,
        // each taken over 300 samples.
        float[] average = new float[2];
        for (int side = 0; side < 2; side++)
        {
            // Each side starts from a fresh program, so the second side does not inherit the first
            // side's game.
            NewProgram();
            GameData game = StartGame();
            game.UserIDCurrentTurn = side == 0 ? game.VisitingTeam.UserID : game.HomeTeam.UserID;
            FieldingManager field = FieldFor(game);
            OffensivePlay play = new OffensivePlay { offensivePlayType = EOffensivePlayType.Run, runType = ERunType.UpMiddle,
                                                     offensiveFormation = EOffensiveFormation.SingleBack, offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RB1 };
            DefensivePlay defense = new DefensivePlay { defensivePlayType = EDefensivePlayType.Balanced, defensiveFormation = EDefensiveFormation.StraightUp };
            // The seed is reset for each side just before setup, so both sides draw the same
            // random sequence and only the rosters differ.
            UnityEngine.Random.seed = 5;
            FootballSim sim = SetUpPlay(game, field, play, defense, new ActivePlayMiscData());
            for (int i = 0; i < 300; i++)
            {
                sim.DoSimForUpcomingPlay(game, play, defense, field, new FieldZoneAssignments(), true);
                SimPlayInfo info = sim.GetSimPlayInfo();
                // Each sample adds 1/300 of itself, so the sum after the loop is the mean.
                average[side] += info.fExpectedGainForRunningPlayPerSim / 300f;
                // A sample classed BelowAverage is expected to gain under 2 yards.
                if (info.gainTypeExpected == EGainType.BelowAverage)
                {
                    Assert.True(info.fExpectedGainForRunningPlayPerSim < 2f);
                }
            }
        }
        // The visitors must average more than 3 yards more: 5.4 against 2.1 passes, but 5.0
        // against 2.1 fails.
        Assert.True(average[0] > average[1] + 3f, average[0] + " vs " + average[1]);
    }

    [Fact]
    public void OnAnOutsideRunTheQuarterbackPitchesAndTheRunnerHeadsForTheCornerWithIt()
    {
        GameData game = StartGame();
        FieldingManager field = FieldFor(game);
        UnityEngine.Random.seed = 6;
        OffensivePlay play = new OffensivePlay { offensivePlayType = EOffensivePlayType.Run, runType = ERunType.OffLeftTackle,
                                                 offensiveFormation = EOffensiveFormation.SingleBack, offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RB1 };
        // An off-left-tackle run from single back, against a defense set for the deep pass.
        DefensivePlay defense = new DefensivePlay { defensivePlayType = EDefensivePlayType.StopDeepPass, defensiveFormation = EDefensiveFormation.StopDownfieldPass };
        SetUpPlay(game, field, play, defense, new ActivePlayMiscData());
        FootballPlayer qb = field.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
        FootballPlayer runner = field.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.RB1);
        // In this setup the position map returns a left tackle but no right guard.
        Assert.NotNull(field.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.LT));
        Assert.Null(field.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.RG));

        // The quarterback holds the ball before the hike, so the pitch starts from him.
        field.Ball.Catch(qb.transform, qb);
        field.StartPlayersOnHike();
        Assert.True(field.DidQBStartPitchingBall());
        // The pitch starts at the hike, and the runner has up to 60 frames to become the ball's
        // owner.
        EngineHost.Run(60, done: () => field.Ball.Owner == runner);

        Assert.Same(runner, field.Ball.Owner);
        Assert.Equal(EAssignmentType.RunTowardGoalAtLeftAngle, runner.GetCurrentAssignmentType());
        Vector3 start = runner.GetWorldLocation();
        EngineHost.Run(15);
        // After 15 more frames the runner must be over a yard further along z, toward the goal,
        // and lower in x, which is to the left.
        Assert.True(runner.GetWorldLocation().z > start.z + 1f && runner.GetWorldLocation().x < start.x);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ARunnerCutsAwayFromTheNearestDefenderAheadButNeverIntoTheSideline()
    {
        GameData game = StartGame();
        FieldingManager field = FieldFor(game);
        UnityEngine.Random.seed = 9;
        OffensivePlay play = new OffensivePlay { offensivePlayType = EOffensivePlayType.Run, runType = ERunType.UpMiddle,
                                                 offensiveFormation = EOffensiveFormation.SingleBack, offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RB1 };
        SetUpPlay(game, field, play, StopMediumPass(), new ActivePlayMiscData());
        FootballPlayer runner = field.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.RB1);
        foreach (FootballPlayer defender in field.DefensivePlayers)
        {
            // All defenders are parked at z 105, far beyond the runner at 40, so the linebacker
            // placed below is the only defender near him.
            defender.InitPosition(new Vector3(26f, 0f, 105f));
        }
        FootballPlayer tackler = field.GetDefensivePlayerForOnFieldPosition(EOnFieldDefensivePosition.MLB);
        field.Ball.Catch(runner.transform, runner);

        // A tackler 5 ahead at x 29 is right of the runner at x 26, so the runner cuts left, the
        // method returns true and the burst sets his speed to 2.5.
        runner.InitPosition(new Vector3(26f, 0f, 40f));
        tackler.InitPosition(new Vector3(29f, 0f, 45f));
        runner.OverrideAssignmentAfterDelay(EAssignmentType.RunTowardGoalAtStraightAngle, 0f);
        Assert.True(field.DoRunnerCutAndSpeedBurst());
        Assert.Equal(EAssignmentType.RunTowardGoalAtLeftAngle, runner.GetCurrentAssignmentType());
        Assert.Equal(2.5f, runner.GetCurrentSpeed());

        // The tackler at x 23 is on the left, so the cut goes right.
        tackler.InitPosition(new Vector3(23f, 0f, 45f));
        field.DoRunnerCutAndSpeedBurst();
        Assert.Equal(EAssignmentType.RunTowardGoalAtRightAngle, runner.GetCurrentAssignmentType());

        // Near the sideline at x 4, a tackler on the right would force a cut left toward x 0, so
        // the runner keeps running straight.
        runner.InitPosition(new Vector3(4f, 0f, 40f));
        tackler.InitPosition(new Vector3(7f, 0f, 45f));
        field.DoRunnerCutAndSpeedBurst();
        Assert.Equal(EAssignmentType.RunTowardGoalAtStraightAngle, runner.GetCurrentAssignmentType());

        // A tackler at z 30 is behind the runner at 40, so no cut is made.
        tackler.InitPosition(new Vector3(26f, 0f, 30f));
        field.DoRunnerCutAndSpeedBurst();
        Assert.Equal(EAssignmentType.RunTowardGoalAtStraightAngle, runner.GetCurrentAssignmentType());
        runner.OverrideAssignmentAfterDelay(EAssignmentType.WavingImOpen, 0f);
        // With a non-running assignment such as WavingImOpen, the method returns false.
        Assert.False(field.DoRunnerCutAndSpeedBurst());
    }

    [Fact]
    public void AFootballPlayerRunsHisQueuedAssignmentsTowardTheirTargetsOverFrames()
    {
        GameData game = StartGame();
        FieldingManager field = FieldFor(game);
        // Only positions and IDs are set up and no sim runs, so the player's queue holds only what
        // is queued below.
        field.InitPlayerOnFieldPositionsAndPlayerIDs(game, MediumOutToTheRight(), StopMediumPass());
        FootballPlayer player = field.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.WRWideLeft);
        player.InitPosition(new Vector3(10f, 0f, 30f));
        player.QueueAssignment(new Assignment(EAssignmentType.RunToLocation, 10f, 40f, EOnFieldOffensivePosition.None));
        player.QueueAssignment(new Assignment(EAssignmentType.RunToLocationAndStop, 16f, 42f, EOnFieldOffensivePosition.None));
        player.QueueAssignment(new Assignment(EAssignmentType.Delay, 3f, EOnFieldOffensivePosition.None));
        player.QueueAssignment(new Assignment(EAssignmentType.RunToLocationAndStop, 16f, 60f, EOnFieldOffensivePosition.None));
        // The list starts at the player's position and adds each run target in queue order. The
        // Delay adds no target, so the last run target is also the final queued one.
        Assert.Equal(new[] { new Vector3(10f, 0f, 30f), new Vector3(10f, 0f, 40f), new Vector3(16f, 0f, 42f), new Vector3(16f, 0f, 60f) }, player.AssignmentTargets);
        Assert.Equal(new Vector3(16f, 0f, 60f), player.GetTargetLocationOfFinalQueuedAssignment());

        player.OnHike(EOffensivePlayType.MediumPass);
        Assert.Equal(EAssignmentType.RunToLocation, player.GetCurrentAssignmentType());
        // Passing 10,40 hands over to the next assignment. RunToLocation doesn't stop, so it gets
        // 1.5 of slack, while the stopping target below gets 0.5.
        EngineHost.Run(150, done: () => player.GetCurrentAssignmentType() == EAssignmentType.RunToLocationAndStop);
        Assert.True((player.GetWorldLocation() - new Vector3(10f, 0f, 40f)).magnitude < 1.5f);
        EngineHost.Run(150, done: () => player.GetCurrentAssignmentType() == EAssignmentType.Delay);
        Assert.True((player.GetWorldLocation() - new Vector3(16f, 0f, 42f)).magnitude < 0.5f);

        // An override waits out its delay, then replaces the assignment and drops the queue.
        player.OverrideAssignmentAfterDelay(EAssignmentType.RunToLocationAndStop, 0.5f, 16f, 30f, EOnFieldOffensivePosition.None, 0f);
        EngineHost.Run(6);
        Assert.Equal(EAssignmentType.Delay, player.GetCurrentAssignmentType());
        Assert.InRange(player.timeRemainingUntilOverrideAssignment, 0.25f, 0.35f);
        // After the override's stop the type becomes None and the queued run to 16,60 is not
        // resumed. Ten more frames confirm the player stays at 16,30 with speed 0.
        EngineHost.Run(200, done: () => player.GetCurrentAssignmentType() == EAssignmentType.None);
        EngineHost.Run(10);
        Assert.True((player.GetWorldLocation() - new Vector3(16f, 0f, 30f)).magnitude < 0.5f);
        Assert.Equal(0f, player.GetCurrentSpeed());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ARusherIsHeldByABlockerOnlyWhileHisBlockableTimeLasts()
    {
        GameData game = StartGame();
        FieldingManager field = FieldFor(game);
        UnityEngine.Random.seed = 8;
        SetUpPlay(game, field, MediumOutToTheRight(), StopMediumPass(), new ActivePlayMiscData());
        FootballPlayer held = field.GetDefensivePlayerForOnFieldPosition(EOnFieldDefensivePosition.LT);
        FootballPlayer free = field.GetDefensivePlayerForOnFieldPosition(EOnFieldDefensivePosition.RT);
        // These blockable times are set by hand after setup and replace the sim's: 1 second for
        // the left tackle and none for the right.
        held.ftimeDuringWhichICanBeBlocked = 1.0f;
        free.ftimeDuringWhichICanBeBlocked = 0f;

        field.Ball.Catch(field.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB).transform, field.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB));
        field.StartPlayersOnHike();
        // Waits for the first block on the held rusher; the free rusher, blockable for 0 seconds,
        // must not be blocked.
        EngineHost.Run(60, done: () => held.IsBeingBlockedOrKnockedDown());
        Assert.True(held.IsBeingBlockedOrKnockedDown());
        Assert.False(free.IsBeingBlockedOrKnockedDown());
        Vector3 heldAt = held.GetWorldLocation();
        EngineHost.Run(6);
        // While blocked, he doesn't move for 6 frames.
        Assert.Equal(heldAt, held.GetWorldLocation());
        // Fifty more frames take him past his 1-second window, so he is released and must be over
        // a yard lower in z, toward the offense's own goal.
        EngineHost.Run(50);
        Assert.False(held.IsBeingBlockedOrKnockedDown());
        Assert.True(held.GetWorldLocation().z < heldAt.z - 1f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void KickingPlaysEndOnTheFieldAndFollowTheKickersRating()
    {
        GameData game = StartGame();
        FootballSim sim = new FootballSim();
        sim.Init();
        UnityEngine.Random.seed = 11;
        // Index 0 collects the visitors' kicks and index 1 the home team's; one sim and one seed
        // serve both sides.
        int[] goodKicks = new int[2];
        float[] kickoffDistance = new float[2];
        for (int side = 0; side < 2; side++)
        {
            game.UserIDCurrentTurn = side == 0 ? game.VisitingTeam.UserID : game.HomeTeam.UserID;
            for (int i = 0; i < 400; i++)
            {
                // Reset on each pass because the punt below moves the line to 30.
                game.Scoreboard.fZLineOfScrimmage = 70f;
                FieldGoalInfo fg = sim.SimulateFGAttempt(game);
                // From z 70 the distance is 47 on every attempt, so it depends only on the spot
                // and not on the kicker or the seed.
                Assert.Equal(47, fg.iFieldGoalDistance);
                // A miss has exactly one cause among wide left, wide right and short, and a make
                // has none.
                int reasons = (fg.bWideLeft ? 1 : 0) + (fg.bWideRight ? 1 : 0) + (fg.bShort ? 1 : 0);
                Assert.Equal(fg.bGood ? 0 : 1, reasons);
                goodKicks[side] += fg.bGood ? 1 : 0;

                KickoffAndReturnInfo kickoff = sim.SimulateKickoffAndReturn(game, false, false);
                // The kicker ID follows the team whose turn it is, each side having one fixed
                // kicker.
                Assert.Equal(side == 0 ? "A22" : "B22", kickoff.strKickerID);
                Assert.Equal(Mathf.RoundToInt(100f - kickoff.fZEndOfPlay), kickoff.iEndOfPlayYardLine);
                Assert.True(!kickoff.bTouchback || kickoff.fZEndOfPlay == 80f);
                // Distance is the field beyond the kickoff spot minus the catch location, averaged
                // over 400 kicks.
                kickoffDistance[side] += (100f - FootballSim.fKickoffSpot - kickoff.fKickoffCaughtLocation) / 400f;

                game.Scoreboard.fZLineOfScrimmage = 30f;
                PuntAndReturnInfo punt = sim.SimulatePuntAndReturn(game);
                // A punt ends in exactly one of five ways, and only a returned punt has a return
                // distance.
                Assert.Equal(1, (punt.bTouchback ? 1 : 0) + (punt.bDowned ? 1 : 0) + (punt.bOutOfBounds ? 1 : 0) + (punt.bFairCatch ? 1 : 0) + (punt.bReturned ? 1 : 0));
                Assert.True(punt.bReturned || punt.fReturnDistance == 0f);

                OnsideKickInfo onside = sim.SimulateOnsideKickAttempt(game);
                // An onside recovery lands between z 45 and 49 and within x 0 to 53.34.
                Assert.InRange(onside.fZWhenBallRecovered, 45f, 49f);
                Assert.InRange(onside.fXWhenBallRecovered, 0f, 53.34f);
            }
        }
        // The visitors must make over 20 more of their 400 field goals and kick off more than 4
        // yards deeper on average.
        Assert.True(goodKicks[0] > goodKicks[1] + 20, goodKicks[0] + " vs " + goodKicks[1]);
        Assert.True(kickoffDistance[0] > kickoffDistance[1] + 4f);
        game.UserIDCurrentTurn = game.VisitingTeam.UserID;
        // With true as the third argument, the kicker switches to the home team's on the visitors'
        // turn.
        Assert.Equal("B22", sim.SimulateKickoffAndReturn(game, false, true).strKickerID);
    }

    [Fact]
    public void TheComputerKicksInRangePuntsFromDeepAndGoesForItWhenOnlyATouchdownWillDo()
    {
        GameData game = StartGame();
        FootballSim sim = new FootballSim();
        sim.Init();
        ScoreboardData s = game.Scoreboard;
        // Fourth and five; the checks below change only the spot, clock and score, all on this
        // same scoreboard object.
        s.iDown = 4;
        s.iToGo = 5;

        // At z 70 the computer kicks the field goal; at its own 30 it punts instead.
        s.fZLineOfScrimmage = 70f;
        Assert.True(sim.AutoSelectShouldGoForFieldGoal(game));
        Assert.False(sim.AutoSelectShouldPunt(game));

        s.fZLineOfScrimmage = 30f;
        Assert.False(sim.AutoSelectShouldGoForFieldGoal(game));
        Assert.True(sim.AutoSelectShouldPunt(game));

        // Fourth quarter, 2 minutes left, visitors on offense trailing 7 to 14: no punt, and no
        // field goal from z 70 because 3 points leave them behind, so an onside kick is chosen.
        s.iQuarter = 4;
        s.iMinutesLeft = 2;
        s.HomeTeamScore = 14;
        s.VisitingTeamScore = 7;
        Assert.False(sim.AutoSelectShouldPunt(game));
        s.fZLineOfScrimmage = 70f;
        Assert.False(sim.AutoSelectShouldGoForFieldGoal(game));
        Assert.True(sim.AutoSelectShouldGoForOnsideKick(game));

        // On third down with 5 seconds left in the second quarter the field goal is chosen, while
        // the same spot in the first quarter does not kick.
        s.iDown = 3;
        s.iQuarter = 2;
        s.iMinutesLeft = 0;
        s.iSecondsLeft = 5;
        Assert.True(sim.AutoSelectShouldGoForFieldGoal(game));
        s.iQuarter = 1;
        Assert.False(sim.AutoSelectShouldGoForFieldGoal(game));

        // In the fourth quarter, trailing 12 to 14 calls for two points. Leading 21 to 14, they
        // neither go for two nor try an onside kick.
        s.iQuarter = 4;
        s.VisitingTeamScore = 12;
        Assert.True(sim.AutoSelectConversionGoForTwo(game));
        s.VisitingTeamScore = 21;
        Assert.False(sim.AutoSelectConversionGoForTwo(game));
        Assert.False(sim.AutoSelectShouldGoForOnsideKick(game));
    }
}
