using System;
using System.Xml.Serialization;

/// <summary>
/// The state of a game's scoreboard: score, clock, down and distance, and where the ball is. Field
/// positions (f...) are in field units along the field, 0 at the offense's own goal line and 100
/// at the other; statistical spots (i...) are the same in whole yards.
/// </summary>
[Serializable]
[XmlType("ScoreboardData")]
public class ScoreboardData : Serializable<ScoreboardData>
{
    [XmlAttribute] public int HomeTeamScore;
    [XmlAttribute] public int VisitingTeamScore;

    [XmlAttribute] public int iQuarter;
    [XmlAttribute] public int iMinutesLeft;
    [XmlAttribute] public int iSecondsLeft;
    [XmlAttribute] public int iDrivesSoFarThisHalf;

    [XmlAttribute] public int iDown;
    [XmlAttribute] public int iToGo;

    [XmlAttribute] public float fXLineOfScrimmage;
    [XmlAttribute] public float fZLineOfScrimmage;
    [XmlAttribute] public float fXEndOfPlay;
    [XmlAttribute] public float fZEndOfPlay;
    [XmlAttribute] public float fFirstDownLocationNeeded;

    [XmlAttribute] public int iStatisticalSpotLineOfScrimmage;
    [XmlAttribute] public int iStatisticalSpotEndOfPlay;
    [XmlAttribute] public int iStatisticalSpotFirstDownMarker;

    [XmlAttribute] public bool bThisIsATwoPointConversionAttempt;
    [XmlAttribute] public bool bHomeTeamTurnCompleteInCollegeOT;
    [XmlAttribute] public bool bVisitingTeamTurnCompleteInCollegeOT;

    /// <summary>
    /// Game clock: a regulation quarter and an overtime period, in minutes.
    /// </summary>
    public const int iMinutesPerQuarter = 15;
    public const int iMinutesPerOvertimePeriod = 10;

    /// <summary>
    /// Starts quarter iNewQuarter with a full clock (past the fourth, an overtime period). A new
    /// half also starts the count of its drives again; a new game also clears the score, the
    /// conversion try and both teams' college overtime turns.
    /// </summary>
    public void ResetForBeginningOfQuarter(int iNewQuarter, bool bNewHalf, bool bNewGame)
    {
        iQuarter = iNewQuarter;
        iMinutesLeft = iNewQuarter > 4 ? iMinutesPerOvertimePeriod : iMinutesPerQuarter;
        iSecondsLeft = 0;
        if (bNewHalf)
        {
            iDrivesSoFarThisHalf = 0;
        }
        if (bNewGame)
        {
            HomeTeamScore = 0;
            VisitingTeamScore = 0;
            bThisIsATwoPointConversionAttempt = false;
            bHomeTeamTurnCompleteInCollegeOT = false;
            bVisitingTeamTurnCompleteInCollegeOT = false;
        }
    }

    /// <summary>
    /// True once the fourth quarter or an overtime period has run out with the score not tied.
    /// </summary>
    public bool IsFinal()
    {
        return iQuarter >= 4 && iMinutesLeft <= 0 && iSecondsLeft <= 0 && HomeTeamScore != VisitingTeamScore;
    }

    /// <summary>
    /// The yard line the ball is on as the scoreboard shows it (1 to 50), and whether it is in the
    /// offense's own half (the 50 counts as own).
    /// </summary>
    public int GetBallOn(out bool isOwn)
    {
        isOwn = iStatisticalSpotLineOfScrimmage <= 50;
        return isOwn ? iStatisticalSpotLineOfScrimmage : 100 - iStatisticalSpotLineOfScrimmage;
    }

    /// <summary>
    /// First and ten from the line of scrimmage (and goal when the marker would be past the goal
    /// line, 100), with the ball set down on the line.
    /// </summary>
    public void ResetForBeginningOfNewSetOfDowns(Ball ball)
    {
        iDown = 1;
        iStatisticalSpotFirstDownMarker = Math.Min(iStatisticalSpotLineOfScrimmage + 10, 100);
        iToGo = iStatisticalSpotFirstDownMarker - iStatisticalSpotLineOfScrimmage;
        fFirstDownLocationNeeded = Math.Min(fZLineOfScrimmage + 10.0f, 100.0f);
        ball.InitPosition(new UnityEngine.Vector3(fXLineOfScrimmage, 0.0f, fZLineOfScrimmage));
    }

    /// <summary>
    /// The next snap is from where the last play ended: that spot becomes the line of scrimmage,
    /// the distance to go is counted from it, and the ball is set down on it.
    /// </summary>
    public void ResetForBeginningOfNextPlay(Ball ball)
    {
        fXLineOfScrimmage = fXEndOfPlay;
        fZLineOfScrimmage = fZEndOfPlay;
        iStatisticalSpotLineOfScrimmage = iStatisticalSpotEndOfPlay;
        iToGo = iStatisticalSpotFirstDownMarker - iStatisticalSpotLineOfScrimmage;
        ball.InitPosition(new UnityEngine.Vector3(fXLineOfScrimmage, 0.0f, fZLineOfScrimmage));
    }
}
