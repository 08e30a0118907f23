/*
 * Runs the in-game heads-up display as a scene-wide singleton. It creates dialog, log-entry and
 * marker prefabs under roots set in the Inspector, hooks their ControlStateController bring-in and
 * dismiss events, and passes button presses on to callbacks supplied by gameplay code. Start fills
 * small pools of stamina, name and highlight indicators over several frames, then clears the
 * loading flag; the pooled Enable methods need those lists to exist. Many dialogs skip setup while
 * a turn-expired dialog is live, several popups share Time.timeScale, and resigning chains its
 * saves through stored callbacks before the game record is written.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Helpers;

public class HUDController : MonoBehaviour 
{
    #region Inspector Fields
    
    /// <summary>
    /// Assigned by Awake to the first HUDController that wakes. Other code in this class also
    /// reaches back through it, for example SaveLeagueInfoForLeagueDataForLocalUser, which calls
    /// Instance.ShowNetworkProgress.
    /// </summary>
    public static HUDController Instance;
    public Camera HudCamera;
    /// <summary>
    /// Minimum gap, in real-time seconds, that ProposeClick requires between clicks on different
    /// colliders. At the default of 1.0, a second click on another collider less than one second
    /// after an accepted one is refused.
    /// </summary>
    public float MinumumClickDelay = 1.0f;
	public Transform logRoot;
	public GameObject logEntryPrefab;
	public GameObject scoreLogEntryPrefab;
	public Transform smallLogRoot;
	public GameObject smallLogEntryPrefab;
    public GameObject smallLogEntryQuickPrefab;
    public GameObject smallLogEntryLongPrefab;
    public GameObject PrePlayLogEntryPrefab;
    public Transform popupsRoot;
    public GameObject dialogOkPrefab;
    public GameObject dialogShowNewPitcherPrefab;
	public GameObject dialogUpdatedScore;
    public GameObject dialogNotYourTurnPrefab;
    public GameObject dialogStartOfInningPrefab;
    public GameObject dialogEndOfInningPrefab;
    public GameObject dialogEndOfGamePrefab;
    public GameObject dialog2ChoicesPrefab;
    public GameObject dialog3ChoicesPrefab;
    public GameObject dialogRematchInGamePrefab;
    public GameObject dialogRematchConfirmationPrefab;
    public GameObject dialogBuyInGameFlowPrefab;
    public GameObject dialogTournamentRestartInGamePrefab;
    public GameObject dialogRunnerTryForExtraBasePrefab;
    public GameObject dialogChangePitcher;
	public GameObject dialogChangePitcherSelection;
    public GameObject dialogChangePinchHitterSelection;
    public GameObject dialogChooseStrategy;
    public GameObject dialogBatterChoices;
    public GameObject dialogScrollableText;
    public GameObject dialogChat;
    public GameObject dialogInGameStats;
    public GameObject dialogLastDrive;
    public GameObject dialogAutplayingPrefab;
    public GameObject dialogBatterInfoPrefab;
    public GameObject dialogBatterInfoPrefabCentered;
    public GameObject dialogPitcherInfoPrefab;
    public GameObject dialogPitcherInfoPrefabCentered;
    public GameObject dialogFirstTurnPrefab;
    public GameObject dialogChooseGameLengthPrefab;
    public GameObject dialogRosterFatiguePrefab;
    public GameObject dialogAudiblePrefab;
    public GameObject dialogBoostPrimeGamePrefab;
    public GameObject dialogHandicapChoicePrefab;
    public GameObject dialogMatchupPrefab;
    public GameObject dialogBlitzMatchupPrefab;
    public GameObject dialogBlitzTurnExpiredPrefab;
    public GameObject dialogResignationConfirmationPrefab;
    public GameObject purchaseCurrencyDialogPrefab;
    public GameObject dialogTutorialPrefab;
    public GameObject dialogPostGamePrizePrefab;
    public GameObject dialogPostLevelUpPrizePrefab;
    public GameObject dialogRateGamePrefab;
    /// <summary>
    /// This serves both as the Inspector slot and as the handle to the live autoplay dialog.
    /// EnableOrDisableAutoplayDialog treats any non-null value as "dialog is up" and sets it back
    /// to null when it closes the dialog.
    /// </summary>
    public GameObject dialogAutplay;
    public GameObject exitButton;
    /// <summary>
    /// GameStateChanged turns this on or off on every game-state change, following
    /// GameplayManager.AllowPause.
    /// </summary>
    public GameObject pauseButton;
    public GameObject dialogPause;
    public GameObject onFieldOverlay;
    /// <summary>
    /// SetupOnScreenOverlay tints these sprites: the arrow is made gray, and the border and both
    /// separators take the offense's helmet colour.
    /// </summary>
    public UISprite onFieldOverlayArrowImage;
    public UISprite onFieldOverlayBorder;
    public UISprite onFieldOverlaySeparator1;
    public UISprite onFieldOverlaySeparator2;
    
    public UIPanel LeftScoreboardPanel;
    public ScoreBoard Scoreboard;
    public GameObject anchorBottomLeft;
    #endregion
    
    #region Private Fields
    /// <summary>
    /// Unity calls Awake before Start. The first instance claims Instance. Any later instance
    /// destroys its whole GameObject at once (not at the end of the frame), so a duplicate HUD
    /// never runs its Start or subscribes to game-state events.
    /// </summary>
    void Awake() { if( Instance == null ) { Instance = this; } else { DestroyImmediate( this.gameObject ); } }
    
    /// <summary>
    /// A value of -1 means no click has been accepted yet, and ProposeClick then accepts the first
    /// click whatever the delay.
    /// </summary>
    private float lastClickTime = -1.0f;
    /// <summary>
    /// Remembered with lastClickTime so that repeated clicks on the same collider are never
    /// throttled.
    /// </summary>
    private Collider lastClickCollider; 
    /// <summary>
    /// Stays true until Start has built all three indicator pools and cached the pass target.
    /// Callers can poll IsLoading to know when the Enable* indicator methods have lists to work
    /// with.
    /// </summary>
    private bool isLoading = true;
    public bool IsLoading(){ return isLoading; }
    
    /// <summary>
    /// Time.timeScale as it was when the pause dialog opened. OnPauseDialogDismissed puts it back,
    /// so a slowed or sped-up game resumes at the same rate instead of 1.
    /// </summary>
    private float timeScaleBeforePause = 1.0f;
    
    /// <summary>
    /// The one play-result log entry currently on screen. ShowPlayResult and ShowAwesomePlayResult
    /// destroy the previous one before making a new one, so at most one exists at a time.
    /// </summary>
    private ControlStateController playResultController; 
    /// <summary>
    /// Set only by ShowLiveGameTurnExpiredPopup. Many Show* methods refuse to initialise their
    /// dialog while it compares non-null. Unity's overloaded == also makes it compare null once its
    /// object has been destroyed.
    /// </summary>
    private DialogBlitzTimeExpired timeExpiredDialog;
    #endregion
    
    #region MonoBehaviour
    /// <summary>
    /// Just a simple function to cache some ui elements of interest
    /// </summary>
    private IEnumerator Start()
    {
        // for college football tutorial, disable our tutorial photo manager if the user hasn't
        // completed the hello world tutorial yet
        if ( !AppManager.Instance.UserData.MiscUserData.HasTriedTutorial )
        {
            // Found by object name in the scene. If the user has already tried the tutorial, or no
            // such object exists, tpm stays null.
            GameObject tpmGO = GameObject.Find( "TutorialPhotoManager" );
            if ( tpmGO != null )
            {
                tpm = tpmGO.GetComponent<TutorialPhotoManager>();
            }
        }
        
        // NOTE: This should go into 'OnEnable' for some cleaner execution, this would however prevent the ...
        // script from working properly if deactivated via the proper hierarchy
        GameplayManager.Instance.OnGameStateChange += GameStateChanged;
        
        // Each pool starts with two instances. The Enable* methods grow a pool on demand when
        // every entry is in use. These lists are null until Start reaches these lines, so those
        // methods must not be called earlier.
        playerStaminaIndicators = new List<PlayerStaminaIndicator>();
        AddStaminaIndicatorInstance();
        AddStaminaIndicatorInstance();
        // Yielding a frame between pools spreads the prefab instantiation across several frames
        // instead of doing it all in the first one.
        yield return null;
        
        playerNameIndicators = new List<PlayerNameIndicator>();
        AddNameIndicatorInstance();
        AddNameIndicatorInstance();
        yield return null;
        
        playerHighlights = new List<PlayerHighlight>();
        AddPlayerHighlightInstance();
        AddPlayerHighlightInstance();

        // PassTargetUIRoot must be assigned in the Inspector. If it is, but it has no PassTarget
        // component, _passTarget stays null and EnablePassTarget and MakePassTargetStatic then
        // skip their pulsating or static calls.
        _passTarget = PassTargetUIRoot.GetComponent<PassTarget>();
        yield return null;
        
        // Cleared only after the three pools and the pass target are ready, so IsLoading is a safe
        // signal that the indicator methods can be used.
        isLoading = false;

        // The first child of the HUD object is handed to BackKeyManager as its UI reference
        // camera, so the HUD's child order matters.
        BackKeyManager.Instance.SetUIReferenceCamera( transform.GetChild(0).gameObject );

    }
    /// <summary>
    /// Pushes the game's score state into the scoreboard widget. If no scoreboard is assigned, the
    /// call does nothing.
    /// </summary>
    public void Init( GameData activeGame )
    {
        if(Scoreboard != null)
        {
            Scoreboard.Set( activeGame );
        }
    }
    #endregion
    
    #region Player Indicators
    // PLAYER STAMINA INDICATORS
    public GameObject PlayerStaminaIndicatorPrefab;
    private List<PlayerStaminaIndicator> playerStaminaIndicators;
    
    /// <summary>
    /// Adds nothing, and says nothing, when the prefab is unassigned or lacks the component. Unlike
    /// highlights, these instances are not parented, so they stay where Instantiate puts them.
    /// </summary>
    private void AddStaminaIndicatorInstance()
    {
        if(PlayerStaminaIndicatorPrefab != null)
        {
            GameObject newObject = (GameObject)Instantiate(PlayerStaminaIndicatorPrefab);
            if(newObject != null)
            {
                PlayerStaminaIndicator component = newObject.GetComponent<PlayerStaminaIndicator>();
                if(component != null)
                {
                    component.Reset();
                    playerStaminaIndicators.Add(component);
                }
            }
        }
    }
    
    // PLAYER NAME INDICATORS
    public GameObject PlayerNameIndicatorPrefab;
    private List<PlayerNameIndicator> playerNameIndicators;
    
    private void AddNameIndicatorInstance()
    {
        if(PlayerNameIndicatorPrefab != null)
        {
            GameObject newObject = (GameObject)Instantiate(PlayerNameIndicatorPrefab);
            if(newObject != null)
            {
                PlayerNameIndicator component = newObject.GetComponent<PlayerNameIndicator>();
                if(component != null)
                {
                    component.Reset();
                    playerNameIndicators.Add(component);
                }
            }
        }
    }

    
    /// <summary>
    /// Setting transform.parent in Unity keeps the world transform, so local scale and rotation are
    /// reset afterwards to make the highlight sit normally under OnFieldUIRoot.
    /// </summary>
    private void AddPlayerHighlightInstance()
    {
        if(PlayerHighlightPrefab != null)
        {
            GameObject newObject = (GameObject)Instantiate(PlayerHighlightPrefab);
            if(newObject != null)
            {
                newObject.transform.parent = OnFieldUIRoot;
                newObject.transform.localScale = Vector3.one;
                newObject.transform.localRotation = Quaternion.identity;
                PlayerHighlight component = newObject.GetComponent<PlayerHighlight>();
                if(component != null)
                {
                    component.Reset();
                    playerHighlights.Add(component);
                }
            }
        }
    }
    
    // PLAYER TRAJECTORY
    public PlayerInfo playerInfo;
    public PlayerPathIndicator playerPath;
    
    #endregion
    
    #region Scoreboard
    /// <summary>
    /// Trivial dimming function
    /// </summary>
    public void DimScoreboard( bool dim, bool bFullAlpha = false )
    {
        // Three alpha levels. Dim with bFullAlpha gives 0, which hides the panel entirely. Dim
        // alone gives 0.125, a faint ghost. Undim gives 1, fully opaque. Without a panel the call
        // does nothing.
        if ( LeftScoreboardPanel != null )
        {
            if ( dim )
            {
                if ( bFullAlpha )
                {
                    LeftScoreboardPanel.alpha = 0.0f;    
                }
                else
                {
                    LeftScoreboardPanel.alpha = 0.125f;
                }
            }
            else
            {
                LeftScoreboardPanel.alpha = 1.0f;
            }
        }
    }
    #endregion
    
    #region Dialogs
    public void ShowTextPopup(string text, Action onDismiss)
    {
        // Creates a one-button OK dialog under popupsRoot with zeroed local position and rotation
        // and unit scale. The other Show* methods place their popups in the same way.
        GameObject popupObject = (GameObject)Instantiate(dialogOkPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogOk popup = popupObject.GetComponent<DialogOk>();
        if (popup != null)
        {
            popup.SetText(text);
            // Plain assignment replaces any OnClose handlers already on the dialog. onDismiss is
            // then chained after it, so OnPopupDismiss resets Time.timeScale to 1 before the
            // caller's callback runs.
            popup.OnClose = OnPopupDismiss;
            if (onDismiss != null)
            {
                popup.OnClose += onDismiss;
            }
            popup.Show();
        }
    }
    #endregion


    #region Notify
    // --- LINE OF SCRIMMAGE
    public ControlStateController LineOfScrimmage; 
    // Not sure how to clean this up at this point sits real close to the quick and dirty threshhold but it isn't that awful.
    private float newLineOfScrimmagePos;
    
    /// <summary>
    /// Runs once the line-of-scrimmage marker has finished leaving. It unsubscribes itself so that
    /// later dismissals do not move the marker again, then applies the most recently requested
    /// position.
    /// </summary>
    private void OnLineOfScrimmageDismissed(ControlStateController controller)
    {
        controller.OnDismissComplete -= OnLineOfScrimmageDismissed;
        DoSetLineOfScrimmagePosition(newLineOfScrimmagePos);
    }
    
    /// <summary>
    /// Moves the line of scrimmage marker to the given position and brings it in.
    /// </summary>
    public void SetLineOfScrimmagePosition(float yards)
    {
        // 1.) If the widget is already dismissed, move it and bring it in immediately, otherwise
        // 2.) Wait for the widget to transition out, then move it to the new location.
        if(LineOfScrimmage.Dismissed())
        {
            // The marker is already out of view, so it can be moved and animated back in straight
            // away. LineOfScrimmage must be assigned here, because Dismissed() is called on it
            // without a null check.
            DoSetLineOfScrimmagePosition(yards);
        }
        else
        {
            // Only the latest request is kept. If two moves arrive while the marker is leaving,
            // the second position is the one applied when OnLineOfScrimmageDismissed runs.
            newLineOfScrimmagePos = yards;
            LineOfScrimmage.OnDismissComplete += OnLineOfScrimmageDismissed;
            LineOfScrimmage.Dismiss();
        }
    }
    
    
    /// <summary>
    /// Only the local y is changed, so the marker's x and z stay as placed in the scene. BringIn
    /// then animates it back on screen. A request of 35 yards sets localPosition.y to 35.
    /// </summary>
    private void DoSetLineOfScrimmagePosition(float yards)
    {
        if(LineOfScrimmage != null)
        {
            Vector3 pos = LineOfScrimmage.transform.localPosition;
            pos.y = yards;
            LineOfScrimmage.transform.localPosition = pos;
            LineOfScrimmage.BringIn();
        }
    }
    
    public void DisableLineOfScrimmage()
    {
        if(LineOfScrimmage != null)
        {
            // Removing the pending handler first means an in-flight move will not bring the marker
            // back in after this dismissal completes.
            LineOfScrimmage.OnDismissComplete -= OnLineOfScrimmageDismissed;
            LineOfScrimmage.Dismiss();
        }
    }
    
    // FIRST DOWN LINE
    public ControlStateController FirstDownLine;
    
    // Same story as above, This sits real close to the quick and dirty threshhold but it isn't that awful.
    private float newFirstDownPos;
    
    /// <summary>
    /// Same flow as the line-of-scrimmage handler: unsubscribe, apply the stored newFirstDownPos,
    /// then bring the first-down line back in.
    /// </summary>
    private void OnFirstDownLineDismissed(ControlStateController controller)
    {
        controller.OnDismissComplete -= OnFirstDownLineDismissed;
        DoSetFirstDownLinePosition(newFirstDownPos);
    }
    
    /// <summary>
    /// See the above note, or something of similar sentiment ...
    /// </summary>
    public void SetFirstDownLinePosition(float yards)
    {
        // See the line of scrimmage setter for why we do this this way ...
        if(FirstDownLine.Dismissed())
        {
            // FirstDownLine must be assigned, since Dismissed() is read before any null check. An
            // already hidden line is moved and brought in at once.
            DoSetFirstDownLinePosition(yards);
        }
        else
        {
            // The position waits in newFirstDownPos until the dismissal finishes. Later calls in
            // the meantime overwrite it.
            newFirstDownPos = yards;
            FirstDownLine.OnDismissComplete += OnFirstDownLineDismissed;
            FirstDownLine.Dismiss();
        }
    }
    
    
    private void DoSetFirstDownLinePosition(float yards)
    {
        if(FirstDownLine != null)
        {
            Vector3 pos = FirstDownLine.transform.localPosition;
            pos.y = yards;
            FirstDownLine.transform.localPosition = pos;
            FirstDownLine.BringIn();
        }
    }
    
    public void DisableFirstDownLine()
    {
        if(FirstDownLine != null)
        {
            // Dropping the handler keeps a pending position change from bringing the line back
            // after it has been disabled.
            FirstDownLine.OnDismissComplete -= OnFirstDownLineDismissed;
            FirstDownLine.Dismiss();
        }
    }
    
    
    // PASS TARGET GROUP
    public Transform PassTarget;
    public GameObject PassTargetUIRoot;
    
    /// <summary>
    /// Enabling with no player does nothing; in particular it does not clear an existing path.
    /// Disabling ignores the player argument and resets the path widget.
    /// </summary>
    public void EnablePlayerTrajectory(bool bEnable, FootballPlayer player = null )
    {
        if(bEnable)
        {
            if(playerPath != null && player != null)
            {
                playerPath.Set(player.AssignmentTargets);
            }
        }
        else
        {
            if(playerPath != null)
            {
                playerPath.Reset();
            }
        }
    }

    /// <summary>
    /// Indicators are pooled. An enable call reuses the entry already showing this player, or else
    /// the first inactive one, so the same player never gets two indicators.
    /// </summary>
    public void EnableStaminaStatus(bool bEnable, FootballPlayer player)
    {
        if(bEnable)
        {
            // The match is checked entry by entry in order. Example: with entries [A active,
            // inactive] and player B, the second entry is reused. With [A active, B active], the
            // loop finds nothing and falls through to grow the pool.
            for(int i = 0; i < playerStaminaIndicators.Count; i++){
                if(playerStaminaIndicators[i].Player == player || !playerStaminaIndicators[i].gameObject.activeSelf){
                    playerStaminaIndicators[i].Set(player);
                    return;
                }
            }
            // If the add fails because the prefab or component is missing, the list does not grow,
            // and Count - 1 then points back at the last existing entry, which is re-targeted to
            // this player.
            AddStaminaIndicatorInstance();
            playerStaminaIndicators[playerStaminaIndicators.Count - 1].Set(player);
        }
        else
        {
            // Passing null as the player resets every stamina indicator. Otherwise only entries
            // showing that player are reset.
            for(int i = 0; i < playerStaminaIndicators.Count; i++){
                if(playerStaminaIndicators[i].Player == player || player == null){
                    playerStaminaIndicators[i].Reset();
                }
            }
        }
    }
    
    /// <summary>
    /// Same pooling rules as EnableStaminaStatus. playerDataOverrideName is handed to the indicator
    /// along with the player, so a reused entry also picks up the override or its absence.
    /// </summary>
    public void EnablePlayerName(bool bEnable, FootballPlayer player, PlayerData playerDataOverrideName = null)
    {
        if(bEnable)
        {
            for(int i = 0; i < playerNameIndicators.Count; i++)
            {
                if(playerNameIndicators[i].Player == player || !playerNameIndicators[i].gameObject.activeSelf)
                {
                    playerNameIndicators[i].Set(player, playerDataOverrideName);
                    return;
                }
            }
            AddNameIndicatorInstance();
            playerNameIndicators[playerNameIndicators.Count - 1].Set(player, playerDataOverrideName);
        }
        else
        {
            for(int i = 0; i < playerNameIndicators.Count; i++)
            {
                if(playerNameIndicators[i].Player == player || player == null)
                {
                    playerNameIndicators[i].Reset();
                }
            }
        }
    }
    
    // PLAYER HIGHLIGHTS
    public GameObject PlayerHighlightPrefab;
    private List<PlayerHighlight> playerHighlights;
    public Transform OnFieldUIRoot;
    

    
    /// <summary>
    /// Same reuse-or-grow pooling as the other indicators. intercepted is passed through to
    /// PlayerHighlight.Set on every enable call, including when an existing entry is re-targeted.
    /// </summary>
    public void EnablePlayerHighlight(bool bEnable, FootballPlayer player, bool intercepted = false)
    {
        if(bEnable)
        {
            for(int i = 0; i < playerHighlights.Count; i++)
            {
                if(playerHighlights[i].Player == player || !playerHighlights[i].gameObject.activeSelf)
                {
                    playerHighlights[i].Set(player, intercepted);
                    return;
                }
            }
            AddPlayerHighlightInstance();
            playerHighlights[playerHighlights.Count - 1].Set(player, intercepted);
        }
        else
        {
            for(int i = 0; i < playerHighlights.Count; i++)
            {
                if(playerHighlights[i].Player == player || player == null)
                {
                    playerHighlights[i].Reset();
                }
            }
        }
    }

    
    /// <summary>
    /// The target moves only when a location is given and PassTarget is assigned. Otherwise it
    /// shows again wherever it last stood. Each enable restarts the pulsating look.
    /// </summary>
    public void EnablePassTarget(bool bEnable, Vector3? v3Location = null)
    {
        if(bEnable)
        {
            if(v3Location.HasValue && this.PassTarget != null)
            {
                this.PassTarget.position = v3Location.Value;
            }
            if(PassTargetUIRoot != null)
            {
                PassTargetUIRoot.SetActive(true);
                if(_passTarget != null)
                {
                    _passTarget.EnablePulsating();
                }
            }
        }
        else
        {
            if(PassTargetUIRoot != null)
            {
                PassTargetUIRoot.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Switches the pass-target visual from pulsating to static. This has an effect only if Start
    /// found a PassTarget component.
    /// </summary>
    public void MakePassTargetStatic()
    {
        if(_passTarget != null)
        {
            _passTarget.EnableStatic();
        }
    }
    
    /// <summary>
    /// Cached in Start from PassTargetUIRoot. It stays null until then, and also if the component
    /// is missing.
    /// </summary>
    private PassTarget _passTarget;
    
    public void EnablePrePlayText(GameData activeGame, EOffensivePlayType playType, PlayerData playerData, bool bIsUserAllowedToAudible, System.Action handleAudible)
    {
        // The down-and-distance text comes from the scoreboard. The play text below names the
        // target or runner by last name.
        string downAndDistance = Helpers.StringUtils.GetDownAndDistanceString( activeGame.Scoreboard );
        string playAndRunner = string.Empty;
        
        // Only the three pass types get pass wording. Every other EOffensivePlayType, including
        // any added later, is described as a run.
        if(playType == EOffensivePlayType.QuickPass)
        {
            playAndRunner = string.Format( Zenmetor.Localization.Strings.GetString( "Quick Pass to {0}" ), playerData.Lastname );
        }
        else if(playType == EOffensivePlayType.MediumPass)
        {
            playAndRunner = string.Format( Zenmetor.Localization.Strings.GetString( "Medium Pass to {0}" ), playerData.Lastname );
        }
        else if(playType == EOffensivePlayType.DeepPass)
        {
            playAndRunner = string.Format( Zenmetor.Localization.Strings.GetString( "Deep Pass to {0}" ), playerData.Lastname );
        }
        else
        {
            playAndRunner = string.Format( Zenmetor.Localization.Strings.GetString( "Run by {0}" ), playerData.Lastname);
        }

        // DialogPrePlayTextPrefab must be assigned. The cast and the transform calls below run
        // before any component check.
        GameObject go = (GameObject)Instantiate( DialogPrePlayTextPrefab );
        go.transform.parent = popupsRoot;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        ControlStateController controller = go.GetComponent<ControlStateController>();
        if ( controller != null )
        {
            // These handlers dismiss the banner as soon as it has finished arriving, then destroy
            // it once it has left. The banner therefore removes itself without the caller keeping
            // a reference.
            controller.OnBringInComplete += PreOrPostPlayTextBringInComplete;
            controller.OnDismissComplete += PreOrPostPlayTextDismissComplete;
        }
        DialogPrePlay dialog = go.GetComponent<DialogPrePlay>();
        if ( dialog != null )
        {
            dialog.Init( downAndDistance, playAndRunner, bIsUserAllowedToAudible, handleAudible );
            dialog.Show();
        }
    }
    
    /// <summary>
    /// The QB signal uses the long-hold small log entry. Fumble, interception and scramble messages
    /// use the normal one.
    /// </summary>
    public void EnableQBSignalsText(string strText)
    {
        ShowSmallText( strText, true );
    }
    
    public void EnableFumbleOrInterceptionText(string strText)
    {
        ShowSmallText( strText, false );
    }
    
    public void EnableQBScrambleText(string strText)
    {
        ShowSmallText( strText, false );
    }
    
    public void EnablePostPlayText(OffensivePlay offensivePlay, EPostPlayTiming postPlayTiming, bool bUserSpecialBG )
    {
        GameObject go;
        // Quick results use the short banner, both kinds of touchdown use the touchdown banner,
        // and every other timing uses the lingering banner. All three then share the auto-dismiss
        // and destroy wiring below.
        switch(postPlayTiming)
        {
        case EPostPlayTiming.Quick:
            go = (GameObject)Instantiate( DialogPostPlayTextPrefab );
            break;
        case EPostPlayTiming.Touchdown:
        case EPostPlayTiming.DefensiveTouchdown:
            go = (GameObject)Instantiate( DialogPostPlayTextTouchdownPrefab );
            break;
        default:
            go = (GameObject)Instantiate( DialogPostPlayTextLingerPrefab );
            break;
        }
        go.transform.parent = popupsRoot;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        ControlStateController controller = go.GetComponent<ControlStateController>();
        if ( controller != null )
        {
            controller.OnBringInComplete += PreOrPostPlayTextBringInComplete;
            controller.OnDismissComplete += PreOrPostPlayTextDismissComplete;
        }
        DialogPostPlay dialog = go.GetComponent<DialogPostPlay>();
        if ( dialog != null )
        {
            dialog.Init( offensivePlay, bUserSpecialBG );
            dialog.Show();
        }
    }
    
    /// <summary>
    /// Choices are passed as three strings, and the user's pick comes back through strategyCallback
    /// as an EOffensiveStrategy.
    /// </summary>
    public void ShowChooseOffensiveStrategyDialog( GameData activeGame, string str1, string str2, string str3, Action<EOffensiveStrategy> strategyCallback )
    {
        GameObject popupObject = (GameObject)Instantiate(DialogChooseOffensiveStrategyPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogChooseOffensiveStrategy dialog = popupObject.GetComponent<DialogChooseOffensiveStrategy>();
        // While a turn-expired dialog is live, the popup is still created under popupsRoot but is
        // never initialised or shown.
        if (dialog != null && timeExpiredDialog == null )
        {
            dialog.Init( activeGame, str1, str2, str3, strategyCallback );
            dialog.Show();
        }
    }
    
    /// <summary>
    /// Unlike the offensive version, this dialog does not consult timeExpiredDialog. It is set up
    /// and shown whenever the component exists.
    /// </summary>
    public void ShowChooseDefensiveStrategyDialog( GameData activeGame, string str1, string str2, string str3, Action<EDefensiveStrategy> strategyCallback )
    {
        GameObject popupObject = (GameObject)Instantiate(DialogChooseDefensiveStrategyPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogChooseDefensiveStrategy dialog = popupObject.GetComponent<DialogChooseDefensiveStrategy>();
        if (dialog != null )
        {
            dialog.Init( activeGame, str1, str2, str3, strategyCallback );
            dialog.Show();
        }
    }
    
    /// <summary>
    /// The five bools decide which fourth-down options the dialog offers. The label strings are
    /// shown with the field-goal and punt choices, and the choice comes back through
    /// chosenCallback's two bools.
    /// </summary>
    public void ShowChooseFourthDownPlayDialog(GameData activeGame, 
                                               bool bPuntAllowed,
                                               bool bGoForItAllowed,
                                               bool bRegularPlayAllowed,
                                               bool bFieldGoalAllowed,
                                               bool bLongFieldGoalAllowed,
                                               string strLabel1FG,
                                               string strLabel2FG,
                                               string strLabel3FG,
                                               string strLabel1Punt,
                                               string strLabel2Punt,
                                               string strLabel3Punt,
                                               Action<bool, bool> chosenCallback )
    {
        GameObject popupObject = (GameObject)Instantiate(DialogChooseFourthDownPlayPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogChooseFourthDownPlay dialog = popupObject.GetComponent<DialogChooseFourthDownPlay>();
        // This is gated by timeExpiredDialog like the other turn dialogs, so an expired live turn
        // suppresses the fourth-down choice.
        if (dialog != null && timeExpiredDialog == null )
        {
            dialog.Init( activeGame, 
                         bPuntAllowed,
                         bGoForItAllowed,
                         bRegularPlayAllowed,
                         bFieldGoalAllowed,
                         bLongFieldGoalAllowed,
                         strLabel1FG,
                         strLabel2FG,
                         strLabel3FG,
                         strLabel1Punt,
                         strLabel2Punt,
                         strLabel3Punt,
                         chosenCallback );
            dialog.Show();
        }
    }
    
    /// <summary>
    /// The kickoff choice is not gated by timeExpiredDialog. The boolean result goes straight to
    /// kickoffSelectedCallback.
    /// </summary>
    public void ShowChooseKickoffDialog( GameData activeGame, Action<bool> kickoffSelectedCallback )
    {
        GameObject popupObject = (GameObject)Instantiate(DialogChooseKickoffPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogChooseKickoff dialog = popupObject.GetComponent<DialogChooseKickoff>();
        if (dialog != null )
        {
            dialog.Init( activeGame, kickoffSelectedCallback );
            dialog.Show();
        }
    }
    
    public void ShowChooseConversionDialog( GameData activeGame, Action<bool> conversionSelectedCallback )
    {
        GameObject popupObject = (GameObject)Instantiate(DialogChooseConversionPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogChooseConversion dialog = popupObject.GetComponent<DialogChooseConversion>();
        // The conversion choice is suppressed while a turn-expired dialog is live, matching the
        // offensive and fourth-down dialogs.
        if (dialog != null && timeExpiredDialog == null)
        {
            dialog.Init( activeGame, 
                         conversionSelectedCallback );
            dialog.Show();
        }
    }
    
    /// <summary>
    /// These are the dialog prefabs used by the Show* methods above and below. Each must be
    /// assigned before its method is called, because Instantiate runs before any component check.
    /// </summary>
    public GameObject DialogChooseOffensiveStrategyPrefab;
    public GameObject DialogChooseDefensiveStrategyPrefab;
    public GameObject DialogChooseFourthDownPlayPrefab;
    public GameObject DialogChooseKickoffPrefab;
    public GameObject DialogChooseConversionPrefab;
    public GameObject DialogCVAdsConfirmation;
    public GameObject DialogOpponentTurnLiveGamePrefab;
    public GameObject DialogPrePlayTextPrefab;
    public GameObject DialogPostPlayTextLingerPrefab;
    public GameObject DialogPostPlayTextTouchdownPrefab;
    public GameObject DialogPostPlayTextPrefab;
    public GameObject DialogStartOfTurnPrefab;
    public GameObject DialogEndOfTurnPrefab;
    public GameObject DialogPostGameMatchupPrefab;
    public GameObject DialogKickoffResultsPrefab;
    public GameObject DialogPuntResultsPrefab;
    public GameObject DialogFieldGoalResultsPrefab;
    public GameObject DialogOnsideKickResultsPrefab;

    /// <summary>
    /// Tracks the opponent-turn dialog so that UpdateLiveGameOpponentTurnDialog can refresh it.
    /// Once the dialog's object is destroyed, Unity's == makes this compare null and the updates do
    /// nothing.
    /// </summary>
    private DialogOpponentTurnLiveGame liveDialog = null;
    
    public void ShowLiveGameOpponentTurnDialog( GameData activeGame )
    {
        GameObject popupObject = (GameObject)Instantiate(DialogOpponentTurnLiveGamePrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        // liveDialog is stored before the gate is checked. A dialog created while a turn-expired
        // dialog is live is therefore still tracked and updated, even though it was never
        // initialised.
        liveDialog = popupObject.GetComponent<DialogOpponentTurnLiveGame>();
        if ( liveDialog != null && timeExpiredDialog == null)
        {
            liveDialog.Init( activeGame );
            liveDialog.Show();
        }
    }
    /// <summary>
    /// Refreshes the opponent's turn details on the open live-game dialog, if there is one.
    /// </summary>
    public void UpdateLiveGameOpponentTurnDialog( GameData activeGame )
    {
        if ( liveDialog != null )
        {
            liveDialog.UpdateOpponenTurnInfo( activeGame );
        }
    }

    /// <summary>
    /// Shows a confirmation prompt with the given text. onAction is handed to the dialog's Init
    /// with no extra wrapping.
    /// </summary>
    public void ShowCVAdsConfirm(string text, Action onAction)
    {
        GameObject popupObject = (GameObject)Instantiate(DialogCVAdsConfirmation);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogCVAdsConfirm dialog = popupObject.GetComponent<DialogCVAdsConfirm>();
        if (dialog != null )
        {
            dialog.Init( text, onAction );
            dialog.Show();
        }
    }

    /// <summary>
    /// The start-of-turn dialog offers play, autoplay this turn and autoplay the whole game as
    /// separate callbacks. Its recap lines and colours come from GetGameStatusString.
    /// </summary>
    public void ShowStartOfTurnDialog( GameData activeGame,
                                       Action onPlay,
                                       Action onAutoplay,
                                       Action onAutoplayWholeGame
                                    )
    {
        GameObject popupObject = (GameObject)Instantiate(DialogStartOfTurnPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogStartOfTurn dialog = popupObject.GetComponent<DialogStartOfTurn>();
        if (dialog != null && timeExpiredDialog == null )
        {
            string text1;
            string text2;
            string text3;
            string text4;
            string textExtra;
            string textExtra2;
            Color32 colorText1;
            Color32 colorText2;
            Color32 colorText3;
            Color32 colorText4;
            Color32 colorTextExtra;
            Color32 colorTextExtra2;
            
            // The final false asks for the normal recap, with scoring line, score line and
            // key-play extras, rather than the waiting-for-opponent text.
            GetGameStatusString( activeGame,
                                 out text1, 
                                 out text2,
                                 out text3,
                                 out text4,
                                 out textExtra,
                                 out textExtra2,
                                 out colorText1,
                                 out colorText2,
                                 out colorText3,
                                 out colorText4,
                                 out colorTextExtra,
                                 out colorTextExtra2,
                                 false );

            dialog.Init( activeGame, onPlay, onAutoplay, onAutoplayWholeGame, text1, text2, text3, text4, textExtra, textExtra2, colorText1, colorText2, colorText3, colorText4, colorTextExtra, colorTextExtra2 );
            dialog.Show();
        }
    }
    
    /// <summary>
    /// softCurrencyEarned, iAchievementEarned and iAchievementsCount are passed through unchanged
    /// to the dialog along with the recap text.
    /// </summary>
    public void ShowEndOfTurnDialog( GameData activeGame,
                                     Action onDismiss, 
                                     bool bNotYourTurn,
                                     int softCurrencyEarned,
                                     string iAchievementEarned,
                                     int iAchievementsCount)
    {
        GameObject popupObject = (GameObject)Instantiate(DialogEndOfTurnPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogEndOfTurn dialog = popupObject.GetComponent<DialogEndOfTurn>();
        if (dialog != null && timeExpiredDialog == null)
        {
            string text1;
            string text2;
            string text3;
            string text4;
            string textExtra;
            string textExtra2;
            Color32 colorText1;
            Color32 colorText2;
            Color32 colorText3;
            Color32 colorText4;
            Color32 colorTextExtra;
            Color32 colorTextExtra2;

            // bNotYourTurn decides whether text2 becomes "Waiting for ... to play", with text3
            // cleared, or the normal scoring summary.
            GetGameStatusString( activeGame,
                                 out text1, 
                                 out text2,
                                 out text3,
                                 out text4,
                                 out textExtra,
                                 out textExtra2,
                                 out colorText1,
                                 out colorText2,
                                 out colorText3,
                                 out colorText4,
                                 out colorTextExtra,
                                 out colorTextExtra2,
                                 bNotYourTurn );
            dialog.Init( activeGame, onDismiss, 
                         softCurrencyEarned,
                         iAchievementEarned,
                         iAchievementsCount,
                         text1, text2, text3, text4, textExtra, textExtra2, colorText1, colorText2, colorText3, colorText4, colorTextExtra, colorTextExtra2 );
            dialog.Show();
        }
    }
    
    /// <summary>
    /// The post-game matchup dialog is shown without a turn-expired gate, and onPlay is handed to
    /// it directly.
    /// </summary>
    public void ShowPostGameMatchupDialog( GameData activeGame, Action onPlay )
    {
        GameObject popupObject = (GameObject)Instantiate(DialogPostGameMatchupPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogPostGameMatchup dialog = popupObject.GetComponent<DialogPostGameMatchup>();
        if (dialog != null )
        {
            dialog.Init( activeGame, onPlay );
            dialog.Show();
        }
    }
    
    /// <summary>
    /// Leaving the game goes entirely through GameplayManager. The HUD does no cleanup of its own
    /// here.
    /// </summary>
    public void ExitToMainMenu()
    {
        GameplayManager.Instance.ExitToMainMenu();
    }

    // The HUD's buttons for the game under way, each reaching its dialog by UIButtonMessage.
    public void StatsPressed() { ShowStats(AppManager.Instance.ActiveGame); }
    public void LastDrivePressed() { ShowLastDriveLog(AppManager.Instance.ActiveGame); }
    public void GameplanPressed() { ShowTeamsComparisonDialog(AppManager.Instance.ActiveGame, null); }
    public void ChatPressed() { ShowChatDialog(AppManager.Instance.ActiveGame, null); }
    public void ResignPressed() { ShowResignGameConfirmation(AppManager.Instance.ActiveGame); }
    public void PausePressed() { ShowPauseDialog(null); }

    /// <summary>
    /// The app going to the background pauses a play under way.
    /// </summary>
    void OnApplicationPause(bool bPaused)
    {
        // Unity calls this with true when the app goes to the background. A pause dialog is opened
        // only if the current game state allows pausing; returning to the foreground does not
        // close it.
        if (bPaused && GameplayManager.Instance.AllowPause())
        {
            ShowPauseDialog(null);
        }
    }

    /// <summary>
    /// Kickoff, punt and onside results are shown without checking timeExpiredDialog. Of these
    /// result dialogs, only the field-goal one is gated.
    /// </summary>
    public void ShowKickoffResultsDialog( GameData activeGame,
                                          KickoffAndReturnInfo kickoffInfo,
                                          System.Action dismissCallback )
    {
        GameObject popupObject = (GameObject)Instantiate(DialogKickoffResultsPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogKickoffResults dialog = popupObject.GetComponent<DialogKickoffResults>();
        if (dialog != null)
        {
            dialog.Init( activeGame,
                         kickoffInfo,
                         dismissCallback );
            dialog.Show();
        }
    }

    /// <summary>
    /// The punt result data and the dismiss callback are passed to the dialog's Init with no
    /// HUD-side bookkeeping.
    /// </summary>
    public void ShowPuntResultsDialog( GameData activeGame,
                                          PuntAndReturnInfo puntInfo,
                                          System.Action dismissCallback )
    {
        GameObject popupObject = (GameObject)Instantiate(DialogPuntResultsPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogPuntResults dialog = popupObject.GetComponent<DialogPuntResults>();
        if (dialog != null )
        {
            dialog.Init( activeGame,
                         puntInfo,
                         dismissCallback );
            dialog.Show();
        }
    }

    public void ShowFieldGoalResultsDialog( GameData activeGame,
                                          FieldGoalInfo fgInfo,
                                          System.Action dismissCallback )
    {
        GameObject popupObject = (GameObject)Instantiate(DialogFieldGoalResultsPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogFieldGoalResults dialog = popupObject.GetComponent<DialogFieldGoalResults>();
        // Field-goal results are skipped while a turn-expired dialog is live, although the popup
        // object is still created.
        if (dialog != null && timeExpiredDialog == null )
        {
            dialog.Init( activeGame,
                         fgInfo,
                         dismissCallback );
            dialog.Show();
        }
    }

    /// <summary>
    /// The onside-kick result dialog follows the same create, parent, Init and Show sequence as the
    /// kickoff and punt results.
    /// </summary>
    public void ShowOnsideKickResultsDialog( GameData activeGame,
                                          OnsideKickInfo okInfo,
                                          System.Action dismissCallback )
    {
        GameObject popupObject = (GameObject)Instantiate(DialogOnsideKickResultsPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogOnsideKickResults dialog = popupObject.GetComponent<DialogOnsideKickResults>();
        if (dialog != null )
        {
            dialog.Init( activeGame,
                         okInfo,
                         dismissCallback );
            dialog.Show();
        }    
    }
    
    /// <summary>
    /// QBOptionButton and its active and inactive variants must all be assigned for ShowPassButtons
    /// to toggle the outlet-pass option at all.
    /// </summary>
    public GameObject QBOptionButton;
    public GameObject QBOptionButtonActive;
    public GameObject QBOptionButtonInactive;
    public UILabel QBOptionButtonLabel;
    
    public GameObject TapAnywhereToPassText;
    public GameObject TapAnywhereToPassFirstTutorialStepText;
    public GameObject TutorialPassText;
    public GameObject NormalPassText;
    
    public GameObject TapAnywhereToCutText;
    public GameObject NormalCutText;
    public GameObject TutorialCutText;
    public UILabel NormalCutTextLabel;
    public UILabel TutorialCutTextLabel;

    public ControlStateController PassButtonsController;
    public ControlStateController RunButtonsController;
    
    /// <summary>
    /// iTutorialStep is -1 outside the tutorial. Steps 0 to 3 show different hints. Example for
    /// step 2: the QB option is hidden, the normal tap text shows unless instructions are
    /// restricted, and both the tutorial and normal pass texts are hidden.
    /// </summary>
    public void ShowPassButtons( Action passPressed, Action qbPressed, bool bRestrictInstructionsText = false, int iTutorialStep = -1 )
    {
        if (QBOptionButton != null &&
            QBOptionButtonActive != null &&
            QBOptionButtonInactive != null )
        {
            // The outlet-pass option is available in normal play (-1) and at tutorial steps 1 and
            // 3. It is hidden at steps 0 and 2.
            QBOptionButton.SetActive( (iTutorialStep == 1 || iTutorialStep == 3) || iTutorialStep == -1);
            QBOptionButtonActive.SetActive( (iTutorialStep == 1 || iTutorialStep == 3) || iTutorialStep == -1);
            if ( QBOptionButtonLabel != null )
            {
                QBOptionButtonLabel.text = Zenmetor.Localization.Strings.GetString("OUTLET PASS");
            }
        }

        // Step 0 swaps the generic "tap anywhere" hint for its first-step variant. At every other
        // step the variant is hidden and the generic hint follows bRestrictInstructionsText.
        if ( iTutorialStep == 0 )
        {
            if ( TapAnywhereToPassFirstTutorialStepText != null )
                TapAnywhereToPassFirstTutorialStepText.SetActive( true );
            if ( TapAnywhereToPassText != null )
                TapAnywhereToPassText.SetActive( false ); 
        }
        else
        {
            if ( TapAnywhereToPassText != null )
                TapAnywhereToPassText.SetActive( !bRestrictInstructionsText ); 
            if ( TapAnywhereToPassFirstTutorialStepText != null )
                TapAnywhereToPassFirstTutorialStepText.SetActive( false );
        }
        // Both objects must be present for either to change. The tutorial pass text shows at steps
        // 0 and 3; the normal pass text shows only outside the tutorial.
        if ( TutorialPassText != null && NormalPassText != null )
        {
            TutorialPassText.SetActive( (iTutorialStep == 0 || iTutorialStep == 3) );
            NormalPassText.SetActive( (iTutorialStep == -1) );
            
        }   
        // Stored so that PassPressed and QBPressed, called from the UI buttons, can reach the
        // caller's actions. A later ShowPassButtons call replaces them.
        passCallback = passPressed;
        qbCallback = qbPressed;
        
        if ( PassButtonsController != null )
        {
            PassButtonsController.BringIn();
        }
    }
    
    public void HidePassButtons()
    {
        // Clearing the callbacks before the dismiss animation means presses during or after it do
        // nothing.
        passCallback = null;
        qbCallback = null;
        if ( PassButtonsController != null )
        {
            PassButtonsController.Dismiss();
        }
    }
    
    /// <summary>
    /// Forwards the pass button to the action given to ShowPassButtons. It does nothing while the
    /// buttons are hidden.
    /// </summary>
    public void PassPressed()
    {
        if ( passCallback != null )
        {
            passCallback();
        }
    }
    
    /// <summary>
    /// Forwards the outlet-pass (QB) button. It does nothing when no callback is stored.
    /// </summary>
    public void QBPressed()
    {
        if ( qbCallback != null )
        {
            qbCallback();
        }
    }

    public void ShowCutButtons( Action cutPressed, bool bRestrictInstructionsText = false, bool bInTutorial = false )
    {
        // Restricting instructions hides the "tap anywhere" prompt whether or not the tutorial is
        // running.
        if ( TapAnywhereToCutText != null )
            TapAnywhereToCutText.SetActive( !bRestrictInstructionsText );

        // The normal cut text shows only outside the tutorial and without restriction. When
        // hidden, its label is also blanked so no stale text remains.
        if ( NormalCutText != null )
            NormalCutText.SetActive( !bInTutorial && !bRestrictInstructionsText);
        if ( NormalCutTextLabel != null )
        {
            if ( !bInTutorial && !bRestrictInstructionsText )
                NormalCutTextLabel.text = Zenmetor.Localization.Strings.GetString("TAP ANYWHERE TO CUT");
            else
                NormalCutTextLabel.text = string.Empty; 
        }
        // The tutorial cut text and label mirror bInTutorial and ignore bRestrictInstructionsText.
        // In the tutorial with restriction on, only the tutorial text is visible.
        if (TutorialCutText != null )
            TutorialCutText.SetActive( bInTutorial );
        if ( TutorialCutTextLabel != null )
        {    
            if ( bInTutorial )
                TutorialCutTextLabel.text = Zenmetor.Localization.Strings.GetString("TAP ANYWHERE TO CUT");
            else
                TutorialCutTextLabel.text = string.Empty;
        }
        
        // A later ShowCutButtons call replaces this, and HideCutButtons clears it. RunPressed
        // calls whatever is stored at the moment the button is pressed.
        cutCallback = cutPressed;
        
        if ( RunButtonsController != null )
        {
            RunButtonsController.BringIn();
        }
    }
    
    public void HideCutButtons()
    {   
        // Cleared before dismissing, so a cut tap that lands during the exit animation is ignored.
        cutCallback = null;
        if ( RunButtonsController != null )
        {
            RunButtonsController.Dismiss();
        }
    }
    
    public void RunPressed()
    {
        if ( cutCallback != null )
        {
            cutCallback();
        }
    }
    
    /// <summary>
    /// Button actions for the pass, outlet-pass and cut controls. They are null whenever the
    /// matching button group is hidden.
    /// </summary>
    private Action passCallback;
    private Action qbCallback;
    private Action cutCallback;
    
    public UILabel onFieldDownText;
    public UILabel onFieldTimerText;
    
    public void ShowLastDriveLog( GameData activeGame )
    {
        // Show and hide both happen in this same call, so the progress indicator covers only the
        // synchronous creation and Initialize of the last-drive dialog.
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        GameObject popupObject = (GameObject)Instantiate(dialogLastDrive);
        popupObject.transform.parent = popupsRoot;
        Vector3 newPopupPos = Vector3.zero;
        popupObject.transform.localPosition = newPopupPos;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        popupObject.SetActive(true);
        DialogLastDrive dialog = popupObject.GetComponent<DialogLastDrive>();
        if (dialog != null)
        {
            dialog.Initialize( activeGame );
            dialog.Show();
        }
        NetworkPopupsManager.Instance.HideNetworkProgress();
    }
    
    /// <summary>
    /// The in-game stats dialog is activated explicitly in case the prefab is saved inactive, then
    /// initialised with the active game.
    /// </summary>
    public void ShowStats( GameData activeGame )
    {
        GameObject popupObject = (GameObject)Instantiate(dialogInGameStats);
        popupObject.transform.parent = popupsRoot;
        Vector3 newPopupPos = Vector3.zero;
        popupObject.transform.localPosition = newPopupPos;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        popupObject.SetActive(true);
        DialogInGameStats dialog = popupObject.GetComponent<DialogInGameStats>();
        if (dialog != null)
        {
            dialog.Initialize( activeGame );
            dialog.Show();
        }
    }
    
    
    
	// UPDATED SCORE POPUP
	public void ShowUpdatedScorePopup(string text1, string text2, string text3, Action<ControlStateController> onDismiss)
	{
		// The updated-score popup uses the same auto-dismiss and destroy handlers as log entries,
		// so it removes itself once it has finished arriving.
		GameObject popupObject = (GameObject)Instantiate(dialogUpdatedScore);
		popupObject.transform.parent = popupsRoot;
		popupObject.transform.localPosition = Vector3.zero;
		popupObject.transform.localRotation = Quaternion.identity;
		popupObject.transform.localScale = Vector3.one;
		DialogUpdatedScore popup = popupObject.GetComponent<DialogUpdatedScore>();
		if (popup != null)
		{
			popup.SetText(text1,text2,text3);
			if (popup.controller != null)
			{
				popup.controller.OnBringInComplete += LogEntryBringInComplete;
				popup.controller.OnDismissComplete += LogEntryDismissComplete;
			}
			if (onDismiss != null)
			{
				// The caller's onDismiss goes after the destroy handler, so it runs in the same
				// invocation. Unity's Destroy only takes effect at the end of the frame, so the
				// object still exists when onDismiss runs.
				popup.controller.OnDismissComplete += onDismiss;
			}
			popup.Show();
		}
	}

    /// <summary>
    /// bShowQBPicture and bShowQBVisionButtons go to Init before the title, body and step text are
    /// set. onDismiss is added to OnClose without replacing the dialog's own handlers.
    /// </summary>
    public void ShowTutorialPopup(string title, string text, string stepText, Action onDismiss, bool bShowQBPicture = true, bool bShowQBVisionButtons = false)
    {
        GameObject popupObject = (GameObject)Instantiate(dialogTutorialPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogTutorial popup = popupObject.GetComponent<DialogTutorial>();
        if (popup != null)
        {
            popup.Init( bShowQBPicture, bShowQBVisionButtons );
            popup.SetText(title, text, stepText);
            if (onDismiss != null)
            {
                popup.OnClose += onDismiss;
            }
            popup.Show();
        }
    }

    public void ShowTeamsComparisonDialog(GameData activeGame, Action onDismiss)
    {
        GameObject popupObject = (GameObject)Instantiate(dialogFirstTurnPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogTeamsComparison popup = popupObject.GetComponent<DialogTeamsComparison>();
        if (popup != null)
        {
            // The gameplan dialog gets the same onDismiss for both buttons, so "Use Audible" and
            // "Done" both end in the caller's single action.
            popup.Setup( activeGame, 
                         Zenmetor.Localization.Strings.GetString("Gameplan"), 
                         Zenmetor.Localization.Strings.GetString("Use an Audible to run a different play?"), 
                         Zenmetor.Localization.Strings.GetString("Use Audible"), 
                         Zenmetor.Localization.Strings.GetString("Done"),
                         onDismiss, 
                         onDismiss );
            popup.Show();
        }
    }
    
    /// <summary>
    /// The chat dialog is initialised with the active game. onDismiss, if given, is added to its
    /// OnClose.
    /// </summary>
    public void ShowChatDialog(GameData activeGame, Action onDismiss)
	{
        GameObject popupObject = (GameObject)Instantiate(dialogChat);
        popupObject.transform.parent = popupsRoot;
        Vector3 newPopupPos = Vector3.zero;
        popupObject.transform.localPosition = newPopupPos;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
 	    DialogChat dialog = popupObject.GetComponent<DialogChat>();
		if (dialog != null)
		{
            dialog.Initialize( activeGame );
            if (onDismiss != null)
			{
				dialog.OnClose += onDismiss;
			}
            dialog.Show();
        }        
    }
    
    public void ShowPurchaseCurrencyDialog(Action<bool> callback)
    {
    }    
    public void ShowEndOfInningPopup(GameData activeGame, Action onDismiss)
    {
    }
    
    public void ShowHandicapChoicePopup(int iDeltaRanks, Action onHandicapYes, Action onHandicapNo)
    {
        GameObject popupObject = (GameObject)Instantiate(dialogHandicapChoicePrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogHandicapChoice popup = popupObject.GetComponent<DialogHandicapChoice>();
        if( popup != null )
        {
            // The user's own team goes first in Setup. The user counts as the visitor only when
            // their ID equals the visiting team's UserID; otherwise the home team is treated as
            // theirs.
            bool bIsVisiting = AppManager.Instance.UserData.ID == AppManager.Instance.ActiveGame.VisitingTeam.UserID;
            if( bIsVisiting )
            {
                popup.Setup(AppManager.Instance.ActiveGame.VisitingTeam, 
                            AppManager.Instance.ActiveGame.HomeTeam, 
                            AppManager.Instance.ActiveGame.VisitingTeam.Uniform, 
                            AppManager.Instance.ActiveGame.HomeTeam.Uniform, 
                            iDeltaRanks, 
                            onHandicapYes, 
                            onHandicapNo);
            }
            else
            {
                popup.Setup(AppManager.Instance.ActiveGame.HomeTeam, 
                            AppManager.Instance.ActiveGame.VisitingTeam, 
                            AppManager.Instance.ActiveGame.HomeTeam.Uniform, 
                            AppManager.Instance.ActiveGame.VisitingTeam.Uniform, 
                            iDeltaRanks, 
                            onHandicapYes, 
                            onHandicapNo);
            }
            popup.Show();
        }
    }
    
    /// <summary>
    /// The fatigue dialog is not set up while a turn-expired dialog is live. Its three actions are
    /// passed straight to Setup.
    /// </summary>
    public void ShowRosterFatiguePopup(Action onStorePressed, Action<string> onRestorePressed, Action onSkip)
    {
        GameObject popupObject = (GameObject)Instantiate(dialogRosterFatiguePrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogRosterFatigue popup = popupObject.GetComponent<DialogRosterFatigue>();
        if (popup != null && timeExpiredDialog == null )
        {
            popup.Setup(onStorePressed, onRestorePressed, onSkip);
            popup.Show();
        }
    }
    
    /// <summary>
    /// Note that Setup takes the store action before the audible action, which is the reverse of
    /// this method's parameter order.
    /// </summary>
    public void ShowAudiblePopup(OffensivePlay currentPlay, Action< EOffensivePlayType > onAudiblePressed, Action onStorePressed, Action onSkip )
    {
        GameObject popupObject = (GameObject)Instantiate(dialogAudiblePrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogChooseAudible popup = popupObject.GetComponent<DialogChooseAudible>();
        if (popup != null && timeExpiredDialog == null )
        {
            popup.Setup(currentPlay, onStorePressed, onAudiblePressed, onSkip);
            popup.Show();
        }
    }
    
    /// <summary>
    /// Passes six button actions, three plain and three with the CVA suffix, plus onDone, to the
    /// prime-event boost dialog in order.
    /// </summary>
    public void ShowBuyPrimeEventBoostPopup(Action onButton1Pressed, Action onButton2Pressed, Action onButton3Pressed, Action onButton1PressedCVA, Action onButton2PressedCVA, Action onButton3PressedCVA, Action onDone)
    {
        GameObject popupObject = (GameObject)Instantiate(dialogBoostPrimeGamePrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogBoostPrimeGame popup = popupObject.GetComponent<DialogBoostPrimeGame>();
        if (popup != null)
        {
            popup.Setup(onButton1Pressed, onButton2Pressed, onButton3Pressed, onButton1PressedCVA, onButton2PressedCVA, onButton3PressedCVA, onDone);
            popup.Show();
        }
    }

    public void ShowMatchupPopup(GameData activeGame, Action onDone, bool bShowFranchisePlayersPreGame = false, bool enableOpaqueBG = false)
    {
        // CollegeOT games use the simpler blitz matchup dialog, so the star-player and franchise
        // logic below never runs for them.
        if (activeGame.Matchup == MatchType.CollegeOT)
        {
            ShowBlitzMatchupPopup(activeGame, onDone);
            return;
        }
            
        GameObject popupObject = (GameObject)Instantiate(dialogMatchupPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogMatchUp popup = popupObject.GetComponent<DialogMatchUp>();

        PlayerData playerDataVisiting = null;
        PlayerData playerDataHome = null;
        if (popup != null)
        {
            popup.OpaqueBG.SetActive(enableOpaqueBG);
            bool bHumanIsVisiting = AppManager.Instance.UserData.ID == activeGame.VisitingTeam.UserID;
            // Each team's star player is read from its roster. The ID lookups below assume these
            // are non-null whenever a FranchisePlayersInGame list exists for that team.
            playerDataVisiting = activeGame.VisitingTeam.GetStarPlayerFromRoster();
            playerDataHome = activeGame.HomeTeam.GetStarPlayerFromRoster();   

            bool visitingPlayerIsFranchisePlayer = false;
            bool homePlayerIsFranchisePlayer = false;

            // Before the game, the user's own star can be swapped for a franchise player. The
            // first roster entry with GamesLeft above 0 is chosen; if none qualifies, the team's
            // normal star is kept.
            if (bShowFranchisePlayersPreGame)
            {
                FranchiseRosterPlayer playerFran = null;
                if (AppManager.Instance.UserData.FranchiseRosterData != null)
                {
                    foreach (FranchiseRosterPlayer franPlayer in AppManager.Instance.UserData.FranchiseRosterData.Players)
                    {
                        if (franPlayer.GamesLeft > 0)
                        {
                            playerFran = franPlayer;
                            break;
                        }
                    }
                }

                // As visitor, only the visiting star is replaced and flagged. The home team's
                // franchise flag stays false in this branch.
                if (bHumanIsVisiting)
                {
                    if (playerFran != null)
                    {
                        playerDataVisiting = AppManager.Instance.PlayerDataList.getByID(playerFran.ID);
                        visitingPlayerIsFranchisePlayer = true;
                    }
                }
                else
                {
                    // As home, the home star may be replaced, and the visiting star is flagged
                    // only if the visiting team's game list contains that player's ID.
                    if (playerFran != null)
                    {
                        playerDataHome = AppManager.Instance.PlayerDataList.getByID(playerFran.ID);
                        homePlayerIsFranchisePlayer = true;
                    }
                    if (activeGame.VisitingTeam.FranchisePlayersInGame != null && activeGame.VisitingTeam.FranchisePlayersInGame.Contains(playerDataVisiting.ID))
                    {
                        visitingPlayerIsFranchisePlayer = true;
                    }
                }
            }
            else
            {
                // After the pre-game step, each side's flag comes only from whether its displayed
                // star's ID is in that team's FranchisePlayersInGame list.
                if (activeGame.VisitingTeam.FranchisePlayersInGame != null && activeGame.VisitingTeam.FranchisePlayersInGame.Contains(playerDataVisiting.ID))
                {
                    visitingPlayerIsFranchisePlayer = true;
                }
                if (activeGame.HomeTeam.FranchisePlayersInGame != null && activeGame.HomeTeam.FranchisePlayersInGame.Contains(playerDataHome.ID))
                {
                    homePlayerIsFranchisePlayer = true;
                }
            }

            // The argument order puts the user's team, name, star, uniform and flag first, then
            // the opponent's, so the user's side always appears in the same slot of the dialog.
            if( bHumanIsVisiting )
            {
                popup.Setup(activeGame.VisitingTeam,
                            activeGame.HomeTeam,
                            activeGame.VisitingTeam.Name,
                            playerDataVisiting,
                            activeGame.VisitingTeam.Uniform,
                            visitingPlayerIsFranchisePlayer,
                            activeGame.HomeTeam.Name, 
                            playerDataHome, 
                            activeGame.HomeTeam.Uniform,
                            homePlayerIsFranchisePlayer,
                            onDone);
            }
            else
            {
                popup.Setup(activeGame.HomeTeam,
                            activeGame.VisitingTeam,
                            activeGame.HomeTeam.Name,
                            playerDataHome,  
                            activeGame.HomeTeam.Uniform,
                            homePlayerIsFranchisePlayer,
                            activeGame.VisitingTeam.Name,
                            playerDataVisiting,
                            activeGame.VisitingTeam.Uniform,
                            visitingPlayerIsFranchisePlayer,
                            onDone);
            }
            popup.Show();
        }
    }

    /// <summary>
    /// Same user-first ordering as ShowMatchupPopup, but with no star players or franchise flags.
    /// </summary>
    public void ShowBlitzMatchupPopup( GameData activeGame, Action onDone)
    {
        GameObject popupObject = (GameObject)Instantiate(dialogBlitzMatchupPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogBlitzMatchup popup = popupObject.GetComponent<DialogBlitzMatchup>();
        if (popup != null)
        {
            bool bHumanIsVisiting = AppManager.Instance.UserData.ID == activeGame.VisitingTeam.UserID;

            if( bHumanIsVisiting )
            {
                popup.Setup(activeGame.VisitingTeam,
                            activeGame.HomeTeam,
                            activeGame.VisitingTeam.Name,
                            activeGame.VisitingTeam.Uniform,
                            activeGame.HomeTeam.Name, 
                            activeGame.HomeTeam.Uniform,
                            onDone);
            }
            else
            {
                popup.Setup(activeGame.HomeTeam,
                            activeGame.VisitingTeam,
                            activeGame.HomeTeam.Name,
                            activeGame.HomeTeam.Uniform,
                            activeGame.VisitingTeam.Name,
                            activeGame.VisitingTeam.Uniform,
                            onDone);
            }
            popup.Show();
        }
    }

    public void ShowLiveGameTurnExpiredPopup( Action expiredCallback )
    {
        // Every existing popup under popupsRoot is destroyed, including dialogs that other fields
        // still point to. Destroy is deferred to the end of the frame, so walking by index while
        // destroying stays valid.
        for( int i = 0; i < popupsRoot.childCount; ++i )
        {
            GameObject go = popupsRoot.GetChild(i).gameObject;
            Destroy( go );
        }

        GameObject popupObject = (GameObject)Instantiate(dialogBlitzTurnExpiredPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        // Once this is set, the gated Show* methods stop setting up their dialogs.
        timeExpiredDialog = popupObject.GetComponent<DialogBlitzTimeExpired>();
        if (timeExpiredDialog != null)
        {
            timeExpiredDialog.Setup(expiredCallback);
            timeExpiredDialog.Show();
        }

    }



    /// <summary>
    /// The level-up prize dialog receives the reward list and titles unchanged. onDone is handed to
    /// Setup.
    /// </summary>
    public void ShowPostLevelUpPrizePopup( string overallTitle, 
                                            string status1Str, 
                                            string prizesTitle,
                                            List<RewardData> rewards,
                                            Action onDone 
                                          )
    {
        GameObject popupObject = (GameObject)Instantiate(dialogPostLevelUpPrizePrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogPostLevelUpPrize popup = popupObject.GetComponent<DialogPostLevelUpPrize>();
        if (popup != null)
        {
            popup.Setup(overallTitle, status1Str, prizesTitle, rewards, onDone );
            popup.Show();
        }
    }
    
    /// <summary>
    /// The post-game prize dialog gets the game, the user prime-event data, one reward and three
    /// status lines, then onDone.
    /// </summary>
    public void ShowPostGamePrizePopup( GameData activeGame,
                                        UserPrimeEventData uped,
                                        string overallTitle, 
                                        string prizeTitle, 
                                        RewardData rewardData,
                                        string status1Str, 
                                        string status2Str, 
                                        string status3Str, 
                                        Action onDone )
    {
        GameObject popupObject = (GameObject)Instantiate(dialogPostGamePrizePrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogPostGamePrize popup = popupObject.GetComponent<DialogPostGamePrize>();
        if (popup != null)
        {
            popup.Setup(activeGame, uped, overallTitle, prizeTitle, rewardData, status1Str, status2Str, status3Str, onDone );
            popup.Show();
        }
    }
    

    
    public void ShowEndOfGameDialog(GameData activeGame, Action onDismiss)
    {
        GameObject popupObject = (GameObject)Instantiate(dialogEndOfGamePrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogEndOfGame dialog = popupObject.GetComponent<DialogEndOfGame>();
        // The end-of-game dialog is suppressed while a turn-expired dialog is live. As with the
        // other gated dialogs, its popup object is still created.
        if (dialog != null && timeExpiredDialog == null )
        {
            dialog.Init( activeGame, onDismiss );
            dialog.Show();
        }
    }
    
    public void ShowRateGameDialog(Action rateAction, Action laterAction, Action neverAskAction)
    {
        // The game is frozen while the rating prompt is up. OnPopupDismiss, set as OnClose below,
        // puts Time.timeScale back to 1 rather than to any earlier value.
        Time.timeScale = 0.0f;
        GameObject popupObject = (GameObject)Instantiate(dialogRateGamePrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogRateGame popup = popupObject.GetComponent<DialogRateGame>();
        if (popup != null)
        {
            popup.Set(rateAction, laterAction, neverAskAction);
            popup.OnClose = OnPopupDismiss;
            popup.Show();

            // The prompt text is changed after Show by searching the first child's children for
            // one named "Label". Only the first match gets its localization key replaced.
            for (int i = 0; i < popupObject.transform.GetChild(0).childCount; i++)
            {
                if(popupObject.transform.GetChild(0).GetChild(i).name == "Label")
                {
                    popupObject.transform.GetChild(0).GetChild(i).gameObject.GetComponent<UILabel>().localizedText.Id = "Love Tap Sports? Rate the game!";    
                    break;
                }
            }
        }
    }

    public void ShowRematchInGamePopup( string text, string choice1, string choice2, Action choice1action, Action choice2action )
    {
        GameObject popupObject = (GameObject)Instantiate(dialogRematchInGamePrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogRematchInGame popup = popupObject.GetComponent<DialogRematchInGame>();
        if (popup != null)
        {
            popup.Setup( text, choice1, choice2, choice1action, choice2action );
            // Assigning OnPopupDismiss as OnClose means closing this dialog sets Time.timeScale to
            // 1, even though this method does not change the time scale itself.
            popup.OnClose = OnPopupDismiss;
            popup.Show();
        }
    }
    
    public void ShowRematchConfirmation( bool result, string title, string description, string buttonText, Action buttonAction )
    {
        GameObject popupObject = (GameObject)Instantiate(dialogRematchConfirmationPrefab);
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogRematchConfirmation popup = popupObject.GetComponent<DialogRematchConfirmation>();
        if (popup != null)
        {
            // result, title, description and button text are passed to the confirmation dialog in
            // order. OnClose likewise resets Time.timeScale to 1.
            popup.Setup( result, title, description, buttonText, buttonAction );
            popup.OnClose = OnPopupDismiss;
            popup.Show();
        }
    }
    
    public void ShowDoYouWantToRestartATournamentGame(string titleText, string promptText, string declineText, int price, bool bHardCurrency, Action restartTournamentGameAction, Action dontRestartGameAction, Action CVAAction )
    {
        // The tournament rewarded video starts preloading before the dialog opens, so the video
        // choice passed as CVAAction can play without waiting.
        AAds_Wrapper.Instance.PreloadVideo(VideoRewardType.Tournament);

        GameObject popupObject = (GameObject)Instantiate( dialogTournamentRestartInGamePrefab );
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogTournamentRestartInGame popup = popupObject.GetComponent<DialogTournamentRestartInGame>();
        if (popup != null)
        {
            popup.Setup( titleText, promptText, declineText, price, bHardCurrency, restartTournamentGameAction, dontRestartGameAction, CVAAction );
            popup.OnClose = OnPopupDismiss;
            popup.Show();
        }
    }
    
    /// <summary>
    /// Only shows the confirmation. The resignation itself happens through ResignFromGame.
    /// </summary>
    public void ShowResignGameConfirmation(GameData activeGame)
    {
        GameObject popupObject = (GameObject)Instantiate( dialogResignationConfirmationPrefab );
        popupObject.transform.parent = popupsRoot;
        popupObject.transform.localPosition = Vector3.zero;
        popupObject.transform.localRotation = Quaternion.identity;
        popupObject.transform.localScale = Vector3.one;
        DialogResignationConfirmation popup = popupObject.GetComponent<DialogResignationConfirmation>();
        if (popup != null)
        {
            popup.Setup(activeGame);
            popup.Show();
        }
    }

    public void ResignFromGame( GameData activeGame, Action<GameServer.ResponseStatus> resignCallback )
    {
        // Stats, attribute saves and achievements are updated only when the game was successfully
        // marked as resigned. The competition updates below run either way.
        bool bSuccess = GameManager.MarkGameAsResigned(activeGame);

        if (bSuccess)
        {
            GameManager.UpdateAllUserTeamAndPlayerStatsForLocalUser(activeGame);

            // These three attribute groups are saved with no completion callback, so the resign
            // flow does not wait for them.
            List<string> attrTypes = new List<string>
            {
                "UserStatData",
                "ForTeamStats",
                "PlayerStats"
            };
            GameActions.StoreActions.SaveAttributes(null, attrTypes, null);

            GameplayManager.Instance.UpdateUserAchievementsAsAppropriate(true);
        }

        bool bChangesToSave = false;
        
        
        // Each matchup type updates its own competition record, and the method returns whether
        // anything needs saving. Tournament, league and prime-event simulations have dedicated
        // updates; every other type updates progression.
        if (activeGame.Matchup == MatchType.TournamentSimulation)
        {
            bChangesToSave = GameManager.UpdateBracketTournamentInfoForLocalUser(activeGame);
        }
        else if (activeGame.Matchup == MatchType.LeagueSimulation)
        {
            bChangesToSave = GameManager.UpdateLeagueInfoAfterHomeGameCompletedByLocalUser(activeGame, true);
        }
        else if (activeGame.Matchup == MatchType.PrimeEventSimulation)
        {
            bChangesToSave = GameManager.UpdatePrimeEventInfoAfterGameCompleted(activeGame, true);
        }
        else
        {
            bChangesToSave = GameManager.UpdateProgressionInfoForLocalUser(activeGame);
        }

        // Tournament and league changes must be saved before the game record. Their paths store
        // resignCallback and return early; the game is saved from their completion handlers.
        if (bChangesToSave)
        {
            if (activeGame.Matchup == MatchType.TournamentSimulation)
            {
                // The callback waits in this field until BracketTourneyDataSavedBeforeResign runs
                // after the bracket save, including across retries.
                _resignCallbackForTourneyOrLeague = resignCallback;
                SaveBracketTournamentData();
                return;
            }
            else if (activeGame.Matchup == MatchType.LeagueSimulation)
            {
                _resignCallbackForTourneyOrLeague = resignCallback;
                SaveLeagueInfoForLeagueDataForLocalUser(activeGame.CompetitionID);
                return;
            }
            else
            {
                // Progression and prime-event changes save UserProgressionData without waiting for
                // the result, then fall through to the game save below.
                List<string> attrTypes = new List<string>
                {
                    "UserProgressionData"
                };
                Persistence.User.SetAttributes( AppManager.Instance.UserData, attrTypes, null );
            }
        }

        // All savable game attributes are written, and resignCallback receives the server status.
        // -1L is passed through unchanged to SaveGameAttributes.
        Persistence.Game.SaveGameAttributes(activeGame, GameData.AllSavableGameAttributes, resignCallback, -1L );
    }
    
    /// <summary>
    /// Holds the caller's resign callback while a tournament or league save is in flight, so the
    /// chained game save can deliver it.
    /// </summary>
    private Action<GameServer.ResponseStatus> _resignCallbackForTourneyOrLeague = null;

    /// <summary>
    /// Saves only the bracket tournament attributes of the user data, then continues the resign
    /// flow in BracketTourneyDataSavedBeforeResign.
    /// </summary>
    public void SaveBracketTournamentData()
    {
        List<string> attrTypes = new List<string>{"BracketTournamentData"};
        Persistence.User.SetAttributes( AppManager.Instance.UserData, attrTypes, BracketTourneyDataSavedBeforeResign );
    }

    /// <summary>
    /// On NO_ERROR the resign flow continues by saving the active game. Any other status offers a
    /// network retry that repeats the bracket save.
    /// </summary>
    public void BracketTourneyDataSavedBeforeResign(GameServer.ResponseStatus responseStatus)
    {
        if (responseStatus == GameServer.ResponseStatus.NO_ERROR)
        {
            Persistence.Game.SaveGameAttributes(AppManager.Instance.ActiveGame, GameData.AllSavableGameAttributes, _resignCallbackForTourneyOrLeague, -1L );
        }
        else
        {
            NetworkPopupsManager.Instance.ShowNetworkRetry( SaveBracketTournamentData );
        }
    }

    /// <summary>
    /// The league being saved and its ID. The ID is kept so a retry with no argument saves the same
    /// league again.
    /// </summary>
    private LeagueData _leagueDataToSave = null;
    private string _leagueID;


    public void SaveLeagueInfoForLeagueDataForLocalUser(string LeagueID = null)
    {
        Instance.ShowNetworkProgress();
        // A null ID means a retry: the stored _leagueID is reused. The ID is then stored again, so
        // later retries keep targeting the same league.
        if (LeagueID == null)
        {
            LeagueID = _leagueID;
        }
        _leagueID = LeagueID;
        _leagueDataToSave = AppManager.Instance.UserData.LeagueList.Get(LeagueID);
        // If the league is not found in the user's list, the failure path runs, which hides
        // progress and offers a retry.
        if (_leagueDataToSave != null)
        {
            Persistence.League.UpdateLeagueUserData(_leagueDataToSave, UserLeagueSaveCompleteBeforeResign);
        }
        else
        {
            UserLeagueSaveCompleteBeforeResign(false);
        }
    }

    /// <summary>
    /// On success the game is saved with the stored resign callback. On failure progress is hidden
    /// and the user can retry, which re-enters with the stored league ID.
    /// </summary>
    public void UserLeagueSaveCompleteBeforeResign(bool bSuccess)
    {
        if (bSuccess)
        {
            Persistence.Game.SaveGameAttributes(AppManager.Instance.ActiveGame, GameData.AllSavableGameAttributes, _resignCallbackForTourneyOrLeague, -1L );
        }
        else
        {
            Instance.HideNetworkProgress();
            NetworkPopupsManager.Instance.ShowNetworkRetry( () => SaveLeagueInfoForLeagueDataForLocalUser() );
        }
    }


    /// <summary>
    /// Shared OnClose handler for several popups. It always sets Time.timeScale to 1, whatever the
    /// value was before the popup opened.
    /// </summary>
    private void OnPopupDismiss()
    {
        Time.timeScale = 1.0f;
    }
    #endregion
    
    #region Generate Log
    public void ShowText(string text, Action<ControlStateController> onDismiss, GameObject entryPrefab = null)
	{
        // With no prefab given, the standard log entry is used.
        if (entryPrefab == null)
        {
            entryPrefab = logEntryPrefab;
        }
		GameObject logEntryGo = (GameObject)Instantiate(entryPrefab);
        logEntryGo.transform.parent = logRoot;
        logEntryGo.transform.localPosition = Vector3.zero;
        logEntryGo.transform.localRotation = Quaternion.identity;
        logEntryGo.transform.localScale = Vector3.one;
        ControlStateController controller = logEntryGo.GetComponent<ControlStateController>();
        if (controller != null)
        {
            // Log entries dismiss themselves as soon as they have arrived, and destroy themselves
            // once they have left.
            controller.OnBringInComplete += LogEntryBringInComplete;
            controller.OnDismissComplete += LogEntryDismissComplete;
            if (onDismiss != null)
            {
                // The caller's onDismiss is added after the destroy handler. It still sees the
                // object, since Unity's Destroy waits until the end of the frame.
                controller.OnDismissComplete += onDismiss;
            }
            controller.BringIn();
        }
		// The entry's text is set after BringIn has started, with no player data attached.
		LogEntry logEntry = logEntryGo.GetComponent<LogEntry>();
		if (logEntry != null)
		{
			logEntry.Setup(text, null);		
		}
	}
	
    private void LogEntryBringInComplete(ControlStateController entryController)
    {
        entryController.Dismiss();
    }
    
    private void LogEntryDismissComplete(ControlStateController entryController)
    {
        Destroy(entryController.gameObject);
    }
    
    private void PreOrPostPlayTextBringInComplete(ControlStateController entryController)
    {
        entryController.Dismiss();
    }
    
    private void PreOrPostPlayTextDismissComplete(ControlStateController entryController)
    {
        Destroy(entryController.gameObject);
    }
    
    public void ShowSmallText( string text, bool bHoldForLongTime = false, bool bDismissManually = false )
    {
        GameObject go;
        // Long-hold messages use the long small-log prefab. All others use the regular one.
        if (bHoldForLongTime)
        {
            go = (GameObject)Instantiate(smallLogEntryLongPrefab);
        } else {
            go = (GameObject)Instantiate(smallLogEntryPrefab);
        }
        go.transform.parent = smallLogRoot;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        ControlStateController controller = go.GetComponent<ControlStateController>();
        if (controller != null)
        {
            // Auto mode dismisses on arrival. Manual mode instead records the controller and waits
            // for DismissSmallTextManually.
            if( !bDismissManually )
            {
                controller.OnBringInComplete += SmallTextBringInComplete;
            }
            else
            {
                // Only one manually dismissed message is tracked. Starting a new one resets the
                // shared state, so an older manual entry is no longer reachable through
                // DismissSmallTextManually.
                controller.OnBringInComplete += SmallTextSetUpEntryControllerForManualDismiss;
                entryControllerSmallTextForManualDismiss = null;
                bSmallTextManuallyDismissedYet = false;
            }
            controller.OnDismissComplete += SmallTextDismissComplete;
            controller.BringIn();
        }
        // The first UILabel found in the entry's children receives the text. If there is none, the
        // entry shows whatever text the prefab holds.
        UILabel label = go.GetComponentInChildren< UILabel >();
        if (label != null)
        {
            label.text = text;
        }
    }
    
    private void SmallTextBringInComplete(ControlStateController entryController)
    {
        entryController.Dismiss();
    }

    /// <summary>
    /// Shared state for the single manually dismissed small text. The flag covers a dismissal
    /// requested before the entry finished arriving.
    /// </summary>
    bool bSmallTextManuallyDismissedYet = false;
    ControlStateController entryControllerSmallTextForManualDismiss = null;

    /// <summary>
    /// If DismissSmallTextManually was already called during the bring-in, the entry is destroyed
    /// as soon as it arrives instead of waiting.
    /// </summary>
    private void SmallTextSetUpEntryControllerForManualDismiss(ControlStateController entryController)
    {
        entryControllerSmallTextForManualDismiss = entryController;
        if( bSmallTextManuallyDismissedYet  )
        {
            Destroy(entryControllerSmallTextForManualDismiss.gameObject);
        }
    }
    
    
    /// <summary>
    /// If the entry has already arrived it is destroyed now. Otherwise the flag makes
    /// SmallTextSetUpEntryControllerForManualDismiss destroy it on arrival. Destroying skips the
    /// dismiss animation.
    /// </summary>
    public void DismissSmallTextManually( )
    {
        if( entryControllerSmallTextForManualDismiss != null )
        {
            Destroy(entryControllerSmallTextForManualDismiss.gameObject);
        }
        bSmallTextManuallyDismissedYet = true;
    }
    
    
    private void SmallTextDismissComplete(ControlStateController entryController)
    {
        Destroy(entryController.gameObject);
    }
    
    public void ShowPlayResult( string result )
    {
        // Only one play result is shown. Any previous one is destroyed at once, without a dismiss
        // animation.
        if ( playResultController != null )
        {
            Destroy(playResultController.gameObject);
        }
        GameObject go = (GameObject)Instantiate( logEntryPrefab );
        go.transform.parent = logRoot;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        playResultController = go.GetComponent<ControlStateController>();
        if (playResultController != null)
        {
            // The bring-in handler does nothing, so the result stays on screen until
            // HidePlayResult dismisses it or another result replaces it.
            playResultController.OnBringInComplete += PlayResultBringInComplete;
            playResultController.OnDismissComplete += PlayResultDismissComplete;
            playResultController.BringIn();
        }
        LogEntry logEntry = go.GetComponent<LogEntry>();
        if (logEntry != null)
        {
            logEntry.Setup( result, null );
        }
    }

    public void ShowAwesomePlayResult( string result, PlayerData player = null )
    {
        // With extra UI effects turned off by quality settings, the plain play-result entry is
        // used instead, and the player argument is dropped.
        if ( !QualityManager.UseExtraUISpecialEffects )
        {
            ShowPlayResult(result);
            return;
        }
        if ( playResultController != null )
        {
            Destroy(playResultController.gameObject);
        }
        // This uses the score-style prefab and passes the player to the log entry. It otherwise
        // follows the same replace-then-show flow as ShowPlayResult.
        GameObject go = (GameObject)Instantiate( scoreLogEntryPrefab );
        go.transform.parent = logRoot;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        playResultController = go.GetComponent<ControlStateController>();
        if (playResultController != null)
        {
            playResultController.OnBringInComplete += PlayResultBringInComplete;
            playResultController.OnDismissComplete += PlayResultDismissComplete;
            playResultController.BringIn();
        }
        LogEntry logEntry = go.GetComponent<LogEntry>();
        if (logEntry != null)
        {
            logEntry.Setup( result, player );
        }
    }


    /// <summary>
    /// Starts the exit animation of the current play result. PlayResultDismissComplete then
    /// destroys it.
    /// </summary>
    public void HidePlayResult()
    {
        if ( playResultController != null )
        {
            playResultController.Dismiss();
        }
    }

    private void PlayResultBringInComplete(ControlStateController entryController)
    {
    }
    
    private void PlayResultDismissComplete(ControlStateController entryController)
    {
        Destroy(playResultController.gameObject);
    }
    #endregion
    
    #region Network Callbacks
    /// <summary>
    /// Subscribed in Start. The pause button's visibility follows AllowPause on every state change,
    /// whatever the old and new states are.
    /// </summary>
    private void GameStateChanged(EGameState newGameState, EGameState oldGameState)
    {
        if (pauseButton != null)
        {
            bool bActive = GameplayManager.Instance.AllowPause();
            pauseButton.SetActive(bActive);
        }
    }

    /// <summary>
    /// Thin wrappers so other code can reach NetworkPopupsManager through the HUD.
    /// </summary>
    public void ShowNetworkProgress()
    {
        NetworkPopupsManager.Instance.ShowNetworkProgress();
    }


    public void HideNetworkProgress()
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
    }

    public void ShowNetworkRetry( Action OnRetry )
    {
        NetworkPopupsManager.Instance.ShowNetworkRetry( OnRetry );
    }
    #endregion
    
    #region Input
    public bool ProposeClick(Collider collider)
    {
        bool bSuccess = false;
        float fCurrentTime = Time.realtimeSinceStartup;
        // A click passes if none has been accepted yet, or if MinumumClickDelay real seconds have
        // elapsed, or if it hits the same non-null collider as last time. Example with delay 1.0:
        // A at 10.0 passes, B at 10.4 fails, A at 10.4 passes and resets the timer.
        if (lastClickTime == -1 ||
            lastClickTime + MinumumClickDelay <= fCurrentTime ||
            (collider == lastClickCollider && collider != null) )
        {
            bSuccess = true;
            lastClickTime = fCurrentTime;
            lastClickCollider = collider;
        }
        else
        {
            // A refused click leaves lastClickTime unchanged, so the wait is measured from the
            // last accepted click. realtimeSinceStartup keeps counting while Time.timeScale is 0.
            Debug.Log("This click was too fast, skipping...");
        }
        return bSuccess;
    }
    #endregion
    
    #region Autoplay
    public void EnableOrDisableExitButton(bool bEnable)
    {
        if (exitButton != null)
        {
            exitButton.SetActive(bEnable);
        }
    }
    
    public void EnableOrDisableAutoplayDialog(bool bEnable, Action pauseAutoPlay = null, bool bShowStopButton = false )
    {
        // Four cases. No dialog and enable creates one. No dialog and disable does nothing. An
        // existing dialog on enable is set up again and shown. An existing dialog on disable is
        // closed and forgotten.
        if( dialogAutplay == null )
        {
            if (bEnable)
            {
                dialogAutplay = (GameObject)Instantiate(dialogAutplayingPrefab);
                dialogAutplay.transform.parent = popupsRoot;
                dialogAutplay.transform.localPosition = Vector3.zero;
                dialogAutplay.transform.localRotation = Quaternion.identity;
                dialogAutplay.transform.localScale = Vector3.one;
                DialogAutoplay dialog = dialogAutplay.GetComponent<DialogAutoplay>();
                if (dialog != null)
                {
                    dialog.Setup(AppManager.Instance.ActiveGame, pauseAutoPlay, bShowStopButton);
                    dialog.Show();
                }
            }
        }
        else
        {
            // Re-enabling an existing dialog refreshes its game, pause action and stop-button flag
            // instead of creating a second one.
            if (bEnable)
            {
                DialogAutoplay dialog = dialogAutplay.GetComponent<DialogAutoplay>();
                if (dialog != null)
                {
                    dialog.Setup(AppManager.Instance.ActiveGame, pauseAutoPlay, bShowStopButton);
                    dialog.Show();
                }
            }
            else
            {
                // Close is preferred so the dialog can run its own exit. Destroy is the fallback
                // when the component is missing. The field is cleared either way, so the next
                // enable creates a new dialog.
                DialogAutoplay dialog = dialogAutplay.GetComponent<DialogAutoplay>();
                if (dialog != null)
                {
                    dialog.Close();
                }
                else
                {
                    Destroy(dialogAutplay);
                }
                dialogAutplay = null;
            }
        }
    }

    /// <summary>
    /// Both update methods do nothing when no autoplay dialog is up.
    /// </summary>
    public void UpdateFatiguedPlayersAutoPlay(int count)
    {
        if (dialogAutplay != null)
        {
            DialogAutoplay dialog = dialogAutplay.GetComponent<DialogAutoplay>();

            if (dialog != null)
            {
                dialog.SetFatiguedPlayers(count);
            }
        }
    }

    public void UpdateAutoplayDriveInfo( GameData activeGame )
    {
        if (dialogAutplay != null)
        {
            DialogAutoplay dialog = dialogAutplay.GetComponent<DialogAutoplay>();

            if (dialog != null)
            {
                dialog.UpdateLastDriveInfo(activeGame);
            }
        }
    }
    #endregion
    
    #region Pause
    public void ShowPauseDialog(Action onDismiss, bool ignorePopup = false)
    {
        // The crowd sound is paused on every call, even when a pause dialog already exists and
        // nothing else changes.
        AppManager.Instance.GameSoundManager.PauseBackgroundCrowd();
        // Time scale is saved and zeroed only on the first pause. Repeated calls while the dialog
        // is open keep the originally saved value.
        if (pauseDialogInstance == null)
        {
            timeScaleBeforePause = Time.timeScale;
            Time.timeScale = 0.0f;
            // With ignorePopup, time is frozen but no dialog is recorded, so nothing on this path
            // schedules OnPauseDialogDismissed; time stays at 0 until that method is called.
            if (!ignorePopup)
            {
                GameObject popupObject = (GameObject)Instantiate(dialogPause);
                popupObject.transform.parent = popupsRoot;
                popupObject.transform.localPosition = Vector3.zero;
                popupObject.transform.localRotation = Quaternion.identity;
                popupObject.transform.localScale = Vector3.one;
                DialogOk popup = popupObject.GetComponent<DialogOk>();
                if (popup != null)
                {
                    if (onDismiss != null)
                    {
                        popup.OnClose += onDismiss;
                    }
                    // Added after the caller's onDismiss, so the caller's action runs while the
                    // game is still paused, before time and crowd sound resume.
                    popup.OnClose += OnPauseDialogDismissed;
                    popup.Show();
                }
                pauseDialogInstance = popup;
            }
        }
    }
    
    /// <summary>
    /// A non-null value means the pause dialog is open and blocks a second pause.
    /// </summary>
    private UIDialog pauseDialogInstance = null;
    
    /// <summary>
    /// Restores the saved time scale rather than forcing 1, clears the open-dialog marker and
    /// resumes the crowd sound. The next pause will save a fresh value.
    /// </summary>
    public void OnPauseDialogDismissed()
    {
        Time.timeScale = timeScaleBeforePause;
        pauseDialogInstance = null;
        AppManager.Instance.GameSoundManager.UnpauseBackgroundCrowd();
    }
    #endregion
    
    #region Misc.
    
    private void GetGameStatusString( GameData activeGame,
                                      out string text1, 
                                      out string text2,
                                      out string text3, 
                                      out string text4,
                                      out string textExtra,
                                      out string textExtra2,
                                      out Color32 colorText1,
                                      out Color32 colorText2,
                                      out Color32 colorText3, 
                                      out Color32 colorText4,
                                      out Color32 colorTextExtra,
                                      out Color32 colorTextExtra2,
                                      bool bShowWaitingForYourTurnText )
    {

        // The drive recap may be null, for example before any drive has been logged. That case
        // gets the kickoff or blitz banner below.
        DriveRecapLogEntry driveRecapLogEntry = activeGame.GetDriveRecapLogEntryToDisplay(false);

        bool bMadeDefensiveScore = false;        

        // Every out value is given a default first, so each branch only needs to override the
        // lines it uses.
        colorText1 = Color.white;
        colorText2 = Color.white;
        colorText3 = Color.white;
        colorText4 = Color.white;

        colorTextExtra = Color.white;
        colorTextExtra2 = Color.white;

        textExtra = string.Empty;
        textExtra2 = string.Empty;

        // Line one is always "user team vs opponent team", whatever the game state.
        string strText1Format = Zenmetor.Localization.Strings.GetString( "{0} vs. {1}" );
        text1 = string.Format( strText1Format, activeGame.UserTeam().Name, activeGame.OpponentTeam().Name );
        
        if( activeGame.Complete )
        {
            string strText2Format = string.Empty;
            text2 = strText2Format;
            
            string strText3Format = string.Empty;
            text3 = strText3Format;
            
            string strText4Format = Zenmetor.Localization.Strings.GetString( "{0} wins" );
            
            // Only a strictly higher visiting score names the visitors. A tied final score falls
            // to the else branch and names the home team.
            if( activeGame.Scoreboard.VisitingTeamScore > activeGame.Scoreboard.HomeTeamScore )
            {
                text4 = string.Format( strText4Format, activeGame.VisitingTeam.Name );
            }
            else
                text4 = string.Format( strText4Format, activeGame.HomeTeam.Name );
        }
        else if( driveRecapLogEntry == null )
        {
            string strText2Format = string.Empty;
            text2 = strText2Format;
            
            string strText3Format = string.Empty;
            text3 = strText3Format;
            
			string strText4Format;

			// With no drive to recap, only line four is filled: "Blitz!" for CollegeOT games and
			// "Kickoff!" for all others.
			if (activeGame.Matchup != MatchType.CollegeOT)
			{
	            strText4Format = Zenmetor.Localization.Strings.GetString( "Kickoff!" );
			}
			else
			{
				strText4Format = Zenmetor.Localization.Strings.GetString( "Blitz!" );
			
			}
			
            text4 = strText4Format;
        }
        else
        {
            int iOutgoingPoints;
            string strTeamName;
            // Points come from the offense's score change if positive, else from the defense's.
            // Example: offense went from 14 to 21, giving 7 points for the offense team, shown in
            // yellow.
            if( driveRecapLogEntry.OffenseOutgoingScore - driveRecapLogEntry.OffenseIncomingScore > 0 )
            {
                colorText2 = Color.yellow;
                colorText3 = Color.yellow;
                iOutgoingPoints = driveRecapLogEntry.OffenseOutgoingScore - driveRecapLogEntry.OffenseIncomingScore;
                strTeamName = driveRecapLogEntry.OffenseTeamName;
            }
            else if( driveRecapLogEntry.DefenseOutgoingScore - driveRecapLogEntry.DefenseIncomingScore > 0 )
            {
                bMadeDefensiveScore = true;
                colorText2 = Color.yellow;
                colorText3 = Color.yellow;
                iOutgoingPoints = driveRecapLogEntry.DefenseOutgoingScore - driveRecapLogEntry.DefenseIncomingScore;
                strTeamName = driveRecapLogEntry.DefenseTeamName;
            }
            else
            {
                // No score on the drive. The offense is named so line two reads "<offense> did not
                // score".
                iOutgoingPoints = 0;
                strTeamName = driveRecapLogEntry.OffenseTeamName;
            }

            // Set only by the catch-all scoring branch, which formats its own two-argument string.
            // Every other branch is formatted after the chain with just the team name.
            bool bFullStringApplied = false;
            
            text2 = string.Empty;

            string strText2Format;
            // 2 reads as a safety, 3 as a field goal, and 6 to 8 as a touchdown, or a defensive
            // touchdown when the defense scored. Any other positive total, such as 1 or 5, uses
            // the generic points message.
            if( iOutgoingPoints == 2 )
            {
                strText2Format = Zenmetor.Localization.Strings.GetString( "{0} got a Safety!" );
            }
            else if( iOutgoingPoints == 3 )
            {
                strText2Format = Zenmetor.Localization.Strings.GetString( "{0} made a Field Goal!" );
            }
            else if( iOutgoingPoints >= 6 && iOutgoingPoints <= 8 )
            {
                if( bMadeDefensiveScore )
                {
                    strText2Format = Zenmetor.Localization.Strings.GetString( "{0} got a Defensive TD!" );
                }
                else
                {
                    strText2Format = Zenmetor.Localization.Strings.GetString( "{0} scored a Touchdown!" );
                }
            }
            else if( iOutgoingPoints > 0 )
            {
                strText2Format = Zenmetor.Localization.Strings.GetString( "{0} scored {1} points!" );
                text2 = string.Format( strText2Format, strTeamName, iOutgoingPoints );
                bFullStringApplied = true;
            }
            else
            {
                strText2Format = Zenmetor.Localization.Strings.GetString( "{0} did not score" );
            }
            if( !bFullStringApplied )
            {
                text2 = string.Format( strText2Format, strTeamName );
            }

            // A lead names the leading team with its score first. Example: visitors 24, home 17
            // gives "<visitors> leads, 24 - 17".
            if( activeGame.Scoreboard.VisitingTeamScore != activeGame.Scoreboard.HomeTeamScore )
            {
                string strText3Format = Zenmetor.Localization.Strings.GetString( "{0} leads, {1} - {2}" );
                if( activeGame.Scoreboard.VisitingTeamScore > activeGame.Scoreboard.HomeTeamScore )
                {
                    text3 = string.Format( strText3Format, activeGame.VisitingTeam.Name, activeGame.Scoreboard.VisitingTeamScore, activeGame.Scoreboard.HomeTeamScore );
                }
                else
                {
                    text3 = string.Format( strText3Format, activeGame.HomeTeam.Name, activeGame.Scoreboard.HomeTeamScore, activeGame.Scoreboard.VisitingTeamScore );
                }
            }
            else
            {
                string strText3Format = Zenmetor.Localization.Strings.GetString( "The game is tied, {0} - {1}" );
                // The scores are equal on this branch, so the visiting score serves for both
                // numbers.
                text3 = string.Format( strText3Format, activeGame.Scoreboard.VisitingTeamScore, activeGame.Scoreboard.VisitingTeamScore );
            }
            
            // Line four joins the quarter text and the time remaining with two spaces between
            // them.
            string strText4Format = Zenmetor.Localization.Strings.GetString( "{0}  {1}" );
            text4 = string.Format( strText4Format, Helpers.StringUtils.GetQuarterTextString( activeGame.Scoreboard, activeGame.Complete ), Helpers.StringUtils.GetTimeRemainingInQuarterTextString( activeGame.Scoreboard, activeGame.Complete ) );
            
            if ( bShowWaitingForYourTurnText )
            {
                // The team named is the one whose user ID matches NextTurnUserID. Any ID other
                // than the visitor's is taken to be the home team.
                string strNextTurnUserID = activeGame.NextTurnUserID();
                string strOpponentName;
                if( activeGame.VisitingTeam.UserID == strNextTurnUserID )
                {
                    strOpponentName = activeGame.VisitingTeam.Name;
                }
                else
                {
                    strOpponentName = activeGame.HomeTeam.Name;
                }
                
                // Waiting mode replaces the scoring summary with a yellow waiting line and blanks
                // the score line. The key-play extras stay empty.
                text2 = string.Format( Zenmetor.Localization.Strings.GetString("Waiting for {0} to play"), strOpponentName );
                colorText2 = Color.yellow;
                colorText3 = Color.white;
                text3 = string.Empty;
            }
            else
            {
                bool bExtraKeyPlayApplied;
                // The key-play extra is built from the offense's point of view and is turned
                // yellow only when the recap reports that a key play was applied.
                textExtra = driveRecapLogEntry.GetExtraTextOfKeyPlayForOverview(driveRecapLogEntry.OffenseTeamName, out bExtraKeyPlayApplied); 
                
                if ( bExtraKeyPlayApplied )
                {
                    colorTextExtra = Color.yellow; 
                }
                
                // The offense/defense comparison line is added only when both teams have a
                // positive division rank.
                if( activeGame.HomeTeam.DivisionRank > 0 &&
                    activeGame.VisitingTeam.DivisionRank > 0)
                {
                    textExtra2 = driveRecapLogEntry.GetOffenseDefenseStringForOverview();
                    colorTextExtra2 = Color.yellow; 
                }
            }
        }
    }
    
    /// <summary>
    /// onFieldOverlay must be assigned. It is toggled directly, with no null check.
    /// </summary>
    public void HideOnScreenOverlay(bool hide)
    {
        onFieldOverlay.SetActive(!hide);
    }

    public void SetOnFieldText(string text)
    {
        onFieldDownText.text = text;
    }

    /// <summary>
    /// Sets the timer label to a single period. It does not read any clock.
    /// </summary>
    public void SetOnFieldTimerText()
    {
        onFieldTimerText.text = ".";
    }
    
    public void SetupOnScreenOverlay(Vector3 position)
    {
        // The overlay is coloured with the current offense's helmet colour, so it has to be set up
        // again when possession changes.
        UniformData uniform = GameplayManager.Instance.activeGame.OffenseTeam().Uniform;
        Color32 color = uniform.HelmetGeneralColor32;
        
        if(onFieldOverlayArrowImage != null)
        {
            onFieldOverlayArrowImage.color = Color.gray;
        }
        
        if(onFieldOverlaySeparator1 != null)
        {
            onFieldOverlaySeparator1.color = color;
        }
        
        if(onFieldOverlaySeparator2 != null)
        {
            onFieldOverlaySeparator2.color = color;
        }
        
        if(onFieldOverlayBorder != null)
        {
            onFieldOverlayBorder.color = color;
        }
        
        TeamLogoItem logoItem = onFieldOverlay.GetComponentInChildren<TeamLogoItem>();
        if(logoItem != null)
        {
            logoItem.Set(uniform, GameplayManager.Instance.activeGame.OffenseTeam().Name);
        }
        
        // onFieldTimerText is recoloured under the down-text check, so both labels must be
        // assigned whenever the down text is.
        if(onFieldDownText != null)
        {
            onFieldDownText.color = Color.white;
            onFieldTimerText.color = Color.black;
        }
        
        // The world x and z become the overlay's local x and y, mapping a position on the field
        // plane onto the flat UI plane. For example, (3, 0, 12) becomes (3, 12, 0).
        onFieldOverlay.transform.localPosition = new Vector3(position.x, position.z, 0.0f);

    }
    #endregion

    /// <summary>
    /// Not serialized, so it is never set from the Inspector. Start fills it only when the user has
    /// not tried the tutorial and the named object exists.
    /// </summary>
    [System.NonSerialized]
    public TutorialPhotoManager tpm;

    
    public GameObject DialogCamToolPrefab;
    public Transform DialogCamToolButton;
    /// <summary>
    /// The open camera tool, if any. Its OnClose handler clears this, so the button can open a new
    /// one afterwards.
    /// </summary>
    private CameraTool m_dialogCameraTool = null;
    
    /// <summary>
    /// Pressing the button while a tool is open does nothing. If the prefab lacks a CameraTool
    /// component, the created object stays under popupsRoot untracked, and the next press creates
    /// another.
    /// </summary>
    public void OnCamToolButtonPressed()
    {
        if ( m_dialogCameraTool == null )
        {
            GameObject cameraTool = (GameObject)Instantiate( DialogCamToolPrefab );
            cameraTool.transform.parent = popupsRoot;
            cameraTool.transform.localPosition = Vector3.zero;
            cameraTool.transform.localRotation = Quaternion.identity;
            cameraTool.transform.localScale = Vector3.one;
            
            m_dialogCameraTool = cameraTool.GetComponent<CameraTool>();
            if ( m_dialogCameraTool != null )
            {
                m_dialogCameraTool.Init();
                m_dialogCameraTool.OnClose = delegate(){
                    m_dialogCameraTool = null;
                };
                m_dialogCameraTool.Show();
            }
        }
    }
}
