/*
 * Holds one play's flags, field positions and ball locations as public mutable fields with no
 * logic of its own. A fresh instance starts every field at None, false, zero or null, except
 * bOnlyAllowIntendedReceiverToTouchAPass, which starts true.
 */
using UnityEngine;

public class ActivePlayMiscData
{
	public EOnFieldOffensivePosition offPosDroppedPass = EOnFieldOffensivePosition.None;
	public bool bDroppedPassOccured = false;
	public bool bDefenderMissedBallOnPassDueToSim = false;
	public bool bReceiverMadeAGreatCatch = false;
	public bool bRunnerBrokeATackleInBackfieldDueToSim = false;

	public bool bUserPressedRunCutButtonTooSoon = false;
	public bool bRunCutHappened = false;
	/// <summary>
	/// Defaults to true, unlike every other flag here, so a new instance restricts pass touches
	/// until a caller clears it.
	/// </summary>
	public bool bOnlyAllowIntendedReceiverToTouchAPass = true;
	public bool bUserPassedToTargetReceiverTooLate = false;
	public bool bUserPassedToTargetReceiverAfterHeWasStopped = false;

	public bool bBallWasDeflectedOrTipped = false;
	public bool bMediumCheerPlayedAlreadyThisPlay = false;

	public float fTimeLengthOfPlay = 0;

	public EOnFieldOffensivePosition offPosFumbled = EOnFieldOffensivePosition.None;
	public EOnFieldDefensivePosition defPosTackler = EOnFieldDefensivePosition.None;
	public EOnFieldDefensivePosition defPosForcedFumble = EOnFieldDefensivePosition.None;
	public EOnFieldOffensivePosition offPosPassClick = EOnFieldOffensivePosition.None;
	public bool bUserClickToPassDetected = false;
	public bool bOverridePassWithQBScramble = false;
	public bool bRunCutAllowed = false;
	public bool bUserClickToCutDetected = false;


	public bool bSafetyOccured = false;

	public int iOneBasedCatchingRatingDroppedPass = 0;

	public bool bFumbleOccuredOnPassPlay = false;
	public float fZLocBallWhenFumbleOccured = 0.0f;

	public float fXLocBallWhenTacklingBegan = 0.0f;
	public float fZLocBallWhenTacklingBegan = 0.0f;

	public EPlayResultEvent notablePlayEvent = EPlayResultEvent.None;

	/// <summary>
	/// Has no initializer, so it starts at 0 like the explicitly zeroed float fields.
	/// </summary>
	public float fZLocForwardProgressSpotAfterGain;

	/// <summary>
	/// Reference field with no initializer, so it is null on a fresh instance.
	/// </summary>
	public FootballPlayer fbPlayerForPostPlayAnimation;
	public bool bShouldDoPostPlayCameraCutIfLingerOrTD;

	public bool bForcePostPlayLinger = false;

	/// <summary>
	/// Empty, so all starting values come from the field initializers and C# defaults.
	/// </summary>
	public ActivePlayMiscData() {}
}
