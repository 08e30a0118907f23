/*
 * Starts a full simulated game against the computer from the main menu, drives the Gameplay scene
 * through EngineHost frames and records each game state that the GameplayManager reports. One test
 * autoplays the user's first turn and checks the state order, the computer's logged drive, the
 * clock and the HUD. One plays the game to the end, follows its end-of-game dialogs back to the
 * main menu and reads the results stored on the server. One captures the scoreboard at each snap
 * and after each play and checks every play against scoring, down and clock rules. Each test fixes
 * UnityEngine.Random.seed before starting.
 */
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Games started from the main menu of the booted program (a full simulated game against the
/// computer's team of the user's division), played in the example's "Gameplay" scene.
/// </summary>
public class GameplaySceneTests : ProgramTest
{
    /// <summary>
    /// The handler from StartGame fills this list in order. Tests clear it or index into it, and
    /// xUnit builds a new class instance for each test, so no list is shared between tests.
    /// </summary>
    readonly List<EGameState> states = new List<EGameState>();

    /// <summary>A full simulated game started, its states recorded.</summary>
    GameplayManager StartGame()
    {
        GameplayManager gameplay = StartFullSimGame();
        // The handler is subscribed only after StartFullSimGame returns, so states entered during
        // start-up are not recorded.
        gameplay.OnGameStateChange += (newState, oldState) => states.Add(newState);
        return gameplay;
    }

    [Fact]
    public void AnAutoplayedFirstTurnRunsFromTheKickoffThenTheComputersDriveIsAutoplayedThenTheUsersTurnStarts()
    {
        UnityEngine.Random.seed = 21;
        GameplayManager gameplay = StartGame();
        GameData game = AppManager.Instance.ActiveGame;
        // No play has run yet, so 15 minutes are still left, and clearing the list makes the
        // indexes below count from the autoplay press.
        DialogStartOfTurn dialog = StartFirstTurn(gameplay);
        Assert.Equal(15, game.Scoreboard.iMinutesLeft);
        states.Clear();

        dialog.AutoplayPressed();
        // Runs at most 5000 frames and stops once the game waits at the user's turn, which comes
        // after the user's autoplayed drive and the computer's drive.
        EngineHost.Run(5000, done: () => gameplay.GetGameState() == EGameState.StartOfUserTurn);

        Assert.Empty(EngineHost.Exceptions);
        // The user's autoplayed turn is expected to open with the kickoff results and the first
        // play's choice, snap and result, and the whole run to close with a defensive choice, the
        // end of autoplay and the user's turn.
        Assert.Equal(new[] { EGameState.BeginAutoplayTurn, EGameState.ShowKickoffResultsStartOfDrive, EGameState.PostShowKickoffResultsStartOfDrive,
                             EGameState.SelectingOffensiveStrategy, EGameState.PrePlay, EGameState.PostPlay }, states.GetRange(0, 6));
        Assert.Equal(new[] { EGameState.SelectingDefensiveStrategy, EGameState.EndAutoplayTurn, EGameState.StartOfUserTurn }, states.GetRange(states.Count - 3, 3));
        // The computer's turn is the last BeginAutoplayTurn. It must directly follow an
        // EndAutoplayTurn and also be the first one found after index 0, so exactly two autoplay
        // turns ran.
        int computersTurn = states.LastIndexOf(EGameState.BeginAutoplayTurn);
        Assert.Equal(EGameState.EndAutoplayTurn, states[computersTurn - 1]);
        Assert.Equal(computersTurn, states.IndexOf(EGameState.BeginAutoplayTurn, 1));

        // The computer's drive is logged and counted; the clock ran; the user has the ball.
        DriveRecapLogEntry drive = game.LastTurnLog;
        Assert.Equal(game.HomeTeam.Name, drive.OffenseTeamName);
        Assert.True(drive.Plays.Count > 1);
        // Every PostPlay from the computer's BeginAutoplayTurn onward is one of its plays, and the
        // computer's team is home, so that count must equal the home team's TotalPlays.
        Assert.Equal(states.GetRange(computersTurn, states.Count - computersTurn).FindAll(s => s == EGameState.PostPlay).Count, game.HomeTeam.TeamStats.Get(EStats.TotalPlays));
        Assert.True(game.Scoreboard.iMinutesLeft * 60 + game.Scoreboard.iSecondsLeft < 15 * 60);
        Assert.Equal(AppManager.Instance.UserData.ID, game.NextTurnUserID());
        Assert.Equal(EGameState.SelectingOffensiveStrategy, game.GameStateToResumeTo);
        Assert.Equal(1, game.Scoreboard.iDown);
        Assert.InRange(game.Scoreboard.iStatisticalSpotLineOfScrimmage, 1, 99);
        // A new first down is ten to go unless the goal is nearer: at the 95, ToGo is min(10, 5) =
        // 5.
        Assert.Equal(Math.Min(10, 100 - game.Scoreboard.iStatisticalSpotLineOfScrimmage), game.Scoreboard.iToGo);
        // The computer's team is home, so the drive's offense score is the home score and its
        // defense score is the visitor's, the user's.
        Assert.Equal(drive.OffenseOutgoingScore, game.Scoreboard.HomeTeamScore);
        Assert.Equal(drive.DefenseOutgoingScore, game.Scoreboard.VisitingTeamScore);
        // The HUD's scoreboard shows the score, the user's first, and the down.
        ScoreBoard board = HUDController.Instance.Scoreboard;
        // The HUD's visitor label comes first and holds the user's score.
        Assert.Equal(new[] { drive.DefenseOutgoingScore.ToString(), drive.OffenseOutgoingScore.ToString() }, new[] { board.VTeamScore.text, board.HTeamScore.text });
        Assert.Equal(Helpers.StringUtils.GetDownAndDistanceString(game.Scoreboard), board.DownLabel.text);
        // The user's own players take the field again for his turn.
        Assert.Equal(game.VisitingTeam.RosterData.GetID(RosterData.OffenseFirstPosition), AppManager.Instance.OutfitManager.OffensivePlayers[0].Data.ID);
    }

    [Fact]
    public void AFinishedGameShowsItsPrizeThenGoesBackToTheMainMenuWithTheResultCounted()
    {
        UnityEngine.Random.seed = 5;
        GameplayManager gameplay = StartGame();
        GameData game = AppManager.Instance.ActiveGame;
        // The end-of-game dialog is expected to be open once AutoplayWholeGame returns. Each later
        // dialog is awaited for a bounded number of frames before its button is pressed.
        AutoplayWholeGame(gameplay);
        UnityEngine.Object.FindObjectOfType<DialogEndOfGame>().OKAction();

        EngineHost.Run(300, done: () => UnityEngine.Object.FindObjectOfType<DialogPostGamePrize>() != null);
        UnityEngine.Object.FindObjectOfType<DialogPostGamePrize>().OKButtonAction();
        EngineHost.Run(30, done: () => UnityEngine.Object.FindObjectOfType<DialogRateGame>() != null);
        UnityEngine.Object.FindObjectOfType<DialogRateGame>().MaybeLaterAction();
        EngineHost.Run(30, done: () => UnityEngine.Object.FindObjectOfType<DialogEndOfTurn>() != null);
        UnityEngine.Object.FindObjectOfType<DialogEndOfTurn>().OKAction();
        // Waits until the MainMenu level is loaded and loading has finished. The destroyed
        // GameplayManager then compares equal to null through Unity's overloaded equality.
        EngineHost.Run(600, done: () => Application.loadedLevelName == "MainMenu" && !Loading.isLoading);

        Assert.Empty(EngineHost.Exceptions);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(gameplay == null);
        UserData user = AppManager.Instance.UserData;
        // The user plays the visiting team, so a higher visiting score is a win, and exactly one
        // game must be counted in the record.
        bool won = game.Scoreboard.VisitingTeamScore > game.Scoreboard.HomeTeamScore;
        Assert.Equal(won ? 1 : 0, user.UserStatData.OverallWins);
        Assert.Equal(1, user.UserStatData.OverallWins + user.UserStatData.OverallLosses);
        // The server keeps the game complete, and the week's yards board counts the user's.
        GameData stored = Await<GameData>(done => Persistence.Game.GetGameAndAttributes(new GameData(game.ID), GameData.AllSavableGameAttributes, (saved, status) => done(saved)));
        Assert.True(stored.Complete && stored.Scoreboard.IsFinal());
        LeaderboardDataResponse board = Await<LeaderboardDataResponse>(done => Persistence.Leaderboard.GetLeaderboardData("YARDS", ELeaderboardScope.WEEKLY, ELeaderboardRecency.CURRENT, done));
        // The user's entry on the current weekly YARDS board must equal the user team's TotalYards
        // from this game.
        Assert.Equal(game.UserTeam().TeamStats.Get(EStats.TotalYards), board.Me.Points);
    }

    /// <summary>The scoreboard at a snap (PrePlay) or right after the play (PostPlay).</summary>
    class Snap
    {
        /// <summary>
        /// Offense is the user whose turn is next. The two scores follow whichever team
        /// game.OffenseTeam() returns at the moment of capture, so after a change of possession
        /// they swap sides.
        /// </summary>
        public string Offense;
        public int Quarter, Seconds, Down, ToGo, Line, End, Marker, OffenseScore, DefenseScore;
        public bool TwoPointTry;
        public EPlayState Result;

        public Snap(GameData game, GameplayManager gameplay)
        {
            ScoreboardData s = game.Scoreboard;
            Offense = game.NextTurnUserID();
            Quarter = s.iQuarter;
            // Time left in the quarter as total seconds; for example, 2:05 gives 125.
            Seconds = s.iMinutesLeft * 60 + s.iSecondsLeft;
            Down = s.iDown;
            ToGo = s.iToGo;
            // The checks below treat these spots as running from 0 at the offense's own goal to
            // 100 at the goal it attacks.
            Line = s.iStatisticalSpotLineOfScrimmage;
            End = s.iStatisticalSpotEndOfPlay;
            Marker = s.iStatisticalSpotFirstDownMarker;
            OffenseScore = game.OffenseTeam() == game.HomeTeam ? s.HomeTeamScore : s.VisitingTeamScore;
            DefenseScore = game.OffenseTeam() == game.HomeTeam ? s.VisitingTeamScore : s.HomeTeamScore;
            TwoPointTry = s.bThisIsATwoPointConversionAttempt;
            // This is the manager's play state at capture, and only the after-play snap's value is
            // checked.
            Result = gameplay.GetPlayState();
        }
    }

    [Fact]
    public void SimulatingTheRestOfTheGamePlaysEveryPlayByTheRulesToAFinalScore()
    {
        UnityEngine.Random.seed = 5;
        GameplayManager gameplay = StartGame();
        GameData game = AppManager.Instance.ActiveGame;
        List<Snap> snaps = new List<Snap>();
        // Each play adds one snap at PrePlay and one at PostPlay, so the list alternates before
        // and after and the loop below reads it in pairs.
        gameplay.OnGameStateChange += (newState, oldState) =>
        {
            if (newState == EGameState.PrePlay || newState == EGameState.PostPlay)
            {
                snaps.Add(new Snap(game, gameplay));
            }
        };
        AutoplayWholeGame(gameplay);

        Assert.Empty(EngineHost.Exceptions);
        Assert.Equal(EGameState.ShowEndOfGame, gameplay.GetGameState());
        Assert.True(game.Complete && game.Scoreboard.IsFinal());
        // The loop waits on the user once, and everything after that is autoplayed to the end.
        Assert.Equal(1, states.FindAll(s => s == EGameState.StartOfUserTurn).Count);
        // The points on the scoreboard must match each team's scoring stat, so every score was
        // also recorded in the stats.
        Assert.Equal(game.Scoreboard.HomeTeamScore, game.HomeTeam.TeamStats.Get(EStats.ScoringTotalPoints));
        Assert.Equal(game.Scoreboard.VisitingTeamScore, game.VisitingTeam.TeamStats.Get(EStats.ScoringTotalPoints));

        for (int i = 0; i + 1 < snaps.Count; i += 2)
        {
            Snap before = snaps[i], after = snaps[i + 1];
            string play = "play " + i / 2;
            // The clock never gains time over a play, and the message names the play by its pair
            // index.
            Assert.True(after.Seconds <= before.Seconds, play);
            // A try adds 2 only when its result is a touchdown, and the down and distance checks
            // are skipped because they don't apply to a try.
            if (before.TwoPointTry)
            {
                Assert.Equal(before.OffenseScore + (after.Result == EPlayState.Touchdown ? 2 : 0), after.OffenseScore);
                continue;
            }
            switch (after.Result)
            {
                case EPlayState.Touchdown:
                    // A touchdown adds 6 at once; any conversion is a later snap of its own.
                    Assert.Equal(before.OffenseScore + 6, after.OffenseScore);
                    break;
                case EPlayState.DefensiveTouchdown:
                    // A defensive touchdown is expected to add 7 to the defense within the same
                    // play.
                    Assert.Equal(before.DefenseScore + 7, after.DefenseScore);
                    break;
                case EPlayState.PassIncomplete:
                    // The clock stops: only the play's seconds run; the ball stays where it was.
                    Assert.InRange(before.Seconds - after.Seconds, 0, 10);
                    Assert.Equal(before.Line, after.End);
                    goto default;
                default:
                    // A tackle or sack at or behind the offense's own goal (End <= 0) is a safety
                    // worth 2 to the defense. Safeties and turnovers stop the checks here because
                    // downs no longer carry over.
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
                    // Reaching the marker gives a first down, with the new marker ten beyond the
                    // spot but capped at the goal, so a spot of 95 gives 100. An incompletion ends
                    // at the old line, which is short of the marker, so it always takes the else
                    // branch: the next down with the same marker.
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
                    // For example, a marker at 40 and a spot at 33 give 7 to go.
                    Assert.Equal(after.Marker - after.End, after.ToGo);
                    break;
            }
            // A takeaway or a stop on fourth down gives the other team first and ten where the
            // ball was, from its side (unless a kick, which is no snap here, came first).
            bool overOnTheSpot = after.Result == EPlayState.InterceptionReturn || after.Result == EPlayState.FumbleRecoveredByDefense || (after.Down > 4 && !before.TwoPointTry);
            if (overOnTheSpot && i + 2 < snaps.Count && snaps[i + 2].Quarter == after.Quarter && snaps[i + 2].Seconds == after.Seconds)
            {
                Snap next = snaps[i + 2];
                Assert.NotEqual(before.Offense, next.Offense);
                // The spot flips for the new offense: a turnover at 62 puts the next line at 38,
                // with one yard allowed either way.
                Assert.InRange(next.Line, 100 - after.End - 1, 100 - after.End + 1);
                Assert.Equal(1, next.Down);
            }
        }
        // The team that received the opening kickoff kicks off the second half.
        Snap third = snaps.Find(s => s.Quarter == 3);
        Assert.Equal(game.HomeTeam.UserID, third.Offense);
    }
}
