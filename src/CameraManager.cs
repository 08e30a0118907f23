/*
 * Runs the main gameplay camera as a state machine. The mode methods (SwitchToPrePlayMode,
 * SwitchToCloseUpMode and the rest) choose a State and set up targets such as offsets, a zoom
 * goal, a focus player or a random variant; LateUpdate then places and aims the camera every frame
 * for that state. Offsets and follow thresholds come from properties that read named entries from
 * cameraParams when Init supplied one, and built-in defaults otherwise. v3CurrentOffset carries
 * over from pre-play into the follow states, which move the camera toward a center plus that
 * offset while easing it toward v3ZoomGoal. Update ticks the optional shake, transition and
 * camera-path helpers, and the class also toggles close-up post-processing and swaps between the
 * main, secondary and stadium cameras.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraManager
	: MonoBehaviour
{
	private const float CAM_SPEED = 300.0f;
	/// <summary>
	/// Fallback values for the tunable properties below, used only while cameraParams is null. The
	/// X and Z deltas per zoom tier are how far the follow target may drift from the camera before
	/// it starts to move.
	/// </summary>
	private const float Default_fZoomSpeedPerSecond = 5.0f;
	private const float Default_fPrePlayDeltaXNeededForMoreDistantView = 8.0f;
	private const float Default_fPrePlayDeltaXNeededForShiftCamera = 6.0f;
	private const float Default_fMaxXDeltaVeryCloseCam = 2.0f;
	private const float Default_fMaxXDeltaCloseCam = 3.5f;
	private const float Default_fMaxXDeltaMediumCam = 5.5f;
	private const float Default_fMaxXDeltaFarCam = 7.5f;
	private const float Default_fMaxXDeltaVeryFarCam = 9.5f;
	private const float Default_fMaxZDeltaVeryCloseCam = 6.0f;
	private const float Default_fMaxZDeltaCloseCam = 9.0f;
	private const float Default_fMaxZDeltaMediumCam = 12.0f;
	private const float Default_fMaxZDeltaFarCam = 15.0f;
	private const float Default_fMaxZDeltaVeryFarCam = 18.0f;

	/// <summary>
	/// Set once in Awake from this object's Camera component; MainCamera exposes it read-only.
	/// </summary>
	private Camera cachedCamera;
	public Camera MainCamera
	{
		get
		{
			return cachedCamera;
		}
	}

	/// <summary>
	/// Each value selects one branch of LateUpdate. Freeze and Midfield have no per-frame motion,
	/// so the camera stays wherever the last switch put it.
	/// </summary>
	public enum State
	{
		Freeze,
		InPlayBasic,
		PrePlay,
		PassInAir,
		PlayerWithBall,
		InterceptorWithBall,
		PlayerWithBallZoomAllowed,
		CloseUpSlow,
		Midfield,
		FieldGoal,
		EndOfGame
	}
	/// <summary>
	/// prevState holds the state that was active before the most recent SwitchState call.
	/// </summary>
	private State state, prevState;


	/// <summary>
	/// Longest distance per second that v3CurrentOffset may move toward v3ZoomGoal in the zooming
	/// follow states.
	/// </summary>
	private float fZoomSpeedPerSecond
	{
		get
		{
			return (cameraParams != null) ? cameraParams.GetByName("fZoomSpeedPerSecond").FloatValue : Default_fZoomSpeedPerSecond;
		}
	}


	// cached
	private new Transform cachedTransform;

	// camera
    public Camera SecondaryCamera;
    [HideInInspector]
    public Camera[] StadiumCameras;

    // primary position variables
    Vector3 v3CurrentOffset;
	Vector3 v3ZoomGoal;


	// misc
	private FieldingManager fieldingManager;
	private OffensivePlay offensivePlay;
	private FootballPlayer targetPlayer;

	private Vector3 closeupStartPos;
	private Vector3 closeupSpeed;

	private Vector3 closeupStartAngles;
	private Vector3 closeupAngleSpeed;

	// drag em off aside
	private Vector3 Default_CameraToFieldOffsetOrig = new Vector3(0.0f, 70, -90.0f);
	/// <summary>
	/// Every preset below works the same way: the getter looks up its named entry in cameraParams
	/// each time it is read, so loaded settings take effect immediately, and it returns the default
	/// only while cameraParams is null.
	/// </summary>
	private Vector3 CameraToFieldOffsetOrig {
	get {
		return (cameraParams != null) ? cameraParams.GetByName("cameraToFieldOffsetOrigin").PositionValue : Default_CameraToFieldOffsetOrig;
	}}

	/// <summary>
	/// The default offsets from VeryClose to VeryFar keep the same height-to-depth ratio (30/38.57,
	/// 40/51.43 and 70/90 all come to about 0.778). Each tier therefore keeps the same viewing
	/// angle and only moves the camera 10 units higher and about 12.86 units further back.
	/// </summary>
	private Vector3 Default_CameraToFieldOffsetVeryClose = new Vector3(0.0f, 30.0f, -38.57f);
	private Vector3 CameraToFieldOffsetVeryClose{
		get {
			return (cameraParams != null) ? cameraParams.GetByName("cameraToFieldOffsetVeryClose").PositionValue : Default_CameraToFieldOffsetVeryClose;
		}}
	
	private Vector3 Default_CameraToFieldOffsetClose = new Vector3(0.0f, 40.0f, -51.43f);
	private Vector3 CameraToFieldOffsetClose{
		get {
			return (cameraParams != null) ? cameraParams.GetByName("cameraToFieldOffsetClose").PositionValue : Default_CameraToFieldOffsetClose;
		}}
	
	private Vector3 Default_CameraToFieldOffsetMedium = new Vector3(0.0f, 50.0f, -64.28f);
	private Vector3 CameraToFieldOffsetMedium{
		get {
			return (cameraParams != null) ? cameraParams.GetByName("cameraToFieldOffsetMedium").PositionValue : Default_CameraToFieldOffsetMedium;
		}}
	
	private Vector3 Default_CameraToFieldOffsetFar = new Vector3(0.0f, 60.0f, -77.14f);
	private Vector3 CameraToFieldOffsetFar{
		get {
			return (cameraParams != null) ? cameraParams.GetByName("cameraToFieldOffsetFar").PositionValue : Default_CameraToFieldOffsetFar;
		}}
	
	private Vector3 Default_CameraToFieldOffsetVeryFar = new Vector3(0.0f, 70.0f, -90.0f);
	private Vector3 CameraToFieldOffsetVeryFar{
		get {
			return (cameraParams != null) ? cameraParams.GetByName("cameraToFieldOffsetVeryFar").PositionValue : Default_CameraToFieldOffsetVeryFar;
		}}
	
	/// <summary>
	/// Close-up offset, given in the focused player's local space. SwitchToCloseUpMode negates its
	/// x and z but keeps y positive, so the default (0, 8, -18.57) is used as (0, 8, 18.57).
	/// </summary>
	private Vector3 Default_CameraToFieldOffsetCloseUp = new Vector3(0.0f, 8.0f, -18.57f);
	private Vector3 CameraToFieldOffsetCloseUp{
		get {
			return (cameraParams != null) ? cameraParams.GetByName("cameraToFieldOffsetCloseUp").PositionValue : Default_CameraToFieldOffsetCloseUp;
		}}

	/// <summary>
	/// Only the y component is read; it raises the close-up look point above the player's position.
	/// </summary>
	private Vector3 Default_CloseupLookAtOffset = new Vector3(0.0f, 0.5f, 0.0f);
	private Vector3 CloseupLookAtOffset{
		get {
			return (cameraParams != null) ? cameraParams.GetByName("closeupLookAtOffset").PositionValue : Default_CloseupLookAtOffset;
		}}

	/// <summary>
	/// Unlike the other presets, v3Midfield ignores cameraParams and always returns this default (x
	/// = 800/30, about 26.67).
	/// </summary>
	private Vector3 Default_v3Midfield = new Vector3(800.0f/30.0f, 0.0f, 50.0f);
	private Vector3 v3Midfield{
		get {
			return Default_v3Midfield;
		}}

	/// <summary>
	/// Once the receiver's or runner's x spread from the ball is larger than this (8 by default),
	/// GetPrePlayDepthFromPlay moves some pass plays from the Far tier to VeryFar.
	/// </summary>
	private float fPrePlayDeltaXNeededForMoreDistantView{
		get{
			return (cameraParams != null) ? cameraParams.GetByName("fPrePlayDeltaXNeededForMoreDistantView").FloatValue : Default_fPrePlayDeltaXNeededForMoreDistantView;
		}}
	
	/// <summary>
	/// Once the receiver's or runner's x spread is larger than this (6 by default),
	/// GetPrePlayCenter shifts the pre-play center toward the pass target.
	/// </summary>
	private float fPrePlayDeltaXNeededForShiftCamera{
		get{
			return (cameraParams != null) ? cameraParams.GetByName("fPrePlayDeltaXNeededForShiftCamera").FloatValue : Default_fPrePlayDeltaXNeededForShiftCamera;
		}}

	/// <summary>
	/// Per-tier X and Z follow limits read by GetDeltaXAndZToUseGivenCurrentOffset. The pass and
	/// run helpers read only the VeryFar pair.
	/// </summary>
	private float fMaxXDeltaVeryCloseCam {
		get{
			return (cameraParams != null) ? cameraParams.GetByName("fMaxXDeltaVeryCloseCam").FloatValue : Default_fMaxXDeltaVeryCloseCam;
		}}	
	private float fMaxXDeltaCloseCam {
		get{
		return (cameraParams != null) ? cameraParams.GetByName("fMaxXDeltaCloseCam").FloatValue : Default_fMaxXDeltaCloseCam;
		}}	
	private float fMaxXDeltaMediumCam {
		get{
		return (cameraParams != null) ? cameraParams.GetByName("fMaxXDeltaMediumCam").FloatValue : Default_fMaxXDeltaMediumCam;
		}}
	private float fMaxXDeltaFarCam {
		get{
		return (cameraParams != null) ? cameraParams.GetByName("fMaxXDeltaFarCam").FloatValue : Default_fMaxXDeltaFarCam;
		}}
	private float fMaxXDeltaVeryFarCam {
		get{
		return (cameraParams != null) ? cameraParams.GetByName("fMaxXDeltaVeryFarCam").FloatValue : Default_fMaxXDeltaVeryFarCam;
		}}
	private float fMaxZDeltaVeryCloseCam {
		get{
			return (cameraParams != null) ? cameraParams.GetByName("fMaxZDeltaVeryCloseCam").FloatValue : Default_fMaxZDeltaVeryCloseCam;
		}}	
	private float fMaxZDeltaCloseCam {
		get{
		return (cameraParams != null) ? cameraParams.GetByName("fMaxZDeltaCloseCam").FloatValue : Default_fMaxZDeltaCloseCam;
		}}	
	private float fMaxZDeltaMediumCam {
		get{
		return (cameraParams != null) ? cameraParams.GetByName("fMaxZDeltaMediumCam").FloatValue : Default_fMaxZDeltaMediumCam;
		}}
	private float fMaxZDeltaFarCam {
		get{
		return (cameraParams != null) ? cameraParams.GetByName("fMaxZDeltaFarCam").FloatValue : Default_fMaxZDeltaFarCam;
		}}
	private float fMaxZDeltaVeryFarCam {
		get{
		return (cameraParams != null) ? cameraParams.GetByName("fMaxZDeltaVeryFarCam").FloatValue : Default_fMaxZDeltaVeryFarCam;
		}}
	
	// preplay camera variables
	private Vector3 Default_PreplayCameraToFieldOffset1 = new Vector3(0.0f, 70.0f, -90.0f);
	private Vector3 PreplayCameraToFieldOffset1{
		get {
			return (cameraParams != null) ? cameraParams.GetByName("preplayCameraToFieldOffset1").PositionValue : Default_PreplayCameraToFieldOffset1;
		}}

	private Vector3 Default_PreplayCameraToFieldOffset2 = new Vector3(0.0f, 70.0f, -90.0f);
	private Vector3 PreplayCameraToFieldOffset2{
		get {
			return (cameraParams != null) ? cameraParams.GetByName("preplayCameraToFieldOffset2").PositionValue : Default_PreplayCameraToFieldOffset2;
		}}

	private Vector3 Default_PreplayCameraToFieldOffset3 = new Vector3(0.0f, 70.0f, -90.0f);
	private Vector3 PreplayCameraToFieldOffset3{
		get {
			return (cameraParams != null) ? cameraParams.GetByName("preplayCameraToFieldOffset3").PositionValue : Default_PreplayCameraToFieldOffset3;
		}}

	private Vector3 Default_PreplayCameraToFieldOffset4 = new Vector3(0.0f, 70.0f, -90.0f);
	private Vector3 PreplayCameraToFieldOffset4{
		get {
			return (cameraParams != null) ? cameraParams.GetByName("preplayCameraToFieldOffset4").PositionValue : Default_PreplayCameraToFieldOffset4;
		}}

	private Vector3 Default_PreplayCameraToFieldOffset5 = new Vector3(0.0f, 70.0f, -90.0f);
	private Vector3 PreplayCameraToFieldOffset5{
		get {
			return (cameraParams != null) ? cameraParams.GetByName("preplayCameraToFieldOffset5").PositionValue : Default_PreplayCameraToFieldOffset5;
		}}
	
	/// <summary>
	/// Absolute local position for the field-goal view; it is not added to any center.
	/// </summary>
	private Vector3 Default_fieldGoalCameraToFieldOffset = new Vector3(0.0f, 6.4f, 72.2f);
	private Vector3 FieldGoalCameraToFieldOffset{
		get {
		return (cameraParams != null) ? cameraParams.GetByName("fieldGoalCameraToFieldOffset").PositionValue : Default_fieldGoalCameraToFieldOffset;
		}}	
	/// <summary>
	/// Maps the pre-play progress from 0 to 1 onto an eased 0 to 1, so the fly-in starts and ends
	/// slowly.
	/// </summary>
	private AnimationCurve prePlayCamAnimCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

/// <summary>
/// Stays null unless Init finds camera settings and the TSF16 camera flag is on. While it is null,
/// every tunable falls back to its default.
/// </summary>
private CameraParams cameraParams;
/// <summary>
/// Created on the first Shake call and reused for later ones.
/// </summary>
private CameraShake cameraShake;
private CameraEffect cameraTransition;
/// <summary>
/// Non-null while a camera path is playing. The completion callback given in ActivateCameraPath
/// clears it, which lets the next path start.
/// </summary>
private ICameraBehaviour cameraPathBehaviour;

/// <summary>
/// Fly-in endpoints for the camera position and look point, set by SwitchToPrePlayMode.
/// preplayDelta counts the seconds spent animating.
/// </summary>
private Vector3 startPreplayOffset;
private Vector3 targetPreplayOffset;
private Vector3 startPrePlayLookat;
private Vector3 targetPrePlayLookat;
float preplayDelta;

/// <summary>
/// Gives the camera a default pose (35 degrees of pitch, field of view 20) before any mode has been
/// chosen.
/// </summary>
private void Awake()
{
	cachedCamera = GetComponent<Camera>();
	cachedTransform = GetComponent<Transform>();
	cachedTransform.localPosition = new Vector3(26.52454f, 70, -90.0f);
	cachedTransform.localEulerAngles = new Vector3(35f, 0, 0);
	SetFov(20);

}

/// <summary>
/// Collects one camera from each child of the object tagged StadiumCameras, in child order. The
/// array is only allocated when that object exists and has children.
/// </summary>
private void Start()
{
	GameObject  stadium = GameObject.FindWithTag("StadiumCameras");
    if (stadium != null && stadium.transform.childCount > 0)
    {
        StadiumCameras = new Camera[stadium.transform.childCount];
        int i = 0;
        foreach (Transform child in stadium.transform)
        {
            StadiumCameras[i] = child.gameObject.camera;

            // Turns off the AudioListener and GUILayer on each stadium camera. Both are fetched
            // without a null check, so every child is expected to carry them.
            StadiumCameras[i].gameObject.GetComponent<AudioListener>().enabled = false;
            StadiumCameras[i].gameObject.GetComponent<GUILayer>().enabled = false;
            i++;
        }
    }

	// Disable post-processing
	if (!QualityManager.UsePostProcess)
	{
		// When the quality setting disables post-processing, the manager is switched off here.
		// EnablePostProcessManager checks the same setting, so close-ups never turn it back on.
		DisablePostProcessManager();
	}

}
/// <summary>
/// Must be called before any mode switch, because every center and depth calculation reads the
/// fielding manager stored here.
/// </summary>
public void Init(FieldingManager fieldingManager)
	{
		this.fieldingManager = fieldingManager;

		if (AppManager.Instance.CameraSettings != null && AppManager.Instance.EnableTSF16CAmera)
        {
            cameraParams = AppManager.Instance.CameraSettings.CameraParams;
        }
        

		// SwitchToPrimaryCamera enumerates StadiumCameras with no null check, so that array must
		// already be assigned (Start does this when the tagged object has children).
		SwitchToPrimaryCamera();
	}

	/// <summary>
	/// Clears the close-up target and resets the pitch. It changes neither the state nor the
	/// position.
	/// </summary>
	public void Reset()
	{
		targetPlayer = null;
		cachedTransform.localEulerAngles = new Vector3(35, 0, 0);
	}

	/// <summary>
	/// Unity runs Update before LateUpdate, so the helpers are ticked each frame before the
	/// state-based placement below runs.
	/// </summary>
	private void Update()
	{
		// Update camera shake
		if (cameraShake != null)
		{
			cameraShake.Update();
		}
        
        // Update camera effect
        if (cameraTransition != null)
        {
            cameraTransition.Update();
        }

        if (cameraPathBehaviour != null)
        {
            cameraPathBehaviour.Update();
        }
	}

	/// <summary>
	/// Camera placement happens in LateUpdate so it reads player and ball positions after their
	/// Update calls for the frame.
	/// </summary>
	private void LateUpdate()
	{
        switch (state)
        {
			case State.InPlayBasic:
				{
					// The basic in-play view snaps to the play center plus the original offset
					// every frame and always looks at that center.
					Vector3 v3PlayCenter = GetPlayCenter(offensivePlay, fieldingManager);
					cachedTransform.localPosition = v3PlayCenter + CameraToFieldOffsetOrig;
					cachedTransform.LookAt(v3PlayCenter);
					break;
				}
			case State.PrePlay:
				{
					if (GameplayManager.Instance != null)
					{
						EGameState gameState = GameplayManager.Instance.GetGameState();
						if (gameState == EGameState.PrePlay || gameState == EGameState.TutorialPrePlay)
						{
							// Explain the check "gameState == EGameState.TutorialPrePlay"
							// it is done because in the tutorial, the pre-play state would be skipped; the issue is that when
							// the game-play starts, the fielding manager runs its "SavePrePlayState" method that does a few things
							// like creating offensive assignments, positioning players to their pre-play starting location, etc.
							// So the camera waits to be in "EGameState.TutorialPrePlay" to run over the pre-play procedure.


							// Do the animation!

							float fPrePlayCamTransTime = 1.5f;

							// Progress example: after 0.75 s, pathProg is 0.5, and the symmetric
							// ease curve returns 0.5, so the camera sits halfway. Past 1.5 s,
							// pathProg goes above 1 and the curve stays at its final value of 1
							// under its default clamping, which holds the camera at the target.
							preplayDelta += Time.deltaTime;

							float pathProg = preplayDelta / fPrePlayCamTransTime;

							cachedTransform.localPosition = Vector3.Lerp(startPreplayOffset, targetPreplayOffset, prePlayCamAnimCurve.Evaluate(pathProg));

							Vector3 v3Center = Vector3.Lerp(startPrePlayLookat, targetPrePlayLookat, prePlayCamAnimCurve.Evaluate(pathProg));

							cachedTransform.LookAt(v3Center);
						}
					}
					break;
				}
			case State.Freeze:
			case State.Midfield:
				{
					break;
				}
			case State.FieldGoal:
				{
					// The LookAt result does not last, because localEulerAngles is set to zero
					// afterwards, so the final rotation is the identity in parent space.
					cachedTransform.localPosition = FieldGoalCameraToFieldOffset;
					cachedTransform.LookAt(cachedTransform.forward.normalized * 100);
					cachedTransform.localEulerAngles = Vector3.zero;
				}
				break;
			case State.PassInAir:
				{
					// camera movements for pass-in-air ...

					// I. determine your correct center, by which to alter your position
					Vector3 v3Center, v3Zoom = new Vector3();
					// Uses the ball's position flattened to y = 0 as the follow center.
					v3Center = GetPassInAirCenter();                    // if in PlayerRunningWithBall, use this as your offset

					Vector3 v3ZoomAmount = Vector3.zero;

					// The offset only zooms while the play state is PassInAir; otherwise
					// v3ZoomAmount stays zero.
					if (GameplayManager.Instance.GetPlayState() == EPlayState.PassInAir)
					{
						if (this.v3CurrentOffset != this.v3ZoomGoal)
						{
							v3Zoom = this.v3ZoomGoal - this.v3CurrentOffset;

							// Step example: at 5 units per second and a 0.02 s frame, f is 0.1. If
							// more than 0.1 remains to the goal, the offset moves 0.1 along the
							// direction to the goal; otherwise it lands exactly on the goal.
							float f = fZoomSpeedPerSecond * Time.deltaTime;
							if ((f * f) > v3Zoom.sqrMagnitude)
							{
								v3ZoomAmount = v3Zoom;
							}
							else
							{
								v3Zoom.Normalize();
								v3Zoom *= f;
								v3ZoomAmount = v3Zoom;
							}
						}

					}

					// The camera's current position is the starting point and center plus offset
					// is where it wants to be. The pass-in-air view follows with the
					// non-interceptor limits. Rotation is never set here, so the camera keeps its
					// previous orientation.
					Vector3 v3PassInAirPosition = GetPlayerWithBallNewPosition(cachedTransform.localPosition, v3Center + v3CurrentOffset, v3ZoomAmount, false);
					cachedTransform.localPosition = v3PassInAirPosition;
					// The offset advances after the move, so the next frame's target already
					// includes this frame's zoom.
					v3CurrentOffset += v3ZoomAmount;
				}
				break;
			case State.PlayerWithBall:
            case State.InterceptorWithBall:
            case State.PlayerWithBallZoomAllowed:
				{
					// camera movements for player with ball ...

					// I. determine your correct center, by which to alter your position
					Vector3 v3Center, v3Zoom = new Vector3();
					v3Center = GetPlayerWithBallCenter();                    // if in PlayerRunningWithBall, use this as your offset

					Vector3 v3ZoomAmount = Vector3.zero;

                    // Only the zoom-allowed variant eases toward v3ZoomGoal. PlayerWithBall and
                    // InterceptorWithBall keep the current offset.
                    if (state == State.PlayerWithBallZoomAllowed && this.v3CurrentOffset != this.v3ZoomGoal)
                    {
                        v3Zoom = this.v3ZoomGoal - this.v3CurrentOffset;
                        float f = fZoomSpeedPerSecond * Time.deltaTime;
                        if ((f * f) > v3Zoom.sqrMagnitude)
                        {
                            v3ZoomAmount = v3Zoom;
                        }
                        else
                        {
                            v3Zoom.Normalize();
                            v3Zoom *= f;
                            v3ZoomAmount = v3Zoom;
                        }
                    }
                    Vector3 v3PlayerWithBallPosition = GetPlayerWithBallNewPosition(cachedTransform.localPosition, v3Center + v3CurrentOffset, v3ZoomAmount, state == State.InterceptorWithBall);
                    cachedTransform.localPosition = v3PlayerWithBallPosition;
					v3CurrentOffset += v3ZoomAmount;
				}
				break;
			case State.CloseUpSlow:
				{
					// Without a target player the close-up does nothing, and the camera stays
					// where the switch placed it.
					if (targetPlayer != null)
					{
						Vector3 v3PlayerLoc = new Vector3();
						v3PlayerLoc = targetPlayer.CurrentPosition();

						// this is kind of a hack, just make the camera move in a certain direction slowly
						if (closeupSpeed.sqrMagnitude > 0.0f)
						{
							// Drift for close-up variants 2 to 4, in units per second added to
							// localPosition.
							cachedTransform.localPosition =  cachedTransform.localPosition + closeupSpeed * Time.deltaTime;						
						}

						if (closeupAngleSpeed.sqrMagnitude > 0.0f)
						{
							// Orbits the player's current position about world up at
							// closeupAngleSpeed.y degrees per second; only the y component is
							// read.
							cachedTransform.RotateAround(v3PlayerLoc, Vector3.up, closeupAngleSpeed.y * Time.deltaTime);
						}
					}
					
				}
				break;
			case State.EndOfGame:
				{
					Vector3 v3FocusCenter = new Vector3();
					v3FocusCenter = new Vector3(800.0f / 30.0f, 2.0f, 75.0f);
					// Slow orbit of 5 degrees per second around the point also used by
					// SwitchToEndOfGameMode. Its x value matches v3Midfield's x.
					cachedTransform.RotateAround(v3FocusCenter, new Vector3(0.0f, 1.0f, 0.0f), 5.0f * Time.deltaTime);

					// Applied every frame, because SwitchState resets the field of view to 20 on
					// each switch.
					SetFov(45);

					break;
				}
		}
	}

	public State CameraState
    {
		get
        {
			return state;
		}
	}

	/// <summary>
	/// Turns on depth of field and vignette when entering CloseUpSlow and turns them off when
	/// leaving it, then records the old state, resets the field of view and stops any running
	/// shake.
	/// </summary>
	private void SwitchState(State newState)
    {
        switch (newState)
        {
            case State.CloseUpSlow:
                EnablePostProcessManager();
                EnableDoF();
                EnableVignette();
                break;
        }


        switch (state)
        {
            case State.CloseUpSlow:
                DisableVignette();
                DisableDoF();
                DisablePostProcessManager();
                break;
        }

        prevState = state;
		state = newState;
        // Every switch returns the field of view to 20, so the 45 used at end of game lasts only
        // until the next switch.
        SetFov(20);

		// Whenever we switch to a new state, stop the camera shaking
		if (cameraShake != null && cameraShake.IsActive())
		{
			cameraShake.Stop();			
		}
	}

private void EnableDoF()
	{
		// The DoF settings take effect only when the manager exists and is enabled. SwitchState
		// enables it first, so only a missing manager or disabled post-processing prevents this.
		PostProcessManager manager = GetComponent<PostProcessManager>();
		if (IsPostProcessEnabled() && manager != null)
		{
			DepthOfFieldPostEffectSettings dof = manager.defaultConfiguration.GetComponent<DepthOfFieldPostEffectSettings>();
			if (dof != null)
			{
				dof.blurSpread = 0.5f;
				dof.focusDistance = 4;
				dof.nearPlane = 2;
				dof.farPlane = 100;
				dof.enabled = true;
			}
		}
	}
	
	private void DisableDoF()
	{
		// Restores the non-close-up DoF values even when the manager is disabled, so the next
		// close-up starts from the same baseline.
		PostProcessManager manager = GetComponent<PostProcessManager>();
		if (manager != null)
		{
			DepthOfFieldPostEffectSettings dof = manager.defaultConfiguration.GetComponent<DepthOfFieldPostEffectSettings>();
			if (dof != null)
			{
				dof.enabled = false;
				dof.blurSpread = 0.2f;
				dof.focusDistance = 10;
				dof.nearPlane = 0;
				dof.farPlane = 1600;
			}
		}
	}

	private void EnableVignette()
	{
		PostProcessManager manager = GetComponent<PostProcessManager>();
		if (IsPostProcessEnabled() && manager != null)
		{
			VignettingPostEffectSettings vignetting = manager.defaultConfiguration.GetComponent<VignettingPostEffectSettings>();
			if (vignetting != null)
			{
				vignetting.enabled = true;
			}
		}
	}
	
	private void DisableVignette()
	{
		// Like DisableDoF, this works whether or not the manager is currently enabled.
		PostProcessManager manager = GetComponent<PostProcessManager>();
		if (manager != null)
		{
			VignettingPostEffectSettings vignetting = manager.defaultConfiguration.GetComponent<VignettingPostEffectSettings>();
			if (vignetting != null)
			{
				vignetting.enabled = false;
			}
		}
	}

	private void DisablePostProcessManager()
	{
		PostProcessManager manager = GetComponent<PostProcessManager>();
		if (manager != null)
		{
			manager.enabled = false;
		}
	}

	private void EnablePostProcessManager()
	{
        // Respects the quality setting, so close-ups cannot turn post-processing on when it is
        // disabled.
        if (!QualityManager.UsePostProcess)
        {
            return;
        }

        PostProcessManager manager = GetComponent<PostProcessManager>();
		if (manager != null)
		{
			manager.enabled = true;
		}
	}

	private bool IsPostProcessEnabled()
	{
		PostProcessManager manager = GetComponent<PostProcessManager>();
		return manager != null && manager.enabled;
	}
	
public void SwitchToEndOfGameMode()
	{
		// SwitchState comes first so its field-of-view reset does not undo anything set below. The
		// camera is then placed exactly at the orbit point, so RotateAround only turns its heading
		// by a random -50 to 50 degrees.
		SwitchState(State.EndOfGame);
		Vector3 v3Center = new Vector3();
		v3Center = new Vector3(800.0f / 30.0f, 2.0f, 75.0f);
		cachedTransform.localPosition = v3Center ;
		cachedTransform.LookAt(v3Center + Vector3.right * 5 + Vector3.up * 1);
		cachedTransform.RotateAround(v3Center, Vector3.up, UnityEngine.Random.Range(-50f, 50f));
	}

	public void SwitchToCloseUpMode(FootballPlayer focusedPlayer)
	{
		// Order matters: targetPlayer is set after SwitchState, and the position code below
		// dereferences it, so a null focusedPlayer throws here.
		SwitchState(State.CloseUpSlow);
		targetPlayer = focusedPlayer;

		Vector3 v3PlayerLoc = new Vector3();
		v3PlayerLoc = targetPlayer.CurrentPosition();

		// The integer Random.Range excludes its upper bound, so the variants drawn are 0 to 5.
		int randomCameraPosition = UnityEngine.Random.Range(0, 6);

		Vector3 camOffsetLocal = -CameraToFieldOffsetCloseUp;
		float y = CloseupLookAtOffset.y;

		// Offset example: the default (0, 8, -18.57) is negated to (0, -8, 18.57), and its y is
		// flipped back to 8. TransformDirection then turns (0, 8, 18.57) into world space along
		// the player's facing.
		camOffsetLocal.y = camOffsetLocal.y * (-1.0f);
		Vector3 v3Offset = targetPlayer.transform.TransformDirection(camOffsetLocal);


		switch (randomCameraPosition)
		{
			case 0:
				closeupAngleSpeed = new Vector3(0, 1, 0);
				closeupSpeed = Vector3.zero;
				break;
			case 1:
				closeupAngleSpeed = new Vector3(0, -1, 0);
				closeupSpeed = Vector3.zero;
				break;
			case 2:
				{
					// Variants 2 to 4 shift the look point half a unit one way and then drift the
					// camera the other way (0.2 or 0.3 units per second). Variants 0, 1 and 5
					// orbit at 1 or 10 degrees per second instead.
					v3PlayerLoc += Vector3.left * 0.5f;
					closeupSpeed.Set(0.2f, 0.0f, 0.0f);
					closeupAngleSpeed.Set(0, 0, 0);
					break;
				}
			case 3:
				{
					v3PlayerLoc += Vector3.right * 0.5f;
					closeupSpeed.Set(-0.2f, 0.0f, 0.0f);
					closeupAngleSpeed.Set(0, 0, 0);
					break;
				}
			case 4:
				{
					v3PlayerLoc += Vector3.back * 0.5f;
					closeupSpeed.Set(0.0f, 0.0f, 0.3f);
					closeupAngleSpeed.Set(0, 0, 0);
					break;
				}
			case 5:
				closeupAngleSpeed = new Vector3(0, 10, 0);
				closeupSpeed = Vector3.zero;
				break;
			case 6:
				closeupAngleSpeed = new Vector3(0, -10, 0);
				closeupSpeed = Vector3.zero;
				break;
			default:
				break;
		}

		// Raising the look point before placing the camera lifts both the camera and its aim by
		// CloseupLookAtOffset.y (0.5 by default).
		v3PlayerLoc += Vector3.up * y;

		cachedTransform.localPosition = v3PlayerLoc + v3Offset;
		cachedTransform.LookAt(v3PlayerLoc);
		// Randomizes the viewing side by spinning the camera -50 to 50 degrees around the raised
		// look point.
		cachedTransform.RotateAround(v3PlayerLoc, Vector3.up, UnityEngine.Random.Range(-50f, 50f));
	}

	/// <summary>
	/// Always uses the same close-up variant: the look point is shifted back half a unit, the
	/// camera orbits at -1 degree per second, and unlike SwitchToCloseUpMode the look point is not
	/// raised by CloseupLookAtOffset.
	/// </summary>
	public void SwitchToTutorialCloseup(FootballPlayer focusedPlayer)
	{
		Debug.Log("################# cachedTransform is null" + (cachedTransform == null).ToString());

		SwitchState(State.CloseUpSlow);

		Debug.Log("################# SwitchState");

		targetPlayer = focusedPlayer;

		Debug.Log("################# targetPlayer = focusedPlayer");
		Debug.Log("################# targetPlayer is null : " + (targetPlayer == null).ToString());
		Debug.Log("################# targetPlayer.transform is null : " + (targetPlayer.transform == null).ToString());


		Vector3 v3PlayerLoc = new Vector3();
		v3PlayerLoc = targetPlayer.CurrentPosition();

		int randomCameraPosition = UnityEngine.Random.Range(0, 6);

		Vector3 camOffsetLocal = -CameraToFieldOffsetCloseUp;

		Debug.Log("################# Vector3 camOffsetLocal = -CameraToFieldOffsetCloseUp;");

		camOffsetLocal.y = camOffsetLocal.y * (-1.0f);
		Vector3 v3Offset = targetPlayer.transform.TransformDirection(camOffsetLocal);


		v3PlayerLoc += Vector3.back * 0.5f;
		closeupAngleSpeed = new Vector3(0, -1, 0);
		closeupSpeed = Vector3.zero;

		Debug.Log("################# closeupSpeed = Vector3.zero;");


		cachedTransform.localPosition = v3PlayerLoc + v3Offset;
		cachedTransform.LookAt(v3PlayerLoc);
		cachedTransform.RotateAround(v3PlayerLoc, Vector3.up, UnityEngine.Random.Range(-50f, 50f));

		Debug.Log("################# cachedTransform");
	}

	public void SwitchToBasicMode(OffensivePlay offensivePlay)
	{
		// The play is stored for the InPlayBasic branch; that branch's GetPlayCenter reads it.
		SwitchState(State.InPlayBasic);

		this.offensivePlay = offensivePlay;
	}
	public void SwitchToMidfieldMode()
	{
		SwitchState(State.Midfield);

		// Midfield is placed once here, because LateUpdate does nothing in this state.
		cachedTransform.localPosition = v3Midfield + CameraToFieldOffsetOrig;
		cachedTransform.LookAt(v3Midfield);
	}

	public void SwitchToFieldGoalCameraMode()
	{
		SwitchState(State.FieldGoal);
	}


    /// <summary>
    /// Requires a non-null offensivePlay and a prior Init, since GetPrePlayCenter and
    /// GetPrePlayDepthFromPlay read both the play and the fielding manager.
    /// </summary>
    public void SwitchToPrePlayMode(OffensivePlay offensivePlay)
    {
        SwitchState(State.PrePlay);

        this.offensivePlay = offensivePlay;

        // Se pueden hacer ajustes segun el offensive play que se halla seleccionado antes de entrar al play.
        Vector3 v3Center = this.GetPrePlayCenter();

        // se puede ajustar a donde mira la camara, con tss16c hay nuevos angulos.
        this.v3CurrentOffset = this.GetPrePlayDepthFromPlay(offensivePlay);

        // The final camera position after the fly-in: the pre-play center plus the chosen depth
        // offset.
        targetPreplayOffset = v3Center + v3CurrentOffset;


        // An integer result from 0 to 4 picks one of the five start offsets; the else branch
        // covers 4.
        int randomPosition = UnityEngine.Random.Range(0, 5);

        if (randomPosition == 0)
        {
            cachedTransform.localPosition = targetPreplayOffset + PreplayCameraToFieldOffset1;
        }
        else if (randomPosition == 1)
        {
            cachedTransform.localPosition = targetPreplayOffset + PreplayCameraToFieldOffset2;
        }
        else if (randomPosition == 2)
        {
            cachedTransform.localPosition = targetPreplayOffset + PreplayCameraToFieldOffset3;
        }
        else if (randomPosition == 3)
        {
            cachedTransform.localPosition = targetPreplayOffset + PreplayCameraToFieldOffset4;
        }
        else
        {
            cachedTransform.localPosition = targetPreplayOffset + PreplayCameraToFieldOffset5;
        }

        startPreplayOffset = this.cachedTransform.localPosition;

        // The look point starts 2 units above the center and settles onto the ground-level center
        // as the fly-in finishes.
        startPrePlayLookat = new Vector3(v3Center.x, 2, v3Center.z);
        targetPrePlayLookat = v3Center;

        // Restarting the timer makes the LateUpdate animation begin again from startPreplayOffset.
        preplayDelta = 0.0f;

    }

	public void SwitchToPassInAirMode()
	{
		// The pass-in-air view zooms toward the closest tier, but LateUpdate only advances the
		// zoom while the play state is PassInAir.
		this.v3ZoomGoal = this.CameraToFieldOffsetVeryClose;

		SwitchState(State.PassInAir);
	}

	/// <summary>
	/// Keeps the current offset and zoom goal. The interceptor follow uses wider limits and tracks
	/// only movement toward -z.
	/// </summary>
	public void SwitchToInterceptorWithBallMode()
	{
        this.SwitchState(State.InterceptorWithBall);
	}

	public void SwitchToPlayerRunningWithBallMode(bool bZoomAllowed)
	{
		// If zoom is allowed, zoom to the right level for our current Y offset
		if (bZoomAllowed)
		{
			SwitchState(State.PlayerWithBallZoomAllowed);
			// Tier example: arriving from the VeryFar pre-play depth (y 70 by default), y is above
			// Far's 60, so the goal becomes Far. From y 50, the Medium test matches and the goal
			// is VeryClose.
			if (v3CurrentOffset.y <= CameraToFieldOffsetClose.y)
			{
				v3ZoomGoal = CameraToFieldOffsetVeryClose;
			}
			else if (v3CurrentOffset.y <= CameraToFieldOffsetMedium.y)
			{
				v3ZoomGoal = CameraToFieldOffsetVeryClose;
			}
			else if (v3CurrentOffset.y <= CameraToFieldOffsetFar.y)
			{
				v3ZoomGoal = CameraToFieldOffsetMedium;
			}
			else
			{
				v3ZoomGoal = CameraToFieldOffsetFar;
			}
		}

			// Zoom not allowed, stay where we are
		else
		{
			// PlayerWithBall never steps toward v3ZoomGoal in LateUpdate, so while in this state
			// the offset stays where it was.
			v3ZoomGoal = CameraToFieldOffsetVeryClose;
			SwitchState(State.PlayerWithBall);
		}
	}

	/// <summary>
	/// Starts at the line of scrimmage and moves the center only by how far the ball, or its
	/// carrier, is beyond a dead zone of 12.5 in x and 20 in z.
	/// </summary>
	private Vector3 GetPlayCenter(OffensivePlay play, FieldingManager fieldingManager)
	{
		Vector3 centerBetweenHashes = fieldingManager.GetCurrentLineOfScrimmage();

		float fRunnerOrReceiverDeltaX, fQBDeltaX;

		FootballPlayer runningOrReceivingPlayer;

		// A carried ball is tracked through its owner when one is set. Otherwise the ball's own
		// position is used.
		if (fieldingManager.Ball.Status == BallStatus.Carried)
        {
			runningOrReceivingPlayer = fieldingManager.Ball.Owner;
			if (runningOrReceivingPlayer != null)
			{
				fRunnerOrReceiverDeltaX = runningOrReceivingPlayer.GetWorldLocation().x - centerBetweenHashes.x;
				fQBDeltaX = runningOrReceivingPlayer.GetWorldLocation().z - centerBetweenHashes.z;
			}
			else
			{
				fRunnerOrReceiverDeltaX = fieldingManager.Ball.CurrentPosition().x - centerBetweenHashes.x;
				fQBDeltaX = fieldingManager.Ball.CurrentPosition().z - centerBetweenHashes.z;
			}
        }
		else
        {
            fRunnerOrReceiverDeltaX = fieldingManager.Ball.CurrentPosition().x - centerBetweenHashes.x;
            fQBDeltaX = fieldingManager.Ball.CurrentPosition().z - centerBetweenHashes.z;
        }

		float tx, ty;

		tx = 12.5f;
		ty = 20.0f;

		// Example: a carrier 15 units right of the scrimmage center is 2.5 beyond the 12.5 zone,
		// so the center shifts 2.5 in x. fQBDeltaX holds the z difference and uses the same rule
		// with 20.
		if (fRunnerOrReceiverDeltaX > tx)   // player has run halfway past center point
		{
			centerBetweenHashes.x = centerBetweenHashes.x + (fRunnerOrReceiverDeltaX - tx);
		}
		else if (fRunnerOrReceiverDeltaX < -tx)   // player has run halfway past center point
		{
			centerBetweenHashes.x = centerBetweenHashes.x + (fRunnerOrReceiverDeltaX + tx);
		}

		if (fQBDeltaX > ty)   // player has run halfway past center point
		{
			centerBetweenHashes.z = centerBetweenHashes.z + (fQBDeltaX - ty);
		}
		else if (fQBDeltaX < -ty)   // player has run halfway past center point
		{
			centerBetweenHashes.z = centerBetweenHashes.z + (fQBDeltaX + ty);
		}


		return centerBetweenHashes;
	}

	private Vector3 GetPassInAirCenter()
	{
		// just return the ball's position
		Vector3 centerBetweenHashes = fieldingManager.Ball.CurrentPosition();
		centerBetweenHashes.y = 0;

		return centerBetweenHashes;
	}

	private Vector3 GetPlayerWithBallCenter()
	{
		Vector3 ballPosition;
        if (fieldingManager.Ball.Owner != null)
        {
            ballPosition = fieldingManager.Ball.Owner.GetWorldLocation();
        }
        else
        {
            // With no ball owner, the camera's own position (flattened) stands in as the center.
            ballPosition = cachedTransform.localPosition;
        }
        ballPosition.y = 0f;
		return ballPosition;
	}

	/// <summary>
	/// Moves the camera only by how far the proposed point lies outside the allowed X and Z deltas,
	/// then adds the zoom step. X follows both ways, while Z follows only toward +z. Unlike the
	/// player-with-ball version, there is no per-frame cap on the catch-up.
	/// </summary>
	private Vector3 GetPassInAirNewPosition(Vector3 v3Orig, Vector3 v3PassProposed, Vector3 v3ZoomAmount)
	{
		// instead of being tied to any one player, the camera works in concert with what
		// the ball's doing as to how to position itself, the camera needs to see the entire
		// action primarily for pass-in-air ... perhaps less important for the other states
		Vector3 v3New = v3Orig;

		float maxXDelta, maxZDelta;

		GetDeltaXAndZFor_PassInAir(out maxXDelta, out maxZDelta);

		float xDeltaProposed = v3PassProposed.x - v3Orig.x;
		float zDeltaProposed = v3PassProposed.z - v3Orig.z;
		// X-delta movement
		if (xDeltaProposed > maxXDelta)   // player has run halfway past center point
		{
			v3New.x += xDeltaProposed - maxXDelta;
		}
		else if (xDeltaProposed < -maxXDelta)   // player has run halfway past center point
		{
			v3New.x += xDeltaProposed + maxXDelta;
		}

		// Z-delta movement
		if (zDeltaProposed > maxZDelta)   // player has run halfway past center point
		{
			v3New.z = v3Orig.z + (zDeltaProposed - maxZDelta);
		}

		v3New += v3ZoomAmount;

		return v3New;
	}


	/// <summary>
	/// Same dead-zone idea as GetPassInAirNewPosition, with a speed cap on the catch-up. X moves at
	/// most deltaTime times Default_fMaxZDeltaMediumCam (12) per frame, whatever cameraParams
	/// holds, and Z moves at most deltaTime times 10.
	/// </summary>
	private Vector3 GetPlayerWithBallNewPosition(Vector3 v3Orig, Vector3 v3RunProposed, Vector3 v3ZoomAmount, bool bInterceptor)
	{
		// instead of being tied to any one player, the camera works in concert with what
		// the ball's doing as to how to position itself, the camera needs to see the entire
		// action primarily for pass-in-air ... perhaps less important for the other states
		Vector3 v3New = v3Orig;

		float maxXDelta, maxZDelta;
		float xBackDelta;

		GetDeltaXAndZFor_PlayerWithBall(out maxXDelta, out maxZDelta, bInterceptor);

		float xDeltaProposed = v3RunProposed.x - v3Orig.x;
		float zDeltaProposed = v3RunProposed.z - v3Orig.z;

		// Example with defaults: maxXDelta is 9.5 × 0.05 = 0.475. A proposed x delta of 2.0 leaves
		// 1.525 to catch up, but a 0.02 s frame caps the move at 0.24.
		if (xDeltaProposed > maxXDelta)   // player has run halfway past center point
		{
			xBackDelta = xDeltaProposed - maxXDelta;
			float maxDelta = Time.deltaTime * Default_fMaxZDeltaMediumCam;

			if (xBackDelta > maxDelta)
				v3New.x = v3New.x + maxDelta;
			else v3New.x = v3New.x + xBackDelta;
		}
		else if (xDeltaProposed < -maxXDelta)   // player has run halfway past center point
		{
			xBackDelta = xDeltaProposed + maxXDelta;
			float maxDelta = -(Time.deltaTime * Default_fMaxZDeltaMediumCam);

			if (xBackDelta < maxDelta)
				v3New.x = v3New.x + maxDelta;
			else v3New.x = v3New.x + xBackDelta;
		}

		// Z-delta movement

		if (bInterceptor == false)
		{
			if (zDeltaProposed > maxZDelta)   // player has run halfway past center point
			{
				xBackDelta = zDeltaProposed - maxZDelta;
				float maxDelta = Time.deltaTime * 10.0f;

				if (xBackDelta > maxDelta)
					v3New.z = v3New.z + maxDelta;
				else v3New.z = v3New.z + xBackDelta;
			}
		}
		else
		{
			if (zDeltaProposed < -maxZDelta)
			{
				xBackDelta = zDeltaProposed + maxZDelta;
				float maxDelta = -(Time.deltaTime * 10.0f);

				if (xBackDelta < maxDelta)
					v3New.z = v3New.z + maxDelta;
				else v3New.z = v3New.z + xBackDelta;
			}
		}

		v3New += v3ZoomAmount;

		return v3New;
	}

	/// <summary>
	/// Picks follow limits from the zoom tier of v3CurrentOffset.y, using strict less-than. Example
	/// with defaults: y 45 falls in the Close tier (3.5, 9) and y 70 in VeryFar (9.5, 18). The
	/// interceptor flag then scales both limits by 0.7.
	/// </summary>
	private void GetDeltaXAndZToUseGivenCurrentOffset(out float fMaxXDelta, out float fMaxZDelta, bool bInterceptor = false)
	{
		if (v3CurrentOffset.y < CameraToFieldOffsetClose.y)
		{
			fMaxXDelta = fMaxXDeltaVeryCloseCam;
			fMaxZDelta = fMaxZDeltaVeryCloseCam;
		}
		else if (v3CurrentOffset.y < CameraToFieldOffsetMedium.y)
		{
			fMaxXDelta = fMaxXDeltaCloseCam;
			fMaxZDelta = fMaxZDeltaCloseCam;
		}
		else if (v3CurrentOffset.y < CameraToFieldOffsetFar.y)
		{
			fMaxXDelta = fMaxXDeltaMediumCam;
			fMaxZDelta = fMaxZDeltaMediumCam;
		}
		else if (v3CurrentOffset.y < CameraToFieldOffsetVeryFar.y)
		{
			fMaxXDelta = fMaxXDeltaFarCam;
			fMaxZDelta = fMaxZDeltaFarCam;
		}
		else
		{
			fMaxXDelta = fMaxXDeltaVeryFarCam;
			fMaxZDelta = fMaxZDeltaVeryFarCam;
		}

		if (bInterceptor)
		{
			fMaxXDelta = fMaxXDelta * 0.7f;
			fMaxZDelta = fMaxZDelta * 0.7f;
		}
	}
	/// <summary>
	/// Both limits start from the VeryFar tier. With the default flag, they shrink to 5% (0.475 and
	/// 0.9 with defaults), which keeps the ball almost centered.
	/// </summary>
	private void GetDeltaXAndZFor_PassInAir(out float fMaxXDelta, out float fMaxZDelta, bool bInterceptor = false)
	{
		fMaxXDelta = fMaxXDeltaVeryFarCam;
		fMaxZDelta = fMaxZDeltaVeryFarCam;
		if(bInterceptor)
		{
			fMaxXDelta = fMaxXDelta * 0.7f;
			fMaxZDelta = fMaxZDelta * 0.7f;
		}
		else
		{
			fMaxXDelta = fMaxXDelta * 0.05f;
			fMaxZDelta = fMaxZDelta * 0.05f;
		}
	}
	private void GetDeltaXAndZFor_PlayerWithBall(out float fMaxXDelta, out float fMaxZDelta, bool bInterceptor = false)
	{
		// With defaults, a ball carrier gets 0.475 and 0.9. An interceptor gets 70%, which is 6.65
		// and 12.6.
		fMaxXDelta = fMaxXDeltaVeryFarCam;
		fMaxZDelta = fMaxZDeltaVeryFarCam;
		if (bInterceptor)
		{
			fMaxXDelta = fMaxXDelta * 0.7f;
			fMaxZDelta = fMaxZDelta * 0.7f;
		}
		else
		{
			fMaxXDelta = fMaxXDelta * 0.05f;
			fMaxZDelta = fMaxZDelta * 0.05f;
		}
	}

	/// <summary>
	/// Starts from the ball's ground position, then moves the x center toward the off-tackle
	/// lineman for those runs, or toward a weighted mix of pass target and quarterback for shifted
	/// pass plays.
	/// </summary>
	public Vector3 GetPrePlayCenter()
    {
		Vector3 v3PlayCenter;

		float fOffensiveXDelta;

		v3PlayCenter = new Vector3(fieldingManager.Ball.CurrentPosition().x, 0, fieldingManager.Ball.CurrentPosition().z);

		FootballPlayer receiverOrRunner;

		bool bPlay = false;

		receiverOrRunner = fieldingManager.GetOffensivePlayerForOnFieldPosition(offensivePlay.offensivePositionRunnerOrReceiver);
		fOffensiveXDelta = 0;
		// The spread is whichever is larger in magnitude: the receiver's or runner's current x
		// offset from the ball, or the most extreme x offset in its queued assignments.
		if (receiverOrRunner != null)
		{
			fOffensiveXDelta = receiverOrRunner.GetWorldLocation().x - fieldingManager.Ball.CurrentPosition().x;

			float fxd2 = receiverOrRunner.GetMostExtremeXDeltaFromLocationWithinQueuedAssignments();
			if (Mathf.Abs(fxd2) > Mathf.Abs(fOffensiveXDelta))
            {
                fOffensiveXDelta = fxd2;
            }
		}

		receiverOrRunner = null;

		switch (offensivePlay.offensivePlayType)
		{
			case EOffensivePlayType.Run:
                if (offensivePlay.runType == ERunType.OffLeftTackle)
                {
                    receiverOrRunner = fieldingManager.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.LT);
                }
                else if (offensivePlay.runType == ERunType.OffRightTackle)
                {
                    receiverOrRunner = fieldingManager.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.RT);
                }

                if (receiverOrRunner != null)
                {
                    v3PlayCenter.x = receiverOrRunner.GetWorldLocation().x;                    
                }
					break;

			case EOffensivePlayType.QuickPass:
					if ((offensivePlay.quickPassType == EQuickPassType.Screen) || (fOffensiveXDelta > fPrePlayDeltaXNeededForShiftCamera) || (fOffensiveXDelta < -fPrePlayDeltaXNeededForShiftCamera))
                    {
						bPlay = true;
                    }
					break;

			case EOffensivePlayType.MediumPass:
					if ((offensivePlay.mediumPassType == EMediumPassType.Out) || (fOffensiveXDelta > fPrePlayDeltaXNeededForShiftCamera) || (fOffensiveXDelta < -fPrePlayDeltaXNeededForShiftCamera))
                    {
						bPlay = true;
                    }
					break;

			case EOffensivePlayType.DeepPass:
					if ((offensivePlay.deepPassType == EDeepPassType.Corner) || (fOffensiveXDelta > fPrePlayDeltaXNeededForShiftCamera) || (fOffensiveXDelta < -fPrePlayDeltaXNeededForShiftCamera))
                    {
						bPlay = true;
                    }
					break;
		}

		// Example: QB at x 20, pass target at x 30, spread 14. Because 14 is more than the 10 gap,
		// the target is pushed to 34, and the center becomes 34 × 0.4 + 20 × 0.6 = 25.6.
		if (bPlay)
		{
			float receiverOrRunnerX = offensivePlay.v3PassTarget.x;

			FootballPlayer QB = fieldingManager.GetOffensivePlayerForOnFieldPosition(EOnFieldOffensivePosition.QB);


			float QBX;
			if (QB != null)
            {
                QBX = QB.GetWorldLocation().x;
            }
			else
            {
                // Without a quarterback, the ball's x takes the QB's place in the weighting.
                QBX = fieldingManager.Ball.CurrentPosition().x;
            }

			bool receiverAdjusted = false;
			if (receiverOrRunnerX >= QBX && fOffensiveXDelta > (receiverOrRunnerX - QBX))
			{
				receiverOrRunnerX = QBX + fOffensiveXDelta;
				receiverAdjusted = true;
			}

			if (QBX >= receiverOrRunnerX && receiverAdjusted == false && fOffensiveXDelta < (receiverOrRunnerX - QBX))
			{
				receiverOrRunnerX = QBX + fOffensiveXDelta;
			}
			float passInfluenceFactor = 0.4f;
			float QBInfluenceFactor = 0.6f;

			v3PlayCenter.x = (receiverOrRunnerX * passInfluenceFactor + QBX * QBInfluenceFactor);
		}

		return v3PlayCenter;
	}

	/// <summary>
	/// Chooses the pre-play depth preset from the play type. Dump-off runs use Close, other runs
	/// Medium, and pass plays mostly VeryFar. Slant, in-out and post-corner start at Far and move
	/// to VeryFar when the spread passes fPrePlayDeltaXNeededForMoreDistantView.
	/// </summary>
	private Vector3 GetPrePlayDepthFromPlay(OffensivePlay offensivePlay)
	{
		Vector3 vFinalValue;
		FootballPlayer receiverOrRunner;

		receiverOrRunner = fieldingManager.GetOffensivePlayerForOnFieldPosition(offensivePlay.offensivePositionRunnerOrReceiver);
		float fOffensiveXDelta = 0;
		if (receiverOrRunner != null)
		{
			fOffensiveXDelta = receiverOrRunner.GetWorldLocation().x - fieldingManager.Ball.CurrentPosition().x;

			float fxd2 = receiverOrRunner.GetMostExtremeXDeltaFromLocationWithinQueuedAssignments();
			if (Mathf.Abs(fxd2) > Mathf.Abs(fOffensiveXDelta))
			{
                fOffensiveXDelta = fxd2;
			}
		}
		switch (offensivePlay.offensivePlayType)
		{
			case EOffensivePlayType.Run:
				if (offensivePlay.runType == ERunType.DumpOff)
                {
                    vFinalValue = CameraToFieldOffsetClose;
                }
				else
                {
                    vFinalValue = CameraToFieldOffsetMedium;
                }
				break;

			case EOffensivePlayType.QuickPass:
				{
					if (offensivePlay.quickPassType == EQuickPassType.Slant)
					{
						vFinalValue = CameraToFieldOffsetFar;
						if (fOffensiveXDelta > fPrePlayDeltaXNeededForMoreDistantView || fOffensiveXDelta < -fPrePlayDeltaXNeededForMoreDistantView)
						{
                            vFinalValue = CameraToFieldOffsetVeryFar;
						}
					}
					else
                    {
                        vFinalValue = CameraToFieldOffsetVeryFar;
					}
				}
				break;


			case EOffensivePlayType.MediumPass:
				if (offensivePlay.mediumPassType == EMediumPassType.InOut)
				{
					vFinalValue = CameraToFieldOffsetFar;
					if (fOffensiveXDelta > fPrePlayDeltaXNeededForMoreDistantView || fOffensiveXDelta < -fPrePlayDeltaXNeededForMoreDistantView)
					{
                        vFinalValue = CameraToFieldOffsetVeryFar;
					}
				}
				else
                {
                    vFinalValue = CameraToFieldOffsetVeryFar;
				}
				break;


			case EOffensivePlayType.DeepPass:
				if (offensivePlay.deepPassType == EDeepPassType.PostCorner)
				{
					vFinalValue = CameraToFieldOffsetFar;
					if (fOffensiveXDelta > fPrePlayDeltaXNeededForMoreDistantView || fOffensiveXDelta < -fPrePlayDeltaXNeededForMoreDistantView)
					{
                        vFinalValue = CameraToFieldOffsetVeryFar;
					}
				}
				else
                {
                    vFinalValue = CameraToFieldOffsetVeryFar;
				}
				break;

			default:
				// Any other play type gets a zero offset, which puts the target camera position on
				// the center itself.
				vFinalValue = new Vector3(0, 0, 0);
				break;
		}
		return vFinalValue;
	}


	public void SwitchToFreezeMode()
	{
		SwitchState(State.Freeze);
	}

    public Vector3 GetCurrentCamPosition()
    {
        // Returns the world position, whereas the state code works in localPosition.
        return cachedTransform.position;
    }

    public void Shake(float shakeTime, float shakeFreq, float shakeAmp)
    {
        // Shaking only happens with the TSF16 camera flag on. Parameters are overwritten on the
        // shared instance before each Apply.
        if (!AppManager.Instance.EnableTSF16CAmera)
        {
            return;
        }

        if (cameraShake == null)
        {
            cameraShake = new CameraShake(GetComponent<Camera>());
        }

        cameraShake.ShakeTime = shakeTime;
        cameraShake.ShakeFreq = shakeFreq;
        cameraShake.ShakeAmpl = shakeAmp;
        cameraShake.Apply();
    }

    public void SwitchToPrimaryCamera()
    {
        // Re-enables this camera and deactivates the secondary and every stadium camera; it is
        // also called before camera paths run.
        GetComponent<Camera>().enabled = true;
        if (SecondaryCamera != null)
        {
            SecondaryCamera.gameObject.SetActive(false);
        }
        foreach (Camera stadiumCam in StadiumCameras)
        {
            stadiumCam.gameObject.SetActive(false);
        }
    }

    public void SwitchToSecondaryCamera()
    {
		// Does nothing without a secondary camera, so the main camera stays enabled.
		if (SecondaryCamera != null)
        {
			SecondaryCamera.gameObject.SetActive(true);
			GetComponent<Camera>().enabled = false;
		}
	}

    /// <summary>
    /// Needs the TSF16 flag and a secondary camera. It moves rendering to the secondary camera and
    /// hands the transition to Update for ticking.
    /// </summary>
    public void BeginTransition(CameraView targetView)
    {
        if (!AppManager.Instance.EnableTSF16CAmera)
        {
            return;
        }

        if (SecondaryCamera != null)
        {
            SwitchToSecondaryCamera();

            CameraTransition transition = new CameraTransition(SecondaryCamera.GetComponent<Camera>());
            transition.TargetView = targetView;
            cameraTransition = transition;
            cameraTransition.Apply();
        }
    }

    private IEnumerator SwitchToMainCameraDealyed()
    {
        // Returns to the primary camera three seconds after being started as a coroutine.
        yield return new WaitForSeconds(3f);
        SwitchToPrimaryCamera();
    }

    public void ActivateCameraPath(CameraChangeData data)
    {
        // Picks one of the configured paths at random; the integer Range excludes Length, so any
        // index is valid for a non-empty array.
        int pathIndex = UnityEngine.Random.Range(0, data.CameraPath.Length);
        ActivateCameraPath(data.CameraPath[pathIndex], data.PathOffset, data.LookAtPlayer);
    }

    public void ActivateCameraPath(MultiCameraChangeData data, int currentCamIndex)
    {
        // Uses the caller's index directly and never looks at the player.
        ActivateCameraPath(data.CameraPaths[currentCamIndex], data.PathOffset, false);
    }

    private void ActivateCameraPath(string cameraPathPrefab, Vector3 pathOffset, bool lookAtPlayer)
    {
        // Loads the named path prefab from Resources under Prefabs/CameraPaths. The call is
        // ignored while another path is still playing.
        if (cameraPathPrefab != null && cameraPathPrefab != string.Empty)
        {
            string resourcePath = "Prefabs/CameraPaths/" + cameraPathPrefab;
            UnityEngine.Object loadedObject = Resources.Load(resourcePath);

            if (loadedObject != null && cameraPathBehaviour == null)
            {
                // every camera path is prepared for main camera
                SwitchToPrimaryCamera();

                Transform targetPathPoint = null;
                Vector3 pathPoint = new Vector3(0, 0, 0);
                bool relativeToBlob = false;

                // During pre-play, the path is placed relative to the ball plus pathOffset and
                // blends back to the current camera pose, using 1.25 as the blend argument.
                if (state == State.PrePlay)
                {
                    targetPathPoint = fieldingManager.Ball.transform;
                    pathPoint = targetPathPoint.position + pathOffset;
                    relativeToBlob = true;
                }

                // Looking at the player replaces the target transform only; pathPoint and
                // relativeToBlob keep their pre-play values.
                if (lookAtPlayer && targetPlayer != null)
                {
                    targetPathPoint = targetPlayer.transform;
                }

                CameraPathBehaviour path = new CameraPathBehaviour();
                path.Init(camera, pathPoint, relativeToBlob, targetPathPoint, (GameObject)loadedObject, () =>
                {
                    cameraPathBehaviour = null;
                }
                    );
                // Blend back to prePlayCamera
                if (state == State.PrePlay)
                {
                    path.SetBlendTarget(cachedTransform.position, v3Midfield, cachedTransform.localRotation, camera.fieldOfView, 1.25f);
                }

                cameraPathBehaviour = path;
                cameraPathBehaviour.Apply();
            }
        }
    }

    public bool HasCameraPathBehaviour()
    {
        return cameraPathBehaviour != null;
    }

    public void SetFov(float fov)
    {
		// Sets the field of view directly. SwitchState sets it back to 20 on every state change.
		camera.fieldOfView = fov;
	}
}
