/*
 * Runs the gameplay state machine. SetGameState is where the current EGameState changes: it does
 * exit work for the state being left, stores the new state, runs that state's entry work and then
 * raises OnGameStateChange. On a user's turn, entry work mostly opens a HUDController dialog, and
 * that dialog's callback moves the machine on. When bSimCurrentTurn is set, entry work skips
 * presentation and raises bDoSimUpdateForThisState instead. Play states build plays, run the
 * instant sim and apply results, kick and punt states simulate outright, and end-of-game states
 * settle rewards, progression and saves. Shared fields such as offensivePlay, activePlayMiscData,
 * fTimer and reward carry data between entries.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;
using System.Collections.Generic;
using GameServer;

///The Main Class/State Engine that runs the football gameplay. Virtually all of the game instructions are sent through here somehow
public partial class GameplayManager : MonoBehaviour
{
    ///Sets up the main game state. This controls the main game state engine which is where the main logic
    private void SetGameState(EGameState newGameState)
    {
        // The state is captured before gameState is overwritten. It drives the exit switch just
        // below and is passed as the previous state to OnGameStateChange at the very end, so
        // handlers see both ends of the transition.
        EGameState lastState = gameState;
 
        //Clean up exit stuff if coming from a state which may have disallowed it
        HUDController.Instance.EnableOrDisableExitButton(false);

        // Handle special cases that go from the old state
        switch (lastState)
        {
            // Leaving PostPlay always runs HandlePlayEnd, whatever the next state is. Every
            // transition out of post-play therefore goes through that end-of-play handling before
            // the new state's entry work runs, whether it leads to another play, a kick, a dialog
            // or end of game.
            case EGameState.PostPlay:
            {
                HandlePlayEnd();
                break;
            }

            // Leaving the resume state that PostPlay saves under zeroes fTimer. No countdown from
            // that path carries into the next state, and the states that need a timer, such as
            // PrePlay and PostPlay, set their own value in their entry work below.
            case EGameState.PostPlaySaveResume:
            {
                fTimer = 0.0f;
                break;
            }
        }
        

        // Go to new state
        gameState = newGameState;

        // Initialize Values that get set at the time of entering the new state.
        // Yes, we could do this inline with the code that really needs it, but this approach forces us to be more mindful of what value does with. 
        // Given that we have a state machine, we certainly want to be very mindful of value updates.
        switch (gameState)
        {
            //--------------------------------------------------------------------------------------------------------------  DebugState
            // If we get into this state, it is an error case. We should make it easy to tell and get back to a good state quickly though
            case EGameState.DebugState:
            {
                break;
            }

	        //--------------------------------------------------------------------------------------------------------------  SelectingOffensiveStrategy
			case EGameState.SelectingOffensiveStrategy:
            {
                // In the college overtime matchup every entry into offensive strategy selection
                // first puts the ball at a fixed spot: the field's horizontal center at z 75. The
                // code then resets the set of downs from that ball, sets the defense to Vary and
                // saves. This happens for user and sim turns alike, before the branch that decides
                // whether to show a dialog.
                if (activeGame.Matchup == MatchType.CollegeOT)
                {
                    //Setup ball info
                    activeGame.Scoreboard.fXLineOfScrimmage = fFieldCenterX;
                    // The float z position and the integer statistical spots are both set to 75,
                    // so the physical ball position and the yard bookkeeping agree. The
                    // end-of-play x and z are copied from the line of scrimmage a few lines down,
                    // so both pairs of fields describe the same spot when downs are reset.
                    activeGame.Scoreboard.fZLineOfScrimmage = 75.0f;
                    activeGame.Scoreboard.iStatisticalSpotLineOfScrimmage = 75;
                    activeGame.Scoreboard.iStatisticalSpotEndOfPlay = 75;
                    fieldingManager.Ball.InitPosition(new Vector3(fFieldCenterX, 0.0f, 75.0f));
                    activeGame.Scoreboard.fXEndOfPlay = activeGame.Scoreboard.fXLineOfScrimmage;
                    activeGame.Scoreboard.fZEndOfPlay = activeGame.Scoreboard.fZLineOfScrimmage;

                    //Setup Down/First down info
                    activeGame.Scoreboard.ResetForBeginningOfNewSetOfDowns(fieldingManager.Ball);

                    // Disable showing Defensive Strategy
                    activeGame.DefenseTeam().DefensiveStrategy = EDefensiveStrategy.Vary;

                    // The save passes the current state (SelectingOffensiveStrategy) along with
                    // the freshly placed ball and reset downs, so the stored attributes reflect
                    // the overtime starting spot.
                    SilentSaveAllGameAttributes(gameState, false);
                }

                //If this isn't the opponent's turn, show the state
                if (bSimCurrentTurn == false)
                {
                    // This turns the exit button back on after the top of SetGameState disabled it
                    // for every transition. Among the cases here, only the offensive strategy,
                    // fourth down, kickoff and conversion selections turn it on again.
                    HUDController.Instance.DimScoreboard(false);
                    HUDController.Instance.EnableOrDisableExitButton(true);

                    string sDetailText;
                    string sBody1Text;
                    string sBody2Text;
                    // Passing true asks the shared helper for offensive wording. The two body
                    // strings come back through out parameters next to the returned detail text,
                    // and the defensive selection below calls the same helper with false.
                    sDetailText = GetDetailTextForSelectingOffensiveOrDefensiveStrategy(true, out sBody1Text, out sBody2Text);

                    // The dialog gets OffensiveStrategyJustSelected as its callback. This method
                    // returns right after opening the dialog, and the user's choice continues the
                    // flow through that callback.
                    HUDController.Instance.ShowChooseOffensiveStrategyDialog(activeGame, sDetailText, sBody1Text, sBody2Text,
                                                                             OffensiveStrategyJustSelected);
                }
                else
                {
                    //Otherwise, (if this is the opponent turn) just do the sim update (handle it in one frame)
                    bDoSimUpdateForThisState = true;
                }
                break;
            }
	        //--------------------------------------------------------------------------------------------------------------  SelectingFourthDownPlay
			case EGameState.SelectingFourthDownPlay:
            {
                // Fourth-down selection counts as the start of a play, so per-play state is reset
                // and the scoreboard is prepared for the next play before any option is worked
                // out. Both the user branch and the sim branch rely on this reset.
                ResetOnStartOfPlay();
                activeGame.Scoreboard.ResetForBeginningOfNextPlay(fieldingManager.Ball);

                if (bSimCurrentTurn == false)
                {
                    HUDController.Instance.DimScoreboard(false);
                    HUDController.Instance.EnableOrDisableExitButton(true);

                    // Five flags decide which options the fourth-down dialog shows. They all start
                    // false, so any path that never sets a flag leaves that option hidden.
                    bool bOfferEndDrive = false;
                    bool bOfferFourthDownGo = false;
                    bool bOfferFGKick = false;
                    bool bOfferNormalFGDistance = false;
                    bool bOfferLongFGDistance = false;
                    // On fourth down, going for it is always offered, and distance decides between
                    // punting and kicking. At or past fFieldGoalMinLineOfScrimmage, only the
                    // normal-range kick is offered and punting is not. Short of that line, punting
                    // is offered, and a long kick is added once fZLineOfScrimmage reaches
                    // fLongFieldGoalMinLineOfScrimmage. bOfferFGKick stays false on this path.
                    if (activeGame.Scoreboard.iDown == 4)
                    {
                        bOfferFourthDownGo = true;
                        if (activeGame.Scoreboard.fZLineOfScrimmage >= fFieldGoalMinLineOfScrimmage)
                        {
                            bOfferNormalFGDistance = true;
                            bOfferEndDrive = false;          // can't punt if it is close range fg
                        }
                        else
                        {
                            bOfferEndDrive = true;          // Can punt if fg is long range
                            if (activeGame.Scoreboard.fZLineOfScrimmage >= fLongFieldGoalMinLineOfScrimmage)
                            {
                                bOfferLongFGDistance = true;
                            }
                        }
                    }
                    else
                    {
                        // On any other down, this dialog offers a field-goal kick instead of the
                        // go-or-punt choice, with punting turned off. The same two thresholds set
                        // the range flag, and because of the else-if at most one range flag ends
                        // up true, just as in the fourth-down branch.
                        bOfferFGKick = true;
                        bOfferEndDrive = false;
                        if (activeGame.Scoreboard.fZLineOfScrimmage >= fFieldGoalMinLineOfScrimmage)
                        {
                            bOfferNormalFGDistance = true;
                        }
                        else if (activeGame.Scoreboard.fZLineOfScrimmage >= fLongFieldGoalMinLineOfScrimmage)
                        {
                            bOfferLongFGDistance = true;
                        }
                    }

                    //Setup ball info
                    activeGame.Scoreboard.iStatisticalSpotLineOfScrimmage = activeGame.Scoreboard.iStatisticalSpotEndOfPlay;

                    // Set the Yards to go if going for it, the assumption is that field goals and punt are not applicable given the situation 
                    // (i.e. backed up to own 1 yard line) so a yards to go summary can be shown.
                    activeGame.Scoreboard.iToGo = activeGame.Scoreboard.iStatisticalSpotFirstDownMarker - activeGame.Scoreboard.iStatisticalSpotLineOfScrimmage;
                    // iToGo is the first-down marker minus the line of scrimmage. For example, a
                    // marker at 45 and a scrimmage spot at 38 give 7. A marker at or behind the
                    // scrimmage spot gives 0 or less, and that case is forced to 10, so the
                    // summary never shows a distance that is not positive.
                    if (activeGame.Scoreboard.iToGo <= 0)
                    {
                        // Strip the negative, possible, or 0 to go to a postive value
                        activeGame.Scoreboard.iToGo = 10;
                    }

                    // The six texts default to empty, so the dialog always gets a real string for
                    // options that are not offered. Only the two helper calls below overwrite
                    // them.
                    string sFGDetailText = String.Empty;
                    string sFGOfferText = String.Empty;
                    string sFGOfferText2 = String.Empty;

                    string sPuntDetailText = String.Empty;
                    string sPuntOfferText = String.Empty;
                    string sPuntOfferText2 = String.Empty;

                    // Go ahead and check for these FG values
                    if (bOfferNormalFGDistance || bOfferLongFGDistance)
                    {
                        // The field-goal helper returns the detail text and fills both offer texts
                        // through out parameters. It is called whenever either range flag is set,
                        // and not when both are false.
                        sFGDetailText = this.GetDetailTextForFourthDownChoiceFieldGoals(out sFGOfferText, out sFGOfferText2);
                    }

                    // Interleague OT games never punt.
                    if (activeGame.Matchup == MatchType.CollegeOT)
                    {
                        // Punting is cleared here, after the field-goal texts are built but before
                        // the punt check. In this matchup the punt helper is therefore never
                        // called, and its three texts stay empty.
                        bOfferEndDrive = false;
                    }

                    // Check punt values if they are even being offered
                    if (bOfferEndDrive)
                    {
                        // The punt helper fills its detail and two offer texts only when punting
                        // survived both the distance rules and the matchup override above.
                        sPuntDetailText = this.GetDetailTextForFourthDownChoicePunts(out sPuntOfferText, out sPuntOfferText2);
                    }

                    // All option flags and texts go to the HUD in one call.
                    // FourthDownPlayJustSelected is the callback that continues the flow once the
                    // user picks an option.
                    HUDController.Instance.ShowChooseFourthDownPlayDialog(
                        activeGame, bOfferEndDrive, bOfferFourthDownGo, bOfferFGKick, 
                        bOfferNormalFGDistance, bOfferLongFGDistance, sFGDetailText, sFGOfferText, sFGOfferText2, 
                        sPuntDetailText, sPuntOfferText, sPuntOfferText2, 
                        FourthDownPlayJustSelected);
                }
                else
                {
                    //Otherwise, (if this is the opponent turn) just do the sim update (handle it in one frame)
                    bDoSimUpdateForThisState = true;
                }
                break;
            }

	        //--------------------------------------------------------------------------------------------------------------  SelectingKickoff
			case EGameState.SelectingKickoff:
            {
                if (bSimCurrentTurn == false)
                {
                    HUDController.Instance.DimScoreboard(false);
                    HUDController.Instance.EnableOrDisableExitButton(true);

                    // The kickoff choice needs only the game and the KickoffJustSelected callback.
                    // Unlike the conversion state, no scoreboard spot is set when entering this
                    // state.
                    HUDController.Instance.ShowChooseKickoffDialog(activeGame, KickoffJustSelected);
                }
                else
                {
                    //Otherwise, (if this is the opponent turn) just do the sim update (handle it in one frame)
                    bDoSimUpdateForThisState = true;
                }
                break;
            }
	        //--------------------------------------------------------------------------------------------------------------  SelectingConversion
			case EGameState.SelectingConversion:
            {
                if (bSimCurrentTurn == false)
                {
                    // On the user's branch, both the scrimmage spot and the end-of-play
                    // statistical spot are set to 98 before the conversion dialog opens. The sim
                    // branch leaves these fields as they are.
                    activeGame.Scoreboard.iStatisticalSpotLineOfScrimmage = 98;
                    activeGame.Scoreboard.iStatisticalSpotEndOfPlay = 98;

                    HUDController.Instance.DimScoreboard(false);
                    HUDController.Instance.EnableOrDisableExitButton(true);
                    HUDController.Instance.ShowChooseConversionDialog(activeGame, ConversionJustSelected);
                }
                else
                {
                    //Otherwise, (if this is the opponent turn) just do the sim update (handle it in one frame)
                    bDoSimUpdateForThisState = true;
                }
                break;
            }

	        //--------------------------------------------------------------------------------------------------------------  SelectingDefensiveStrategy
			case EGameState.SelectingDefensiveStrategy:
            {
                if (bSimCurrentTurn == false)
                {
                    HUDController.Instance.DimScoreboard(false);

                    string sDetailText;
                    string sBody1Text;
                    string sBody2Text;
                    // Passing false selects the defensive wording from the shared helper. Unlike
                    // the offensive selection, this case dims nothing off and does not re-enable
                    // the exit button, so the button stays disabled from the top of the method.
                    sDetailText = GetDetailTextForSelectingOffensiveOrDefensiveStrategy(false, out sBody1Text, out sBody2Text);

                    HUDController.Instance.ShowChooseDefensiveStrategyDialog(activeGame, sDetailText, sBody1Text, sBody2Text,
                                                                             DefensiveStrategyJustSelected);
                }
                else
                {
                    //Otherwise, (if this is the opponent turn) just do the sim update (handle it in one frame)
                    bDoSimUpdateForThisState = true;
                }
                break;
            }
	        //--------------------------------------------------------------------------------------------------------------  StartOfUserTurn
			case EGameState.StartOfUserTurn:
                {
                    // Start-of-turn work is handed entirely to HandleStartOfTurn. No user or sim
                    // branch is taken in this case.
                    HandleStartOfTurn();
                    break;
                }
            //--------------------------------------------------------------------------------------------------------------  EndOfUserTurn
            case EGameState.EndOfUserTurn:
                {
                    // The two end-of-turn states share HandleEndOfTurn and differ only in the bool
                    // passed: false here, and true for NotYourTurn just below.
                    HandleEndOfTurn(false);
                    break;
                }
            //--------------------------------------------------------------------------------------------------------------  NotYourTurn
            case EGameState.NotYourTurn:
                {
                    HandleEndOfTurn(true);
                    break;
                }
            //--------------------------------------------------------------------------------------------------------------  OpponentTurnDuringCollegeOTGame
            case EGameState.OpponentTurnDuringCollegeOTGame:
                {
                    // The game and every savable attribute are fetched before the opponent's-turn
                    // dialog is shown. The request is asynchronous: this case breaks at once, and
                    // only a callback reporting ResponseStatus.NO_ERROR clears ignoreLiveUpdate
                    // and shows the dialog. On any other status nothing more happens here. The
                    // callback also uses activeGame rather than its game argument.
                    Persistence.Game.GetGameAndAttributes(activeGame, GameData.AllSavableGameAttributes,
                            (game, status) =>
                            {
                                if (status == ResponseStatus.NO_ERROR)
                                {
                                    ignoreLiveUpdate = false;
                                    HUDController.Instance.ShowLiveGameOpponentTurnDialog(activeGame);
                                }
                            });
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  PrePlay
			case EGameState.PrePlay:
            // Normal and tutorial pre-play share one setup. Later checks on gameState choose where
            // the plays come from (the strategy manager or the tutorial step) and which buttons
            // are shown.
            case EGameState.TutorialPrePlay:
                {
                    // The per-play reset and the scoreboard reset run for both user and sim turns,
                    // before any play is chosen. The play selection and instant sim below
                    // therefore start from fresh per-play state.
                    ResetOnStartOfPlay();
                    activeGame.Scoreboard.ResetForBeginningOfNextPlay(fieldingManager.Ball);

                    // Fatigue visuals and autoplay drive info are updated only on simulated turns.
                    // The user branch right after handles the scoreboard, field markers and crowd
                    // instead.
                    if (bSimCurrentTurn)
                    {
                        UpdateNumberOfFatiguedPlayersOnUsersTeamVisuals();
                        HUDController.Instance.UpdateAutoplayDriveInfo(activeGame);
                    }

                    if (bSimCurrentTurn == false)
                    {
                        //Setup scoreboard
                        HUDController.Instance.DimScoreboard(false);

                        //Setup LOS Flag
                        HUDController.Instance.SetLineOfScrimmagePosition(activeGame.Scoreboard.fZLineOfScrimmage);
                        decorationManager.EnableLineMarker(activeGame.Scoreboard.fZLineOfScrimmage);
                        // The first-down line is shown only for a location strictly between 0 and
                        // 100. For example, 99.5 shows both the HUD line and the field marker,
                        // while 100.0 or 0.0 hides both.
                        if (activeGame.Scoreboard.fFirstDownLocationNeeded > 0.0f && activeGame.Scoreboard.fFirstDownLocationNeeded < 100.0f)
                        {
                            HUDController.Instance.SetFirstDownLinePosition(activeGame.Scoreboard.fFirstDownLocationNeeded);
                            decorationManager.EnableFirstDownMarker(activeGame.Scoreboard.fFirstDownLocationNeeded);
                        }
                        else
                        {
                            HUDController.Instance.DisableFirstDownLine();
                            decorationManager.DisableFirstDownMarker();
                        }
                        // The two-point announcer call plays only on user turns, at pre-play, when
                        // the scoreboard flags the attempt.
                        if (activeGame.Scoreboard.bThisIsATwoPointConversionAttempt == true)
                        {
                            soundManager.PlayAnnouncerTheyreGoingForTwo();
                        }

                        //Setup crowd
                        crowdAI.SetVisitorState(CrowdAI.CrowdState.IDLE);
                        crowdAI.SetHomeState(CrowdAI.CrowdState.IDLE);
                    }

                    //Setup Play Recap
                    this.SetPlayRecapDownDistanceAndBallLoc();
                    // Regular pre-play shows down-and-distance text taken from the app's active
                    // game scoreboard, then picks plays from the strategy manager with the
                    // coordinator adjustment below. Tutorial pre-play skips the overlay text and
                    // takes plays from its step instead.
                    if (gameState == EGameState.PrePlay)
                    {
                        string sDownAndDistanceText = Helpers.StringUtils.GetDownAndDistanceString(AppManager.Instance.ActiveGame.Scoreboard);
                        HUDController.Instance.SetOnFieldTimerText();
                        HUDController.Instance.SetOnFieldText(sDownAndDistanceText);
                        HUDController.Instance.HideOnScreenOverlay(false);

                        // Each side's coordinator upgrade level becomes its bonus. A team with no
                        // UpgradesOwned keeps 0, which makes any reroll chance based on that side
                        // 0.
                        int iOffensivePlayBonusAdjustment = 0;
                        int iDefensivePlayBonusAdjustment = 0;
                        UpgradesOwned offensiveUpgradesOwned = activeGame.OffenseTeam().UpgradesOwned;
                        UpgradesOwned defensiveUpgradesOwned = activeGame.DefenseTeam().UpgradesOwned;
                        if (offensiveUpgradesOwned != null)
                        {
                            iOffensivePlayBonusAdjustment = offensiveUpgradesOwned.GetUpgradeLevel(EUpgradeCategory.OffensiveCoordinator);
                        }
                        if (defensiveUpgradesOwned != null)
                        {
                            iDefensivePlayBonusAdjustment = defensiveUpgradesOwned.GetUpgradeLevel(EUpgradeCategory.DefensiveCoordinator);
                        }

                        // Setup playbooks for player, taking into consideration the following cheats
                        // Offense Coordinator - Chance to bad matchup call
                        // Defense Coordinator - Chance to good matchup call
                        bool bKeepTrying = true;
                        // The reroll chance starts at 0 for this pre-play. It is raised only
                        // inside the loop, when one side's bad-matchup check matches.
                        float fChanceToParticipateInConspiracy = 0.0f;

                        // Check for offensively biased cheating, figure out the off play chance first
                        if (offensivePlayAudible.offensivePlayType != EOffensivePlayType.None)
                        {
                            // We set up the audible play last time, all we have to do here is set up the defense to react to it
                            StrategyManager.SetOffensivePlayToUseFromAudible(offensivePlayAudible, ref offensivePlay);
                            // A pending audible is used once. The offensive play is built from it,
                            // its type is reset to None so the next pre-play goes back to normal
                            // selection, and the loop is skipped so no coordinator reroll can
                            // replace the audible.
                            offensivePlayAudible.offensivePlayType = EOffensivePlayType.None;
                            
                            // whether or not an audible resulted in a biased defensive reaction was determined by the user, let this one go through
                            bKeepTrying = false;
                        }

                        // Now run plays and offensive coordinator
                        while (bKeepTrying == true)
                        {
                            // Get the current play (idea of selected by user is that this isn't set, and we figure it out here)
                            // Because this is part of the state update (i.e. value of offensivePlayType can change everytime through the while), these statements cannot be simplified
                            offensivePlayAudible.offensivePlayType = EOffensivePlayType.None;
                            // Each pass clears the audible type and asks for a fresh offensive
                            // play, then a defensive formation and play, for the current down,
                            // distance, score and time. The pair is kept unless the roll below
                            // asks for another pass.
                            StrategyManager.SetOffensivePlayForDownDistanceScoreAndTimeLeft(activeGame, ref offensivePlay);

                            // Get the current defensive formation and play
                            StrategyManager.GetDefensiveFormationAndPlayForDownDistanceScoreAndTimeLeft(activeGame, ref defensivePlay);

                            // reset to false, we accepted a play and should not try again
                            bKeepTrying = false;

                            // Check to see if we really want this play to occur
                            if (StrategyManager.IsThisPlayCombinationABadMatchupForTheOffense(activeGame.OffenseTeam().OffensiveStrategy, offensivePlay, defensivePlay) == true)
                            {
                                // A matchup that is bad for the offense sets the chance to 5% per
                                // offensive coordinator level; for example, level 3 gives 0.15.
                                // The defense check is reached only when the offense check does
                                // not match.
                                fChanceToParticipateInConspiracy = (iOffensivePlayBonusAdjustment * 0.05f);
                            }
                            else if (StrategyManager.IsThisPlayCombintationABadMatchupForTheDefense(activeGame.DefenseTeam().DefensiveStrategy, offensivePlay, defensivePlay) == true)
                            {
                                fChanceToParticipateInConspiracy = (iDefensivePlayBonusAdjustment * 0.05f);
                            }

                            // A roll of Random.Range(0, 1) below the chance sends the loop round
                            // again; at 0.15, about 15 rolls in 100 reroll. The chance is not
                            // reset between passes, so a later pass with neither bad matchup still
                            // rolls against the last chance set. At 0 the loop always stops after
                            // one pass.
                            if (UnityEngine.Random.Range(0.0f, 1.0f) < fChanceToParticipateInConspiracy)
                            {
                                bKeepTrying = true;
                            }
                        }
                    }
                    else if (gameState == EGameState.TutorialPrePlay)
                    {
                        // Tutorial pre-play takes both plays from the current TutorialStep. Each
                        // step gets its set offense and defense, with no reroll.
                        StrategyManager.SetOffensivePlayForTutorial(activeGame.TutorialStep, ref offensivePlay);
                        StrategyManager.SetDefensiveFormationAndPlayForTutorial(activeGame.TutorialStep, ref defensivePlay);
                    }

                    // Clear out old coverage assignments before setting them up for the new play
                    fieldZoneAssignments.ClearFieldZoneAssignmentsForNewPlay();

                    //Setup positions that the players should be at, in case strategy manager or sim manager want to know that info
                    fieldingManager.InitPlayerOnFieldPositionsAndPlayerIDs(activeGame, offensivePlay, defensivePlay);

                    // Check here to see if we need to remap the offensive play for some of the 9v9 cases
                    // If we do remap the play, it needs to be reinitialized
                    if (StrategyManager.EnsureOffensivePlaycallMakesSenseForNineOnNineFootball(fieldingManager, ref offensivePlay) == true)
                    {
                        // Clear out old coverage assignments before setting them up for the new play
                        fieldZoneAssignments.ClearFieldZoneAssignmentsForNewPlay();

                        // Need to update positions again because of the play remap
                        fieldingManager.InitPlayerOnFieldPositionsAndPlayerIDs(activeGame, offensivePlay, defensivePlay);
                    }

                    //Set the player field locations to make them match up for the instant sim
                    fieldingManager.InitPlayerLocations(activeGame, offensivePlay, defensivePlay);

                    //Do instant sim, gather important information
                    footballSim.DoSimForUpcomingPlay(activeGame, offensivePlay, defensivePlay, fieldingManager, fieldZoneAssignments, bSimCurrentTurn);
                    // Before the instant sim, zone assignments are cleared and on-field positions
                    // set up. If EnsureOffensivePlaycallMakesSenseForNineOnNineFootball remaps the
                    // play, both steps run again, so the positions, the player locations and the
                    // instant sim all use the final play pair. Blocking durations are then worked
                    // out from that same pair.
                    footballSim.SetHowLongDefensivePlayersCanBeBlocked(activeGame, offensivePlay, defensivePlay, fieldingManager);

                    // Player assignments, the pass target and the pass-pattern visuals are staged
                    // only on user turns. They read GetSimPlayInfo, so they must come after
                    // DoSimForUpcomingPlay above.
                    if (bSimCurrentTurn == false)
                    {
                        //Move the player field positions to their current locations
                        fieldingManager.SetOffensivePlayPlayerAssignments(offensivePlay, fieldZoneAssignments, activeGame.Scoreboard, footballSim.GetSimPlayInfo(), activeGame, defensivePlay);
                        // Defensive assignments use the same sim play info and zone assignments as
                        // the offensive call just above, so both sides line up against one
                        // simulated outcome.
                        fieldingManager.SetDefensivePlayPlayerAssignments(offensivePlay, defensivePlay, fieldZoneAssignments, activeGame.Scoreboard, footballSim.GetSimPlayInfo());
                        fieldingManager.SetPassTargetLocation(offensivePlay);
                        fieldingManager.SetPassPatternVisualsLocation(offensivePlay);

                        //Enable the pass target
                        HUDController.Instance.EnablePassTarget((offensivePlay.offensivePlayType == EOffensivePlayType.Run) ? false : true, offensivePlay.v3PassTarget);
                    }

                    //Set state at start of each play and decrement moral characters if turnover
                    InitActivePlayMiscData(offensivePlay.offensivePlayType == EOffensivePlayType.Run);

                    // Ball collision, camera, pre-play display, timer and crowd are set up for
                    // user turns only. fTimer is set to fPrePlayTime here, and the sim branch
                    // leaves it untouched.
                    if (bSimCurrentTurn == false)
                    {
                        //Set-up players/collisions/positions
                        fieldingManager.EnableBallCollisionWithPlayer(true);

                        //Update Camera
                        SetCameraForNewPlay();

                        //Enable Pre-Play Display
                        this.SetUpAndEnablePrePlayDisplay();

                        //Update Timer
                        fTimer = fPrePlayTime;

                        // Crowd Effects
                        float fVolumeLevel;
                        // The base crowd volume is loudest on fourth down or from z 95 onward, and
                        // loud on third down or from z 75. Otherwise it is soft plus a random
                        // share of fSoftCrowdVariance. For example, third down at z 40 picks
                        // fLoudCrowdVol.
                        if (activeGame.Scoreboard.iDown == 4 || activeGame.Scoreboard.fZLineOfScrimmage >= 95.0f)
                        {
                            fVolumeLevel = soundManager.fLoudestCrowdVol;
                        }
                        else if (activeGame.Scoreboard.iDown == 3 || activeGame.Scoreboard.fZLineOfScrimmage >= 75.0f)
                        {
                            fVolumeLevel = soundManager.fLoudCrowdVol;
                        }
                        else
                        {
                            fVolumeLevel = soundManager.fSoftCrowdVol + 
                                           (UnityEngine.Random.Range(0.0f, 1.0f) * soundManager.fSoftCrowdVariance);
                        }

                        // From the fourth quarter on, the offense's score gap adjusts the base
                        // volume. Within 8 points, in overtime or with under 6 minutes left, loud
                        // becomes loudest and anything quieter becomes loud. For example, third
                        // down, 4 minutes left, down by 3 turns loud into loudest. Within 8 points
                        // otherwise, the rules below apply, 9 to 14 points lifts the volume to at
                        // least fDecentCrowdVol, and a gap over 14 halves it.
                        if (activeGame.Scoreboard.iQuarter >= 4)
                        {
                            int iDelta = activeGame.GetDeltaScoreForOffense();
                            if (iDelta <= 14 && iDelta >= -14)
                            {
                                if (iDelta <= 8 && iDelta >= -8)
                                {
                                    // Close to the end of quarter 4, in which case the crowd gets very very crazy
                                    if (activeGame.Scoreboard.iQuarter > 4 || activeGame.Scoreboard.iMinutesLeft < 6)
                                    {
                                        // The exact float comparison matches a value assigned
                                        // straight from fLoudCrowdVol above, since no arithmetic
                                        // has touched it.
                                        if (fVolumeLevel == soundManager.fLoudCrowdVol)
                                        {
                                            fVolumeLevel = soundManager.fLoudestCrowdVol;
                                        }
                                        else if (fVolumeLevel < soundManager.fLoudCrowdVol)
                                        {
                                            fVolumeLevel = soundManager.fLoudCrowdVol;
                                        }
                                    }
                                    else
                                    {
                                        if (fVolumeLevel == soundManager.fLoudCrowdVol)
                                        {
                                            // Outside the final minutes, a close game puts a loud
                                            // base halfway between the loud and loudest levels,
                                            // and lifts any value under fPrettyLoudCrowdVol up to
                                            // that level.
                                            fVolumeLevel = (soundManager.fLoudestCrowdVol + soundManager.fLoudCrowdVol) / 2.0f;
                                        }
                                        else if (fVolumeLevel < soundManager.fPrettyLoudCrowdVol)
                                        {
                                            fVolumeLevel = soundManager.fPrettyLoudCrowdVol;
                                        }
                                    }
                                }
                                else
                                {
                                    if (fVolumeLevel < soundManager.fDecentCrowdVol)
                                    {
                                        fVolumeLevel = soundManager.fDecentCrowdVol;
                                    }
                                }
                            }
                            else
                            {
                                // A gap of more than 14 points either way halves the crowd volume.
                                // The floor check below can lift it back to fSoftCrowdVol.
                                fVolumeLevel = fVolumeLevel * 0.5f;
                            }
                        }

                        // Make sure we're not too soft for the background crowd
                        if (fVolumeLevel < soundManager.fSoftCrowdVol)
                        {
                            // The floor is applied after every adjustment, so halving never leaves
                            // the background crowd under fSoftCrowdVol.
                            fVolumeLevel = soundManager.fSoftCrowdVol;
                        }

                        // Set the background crowd volume for play
                        soundManager.StartBackgroundCrowd(fVolumeLevel, true);
                    }

                    //Set Play Recap settings for new play
                    fieldingManager.UpdateLocalInfoForNewPlay(activeGame, offensivePlay, activePlayMiscData, footballSim);

                    // Run plays get the cut buttons and no pass buttons. Pass plays get the pass
                    // buttons, with -1 as the last argument in regular play and the tutorial step
                    // number for tutorial steps 0, 1 and 3.
                    if (bSimCurrentTurn == false)
                    {
                        //Show play buttons
                        if (offensivePlay.offensivePlayType == EOffensivePlayType.Run)
                        {
                            // The third argument tells the cut buttons whether this is tutorial
                            // pre-play. The second comes from user data, just like the
                            // second-to-last argument of the regular pass-button call.
                            HUDController.Instance.ShowCutButtons(this.CutButtonPressed, 
                                                                  AppManager.Instance.UserData.ShouldRestrictInstructionTextWithPassOrRunButtons(),
                                                                  gameState == EGameState.TutorialPrePlay);
                            HUDController.Instance.HidePassButtons();
                        }
                        else
                        {
                            if (gameState == EGameState.PrePlay)
                            {
                                HUDController.Instance.HideCutButtons();
                                // Regular pass plays show the pass buttons with the user-data
                                // setting and -1 as the step.
                                HUDController.Instance.ShowPassButtons(PassToTargetPressed, QBReadPressed, AppManager.Instance.UserData.ShouldRestrictInstructionTextWithPassOrRunButtons(), -1);
                            }
                            else if (gameState == EGameState.TutorialPrePlay)
                            {
                                HUDController.Instance.HideCutButtons();
                                // Tutorial steps 0 and 3 pass false with their step number, and
                                // step 1 passes true with its step number. Any other step, such as
                                // 2, gets false and -1 like regular play.
                                if (activeGame.TutorialStep == 0 || activeGame.TutorialStep == 3)
                                {
                                    HUDController.Instance.ShowPassButtons(PassToTargetPressed, QBReadPressed, false, activeGame.TutorialStep);
                                }
                                else if (activeGame.TutorialStep == 1)
                                {
                                    HUDController.Instance.ShowPassButtons(PassToTargetPressed, QBReadPressed, true, activeGame.TutorialStep);
                                }
                                else
                                {
                                    HUDController.Instance.ShowPassButtons(PassToTargetPressed, QBReadPressed, false, -1);
                                }
                            }
                        }

                        // A full garbage collection is forced at the end of user pre-play setup.
                        // Sim turns skip it and only raise the sim flag.
                        System.GC.Collect();
                    }
                    else
                    {
                        //Otherwise, just do the sim update (handle it in one frame)
                        bDoSimUpdateForThisState = true;
                    }
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  Play
			case EGameState.Play:
                {
                    // Entering Play dims the scoreboard and hikes the ball right away. Nothing in
                    // this case depends on whether the turn is simulated.
                    HUDController.Instance.DimScoreboard(true);
                    HikeBall();
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  PostPlay
			case EGameState.PostPlay:
                {
                    //Play whistle
                    if (bSimCurrentTurn == false)
                    {
                        // The delayed whistle and the hiding of the pass and cut buttons happen
                        // only on user turns. The whistle plays after fWhistleDelay at the ball's
                        // current position.
                        soundManager.PlayRefWhistleAfterDelay(soundManager.fWhistleDelay, fieldingManager.Ball.CurrentPosition());
                        HUDController.Instance.HidePassButtons();
                        HUDController.Instance.HideCutButtons();
                    }
                    
                    // This value is reset first because only the Linger and Touchdown branches
                    // below assign it. The check near the end of this case reads it to decide
                    // whether players switch to post-play immediately.
                    fWhenPostPlayCutSceneShouldStart = 0.0f;

                    // Don't want tutorial time laying around in case they go too fast
                    if (activeGame.Matchup == MatchType.Tutorial && DidUserSuccessfullyCompleteTutorialStep(activeGame.TutorialStep) == false && activeGame.TutorialStep != 2)
                    {
                        // A tutorial step the user failed, other than step 2, skips all result
                        // processing and gets a 0.01 timer. No stats, clock, downs or post-play
                        // text change for that attempt.
                        fTimer = 0.01f;
                    }
                    else
                    {
                        // The order of these steps matters. The statistical spot comes from the
                        // ball first, then the recap and run/pass stats, then the clock, downs and
                        // distance, and then the yard credits that depend on that update.
                        this.SetPostPlayStatisticalSpotFromBallLocation();

                        //Set play recap for play result
                        this.SetPlayRecapPlayResult();

                        //Set the stats for the play result, so we see an updated yards ran/yards passed easier in PostPlay
                        this.UpdateRunAndPassStatsFromPlayResult();

                        // Post-play descriptions and celebration morale are updated only on user
                        // turns. The clock, down and yardage updates that follow run for sim turns
                        // too.
                        if (bSimCurrentTurn == false)
                        {
                            //Update descriptions
                            this.UpdatePostPlayDescriptionGraphicsAndTeamMoraleForCelebrations();
                        }
                        
                        //Update clock and down and distance
                        this.UpdateClockDownsAndDistancePostPlay();

                        //Update overall run and passing yards visually - must be done after UpdateClockDownsAndDistancePostPlay, but before passing or rushing credit
                        this.UpdateRunAndPassingYardCreditsPostPlay();

                        // The line-of-scrimmage visual moves to the end-of-play spot only when the
                        // play ended without a touchdown of either kind and without a safety.
                        if (bSimCurrentTurn == false)
                        {
                            //Update the LOS visuals and if score then the end zone celebration
                            if (playState != EPlayState.Touchdown && playState != EPlayState.DefensiveTouchdown && activePlayMiscData.bSafetyOccured == false)
                            {
                                //When a safety happens, we often will do a ball recovery "run" just for display reasons. If we updated the visuals here we would
                                // see an unwanted LOS change. Not happening for the Safety state on purpose to avoid touching too many things.
                                HUDController.Instance.SetLineOfScrimmagePosition(activeGame.Scoreboard.fZEndOfPlay);                        
                            }

                            // allowBadMoraleDuringPostPlay stays true except after a defensive
                            // touchdown. timing is assigned on every path below before the switch
                            // reads it.
                            bool allowBadMoraleDuringPostPlay = true;
                            EPostPlayTiming timing;
                            
                            //Setup how long to wait in PostPlay based on the type of play that happened
                            // If either the rating program or the strategy manager wanted to do a post play display
                            if (String.IsNullOrEmpty(offensivePlay.plabelPostPlayRatingNote) 
                                && String.IsNullOrEmpty(offensivePlay.plabelPostPlayRatingUpgradeNote)
                                && String.IsNullOrEmpty(offensivePlay.plabelPostPlayEndOfQuarter))
                            {
                                // When there is no rating note, upgrade note or end-of-quarter
                                // note to show, tutorial plays linger. Other games default to
                                // Quick and linger only in the cases below.
                                if (activeGame.Matchup == MatchType.Tutorial)
                                {
                                    timing = EPostPlayTiming.Linger;
                                }
                                else
                                {
                                    // Quick is the default for regular games. The checks below can
                                    // only switch it to Linger.
                                    timing = EPostPlayTiming.Quick;

                                    // Track 4th down info in real games to help users and support staff have a better feel for explaining to people
                                    // how to play better
                                    if (activeGame.Scoreboard.iDown > 4)
                                    {
                                        // This reads the down count after the post-play clock and
                                        // down update above. A count over 4 lingers and fills the
                                        // upgrade note with the offense's fourth-down conversions
                                        // and attempts, for example "4th Down Conversions: 2 of
                                        // 3".
                                        timing = EPostPlayTiming.Linger;
                                        offensivePlay.plabelPostPlayRatingUpgradeNote = 
                                            String.Format(Strings.GetString("4th Down Conversions: {0} of {1}"), 
                                                          activeGame.OffenseTeam().TeamStats.Get(EStats.FourthDownConversions), 
                                                          activeGame.OffenseTeam().TeamStats.Get(EStats.FourthDownPlays));
                                    }
                                    else if (playState == EPlayState.FumbleRecoveredByDefense || playState == EPlayState.FumbleRecoveredByOffense ||
                                             playState == EPlayState.QBSacked || activePlayMiscData.bSafetyOccured == true ||
                                             activePlayMiscData.bForcePostPlayLinger == true)
                                    {
                                        // Fumbles recovered by either side, sacks, safeties and
                                        // plays flagged with bForcePostPlayLinger also linger.
                                        timing = EPostPlayTiming.Linger;
                                    }
                                }
                            }
                            else
                            {
                                //If the play rating program wanted to show notes, make sure we enable the linger for it
                                timing = EPostPlayTiming.Linger;
                            }
                            
                            //Handle touchdowns
                            if (playState == EPlayState.Touchdown)
                            {
                                // Touchdowns override any timing chosen above. Both offensive and
                                // defensive touchdowns set EPostPlayTiming.Touchdown.
                                timing = EPostPlayTiming.Touchdown;
                            }
                            else if (playState == EPlayState.DefensiveTouchdown)
                            {
                                timing = EPostPlayTiming.Touchdown;
                                // Makes it awkward to see how close it was when the other players get angry about the animation
                                allowBadMoraleDuringPostPlay = false;
                            }

                            // fTimer gets the duration for the chosen timing. The cut-scene start
                            // is also a timer value: fTimer minus
                            // fHowLongAfterPostPlayStartsBeforeCutSceneStarts marks that many
                            // seconds into the countdown. For example, a linger time of 4 and a
                            // gap of 1 give 3. The default case shares the Linger handling.
                            switch (timing)
                            {
                                case EPostPlayTiming.Quick:
                                    fTimer = fPostPlayQuickTime;
                                    fWhenPostPlayCutSceneShouldStart = 0.0f;
                                    break;
                                case EPostPlayTiming.Linger:
                                default:
                                    fTimer = fPostPlayLingerTime;        
                                    // The camera cut is skipped on linger in the tutorial, but
                                    // allowed on touchdowns in the tutorial. It starts one second
                                    // after the post play starts.
                                    if (activePlayMiscData.bShouldDoPostPlayCameraCutIfLingerOrTD == true && activeGame.Matchup != MatchType.Tutorial)
                                    {
                                        // Linger schedules a cut scene only when the play asked
                                        // for one and the game is not the tutorial.
                                        fWhenPostPlayCutSceneShouldStart = fTimer - fHowLongAfterPostPlayStartsBeforeCutSceneStarts;
                                    }
                                    break;
                                case EPostPlayTiming.Touchdown:
                                case EPostPlayTiming.DefensiveTouchdown :
                                    fTimer = fPostPlayTouchdownTime;
                                    // Touchdowns schedule a cut scene when the play asked for one,
                                    // or always in the tutorial. This is the reverse of the
                                    // tutorial rule for Linger.
                                    if (activePlayMiscData.bShouldDoPostPlayCameraCutIfLingerOrTD == true || activeGame.Matchup == MatchType.Tutorial)
                                    {
                                        fWhenPostPlayCutSceneShouldStart = fTimer - fHowLongAfterPostPlayStartsBeforeCutSceneStarts;
                                    }
                                    break;
                            }
                            
                            // if it is a quick sidebar notes play, see if there are any receiveds to display
                            if (timing == EPostPlayTiming.Quick && String.IsNullOrEmpty(offensivePlay.strPlayerID2ForPostPlayDisplay) == false)
                            {
                                // On quick plays with a second display player, that player is
                                // looked up in PlayerDataList. If the ID is not found, the display
                                // fields stay unchanged.
                                PlayerData pd = AppManager.Instance.PlayerDataList.getByID(offensivePlay.strPlayerID2ForPostPlayDisplay);
                                if (pd != null)
                                {
                                    // A found player is promoted to the first display slot with a
                                    // "Pass to" line built from their last name, and the second
                                    // slot's ID and position are cleared.
                                    offensivePlay.plabelPostPlayDescription = String.Format(Strings.GetString("Pass to {0}"), pd.Lastname);
                                    offensivePlay.strPlayerID1ForPostPlayDisplay = offensivePlay.strPlayerID2ForPostPlayDisplay;
                                    offensivePlay.strPlayerID2ForPostPlayDisplay = null;
                                    offensivePlay.playerPos1ForPostPlayDisplay = offensivePlay.playerPos2ForPostPlayDisplay;
                                    offensivePlay.playerPos2ForPostPlayDisplay = EPlayerPosition.None;
                                }
                            }
                            
                            //Enable post play display
                            HUDController.Instance.EnablePostPlayText(offensivePlay, timing, allowBadMoraleDuringPostPlay);
                        }
                    }


                    // Only regular post-play outside the tutorial is saved. The current play state
                    // is stored on the game first, then everything is saved under
                    // PostPlaySaveResume, the state whose exit zeroes fTimer at the top of this
                    // method.
                    if (gameState == EGameState.PostPlay && activeGame.Matchup != MatchType.Tutorial)
                    {
                        activeGame.PostPlaySavePlayState = playState;
                        SilentSaveAllGameAttributes(EGameState.PostPlaySaveResume, false);
                    }

                    if (bSimCurrentTurn == false)
                    {
                        // Completing assignments uses both teams' morale levels and the play's
                        // notable event, on user turns only.
                        fieldingManager.CompletePlayerAssignments(activeGame.OffenseTeam().MoraleLevel, activeGame.DefenseTeam().MoraleLevel, activePlayMiscData.notablePlayEvent);

                        // Players switch to post-play right away only when no cut scene is
                        // scheduled and the game is not the tutorial. Otherwise this switch is not
                        // done here.
                        if (fWhenPostPlayCutSceneShouldStart <= 0.0f && activeGame.Matchup != MatchType.Tutorial)
                        {
                            fieldingManager.SwitchPlayersToPostPlay();
                        }
                    }
                    else
                    {
                        //Otherwise, just do the sim update (handle it in one frame)
                        bDoSimUpdateForThisState = true;
                    }
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  PostShowFGResults
			case EGameState.PostPlaySaveResume:
			case EGameState.PostShowPuntResults:
			case EGameState.PostShowFGResults:
	        case EGameState.PostShowOnsideKickResults:
            case EGameState.PostShowKickoffResultsEndOfDrive:
			case EGameState.PostShowKickoffResultsStartOfDrive:
            {
                break;
            }

	        //--------------------------------------------------------------------------------------------------------------  ShowEndOfGame
			case EGameState.ShowEndOfGame:
                {
                    // End-of-game audio is skipped when soundManager is null. The camera switch
                    // and end-of-game dialog below run either way.
                    if (soundManager != null)
                    {
                        bool bUsersTeamIsHome = false;
                        // Which side the user is on is decided by comparing the user's team with
                        // HomeTeam. Every other case counts as visiting.
                        if (activeGame.UserTeam() == activeGame.HomeTeam)
                        {
                            bUsersTeamIsHome = true;
                        }

                        soundManager.PlayAnnouncerAndThatsTheGameAfterDelay(soundManager.fPostWhistleCommentDelay);
                        // A user win plays the big cheer and the long stinger. A loss by more than
                        // 14 plays a boo, and anything else, ties and closer losses included,
                        // plays a groan. For example, a home user with 10 boos against 25 (25 - 14
                        // = 11 > 10) and groans against 24 (10 is not below 10).
                        if ((bUsersTeamIsHome == true && activeGame.Scoreboard.HomeTeamScore > activeGame.Scoreboard.VisitingTeamScore) ||
                            (bUsersTeamIsHome == false && activeGame.Scoreboard.VisitingTeamScore > activeGame.Scoreboard.HomeTeamScore))
                        {
                            soundManager.PlayCrowdExplosiveCheer();
                            soundManager.PlayLongPostPlayStinger(Vector3.zero);
                        }
                        else if ((bUsersTeamIsHome == true && activeGame.Scoreboard.VisitingTeamScore - 14 > activeGame.Scoreboard.HomeTeamScore) ||
                                 (bUsersTeamIsHome == false && activeGame.Scoreboard.HomeTeamScore - 14 > activeGame.Scoreboard.VisitingTeamScore))
                        {
                            soundManager.PlayCrowdExplosiveBoo();
                        }
                        else
                        {
                            soundManager.PlayCrowdShortGroan();
                        }
                        // Whatever reaction played, the background crowd then fades gradually to
                        // 0.
                        soundManager.SetBackgroundCrowdVolumeGradual(0.0f, false);
                    }

                    // The camera switches to end-of-game mode, and the dialog's
                    // DismissEndOfGamePopup callback continues the flow.
                    cameraManager.SwitchToEndOfGameMode();
                    HUDController.Instance.ShowEndOfGameDialog(activeGame, DismissEndOfGamePopup);
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  ShowProgressionChampionshipAndRewards
			case EGameState.ShowProgressionChampionshipAndRewards:
                {
                    string titleText;
                    string progressionText;
                    // A highest-division championship gets its own title and text. Otherwise the
                    // promotion text names the division at the user's current DivisionRank,
                    // localized through Strings.
                    if (AppManager.Instance.UserData.UserProgressionData.JustWonPlayoffsForHighestDivChampionship == true)
                    {
                        titleText = Strings.GetString("You Won the Championship!");
                        progressionText = Strings.GetString("Now try to do it again!");
                    }
                    else
                    {
                        titleText = Strings.GetString("You Won the Playoffs!");
                        string sPromotionCongratsText = Strings.GetString("You have been Promoted to: {0}");

                        ProgressionDivision pd = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(AppManager.Instance.UserData.UserProgressionData.DivisionRank);
                        progressionText = String.Format(sPromotionCongratsText, Strings.GetString(pd.Name));
                    }

                    string text1 = Strings.GetString("You Earned These Prizes:");

                    // The list has a fixed order: the three championship rewards set in
                    // DetermineAndSaveProgressionChampionshipRewards, then the end-of-game reward
                    // set in UpdateUserRewards. Those states must have filled the fields before
                    // this popup opens.
                    List<RewardData> rewards = new List<RewardData>();
                    rewards.Add(progressionReward1);
                    rewards.Add(progressionReward2);
                    rewards.Add(progressionReward3);
                    rewards.Add(reward);

                    HUDController.Instance.ShowPostLevelUpPrizePopup(titleText, progressionText, text1, rewards, DismissPostLevelUpProgressionRewardsInfoPopup);
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  ShowRewardsAndProgressionStatus
			case EGameState.ShowRewardsAndProgressionStatus:
                {
                    // The title depends on DidCurrentUserWon. The first text line depends on
                    // whether RewardData.IsNullOrEmpty finds a reward in the shared reward field.
                    bool bDidCurrentUserWin = this.activeGame.DidCurrentUserWon();
                    string titleText;
                    string text1;
                    string text2;
                    string text3;
                    string text4;

                    // Title Translation
                    if (bDidCurrentUserWin == true)
                    {
                        titleText = Strings.GetString("You Won!");
                    }
                    else
                    {
                        titleText = Strings.GetString("You Lost");
                    }

                    // If there is a prize translation
                    if (RewardData.IsNullOrEmpty(reward) == false)
                    {
                        text1 = Strings.GetString("You Earned a Prize:");
                    }
                    else
                    {
                        text1 = Strings.GetString("Sorry! You Did Not Earn a Prize.");
                    }

                    UserProgressionData userProgressionData = AppManager.Instance.UserData.UserProgressionData;

                    // check AB here since wins changes won't get set until sim is called
                    ABTest abSummaryTest = AppManager.Instance.ABTestManager.CheckUserForActiveTestUsingName("RookieUseQuickBonusGame");

                    // The playoff threshold comes from the division at the user's rank.
                    ProgressionDivision pd = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(userProgressionData.DivisionRank);
                    int iWinsToReachPlayoffs = pd.WinsToReachPlayoffs;

                    // apply AB test if needed
                    if (abSummaryTest != null)
                    {
                        // When the user is in the named test and the division has info for that
                        // test ID, WinsToReachPlayoffsOverride replaces the threshold. Otherwise
                        // the division's own value stays.
                        ProgressionABInfo pabi = pd.GetProgressionInfoByID(abSummaryTest.TestID);
                        if (pabi != null)
                        {
                            iWinsToReachPlayoffs = pabi.WinsToReachPlayoffsOverride;
                        }
                    }

                    bool bVisitingTeam = activeGame.IsCurrentUserVisitingTeam();

                    // Playoff, tournament, league and overtime matchups each get a fixed second
                    // line. Every other matchup falls to the win/loss logic below.
                    if (activeGame.Matchup == MatchType.PlayoffSimulation)
                    {
                        text2 = Strings.GetString("This Was a Playoff Game!");
                    }
                    else if (activeGame.Matchup == MatchType.TournamentSimulation)
                    {
                        text2 = Strings.GetString("This was a Tournament Game!");
                    }
                    else if (activeGame.Matchup == MatchType.LeagueSimulation)
                    {
                        text2 = Strings.GetString("This was a League Game!");
                    }
                    else if (activeGame.Matchup == MatchType.CollegeOT)
                    {
                        text2 = Strings.GetString("This was a Blitz Game!");
                    }
                    else
                    {
                        if (bDidCurrentUserWin == true)
                        {
                            // A win while already in the playoffs, and not just qualified, says
                            // so. Otherwise a user DivisionRank at or below the opponent's counts
                            // as a division win, and anything else does not. A loss leaves the
                            // line empty.
                            if (userProgressionData.CurrentlyInPlayoffs == true && userProgressionData.JustMadePlayoffs == false)
                            {
                                text2 = Strings.GetString("You are already in the Playoffs");
                            }
                            else if ((bVisitingTeam == true && AppManager.Instance.UserData.UserProgressionData.DivisionRank <= activeGame.HomeTeam.DivisionRank) || 
                                     (bVisitingTeam == false && AppManager.Instance.UserData.UserProgressionData.DivisionRank <= activeGame.VisitingTeam.DivisionRank))
                            {
                                text2 = Strings.GetString("You Got a Division Win!");
                            }
                            else
                            {
                                text2 = Strings.GetString("This Was Not a Division Game");
                            }
                        }
                        else
                        {
                            text2 = string.Empty;
                        }
                    }

                    if (activeGame.Matchup == MatchType.TournamentSimulation)
                    {
                        if (bDidCurrentUserWin == true)
                        {
                            int tournamentRound = AppManager.Instance.UserData.BracketTournamentData.RoundIndex;
                            // RoundIndex 4 reports a tournament title, 3 a trip to the finals and
                            // 2 the semi-finals. Any other value, 0 and 1 included, reports moving
                            // on to round 2. A loss always reports elimination.
                            if (tournamentRound == 4)
                            {
                                text3 = Strings.GetString("You have won the Tournament Championship!");
                            }
                            else if (tournamentRound == 3)
                            {
                                text3 = Strings.GetString("You are going to the Finals!");
                            }
                            else if (tournamentRound == 2)
                            {
                                text3 = Strings.GetString("You will now advance to the Semi-Finals!");
                            }
                            else
                            {
                                text3 = Strings.GetString("You will now move on to Round 2!");
                            }
                        }
                        else
                        {
                            text3 = Strings.GetString("You have been eliminated from the Tournament");
                        }
                        text4 = string.Empty;
                    }
                    else if (activeGame.Matchup == MatchType.LeagueSimulation || activeGame.Matchup == MatchType.CollegeOT)
                    {
                        // League and overtime matchups show no third or fourth line.
                        text3 = String.Empty;
                        text4 = string.Empty;
                    }
                    else
                    {
                        // The remaining games check progression flags in order: just lost the
                        // playoffs, just made them, currently in them, and otherwise not yet in.
                        if (AppManager.Instance.UserData.UserProgressionData.JustLostPlayoffs == true)
                        {
                            text3 = Strings.GetString("You Lost the Playoffs");
                            // Wins still needed is the threshold minus current division wins, for
                            // example 5 - 3 = 2, which uses the plural text. A result of 1 or
                            // less, including 0 or negative, uses the single-game line.
                            int iWinsNeeded = iWinsToReachPlayoffs - userProgressionData.DivisionWins;
                            if (iWinsNeeded > 1)
                            {
                                string sFormatString = Strings.GetString("Win {0} Division Games to qualify again!");
                                text4 = String.Format(sFormatString, iWinsNeeded);
                            }
                            else
                            {
                                text4 = Strings.GetString("Win 1 Division Game to qualify again!");
                            }
                        }
                        else if (AppManager.Instance.UserData.UserProgressionData.JustMadePlayoffs == true)
                        {
                            string sFormatString = Strings.GetString("You Made the {0} Playoffs!");
                            text3 = String.Format(sFormatString, Strings.GetString(pd.Name));

                            // A playoff that ends after one win is described as a single game.
                            // Otherwise a playoff to n wins reads as best n of 2n - 1, for example
                            // 3 giving "Best-3-of-5".
                            if (pd.WinsToCompletePlayoffs == 1)
                            {
                                text4 = Strings.GetString("It will be a One Game Playoff");
                            }
                            else
                            {
                                sFormatString = Strings.GetString("It will be Best-{0}-of-{1} Games");
                                text4 = String.Format(sFormatString, pd.WinsToCompletePlayoffs, 
                                                                     pd.WinsToCompletePlayoffs + pd.WinsToCompletePlayoffs - 1);
                            }
                        }
                        else if (AppManager.Instance.UserData.UserProgressionData.CurrentlyInPlayoffs == true)
                        {
                            // During the playoffs, the third line gives the format and the fourth
                            // the series score.
                            if (pd.WinsToCompletePlayoffs == 1)
                            {
                                text3 = Strings.GetString("It is a One Game Playoff");
                                text4 = String.Empty;
                            }
                            else
                            {
                                string sFormatString = Strings.GetString("The Playoffs are Best-{0}-of-{1} Games");
                                text3 = String.Format(sFormatString, pd.WinsToCompletePlayoffs, pd.WinsToCompletePlayoffs + pd.WinsToCompletePlayoffs - 1);
                                // The leader's count comes first. A zero on the other side shows
                                // the localized "None", and a 1-0 series uses its own fixed
                                // string. For example, 2 wins and 0 losses gives "You Lead, 2
                                // Games to None".
                                if (AppManager.Instance.UserData.UserProgressionData.PlayoffWins > AppManager.Instance.UserData.UserProgressionData.PlayoffLosses)
                                {
                                    // an extra check here for the "no wins" message
                                    if (AppManager.Instance.UserData.UserProgressionData.PlayoffWins > 1)
                                    {
                                        sFormatString = Strings.GetString("You Lead, {0} Games to {1}");
                                        if (AppManager.Instance.UserData.UserProgressionData.PlayoffLosses == 0)
                                        {
                                            text4 = String.Format(sFormatString, AppManager.Instance.UserData.UserProgressionData.PlayoffWins, Strings.GetString("None"));
                                        }
                                        else
                                        {
                                            text4 = String.Format(sFormatString, AppManager.Instance.UserData.UserProgressionData.PlayoffWins, AppManager.Instance.UserData.UserProgressionData.PlayoffLosses);
                                        }
                                    }
                                    else
                                    {
                                        text4 = Strings.GetString("You Lead, 1 Game to None");
                                    }
                                }
                                else if (AppManager.Instance.UserData.UserProgressionData.PlayoffLosses > AppManager.Instance.UserData.UserProgressionData.PlayoffWins)
                                {
                                    // an extra check here for "no wins" message
                                    if (AppManager.Instance.UserData.UserProgressionData.PlayoffLosses > 1)
                                    {
                                        sFormatString = Strings.GetString("You're Down, {0} Games to {1}");
                                        if (AppManager.Instance.UserData.UserProgressionData.PlayoffWins == 0)
                                        {
                                            text4 = String.Format(sFormatString, AppManager.Instance.UserData.UserProgressionData.PlayoffLosses, Strings.GetString("None"));
                                        }
                                        else
                                        {
                                            text4 = String.Format(sFormatString, AppManager.Instance.UserData.UserProgressionData.PlayoffLosses, AppManager.Instance.UserData.UserProgressionData.PlayoffWins);
                                        }
                                    }
                                    else
                                    {
                                        text4 = Strings.GetString("You're Down, 1 Game to None");
                                    }
                                }
                                else
                                {
                                    // an extra check here for "both have 1" message
                                    if (AppManager.Instance.UserData.UserProgressionData.PlayoffLosses > 1)
                                    {
                                        // A tied series shows the shared count, uses a fixed
                                        // string at 1-1 and leaves the line empty at 0-0.
                                        sFormatString = Strings.GetString("It's Tied, {0} Games Each");
                                        text4 = String.Format(sFormatString, AppManager.Instance.UserData.UserProgressionData.PlayoffLosses);
                                    }
                                    else if (AppManager.Instance.UserData.UserProgressionData.PlayoffLosses == 1)
                                    {
                                        text4 = Strings.GetString("It's Tied, 1 Game Each");
                                    }
                                    else
                                    {
                                        // this shouldn't happen, somehow got here with 0-0
                                        text4 = string.Empty;
                                    }
                                }
                            }
                        }
                        else    // not in playoffs yet
                        {
                            // Before the playoffs, the third line states the threshold and the
                            // division name.
                            string sFormatString = Strings.GetString("Win {0} Games to Reach the {1} Playoffs!");
                            text3 = String.Format(sFormatString, iWinsToReachPlayoffs, Strings.GetString(pd.Name));

                            // update division wins, ignore 0 after this win, the user is probably not in a playoff eligible division
                            if (AppManager.Instance.UserData.UserProgressionData.DivisionWins > 1)
                            {
                                // The fourth line shows the division-win count only when it is at
                                // least 1, with a singular string for exactly 1. With 0 it is left
                                // empty.
                                sFormatString = Strings.GetString("You have {0} {1} Wins!");
                                text4 = String.Format(sFormatString, AppManager.Instance.UserData.UserProgressionData.DivisionWins, Strings.GetString(pd.Name));
                            }
                            else if (AppManager.Instance.UserData.UserProgressionData.DivisionWins == 1)
                            {
                                sFormatString = Strings.GetString("You have 1 {0} Win!");
                                text4 = String.Format(sFormatString, Strings.GetString(pd.Name));
                            }
                            else
                            {
                                text4 = string.Empty;
                            }
                        }
                    }

                    // this is really awkward, if we are in prime event play, getting this data here
                    UserPrimeEventData peData = null;
                    // Prime event data is passed only for that matchup. Every other game passes
                    // null.
                    if (AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation)
                    {
                        peData = AppManager.Instance.UserData.PrimeEventData;
                    }

                    // The popup gets the title, the reward and the three text lines.
                    // DismissGamePrizeAndProgressionInfoPopup continues once the popup is closed.
                    HUDController.Instance.ShowPostGamePrizePopup(AppManager.Instance.ActiveGame,
                                                                  peData,
                                                                  titleText, text1,
                                                                  reward,
                                                                  text2, text3, text4,
                                                                  DismissGamePrizeAndProgressionInfoPopup);

                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  ShowRateDialog
			case EGameState.ShowRateDialog:
                {
                    // The rating dialog has three outcomes, each with its own callback: rate now,
                    // maybe later, and not for this version.
                    HUDController.Instance.ShowRateGameDialog(RateAction, RateMaybeLaterAction, RateNotThisVersionAction);
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  ShowDoYouWantARematch
			case EGameState.ShowDoYouWantARematch:
                {
                    string text1 = Strings.GetString("Start a Rematch ?");
                    string affirmativeText = Strings.GetString("Yes!");
                    string negativeText = Strings.GetString("Not Now");

                    // Yes calls CreateARematch, and Not Now calls TransitionToEndOfTurn.
                    HUDController.Instance.ShowRematchInGamePopup(text1, affirmativeText, negativeText, CreateARematch, TransitionToEndOfTurn);
                    break;
                }
            //--------------------------------------------------------------------------------------------------------------  ShowDoYouWantToBuyAnotherChanceInTournamentGame
            case EGameState.ShowDoYouWantToBuyAnotherChanceInTournamentGame:
                {
                    // Get how much this retry costs
                    BracketTournament bt = AppManager.Instance.Configuration.BracketTournaments.GetByID(AppManager.Instance.UserData.BracketTournamentData.BracketTournamentId);
                    int iCost;

                    // The retry price comes from the current round of the tournament found by the
                    // user's BracketTournamentId. The returned currency type decides whether the
                    // dialog shows hard currency.
                    ECurrencyType currType = GetTournamentReplayCostAndWhetherItsHardCurrencyForCurrentRound(bt, out iCost);

                    // this will reset what we used as a backup if the user loses - also happens in sim call instead
                    fieldingManager.ResetOnEndOfTurn(activeGame);
                    // The field state is reset for end of turn before the dialog opens. The dialog
                    // has three callbacks: try to restart, decline, and reset then restart.
                    HUDController.Instance.ShowDoYouWantToRestartATournamentGame(
                            Strings.GetString("Try Again?"), Strings.GetString("Stay in the Tournament and restart this game!"), Strings.GetString("No Thanks!"),
                            iCost, (currType == ECurrencyType.HARD),
                            TryToRestartTournamentGame, DontRestartTournamentGame, ResetTournamentGameAndRestartIt);
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  UpdateProgressionDataForUser
			case EGameState.UpdateProgressionDataForUser:
                {
                    // bIsAwaitingSave comes from the matchup's GameManager update and picks
                    // between the save path below and going straight to a completion handler.
                    // bUserProgressionModified is set only on the tournament and league paths.
                    bool bIsAwaitingSave = false;
                    bool bUserProgressionModified = false;
                    // Tournament and league games update their own records and also the user's
                    // progression. Prime events update only their event data, and other games
                    // update only progression.
                    if (activeGame.Matchup == MatchType.TournamentSimulation)
                    {
                        // is recorded for user doing the refresh (user is equal to co-host for social tourneys)
                        bIsAwaitingSave = GameManager.UpdateBracketTournamentInfoForLocalUser(activeGame);

                        // if QA is remote refreshing a user, this info is saved for that user instead, this is also considered active user for offline
                        bUserProgressionModified = GameManager.UpdateProgressionInfoForLocalUser(activeGame);
                    }
                    else if (AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation)
                    {
                        // this is also the same for QA and remote testing a user
                        bIsAwaitingSave = GameManager.UpdateLeagueInfoAfterHomeGameCompletedByLocalUser(activeGame, false);

                        // if QA is remote refreshing a user, this info is saved for that user instead, this is also considered active user for offline
                        bUserProgressionModified = GameManager.UpdateProgressionInfoForLocalUser(activeGame);
                    }
                    else if (AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation)
                    {
                        bIsAwaitingSave = GameManager.UpdatePrimeEventInfoAfterGameCompleted(activeGame, false);
                    }
                    else if (AppManager.Instance.ActiveGame.Matchup == MatchType.CollegeOT)
                    {
                        // Overtime games make no GameManager update here and always end in
                        // UserStatsSaveComplete below.
                        bIsAwaitingSave = false; // Overall result for the wait is false
                    }
                    else
                    {
                        bIsAwaitingSave = GameManager.UpdateProgressionInfoForLocalUser(activeGame);
                    }

                    // When a save is needed, tournament and league games save their own data,
                    // prime events update leaderboard data on a win or the rank on a loss, and
                    // other games mark progression to be saved with stats before calling
                    // UserProgressionSaveComplete directly.
                    if (bIsAwaitingSave == true)
                    {
                        // save user progression changes with stat changes - it's important for app to know we were in playoffs pre-save
                        if (bUserProgressionModified == true)
                        {
                            // A changed progression is folded into bSaveUserProgressionWithStats
                            // and the local flag is then cleared. In that case
                            // SetSaveProgressionFlagAfterTourneyOrLeagueSave below receives false.
                            bSaveUserProgressionWithStats = true;
                            bUserProgressionModified = false;
                        }

                        if (activeGame.Matchup == MatchType.TournamentSimulation)
                        {
                            SetSaveProgressionFlagAfterTourneyOrLeagueSave(bUserProgressionModified);
                            SaveUserBracketPlayoffToServer();
                        }
                        else if (activeGame.Matchup == MatchType.LeagueSimulation)
                        {
                            SetSaveProgressionFlagAfterTourneyOrLeagueSave(bUserProgressionModified);
                            SaveLeagueInfoForLeagueAndLocalUserToServer(this.activeGame.CompetitionID);
                        }
                        else if (AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation)
                        {
                            if (activeGame.DidCurrentUserWon() == true)
                            {
                                UpdateUserPrimeEventLeaderboardData();
                            }
                            else
                            {
                                UpdateUserLeaderboardRank();
                            }
                        }
                        else
                        {
                            // A promotion is reported to analytics before progression is marked
                            // for saving and the completion handler runs.
                            if (AppManager.Instance.UserData.UserProgressionData.JustWonPlayoffsAndGotPromoted)
                            {
                                GameAnalytics.ReportProgressionLevelUp();
                            }

                            // save user progression changes
                            bSaveUserProgressionWithStats = true;

                            UserProgressionSaveComplete();
                        }
                    }
                    else if (activeGame.Matchup == MatchType.CollegeOT)
                    {
                        // Overtime games skip progression and finish through
                        // UserStatsSaveComplete.
                        UserStatsSaveComplete();
                    }
                    else
                    {
                        // No save is needed outside overtime, so the flow goes straight to
                        // UserProgressionSaveComplete.
                        UserProgressionSaveComplete();
                    }

                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  UpdateStatsForUserTeamAndPlayers
			case EGameState.UpdateStatsForUserTeamAndPlayers:
                {
                    // Stats are updated first, then achievements (with true), then the stats are
                    // saved to the server, so the save carries both updates.
                    GameManager.UpdateAllUserTeamAndPlayerStatsForLocalUser(activeGame);
                    UpdateUserAchievementsAsAppropriate(true);
                    SaveUserStatsToServer();
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  UpdateUserRewards
			case EGameState.UpdateUserRewards:
                {
                    // The user is the visiting team when the user ID matches VisitingTeam.UserID,
                    // and the home team otherwise. A tie counts as a loss from either side.
                    bool bWonGame = false;
                    if (AppManager.Instance.UserData.ID == activeGame.VisitingTeam.UserID)
                    {
                        if (activeGame.Scoreboard.VisitingTeamScore > activeGame.Scoreboard.HomeTeamScore)
                        {
                            bWonGame = true;
                        }
                        else
                        {
                            bWonGame = false;
                        }
                    }
                    else
                    {
                        if (activeGame.Scoreboard.HomeTeamScore > activeGame.Scoreboard.VisitingTeamScore)
                        {
                            bWonGame = true;
                        }
                        else
                        {
                            bWonGame = false;
                        }
                    }

                    // League rewards use the payoff mappings of the league's type. If the league
                    // or its config is missing, reward keeps whatever value the field already had.
                    if (activeGame.Matchup == MatchType.LeagueSimulation)
                    {
                        // if our league is special, it may have different rewards associated than the default
                        LeagueData ld = AppManager.Instance.UserData.LeagueList.Get(activeGame.CompetitionID);

                        if (ld != null)
                        {
                            LeagueConfig lc = AppManager.Instance.Configuration.LeagueConfigs.GetByID(ld.LeagueTypeId);
                            if (lc != null)
                            {
                                // The won flag picks between the win and loss mappings passed in.
                                // Tournament and prime event games use the same lookup below.
                                reward = AppManager.Instance.RewardsManager.GetRewardForEndOfLeagueTourneyOrPrimeEventGame(
                                        bWonGame, lc.EndOfGameRewardPayoffMappingWin, lc.EndOfGameRewardPayoffMappingLoss
                                    );
                            }
                        }
                    }
                    else if (AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation)
                    {
                        // if our prime event is special, it may have different rewards associated than the default
                        PrimeEventConfig pec = AppManager.Instance.Configuration.PrimeEventsList.GetByID(AppManager.Instance.ActiveGame.CompetitionID);

                        if (pec != null)
                        {
                            reward = AppManager.Instance.RewardsManager.GetRewardForEndOfLeagueTourneyOrPrimeEventGame(
                                    bWonGame, pec.EndOfGameRewardPayoffMappingWin, pec.EndOfGameRewardPayoffMappingLoss
                                );
                        }

                        // Prime events fall back to the default end-of-game reward, which is based
                        // on division ranks, when no config exists or the configured lookup
                        // returns null.
                        if (reward == null)
                        {
                            reward = AppManager.Instance.RewardsManager.GetRewardForEndOfGame(bWonGame, activeGame.Matchup,
                                                                    activeGame.VisitingTeam.DivisionRank, activeGame.HomeTeam.DivisionRank);
                        }
                    }
                    else if (activeGame.Matchup == MatchType.TournamentSimulation)
                    {
                        // if our tournament is special, it may have different rewards associated than the default
                        BracketTournamentData btd = AppManager.Instance.UserData.BracketTournamentData;

                        if (btd != null)
                        {
                            BracketTournament bt = AppManager.Instance.Configuration.BracketTournaments.GetByID(btd.BracketTournamentId);

                            if (bt != null)
                            {
                                int payoffIndexWin, payoffIndexLoss;
                                // RoundIndex chooses the win and loss mappings. For example, index
                                // 2 uses SecondRoundWin and SemiFinalLoss. Indices outside 0 to 4
                                // use the first-round pair.
                                switch (btd.RoundIndex)
                                {
                                    case 0:
                                        payoffIndexWin = bt.EndOfGameRewardPayoffMappingFirstRoundWin;
                                        payoffIndexLoss = bt.EndOfGameRewardPayoffMappingFirstRoundLoss;
                                        break;

                                    case 1:
                                        payoffIndexWin = bt.EndOfGameRewardPayoffMappingFirstRoundWin;
                                        payoffIndexLoss = bt.EndOfGameRewardPayoffMappingSecondRoundLoss;
                                        break;

                                    case 2:
                                        payoffIndexWin = bt.EndOfGameRewardPayoffMappingSecondRoundWin;
                                        payoffIndexLoss = bt.EndOfGameRewardPayoffMappingSemiFinalLoss;
                                        break;

                                    case 3:
                                        payoffIndexWin = bt.EndOfGameRewardPayoffMappingSemiFinalWin;
                                        payoffIndexLoss = bt.EndOfGameRewardPayoffMappingFinalsLoss;
                                        break;

                                    case 4:
                                        payoffIndexWin = bt.EndOfGameRewardPayoffMappingFinalsWin;
                                        payoffIndexLoss = bt.EndOfGameRewardPayoffMappingFinalsLoss;
                                        break;

                                    default:
                                        // don't expect this to happen, shouldn't be in a tournament game in any other round
                                        payoffIndexWin = bt.EndOfGameRewardPayoffMappingFirstRoundWin;
                                        payoffIndexLoss = bt.EndOfGameRewardPayoffMappingFirstRoundLoss;
                                        break;
                                }

                                reward = AppManager.Instance.RewardsManager.GetRewardForEndOfLeagueTourneyOrPrimeEventGame(
                                        bWonGame, payoffIndexWin, payoffIndexLoss
                                    );
                            }
                        }
                    }
                    else if (activeGame.Matchup == MatchType.CollegeOT)
                    {
                        // The overtime reward is looked up by CompetitionID. Hard currency is
                        // added to both the total and the delta winnings, and soft currency only
                        // to the soft total.
                        reward = AppManager.Instance.RewardsManager.GetRewardForEndOfCollegeOTGame(bWonGame, activeGame.CompetitionID);

                        if (reward != null && reward.IsHardCurrency())
                        {
                            AppManager.Instance.UserData.MiscUserData.TotalBlitzWinnings += reward.HardCurrency;
                            AppManager.Instance.UserData.MiscUserData.DeltaBlitzWinnings += reward.HardCurrency;
                        }
                        else if (reward != null && reward.IsSoftCurrency())
                        {
                            AppManager.Instance.UserData.MiscUserData.TotalBlitzSoftWinnings += reward.SoftCurrency;
                        }

                        // Only the MiscUserData attribute is saved, with null for the other
                        // arguments.
                        GameActions.StoreActions.SaveAttributes(null, new List<string>() {"MiscUserData"}, null);

                        // Let the server know you're done playing both sides so this game can complete
                        activeGame.HomeTeamUserDataPostGameUpdate = true;
                        // Both post-game update flags are set, since one user finished both sides.
                        // The game is then saved under EndOfUserTurn.
                        activeGame.VisitingTeamUserDataPostGameUpdate = true;

                        // Force the Blitz save path to be used later on (which will likely just end up in the same place). This is a cleaner hack/approach than attempting to
                        // introduce yet another Game bool flag
                        SilentSaveAllGameAttributes(EGameState.EndOfUserTurn, false);
                    }
                    else
                    {
                        reward = AppManager.Instance.RewardsManager.GetRewardForEndOfGame(bWonGame, activeGame.Matchup,
                                                                activeGame.VisitingTeam.DivisionRank, activeGame.HomeTeam.DivisionRank);
                    }
                    // Analytics gets whatever reward this state ended with, which may be the
                    // earlier value if no branch assigned one. The user data for the reward type
                    // is then saved.
                    GameAnalytics.ReportRewardEarned(reward);
                    
                    UpdateAndSaveUserDataForRewardTypeToServer();
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  DetermineAndSaveProgressionChampionshipRewards
			case EGameState.DetermineAndSaveProgressionChampionshipRewards:
                {
                    // Championship rewards are drawn for tiers 1, 2 and 3, each is reported to
                    // analytics, and all are saved. ShowProgressionChampionshipAndRewards later
                    // lists them in this order.
                    progressionReward1 = AppManager.Instance.RewardsManager.GetRewardForProgressionChampionshipWin(1);
                    progressionReward2 = AppManager.Instance.RewardsManager.GetRewardForProgressionChampionshipWin(2);
                    progressionReward3 = AppManager.Instance.RewardsManager.GetRewardForProgressionChampionshipWin(3);
                    GameAnalytics.ReportRewardEarned(progressionReward1);
                    GameAnalytics.ReportRewardEarned(progressionReward2);
                    GameAnalytics.ReportRewardEarned(progressionReward3);

                    SaveUserDataProgressionLevelUpRewardsToServer();

                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  ShowPuntResults
			case EGameState.ShowPuntResults:
                {
                    // Show animations
                    this.SetPlayState(EPlayState.Punting, 0.0f);
                    // The extra true in the dim call is used by every kick and punt result state
                    // here, on user turns only.
                    if (bSimCurrentTurn == false)
                    {
                        HUDController.Instance.DimScoreboard(true, true);
                    }

                    // Setup some play recap info that holds for both returns and non returns
                    SetPlayRecapDownDistanceAndBallLoc();

                    // Sim punt play
                    PuntAndReturnInfo pari = footballSim.SimulatePuntAndReturn(activeGame);

                    // Announcer
                    if (bSimCurrentTurn == false)
                    {
                        // Announcer lines are chosen from the simulated punt result, on user turns
                        // only.
                        this.DetermineAndPlayPuntAnnouncerSounds(pari);
                    }

                    //Update state
                    this.UpdatePuntAndReturnStats(pari);
                    // The punt is applied in order: stats, recap, ball position, then timing and
                    // cleanups. The end-of-period result of that last step is stored on pari
                    // before the dialog reads it.
                    this.SetPlayRecapForPuntInfo(pari);
                    this.UpdateBallLocationAfterPunt(pari);

                    pari.endOfPeriodInfo = this.HandlePostPuntAndFGTimingAndCleanups(true);

                    if (bSimCurrentTurn == false)
                    {
                        this.SetRatingsNotesForPunt(pari);
                        // Punt-specific rating notes are set before the results dialog opens.
                        // HandleEndOfSimulationScreen continues once the dialog is closed.
                        HUDController.Instance.ShowPuntResultsDialog(activeGame, pari, HandleEndOfSimulationScreen);
                    }
                    else
                    {
                        // Otherwise, just do the sim update (handle it in one frame)
                        bDoSimUpdateForThisState = true;
                    }
                    // The game is saved under PostShowPuntResults after the results are applied,
                    // on both user and sim turns.
                    SilentSaveAllGameAttributes(EGameState.PostShowPuntResults, false);
                    break;
                }
            //--------------------------------------------------------------------------------------------------------------  ShowKickoffResultsEndOfDrive
            case EGameState.ShowKickoffResultsEndOfDrive:
            // Both kickoff states share this setup. The bool passed to the sim and stats calls is
            // true only when the case was entered for the start of a drive.
            case EGameState.ShowKickoffResultsStartOfDrive:
                {
                    // Show animations
                    this.SetPlayState(EPlayState.KickingOff, 0.0f);
                    if (bSimCurrentTurn == false)
                    {
                        HUDController.Instance.DimScoreboard(true, true);
                    }

                    // Sim kickoff play
                    KickoffAndReturnInfo kari = footballSim.SimulateKickoffAndReturn(activeGame, activePlayMiscData.bSafetyOccured,
                                                                                     this.gameState == EGameState.ShowKickoffResultsStartOfDrive);
                    // The safety flag is passed into the kickoff sim and then consumed. Later
                    // plays, including PostPlay's line-of-scrimmage check, no longer see it.
                    if (activePlayMiscData.bSafetyOccured == true)
                    {
                        activePlayMiscData.bSafetyOccured = false;
                    }

                    //Update state
                    this.UpdateKickoffAndReturnStats(kari, this.gameState == EGameState.ShowKickoffResultsStartOfDrive);
                    this.SetPlayRecapForKickoffInfo(kari);
                    this.UpdateBallLocationAfterKickoff(kari);

                    // Touchbacks are instantaneous, no need to change clock
                    if (kari.bTouchback == false)
                    {
                        // A touchback skips timing and cleanups, leaving kari.endOfPeriodInfo
                        // unchanged.
                        kari.endOfPeriodInfo = this.HandlePostPuntAndFGTimingAndCleanups(true);
                    }

                    if (bSimCurrentTurn == false)
                    {
                        // Announcer
                        soundManager.PlayAnnouncerHeresTheKickoffAfterDelay(0.5f);
                        if (kari.bTouchback == true)
                        {
                            // The kickoff call plays after 0.5 seconds, and on a touchback a
                            // second call follows at 3 seconds.
                            soundManager.PlayAnnouncerTouchbackAfterDelay(3.0f);
                        }

                        // Presentation
                        HUDController.Instance.ShowKickoffResultsDialog(activeGame, kari, this.HandleEndOfSimulationScreen);
                    }
                    else
                    {
                        // Otherwise, just do the sim update (handle it in one frame)
                        bDoSimUpdateForThisState = true;
                    }
                    // The save state matches the kickoff case that was entered, so each one is
                    // saved under its own Post state.
                    if (gameState == EGameState.ShowKickoffResultsEndOfDrive)
                    {
                        SilentSaveAllGameAttributes(EGameState.PostShowKickoffResultsEndOfDrive, false);
                    }
                    else
                    {
                        SilentSaveAllGameAttributes(EGameState.PostShowKickoffResultsStartOfDrive, false);
                    }
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  ShowFGResults
			case EGameState.ShowFGResults:
                {
                    // A field goal sets its play state and recap, runs the sim, then applies score
                    // and state before stats, recap and ball position.
                    this.SetPlayState(EPlayState.FGAttempt, 0.0f);
                    if (bSimCurrentTurn == false)
                    {
                        HUDController.Instance.DimScoreboard(true, true);
                    }

                    this.SetPlayRecapDownDistanceAndBallLoc();

                    // Sim anything needed
                    FieldGoalInfo fgi = footballSim.SimulateFGAttempt(activeGame);

                    //Extra attributes for viewing
                    this.UpdateFieldGoalScoreAndState(fgi);
                    this.UpdateFieldGoalStats(fgi);
                    this.SetPlayRecapForFieldGoalInfo(fgi);
                    this.UpdateBallLocationAfterFieldGoal(fgi);

                    // Field goals pass false to the timing and cleanup step, where punts and
                    // non-touchback kickoffs pass true.
                    fgi.endOfPeriodInfo = this.HandlePostPuntAndFGTimingAndCleanups(false);

                    if (bSimCurrentTurn == false)
                    {
                        //Announcer description
                        this.SetRatingsNotesForFieldGoalAttempt(fgi);
                        HUDController.Instance.ShowFieldGoalResultsDialog(activeGame, fgi, HandleEndOfSimulationScreen);
                        // The crowd is raised gradually to the loud level only when it is
                        // currently quieter than that level.
                        if (soundManager.CrowdCurrentVolume() < soundManager.fLoudCrowdVol)
                        {
                            soundManager.SetBackgroundCrowdVolumeGradual(soundManager.fLoudCrowdVol, true);
                        }
                    }
                    else
                    {
                        // Otherwise, just do the sim update (handle it in one frame)
                        bDoSimUpdateForThisState = true;
                    }
                    SilentSaveAllGameAttributes(EGameState.PostShowFGResults, false);
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  OnsideKick
			case EGameState.ShowOnsideKickResults:
                {
                    // The onside kick applies only the ball position and recap. It has no stats
                    // update and no timing or cleanup call, unlike the other kick results.
                    this.SetPlayState(EPlayState.OnsideKickAttempt, 0.0f);
                    if (bSimCurrentTurn == false)
                    {
                        HUDController.Instance.DimScoreboard(true, true);
                    }

                    // Sim anything needed
                    OnsideKickInfo oki = footballSim.SimulateOnsideKickAttempt(activeGame);

                    //Extra attributes for viewing
                    this.UpdateBallLocationForOnsideKick(oki);
                    this.SetPlayRecapForOnsideKickInfo(oki);
                                        
                    if (bSimCurrentTurn == false)
                    {
                        soundManager.PlayAnnouncerItsAnOnsideKick();
                        HUDController.Instance.ShowOnsideKickResultsDialog(activeGame, oki, HandleEndOfSimulationScreen);
                    }
                    else
                    {
                        // Otherwise, just do the sim update (handle it in one frame)
                        bDoSimUpdateForThisState = true;
                    }
                    // The game is saved under PostShowOnsideKickResults on both user and sim
                    // turns.
                    SilentSaveAllGameAttributes(EGameState.PostShowOnsideKickResults, false);
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  DoesUserNeedToSeeFatigueDialog
			case EGameState.DoesUserNeedToSeeFatigueDialog:
                {
                    // The fatigue decision and any dialog are handed entirely to CheckTeamFatigue.
                    CheckTeamFatigue();
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  ShowAudibleScreen
			case EGameState.ShowAudibleScreen:
                {
                    ShowAudibleScreen();
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  BeginAutoplayTurn
			case EGameState.BeginAutoplayTurn:
                {
                    // Make sure outfits are all current before sim starts, so they are correct right away when animations begin
                    AppManager.Instance.OutfitManager.UpdatePlayerDataForTeams(activeGame);
                    // Outfits are refreshed for both teams before the sim starts, so animations
                    // use the current ones.
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  EndAutoplayTurn
			case EGameState.EndAutoplayTurn:
                {
                    // Ending autoplay always raises the sim flag, whatever bSimCurrentTurn is.
                    bDoSimUpdateForThisState = true;
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  TutorialStepIntro
			case EGameState.TutorialStepIntro:
                {
                    // Steps 0 to 3 pick a title by attempt: on the first try
                    // (iTutorialAttemptsOnThisStep 0) it is the progression line, and on retries
                    // it is the skill name. The body is the instruction. Step 4 gets its texts in
                    // the branch below, and other step values keep null texts.
                    int iTutorialStep = activeGame.TutorialStep;

                    string title = null;
                    string sBody1Text = null;
                    string sBody2Text = null;
                    string sStepText = string.Empty;

                    switch (iTutorialStep)
                    {
                        case 0:
                            if (iTutorialAttemptsOnThisStep == 0)
                            {
                                title = Strings.GetString("Welcome! Learn to Play:");
                            }
                            else
                            {
                                title = Strings.GetString("Passing:");
                            }
                            sBody1Text = Strings.GetString("Tap to Pass");
                            break;
                        case 1:
                            if (iTutorialAttemptsOnThisStep == 0)
                            {
                                title = Strings.GetString("Nice!  Now:");
                                
                            }
                            else
                            {
                                title = Strings.GetString("Outlet Pass:");
                            }
                            sBody1Text = Strings.GetString("Tap 'Outlet Pass' for a Careful Play");
                            break;
                        case 2:
                            if (iTutorialAttemptsOnThisStep == 0)
                            {
                                title = Strings.GetString("Good! On Run Plays:");
                            }
                            else
                            {
                                title = Strings.GetString("Run Plays:");
                            }
                            sBody1Text = Strings.GetString("Tap to Cut");
                            break;
                        case 3:
                            if (iTutorialAttemptsOnThisStep == 0)
                            {
                                title = Strings.GetString("Solid!  Finally:");
                            }
                            else
                            {
                                title = Strings.GetString("Lead Your Receiver:");
                            }
                            sBody1Text = Strings.GetString("Tap Early to Lead Receiver");
                            break;
                    }

                    if (iTutorialStep == 3)
                    {
                        // Reaching step 3's intro records that the tutorial was tried and when.
                        // That time is used as the base for the notification scheduled below.
                        AppManager.Instance.UserData.MiscUserData.HasTriedTutorial = true;
                        AppManager.Instance.UserData.MiscUserData.TutorialFinishedTime = AppManager.Instance.CurrentDateTime();
                        if (AppManager.Instance.ABTestManager.CheckUserForActiveTestUsingName("FirstDayLocalPushNotification") != null &&
                            AppManager.Instance.UserData.MiscUserData.HasScheduledFirstDayNotification == false)
                        {
                            LocalNotificationCreationData notifyData = 
                                AppManager.Instance.Configuration.LocalNotificationConfig.GetNotificationByType(LocalNotificationCreationData.LocalNotificationType.FirstDayReward);
                            if (notifyData != null)
                            {
                                // The delivery time is the finish time plus ScheduledOffsetSeconds
                                // cut to whole seconds; for example, 3600.7 gives 3600 seconds
                                // later. The HasScheduledFirstDayNotification check above keeps
                                // this from being scheduled twice.
                                DateTime deliveryTime = AppManager.Instance.UserData.MiscUserData.TutorialFinishedTime.Add(new System.TimeSpan(0, 0, (int)notifyData.ScheduledOffsetSeconds));
                                if (AppManager.Instance.Configuration.LocalNotificationConfig.LocalNotificationScheduler.IsDateInSafeScheduleTimeRange(deliveryTime))
                                {
                                    // When IsDateInSafeScheduleTimeRange returns true, the
                                    // delivery time is replaced with GetNextAvailableSafeDate for
                                    // that time.
                                    deliveryTime = AppManager.Instance.Configuration.LocalNotificationConfig.LocalNotificationScheduler.GetNextAvailableSafeDate(deliveryTime);
                                }

                                // The reward is looked up by the name of the notification's enum
                                // type and passed with the schedule call. The flag is then set so
                                // later runs skip this block.
                                FirstDayReward fdr = AppManager.Instance.Configuration.FirstDayRewardList.GetByID(notifyData.Type.ToString());
                                AppManager.Instance.Configuration.LocalNotificationConfig.LocalNotificationScheduler.ScheduleLocalNotification(LocalNotificationCreationData.LocalNotificationType.FirstDayReward, deliveryTime, fdr);
                                AppManager.Instance.UserData.MiscUserData.HasScheduledFirstDayNotification = true;
                            }
                        }

                        // Start the login bonus tracking now that the tutorial is done
                        AppManager.Instance.UserData.MiscUserData.LoginBonusStartTime = AppManager.Instance.CurrentDateTime();
                        // Login bonus tracking starts now at 0 days.
                        AppManager.Instance.UserData.MiscUserData.LoginBonusDaysSoFar = 0;
                        
                        // The tutorial, notification and login bonus fields are saved together as
                        // the MiscUserData attribute.
                        GameActions.StoreActions.SaveAttributes(null, new List<string>() { "MiscUserData" }, null);
                    }
                    else if (iTutorialStep == 4)
                    {
                        // Step 4 is the closing screen. It fades the background crowd to 0 and
                        // plays the big cheer clip.
                        title = Strings.GetString("Great Job!");
                        sBody1Text = Strings.GetString("Play Games Now!\nBuild a Top Team!");
                        soundManager.SetBackgroundCrowdVolumeGradual(0.0f, false);
                        soundManager.PlayAudioSource(AudioCrowdBigCheer, 0.5f, 0.6f);
                    }

                    // The popup always gets an empty step text and DismissTutorialPopup as its
                    // callback.
                    if (iTutorialStep == 1)
                    {
                        HUDController.Instance.ShowTutorialPopup(title, sBody1Text, sStepText, DismissTutorialPopup);
                    }
                    else
                    {
                        HUDController.Instance.ShowTutorialPopup(title, sBody1Text, sStepText, DismissTutorialPopup);
                    }
                    
                    break;
                }
	        //--------------------------------------------------------------------------------------------------------------  TutorialRetry
			case EGameState.TutorialRetry:
                {
                    string sTitleString = Strings.GetString("Try Again!");
                    string sBody1Text;

                    // The retry hint depends on the step and on how the failed play ended.
                    switch (activeGame.TutorialStep)
                    {
                        case 1:
                            // In step 1, an incomplete pass after tapping a receiver points the
                            // user to an open one. Anything else points to Outlet Pass.
                            if (playState == EPlayState.PassIncomplete && activePlayMiscData.offPosPassClick != EOnFieldOffensivePosition.None)
                            {
                                sBody1Text = Strings.GetString("Look for Someone Open, Then Tap!");
                            }
                            else
                            {
                                sBody1Text = Strings.GetString("Tap 'Outlet Pass'!");
                            }
                            break;
                        case 2:
                            // In step 2, the hint distinguishes tapping before the runner had the
                            // ball, never cutting, and cutting without getting clear.
                            if (activePlayMiscData.bUserPressedRunCutButtonTooSoon)
                            {
                                sBody1Text = Strings.GetString("Your Tap Won't Work Until the Runner Has the Ball");
                            }
                            else if (activePlayMiscData.bRunCutHappened == false)
                            {
                                sBody1Text = Strings.GetString("Tap When the Runner Has the Ball and He Will Cut");
                            }
                            else
                            {
                                sBody1Text = Strings.GetString("Tap and Your Runner will Cut Away from a Tackler");
                            }
                            break;
                        case 3:
                            // In step 3, a sack asks for a pass. An incomplete pass either asks to
                            // throw downfield (a receiver was tapped) or to wait, and any other
                            // outcome asks to tap sooner.
                            if (playState == EPlayState.QBSacked)
                            {
                                sBody1Text = Strings.GetString("Tap to Pass!");
                            }
                            else if (playState == EPlayState.PassIncomplete)
                            {
                                if (activePlayMiscData.offPosPassClick != EOnFieldOffensivePosition.None)
                                {
                                    sBody1Text = Strings.GetString("Tap to Pass Downfield!");
                                }
                                else
                                {
                                    sBody1Text = Strings.GetString("Wait a Moment before Passing");
                                }
                            }
                            else
                            {
                                sBody1Text = Strings.GetString("Tap Sooner to Lead the Receiver!");
                            }
                            break;
                        // Step 0, and any step value not listed above, gets the basic passing
                        // hints.
                        case 0:
                        default:
                        {
                            if (playState == EPlayState.PassIncomplete)
                            {
                                sBody1Text = Strings.GetString("Let the Receiver Get into his Pattern, then Tap to Pass");
                            }
                            else
                            {
                                sBody1Text = Strings.GetString("Tap to Pass!");
                            }
                            break;
                        }
                    }

                    // The retry popup closes through DismissTutorialTryAgainPopup with an empty
                    // step text.
                    if (activeGame.TutorialStep == 1)
                    {
                        HUDController.Instance.ShowTutorialPopup(sTitleString, sBody1Text, String.Empty, DismissTutorialTryAgainPopup);
                    }
                    else
                    {
                        HUDController.Instance.ShowTutorialPopup(sTitleString, sBody1Text, String.Empty, DismissTutorialTryAgainPopup);
                    }
                    
                    break;
                }
            //--------------------------------------------------------------------------------------------------------------  PostGameMatchup
            case EGameState.PostGameMatchup:
                {
                    // The matchup dialog's DismissPostGameMatchupDialog callback continues the
                    // flow.
                    HUDController.Instance.ShowPostGameMatchupDialog(activeGame, DismissPostGameMatchupDialog);
                    break;
                }
        }

        // Give external code a chance to handle game state changes that have been done
        if (OnGameStateChange != null)
        {
            // The event is raised after all entry work. Handlers get the state requested by this
            // call and the state it replaced.
            OnGameStateChange(newGameState, lastState);
        }
    }
}
