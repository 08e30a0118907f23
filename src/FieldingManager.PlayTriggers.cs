/*
 * Moves the play animation forward at key events: pass targets are set from a receiver's last
 * queued route point, the HUD route line is switched on or off, the shotgun snap is launched,
 * every player is started at the hike, and QB scrambles, user pass clicks, catches and runner cuts
 * are handled. Control reaches the players through each FootballPlayer's assignment queue, where
 * OverrideAssignmentAfterDelay schedules a new assignment after a delay in seconds. State shared
 * with the rest of the class includes offensivePlayers, defensivePlayers, this.Ball, _activeGame,
 * _offensivePlay and _footballSim. LaunchPassPerUserClick reads OffensivePlay.v3PassTarget on a
 * normal pass, so SetPassTargetLocation should run first; the defender tweaks there skip any
 * target whose z is 99 or more.
 */
using UnityEngine;


// This is just a holder for certain trigger events that drive the animations forward
public partial class FieldingManager : MonoBehaviour 
{
    /// <summary>
    /// Acts only on the three pass types, or on a run that names a runner or receiver; any other
    /// play leaves both pass targets as they were. The target is the ground x/z of the receiver's
    /// final queued assignment, at a fixed height of 1.0.
    /// </summary>
    public void SetPassTargetLocation(OffensivePlay offensivePlay)
    {
        if (offensivePlay.offensivePlayType == EOffensivePlayType.QuickPass
        || offensivePlay.offensivePlayType == EOffensivePlayType.MediumPass
        || offensivePlay.offensivePlayType == EOffensivePlayType.DeepPass || (offensivePlay.offensivePlayType == EOffensivePlayType.Run && offensivePlay.offensivePositionRunnerOrReceiver != EOnFieldOffensivePosition.None))        
		{
			Vector3 v3PassTarget = new Vector3();			
			// The position is expected to map to a player here, because the result is dereferenced
			// on the next line with no null check.
			FootballPlayer receiver = GetOffensivePlayerForOnFieldPosition(offensivePlay.offensivePositionRunnerOrReceiver);
            Vector3 midTargetLocation = receiver.GetTargetLocationOfFinalQueuedAssignment();
			v3PassTarget.x = midTargetLocation.x;
			v3PassTarget.z = midTargetLocation.z;
			// Height is fixed rather than taken from the route point, so the ball is always aimed
			// at the same catch height.
			v3PassTarget.y = 1.0f;
			offensivePlay.v3PassTarget = v3PassTarget;
			// The secondary target starts out equal to the primary one. LaunchPassPerUserClick
			// overwrites it only when the user clicks a player other than the intended receiver.
			offensivePlay.v3SecondaryPassTarget = v3PassTarget;
		}
    }

    /// <summary>
    /// This condition is wider than the one in SetPassTargetLocation. A run shows the trajectory if
    /// it names a runner or receiver, or if its run type is anything but SneakOrQBKnee. For
    /// example, a sneak with no named runner hides the trajectory, while a sweep with no named
    /// runner still shows it.
    /// </summary>
    public void SetPassPatternVisualsLocation(OffensivePlay offensivePlay)
    {
        if (offensivePlay.offensivePlayType == EOffensivePlayType.QuickPass
        || offensivePlay.offensivePlayType == EOffensivePlayType.MediumPass
        || offensivePlay.offensivePlayType == EOffensivePlayType.DeepPass
        || (offensivePlay.offensivePlayType == EOffensivePlayType.Run && (offensivePlay.offensivePositionRunnerOrReceiver != EOnFieldOffensivePosition.None
        || offensivePlay.runType != ERunType.SneakOrQBKnee)))
        {
            FootballPlayer receiver = GetOffensivePlayerForOnFieldPosition (offensivePlay.offensivePositionRunnerOrReceiver);
            HUDController.Instance.EnablePlayerTrajectory (true, receiver);
        }
        else
        {
			// Passing false with a null player turns the route line off for plays that have no
			// pass or run path to show.
			HUDController.Instance.EnablePlayerTrajectory (false, null);
        }
    }

    /// <summary>
    /// Flight time is the distance from the ball to the QB divided by fShotgunSnapToTargetVelocity.
    /// For example, a QB 5 units behind the ball with a velocity of 10 gives a 0.5 s snap.
    /// </summary>
    public void LaunchShotgunHike()
    {
        FootballPlayer qb = GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
        Vector3 qbPosition = qb.CurrentPosition();
        Vector3 centerPosition = this.Ball.CurrentPosition();
		// The ball's height is zeroed so the distance is measured from the ball's ground point.
		// The QB position keeps its own y.
		centerPosition = new Vector3(centerPosition.x, 0f, this.Ball.CurrentPosition().z);

        float fDistance = (qbPosition - centerPosition).magnitude;
        // time in seconds
        float fTime = fDistance / fShotgunSnapToTargetVelocity;
        // The ball starts from its real position, including its height, and ends over the QB at
        // the shotgun catch height, arriving after the computed time.
        this.Ball.Launch(this.Ball.CurrentPosition(), new Vector3(qbPosition.x, fYShotgunSnapCatchHeightInYards, qbPosition.z), fTime, 0f);
        // The QB is told the same flight time so that his catch lines up with the ball's arrival.
        qb.ExpectBallIn(fTime);
    }

    /// <summary>
    /// Every offensive player, then every defensive player, receives OnHike with the play type read
    /// from the _offensivePlay field, not from a parameter.
    /// </summary>
    public void StartPlayersOnHike()
    {
        int len1 = offensivePlayers.Count;
        for (int i = 0; i < len1; i++)
        {
            offensivePlayers[i].OnHike(_offensivePlay.offensivePlayType);
        }

        int len2 = defensivePlayers.Count;
        for (int i = 0; i < len2; i++)
        {
            defensivePlayers[i].OnHike(_offensivePlay.offensivePlayType);
        }
    }

    public void EnableBallCollisionWithPlayer(bool bEnable)
    {
        // if someone else is in control of the ball, just continue being in control of the ball for a little longer        
        if (bEnable == true)
        {
            // A zero window lets the ball collide with players again straight away.
            this.Ball.SetCollisionDisallowedTime(0f);
        }
        else
        {
            // Collisions are disallowed for 0.5 s, which lets the current holder keep the ball a
            // little longer.
            this.Ball.SetCollisionDisallowedTime(0.5f);
        }
    }

    /// <summary>
    /// Unity calls this every frame, but it does nothing; this part of the class does its work only
    /// through the event methods.
    /// </summary>
    void Update()
    {

    }

    /// <summary>
    /// Returns 0 for any position, so the field is treated as flat ground at y = 0.
    /// </summary>
    public static float GetFieldY(Vector3 pos)
    {
        float fGroundY = 0f;
        return fGroundY;
    }

    /// <summary>
    /// Sends the QB sideways toward the side with fewer defenders and halfway back to the line. It
    /// then queues his carry, delays the defense's tackle reaction and stops receivers who are
    /// waving. Nothing happens when there is no QB.
    /// </summary>
    public void StartQBScramble(GameData activeGame, FootballSim fbSim)
    {
        SimPlayInfo simPlayInfo = fbSim.GetSimPlayInfo();

        int leftDefenders = 0;
        int rightDefenders = 0;

        // This default reaction window of 0.25–1.25 s is replaced by 0–0.5 s on a wide scramble,
        // and then by 0–1.2 s if the QB gets a starting burst. The burst case is checked later, so
        // it wins.
        float defenseReactionTime = UnityEngine.Random.Range(0.25f, 1.25f);

        FootballPlayer qb = GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
        if (qb != null)
        {
            float qbX = qb.GetWorldLocation().x;
            float qbZ = qb.GetWorldLocation().z;

            // count how many defenders are left/right of the qb to determine which direction to go
            for (int i = 0; i < defensivePlayers.Count; i++)
            {
                FootballPlayer p = defensivePlayers[i];
                // A defender standing exactly at the QB's x is counted on the right.
                if (p.GetWorldLocation().x < qbX)
                {
                    leftDefenders++;
                }
                else
                {
                    rightDefenders++;
                }
            }

            // decide left or right
            float xLoc = activeGame.Scoreboard.fXLineOfScrimmage;
            float fPossibleDistance;
            if (simPlayInfo.bQBScrambleShouldGoWide == true)
            {
                fPossibleDistance = 10f;
                defenseReactionTime = UnityEngine.Random.Range(0f, 0.5f);
            }
            else
            {
                fPossibleDistance = 5f;
            }
            float fDistanceModifier = UnityEngine.Random.Range(0f, 1f);
            fPossibleDistance *= fDistanceModifier;
            fPossibleDistance += 5f;

            // A tie goes left. The QB heads toward the side with no more defenders than the other,
            // with left meaning smaller x.
            if(leftDefenders <= rightDefenders)
            {
                // go left
                xLoc -= fPossibleDistance;
            }
            else
            {
                // go right
                xLoc += fPossibleDistance;
            }

            // halfway between the line of scrimmage and the qb
            float zLoc = (activeGame.Scoreboard.fZLineOfScrimmage + qbZ) * 0.5f;


            // set me up to run to this location
            if (simPlayInfo.bQBScrambleGetsStartingBurst == true)
            {
                // The burst starts the QB at his max speed with 20% more acceleration before he
                // runs to the spot.
                float qbSpeed = qb.GetMaxSpeed();
                float qbAccel = qb.GetAccel() * 1.2f;
                qb.InitSpeed(qbSpeed, qbAccel);

                qb.OverrideAssignmentAfterDelay(EAssignmentType.RunToLocation, 0f, xLoc, zLoc, EOnFieldOffensivePosition.None, 0f);
                defenseReactionTime = UnityEngine.Random.Range(0f, 1.2f);
            }
            else
            {
                qb.OverrideAssignmentAfterDelay(EAssignmentType.RunToLocation, 0f, xLoc, zLoc, EOnFieldOffensivePosition.None, 0f);
            }
            // After the run to the spot, QBRunWithBall is queued. ShouldQBRunWithBallNow checks
            // for this assignment.
            qb.QueueAssignment(EAssignmentType.QBRunWithBall);

            // The scramble delay is added on top of each defender's pending override time. The
            // class field _footballSim is passed here, not the fbSim parameter.
            TriggerDefensiveRunReactionTimes(_footballSim, activeGame, defenseReactionTime);

            for (int i = 0; i < offensivePlayers.Count; i++)
            {
                FootballPlayer p = offensivePlayers[i];                
                if (p.GetCurrentAssignmentType() == EAssignmentType.WavingImOpen)
                {
                    // Receivers still waving for the ball stop after 0.2–0.7 s.
                    float fTime = UnityEngine.Random.Range(0f, 1f) * 0.5f + 0.2f;
                    p.OverrideAssignmentAfterDelay(EAssignmentType.None, fTime);
                }
            }
        }
    }

    /// <summary>
    /// Handles a user's pass click. It picks the aim point, either the planned target or the
    /// clicked player's hands, and computes the flight time. It then retimes the receiver, orders
    /// the QB to throw, redirects zone defenders and stops waving receivers. It returns the 0.1 s
    /// throw delay, or 0 when there is no QB.
    /// </summary>
    public float LaunchPassPerUserClick(GameData activeGame, OffensivePlay offensivePlay, ActivePlayMiscData activePlayMiscData, FootballSim fbSim)
    {
        float timeUntilPassAnimationAllowedToChangeEvasionSpot = 0f;

        FootballPlayer qb = GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
        FootballPlayer receiver = null;
        FootballPlayer nonReceiverTargetPlayer = null;
        if (qb != null)
        {
            float qbX = qb.GetWorldLocation().x;
            float qbZ = qb.GetWorldLocation().z;

            float targetPassValueX1, targetPassValueZ1;
            // None means the user threw to the play's intended receiver. Any other value names a
            // clicked player, who becomes the target instead.
            if (activePlayMiscData.offPosPassClick == EOnFieldOffensivePosition.None)
            {
                // this is a normal pass to the receiver
                targetPassValueX1 = offensivePlay.v3PassTarget.x;
                targetPassValueZ1 = offensivePlay.v3PassTarget.z;
                receiver = GetOffensivePlayerForOnFieldPosition(offensivePlay.offensivePositionRunnerOrReceiver);
            }
            else
            {
                nonReceiverTargetPlayer = GetOffensivePlayerForOnFieldPosition(activePlayMiscData.offPosPassClick);

                if (nonReceiverTargetPlayer != null)
                {
                    float targetX, targetZ;
                    // An idle player, or one running to a stop point, is aimed at his current
                    // assignment target. An idle player also has his trajectory cleared and a run
                    // to that point queued so he moves there. Any other player is aimed at where
                    // he stands.
                    if (nonReceiverTargetPlayer.GetCurrentAssignmentType () == EAssignmentType.None
                    || nonReceiverTargetPlayer.GetCurrentAssignmentType () == EAssignmentType.RunToLocationAndStop) {
                        targetX = nonReceiverTargetPlayer.GetCurrentAssignmentTargetX ();
						targetZ = nonReceiverTargetPlayer.GetCurrentAssignmentTargetZ ();
						if (nonReceiverTargetPlayer.GetCurrentAssignmentType () != EAssignmentType.RunToLocationAndStop) {
                            nonReceiverTargetPlayer.ClearTrajectory ();
                            nonReceiverTargetPlayer.QueueRunTo (new Vector3 (targetX, 0f, targetZ), true);
						}
                    } else {
						targetX = nonReceiverTargetPlayer.GetWorldLocation ().x;
						targetZ = nonReceiverTargetPlayer.GetWorldLocation ().z;
                        // A player who is waiting on a Delay has his queued assignments cleared,
                        // so he stays put for the throw.
                        if (nonReceiverTargetPlayer.GetCurrentAssignmentType () == EAssignmentType.Delay) {
							nonReceiverTargetPlayer.ClearFutureAssignmentsQueue ();
						}
					}
                    // The final aim is the hands position at the end of his trajectory.
                    // targetX/targetZ above serve only to queue the run.
                    targetPassValueX1 = nonReceiverTargetPlayer.GetHandsPositionOnTheTrajectoryEnd().x;
                    targetPassValueZ1 = nonReceiverTargetPlayer.GetHandsPositionOnTheTrajectoryEnd().z;
                }
                else
                {
                    // With no player at the clicked position, the ball is aimed at the QB himself.
                    // The distance is zero, so the flight time comes out as the 0.1 s delay.
                    targetPassValueX1 = qbX;
                    targetPassValueZ1 = qbZ;
                }

                // The clicked target is stored on the _offensivePlay field at a height of 1.5.
                _offensivePlay.v3SecondaryPassTarget.x = targetPassValueX1;
                _offensivePlay.v3SecondaryPassTarget.y = 1.5f;
                _offensivePlay.v3SecondaryPassTarget.z = targetPassValueZ1;
            }

            
            // The 0.1 passed in is the throw animation delay, which is added to every flight time
            // candidate.
            float passTime = GetPassTimeFromXAndFromZToXAndToZIsThisAPitchAndGivenQBArmRating(qbX, qbZ, targetPassValueX1, targetPassValueZ1,
                                                                                              qb.Data.ArmRating, fbSim, activePlayMiscData, offensivePlay, 0.1f);
            // This same 0.1 s is the base delay before defenders may break, and it is also the
            // value returned.
            timeUntilPassAnimationAllowedToChangeEvasionSpot = 0.1f;
            
            if (receiver != null)
            {
                // The receiver is forced to reach the aim point in passTime. If that changes his
                // remaining trajectory time, the flight time is replaced by his new arrival time
                // and the ball is aimed at his end hands position.
                float oldRemainingDuration = receiver.GetRemainingTrajectoryDuration();
                receiver.OverrideAssignmentAfterDelay(EAssignmentType.GetToPointInTime, 0f, targetPassValueX1, targetPassValueZ1, EOnFieldOffensivePosition.None, passTime);
                float newRemainingDuration = receiver.GetRemainingTrajectoryDuration();
                if (Mathf.Approximately(oldRemainingDuration, newRemainingDuration) == false)
                {
                    // the receiver's route changed, so aim at where his hands will be
                    passTime = receiver.GetRemainingTrajectoryDuration();
                    Vector3 handsPosition = receiver.GetHandsPositionOnTheTrajectoryEnd();
                    targetPassValueX1 = handsPosition.x;
                    targetPassValueZ1 = handsPosition.z;
                }

                // Only in the tutorial or at division rank 0, a pass thrown when the receiver
                // won't be moving fast at arrival is flagged as too late.
                if (activeGame.Matchup == MatchType.Tutorial || AppManager.Instance.UserData.UserProgressionData.DivisionRank == 0)
                {
                    bool bGoFastEnoughToCatchThePass = receiver.WillBeGoingFastWhenBallArrives();
                    if (bGoFastEnoughToCatchThePass == false)
                    {
                        activePlayMiscData.bUserPassedToTargetReceiverTooLate = true;
                        if (activeGame.Matchup == MatchType.Tutorial && activeGame.TutorialStep == 3)
                        {
                            // force player to stand still in this tutorial
                            receiver.InitSpeed (0f, 0f);
                        }
                    }
                }

                // A receiver moving slower than 1 is flagged as already stopped when the ball was
                // thrown.
                if (receiver.GetCurrentSpeed() < 1)
                {
                    activePlayMiscData.bUserPassedToTargetReceiverAfterHeWasStopped = true;
                }
                // The receiver is told to expect the ball only when it arrives no earlier than the
                // end of his trajectory. A clicked player is told only when his trajectory ends
                // before the ball arrives.
                if (passTime >= receiver.GetRemainingTrajectoryDuration())
                {
                    // pass should be caught by player he was intended to hit                    
                    receiver.ExpectBallIn(passTime);
                }
            }
            else if (nonReceiverTargetPlayer != null && nonReceiverTargetPlayer.GetRemainingTrajectoryDuration() < passTime)
            {
                nonReceiverTargetPlayer.ExpectBallIn(passTime);
            }


            // The QB's throw uses the final aim point and time, after any retiming of the receiver
            // above.
            qb.OverrideAssignmentAfterDelay(EAssignmentType.PassBallToPoint, 0f, targetPassValueX1, targetPassValueZ1, EOnFieldOffensivePosition.None, passTime);


            // Make all defenders near the pass play move towards their primary player-to-cover assignment, as if they're aware he's now the primary target on his particular play
            int len3 = defensivePlayers.Count;
            // Only defenders whose live assignment is a zone are considered; man-coverage
            // assignments are left alone.
            for (int i = 0; i < len3; i++)
            {
                FootballPlayer p = defensivePlayers[i];
                if (p.IsLiveAssignmentAZoneForDefensePlayer() == true)
                {
                    EOnFieldOffensivePosition cameEquippedWithOffPosPassAssignment;
                    // This is the offensive position the ball is actually going to, either the
                    // intended receiver or the clicked player.
                    if (activePlayMiscData.offPosPassClick == EOnFieldOffensivePosition.None)
                    {
                        cameEquippedWithOffPosPassAssignment = offensivePlay.offensivePositionRunnerOrReceiver;
                    }
                    else
                    {
                        cameEquippedWithOffPosPassAssignment = activePlayMiscData.offPosPassClick;
                    }

                    bool bDoAlter = false;
                    float fRealPassTargetDistToMan2ManPlayer;

                    // A defender assigned to the target's position always reacts. Any other zone
                    // defender reacts only when the aim point is within 15 units of him on the
                    // ground plane.
                    if (p.GetCurrentAssignmentOffPosAssignment() == cameEquippedWithOffPosPassAssignment)
                    {
                        // always make the man2man guy break
                        bDoAlter = true;

                        float xDelta = targetPassValueX1 - p.GetWorldLocation().x;
                        float zDelta = targetPassValueZ1 - p.GetWorldLocation().z;
                        Vector2 dist2d = new Vector2(xDelta, zDelta);
                        fRealPassTargetDistToMan2ManPlayer = dist2d.magnitude;
					}
					else
					{
						bDoAlter = true;

						float xDelta = targetPassValueX1 - p.GetWorldLocation().x;
						float zDelta = targetPassValueZ1 - p.GetWorldLocation().z;
						Vector2 dist2d = new Vector2(xDelta, zDelta);
						fRealPassTargetDistToMan2ManPlayer = dist2d.magnitude;

						if (fRealPassTargetDistToMan2ManPlayer < 15f)
						{
							// We're close
						}
						else
						{
							bDoAlter = false;
				        }
					}


                    // A target with z less than the line of scrimmage is behind the line. Then
                    // only the defender assigned to the target keeps reacting.
                    if(targetPassValueZ1 < activeGame.Scoreboard.fZLineOfScrimmage)
                    {
                        // if ball doesn't go down field, we don't need to get someone up early to smother it.
                        if (p.GetCurrentAssignmentOffPosAssignment() != cameEquippedWithOffPosPassAssignment)
                        {
                            bDoAlter = false;
                        }
                    }

                    if (bDoAlter == true)
                    {
                        bool bCanBreakImmediately = false;

						SimPlayInfo simPlayInfo = fbSim.GetSimPlayInfo();

						// The defender covering the target may break at once if the sim allows it
						// on this play or the pass went to a clicked player. A defender within 4
						// units of the aim point has the same rule.
						if (p.GetCurrentAssignmentOffPosAssignment () == cameEquippedWithOffPosPassAssignment) {
							if (simPlayInfo.bManToManPlayerCanBreakToPassSpotImmediatelyOnThisPlay || activePlayMiscData.offPosPassClick != EOnFieldOffensivePosition.None) {
								bCanBreakImmediately = true;
							}
						}
						if (fRealPassTargetDistToMan2ManPlayer < 4f) {
							if (simPlayInfo.bCloseDefenderCanBreakToPassSpotImmediatelyOnThisPlay || activePlayMiscData.offPosPassClick != EOnFieldOffensivePosition.None) {
								bCanBreakImmediately = true;
							}
						}

						// This flag makes the defender break at once regardless of the checks
						// above, but the tutorial check below still overrides it.
						if (simPlayInfo.bDefenseShouldReactGreatAgainstPassNoMatterWhat) {
                            bCanBreakImmediately = true;
						}
						
						if (_activeGame.Matchup == MatchType.Tutorial) {
                            bCanBreakImmediately = false;
                        }

						int rank;
						// Beginning users lose the immediate break by chance: 75% at rank 2, 40%
						// at rank 3 and 10% at rank 4. Other ranks are not changed.
						if (AppManager.Instance.UserData.ShouldBeginningUserGetEasierThanStandardDifficulty (activeGame, out rank)) {
                            float randVal = UnityEngine.Random.Range (0f, 1f);
                            if (rank == 2) {
                                if(randVal < 0.75f)
                                {
                                    bCanBreakImmediately = false;
                                }
							} else if (rank == 3) {
                                if(randVal < 0.4f)
                                {
                                    bCanBreakImmediately = false;
                                }
                            } else if (rank == 4) {
                                if(randVal < 0.1f)
                                {
                                    bCanBreakImmediately = false;
                                }
                            }
						}

                        // The break point is pulled 0.5 units from the aim point toward the QB on
                        // the ground plane. For example, an aim of (10,40) with the QB at (0,20)
                        // moves the point to about (9.78,39.55).
                        Vector3 pullForwardABit = Vector3.zero;
                        Vector3 extraTrajectoryPoint = new Vector3 (targetPassValueX1, 0f, targetPassValueZ1);
						pullForwardABit = (qb.GetWorldLocation () - extraTrajectoryPoint);
						pullForwardABit.y = 0f;
						pullForwardABit.Normalize ();
						pullForwardABit *= 0.5f;
                        extraTrajectoryPoint = extraTrajectoryPoint + pullForwardABit;

                        if (bCanBreakImmediately)
                        {
                            // An immediate break uses only the 0.1 s delay. In intro difficulty
                            // with the user on offense, the defender also waits out his pending
                            // override time.
                            if(AppManager.Instance.UserData.ShouldUseIntroDifficultyMode(activeGame) == false || activeGame.DefenseTeam() == activeGame.UserTeam())
                            {
                                p.OverrideAssignmentAfterDelay(EAssignmentType.BreakOnPassedBall, timeUntilPassAnimationAllowedToChangeEvasionSpot, extraTrajectoryPoint.x, extraTrajectoryPoint.z, EOnFieldOffensivePosition.None, 0f);
                            }
                            else
                            {
                                // In tutorial step 1, positions from LCB through SS in enum order
                                // skip the pending time and move at 0.1 s.
                                if(_activeGame.Matchup == MatchType.Tutorial &&
                                    _activeGame.TutorialStep == 1 &&
                                    p.onFieldDefensivePosition >= EOnFieldDefensivePosition.LCB &&
                                    p.onFieldDefensivePosition <= EOnFieldDefensivePosition.SS)
                                {
                                    // allow this defender to move immediately in this special case
                                    p.OverrideAssignmentAfterDelay(EAssignmentType.BreakOnPassedBall, timeUntilPassAnimationAllowedToChangeEvasionSpot,
                                                                   extraTrajectoryPoint.x, extraTrajectoryPoint.z, EOnFieldOffensivePosition.None, 0f);
                                }
                                else
                                {
                                    // In this case the pending override time is added, so the
                                    // defender finishes his current delay before breaking.
                                    p.OverrideAssignmentAfterDelay(EAssignmentType.BreakOnPassedBall, timeUntilPassAnimationAllowedToChangeEvasionSpot + p.timeRemainingUntilOverrideAssignment,
                                                                   extraTrajectoryPoint.x, extraTrajectoryPoint.z, EOnFieldOffensivePosition.None, 0f);
                                }
                            }
                        }
                        else
                        {
                            if (_activeGame.Matchup == MatchType.Tutorial && _activeGame.TutorialStep == 1 && p.onFieldDefensivePosition >= EOnFieldDefensivePosition.LCB && p.onFieldDefensivePosition <= EOnFieldDefensivePosition.SS)
                            {
                                // allow this defender to move immediately in this special case
                                p.OverrideAssignmentAfterDelay(EAssignmentType.BreakOnPassedBall, timeUntilPassAnimationAllowedToChangeEvasionSpot,
                                                               extraTrajectoryPoint.x, extraTrajectoryPoint.z, EOnFieldOffensivePosition.None, 0f);
                            }
                            else
                            {
                                // Without an immediate break, the defender waits out his pending
                                // override time plus 0.1 s.
                                p.OverrideAssignmentAfterDelay(EAssignmentType.BreakOnPassedBall,
                                                               timeUntilPassAnimationAllowedToChangeEvasionSpot + p.timeRemainingUntilOverrideAssignment,
                                                               extraTrajectoryPoint.x, extraTrajectoryPoint.z, EOnFieldOffensivePosition.None, 0f);
                            }
                        }
                    }

                    // On a plain quick pass expected to be open, a nearby medium zone defender is
                    // sent past the catch point. This applies when the gain is not AboveAverage;
                    // for a deep zone defender, only when the gain is Average. The order has zero
                    // delay and comes after any break order above.
                    if (offensivePlay.offensivePlayType == EOffensivePlayType.QuickPass)
                    {
                        if (_footballSim.GetSimPlayInfo().bPrimaryReceiverExpectedToBeOpen == true
                        && offensivePlay.quickPassType == EQuickPassType.None)
                        {
                            if ((_footballSim.GetSimPlayInfo().gainTypeExpected != EGainType.AboveAverage && p.GetCurrentAssignmentType() == EAssignmentType.CoverFieldZoneMediumPass)
                                ||
                                (_footballSim.GetSimPlayInfo().gainTypeExpected == EGainType.Average && p.GetCurrentAssignmentType() == EAssignmentType.CoverFieldZoneDeepPass))
                            {
                                if (offensivePlay.v3PassTarget.z < 99f)
                                { // if it's > 99f, it's not set yet

                                    // This requires a receiver moving faster than 40% of his max
                                    // speed.
                                    if (receiver != null && receiver.GetCurrentSpeed() > receiver.GetMaxSpeed() * 0.4f)
                                    {
                                        // if defender is close
                                        bool bIsClose = false;
                                        // A medium zone defender counts as close within 10 units
                                        // in 3D of the target. A deep zone defender counts as
                                        // close when he is within 20 units in x.
                                        if (p.GetCurrentAssignmentType() == EAssignmentType.CoverFieldZoneMediumPass)
                                        {
                                            Vector3 difff = p.GetWorldLocation() - offensivePlay.v3PassTarget;
                                            if (difff.sqrMagnitude < 10f * 10f)
                                                bIsClose = true;
                                        }
                                        else
                                        {
                                            float xDiff = p.GetWorldLocation().x - offensivePlay.v3PassTarget.x;
                                            if (-20.0f < xDiff && xDiff < 20.0f)
                                                bIsClose = true;
                                        }
                                        
                                        if (bIsClose)
                                        {
                                            // make it harder to catch on quick pass
                                            float crossScreenMotion = 1f;
                                            float passXTarg = offensivePlay.v3PassTarget.x;
                                            float targZ = offensivePlay.v3PassTarget.z + crossScreenMotion;
                                            // The run target is 1 beyond the pass target in z, or
                                            // 5 beyond his own z for a deep zone defender.
                                            if(p.GetCurrentAssignmentType() == EAssignmentType.CoverFieldZoneDeepPass)
                                            {
                                                targZ = p.GetWorldLocation().z + 5f;
                                            }
                                            // The defender is pushed 6 units in x past the target,
                                            // away from the receiver, or 12 units for a deep zone
                                            // defender. For example, a target at x 10 with the
                                            // receiver at x 6 sends a medium zone defender to x
                                            // 16.
                                            float diff = passXTarg - receiver.GetWorldLocation().x;
                                            if (diff > 0)
                                            {
                                                passXTarg = passXTarg + 6f;
                                                if (p.GetCurrentAssignmentType() == EAssignmentType.CoverFieldZoneDeepPass)
                                                {
                                                    passXTarg = passXTarg + 6f;
                                                }
                                            }
                                            else
                                            {
                                                passXTarg = passXTarg - 6f;
                                                if (p.GetCurrentAssignmentType() == EAssignmentType.CoverFieldZoneDeepPass)
                                                {
                                                    passXTarg = passXTarg - 6f;
                                                }
                                            }
                                            p.OverrideAssignmentAfterDelay(EAssignmentType.RunToLocationWithFastAccel, 0f, passXTarg, targZ, EOnFieldOffensivePosition.None, 0f);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    

                    // On a medium pass that is Out or has no subtype, and that is expected to be
                    // open with less than an AboveAverage gain, a deep zone defender within 10
                    // units of the target runs past it. The receiver must be above 60% of his max
                    // speed.
                    if (offensivePlay.offensivePlayType == EOffensivePlayType.MediumPass)
                    {
                        if (_footballSim.GetSimPlayInfo().bPrimaryReceiverExpectedToBeOpen == true
                        && _footballSim.GetSimPlayInfo().gainTypeExpected != EGainType.AboveAverage)
                        {
                            if (offensivePlay.mediumPassType == EMediumPassType.Out || offensivePlay.mediumPassType == EMediumPassType.None)
                            {
                                if (p.GetCurrentAssignmentType() == EAssignmentType.CoverFieldZoneDeepPass)
                                {   
                                    if (offensivePlay.v3PassTarget.z < 99f)
                                    { // if it's > 99f, it's not set yet

                                        if (receiver != null && receiver.GetCurrentSpeed() > receiver.GetMaxSpeed() * 0.6f)
                                        {
                                            // if defender is close
                                            Vector3 difff = p.GetWorldLocation() - offensivePlay.v3PassTarget;
                                            if (difff.sqrMagnitude < 10f * 10f)
                                            {
                                                // make it harder to catch on medium pass out
                                                float crossScreenMotion = 1f;
                                                float passXTarg = offensivePlay.v3PassTarget.x;
                                                float targZ = offensivePlay.v3PassTarget.z + crossScreenMotion;
                                                float diff = passXTarg - receiver.GetWorldLocation().x;
                                                if (diff > 0)
                                                {
                                                    passXTarg = passXTarg + 6f;
                                                }
                                                else
                                                {
                                                    // The x shift is 6 units away from the receiver, as
                                                    // on quick passes, with z 1 beyond the target.
                                                    passXTarg = passXTarg - 6f;
                                                }

                                                float fadeWhenLeaveBlitz = 0f;
                                                // An Average expected gain delays this run by 0.4 s.
                                                // Any other allowed gain sends the defender at once.
                                                if (_footballSim.GetSimPlayInfo().gainTypeExpected == EGainType.Average)
                                                {
                                                    fadeWhenLeaveBlitz = 0.4f;
                                                }

                                                p.OverrideAssignmentAfterDelay(EAssignmentType.RunToLocationWithFastAccel, fadeWhenLeaveBlitz, passXTarg, targZ, EOnFieldOffensivePosition.None, 0f);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // On a deep pass expected to be open, a deep zone defender farther than 10
                    // units from the target runs to the target's x, 20 units beyond its z.
                    if (offensivePlay.offensivePlayType == EOffensivePlayType.DeepPass)
                    {
                        if (_footballSim.GetSimPlayInfo().bPrimaryReceiverExpectedToBeOpen == true
                        && _footballSim.GetSimPlayInfo().gainTypeExpected != EGainType.AboveAverage)
                        {
                            if (p.GetCurrentAssignmentType() == EAssignmentType.CoverFieldZoneDeepPass)
                            {   
                                if (offensivePlay.v3PassTarget.z < 99f)
                                { // if it's > 99f, it's not set yet
                                    Vector3 difff = p.GetWorldLocation() - offensivePlay.v3PassTarget;
                                    if (difff.sqrMagnitude > 10f * 10f)
                                    {
                                        // make it a little harder to catch on deep pass
                                        float crossScreenMotion = 20.0f;
                                        float passXTarg = offensivePlay.v3PassTarget.x;
                                        float targZ = offensivePlay.v3PassTarget.z + crossScreenMotion;
                                        {
                                            p.OverrideAssignmentAfterDelay(EAssignmentType.RunToLocationWithFastAccel, 0f, passXTarg, targZ, EOnFieldOffensivePosition.None, 0f);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // Waving receivers stop after 0.3–0.8 s, which is the scramble window plus the 0.1 s
            // throw delay.
            int len2 = offensivePlayers.Count;
            for (int i = 0; i < len2; i++)
            {
                FootballPlayer p = offensivePlayers[i];
                if (p.GetCurrentAssignmentType() == EAssignmentType.WavingImOpen)
                {
                    float fTime = UnityEngine.Random.Range(0f, 1f) * 0.5f + 0.2f + timeUntilPassAnimationAllowedToChangeEvasionSpot;
                    p.OverrideAssignmentAfterDelay(EAssignmentType.None, fTime);
                }
            }
        }
		return timeUntilPassAnimationAllowedToChangeEvasionSpot;
    }

    /// <summary>
    /// Builds three times: distance over the chosen speed, over the fast pass velocity field and
    /// over the arm-rating velocity, each plus the animation delay. The result is clamped to lie
    /// between the arm-rating time and the fast-velocity time. For a normal pass it first follows
    /// the receiver's remaining route time.
    /// </summary>
    private float GetPassTimeFromXAndFromZToXAndToZIsThisAPitchAndGivenQBArmRating(float fXStart, float fZStart, float fXTarget, float fZTarget,
                                                                                   float fQBArmRating, FootballSim fbSim, 
                                                                                   ActivePlayMiscData activePlayMiscData, OffensivePlay offensivePlay,
                                                                                   float fPassAnimationDelay)
    {
        float xDist = fXTarget - fXStart;
        float zDist = fZTarget - fZStart;

        Vector2 dist2d = new Vector2(xDist, zDist);
        float distance = dist2d.magnitude;

        // The speed comes from the QB's arm rating through the sim. passSpeed uses it unless the
        // tutorial changes it below.
        float avgPassSpeed = fbSim.GetMaxThrowingVelocityForOffenseQBBasedOnRating(fQBArmRating);
        float fastPassSpeed = fMinFastAllowablePassToTargetVelocity;
        float passSpeed = avgPassSpeed;

        if (_activeGame != null && _activeGame.Matchup == MatchType.Tutorial)
        {
            if (_activeGame.TutorialStep == 1)
            {
                // In tutorial step 1, a click on another player uses the fast pass velocity field
                // as its speed.
                if (activePlayMiscData.offPosPassClick != EOnFieldOffensivePosition.None)
                {
                    passSpeed = fastPassSpeed;
                }
            }
            else if (_activeGame.TutorialStep == 3)
            {
                // In tutorial step 3, a normal pass raises the arm speed by 25% and scales the
                // fast speed to 55%.
                if (activePlayMiscData.offPosPassClick == EOnFieldOffensivePosition.None)
                {
                    avgPassSpeed *= 1.25f;
                    fastPassSpeed *= 0.55f;
                    passSpeed = avgPassSpeed;
                }
            }
        }

        // A zero distance makes every candidate equal to the animation delay alone.
        float targetPassTime1 = distance / passSpeed;
        float targetPassTime2 = distance / fastPassSpeed;
        float targetPassTime3 = distance / avgPassSpeed;

        targetPassTime1 += fPassAnimationDelay;
        targetPassTime2 += fPassAnimationDelay;
        targetPassTime3 += fPassAnimationDelay;

        // For a normal pass the time tracks the receiver's remaining route time without
        // deceleration. For example, with distance 20, arm speed 20, fast speed 10 and delay 0.1,
        // the limits are 1.1 and 2.1, so a receiver 1.5 s out gives 1.5, one 0.8 s out gives 1.1
        // and one 3 s out gives 2.1.
        if (activePlayMiscData.offPosPassClick == EOnFieldOffensivePosition.None)
        {
            FootballPlayer p = GetOffensivePlayerForOnFieldPosition(offensivePlay.offensivePositionRunnerOrReceiver);
            float timeRemainingForReceiver;
            if (p != null)
            {
                timeRemainingForReceiver = p.GetRemainingTrajectoryDurationWithoutDeceleration();
            }
            else
            {
                // With no receiver found, the chosen-speed time stands and only the clamp below
                // applies.
                timeRemainingForReceiver = targetPassTime1;
            }

            if (timeRemainingForReceiver < targetPassTime3)
            {
                // can't get me there in time, so use fastest possible pass
                targetPassTime1 = targetPassTime3;
            }
            else if (timeRemainingForReceiver > targetPassTime2)
            {
                // this guy going to be going so fast its potentially weird.  Slow down ball
                targetPassTime1 = targetPassTime2;
            }
            else
            {
                // standard pace!  Don't change anything
                targetPassTime1 = timeRemainingForReceiver;
            }
        }

        // This clamp applies to clicked passes as well, which skip the receiver matching above.
        if (targetPassTime1 < targetPassTime3)
        {
            targetPassTime1 = targetPassTime3;  // can't be faster than max skill
        }
        else if (targetPassTime1 > targetPassTime2)
        {
            targetPassTime1 = targetPassTime2;  // can't be slower than min skill
        }

        return targetPassTime1;
    }

    public void HavePlayerRunTowardEndZone(FootballPlayer player)
    {
        if (player != null)
        {
            // A null player is ignored. Otherwise the player switches at once to running toward
            // the end zone.
            player.OverrideAssignmentAfterDelay(EAssignmentType.RunTowardEndZone, 0f);
        }
    }

    /// <summary>
    /// Every defensive position from LE up to Max that has a player is sent to tackle the carrier.
    /// Each keeps his pending override delay plus the extra delay; for example, 0.3 pending plus
    /// 0.8 gives 1.1.
    /// </summary>
    public void TriggerDefensiveRunReactionTimes(FootballSim fbSim, GameData gameData, float fDelayDefenseReactionForQBScramble = 0f)
    {
        // fDelayDefenseReactionForQBScramble is seconds from now
        for (EOnFieldDefensivePosition p = EOnFieldDefensivePosition.LE; p < EOnFieldDefensivePosition.Max; p++)
        {
            FootballPlayer defener = GetDefensivePlayerForOnFieldPosition(p);
            if (defener != null)
            {
                float oldTime = defener.timeRemainingUntilOverrideAssignment;
                if (defener.GetCurrentAssignmentType() == EAssignmentType.CoverFieldZoneRun)
                {
                    // this means you're already fallen back into the zone since you knew it was a run
                    // this guy can act like there's no reaction time if he was already covering a zone area for
                    //      a run when the runner breaks through the LOS and becomes "interceptable"                    
                    if (fbSim.CanRunDefenderCoveringFieldZoneHaveImmediateReactionTime())
                    {
                        // A defender already in a run zone has his pending delay dropped when the
                        // sim allows it, so only the extra delay remains.
                        oldTime = 0f;
                    }
                }
                defener.OverrideAssignmentAfterDelay(EAssignmentType.TackleBallCarrier, oldTime + fDelayDefenseReactionForQBScramble);
            }
        }
    }

    public void TriggerDefensivePassCaughtReactionTimes(FootballSim fbSim, GameData gameData, 
                                                        OffensivePlay offensivePlay, DefensivePlay defensivePlay, 
                                                        bool bPrimaryReceiverCaughtBall)
    {
        // If the ball has NOT left the scrimmage line, just immediately go to tackle the runner.  Shouldn't take any extra time
        // to spring up.  Defenders in zone would already be half spinned around.  And man2man players step back at the snap for pass plays before the ball spawns...
        Vector3 ballPos = this.Ball.CurrentPosition();
        // The ball at or beyond the line of scrimmage in z takes the first path. A ball still
        // behind the line uses the screen pass reaction time for each defender.
        if (ballPos.z >= gameData.Scoreboard.fZLineOfScrimmage)
        {
            // should we use special code to have defenders get closer to the ball right when it is snapped for a near pass/pass during player runs?
            bool bUseSpecialPassReactionTimeBehaviorWhenPassCaught = fbSim.ShouldWeUseSpecialPassReactionTimeBehaviorWhenPassCaught(gameData,
                                                                                                                                       offensivePlay, defensivePlay,
                                                                                                                                       bPrimaryReceiverCaughtBall);

            if (bUseSpecialPassReactionTimeBehaviorWhenPassCaught == true)
            {
                // The default multiplier is 0.25. A caught medium pass with no subtype draws
                // 0.1–0.35, and a caught quick slant draws 0.075–0.225. An incomplete pass has a
                // 25% chance of 0.325. Otherwise the default stays.
                float fDelayDefenseReactionModifierJustForQuickPass = 0.25f;
                if (offensivePlay.offensivePlayType == EOffensivePlayType.MediumPass
                && offensivePlay.mediumPassType == EMediumPassType.None
                && bPrimaryReceiverCaughtBall != false)
                {
                    // slant type thing
                    fDelayDefenseReactionModifierJustForQuickPass = UnityEngine.Random.Range(0.1f, 0.35f);
                }
                else if (offensivePlay.offensivePlayType == EOffensivePlayType.QuickPass
                && offensivePlay.quickPassType == EQuickPassType.Slant
                && bPrimaryReceiverCaughtBall != false)
                {
                    // still quick
                    fDelayDefenseReactionModifierJustForQuickPass = UnityEngine.Random.Range(0.075f, 0.225f);
                }
                else if(bPrimaryReceiverCaughtBall == false && UnityEngine.Random.Range(0f,1f) < 0.25f)
                {
                    // otherwise we're giving the defenders a little time to miss a pass deflection...
                    fDelayDefenseReactionModifierJustForQuickPass = 0.325f;
                }

                for (EOnFieldDefensivePosition p = EOnFieldDefensivePosition.LE; p < EOnFieldDefensivePosition.Max; p++)
                {
                    FootballPlayer defener = GetDefensivePlayerForOnFieldPosition(p);
                    if (defener != null)
                    {
                        // Each defender's own random reaction time is scaled. For example, 1.2 s
                        // with the default multiplier gives 0.3 s.
                        float fDelayDefenseReactionForQuickPass = fbSim.GetRandomDefensivePlayerQuickPassReactionTime();
                        fDelayDefenseReactionForQuickPass = fDelayDefenseReactionForQuickPass * fDelayDefenseReactionModifierJustForQuickPass;
                        defener.OverrideAssignmentAfterDelay(EAssignmentType.TackleBallCarrier, fDelayDefenseReactionForQuickPass);
                    }
                }
            }
            else
            {
                // Without the special behavior, every defender goes for the tackle at once.
                for (EOnFieldDefensivePosition p = EOnFieldDefensivePosition.LE; p < EOnFieldDefensivePosition.Max; p++)
                {
                    FootballPlayer defener = GetDefensivePlayerForOnFieldPosition(p);
                    if (defener != null)
                    {
                        defener.OverrideAssignmentAfterDelay(EAssignmentType.TackleBallCarrier, 0f);
                    }
                }
            }
        }
        else
        {
            for (EOnFieldDefensivePosition p = EOnFieldDefensivePosition.LE; p < EOnFieldDefensivePosition.Max; p++)
            {
                FootballPlayer defener = GetDefensivePlayerForOnFieldPosition(p);
                if (defener != null)
                {
                    // The reaction time is fetched separately for each defender from the sim's
                    // expected play result.
                    float fDelayDefenseReactionForQuickPass = fbSim.GetDefensivePlayerScreenPassReactionTimeBasedOnExpectedPlayResult();
                    defener.OverrideAssignmentAfterDelay(EAssignmentType.TackleBallCarrier, fDelayDefenseReactionForQuickPass);
                }
            }
        }
        
    }

    public void CompletePlayerAssignments(float offMorale, float defMorale, EPlayResultEvent notablePlayResult)
    {
        // Morale and the notable event are set before CompleteAssignments on each player, offense
        // first with its morale, then defense with its own.
        for(int i = 0; i < offensivePlayers.Count; i++)
        {
            FootballPlayer p = offensivePlayers[i];
            p.morale = offMorale;
            p.notablePlayEvent = notablePlayResult;
            p.CompleteAssignments();
        }

        for(int i = 0; i < defensivePlayers.Count; i++)
        {
            FootballPlayer p = defensivePlayers[i];
            p.morale = defMorale;
            p.notablePlayEvent = notablePlayResult;
            p.CompleteAssignments();
        }
    }

    public void SwitchPlayersToPostPlay()
    {
        // Every offensive player, then every defensive player, is switched to post-play behavior.
        for(int i = 0; i < offensivePlayers.Count; i++)
        {
            FootballPlayer p = offensivePlayers[i];
            p.SwitchToPostPlay ();
        }

        for(int i = 0; i < defensivePlayers.Count; i++)
        {
            FootballPlayer p = defensivePlayers[i];            
            p.SwitchToPostPlay ();
        }
    }

    public bool DidQBStartPitchingBall()
    {
        // True only when the QB exists, holds the ball and is currently on PitchBallToRunner.
        bool b = false;
        FootballPlayer qb = GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
        if (qb != null && this.Ball.Owner == qb)
        {
            if (qb.GetCurrentAssignmentType() == EAssignmentType.PitchBallToRunner)
            {
                b = true;
            }
        }
        return b;
    }

    public bool ShouldQBRunWithBallNow()
    {
        // True only when the QB exists, holds the ball and his current assignment is
        // QBRunWithBall, as queued by StartQBScramble.
        bool b = false;
        FootballPlayer qb = GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
        if (qb != null && this.Ball.Owner == qb)
        {
            if (qb.GetCurrentAssignmentType() == EAssignmentType.QBRunWithBall)
            {
                b = true;
            }
        }
        return b;
    }

    public void StartQBRunWithBall()
    {
        // With no QB this does nothing. Otherwise the QB switches at once to running toward the
        // end zone.
        FootballPlayer qb = GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);
        if (qb != null)
        {
            qb.OverrideAssignmentAfterDelay(EAssignmentType.RunTowardEndZone, 0f);
        }
    }

    public bool DoRunnerCutAndSpeedBurst()
    {
        // Works only when the ball has an owner running one of the four run-toward-goal
        // assignments; otherwise it returns false and changes nothing.
        bool bSuccess = false;
        if(this.Ball.Owner != null)
        {
            FootballPlayer ballOwner = this.Ball.Owner;
            EAssignmentType a = ballOwner.GetCurrentAssignmentType();
            if(a == EAssignmentType.RunTowardEndZone 
            || a == EAssignmentType.RunTowardGoalAtLeftAngle
            || a == EAssignmentType.RunTowardGoalAtRightAngle
            || a == EAssignmentType.RunTowardGoalAtStraightAngle)
            {
                // The runner switches at once to the best cut assignment found for him.
                a = GetBestCutAssignmentForRunner(ballOwner);
                ballOwner.OverrideAssignmentAfterDelay(a, 0f);
                float curSpeed = ballOwner.GetCurrentSpeed();
                // The boost added is the value of fCloseToSpotForNoPassInterferenceDist, capped at
                // the runner's top speed.
                curSpeed += fCloseToSpotForNoPassInterferenceDist;
                if(curSpeed > ballOwner.GetTopSpeed())
                {
                    curSpeed = ballOwner.GetTopSpeed();
                }
                ballOwner.ForceCurrentSpeedImmediately(curSpeed);
				// The cut animation is blended in over 0.2 s, and the method then returns true.
				ballOwner.CrossfadeAnimation ("Base.RunCut", 0.2f);
                bSuccess = true;
            }
        }
        return bSuccess;
    }

    public void HaveDefendersReactToRunnerCutAndSpeedBurst(DefensivePlay defensivePlay)
    {
        // Defender reactions are off in intro difficulty or the tutorial. Beginning users lose
        // them 67% of the time at rank 2 and 35% at rank 3.
        bool bAnimateDefenders = true;

        if(AppManager.Instance.UserData.ShouldUseIntroDifficultyMode(_activeGame) == true
        || _activeGame.Matchup == MatchType.Tutorial)
        {
            bAnimateDefenders = false;
        }
        else
        {        
            int rank;
			if (AppManager.Instance.UserData.ShouldBeginningUserGetEasierThanStandardDifficulty(_activeGame, out rank)) {
				float f = UnityEngine.Random.Range (0f, 1f);
				if (rank == 2) {
					if (f < 0.67f) {
						bAnimateDefenders = false;
					}
				} else if (rank == 3) {
					if (f < 0.35f) {
						bAnimateDefenders = false;
					}
				}
			}

            if (this.Ball.Owner != null)
            {
                // When the expected gain exceeds the distance already run by more than 25,
                // defenders don't react. For example, an expected gain of 40 with 10 run gives 30,
                // so there is no reaction.
                float distanceRanDownfield = this.Ball.Owner.GetWorldLocation().z - _activeGame.Scoreboard.fZLineOfScrimmage;
                if (_footballSim.GetSimPlayInfo().fExpectedGainForRunningPlayPerSim - distanceRanDownfield > 25f)
                {
                    // he won't reach the end zone, so don't make players animate
                    bAnimateDefenders = false;
                }
            }
        }

        if(bAnimateDefenders == true)
        {
            // Every defender is sent to tackle at once. Only those still standing and not being
            // blocked first lose their blockable window and gain 2.05 speed, capped at top speed.
            for(int i = 0; i < defensivePlayers.Count; i++)
            {
                FootballPlayer p = defensivePlayers[i];
                if(p.IsFalling() == false && p.IsDown() == false && p.IsBeingBlockedOrKnockedDown() == false)
                {
                    p.ftimeDuringWhichICanBeBlocked = 0f;
                    float speed = p.GetCurrentSpeed();
                    speed += 2.05f;  // give bonus to defenders because they're chasing someone
                    if(speed > p.GetTopSpeed())
                    {
                        speed = p.GetTopSpeed();
                    }
                    p.ForceCurrentSpeedImmediately(speed);
                    
                }
                p.OverrideAssignmentAfterDelay(EAssignmentType.TackleBallCarrier, 0f);
            }
        }
    }

}
