using UnityEngine;

/// <summary> Start of play context. </summary>
public class SimPlayInfo
{
	public SimPlayInfo()
	{
	}

	/// <summary>  Expected primary receiver is open </summary>
	public bool bPrimaryReceiverExpectedToBeOpen = true;
	/// <summary>  DBs or LBs Should Intercept A Target Pass If They Can on this play </summary>
	public bool bDBsOrLBsShouldInterceptATargetPassIfTheyCan;
	/// <summary>  DBs or LBs Should Intercept A QB Decision Pass If They Can on this play </summary>
	public bool bDBsOrLBsShouldInterceptAQBDecisionPassIfTheyCan;
	/// <summary>  Man-to-Man Player Can Break To Pass Spot Immediately On This Play </summary>
	public bool bManToManPlayerCanBreakToPassSpotImmediatelyOnThisPlay;
	/// <summary>  Close Defender Can Break To Pass Spot Immediately On This Play </summary>
	public bool bCloseDefenderCanBreakToPassSpotImmediatelyOnThisPlay;
	/// <summary>  Should Discipline Cost OLine On This Play </summary>
	public bool bShouldDisciplineCostOLineOnThisPlay;
	/// <summary>  Should Discipline Cost DLine On This Play </summary>
	public bool bShouldDisciplineCostDLineOnThisPlay;
	/// <summary>  Defense Should Be Great Against Run No Matter What</summary>
	public bool bDefenseShouldBeGreatAgainstRunNoMatterWhat;
	/// <summary>  Defense Should Be Great Against Pass No Matter What  </summary>
	public bool bDefenseShouldReactGreatAgainstPassNoMatterWhat;
	/// <summary>  Defense Can Tackle Runner Before Going Into Tackle Ball Carrier Assignment</summary>
	public bool bDefenseCanTackleRunnerBeforeGoingIntoTackleBallCarrierAssignment;
	/// <summary>  Defense Can Tackle Runner In Backfield </summary>
	public bool bDefenseCanTackleRunnerInBackfield;
	/// <summary>  Defender Was In Primary Pass Zone That Should Have Been Open  </summary>
	public bool bDefenderWasInPrimaryPassZoneThatShouldHaveBeenOpen;
	/// <summary>  QB Should Do Good Read  </summary>
	public bool bQBShouldDoGoodRead;
	/// <summary>  QB Should Consider Scramble  </summary>
	public bool bQBShouldConsiderScramble;
	/// <summary>  Expected Pass Gain </summary>
	public float fPassGainExpected;
	/// <summary>  QB Scramble Gets Starting Burst  </summary>
	public bool bQBScrambleGetsStartingBurst;
	/// <summary>  QB Scramble Should Go Wide  </summary>
	public bool bQBScrambleShouldGoWide;

	/// <summary>  Expected Gain On Run Play </summary>
	public EGainType gainTypeExpected = EGainType.Average;
	
	/// <summary> Average Running Gain (yds/play)</summary>
	public float fExpectedGainForRunningPlayPerSim = 4.1f;

	/// <summary>  id Used </summary>
	public string strIDTacklerToUseIfDL;
	/// <summary>  id Used </summary>	
	public string strIDTacklerToUseIfLB;		
	/// <summary>  id Used </summary>
	public string strIDTacklerToUseIfDB;
	/// <summary>  id Used </summary>
	public string strIDInterceptorToUseIfDL;		
	/// <summary>  id Used </summary>
	public string strIDInterceptorToUseIfLB;	
	/// <summary>  id Used </summary>
	public string strIDInterceptorToUseIfDB;
	/// <summary>  id Used </summary>
	public string strIDSackerToUseIfDL;			
	/// <summary>  id Used </summary>
	public string strIDSackerToUseIfLB;			
	/// <summary>  id Used </summary>
	public string strIDSackerToUseIfDB;
};

/// <summary>
/// Flags for what happens when a period ends, embedded in the punt, field goal and kickoff results
/// below.
/// </summary>
public class EndOfPeriodInfo
{
	public bool bShowGameOverMessage;
	public bool bShowOvertimeMessage;
	public bool bEndOfPeriod;
}

/// <summary>
/// Outcome of a punt and its return, with the spot where the ball ends up.
/// </summary>
public class PuntAndReturnInfo
{
	public float fPuntDistance;
	public bool bTouchback;
	public bool bDowned;
	public bool bOutOfBounds;
	public bool bFairCatch;
	
	public bool bReturned;
	public bool bInside20;
	/// <summary>
	/// Return distance shares this Z sign convention with KickoffAndReturnInfo, so both returns can
	/// be applied the same way.
	/// </summary>
	public float fReturnDistance;	// positive means towards increasing Z position (towards endzone)
	
	/// <summary>
	/// X/Z are field positions in world space, while iEndOfPlayYardLine is the same spot expressed
	/// as a yard line.
	/// </summary>
	public float fXEndOfPlay;
	public float fZEndOfPlay;
	public int iEndOfPlayYardLine;
	
	/// <summary>
	/// The two note strings are only meant to be shown when bShowRatingNotes is set.
	/// </summary>
	public bool bShowRatingNotes;
	public string strRatingNote1;
	public string strRatingNote2;
	public EndOfPeriodInfo endOfPeriodInfo;

}

/// <summary>
/// Outcome of a field goal attempt; bWideLeft, bWideRight and bShort give the reason for a miss.
/// </summary>
public class FieldGoalInfo
{
	/// <summary>
	/// Stored as whole yards, so fractional distances are dropped before the make-or-miss check.
	/// </summary>
	public int iFieldGoalDistance;	// use this when calculating if kick is good or not
	public bool bGood;				// field goal was good
	public bool bWideLeft;
	public bool bWideRight;
	public bool bShort;
	
	public bool bShowRatingNotes;
	public string strRatingNote1;
	public string strRatingNote2;
	public EndOfPeriodInfo endOfPeriodInfo;
}

/// <summary>
/// Outcome of an onside kick attempt.
/// </summary>
public class OnsideKickInfo
{
	public bool bSucceeded;		// if bSucceeded == true don't do the rest
	/// <summary>
	/// Recovery spot in field coordinates, meaningful only when the kick did not succeed, per the
	/// note on bSucceeded.
	/// </summary>
	public float fXWhenBallRecovered;
	public float fZWhenBallRecovered;
	public int   iEndOfPlayYardLine;
}

/// <summary>
/// Outcome of a kickoff and its return.
/// </summary>
public class KickoffAndReturnInfo
{
	public string strKickerID;
	/// <summary>
	/// Where the ball comes down: the receiving team's yard line, below 0 in its end zone.
	/// </summary>
	public float fKickoffCaughtLocation;
	public float fReturnDistance;	// positive means towards increasing Z position (towards endzone)
	public bool  bTouchback;

	public float fXEndOfPlay;
	public float fZEndOfPlay;
	public int iEndOfPlayYardLine;
	
	public EndOfPeriodInfo endOfPeriodInfo;
}

/// <summary>
/// Result of a down played automatically rather than simulated live.
/// </summary>
public class AutoPlayResults
{
	public EPlayState  playStateEndOfPlay;
	public float       fGain;
	public float	   fEndOfPlayBallZLocation;
	public FootballPlayer   fbPlayerWhoCarriedBall;
	public EOnFieldDefensivePosition defPosTackler;
	public EOnFieldOffensivePosition  offPosDroppedPass;
	/// <summary>
	/// Set when the play ends in a safety, which scores differently from an ordinary tackle.
	/// </summary>
	public bool        bSafety;
}
