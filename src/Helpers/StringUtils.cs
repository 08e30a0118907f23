using System;
using Zenmetor.Localization;

namespace Helpers
{
    /// <summary>
    /// The texts the game shows for times left and for the scoreboard (quarter, clock, down and
    /// distance, ball spot), localized through Strings.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// A time left in its two largest units: "2d 5h", "3h 20m", "4m 15s"; anything not
        /// positive is "0m 0s".
        /// </summary>
        public static string GetTimeRemainingLabel(this TimeSpan remaining)
        {
            if (remaining < TimeSpan.Zero)
            {
                remaining = TimeSpan.Zero;
            }
            if (remaining.Days > 0)
            {
                return string.Format(Strings.GetString("{0}d {1}h"), remaining.Days, remaining.Hours);
            }
            if (remaining.Hours > 0)
            {
                return string.Format(Strings.GetString("{0}h {1}m"), remaining.Hours, remaining.Minutes);
            }
            return string.Format(Strings.GetString("{0}m {1}s"), remaining.Minutes, remaining.Seconds);
        }

        /// <summary>
        /// The game clock, "12:05"; a finished game shows "0:00".
        /// </summary>
        public static string GetTimeRemainingInQuarterTextString(int minutes, int seconds, bool gameComplete)
        {
            if (gameComplete || minutes < 0 || seconds < 0)
            {
                minutes = 0;
                seconds = 0;
            }
            return string.Format("{0}:{1:00}", minutes, seconds);
        }

        public static string GetTimeRemainingInQuarterTextString(ScoreboardData scoreboard, bool gameComplete)
        {
            return GetTimeRemainingInQuarterTextString(scoreboard.iMinutesLeft, scoreboard.iSecondsLeft, gameComplete);
        }

        /// <summary>
        /// "1ST" to "4TH", "OT" past the fourth quarter, "FINAL" once the game is over.
        /// </summary>
        public static string GetQuarterTextString(ScoreboardData scoreboard, bool gameComplete)
        {
            if (gameComplete || scoreboard.IsFinal())
            {
                return Strings.GetString("FINAL");
            }
            if (scoreboard.iQuarter > 4)
            {
                return Strings.GetString("OT");
            }
            return Ordinal(scoreboard.iQuarter);
        }

        /// <summary>
        /// "2ND & 7", "1ST & GOAL" when the first down marker is at or past the goal line, "2 PT
        /// CONV" on a two point try; empty before the first down.
        /// </summary>
        public static string GetDownAndDistanceString(ScoreboardData scoreboard)
        {
            if (scoreboard.bThisIsATwoPointConversionAttempt)
            {
                return Strings.GetString("2 PT CONV");
            }
            if (scoreboard.iDown < 1)
            {
                return string.Empty;
            }
            if (scoreboard.iStatisticalSpotFirstDownMarker >= 100)
            {
                return string.Format(Strings.GetString("{0} & GOAL"), Ordinal(scoreboard.iDown));
            }
            return string.Format(Strings.GetString("{0} & {1}"), Ordinal(scoreboard.iDown), scoreboard.iToGo);
        }

        /// <summary>
        /// "BALL ON OWN 25", "BALL ON OPP 30" or "BALL ON 50".
        /// </summary>
        public static string GetBallOnTextString(ScoreboardData scoreboard)
        {
            bool isOwn;
            int ballOn = scoreboard.GetBallOn(out isOwn);
            if (ballOn == 50)
            {
                return Strings.GetString("BALL ON 50");
            }
            return string.Format(Strings.GetString(isOwn ? "BALL ON OWN {0}" : "BALL ON OPP {0}"), ballOn);
        }

        static string Ordinal(int number)
        {
            switch (number)
            {
                case 1: return Strings.GetString("1ST");
                case 2: return Strings.GetString("2ND");
                case 3: return Strings.GetString("3RD");
                default: return string.Format(Strings.GetString("{0}TH"), number);
            }
        }
    }
}
