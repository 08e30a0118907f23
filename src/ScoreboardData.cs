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
}
