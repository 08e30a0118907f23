/*
 * Chooses offensive and defensive play calls for simulated football snaps from weighted random
 * tables keyed by down, yards to gain, field position, strategy, clock and score. The offensive
 * chooser builds four cumulative play-type weights and turns one draw into a run or a pass. It
 * then picks a ball carrier or target, gets a route or run subtype from the GetRandom helpers, and
 * draws a formation that is corrected afterwards for clashing combinations. The defensive chooser
 * builds formation and play-type weights the same way, reshapes them for goal-to-go, gameplan
 * blitz frequency and end-of-half or end-of-game situations, then draws both. Tutorial setters,
 * audible copy helpers, matchup checks, a nine-on-nine speed check and a kneel test complete the
 * class, and every member is static, so no instance state is involved.
 */
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but declares only static members and constants, so callers use the
/// class name and need no scene instance.
/// </summary>
public class StrategyManager : MonoBehaviour {
	/// <summary>
	/// Seconds of clock each remaining down is assumed to use when the leading offense kneels.
	/// ShouldQBTakeAKnee multiplies it by the downs left after the current one, so a larger value
	/// makes the offense start kneeling earlier.
	/// </summary>
	const int iExpectedSecondsMinimumForTakeAKnee = 20;
	/// <summary>
	/// Chance, per outside run, that the carry is handed to the quarterback, chosen by the
	/// offensive gameplan's DesignedQBRuns frequency: Average uses 0.08, Lots 0.225, Extreme 0.45,
	/// and any other frequency gets none. The Lots value is also reused as the 22.5% chance of
	/// switching to the gameplan's favorite formation, so changing it changes both behaviours.
	/// </summary>
	const float fRunningQBOutsideRunSomeChance = 0.08f;
	const float fRunningQBOutsideRunLotsChance = 0.225f;
	const float fRunningQBOutsideRunExtremeChance = 0.45f;
	/// <summary>
	/// Speed rating a flex back needs to keep an outside run in
	/// EnsureOffensivePlaycallMakesSenseForNineOnNineFootball; a rating of 6 or lower turns the run
	/// up the middle, and 7 or higher keeps it.
	/// </summary>
	const int iRBSpeedPrettyFastThreshold = 7;
	
	/// <summary>
	/// Primary targets for the scripted tutorial passes in SetOffensivePlayForTutorial, one for
	/// step 0 and one shared by steps 1 and 3. Being public static and not readonly, they can be
	/// reassigned from outside before the tutorial play is built.
	/// </summary>
	public static EOnFieldOffensivePosition offPosTutorialPrimaryReceiverStep0 = EOnFieldOffensivePosition.WRWideLeft;
	public static EOnFieldOffensivePosition offPosTutorialPrimaryReceiverSteps1And3 = EOnFieldOffensivePosition.WRWideRight;
	
	
	//==========================================
	// SetOffensivePlayForDownDistanceScoreAndTimeLeft
	//==========================================
	public static void SetOffensivePlayForDownDistanceScoreAndTimeLeft(GameData gameData, ref OffensivePlay offensivePlay, EOffensivePlayType offensivePlayTypeAudible = EOffensivePlayType.None)
	{
		// values setup
		float fRandom1 = Random.Range(0.0f, 1.0f);
		// Three independent draws in [0, 1], both ends reachable with Unity's float Random.Range.
		// The first picks the play type against cumulative weights, the second the runner or
		// receiver, the third the formation. Later steps bump, reset or redraw the second and
		// third, so what a given value leads to depends on the branch taken.
		float fRandom2 = Random.Range(0.0f, 1.0f);
		float fRandom3 = Random.Range(0.0f, 1.0f);
		int iDown = gameData.Scoreboard.iDown;
		System.Int32 iDistance;
		bool fieldGoalRange = false;
		// When the first-down marker lies strictly between 0 and 100, yards to gain are the
		// floored gap from the line of scrimmage. Otherwise the gap to 100 is used and
		// fieldGoalRange is set, which several 1st-down tables check to favour runs and short
		// passes. Example: scrimmage 45.5 with marker 55.5 gives 10; scrimmage 92 with marker 102
		// gives 8 and sets the flag.
		if (gameData.Scoreboard.fFirstDownLocationNeeded > 0f && gameData.Scoreboard.fFirstDownLocationNeeded < 100f) {
			iDistance = (System.Int32)System.Math.Floor((gameData.Scoreboard.fFirstDownLocationNeeded - gameData.Scoreboard.fZLineOfScrimmage));
		}
		else {
			iDistance = (System.Int32)System.Math.Floor((100f - gameData.Scoreboard.fZLineOfScrimmage));
			fieldGoalRange = true;
		}
			
		TeamData offenseTeam = gameData.OffenseTeam();
		// Gameplan can be null; the designed-QB-run roll and the favorite-formation swap both
		// check for that and are skipped without one.
		Gameplan gameplan = offenseTeam.Gameplan;
		bool bQBTakingAKnee = false;
		
		// Offensive Formation setup
		EOffensiveStrategy strategy = offenseTeam.OffensiveStrategy;
		// Vary resolves to the enum value numbered iSecondsLeft mod 5, so it can change from snap
		// to snap as the clock runs; which strategies those numbers name depends on the enum's
		// declaration order. The resolved value drives the tables and formation rules, while the
		// end-of-half rule and ShouldQBTakeAKnee read the team's stored setting instead.
		if (strategy == EOffensiveStrategy.Vary) {
			strategy = (EOffensiveStrategy)(gameData.Scoreboard.iSecondsLeft%5);
		}

		// Determine play
		float fPlayTypeRunPercent, fPlayTypeQuickPassPercent, fPlayTypeMediumPassPercent, fPlayTypeDeepPassPercent;
		// An audible of None means no forced type, so weights come from the strategy tables and
		// the situational overrides after them. Any other value skips all of that and forces one
		// type. Weights are thresholds compared cumulatively in the order run, quick, medium,
		// deep, and any draw past the first three sums goes to the deep pass.
		if (offensivePlayTypeAudible == EOffensivePlayType.None) {
			switch(strategy)
			{
			// Default also catches any resolved value without its own case. Conservative always
			// runs on 1st down and otherwise too unless one of these applies: 2nd and 8 or more,
			// or 3rd and 5 to 7, pass quick a quarter of the time; 4th and 5 to 7 always passes
			// quick; 4th and 8 or more splits quick and medium evenly. Deep weight is 0 throughout
			// its table.
			case EOffensiveStrategy.Conservative:
			default:
				//================================================================================================
				// Conservative is sometimes a run with some passes.
				//================================================================================================
				fPlayTypeRunPercent = 1.0f;
				fPlayTypeQuickPassPercent = 0f;
				fPlayTypeMediumPassPercent = 0f;
				fPlayTypeDeepPassPercent = 0f;			
				if (iDown == 2) {
					if (iDistance > 7) {
						fPlayTypeRunPercent = 0.75f;
						fPlayTypeQuickPassPercent = 0.25f;
					}
				}
				else if (iDown == 3) {
					if ((iDistance > 4) && (iDistance < 8)) {
						fPlayTypeRunPercent = 0.75f;
						fPlayTypeQuickPassPercent = 0.25f;
					}
				}
				else if (iDown == 4) {
					if ((iDistance > 4) && (iDistance < 8)) {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 1f;
					}
					else if (iDistance > 7) {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0.5f;
						fPlayTypeMediumPassPercent = 0.5f;
					}
				}
				break;
				
			case EOffensiveStrategy.RunFirst:
				//================================================================================================
				// Run First is heavy on run, more passing, less medium and minimal deep. Passes skew quick
				// as run-first teams often have a robust play-action element
				//================================================================================================
				fPlayTypeRunPercent = 1.0f;
				fPlayTypeQuickPassPercent = 0f;
				fPlayTypeMediumPassPercent = 0f;
				fPlayTypeDeepPassPercent = 0f;			
				// RunFirst always runs on 1st down and on 2nd and 2 or less. 2nd and 3 to 7 is 75%
				// run with the rest on quick and medium passes; 2nd and 8 or more drops the run to
				// 30% and spreads the rest over all three pass depths.
				if (iDown == 2) {
					if ((iDistance > 2) && (iDistance < 8)) {
						fPlayTypeRunPercent = 0.75f;
						fPlayTypeQuickPassPercent = 0.15f;
						fPlayTypeMediumPassPercent = 0.1f;						
					}
					else if (iDistance > 7) {
						fPlayTypeRunPercent = 0.3f;
						fPlayTypeQuickPassPercent = 0.35f;
						fPlayTypeMediumPassPercent = 0.2f;
						fPlayTypeDeepPassPercent = 0.15f;
					}
				}
				else if (iDown > 2) {
					// Covers 3rd and 4th down. With 3 or 4 yards the split is 50/30/20/0; with 5
					// or more it starts at 10/25/50/15 and at 8 or more is overwritten to
					// 10/0/70/20, keeping the run share. With 2 yards or less it stays all run.
					if ((iDistance > 2) && (iDistance < 5)) {
						fPlayTypeRunPercent = 0.5f;
						fPlayTypeQuickPassPercent = 0.3f;
						fPlayTypeMediumPassPercent = 0.2f;
					}
					else if (iDistance > 4) {
						fPlayTypeRunPercent = 0.1f;
						fPlayTypeQuickPassPercent = 0.25f;
						fPlayTypeMediumPassPercent = 0.5f;
						fPlayTypeDeepPassPercent = 0.15f;
						if (iDistance > 7) {
							fPlayTypeQuickPassPercent = 0f;
							fPlayTypeMediumPassPercent = 0.7f;
							fPlayTypeDeepPassPercent = 0.2f;
						}
					}
					// Example: 4th and 6 turns 0.1/0.25/0.5/0.15 into 0/0.25/0.6/0.15, and 4th and
					// 9 turns 0.1/0/0.7/0.2 into 0/0/0.8/0.2, so the four weights still total 1.
					if ((iDown == 4) && (iDistance > 4)) {
						// If we are going for it on 4th, go for it more often on a tough yardage. Just add the run chance 1:1 on the pass chance
						fPlayTypeMediumPassPercent = fPlayTypeMediumPassPercent + fPlayTypeRunPercent;
						fPlayTypeRunPercent = 0f;
					}
				}
				break;
				
			case EOffensiveStrategy.Balanced:
				//================================================================================================
				// Balanced is more of a run/pass team, with an in-between rate of passing, runs, and medium
				//================================================================================================
				if (iDown == 1) {
					// Balanced 1st down starts at 56% run, 20% quick, 20% medium and 4% deep. With
					// the goal-line flag the short cases replace it: under 3 yards 75/20/5/0, 3 or
					// 4 yards 70/25/5/0; 5 yards or more keeps the base split.
					fPlayTypeRunPercent = 0.56f;
					fPlayTypeQuickPassPercent = 0.2f;
					fPlayTypeMediumPassPercent = 0.2f;		
					fPlayTypeDeepPassPercent = 0.04f;
					if (fieldGoalRange) {
						if (iDistance < 3) {
							fPlayTypeRunPercent = 0.75f;
							fPlayTypeQuickPassPercent = 0.2f;
							fPlayTypeMediumPassPercent = 0.05f;		
							fPlayTypeDeepPassPercent = 0f;
						}
						else if (iDistance < 5) {
							fPlayTypeRunPercent = 0.7f;
							fPlayTypeQuickPassPercent = 0.25f;
							fPlayTypeMediumPassPercent = 0.05f;		
							fPlayTypeDeepPassPercent = 0f;
						}
					}
				}
				else if (iDown == 2) {
					// Balanced 2nd down runs half the time under 3 yards, 45% at 3 to 7, and never
					// at 8 or more, where passes split 40/40/20 between quick, medium and deep.
					if (iDistance < 3) {
						fPlayTypeRunPercent = 0.5f;
						fPlayTypeQuickPassPercent = 0.3f;
						fPlayTypeMediumPassPercent = 0.1f;		
						fPlayTypeDeepPassPercent = 0.1f;
					}
					else if (iDistance < 8) {
						fPlayTypeRunPercent = 0.45f;
						fPlayTypeQuickPassPercent = 0.25f;
						fPlayTypeMediumPassPercent = 0.2f;		
						fPlayTypeDeepPassPercent = 0.1f;
					}
					else {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0.4f;
						fPlayTypeMediumPassPercent = 0.4f;		
						fPlayTypeDeepPassPercent = 0.2f;
					}
				}
				else {
					// Every down other than 1 and 2 shares this table, which moves from 80% run
					// under 3 yards to 20% at 3 or 4 and no runs at 5 or more, ending half medium
					// and half deep at 8 or more.
					if (iDistance < 3) {
						fPlayTypeRunPercent = 0.8f;
						fPlayTypeQuickPassPercent = 0.2f;
						fPlayTypeMediumPassPercent = 0f;
						fPlayTypeDeepPassPercent = 0f;
					}
					else if (iDistance < 5) {
						fPlayTypeRunPercent = 0.2f;
						fPlayTypeQuickPassPercent = 0.4f;
						fPlayTypeMediumPassPercent = 0.3f;		
						fPlayTypeDeepPassPercent = 0.1f;
					}
					else if (iDistance < 8) {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0.1f;
						fPlayTypeMediumPassPercent = 0.75f;		
						fPlayTypeDeepPassPercent = 0.15f;
					}
					else {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0f;
						fPlayTypeMediumPassPercent = 0.5f;		
						fPlayTypeDeepPassPercent = 0.5f;
					}
				}
				break;
				
			case EOffensiveStrategy.PassFirst:
				//================================================================================================
				// Pass first is a lot of passing, less run, similar short and medium, with some deep
				// Great offensive lines and good pocket QBs help, but you don't have to have those.
				//================================================================================================
				if (iDown == 1) {
					// PassFirst never runs on 1st down unless the goal-line flag is set with fewer
					// than 5 yards to go, where the run share becomes 75% under 3 yards and 40% at
					// 3 or 4.
					fPlayTypeRunPercent = 0f;
					fPlayTypeQuickPassPercent = 0.5f;
					fPlayTypeMediumPassPercent = 0.35f;		
					fPlayTypeDeepPassPercent = 0.15f;
					if (fieldGoalRange) {
						if (iDistance < 3) {
							fPlayTypeRunPercent = 0.75f;
							fPlayTypeQuickPassPercent = 0.2f;
							fPlayTypeMediumPassPercent = 0.05f;		
							fPlayTypeDeepPassPercent = 0f;		
						}
						else if (iDistance < 5) {
							fPlayTypeRunPercent = 0.4f;
							fPlayTypeQuickPassPercent = 0.5f;
							fPlayTypeMediumPassPercent = 0.1f;		
							fPlayTypeDeepPassPercent = 0f;	
						}
					}
				}
				else if (iDown == 2) {
					if (iDistance < 3) {
						fPlayTypeRunPercent = 0.5f;
						fPlayTypeQuickPassPercent = 0.25f;
						fPlayTypeMediumPassPercent = 0.15f;		
						fPlayTypeDeepPassPercent = 0.1f;
					}
					else if (iDistance < 8) {
						fPlayTypeRunPercent = 0.3f;
						fPlayTypeQuickPassPercent = 0.35f;
						fPlayTypeMediumPassPercent = 0.25f;		
						fPlayTypeDeepPassPercent = 0.1f;
					}
					else {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0.3f;
						fPlayTypeMediumPassPercent = 0.5f;		
						fPlayTypeDeepPassPercent = 0.2f;
					}
				}
				else {
					if (iDistance < 3) {
						fPlayTypeRunPercent = 0.5f;
						fPlayTypeQuickPassPercent = 0.4f;
						fPlayTypeMediumPassPercent = 0.1f;
						fPlayTypeDeepPassPercent = 0f;
					}
					else if (iDistance < 5) {
						// At 3 or 4 yards, 3rd down keeps a 25% run and 45% quick; any later down
						// drops the run and puts 70% on quick passes. Medium stays 30% in both
						// cases and deep 0.
						if (iDown == 3) {
							fPlayTypeRunPercent = 0.25f;
							fPlayTypeQuickPassPercent = 0.45f;
						}
						else {
							fPlayTypeRunPercent = 0.0f;
							fPlayTypeQuickPassPercent = 0.7f;
						}
						fPlayTypeMediumPassPercent = 0.3f;		
						fPlayTypeDeepPassPercent = 0f;
					}
					else if (iDistance < 8) {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0.2f;
						fPlayTypeMediumPassPercent = 0.6f;		
						fPlayTypeDeepPassPercent = 0.2f;
					}
					else {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0f;
						fPlayTypeMediumPassPercent = 0.5f;		
						fPlayTypeDeepPassPercent = 0.5f;
					}
				}
				break;
				
			case EOffensiveStrategy.Aggressive:
				//================================================================================================
				// Aggressive a lot of passing, less run, more medium and a healthy ammount of deep
				// Best with an XMan or two or maybe a Rolling Goalie QB
				//================================================================================================
				if (iDown == 1) {
					// Aggressive 1st down is 85% medium and 15% deep unless the goal-line short
					// cases below apply. Outside those cases its table never gives the run any
					// weight, even on 2nd and short, which is 75% deep.
					fPlayTypeRunPercent = 0f;
					fPlayTypeQuickPassPercent = 0.0f;
					fPlayTypeMediumPassPercent = 0.85f;		
					fPlayTypeDeepPassPercent = 0.15f;
					if (fieldGoalRange) {
						if (iDistance < 3) {
							fPlayTypeRunPercent = 0.75f;
							fPlayTypeQuickPassPercent = 0.25f;
							fPlayTypeMediumPassPercent = 0f;
							fPlayTypeDeepPassPercent = 0f;
						}
						else if (iDistance < 5) {
							fPlayTypeRunPercent = 0.4f;
							fPlayTypeQuickPassPercent = 0.5f;
							fPlayTypeMediumPassPercent = 0.1f;		
							fPlayTypeDeepPassPercent = 0f;
						}
					}
				}
				else if (iDown == 2) {
					if (iDistance < 3) {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0f;
						fPlayTypeMediumPassPercent = 0.25f;		
						fPlayTypeDeepPassPercent = 0.75f;
					}
					else if (iDistance < 8) {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0.1f;
						fPlayTypeMediumPassPercent = 0.65f;		
						fPlayTypeDeepPassPercent = 0.25f;
					}
					else {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0.1f;
						fPlayTypeMediumPassPercent = 0.5f;		
						fPlayTypeDeepPassPercent = 0.4f;
					}
				}
				else {
					// On 3rd and 4th down Aggressive still never runs; as the distance grows the
					// weight moves from medium (70% under 3 yards) toward deep (75% at 8 or more).
					if (iDistance < 3) {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0.2f;
						fPlayTypeMediumPassPercent = 0.7f;
						fPlayTypeDeepPassPercent = 0.1f;
					}
					else if (iDistance < 5) {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0.2f;
						fPlayTypeMediumPassPercent = 0.6f;		
						fPlayTypeDeepPassPercent = 0.2f;
					}
					else if (iDistance < 8) {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0f;
						fPlayTypeMediumPassPercent = 0.7f;		
						fPlayTypeDeepPassPercent = 0.3f;
					}
					else {
						fPlayTypeRunPercent = 0f;
						fPlayTypeQuickPassPercent = 0f;
						fPlayTypeMediumPassPercent = 0.25f;		
						fPlayTypeDeepPassPercent = 0.75f;
					}
				}
				break;
			}
			
			// Beyond the 90, half of the medium weight moves to quick and all deep weight moves
			// into medium, so deep ends at 0 while the four weights keep the same total. Example:
			// Balanced 1st down at the 92, 0.56/0.2/0.2/0.04, becomes 0.56/0.3/0.14/0.
			if (gameData.Scoreboard.fZLineOfScrimmage > 90f) {
				// Goal-to-go            
				fPlayTypeQuickPassPercent = fPlayTypeQuickPassPercent + (fPlayTypeMediumPassPercent * 0.5f);
				fPlayTypeMediumPassPercent = fPlayTypeMediumPassPercent * 0.5f;
				fPlayTypeMediumPassPercent = fPlayTypeMediumPassPercent + fPlayTypeDeepPassPercent;
				fPlayTypeDeepPassPercent = 0f;
			}
			
			// Applies only on 1st and 2nd down and not when the resolved strategy is Aggressive.
			// Run absorbs the quick share, quick absorbs medium plus deep, and both longer passes
			// drop to 0. Example: PassFirst 1st down, 0/0.5/0.35/0.15, becomes 0.5/0.5/0/0.
			if ((gameData.Scoreboard.fZLineOfScrimmage < 10f) && (strategy != EOffensiveStrategy.Aggressive)  && (iDown < 3)) {
				// Backed up near our own goal line, keep it safe
				fPlayTypeRunPercent = fPlayTypeRunPercent + fPlayTypeQuickPassPercent;
				fPlayTypeQuickPassPercent = fPlayTypeMediumPassPercent + fPlayTypeDeepPassPercent;
				fPlayTypeMediumPassPercent = 0f;
				fPlayTypeDeepPassPercent = 0f;
			}
			
			// In the 2nd quarter with under a minute shown and the ball beyond the offense's 10,
			// the call becomes a certain deep pass with 5 seconds or fewer from short of the 80,
			// or 10 seconds or fewer from short of the 50. The strategy test reads the stored
			// setting, so a Vary team qualifies whatever it resolved to; Conservative and RunFirst
			// teams never do.
			if ((gameData.Scoreboard.iQuarter == 2) && (offenseTeam.OffensiveStrategy != EOffensiveStrategy.Conservative) &&
			    (offenseTeam.OffensiveStrategy != EOffensiveStrategy.RunFirst) && (gameData.Scoreboard.iMinutesLeft == 0) && (gameData.Scoreboard.fZLineOfScrimmage > 10f)) {
				if (((gameData.Scoreboard.iSecondsLeft <= 5) && gameData.Scoreboard.fZLineOfScrimmage < 80f) ||
				    ((gameData.Scoreboard.iSecondsLeft <= 10) && gameData.Scoreboard.fZLineOfScrimmage < 50f)) {
					fPlayTypeRunPercent=0f;
					fPlayTypeQuickPassPercent=0f;
					fPlayTypeMediumPassPercent=0f;
					fPlayTypeDeepPassPercent=1.1f;
				}
			}
			// For a trailing offense in the last 10 seconds of the 4th quarter. Down by more than
			// 3, it throws deep from short of the 75, or short of the 85 with 5 seconds or fewer;
			// down by 3 or less the limits tighten to 55 and 75. Example: down 7 at the 60 with 8
			// seconds throws deep, while down 2 there keeps its normal weights.
			if ((gameData.Scoreboard.iQuarter == 4) && (gameData.Scoreboard.iMinutesLeft == 0) && (gameData.Scoreboard.iSecondsLeft <= 10) && (gameData.GetDeltaScoreForOffense() < 0)) {
				float deltaScore = -gameData.GetDeltaScoreForOffense();
				if (deltaScore > 3f) {
					if ((gameData.Scoreboard.fZLineOfScrimmage < 75f) || ((gameData.Scoreboard.iSecondsLeft <= 5) && (gameData.Scoreboard.fZLineOfScrimmage < 85f)))
					{
						fPlayTypeRunPercent=0f;
						fPlayTypeQuickPassPercent=0f;
						fPlayTypeMediumPassPercent=0f;
						fPlayTypeDeepPassPercent=1.1f;
					}
				}
				else {
					if ((gameData.Scoreboard.fZLineOfScrimmage < 55f) || ((gameData.Scoreboard.iSecondsLeft <= 5) && (gameData.Scoreboard.fZLineOfScrimmage < 75f))) {
						fPlayTypeRunPercent=0f;
						fPlayTypeQuickPassPercent=0f;
						fPlayTypeMediumPassPercent=0f;
						fPlayTypeDeepPassPercent=1.1f;
					}
				}
			}
			
			// Runs after every other override, so nothing later in this branch replaces a kneel.
			// Run is set to 1.1 rather than 1.0 because Random.Range can return exactly 1.0, and
			// only a threshold above 1 keeps that draw in the run bucket.
			if (ShouldQBTakeAKnee(gameData)) {
				fPlayTypeRunPercent=1.1f;
				fPlayTypeQuickPassPercent=0f;
				fPlayTypeMediumPassPercent=0f;
				fPlayTypeDeepPassPercent=0f;
				bQBTakingAKnee = true;
			}
			
			// The kneel flag is written only on this non-audible path; an audible leaves whatever
			// value the play already held.
			offensivePlay.bQBTakingAKnee = bQBTakingAKnee;
		}
		else {
			// The requested type gets 1.1 and the rest 0, so the type is certain and only the
			// carrier or target, the subtype and the formation stay random. Any value without its
			// own case is treated the same as Run.
			switch(offensivePlayTypeAudible)
			{
			case EOffensivePlayType.Run:
			default:
				fPlayTypeRunPercent=1.1f;
				fPlayTypeQuickPassPercent=0f;
				fPlayTypeMediumPassPercent=0f;
				fPlayTypeDeepPassPercent=0f;
				break;
			case EOffensivePlayType.QuickPass:
				fPlayTypeRunPercent=0f;
				fPlayTypeQuickPassPercent=1.1f;
				fPlayTypeMediumPassPercent=0f;
				fPlayTypeDeepPassPercent=0f;
				break;
			case EOffensivePlayType.MediumPass:
				fPlayTypeRunPercent=0f;
				fPlayTypeQuickPassPercent=0f;
				fPlayTypeMediumPassPercent=1.1f;
				fPlayTypeDeepPassPercent=0f;
				break;
			case EOffensivePlayType.DeepPass:
				fPlayTypeRunPercent=0f;
				fPlayTypeQuickPassPercent=0f;
				fPlayTypeMediumPassPercent=0f;
				fPlayTypeDeepPassPercent=1.1f;
				break;
			}
		}
		
		// The carrier comes from fRandom2 bands: under 0.7 RB1, 0.7 up to 0.95 RB1 or RBFlex, and
		// 0.95 or more the quarterback. The steps below push fRandom2 into or out of those bands
		// before the choice at the end of this branch.
		if (fRandom1 < fPlayTypeRunPercent) {
			offensivePlay.offensivePlayType = EOffensivePlayType.Run;
			offensivePlay.runType = GetRandomRunTypeGivenDistanceToGo(iDown, iDistance);
			// Force Up-Middle for Quarterback kneeling
			if (bQBTakingAKnee) {
				offensivePlay.runType = ERunType.UpMiddle;
			}
			// Records that fRandom2 was set on purpose, by the short-yardage bump or a kneel, so
			// the running-QB step treats the value as final.
			bool bRunTargetAlreadyAdjusted = false;
			// On 3rd or 4th with a yard or less up the middle, adding 0.125 moves draws of 0.575
			// or more out of the plain RB1 band and draws of 0.825 or more into the quarterback
			// band, 0.9 becoming 1.025. Otherwise a draw of 0.95 or more is reset to 0, so a
			// routine run goes to RB1 instead of the quarterback.
			if ((iDistance <= 1) && (iDown >= 3) && offensivePlay.runType == ERunType.UpMiddle) {
				// add to the run target play. we don't need them much in short-yardage
				fRandom2 += 0.125f;
				bRunTargetAlreadyAdjusted = true;
			}
			else if (fRandom2 >= 0.95f) {
				fRandom2 = 0f;
			}
			
			// Force Running QB fake for Quarterback kneeling
			if (bQBTakingAKnee) {
				// A kneel puts the quarterback in the carrier band, and because the run type is
				// already UpMiddle the designed-run roll below is skipped.
				fRandom2 = 1.0f;
				bRunTargetAlreadyAdjusted = true;
			}
			
			// Some teams like to gamble on a QB run. These teams are more likely to take the
			// gamble and run with the ball themselves rather than have to stuff the run AND defend the QB
			if (offensivePlay.runType != ERunType.UpMiddle) {
				// Running QB check
				
				//==============================================================================================================
				// Tutorial Check - disable the running QB outside run facility for tutorials
				if (!AppManager.Instance.UserData.ShouldUseIntroDifficultyMode(gameData) || gameData.UserTeam()==gameData.DefenseTeam()) {
					//==============================================================================================================
					
					if (gameplan != null) {
						float fRunningQBOutsideRunChance;
						
						// Maps the gameplan's DesignedQBRuns frequency to the per-run chance
						// constants at the top of the class.
						EFrequency frequency = gameplan.DesignedQBRuns;
						if (frequency == EFrequency.Average) {
							fRunningQBOutsideRunChance = fRunningQBOutsideRunSomeChance;	
						} else if (frequency == EFrequency.Lots) {
							fRunningQBOutsideRunChance = fRunningQBOutsideRunLotsChance;
						} else if (frequency == EFrequency.Extreme) {
							fRunningQBOutsideRunChance = fRunningQBOutsideRunExtremeChance;
						} else {
							fRunningQBOutsideRunChance = 0f;
						}
						
						// A success before 4th down sets fRandom2 to 0.99, inside the quarterback
						// band. The whole check runs only for outside runs, only when a gameplan
						// exists, and not in intro difficulty mode unless the user's team is the
						// one defending.
						if (Random.Range(0f, 1f) < fRunningQBOutsideRunChance && iDown < 4) {
							fRandom2 = 0.99f;				
						} else if (!bRunTargetAlreadyAdjusted && fRandom2 >= 0.95f) {
							fRandom2 = Random.Range(0f, 0.95f);
						}
					}
				} // Tutorial Check
			}
			
			if (fRandom2 < 0.7f) {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RB1;
			} else if (fRandom2 < 0.95f) {
				// In the middle band, RB1 keeps the ball only between the 5 and the 95, with
				// Scoreboard.iToGo at least 10 minus the down, and a resolved strategy other than
				// Conservative; otherwise the flex back carries. Example: 2nd and 8 needs 8, so
				// RB1 runs; 3rd and 5 needs 7, so RBFlex runs. This reads iToGo, not the iDistance
				// computed above.
				if (((gameData.Scoreboard.fZLineOfScrimmage > 5f) && (gameData.Scoreboard.fZLineOfScrimmage < 95f)) && (gameData.Scoreboard.iToGo >= (10 - gameData.Scoreboard.iDown)) && (strategy != EOffensiveStrategy.Conservative)) {
					offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RB1;
				} else {
					offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RBFlex;
				}
			} else {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.QB;
			}
		}
		else if (fRandom1 < (fPlayTypeRunPercent + fPlayTypeQuickPassPercent)) {
			// Passing false rules out screens, so the route is First or Slant at even odds.
			// Targets: wide left under 0.3, wide right under 0.6, right tight end under 0.95, then
			// 2.5% each for the backs. An RB1 pick on a First route goes to the flex back instead,
			// so that route's back target is always RBFlex.
			offensivePlay.offensivePlayType = EOffensivePlayType.QuickPass;
			offensivePlay.quickPassType = GetRandomQuickPassType(false);
			if (fRandom2 < 0.3f) {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.WRWideLeft;	
			} else if (fRandom2 < 0.6f) {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.WRWideRight;
			} else if (fRandom2 < 0.95f) {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.TERight;
			} else if (fRandom2 < 0.975f) {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RB1;
				if (offensivePlay.quickPassType == EQuickPassType.First) {
					offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RBFlex;
				}
			} else {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RBFlex;
			}
		}
		else if (fRandom1 < (fPlayTypeRunPercent + fPlayTypeQuickPassPercent + fPlayTypeMediumPassPercent)) {
			// Targets by fRandom2: 35% for each wide receiver, 26% for the tight end and 2% for
			// each back. The subtype is drawn after the target because an RB1 target restricts it
			// to First or Wheel, while any other target gets First or Out.
			offensivePlay.offensivePlayType = EOffensivePlayType.MediumPass;
			if (fRandom2 < 0.35f) {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.WRWideLeft;	
			} else if (fRandom2 < 0.7f) {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.WRWideRight;
			} else if (fRandom2 < 0.96f) {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.TERight;
			} else if (fRandom2 < 0.98f) {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RB1;
			} else {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RBFlex;
			}
			offensivePlay.mediumPassType = GetRandomMediumPassType(offensivePlay.offensivePositionRunnerOrReceiver == EOnFieldOffensivePosition.RB1);
		}
		else {
			// Deep passes target only the two wide receivers, 42.5% each, or the right tight end
			// with the remaining 15%; the route is First or Corner at even odds.
			offensivePlay.offensivePlayType = EOffensivePlayType.DeepPass;
			offensivePlay.deepPassType = GetRandomDeepPassType();
			if (fRandom2 < 0.425f) {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.WRWideLeft;	
			} else if (fRandom2 < 0.85) {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.WRWideRight;
			} else {
				offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.TERight;
			}
		}
		
		// Under-center forcing applies to Conservative on 1st and 2nd down and to any
		// non-Aggressive offense with under 3 yards; scaling by 0.6 moves fRandom3 into the
		// under-center formation bands. Shotgun forcing applies on 3rd or 4th with 8 or more and
		// maps fRandom3 into 0.6 to 1.0, the two shotgun bands. These flags also gate the
		// favorite-formation swap below.
		bool bForceShotgun = false;
		bool bForceUnderCenter = false;
		if (((strategy == EOffensiveStrategy.Conservative) && (iDown < 3)) || ((iDistance < 3) && (strategy != EOffensiveStrategy.Aggressive))) {
			fRandom3 = fRandom3 * 0.6f;
			bForceUnderCenter = true;
		}
		else if ((iDistance > 7) && (iDown > 2)) {
			fRandom3 = 0.6f + (0.4f * fRandom3);
			bForceShotgun = true;
		}
		
		// If a screen and the primary receiver is the running back, we want to stay I-Backs or Two-TE
		if (offensivePlay.offensivePlayType == EOffensivePlayType.MediumPass && offensivePlay.offensivePositionRunnerOrReceiver == EOnFieldOffensivePosition.RB1) {
			// The redraw in [0, 0.6] replaces whatever the forcing above produced, keeping the
			// screen-style RB1 medium pass out of the shotgun bands.
			fRandom3 = Random.Range(0.0f, 0.6f);
			bForceUnderCenter = true;
		}
		// Based on our forcers above (low rate?) calculate formation
		if (fRandom3 < 0.2f) {
			// Five bands of 0.2 each: SingleBack, IBacks and TwoTightEnds, the under-center group,
			// then ShotgunTrips and ShotgunEmpty.
			offensivePlay.offensiveFormation = EOffensiveFormation.SingleBack;
		} else if (fRandom3 < 0.4f) {
			offensivePlay.offensiveFormation = EOffensiveFormation.IBacks;
		} else if (fRandom3 < 0.6f) {
			offensivePlay.offensiveFormation = EOffensiveFormation.TwoTightEnds;
		} else if (fRandom3 < 0.8f) {
			offensivePlay.offensiveFormation = EOffensiveFormation.ShotgunTrips;
		} else {
			offensivePlay.offensiveFormation = EOffensiveFormation.ShotgunEmpty;
		}
		
		// A set favorite formation replaces the drawn one 22.5% of the time, and only when it
		// agrees with the forcing: any formation when nothing was forced, the shotgun pair when
		// shotgun was forced, the three under-center sets when under center was forced.
		if (gameplan != null) {
			// If the gameplan has a favorite formation, choose it if it makes sense
			EOffensiveFormation formation = gameplan.FavoriteFormation;
			if (formation != EOffensiveFormation.None) {
				float formationChance;
				
				formationChance = fRunningQBOutsideRunLotsChance;
				
				if (Random.Range(0.0f, 1.0f) < formationChance) {
					// If they can go either way shotgun or undercenter then doe it.
					// If they have 5 wideouts and we are undercenter then don't
					// If they use i-backs and we are shotgun don't
					if ((!bForceShotgun && !bForceUnderCenter) ||
					    (bForceShotgun && (formation == EOffensiveFormation.ShotgunTrips || formation == EOffensiveFormation.ShotgunEmpty)) ||
					    (bForceUnderCenter && (formation == EOffensiveFormation.SingleBack || formation == EOffensiveFormation.IBacks || formation == EOffensiveFormation.TwoTightEnds))) {
						offensivePlay.offensiveFormation = formation;
					}
				}
			}
		}
		// Fix certain play/formation combos
		if (offensivePlay.offensivePlayType == EOffensivePlayType.Run) {
			// These run corrections come after the favorite swap, so they can override it. RB1
			// cannot run from ShotgunEmpty, a flex-back run needs IBacks or TwoTightEnds, and a
			// quarterback run uses TwoTightEnds for a kneel or a short sneak up the middle. Any
			// other quarterback run gets a shotgun set chosen by fRandom3 as it stands after
			// forcing; an under-center-forced value, at most 0.6, gives ShotgunTrips five times in
			// six.
			if ((offensivePlay.offensivePositionRunnerOrReceiver == EOnFieldOffensivePosition.RB1) && (offensivePlay.offensiveFormation == EOffensiveFormation.ShotgunEmpty)) {
				offensivePlay.offensiveFormation = EOffensiveFormation.SingleBack;
			}
			else if ((offensivePlay.offensivePositionRunnerOrReceiver == EOnFieldOffensivePosition.RBFlex) && (offensivePlay.offensiveFormation != EOffensiveFormation.IBacks) && (offensivePlay.offensiveFormation != EOffensiveFormation.TwoTightEnds)) {
				offensivePlay.offensiveFormation = EOffensiveFormation.TwoTightEnds;
			}
			else if (offensivePlay.offensivePositionRunnerOrReceiver == EOnFieldOffensivePosition.QB) {
				if (((offensivePlay.runType == ERunType.UpMiddle) && (iDistance < 3)) || bQBTakingAKnee) {
					offensivePlay.offensiveFormation = EOffensiveFormation.TwoTightEnds;
				}
				else {
					if (fRandom3 < 0.5f) {
						offensivePlay.offensiveFormation = EOffensiveFormation.ShotgunTrips;
					}
					else {
						offensivePlay.offensiveFormation = EOffensiveFormation.ShotgunEmpty;
					}
				}
			}
		}
		
		// A quick or medium pass to the flex back moves it out of the two-back sets: IBacks
		// becomes ShotgunTrips and TwoTightEnds becomes SingleBack. Deep passes never target
		// RBFlex, so they are unaffected.
		if (offensivePlay.offensivePositionRunnerOrReceiver == EOnFieldOffensivePosition.RBFlex) {
			if ((offensivePlay.offensivePlayType == EOffensivePlayType.QuickPass) || (offensivePlay.offensivePlayType == EOffensivePlayType.MediumPass)) {
				if (offensivePlay.offensiveFormation == EOffensiveFormation.IBacks) {
					offensivePlay.offensiveFormation = EOffensiveFormation.ShotgunTrips;
				} else if (offensivePlay.offensiveFormation == EOffensiveFormation.TwoTightEnds) {
					offensivePlay.offensiveFormation = EOffensiveFormation.SingleBack;
				}
			}
		}
		
		// The only RB1 quick pass is a Slant, since an RB1 pick on a First route was moved to the
		// flex back earlier; from ShotgunTrips it is switched to ShotgunEmpty.
		if ((offensivePlay.offensivePositionRunnerOrReceiver == EOnFieldOffensivePosition.RB1) && (offensivePlay.offensivePlayType == EOffensivePlayType.QuickPass)
		    && (offensivePlay.quickPassType == EQuickPassType.Slant) && (offensivePlay.offensiveFormation == EOffensiveFormation.ShotgunTrips)) {
			offensivePlay.offensiveFormation = EOffensiveFormation.ShotgunEmpty;
		}
		
		// Ensure that secondary pass recepetor locations are invalid for now
		offensivePlay.offensivePositionSecondaryReceiver = EOnFieldOffensivePosition.None;
		offensivePlay.offensivePositionThirdReceiver = EOnFieldOffensivePosition.None;
		offensivePlay.offensivePositionFourthReceiver = EOnFieldOffensivePosition.None;
		offensivePlay.offensivePositionFifthReceiver = EOnFieldOffensivePosition.None;
	}
	
	//==========================================
	// SetOffensivePlayForTutorial
	//==========================================
	public static void SetOffensivePlayForTutorial(int iTutorialStep, ref OffensivePlay offensivePlay)
	{
		// Step-specific formations and plays
		if (iTutorialStep == 0) {
			// Only step 0 uses ShotgunTrips; every other step value, including ones outside 0 to
			// 3, gets SingleBack.
			offensivePlay.offensiveFormation = EOffensiveFormation.ShotgunTrips;
		} else {
			offensivePlay.offensiveFormation = EOffensiveFormation.SingleBack;
		}
		
		// Steps 1 and 3 throw a First deep route and step 2 hands off to RB1 off left tackle. Step
		// 0 and any unlisted value fall to the default First quick pass, aimed by the step-0
		// receiver field, with the formation chosen above.
		switch (iTutorialStep)
		{ 
		case 1:
		case 3:
			// Steps 1 and 3 are deep passes
			offensivePlay.offensivePlayType = EOffensivePlayType.DeepPass;
			offensivePlay.offensivePositionRunnerOrReceiver = offPosTutorialPrimaryReceiverSteps1And3;
			offensivePlay.deepPassType = EDeepPassType.First;			
			break;
		case 2:
			// Step 2 is the handoff play - in the same formation but simple handoff for max effect
			offensivePlay.offensivePlayType = EOffensivePlayType.Run;
			offensivePlay.offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.RB1;
			offensivePlay.runType = ERunType.OffLeftTackle;
			break;
		default:
			// Step 0 is a quick pass
			offensivePlay.offensivePlayType = EOffensivePlayType.QuickPass;
			offensivePlay.offensivePositionRunnerOrReceiver = offPosTutorialPrimaryReceiverStep0;
			offensivePlay.quickPassType = EQuickPassType.First;
			break;
		}
		
		// No multiple pass target for tutorial
		offensivePlay.offensivePositionSecondaryReceiver = EOnFieldOffensivePosition.None;
		offensivePlay.offensivePositionThirdReceiver = EOnFieldOffensivePosition.None;
		offensivePlay.offensivePositionFourthReceiver = EOnFieldOffensivePosition.None;
		offensivePlay.offensivePositionFifthReceiver = EOnFieldOffensivePosition.None;
	}
	
	//==========================================
	// SetUpOffensivePlayForAudibleFromPlayType
	//==========================================
	public static void SetUpOffensivePlayForAudibleFromPlayType(GameData activeGame, EOffensivePlayType offensivePlayTypeAudible, ref OffensivePlay offensivePlay) {
		// An audible reruns the full chooser with the play type forced, so carrier or target,
		// subtype and formation are redrawn from the current game state. Passing None falls
		// through to the normal strategy tables.
		SetOffensivePlayForDownDistanceScoreAndTimeLeft(activeGame, ref offensivePlay, offensivePlayTypeAudible);
	}
	
	/// <summary>
	/// Copies formation, play type, all four subtypes and the five receiver slots; the kneel flag
	/// keeps whatever the target already had. Both audible helpers below use it in opposite
	/// directions.
	/// </summary>
	private static void CopyCoreFieldsFromOneOffensivePlayToAnother(OffensivePlay offensivePlayFrom, ref OffensivePlay offensivePlayTo) {
		offensivePlayTo.offensiveFormation = offensivePlayFrom.offensiveFormation;
		offensivePlayTo.offensivePlayType = offensivePlayFrom.offensivePlayType;
		offensivePlayTo.runType = offensivePlayFrom.runType;
		offensivePlayTo.quickPassType = offensivePlayFrom.quickPassType;
		offensivePlayTo.mediumPassType = offensivePlayFrom.mediumPassType;
		offensivePlayTo.deepPassType = offensivePlayFrom.deepPassType;
		offensivePlayTo.offensivePositionRunnerOrReceiver = offensivePlayFrom.offensivePositionRunnerOrReceiver;
		offensivePlayTo.offensivePositionSecondaryReceiver = offensivePlayFrom.offensivePositionSecondaryReceiver;
		offensivePlayTo.offensivePositionThirdReceiver = offensivePlayFrom.offensivePositionThirdReceiver;
		offensivePlayTo.offensivePositionFourthReceiver = offensivePlayFrom.offensivePositionFourthReceiver;
		offensivePlayTo.offensivePositionFifthReceiver = offensivePlayFrom.offensivePositionFifthReceiver;
	}
	
	//==========================================
	// SetOffensivePlayToUseFromAudible
	//==========================================
	public static void SetOffensivePlayToUseFromAudible(OffensivePlay offensivePlayAudible, ref OffensivePlay offensivePlay) {
		CopyCoreFieldsFromOneOffensivePlayToAnother(offensivePlayAudible, ref offensivePlay);
	}
	
	//==========================================
	// SetFallbackAudibleFromCurrentOffensivePlay
	//==========================================
	public static void SetFallbackAudibleFromCurrentOffensivePlay(OffensivePlay offensivePlay, ref OffensivePlay offensivePlayAudible) {
		// Saves the current play into the audible slot, the reverse of
		// SetOffensivePlayToUseFromAudible.
		CopyCoreFieldsFromOneOffensivePlayToAnother(offensivePlay, ref offensivePlayAudible);
	}


	//==========================================
	// SetDefensiveFormationAndPlayForTutorial
	//==========================================
	public static void SetDefensiveFormationAndPlayForTutorial(int iTutorialStep, ref DefensivePlay defensivePlay)
	{
		// Step-specific formations and plays
		switch (iTutorialStep)
		{ 
		// Step 3 is the only step that faces a goal-line call from the StopRun formation; steps 0
		// to 2 and any other value get a prevent call from StopDownfieldPass.
		case 3:
			defensivePlay.defensiveFormation = EDefensiveFormation.StopRun;
			defensivePlay.defensivePlayType = EDefensivePlayType.GoalLine;
			break;
		case 0:
		case 1:
		case 2:
		default:
			defensivePlay.defensiveFormation = EDefensiveFormation.StopDownfieldPass;
			defensivePlay.defensivePlayType = EDefensivePlayType.Prevent;
			break;
		}
	}
	
	//===============================================================
	// GetRandomRunTypeGivenDown
	//===============================================================
	static ERunType GetRandomRunTypeGivenDistanceToGo(int iDown, int iDistance)
	{
		// A uniform draw is shifted down and then banded: under 0.33 up the middle, under 0.67 off
		// left tackle, otherwise off right tackle. Under 4 yards the shift is 0.4, so draws below
		// 0.73 go up the middle and off right tackle cannot happen; 3rd or 4th with under 2 yards
		// shifts 0.25 more, sending draws below 0.98 up the middle. 3rd and 8 or more also shifts
		// by 0.4.
		float fRandom = Random.Range(0f, 1f);
		
		// Bounce a little from the normal random. We want to encourage gut runs in short-yardage. Longer yardage less likely to mess with gut runs
		if (iDistance < 4) {
			fRandom = fRandom - 0.4f;
			
			if ((iDown > 2) && (iDistance < 2)) {
				fRandom = fRandom - 0.25f;
			}
		}
		else if ((iDistance > 7) && (iDown == 3)) {
			fRandom = fRandom - 0.4f;
		}
		
		if (fRandom < 0.33f) {
			return ERunType.UpMiddle;
		} else if (fRandom < 0.67) {
			return ERunType.OffLeftTackle;
		} else {
			return ERunType.OffRightTackle;
		}
	}
	
	//===============================================================
	// GetRandomQuickPassType
	//===============================================================
	public static EQuickPassType GetRandomQuickPassType(bool bScreenAllowed, bool bRestrictForRB = false)
	{
		// With screens allowed the draw splits in thirds: First under 0.33, Slant under 0.667,
		// Screen above that. Without screens it is First under 0.5 and Slant otherwise.
		// bRestrictForRB turns the First result into Screen, so a restricted call never returns
		// First. && binds tighter than ||, so the first test reads as (allowed and under 0.33) or
		// (not allowed and under 0.5).
		float fRandom = Random.Range(0f, 1f);
		
		if (bScreenAllowed && fRandom < 0.33f || !bScreenAllowed && fRandom < 0.5f) {
			if (bRestrictForRB) {
				return EQuickPassType.Screen;
			}
			return EQuickPassType.First;   
		} else if (bScreenAllowed && fRandom < 0.667f || !bScreenAllowed) {
			return EQuickPassType.Slant;
		} else {
			return EQuickPassType.Screen;
		}
	}
	
	//===============================================================
	// GetRandomMediumPassType
	//===============================================================
	public static EMediumPassType GetRandomMediumPassType(bool bRestrictForRB = false)
	{
		// Even odds of First; the other half is Wheel when restricted for a back and Out
		// otherwise. The offensive chooser restricts only when the target is RB1.
		float fRandom = Random.Range(0f, 1f);
		
		if (fRandom < 0.5f) {
			return EMediumPassType.First;   
		} else if (bRestrictForRB) {
			return EMediumPassType.Wheel;
		} else {
			return EMediumPassType.Out;
		}
	}
	
	//===============================================================
	// GetRandomDeepPassType
	//===============================================================
	public static EDeepPassType GetRandomDeepPassType()
	{
		// Even odds between First and Corner; a draw of exactly 0.5 gives Corner.
		float fRandom = Random.Range(0f, 1f);
		
		if (fRandom < 0.5f) {
			return EDeepPassType.First;   
		} else {
			return EDeepPassType.Corner;
		} 
	}
	
	//==========================================
	// GetDefensiveFormationAndPlayForDownDistanceAndScore
	//==========================================
	public static void GetDefensiveFormationAndPlayForDownDistanceScoreAndTimeLeft(GameData gameData, ref DefensivePlay defensivePlay)
	{
		// values setup
		TeamData defenseTeam = gameData.DefenseTeam();
		// One weight per formation except Blitz, and one per play type. The Blitz formation gets
		// whatever the four formation weights leave below the draw, and the Prevent play whatever
		// the other eight play weights leave, so a branch need not sum to 1.
		float fFormationStraightUpPercent;
		float fFormationStopRunPercent;
		float fFormationStopQuickPassPercent;
		float fFormationStopDownfieldPassPercent;
		float fPlayTypeGoalLinePercent;
		float fPlayTypeStopRunPercent;
		float fPlayTypeBalancePercent;
		float fPlayTypeStopQuickPassPercent;
		float fPlayTypeStopMediumPassPercent;
		float fPlayTypeStopMediumPassBlitzPercent;
		float fPlayTypeStopDeepPassPercent;
		float fPlayTypeStopDeepPassBlitzPercent;
		float fPlayTypePreventPercent;
		bool fieldGoalRange = false;
				
		// initial tactical defaults
		fFormationStraightUpPercent = 0f;
		// Every weight starts at 0, so a table branch that assigns only some of them leaves the
		// rest out of the draw; if every weight stayed 0 the draws would give the Blitz formation
		// and the Prevent play.
		fFormationStopRunPercent = 0f;
		fFormationStopQuickPassPercent = 0f;
		fFormationStopDownfieldPassPercent = 0f;
		fPlayTypeGoalLinePercent = 0f;
		fPlayTypeStopRunPercent = 0f;
		fPlayTypeBalancePercent = 0f;
		fPlayTypeStopQuickPassPercent = 0f;
		fPlayTypeStopMediumPassPercent = 0f;
		fPlayTypeStopMediumPassBlitzPercent = 0f;
		fPlayTypeStopDeepPassPercent = 0f;
		fPlayTypeStopDeepPassBlitzPercent = 0f;
		fPlayTypePreventPercent = 0f;
		
		int iDown = gameData.Scoreboard.iDown;
		System.Int32 iDistance;
		
		// Same yards-to-gain rule as the offensive chooser: the floored gap to a marker strictly
		// inside 0 to 100, otherwise the gap to 100 with fieldGoalRange set.
		if (gameData.Scoreboard.fFirstDownLocationNeeded > 0f && gameData.Scoreboard.fFirstDownLocationNeeded < 100f) {
			iDistance = (System.Int32)System.Math.Floor((gameData.Scoreboard.fFirstDownLocationNeeded - gameData.Scoreboard.fZLineOfScrimmage));
		}
		else {
			iDistance = (System.Int32)System.Math.Floor((100f - gameData.Scoreboard.fZLineOfScrimmage));
			fieldGoalRange = true;
		}
		
		
		EDefensiveStrategy strategy = defenseTeam.DefensiveStrategy;
		// Vary picks the enum value numbered (iMinutesLeft + iSecondsLeft) mod 5, unlike the
		// offensive Vary rule, which uses seconds alone. Example: 3 minutes 12 seconds gives 15
		// mod 5 = 0, the first declared value.
		if (strategy == EDefensiveStrategy.Vary) {
			strategy = (EDefensiveStrategy)((gameData.Scoreboard.iMinutesLeft+gameData.Scoreboard.iSecondsLeft) % 5);
		}

		// With the goal-line flag a resolved Prevent strategy is played as LookPass, so the
		// Prevent tables run only when the marker lies on the field.
		if (fieldGoalRange && (strategy == EDefensiveStrategy.Prevent)) {
			strategy = EDefensiveStrategy.LookPass;
		}
		
		switch (strategy)
		{
		case EDefensiveStrategy.LookRun:
		default:
			//================================================================================================
			// LookRun is a run-based defense, with await and coming-up to defend the run.
			//================================================================================================            
			if (iDown == 1) {
				// FORMATIONS
				fFormationStraightUpPercent = 0.5f;
				fFormationStopRunPercent = 0.5f;
				fFormationStopQuickPassPercent = 0f;
				fFormationStopDownfieldPassPercent = 0f;
				
				// PLAYS
				fPlayTypeGoalLinePercent = 0.1f;
				fPlayTypeStopRunPercent = 0.65f;
				fPlayTypeBalancePercent = 0.25f;
				fPlayTypeStopQuickPassPercent = 0f;
				fPlayTypeStopMediumPassPercent = 0f;
				fPlayTypeStopMediumPassBlitzPercent = 0f;
				fPlayTypeStopDeepPassPercent = 0f;
				fPlayTypeStopDeepPassBlitzPercent = 0f;
				fPlayTypePreventPercent = 0f; 
				if (fieldGoalRange && (iDistance < 3)) {
					fPlayTypeGoalLinePercent = 0.8f;
					fPlayTypeStopRunPercent = 0.2f;
					fPlayTypeBalancePercent = 0f;
				}
			}
			else if (iDown == 2) {
				// FORMATIONS
				if (iDistance < 3) {
					fFormationStraightUpPercent = 0.2f;
					fFormationStopRunPercent = 0.8f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0.2f;
					fPlayTypeStopRunPercent = 0.55f;
					fPlayTypeBalancePercent = 0.25f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;                    
				} 
				else if (iDistance < 8) {
					fFormationStraightUpPercent = 0.5f;
					fFormationStopRunPercent = 0.5f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0.5f;
					fPlayTypeBalancePercent = 0.5f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;                    
				} 
				else {
					fFormationStraightUpPercent = 1f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent  = 1f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;                    
				}
			}
			else {            
				// FORMATIONS
				if (iDistance < 3) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.2f;
					fFormationStopRunPercent = 0.8f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0.5f;
					fPlayTypeStopRunPercent = 0.3f;
					fPlayTypeBalancePercent = 0.2f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;  
				} else if (iDistance < 5) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.75f;
					fFormationStopRunPercent = 0.25f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0.5f;
					fPlayTypeBalancePercent = 0.2f;
					fPlayTypeStopQuickPassPercent = 0.2f;
					fPlayTypeStopMediumPassPercent = 0.1f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;  
				} else if (iDistance < 8) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.3f;
					// These four formation weights total 0.9, so the other 10% of formation draws
					// fall to Blitz; the 8-or-more case below leaves 10% the same way.
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0.2f;
					fFormationStopDownfieldPassPercent = 0.4f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0.1f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0.1f;
					fPlayTypeStopMediumPassPercent = 0.25f;
					fPlayTypeStopMediumPassBlitzPercent = 0.25f;
					fPlayTypeStopDeepPassPercent = 0.15f;
					fPlayTypeStopDeepPassBlitzPercent = 0.15f;  
				} else {
					// FORMATIONS
					fFormationStraightUpPercent = 0f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0.9f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0.1f;
					fPlayTypeStopMediumPassBlitzPercent = 0.1f;
					fPlayTypeStopDeepPassPercent = 0.3f;
					fPlayTypeStopDeepPassBlitzPercent = 0.3f;  
					fPlayTypePreventPercent = 0.2f;
				}
			}
			break;
			
		// Balanced leans on the StraightUp formation and the Balanced call on 1st down and
		// middle-distance 2nd down. Its 3rd and 4th down rows match LookRun's at 8 or more yards,
		// and at 5 to 7 differ only by moving LookRun's 10% run stop into quick-pass stops.
		case EDefensiveStrategy.Balanced:
			//================================================================================================
			// Balanced is, well, balanced. At least but not much more often than anything else on first down
			// as needed. In practice, the team's stats, the coach's strategies, and personner will equalize.
			//================================================================================================
			if (iDown == 1) {
				// FORMATIONS
				fFormationStraightUpPercent = 0.7f;
				fFormationStopRunPercent = 0.1f;
				fFormationStopQuickPassPercent = 0.1f;
				fFormationStopDownfieldPassPercent = 0.1f;
				
				// PLAYS
				fPlayTypeGoalLinePercent = 0f;
				fPlayTypeStopRunPercent = 0f;
				fPlayTypeBalancePercent  = 1f;
				fPlayTypeStopQuickPassPercent = 0f;
				fPlayTypeStopMediumPassPercent = 0f;
				fPlayTypeStopMediumPassBlitzPercent = 0f;
				fPlayTypeStopDeepPassPercent = 0f;
				fPlayTypeStopDeepPassBlitzPercent = 0f;
				fPlayTypePreventPercent = 0f;
				if (fieldGoalRange && (iDistance < 3)) {
					fPlayTypeGoalLinePercent = 0.4f;
					fPlayTypeStopRunPercent = 0.25f;
					fPlayTypeBalancePercent = 0.35f;
				}
			}
			else if (iDown == 2) {
				// FORMATIONS
				if (iDistance < 3) {
					fFormationStraightUpPercent = 0.45f;
					fFormationStopRunPercent = 0.45f;
					fFormationStopQuickPassPercent = 0.1f;
					fFormationStopDownfieldPassPercent = 0f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0.3f;
					fPlayTypeBalancePercent = 0.7f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;                    
				} 
				else if (iDistance < 8) {
					fFormationStraightUpPercent = 0.7f;
					fFormationStopRunPercent = 0.1f;
					fFormationStopQuickPassPercent = 0.1f;
					fFormationStopDownfieldPassPercent = 0.1f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 1f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;                    
				} 
				else {
					fFormationStraightUpPercent = 0.4f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0.4f;
					fFormationStopDownfieldPassPercent = 0.2f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0.3f;
					fPlayTypeStopQuickPassPercent = 0.4f;
					fPlayTypeStopMediumPassPercent = 0.1f;
					fPlayTypeStopMediumPassBlitzPercent = 0.1f;
					fPlayTypeStopDeepPassPercent = 0.1f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;                    
				}
			}
			else {            
				// FORMATIONS
				if (iDistance < 3) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.3f;
					fFormationStopRunPercent = 0.6f;
					fFormationStopQuickPassPercent = 0.1f;
					fFormationStopDownfieldPassPercent = 0f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0.2f;
					fPlayTypeStopRunPercent = 0.4f;
					fPlayTypeBalancePercent = 0.4f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;  
				} else if (iDistance < 5) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.5f;
					fFormationStopRunPercent = 0.1f;
					fFormationStopQuickPassPercent = 0.3f;
					fFormationStopDownfieldPassPercent = 0.1f;

					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0.1f;
					fPlayTypeBalancePercent = 0.25f;
					fPlayTypeStopQuickPassPercent = 0.4f;
					fPlayTypeStopMediumPassPercent = 0.15f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;  
				} else if (iDistance < 8) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.3f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0.2f;
					fFormationStopDownfieldPassPercent = 0.4f;
										
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0.2f;
					fPlayTypeStopMediumPassPercent = 0.25f;
					fPlayTypeStopMediumPassBlitzPercent = 0.25f;
					fPlayTypeStopDeepPassPercent = 0.15f;
					fPlayTypeStopDeepPassBlitzPercent = 0.15f;  
				} else {
					// FORMATIONS
					fFormationStraightUpPercent = 0f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0.9f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0.1f;
					fPlayTypeStopMediumPassBlitzPercent = 0.1f;
					fPlayTypeStopDeepPassPercent = 0.3f;
					fPlayTypeStopDeepPassBlitzPercent = 0.3f;  
					fPlayTypePreventPercent = 0.2f;
				}
			}
			break;
			
		case EDefensiveStrategy.LookPass:
			//================================================================================================
			// LookPass is a minimal-run district, keeping the defenders in position to defend the pass. They will
			// take run well if they have to but it's not their strength
			//
			// LookPass is also a common key to thwarting a up-tempo no-huddle offense. 
			//================================================================================================
			if (iDown == 1) {
				// FORMATIONS
				fFormationStraightUpPercent = 0.25f;
				fFormationStopRunPercent = 0.0f;
				fFormationStopQuickPassPercent = 0.4f;
				fFormationStopDownfieldPassPercent = 0.35f;
				
				// PLAYS
				fPlayTypeGoalLinePercent = 0f;
				fPlayTypeStopRunPercent= 0f;
				fPlayTypeBalancePercent = 0.25f;
				fPlayTypeStopQuickPassPercent = 0.25f;
				fPlayTypeStopMediumPassPercent = 0.15f;
				fPlayTypeStopMediumPassBlitzPercent = 0.1f;
				fPlayTypeStopDeepPassPercent = 0.15f;
				fPlayTypeStopDeepPassBlitzPercent = 0.1f;
				fPlayTypePreventPercent = 0f;  
				if (fieldGoalRange && (iDistance < 3)) {
					fPlayTypeGoalLinePercent = 0.2f;
					fPlayTypeBalancePercent = 0.3f;
					fPlayTypeStopQuickPassPercent = 0.3f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0f;
				}
			}
			else if (iDown == 2) {
				// FORMATIONS
				if (iDistance < 8) {
					fFormationStraightUpPercent = 0.2f;
					fFormationStopRunPercent = 0.0f;
					fFormationStopQuickPassPercent = 0.6f;
					fFormationStopDownfieldPassPercent = 0.2f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0.2f;
					fPlayTypeStopQuickPassPercent = 0.5f;
					fPlayTypeStopMediumPassPercent = 0.15f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0.1f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;
				} 
				else {
					fFormationStraightUpPercent = 0f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0.45f;
					fFormationStopDownfieldPassPercent = 0.45f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0.4f;
					fPlayTypeStopMediumPassPercent = 0.15f;
					fPlayTypeStopMediumPassBlitzPercent = 0.15f;
					fPlayTypeStopDeepPassPercent = 0.15f;
					fPlayTypeStopDeepPassBlitzPercent = 0.15f;
				}
			}
			else {            
				// FORMATIONS
				if (iDistance < 3) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.1f;
					// These formation weights total 0.8, leaving 20% of formation draws to Blitz;
					// the 3-to-4-yard row below totals 0.9 and leaves 10%.
					fFormationStopRunPercent = 0.0f;
					fFormationStopQuickPassPercent = 0.6f;
					fFormationStopDownfieldPassPercent = 0.1f;

					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0.2f;
					fPlayTypeStopQuickPassPercent = 0.5f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0.15f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0.1f;  
				} else if (iDistance < 5) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.1f;
					fFormationStopRunPercent = 0.0f;
					fFormationStopQuickPassPercent = 0.4f;
					fFormationStopDownfieldPassPercent = 0.4f;

					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0.1f;
					fPlayTypeStopQuickPassPercent = 0.4f;
					fPlayTypeStopMediumPassPercent = 0.15f;
					fPlayTypeStopMediumPassBlitzPercent = 0.15f;
					fPlayTypeStopDeepPassPercent = 0.1f;
					fPlayTypeStopDeepPassBlitzPercent = 0.1f;  
				} else if (iDistance < 8) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.1f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0.3f;
					fFormationStopDownfieldPassPercent = 0.5f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0.2f;
					fPlayTypeStopMediumPassPercent = 0.25f;
					fPlayTypeStopMediumPassBlitzPercent = 0.25f;
					fPlayTypeStopDeepPassPercent = 0.15f;
					fPlayTypeStopDeepPassBlitzPercent = 0.15f;  
				} else {
					// FORMATIONS
					fFormationStraightUpPercent = 0f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0.9f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0.1f;
					fPlayTypeStopMediumPassBlitzPercent = 0.1f;
					fPlayTypeStopDeepPassPercent = 0.3f;
					fPlayTypeStopDeepPassBlitzPercent = 0.3f;  
					fPlayTypePreventPercent = 0.2f;
				}
			}
			break;
			
		// BlitzOften has no goal-line case on 1st down. Every row except 2nd and under 3 leaves at
		// least 30% of the formation draw to the Blitz remainder, and the two blitz calls hold the
		// largest share of pass coverage in every row.
		case EDefensiveStrategy.BlitzOften:
			//================================================================================================
			// Blitz Often is designed to defend pass. They will take run well still, but it's not their strength
			// because if they get bad yardage they usually get a quick hit
			//================================================================================================
			if (iDown == 1) {
				// FORMATIONS
				fFormationStraightUpPercent = 0.7f;
				fFormationStopRunPercent = 0f;
				fFormationStopQuickPassPercent = 0f;
				fFormationStopDownfieldPassPercent = 0f;
				
				// PLAYS
				fPlayTypeGoalLinePercent = 0f;
				fPlayTypeStopRunPercent= 0f;
				fPlayTypeBalancePercent = 0.2f;
				fPlayTypeStopQuickPassPercent = 0f;
				fPlayTypeStopMediumPassPercent = 0f;
				fPlayTypeStopMediumPassBlitzPercent = 0.4f;
				fPlayTypeStopDeepPassPercent = 0f;
				fPlayTypeStopDeepPassBlitzPercent = 0.4f;
				fPlayTypePreventPercent = 0f;  
			}
			else if (iDown == 2) {
				// FORMATIONS
				if (iDistance < 3) {
					fFormationStraightUpPercent = 0.45f;
					fFormationStopRunPercent = 0.45f;
					fFormationStopQuickPassPercent = 0.1f;
					fFormationStopDownfieldPassPercent = 0f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent= 0f;
					fPlayTypeBalancePercent = 0.5f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0.25f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0.25f;
					fPlayTypePreventPercent = 0f;  
				}
				else if (iDistance < 8) {
					fFormationStraightUpPercent = 0.7f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent= 0f;
					fPlayTypeBalancePercent = 0.2f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0.4f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0.4f;
					fPlayTypePreventPercent = 0f;  
				} 
				else {
					fFormationStraightUpPercent = 0f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0.3f;
					fFormationStopDownfieldPassPercent = 0.3f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent= 0f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0.3f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0.35f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0.35f;
					fPlayTypePreventPercent = 0f;  
				}
			}
			else {            
				// FORMATIONS
				if (iDistance < 3) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.7f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0.2f;
					fPlayTypeBalancePercent = 0.2f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0.3f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0.3f;  
				} else if (iDistance < 5) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.7f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0.0f;

					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0.1f;
					fPlayTypeBalancePercent = 0.1f;
					fPlayTypeStopQuickPassPercent = 0.3f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0.25f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0.25f;  
				} else if (iDistance < 8) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.3f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0.1f;
					fFormationStopDownfieldPassPercent = 0.3f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0.2f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0.5f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0.3f;
				} else {
					// FORMATIONS
					fFormationStraightUpPercent = 0f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0.5f;
					
					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0.25f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0.65f;  
					fPlayTypePreventPercent = 0.1f;
				}
			}
			break;
		    
		// Prevent rows with fewer than 8 yards put 75% on the prevent call and 75% on the
		// StopDownfieldPass formation, with StraightUp taking the other 25% of formations and
		// medium and deep stops splitting the remaining calls.
		case EDefensiveStrategy.Prevent:
			if (iDown == 1) {
				// FORMATIONS
				fFormationStraightUpPercent = 0.25f;
				fFormationStopRunPercent = 0f; 
				fFormationStopQuickPassPercent = 0f;
				fFormationStopDownfieldPassPercent = 0.75f;
				
				// PLAYS
				fPlayTypeGoalLinePercent = 0f;
				fPlayTypeStopRunPercent = 0f;
				fPlayTypeBalancePercent = 0f;
				fPlayTypeStopQuickPassPercent = 0f;
				fPlayTypeStopMediumPassPercent = 0.1f;
				fPlayTypeStopMediumPassBlitzPercent = 0f;
				fPlayTypeStopDeepPassPercent = 0.15f;
				fPlayTypeStopDeepPassBlitzPercent = 0f;
				fPlayTypePreventPercent =  0.75f;
				if (fieldGoalRange && (iDistance < 3)) {
					fPlayTypeGoalLinePercent = 0.2f;
					fPlayTypeBalancePercent = 0.3f;
					fPlayTypeStopQuickPassPercent = 0.2f;
					fPlayTypeStopMediumPassPercent = 0.3f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypePreventPercent =  0f;
				}
			}
			else if (iDown == 2) {
				if (iDistance < 8) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.25f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0.75f;

					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0.1f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0.15f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;
					fPlayTypePreventPercent =  0.75f;
				} 
				if (iDistance > 7) {
					fPlayTypePreventPercent = fPlayTypePreventPercent + fPlayTypeStopMediumPassPercent;
					fPlayTypeStopMediumPassPercent = 0f;
				}
			}
			else {            
				if (iDistance < 8) {
					// FORMATIONS
					fFormationStraightUpPercent = 0.25f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 0.75f;

					// PLAYS
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0.1f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0.15f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;
					fPlayTypePreventPercent =  0.75f;
				}
				if (iDistance > 7) {
					fPlayTypePreventPercent = fPlayTypePreventPercent + fPlayTypeStopMediumPassPercent;
					fPlayTypeStopMediumPassPercent = 0f;
				}
			}
			break;
		}
		
		// In field goal range there is no deep field to defend, so fold deep coverage into the medium zone
		if (fieldGoalRange) {
			// Deep and prevent weight is added to medium, and deep-blitz to medium-blitz, before
			// the deep values are cleared, so the total is kept. With under 6 yards, half of the
			// moved deep-plus-prevent weight goes on to quick. Example, LookPass 3rd and goal from
			// the 4: medium 0.15 gains 0.1 to 0.25, then 0.05 moves to quick (0.4 to 0.45), and
			// medium-blitz 0.15 gains 0.1 to 0.25.
			fPlayTypeStopMediumPassPercent = fPlayTypeStopMediumPassPercent + fPlayTypeStopDeepPassPercent;
			fPlayTypeStopMediumPassPercent = fPlayTypeStopMediumPassPercent + fPlayTypePreventPercent;
			fPlayTypeStopMediumPassBlitzPercent = fPlayTypeStopMediumPassBlitzPercent + fPlayTypeStopDeepPassBlitzPercent;
			
			if ((iDistance < 6) && ((fPlayTypeStopDeepPassPercent + fPlayTypePreventPercent) > 0f)) {
				fPlayTypeStopQuickPassPercent = fPlayTypeStopQuickPassPercent + ((fPlayTypeStopDeepPassPercent + fPlayTypePreventPercent) * 0.5f);
				fPlayTypeStopMediumPassPercent = fPlayTypeStopMediumPassPercent - ((fPlayTypeStopDeepPassPercent + fPlayTypePreventPercent) * 0.5f);
			}
			// Cleared only after the half-shift above has read them; clearing first would drop
			// that moved weight from the draw.
			fPlayTypeStopDeepPassPercent = 0f;
			fPlayTypePreventPercent = 0f;
			fPlayTypeStopDeepPassBlitzPercent = 0f;
			
			// Short yardage near the goal line leans toward the goal line defense
			if (iDistance < 3) {
				fPlayTypeGoalLinePercent = fPlayTypeGoalLinePercent + (fPlayTypeStopRunPercent * 0.75f);
				fPlayTypeStopRunPercent = fPlayTypeStopRunPercent * 0.25f;
			}
			else if (iDistance < 5) {
				fPlayTypeGoalLinePercent = fPlayTypeGoalLinePercent + (fPlayTypeStopRunPercent * 0.25f);
				fPlayTypeStopRunPercent = fPlayTypeStopRunPercent * 0.75f;
			}
		}
		
		// Gameplan blitz frequency shifts the coverage between blitz and non-blitz calls
		if (defenseTeam.DefensiveStrategy != EDefensiveStrategy.BlitzOften) {
			// Checks the team's stored strategy, so a Vary team that resolved to BlitzOften this
			// snap is still adjusted. Lots moves 40% of each non-blitz medium and deep stop into
			// its blitz version, Extreme 75%, and None moves half of each blitz weight back; other
			// frequencies change nothing. Example, Lots with medium 0.25 and medium-blitz 0.25
			// gives 0.15 and 0.35.
			Gameplan gameplan = defenseTeam.Gameplan;
			if (gameplan != null) {
				EFrequency blitzFrequency = gameplan.BlitzFrequncy;
				if (blitzFrequency == EFrequency.Lots) {
					fPlayTypeStopMediumPassBlitzPercent = fPlayTypeStopMediumPassBlitzPercent + (fPlayTypeStopMediumPassPercent * 0.4f);
					fPlayTypeStopMediumPassPercent = fPlayTypeStopMediumPassPercent * 0.6f;
					fPlayTypeStopDeepPassBlitzPercent = fPlayTypeStopDeepPassBlitzPercent + (fPlayTypeStopDeepPassPercent * 0.4f);
					fPlayTypeStopDeepPassPercent = fPlayTypeStopDeepPassPercent * 0.6f;
				}
				else if (blitzFrequency == EFrequency.Extreme) {
					fPlayTypeStopMediumPassBlitzPercent = fPlayTypeStopMediumPassBlitzPercent + (fPlayTypeStopMediumPassPercent * 0.75f);
					fPlayTypeStopMediumPassPercent = fPlayTypeStopMediumPassPercent * 0.25f;
					fPlayTypeStopDeepPassBlitzPercent = fPlayTypeStopDeepPassBlitzPercent + (fPlayTypeStopDeepPassPercent * 0.75f);
					fPlayTypeStopDeepPassPercent = fPlayTypeStopDeepPassPercent * 0.25f;
				}
				else if (blitzFrequency == EFrequency.None) {
					fPlayTypeStopMediumPassPercent = fPlayTypeStopMediumPassPercent + (fPlayTypeStopMediumPassBlitzPercent * 0.5f);
					fPlayTypeStopMediumPassBlitzPercent = fPlayTypeStopMediumPassBlitzPercent * 0.5f;
					fPlayTypeStopDeepPassPercent = fPlayTypeStopDeepPassPercent + (fPlayTypeStopDeepPassBlitzPercent * 0.5f);
					fPlayTypeStopDeepPassBlitzPercent = fPlayTypeStopDeepPassBlitzPercent * 0.5f;
				}
			}
		}
		
		// End of the half: defend the long pass
		if ((gameData.Scoreboard.iQuarter == 2) && (gameData.Scoreboard.iMinutesLeft == 0) && (gameData.Scoreboard.fZLineOfScrimmage > 10f)) {
			// Same clock and field limits as the offensive end-of-half rule, but with no strategy
			// test. Every weight except the StopDownfieldPass formation and the prevent call is
			// cleared; 1.1 keeps a formation draw of exactly 1.0 out of the Blitz remainder.
			if (((gameData.Scoreboard.iSecondsLeft <= 5) && gameData.Scoreboard.fZLineOfScrimmage < 80f) ||
			    ((gameData.Scoreboard.iSecondsLeft <= 10) && gameData.Scoreboard.fZLineOfScrimmage < 50f)) {
				fFormationStraightUpPercent = 0f;
				fFormationStopRunPercent = 0f;
				fFormationStopQuickPassPercent = 0f;
				fFormationStopDownfieldPassPercent = 1.1f;
				fPlayTypeGoalLinePercent = 0f;
				fPlayTypeStopRunPercent = 0f;
				fPlayTypeBalancePercent = 0f;
				fPlayTypeStopQuickPassPercent = 0f;
				fPlayTypeStopMediumPassPercent = 0f;
				fPlayTypeStopMediumPassBlitzPercent = 0f;
				fPlayTypeStopDeepPassPercent = 0f;
				fPlayTypeStopDeepPassBlitzPercent = 0f;
				fPlayTypePreventPercent = 1.1f;
			}
		}
		// End of the game with the lead: defend the long pass
		if ((gameData.Scoreboard.iQuarter == 4) && (gameData.Scoreboard.iMinutesLeft == 0) && (gameData.Scoreboard.iSecondsLeft <= 10)) {
			// deltaScore is the defense's lead; a lead of more than 3 uses the 75 and 85 limits
			// and a lead of 3 or less uses 55 and 75, the same limits that send a trailing offense
			// deep, so both choosers switch on the same snaps when neither side audibles.
			float deltaScore = -gameData.GetDeltaScoreForOffense();
			if (deltaScore > 0f) {
				if (deltaScore > 3f) {
					if ((gameData.Scoreboard.fZLineOfScrimmage < 75f) || ((gameData.Scoreboard.iSecondsLeft <= 5) && (gameData.Scoreboard.fZLineOfScrimmage < 85f))) {
						fFormationStraightUpPercent = 0f;
						fFormationStopRunPercent = 0f;
						fFormationStopQuickPassPercent = 0f;
						fFormationStopDownfieldPassPercent = 1.1f;
						fPlayTypeGoalLinePercent = 0f;
						fPlayTypeStopRunPercent = 0f;
						fPlayTypeBalancePercent = 0f;
						fPlayTypeStopQuickPassPercent = 0f;
						fPlayTypeStopMediumPassPercent = 0f;
						fPlayTypeStopMediumPassBlitzPercent = 0f;
						fPlayTypeStopDeepPassPercent = 0f;
						fPlayTypeStopDeepPassBlitzPercent = 0f;
						fPlayTypePreventPercent = 1.1f;
					}
				}
				else if ((gameData.Scoreboard.fZLineOfScrimmage < 55f) || ((gameData.Scoreboard.iSecondsLeft <= 5) && (gameData.Scoreboard.fZLineOfScrimmage < 75f))) {
					fFormationStraightUpPercent = 0f;
					fFormationStopRunPercent = 0f;
					fFormationStopQuickPassPercent = 0f;
					fFormationStopDownfieldPassPercent = 1.1f;
					fPlayTypeGoalLinePercent = 0f;
					fPlayTypeStopRunPercent = 0f;
					fPlayTypeBalancePercent = 0f;
					fPlayTypeStopQuickPassPercent = 0f;
					fPlayTypeStopMediumPassPercent = 0f;
					fPlayTypeStopMediumPassBlitzPercent = 0f;
					fPlayTypeStopDeepPassPercent = 0f;
					fPlayTypeStopDeepPassBlitzPercent = 0f;
					fPlayTypePreventPercent = 1.1f;
				}
			}
		}

		
		// One draw against the cumulative formation weights in the order StraightUp, StopRun,
		// StopQuickPass, StopDownfieldPass; anything past their sum is Blitz.
		float fRandom = Random.Range(0f, 1f);
		if (fRandom < fFormationStraightUpPercent) {
			defensivePlay.defensiveFormation = EDefensiveFormation.StraightUp;
		} else if (fRandom < fFormationStraightUpPercent + fFormationStopRunPercent) {
			defensivePlay.defensiveFormation = EDefensiveFormation.StopRun;
		} else if (fRandom < fFormationStraightUpPercent + fFormationStopRunPercent + fFormationStopQuickPassPercent) {
			defensivePlay.defensiveFormation = EDefensiveFormation.StopQuickPass;
		} else if (fRandom < fFormationStraightUpPercent + fFormationStopRunPercent + fFormationStopQuickPassPercent + fFormationStopDownfieldPassPercent) {
			defensivePlay.defensiveFormation = EDefensiveFormation.StopDownfieldPass;
		} else {
			defensivePlay.defensiveFormation = EDefensiveFormation.Blitz;
		}
		
		// A second, independent draw against the nine play-type weights in the order listed;
		// anything past the first eight, including what is left when the weights total less than
		// 1, goes to Prevent.
		fRandom = Random.Range(0f, 1f);
		if (fRandom < fPlayTypeGoalLinePercent) {
			defensivePlay.defensivePlayType = EDefensivePlayType.GoalLine;
		} else if (fRandom < fPlayTypeGoalLinePercent + fPlayTypeStopRunPercent) {
			defensivePlay.defensivePlayType = EDefensivePlayType.StopRun;
		} else if (fRandom < fPlayTypeGoalLinePercent + fPlayTypeStopRunPercent + fPlayTypeBalancePercent) {
			defensivePlay.defensivePlayType = EDefensivePlayType.Balanced;
		} else if (fRandom < fPlayTypeGoalLinePercent + fPlayTypeStopRunPercent + fPlayTypeBalancePercent + fPlayTypeStopQuickPassPercent) {
			defensivePlay.defensivePlayType = EDefensivePlayType.StopQuickPass;
		} else if (fRandom < fPlayTypeGoalLinePercent + fPlayTypeStopRunPercent + fPlayTypeBalancePercent + fPlayTypeStopQuickPassPercent + fPlayTypeStopMediumPassPercent) {
			defensivePlay.defensivePlayType = EDefensivePlayType.StopMediumPass;
		} else if (fRandom < fPlayTypeGoalLinePercent + fPlayTypeStopRunPercent + fPlayTypeBalancePercent + fPlayTypeStopQuickPassPercent + fPlayTypeStopMediumPassPercent + fPlayTypeStopMediumPassBlitzPercent) {
			defensivePlay.defensivePlayType = EDefensivePlayType.StopMediumPassBlitz;
		} else if (fRandom < fPlayTypeGoalLinePercent + fPlayTypeStopRunPercent + fPlayTypeBalancePercent + fPlayTypeStopQuickPassPercent + fPlayTypeStopMediumPassPercent + fPlayTypeStopMediumPassBlitzPercent + fPlayTypeStopDeepPassPercent) {
			defensivePlay.defensivePlayType = EDefensivePlayType.StopDeepPass;
		} else if (fRandom < fPlayTypeGoalLinePercent + fPlayTypeStopRunPercent + fPlayTypeBalancePercent + fPlayTypeStopQuickPassPercent + fPlayTypeStopMediumPassPercent + fPlayTypeStopMediumPassBlitzPercent + fPlayTypeStopDeepPassPercent + fPlayTypeStopDeepPassBlitzPercent) {
			defensivePlay.defensivePlayType = EDefensivePlayType.StopDeepPassBlitz;
		} else {
			defensivePlay.defensivePlayType = EDefensivePlayType.Prevent;
		}
		
		// BLITZ CHECKS
		if (defensivePlay.defensivePlayType == EDefensivePlayType.StopMediumPassBlitz || defensivePlay.defensivePlayType == EDefensivePlayType.StopDeepPassBlitz) {
			// A blitz call replaces the drawn formation with Blitz 85% of the time; otherwise the
			// formation from the first draw stays.
			fRandom = Random.Range(0f, 1f);
			if (fRandom < 0.85f) {
				defensivePlay.defensiveFormation = EDefensiveFormation.Blitz;
			}
		}
	}
	
	//==========================================
	// IsThisPlayCombinationABadMatchupForTheOffense
	//==========================================
	public static bool IsThisPlayCombinationABadMatchupForTheOffense(EOffensiveStrategy offensiveStrategy, OffensivePlay offensivePlay, DefensivePlay defensivePlay)
	{
		// Conservative and Aggressive offenses never report a bad matchup. For the others, a run
		// is bad against goal line or run stops, a quick pass against quick-pass stops, and a
		// medium or deep pass against any medium, deep or prevent call, blitz or not; any other
		// play type returns false.
		if (offensiveStrategy == EOffensiveStrategy.Conservative || offensiveStrategy == EOffensiveStrategy.Aggressive) {
			// Conservative OR Aggressive don't care
			return false;
		}
		
		bool bBadMatchup = false;
		
		switch(offensivePlay.offensivePlayType)
		{
		case EOffensivePlayType.Run:
			if ((defensivePlay.defensivePlayType == EDefensivePlayType.GoalLine) || (defensivePlay.defensivePlayType == EDefensivePlayType.StopRun)) {
				bBadMatchup = true;
			}
			break;
		case EOffensivePlayType.QuickPass:
			if (defensivePlay.defensivePlayType == EDefensivePlayType.StopQuickPass) {
				bBadMatchup = true;
			}
			break;
		case EOffensivePlayType.MediumPass:
		case EOffensivePlayType.DeepPass:
			if ((defensivePlay.defensivePlayType == EDefensivePlayType.StopMediumPass) ||
			    (defensivePlay.defensivePlayType == EDefensivePlayType.StopMediumPassBlitz) ||
			    (defensivePlay.defensivePlayType == EDefensivePlayType.StopDeepPass) ||
			    (defensivePlay.defensivePlayType == EDefensivePlayType.StopDeepPassBlitz) ||
			    (defensivePlay.defensivePlayType == EDefensivePlayType.Prevent)) {
				bBadMatchup = true;
			}
			break;
		}
		
		return bBadMatchup;
	}
	
	//==========================================
	// IsThisPlayCombintationABadMatchupForTheDefense
	//==========================================
	public static bool IsThisPlayCombintationABadMatchupForTheDefense(EDefensiveStrategy defensiveStrategy, OffensivePlay offensivePlay, DefensivePlay defensivePlay)
	{
		// Prevent defenses never report a bad matchup. A run is bad against any medium, deep or
		// prevent call, a quick pass only against Prevent, and a medium or deep pass against goal
		// line, run stop or Balanced. This is not the mirror of the offensive check; for example,
		// a run against Balanced counts as bad for neither side.
		if (defensiveStrategy == EDefensiveStrategy.Prevent) {
			return false;
		}
		
		bool bBadMatchup = false;
		
		switch(offensivePlay.offensivePlayType)
		{
		case EOffensivePlayType.Run:
			if ((defensivePlay.defensivePlayType == EDefensivePlayType.StopMediumPass) ||
			    (defensivePlay.defensivePlayType == EDefensivePlayType.StopMediumPassBlitz) || (defensivePlay.defensivePlayType == EDefensivePlayType.StopDeepPass) || (defensivePlay.defensivePlayType == EDefensivePlayType.StopDeepPassBlitz) ||
			    (defensivePlay.defensivePlayType == EDefensivePlayType.Prevent)) {
				bBadMatchup = true;
			}
			break;
		case EOffensivePlayType.QuickPass:
			if ((defensivePlay.defensivePlayType == EDefensivePlayType.Prevent)) {
				bBadMatchup = true;
			}
			break;
		case EOffensivePlayType.MediumPass:
		case EOffensivePlayType.DeepPass:
			if ((defensivePlay.defensivePlayType == EDefensivePlayType.GoalLine) || (defensivePlay.defensivePlayType == EDefensivePlayType.StopRun) || (defensivePlay.defensivePlayType == EDefensivePlayType.Balanced)) {
				bBadMatchup = true;
			}
			break;
		}
		
		return bBadMatchup;
	}
	
	//================================
	// EnsureOffensivePlaycallMakesSenseForNineOnNineFootball
	//================================
	public static bool EnsureOffensivePlaycallMakesSenseForNineOnNineFootball(FieldingManager fieldingManager, ref OffensivePlay offensivePlay)
	{
		bool bWasChanged = false;
		
		// Only an outside run carried by the flex back is checked: the player in that on-field
		// slot is looked up by ID, and a SpeedRating below iRBSpeedPrettyFastThreshold turns the
		// run up the middle. Example: a rating of 6 changes the play and returns true; a rating of
		// 7, or any other play, returns false with the play unchanged.
		if (offensivePlay.offensivePlayType == EOffensivePlayType.Run && offensivePlay.offensivePositionRunnerOrReceiver == EOnFieldOffensivePosition.RBFlex && offensivePlay.runType != ERunType.UpMiddle) {
			string strOffensivePlayerID = fieldingManager.GetOffensivePlayerIDForOnFieldPosition(EOnFieldOffensivePosition.RBFlex);
			PlayerData playerData = AppManager.Instance.PlayerDataList.getByID(strOffensivePlayerID);
			if (playerData.SpeedRating < iRBSpeedPrettyFastThreshold) {
				offensivePlay.runType = ERunType.UpMiddle;
				bWasChanged = true;
			}
		}         
		
		return bWasChanged;
	}
	
	//================================
	// ShouldQBTakeAKnee
	//================================
	public static bool ShouldQBTakeAKnee(GameData gameData) {
		// Every test must hold: 4th quarter, offense ahead, under a minute shown, stored strategy
		// not Aggressive, seconds below 20 times (4 minus the down), and the ball beyond the
		// offense's 10. Example: leading on 2nd down with 39 seconds gives 39 < 40, so the offense
		// kneels; with 41 seconds, or on 4th down where the limit is 0, it does not.
		if ((gameData.Scoreboard.iQuarter == 4) && (gameData.GetDeltaScoreForOffense() > 0) && (gameData.Scoreboard.iMinutesLeft == 0) &&
		    (gameData.OffenseTeam().OffensiveStrategy != EOffensiveStrategy.Aggressive) &&
		    (gameData.Scoreboard.iSecondsLeft < (iExpectedSecondsMinimumForTakeAKnee * (4-gameData.Scoreboard.iDown))) && (gameData.Scoreboard.fZLineOfScrimmage > 10f)) {
			return true;
		}
		
		return false;
	}
}
