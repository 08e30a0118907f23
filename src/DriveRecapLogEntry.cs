using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The log of one turn's drive that the opponent is shown: the two teams, the score before and
/// after, and the plays run with what happened on each. The play loop (GameplayManager) writes
/// them.
/// </summary>
[Serializable]
[XmlType("DriveRecapLogEntry")]
public class DriveRecapLogEntry : Serializable<DriveRecapLogEntry>
{
    [XmlAttribute] public string OffenseTeamName { get; set; }
    [XmlAttribute] public string DefenseTeamName { get; set; }
    [XmlAttribute] public int OffenseIncomingScore { get; set; }
    [XmlAttribute] public int DefenseIncomingScore { get; set; }
    [XmlAttribute] public int OffenseOutgoingScore { get; set; }
    [XmlAttribute] public int DefenseOutgoingScore { get; set; }

    [XmlElement("Play")]
    public List<PlayLogEntry> Plays = new List<PlayLogEntry>();

    /// <summary>
    /// The drive is drawn from the viewing user's side: his own team's drives run left to right,
    /// the opponent's right to left.
    /// </summary>
    public bool ShouldVisualsForDriveGoLeftToRight(GameData activeGame)
    {
        return OffenseTeamName == activeGame.UserTeam().Name;
    }

    /// <summary>
    /// The drive's key play for the turn overview: its first score or takeaway, else its longest
    /// gain of 15 yards or more ("Key Play: Pass for 32 Yards"); with none, how many plays and
    /// yards the offense had ("Rookies: 5 Plays, 23 Yards") and applied is false.
    /// </summary>
    public string GetExtraTextOfKeyPlayForOverview(string offenseTeamName, out bool applied)
    {
        EventLogEntry keyEvent = null;
        int iYards = 0;
        foreach (PlayLogEntry play in Plays)
        {
            foreach (EventLogEntry e in play.Events)
            {
                if (e.iFieldStartLocation >= 0 && !e.bForDefensiveTeam)
                {
                    iYards += e.iYards;
                }
                if (keyEvent == null && IsKeyEvent(e.ePlayResult))
                {
                    keyEvent = e;
                }
            }
        }
        if (keyEvent == null)
        {
            foreach (PlayLogEntry play in Plays)
            {
                foreach (EventLogEntry e in play.Events)
                {
                    if (!e.bForDefensiveTeam && e.iFieldStartLocation >= 0 && e.iYards >= 15 && (keyEvent == null || e.iYards > keyEvent.iYards))
                    {
                        keyEvent = e;
                    }
                }
            }
        }
        applied = keyEvent != null;
        if (applied)
        {
            return string.Format(Strings.GetString("Key Play: {0}"), keyEvent.GetPlayResultStringForOutput());
        }
        return string.Format(Strings.GetString("{0}: {1} Plays, {2} Yards"), offenseTeamName, Plays.Count, iYards);
    }

    static bool IsKeyEvent(EPlayResultEvent result)
    {
        switch (result)
        {
            case EPlayResultEvent.RunForTouchdown:
            case EPlayResultEvent.PassForTouchdown:
            case EPlayResultEvent.DefensiveTouchdown:
            case EPlayResultEvent.Safety:
            case EPlayResultEvent.InterceptionForTouchback:
            case EPlayResultEvent.InterceptionReturned:
            case EPlayResultEvent.FumbleRecoveredByDefense:
            case EPlayResultEvent.FieldGoalGood:
                return true;
        }
        return false;
    }

    /// <summary>
    /// "Rookies Offense vs. Veterans Defense".
    /// </summary>
    public string GetOffenseDefenseStringForOverview()
    {
        return string.Format(Strings.GetString("{0} Offense vs. {1} Defense"), OffenseTeamName, DefenseTeamName);
    }

    /// <summary>
    /// One play of the drive: the down, the distance to go and the yard line (from the offense's
    /// goal) it was run from, and what happened on it, in order.
    /// </summary>
    [Serializable]
    public class PlayLogEntry
    {
        [XmlAttribute] public int iDown;
        [XmlAttribute] public int iToGo;
        [XmlAttribute] public int iStatisticalSpotLineOfScrimmage;

        [XmlElement("Event")]
        public List<EventLogEntry> Events = new List<EventLogEntry>();

        /// <summary>
        /// "BALL ON OWN 25" and the like, for the line the play was run from.
        /// </summary>
        public string GetBallOnTextForOutput()
        {
            ScoreboardData scoreboard = new ScoreboardData();
            scoreboard.iStatisticalSpotLineOfScrimmage = iStatisticalSpotLineOfScrimmage;
            return Helpers.StringUtils.GetBallOnTextString(scoreboard);
        }

        /// <summary>
        /// "2ND & 7", or "& GOAL" when the distance reaches the goal line.
        /// </summary>
        public string GetDownAndDistanceTextForOutput()
        {
            ScoreboardData scoreboard = new ScoreboardData();
            scoreboard.iDown = iDown;
            scoreboard.iToGo = iToGo;
            scoreboard.iStatisticalSpotFirstDownMarker = iStatisticalSpotLineOfScrimmage + iToGo;
            return Helpers.StringUtils.GetDownAndDistanceString(scoreboard);
        }
    }

    /// <summary>
    /// One thing that happened on a play: the result, the yards it covered, and where the ball went
    /// from and to in yards from the offense's goal (-1 for a result with no ball movement, such
    /// as the end of a half). For the defense's results (a return, a takeaway) the team credited is
    /// the defense.
    /// </summary>
    [Serializable]
    public class EventLogEntry
    {
        [XmlAttribute] public EPlayResultEvent ePlayResult = EPlayResultEvent.None;
        [XmlAttribute] public int iYards;
        [XmlAttribute] public int iFieldStartLocation = -1;
        [XmlAttribute] public int iFieldEndLocation = -1;
        [XmlAttribute] public bool bForDefensiveTeam;

        public int GetFieldStartLocationForPlayOutput()
        {
            return iFieldStartLocation;
        }

        public int GetFieldEndLocationForPlayOutput()
        {
            return iFieldEndLocation;
        }

        public bool ShouldEventInfoBeForDefensiveTeam()
        {
            return bForDefensiveTeam;
        }

        public bool ShowForwardArrowForThisEvent()
        {
            return iFieldStartLocation >= 0 && iFieldEndLocation > iFieldStartLocation;
        }

        public bool ShowBackwardArrowForThisEvent()
        {
            return iFieldStartLocation >= 0 && iFieldEndLocation >= 0 && iFieldEndLocation < iFieldStartLocation;
        }

        /// <summary>
        /// "+5", "-3" or "0" for a result that moved the ball; empty otherwise.
        /// </summary>
        public string GetGainOrLossStringForOutput()
        {
            if (iFieldStartLocation < 0)
            {
                return string.Empty;
            }
            return iYards > 0 ? "+" + iYards : iYards.ToString();
        }

        /// <summary>
        /// The result in words, with its yards where it has them.
        /// </summary>
        public string GetPlayResultStringForOutput()
        {
            string format;
            switch (ePlayResult)
            {
                case EPlayResultEvent.Safety: format = "Safety!"; break;
                case EPlayResultEvent.RunForTwoPointsSuccessful: format = "Two Point Run Good!"; break;
                case EPlayResultEvent.RunForTwoPointsStopped: format = "Two Point Run Stopped"; break;
                case EPlayResultEvent.PassForTwoPointsSuccessful: format = "Two Point Pass Good!"; break;
                case EPlayResultEvent.PassForTwoPointsStopped: format = "Two Point Pass Stopped"; break;
                case EPlayResultEvent.IncompletePass: format = "Incomplete Pass"; break;
                case EPlayResultEvent.DroppedPass: format = "Dropped Pass"; break;
                case EPlayResultEvent.RunForTouchdown: format = "{0} Yard Touchdown Run!"; break;
                case EPlayResultEvent.RunForFirstDown: format = "Run for {0} Yards, First Down"; break;
                case EPlayResultEvent.RunForYards: format = "Run for {0} Yards"; break;
                case EPlayResultEvent.PassForTouchdown: format = "{0} Yard Touchdown Pass!"; break;
                case EPlayResultEvent.PassForFirstDown: format = "Pass for {0} Yards, First Down"; break;
                case EPlayResultEvent.PassForYards: format = "Pass for {0} Yards"; break;
                case EPlayResultEvent.InterceptionForTouchback: format = "Intercepted, Touchback"; break;
                case EPlayResultEvent.InterceptionReturned: format = "Intercepted, Returned {0} Yards"; break;
                case EPlayResultEvent.DefensiveTouchdown: format = "Defensive Touchdown!"; break;
                case EPlayResultEvent.FumbleRecoveredByDefense: format = "Fumble Lost"; break;
                case EPlayResultEvent.FumbleRecoveredByOffense: format = "Fumble Recovered"; break;
                case EPlayResultEvent.Sack: format = "Sacked for {0} Yards"; break;
                case EPlayResultEvent.KickoffStartOfDriveTouchback:
                case EPlayResultEvent.KickoffEndOfDriveTouchback: format = "Kickoff, Touchback"; break;
                case EPlayResultEvent.KickoffStartOfDriveReturnStartLocation:
                case EPlayResultEvent.KickoffEndOfDriveReturnStartLocation: format = "Kickoff of {0} Yards"; break;
                case EPlayResultEvent.KickoffStartOfDriveReturnEnd:
                case EPlayResultEvent.KickoffEndOfDriveReturnEnd: format = "Returned {0} Yards"; break;
                case EPlayResultEvent.PuntDistance: format = "Punt of {0} Yards"; break;
                case EPlayResultEvent.PuntDowned: format = "Punt Downed"; break;
                case EPlayResultEvent.PuntOutOfBounds: format = "Punt Out of Bounds"; break;
                case EPlayResultEvent.PuntFairCatch: format = "Fair Catch"; break;
                case EPlayResultEvent.PuntReturnEnd: format = "Punt Returned {0} Yards"; break;
                case EPlayResultEvent.PuntTouchback: format = "Punt, Touchback"; break;
                case EPlayResultEvent.FieldGoalDistance: format = "{0} Yard Field Goal Try"; break;
                case EPlayResultEvent.FieldGoalGood: format = "Field Goal Good!"; break;
                case EPlayResultEvent.FieldGoalNoGoodWideLeft: format = "No Good, Wide Left"; break;
                case EPlayResultEvent.FieldGoalNoGoodWideRight: format = "No Good, Wide Right"; break;
                case EPlayResultEvent.FieldGoalNoGoodShort: format = "No Good, Short"; break;
                case EPlayResultEvent.OnsideKickSucceeded: format = "Onside Kick Recovered!"; break;
                case EPlayResultEvent.OnsideKickFailed: format = "Onside Kick Failed"; break;
                case EPlayResultEvent.Halftime: format = "Halftime"; break;
                case EPlayResultEvent.EndOfRegulation: format = "End of Regulation"; break;
                case EPlayResultEvent.DriveStopped: format = "Drive Stopped"; break;
                default: return string.Empty;
            }
            return string.Format(Strings.GetString(format), Mathf.Abs(iYards));
        }
    }
}
