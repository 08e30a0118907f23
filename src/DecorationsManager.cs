/*
 * Dresses the stadium scene for one game. Init tints the end zones, walls and goal posts with the
 * home team's uniform colours. Only when QualityManager.UseSidelineElements is set does it spawn
 * cameramen and bench players under anchor objects assigned in the inspector. It then swaps the
 * turf materials and spawns a crowd. The two yard markers are loaded from Resources the first time
 * they are enabled and cached in private fields. Later calls only show, move or hide them, and the
 * marker methods check the same quality flag as Init.
 */
using UnityEngine;

public class DecorationsManager : MonoBehaviour {

	/// <summary>
	/// Every Resources path is built as folder prefix plus asset name, so each asset name must sit
	/// directly inside the named folder.
	/// </summary>
	private const string RESOURCES_TURF_FOLDER = "StadiumTurf/";
	private const string GRASS_TURF_001 = "Grass_Turf_001";
	private const string GRASS_WARM_001 = "Grass_Warm_001";
	private const string GRASS_COLDWEATHER = "Grass_ColdWeather";
	private const string GRASS_FRESH = "Grass_Fresh";
	private const string GRASS_FRESHTINT = "Grass_FreshTint";
	private const string GRASS_REALOUTDOOR = "Grass_RealOutdoor";

	private const string RESOURCES_CROWD_FOLDER = "Crowd/";
	private const string ANIM_CROWD_001 = "AnimCrowd_001";
	private const string STATIC_CROWD_001 = "StaticCrowd_001";

	/// <summary>
	/// The cameraman and sideline player prefabs are loaded from the turf folder, not from a folder
	/// of their own.
	/// </summary>
	private const string CAMERAMAN_LOCATION = "cameramanA";
	private const string SIDELINE_PLAYER_LOCATION = "SidelinePlayer";

	/// <summary>
	/// Every wall is tinted with the home dark colour. That only happens when
	/// rendererEndZoneHomeTeam is assigned.
	/// </summary>
	public MeshRenderer[] walls;
	public MeshRenderer goalPostA;
	public MeshRenderer goalPostB;
	public MeshRenderer rendererEndZoneHomeTeam;
	public MeshRenderer rendererEndZoneVisitingTeam;
	public MeshRenderer rendererEndZoneHomeTeamText;
	public MeshRenderer rendererEndZoneVisitingTeamText;
	/// <summary>
	/// The ten base renderers and the four normal renderers all receive the same normal material.
	/// The four tint renderers receive the tint material. rendererGrassNormalA and
	/// rendererGrassTintA also supply the fallback materials in SetupTurf.
	/// </summary>
	public MeshRenderer rendererGrassBaseNormalA;
	public MeshRenderer rendererGrassBaseNormalB;
	public MeshRenderer rendererGrassBaseNormalC;
	public MeshRenderer rendererGrassBaseNormalD;
	public MeshRenderer rendererGrassBaseNormalE;
	public MeshRenderer rendererGrassBaseNormalF;
	public MeshRenderer rendererGrassBaseNormalG;
	public MeshRenderer rendererGrassBaseNormalH;
	public MeshRenderer rendererGrassBaseNormalI;
	public MeshRenderer rendererGrassBaseNormalJ;
	public MeshRenderer rendererGrassNormalA;
	public MeshRenderer rendererGrassNormalB;
	public MeshRenderer rendererGrassNormalC;
	public MeshRenderer rendererGrassNormalD;
	public MeshRenderer rendererGrassTintA;
	public MeshRenderer rendererGrassTintB;
	public MeshRenderer rendererGrassTintC;
	public MeshRenderer rendererGrassTintD;

	/// <summary>
	/// Each non-null entry in these arrays is an anchor: one cameraman instance is spawned under
	/// it. The array the anchor is in decides the animation and which props are shown.
	/// </summary>
	public GameObject[] CameramanDefault;
	public GameObject[] SittingCameraman;
	public GameObject[] CasualCameraman;
	public GameObject[] CartCapCameraman;
	public GameObject[] CasualCapCameraman;
	public GameObject[] CapCameraman;
	/// <summary>
	/// Each non-null bench anchor gets one sideline player. Home anchors use the attacker outfit
	/// and visiting anchors use the defender outfit.
	/// </summary>
	public GameObject[] HomeTeamBench;
	public GameObject[] VisitingTeamBench;

	#region Sideline Markers

	private const string LINE_MARKER_LOCATION = "marker_m1";
	private const string FIRSTDOWN_MARKER_LOCATION = "markerSteak";
	/// <summary>
	/// These stay null until the matching Enable method first loads and instantiates the prefab.
	/// </summary>
	private GameObject LineMarker;
	private GameObject FirstDownMarker;

    #endregion Sideline Markers

	/// <summary>
	/// End zones are coloured even when sideline elements are off. The crowd comes last, so its
	/// call to Resources.UnloadUnusedAssets runs after every other asset in setup has been loaded.
	/// </summary>
	public void Init( GameData activeGame ) {
		SetupEndZones( activeGame );

		if ( QualityManager.UseSidelineElements ) {
			SetupCameraman( activeGame );
			SetupSidelinePlayers( activeGame );
		}
		SetupTurf( activeGame );
		SetupCrowd();
	}

	private void SetupEndZones( GameData activeGame ) {
		// Only the home team's uniform is read, so both end zones, the walls and the goal posts
		// share the home colours.
		UniformData uniformHome = activeGame.HomeTeam.Uniform;

		// Only the home end zone renderer is null-checked here. When it is set, the visiting end
		// zone renderer and both goal posts must also be assigned.
		if ( rendererEndZoneHomeTeam != null ) {
			string primaryDarkColor = uniformHome.PrimaryDarkColor;
			Color32 colorPrimaryDark = UniformData.StringToColor( primaryDarkColor );
			
			// Renderer.materials hands back per-renderer material instances, so this colour change
			// does not spread to other renderers using the same asset.
			rendererEndZoneHomeTeam.materials[ 0 ].SetColor( "_Color", colorPrimaryDark );
			rendererEndZoneVisitingTeam.materials[ 0 ].SetColor( "_Color", colorPrimaryDark );
			
			// The check covers only element 0. Once it passes, every later entry in walls must
			// also be assigned.
			if ( walls.Length > 0 && walls[ 0 ] != null ) {
				for ( int i = 0, icount = walls.Length; i < icount; i++ ) {
					walls[ i ].materials[ 0 ].SetColor( "_Color", colorPrimaryDark );
				}
			}

			goalPostA.materials[ 0 ].SetColor( "_Color", colorPrimaryDark );
			goalPostB.materials[ 0 ].SetColor( "_Color", colorPrimaryDark );
		}

		string primaryLightColor = null;

		// The colour is converted before the emptiness check. If the string is null or empty, it
		// is replaced with white and converted again.
		primaryLightColor = uniformHome.PrimaryLightColor;
		Color32 colorPrimaryLight = UniformData.StringToColor( primaryLightColor );
		if ( string.IsNullOrEmpty( primaryLightColor ) ) {
			primaryLightColor = "0xffffff";
			colorPrimaryLight = UniformData.StringToColor( primaryLightColor );
		}

		// Each text renderer is checked on its own, so the text can be coloured even when the end
		// zone block above was skipped.
		if ( rendererEndZoneHomeTeamText != null ) {
			rendererEndZoneHomeTeamText.materials[ 0 ].SetColor( "_Color", colorPrimaryLight );
		}

		if ( rendererEndZoneVisitingTeamText != null ) {
			rendererEndZoneVisitingTeamText.materials[ 0 ].SetColor( "_Color", colorPrimaryLight );
		}
	}

	/// <summary>
	/// Yard becomes the local z position under this object. For example, yard 35 places the marker
	/// at local (0, 0, 35). It does nothing when sideline elements are turned off.
	/// </summary>
	public void EnableFirstDownMarker( float yard ) {
		if ( QualityManager.UseSidelineElements ) {
			if ( FirstDownMarker == null ) {
				// The prefab is loaded and instantiated only on the first call. Later calls reuse
				// the cached instance.
				GameObject FirstDownPrefab = Resources.Load( RESOURCES_TURF_FOLDER + FIRSTDOWN_MARKER_LOCATION ) as GameObject;
				FirstDownMarker = Instantiate( FirstDownPrefab ) as GameObject;
			}

			if ( FirstDownMarker != null ) {
				FirstDownMarker.SetActive( true );
				// Parent, scale and rotation are set again on every call, so the marker's local
				// position always uses this object's space.
				FirstDownMarker.transform.parent = transform;
				FirstDownMarker.transform.localScale = Vector3.one;
				FirstDownMarker.transform.localRotation = Quaternion.identity;

				Vector3 pos = Vector3.zero;
				pos.z = yard;
				FirstDownMarker.transform.localPosition = pos;
			}

			// Passing true also finds controllers on inactive children, so every cameraman under
			// the marker restarts its hold-marker animation each time the marker is enabled.
			CameramanController [] controllerList = FirstDownMarker.GetComponentsInChildren< CameramanController >( true );
			for ( int i = 0, icount = controllerList.Length; i < icount; i++ ) {
				if ( controllerList[ i ] != null ) {
					controllerList[ i ].PlayHoldMarker();
				}
			}
		}
	}

	/// <summary>
	/// Only hides the marker and keeps the instance for the next enable. It does nothing if the
	/// marker was never enabled or sideline elements are off.
	/// </summary>
	public void DisableFirstDownMarker() {
		if ( QualityManager.UseSidelineElements ) {
			if ( FirstDownMarker != null ) {
				FirstDownMarker.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Works the same way as EnableFirstDownMarker, with its own prefab and cached field. Here the
	/// controller animation runs inside the null check.
	/// </summary>
	public void EnableLineMarker( float yard ) {
		if ( QualityManager.UseSidelineElements ) {
			if ( LineMarker == null ) {
				GameObject LineMarkerPrefab = Resources.Load( RESOURCES_TURF_FOLDER + LINE_MARKER_LOCATION ) as GameObject;
				LineMarker = Instantiate( LineMarkerPrefab ) as GameObject;
			}

			if ( LineMarker != null ) {
				LineMarker.SetActive( true );
				LineMarker.transform.parent = transform;
				LineMarker.transform.localScale = Vector3.one;
				LineMarker.transform.localRotation = Quaternion.identity;

				Vector3 pos = Vector3.zero;
				pos.z = yard;
				LineMarker.transform.localPosition = pos;

				CameramanController [] controllerList = LineMarker.GetComponentsInChildren< CameramanController >( true );
				for ( int i = 0, icount = controllerList.Length; i < icount; i++ ) {
					if ( controllerList[ i ] != null ) {
						controllerList[ i ].PlayHoldMarker();
					}
				}
			}
		}
	}

	/// <summary>
	/// Only hides the marker. The cached instance is kept so the next EnableLineMarker call can
	/// reuse it.
	/// </summary>
	public void DisableLineMarker() {
		if ( QualityManager.UseSidelineElements ) {
			if ( LineMarker != null ) {
				LineMarker.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Loads the sideline player prefab once and uses it for both benches. Players are positioned
	/// at their anchor with unit scale and no rotation.
	/// </summary>
	private void SetupSidelinePlayers( GameData activeGame ) {
		int i, m;
		m = HomeTeamBench.Length;

		GameObject sidelinePlayerPrefab = Resources.Load( RESOURCES_TURF_FOLDER + SIDELINE_PLAYER_LOCATION ) as GameObject;
		// Sidelines Home Team Bench
		for ( i = 0; i < m; i++ ) {
			if ( HomeTeamBench[ i ] != null ) {
				GameObject viewPlayerObject = Instantiate( sidelinePlayerPrefab ) as GameObject;
				// The component is fetched before the null check, so the prefab must carry a
				// SidelinePlayer component.
				SidelinePlayer currentPlayer = viewPlayerObject.GetComponent< SidelinePlayer >();

				if ( viewPlayerObject != null ) {
					viewPlayerObject.transform.parent = HomeTeamBench[ i ].transform;
					viewPlayerObject.transform.localScale = Vector3.one;
					viewPlayerObject.transform.localPosition = Vector3.zero;
					viewPlayerObject.transform.localRotation = Quaternion.identity;

					// The anchor name must be exactly "PlayerBench" for the player to sit. Any
					// other anchor name gets the idle animation.
					if ( HomeTeamBench[ i ].transform.name == "PlayerBench" ) {
						currentPlayer.PlaySitting();
					} else {
						currentPlayer.PlayIdle();
					}
					// Home bench players take the first attacker body and helmet materials from
					// the app's outfit manager.
					currentPlayer.SetMaterial( AppManager.Instance.OutfitManager.GetFirstAttackerMaterial() );
					currentPlayer.SetHelmetMaterial( AppManager.Instance.OutfitManager.GetFirstAttackerHelmetMaterial() );
				}
			}
		}

		// Sidelines Visiting Team Bench
		m = VisitingTeamBench.Length;
		for ( i = 0; i < m; i++ ) {
			if ( VisitingTeamBench[ i ] != null ) {
				GameObject viewPlayerObject = Instantiate( sidelinePlayerPrefab ) as GameObject;
				SidelinePlayer currentPlayer = viewPlayerObject.GetComponent< SidelinePlayer >();

				if ( viewPlayerObject != null ) {
					viewPlayerObject.transform.parent = VisitingTeamBench[ i ].transform;
					viewPlayerObject.transform.localScale = Vector3.one;
					viewPlayerObject.transform.localPosition = Vector3.zero;
					viewPlayerObject.transform.localRotation = Quaternion.identity;

					if ( VisitingTeamBench[ i ].transform.name == "PlayerBench" ) {
						currentPlayer.PlaySitting();
					} else {
						currentPlayer.PlayIdle();
					}
					// Visiting bench players take the first defender materials, so the two benches
					// look different.
					currentPlayer.SetMaterial( AppManager.Instance.OutfitManager.GetFirstDefenderMaterial() );
					currentPlayer.SetHelmetMaterial( AppManager.Instance.OutfitManager.GetFirstDefenderHelmetMaterial() );
				}
			}
		}

	}

	/// <summary>
	/// Handles six anchor arrays in turn. Every loop places one instance of the same prefab at its
	/// anchor's origin. The loops differ only in the animation they play and which props they
	/// switch on.
	/// </summary>
	private void SetupCameraman( GameData activeGame ) {
		int i, m;
		m = CameramanDefault.Length;

		GameObject cameramanPrefab = Resources.Load( RESOURCES_TURF_FOLDER + CAMERAMAN_LOCATION ) as GameObject;

		// Setup Cameraman Default
		for ( i = 0; i < m; i++ ) {
			if ( CameramanDefault[ i ] != null ) {
				// The direct cast throws if the instantiated object is not a GameObject, whereas
				// the "as" casts elsewhere give null instead.
				GameObject cameramanObject = (GameObject) Instantiate( cameramanPrefab );
				CameramanController controller = cameramanObject.GetComponent< CameramanController >();

				if ( cameramanObject != null ) {
					cameramanObject.transform.parent = CameramanDefault[ i ].transform;
					cameramanObject.transform.localScale = Vector3.one;
					cameramanObject.transform.localPosition = Vector3.zero;
					cameramanObject.transform.localRotation = Quaternion.identity;

					// Default cameramen only change animation and keep whatever props the prefab
					// has on.
					controller.PlaySitting2();
				}
			}
		}

		// Setup Cameraman Sitting
		m = SittingCameraman.Length;
		for ( i = 0; i < m; i++ ) {
			if ( SittingCameraman[ i ] != null ) {
				GameObject cameramanSittingObject = (GameObject) Instantiate( cameramanPrefab );
				CameramanController controller = cameramanSittingObject.GetComponent< CameramanController >();

				if ( cameramanSittingObject != null ) {
					cameramanSittingObject.transform.parent = SittingCameraman[ i ].transform;
					cameramanSittingObject.transform.localScale = Vector3.one;
					cameramanSittingObject.transform.localPosition = Vector3.zero;
					cameramanSittingObject.transform.localRotation = Quaternion.identity;

					// Sitting cameramen use PlaySitting, which is not the PlaySitting2 used by the
					// default group.
					controller.PlaySitting();
				}
			}
		}

		// Setup Cameraman Casual No Cap
		m = CasualCameraman.Length;
		for ( i = 0; i < m; i++ ) {
			if ( CasualCameraman[ i ] != null ) {
				GameObject cameramanObject = (GameObject) Instantiate( cameramanPrefab );
				CameramanController controller = cameramanObject.GetComponent< CameramanController >();

				if ( cameramanObject != null ) {
					cameramanObject.transform.parent = CasualCameraman[ i ].transform;
					cameramanObject.transform.localScale = Vector3.one;
					cameramanObject.transform.localPosition = Vector3.zero;
					cameramanObject.transform.localRotation = Quaternion.identity;

					// Casual cameramen without a cap have the monopod, cap and camera all hidden.
					controller.PlayIdle2();
					controller.EnableMonoPod( false );
					controller.EnableCap( false );
					controller.EnableCamera( false );

				}
			}
		}

		// Setup Cameraman Cart with Cap
		m = CartCapCameraman.Length;
		for ( i = 0; i < m; i++ ) {
			if ( CartCapCameraman[ i ] != null ) {
				GameObject cameramanObject = (GameObject) Instantiate( cameramanPrefab );
				CameramanController controller = cameramanObject.GetComponent< CameramanController >();

				if ( cameramanObject != null ) {
					cameramanObject.transform.parent = CartCapCameraman[ i ].transform;
					cameramanObject.transform.localScale = Vector3.one;
					cameramanObject.transform.localPosition = Vector3.zero;
					cameramanObject.transform.localRotation = Quaternion.identity;

					// Cart cameramen keep only the cap.
					controller.PlayCartStand();
					controller.EnableMonoPod( false );
					controller.EnableCap( true );
					controller.EnableCamera( false );

				}
			}
		}

		// Setup Cameraman Casual with Cap
		m = CasualCapCameraman.Length;
		for ( i = 0; i < m; i++ ) {
			if ( CasualCapCameraman[ i ] != null ) {
				GameObject cameramanObject = (GameObject) Instantiate( cameramanPrefab );
				CameramanController controller = cameramanObject.GetComponent< CameramanController >();

				if ( cameramanObject != null ) {
					cameramanObject.transform.parent = CasualCapCameraman[ i ].transform;
					cameramanObject.transform.localScale = Vector3.one;
					cameramanObject.transform.localPosition = Vector3.zero;
					cameramanObject.transform.localRotation = Quaternion.identity;

					// Casual cameramen with a cap keep only the cap and play the plain idle
					// animation.
					controller.PlayIdle();
					controller.EnableMonoPod( false );
					controller.EnableCap( true );
					controller.EnableCamera( false );

				}
			}
		}

		// Setup Cameraman Cap without MonoPod
		m = CapCameraman.Length;
		for ( i = 0; i < m; i++ ) {
			if ( CapCameraman[ i ] != null ) {
				GameObject cameramanObject = (GameObject) Instantiate( cameramanPrefab );
				CameramanController controller = cameramanObject.GetComponent< CameramanController >();

				if ( cameramanObject != null ) {
					cameramanObject.transform.parent = CapCameraman[ i ].transform;
					cameramanObject.transform.localScale = Vector3.one;
					cameramanObject.transform.localPosition = Vector3.zero;
					cameramanObject.transform.localRotation = Quaternion.identity;

					// This group keeps only the camera, so the check-camera animation is shown
					// with a camera in hand.
					controller.PlayCheckCamera();
					controller.EnableMonoPod( false );
					controller.EnableCap( false );
					controller.EnableCamera( true );
				}
			}
		}

	}

	/// <summary>
	/// Picks the turf from the home team's gameplan. Default, and any value not listed, keeps the
	/// materials already in the scene, read from the A normal and A tint renderers.
	/// </summary>
	private void SetupTurf( GameData activeGame ) {
		Material currentNormalMat;
		Material currentTintMat;

		StadiumTurf stadiumTurfType = activeGame.HomeTeam.Gameplan.StadiumTurf;
		switch (stadiumTurfType) {
			case (StadiumTurf.Default):
				currentNormalMat = rendererGrassNormalA.sharedMaterial;
				currentTintMat = rendererGrassTintA.sharedMaterial;
				break;
			case (StadiumTurf.Turf1):
				currentNormalMat = Resources.Load( RESOURCES_TURF_FOLDER + GRASS_TURF_001 ) as Material;
				// Turf1 to Turf4 use one loaded material for both the normal and the tint
				// renderers. Turf5 alone loads a separate tint asset.
				currentTintMat = currentNormalMat;
				break;
			case (StadiumTurf.Turf2):
				currentNormalMat = Resources.Load( RESOURCES_TURF_FOLDER + GRASS_WARM_001 ) as Material;
				currentTintMat = currentNormalMat;
				break;
			case (StadiumTurf.Turf3):
				currentNormalMat = Resources.Load( RESOURCES_TURF_FOLDER + GRASS_COLDWEATHER ) as Material;
				currentTintMat = currentNormalMat;
				break;
            case (StadiumTurf.Turf4):
                currentNormalMat = Resources.Load( RESOURCES_TURF_FOLDER + GRASS_REALOUTDOOR ) as Material;
                currentTintMat = currentNormalMat;
                break;
			case (StadiumTurf.Turf5):
				currentNormalMat = Resources.Load( RESOURCES_TURF_FOLDER + GRASS_FRESH ) as Material;
				currentTintMat = Resources.Load( RESOURCES_TURF_FOLDER + GRASS_FRESHTINT ) as Material;
				break;
			default:
				currentNormalMat = rendererGrassNormalA.sharedMaterial;
				currentTintMat = rendererGrassTintA.sharedMaterial;
				break;
		}

		// A failed load gives null, either because the asset is missing or because the "as
		// Material" cast fails. The code then falls back to the scene's own material, so the field
		// never ends up blank.
		if ( currentNormalMat == null ) {
			currentNormalMat = rendererGrassNormalA.sharedMaterial;
		}

		if ( currentTintMat == null ) {
			currentTintMat = rendererGrassTintA.sharedMaterial;
		}

		// Assigning sharedMaterial swaps the asset itself rather than an instance. The A renderers
		// are overwritten only after their materials were read above.
		rendererGrassBaseNormalA.sharedMaterial = currentNormalMat;
		rendererGrassBaseNormalB.sharedMaterial = currentNormalMat;
		rendererGrassBaseNormalC.sharedMaterial = currentNormalMat;
		rendererGrassBaseNormalD.sharedMaterial = currentNormalMat;
		rendererGrassBaseNormalE.sharedMaterial = currentNormalMat;
		rendererGrassBaseNormalF.sharedMaterial = currentNormalMat;
		rendererGrassBaseNormalG.sharedMaterial = currentNormalMat;
		rendererGrassBaseNormalH.sharedMaterial = currentNormalMat;
		rendererGrassBaseNormalI.sharedMaterial = currentNormalMat;
		rendererGrassBaseNormalJ.sharedMaterial = currentNormalMat;
		rendererGrassNormalA.sharedMaterial = currentNormalMat;
		rendererGrassNormalB.sharedMaterial = currentNormalMat;
		rendererGrassNormalC.sharedMaterial = currentNormalMat;
		rendererGrassNormalD.sharedMaterial = currentNormalMat;
		rendererGrassTintA.sharedMaterial = currentTintMat;
		rendererGrassTintB.sharedMaterial = currentTintMat;
		rendererGrassTintC.sharedMaterial = currentTintMat;
		rendererGrassTintD.sharedMaterial = currentTintMat;
	}

	/// <summary>
	/// Whether the crowd is animated or static depends on the quality setting. The chosen prefab is
	/// instantiated once, under this object.
	/// </summary>
	private void SetupCrowd() {
		GameObject crowdGameObject;

		if ( QualityManager.UseAnimatedCrowd ) {
			crowdGameObject = Resources.Load( RESOURCES_CROWD_FOLDER + ANIM_CROWD_001 ) as GameObject;
		} else {
			crowdGameObject = Resources.Load( RESOURCES_CROWD_FOLDER + STATIC_CROWD_001 ) as GameObject;
		}

		// If the crowd prefab cannot be loaded, no crowd is spawned and nothing else happens.
		if ( crowdGameObject != null ) {

			GameObject crowdInstance = (GameObject) Instantiate( crowdGameObject );
			crowdInstance.transform.parent = gameObject.transform;
			// Unloading runs only when a crowd was spawned. It frees loaded assets that nothing in
			// the scene refers to any more.
			Resources.UnloadUnusedAssets();
		}
	}

}
