using System;

/// <summary>
/// The scoreboard's moves that also set the ball down on the field; they build with the gameplay
/// scene (Ball).
/// </summary>
public partial class ScoreboardData
{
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
