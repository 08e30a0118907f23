/*
 * Builds a drive recap row from plain game objects and checks the texts and bars that
 * LastDriveItem.Set writes for a scoring pass and for a sack. It then steps UserData's two
 * difficulty checks through division ranks, whose turn it is and the match type. The second test
 * boots to the main menu so that AppManager.Instance holds the user whose checks are read.
 */
using UnityEngine;
using Xunit;

/// <summary>The drive recap rows and the difficulty rules that the gameplay reads.</summary>
public class GameplayLogTests : ProgramTest
{
    [Fact]
    public void ADriveRecapRowShowsThePlaysResultsAndItsGainBar()
    {
        // Each child is made with the harness's Child helper and wired into the item's public
        // fields before Set is called, because the assertions read these labels and objects after
        // Set.
        GameObject row = new GameObject("LastDrive");
        LastDriveItem item = row.AddComponent<LastDriveItem>();
        item.DownLabel = Child(row, "Down").AddComponent<UILabel>();
        item.BallLabel = Child(row, "Ball").AddComponent<UILabel>();
        item.PlayLabel = Child(row, "Play").AddComponent<UILabel>();
        item.YardLabel = Child(row, "Yards").AddComponent<UILabel>();
        item.Gain = Child(row, "Gain");
        item.Loss = Child(row, "Loss");
        item.NoChange = Child(row, "NoChange");
        item.PlayerGain = Child(row, "PlayerGain");
        item.OpponentGain = Child(row, "OpponentGain");

        // Third and four at the 96 expects the down text to read GOAL rather than 4, since 96 + 4
        // reaches 100, and the ball text expects OPP 4, which is 100 - 96.
        DriveRecapLogEntry.PlayLogEntry play = new DriveRecapLogEntry.PlayLogEntry { iDown = 3, iToGo = 4, iStatisticalSpotLineOfScrimmage = 96 };
        play.Events.Add(new DriveRecapLogEntry.EventLogEntry { ePlayResult = EPlayResultEvent.PassForTouchdown, iYards = 4, iFieldStartLocation = 96, iFieldEndLocation = 100 });
        // The Halftime event has no yards or spots, so it only adds its own line after a newline
        // in the play text; the yard text and bars come from the touchdown event.
        play.Events.Add(new DriveRecapLogEntry.EventLogEntry { ePlayResult = EPlayResultEvent.Halftime });
        item.Set(play, true);

        Assert.Equal("3RD & GOAL", item.DownLabel.text);
        Assert.Equal("BALL ON OPP 4", item.BallLabel.text);
        Assert.Equal("4 Yard Touchdown Pass!\nHalftime", item.PlayLabel.text);
        Assert.Equal("+4", item.YardLabel.text);
        Assert.True(item.Gain.activeSelf && !item.Loss.activeSelf && item.PlayerGain.activeSelf && !item.OpponentGain.activeSelf);
        // The expected bar position and width are fixed numbers for a 4-yard gain from the 96, so
        // any change to how the item places or scales the bar changes both.
        Assert.Equal(new Vector3(276f, 0f, 0f), item.PlayerGain.transform.localPosition);
        Assert.Equal(24f, item.PlayerGain.transform.localScale.x);

        // A sack: the ball goes back, and the event with a start spot is the one drawn.
        play = new DriveRecapLogEntry.PlayLogEntry { iDown = 1, iToGo = 10, iStatisticalSpotLineOfScrimmage = 30 };
        // A loss of 6 from the 30: the play text shows a positive 6, while the yard text keeps the
        // minus sign, and the 30 on the offense's side reads OWN.
        play.Events.Add(new DriveRecapLogEntry.EventLogEntry { ePlayResult = EPlayResultEvent.Sack, iYards = -6, iFieldStartLocation = 30, iFieldEndLocation = 24 });
        item.Set(play, true);
        Assert.Equal("Sacked for 6 Yards", item.PlayLabel.text);
        Assert.Equal("-6", item.YardLabel.text);
        Assert.Equal("BALL ON OWN 30", item.BallLabel.text);
        Assert.True(item.Loss.activeSelf && !item.Gain.activeSelf);
    }

    [Fact]
    public void IntroDifficultyCoversTheTutorialAndTheFirstDivisionAndBeginnersAreEasedOnlyOnTheirOwnOffense()
    {
        // The user owns the home team and has the turn, and the user is set on AppManager after
        // booting so that the checks below read this user.
        UserData user = new UserData { ID = "U" };
        GameData game = new GameData("g") { Matchup = MatchType.Friend, UserIDCurrentTurn = "U" };
        game.HomeTeam = new TeamData { UserID = "U" };
        game.VisitingTeam = new TeamData { UserID = "CPU" };
        BootToMainMenu();
        AppManager.Instance.UserData = user;
        int rank;

        // At rank 0 the intro mode applies but the beginner easing does not, so in these cases the
        // two checks never hold together.
        user.UserProgressionData.DivisionRank = 0;
        Assert.True(user.ShouldUseIntroDifficultyMode(game));
        Assert.False(user.ShouldBeginningUserGetEasierThanStandardDifficulty(game, out rank));

        // Rank 3 is past intro mode but still eased, and the out parameter hands back the rank
        // that was used.
        user.UserProgressionData.DivisionRank = 3;
        Assert.False(user.ShouldUseIntroDifficultyMode(game));
        Assert.True(user.ShouldBeginningUserGetEasierThanStandardDifficulty(game, out rank));
        Assert.Equal(3, rank);

        // Easing is off while the computer's user has the turn, and a Tutorial match switches
        // intro mode on even at rank 3.
        game.UserIDCurrentTurn = "CPU";
        Assert.False(user.ShouldBeginningUserGetEasierThanStandardDifficulty(game, out rank));
        game.Matchup = MatchType.Tutorial;
        Assert.True(user.ShouldUseIntroDifficultyMode(game));

        game.Matchup = MatchType.Friend;
        game.UserIDCurrentTurn = "U";
        // With the user's turn restored, rank 5 is no longer eased, so here easing covers rank 3
        // but not rank 0 or rank 5.
        user.UserProgressionData.DivisionRank = 5;
        Assert.False(user.ShouldBeginningUserGetEasierThanStandardDifficulty(game, out rank));
    }
}
