using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part of the scenes the program loads: for each scene name, the root objects of that
/// scene with their real components and the prefabs they instantiate, and the body model the
/// players load. The scenes' menus and widgets are scene data, not part of the project: only
/// what the program's code looks up without a null check is built.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Registers the builders of "Boot", "Loading", "MainMenu" and "Gameplay", and ships the body
    /// model at Players/Player_* for each body type.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("Boot", () =>
        {
            // The crowd lives under the persistent app, which builds it once.
            GameObject app = new GameObject("AppManager");
            app.AddComponent<AppManager>();
            Child(app, "CrowdManager").AddComponent<CrowdManager>();
        });
        EngineHost.RegisterScene("Loading", () =>
        {
            new GameObject("Loading").AddComponent<Loading>();
            NetworkPopups();
        });
        EngineHost.RegisterScene("MainMenu", () =>
        {
            new GameObject("ShellManager").AddComponent<ShellManager>();
            NetworkPopups();
            IAPPopups();
        });
        EngineHost.RegisterScene("Gameplay", Gameplay);

        // A body model: its animator, wrists and uniform mesh.
        GameObject model = EngineHost.CreatePrefab("Player_Model");
        PlayerModelInfo info = model.AddComponent<PlayerModelInfo>();
        info.Animator = model.AddComponent<Animator>();
        info.LeftWrist = Child(model, "LeftWrist").transform;
        info.RightWrist = Child(model, "RightWrist").transform;
        info.MeshesForUniform = new[] { Child(model, "Body").AddComponent<SkinnedMeshRenderer>() };
        foreach (EBodyType body in Enum.GetValues(typeof(EBodyType)))
        {
            EngineHost.RegisterResource("Players/Player_" + body, model);
        }
        // The camera path that GameEvents.xml flies over the pre-game matchup.
        EngineHost.RegisterResource("Prefabs/CameraPaths/PreGameFlyover", CameraPath());
    }

    /// <summary>A camera path prefab: from (0,0,0) to (10,0,0), bulging up through control points at height 10.</summary>
    static GameObject CameraPath()
    {
        GameObject prefab = EngineHost.CreatePrefab("Path");
        HdCameraPath cameraPath = prefab.AddComponent<HdCameraPath>();
        cameraPath.Time = 1f;
        cameraPath.StartFoV = 40f;
        cameraPath.EndFoV = 60f;
        Transform path = Child(prefab.transform, "Points", Vector3.zero);
        foreach (Vector3 at in new[] { Vector3.zero, new Vector3(10, 0, 0) })
        {
            Transform point = Child(path, "Point", at);
            point.gameObject.AddComponent<HdPathPoint>();
            Child(point, "Prev", at + new Vector3(0, 10, 0)).gameObject.AddComponent<HdControlPoint>();
            Child(point, "Next", at + new Vector3(0, 10, 0)).gameObject.AddComponent<HdControlPoint>();
        }
        cameraPath.SetPath(path.gameObject.AddComponent<HdPath>());
        cameraPath.SetLookAt(Child(prefab.transform, "LookAt", new Vector3(5, -20, 0)));
        return prefab;
    }

    static Transform Child(Transform parent, string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go.transform;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// A prefab with the components, each one's label, sprite and object fields a child of it.
    /// </summary>
    static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = EngineHost.CreatePrefab(name);
        foreach (Type component in components)
        {
            Component script = prefab.AddComponent(component);
            foreach (FieldInfo field in component.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(script, Child(prefab, field.Name));
                }
                else if (field.FieldType == typeof(UILabel) || field.FieldType == typeof(UISprite))
                {
                    field.SetValue(script, Child(prefab, field.Name).AddComponent(field.FieldType));
                }
            }
        }
        return prefab;
    }

    /// <summary>
    /// The network popups manager of a scene, with the progress, retry and restart dialogs it shows.
    /// </summary>
    static void NetworkPopups()
    {
        NetworkPopupsManager network = new GameObject("NetworkPopupsManager").AddComponent<NetworkPopupsManager>();
        network.dialogNetworkProgress = Prefab("DialogNetworkProgress", typeof(UIDialog));
        network.dialogNetworkRetry = Prefab("DialogNetworkRetry", typeof(DialogOk));
        network.dialogNetworkRestart = Prefab("DialogNetworkRestart", typeof(DialogOk));
    }

    /// <summary>
    /// The store popups manager of a scene, with the currency, energy bar, purchase progress,
    /// notification, free stuff and rewards dialogs it shows.
    /// </summary>
    static void IAPPopups()
    {
        IAPPopupsManager iap = new GameObject("IAPPopupsManager").AddComponent<IAPPopupsManager>();
        iap.notEnoughCurrencyDialogPrefab = Prefab("DialogNotEnoughCurrency", typeof(DialogNotEnoughCurrency));
        iap.purchaseCurrencyDialogPrefab = Prefab("DialogPurchaseCurrency", typeof(DialogPurchaseCurrency));
        iap.dialogIAPInProgress = Prefab("DialogIAPInProgress", typeof(DialogIAPInProgress));
        iap.notEnoughEnergyBarDialogPrefab = Prefab("DialogBuyEnergyBar", typeof(DialogBuyEnergyBar));
        iap.notEnoughAudibleDialogPrefab = iap.notEnoughEnergyBarDialogPrefab;
        iap.dialogIAPNotification = Prefab("DialogIAPNotification", typeof(DialogOk));
        iap.dialogGetFreeStuffPrefab = Prefab("DialogGetFreeStuff", typeof(UIDialog));
        iap.dialogRewardsGeneric = Prefab("DialogRewardGeneric", typeof(DialogRewardGeneric));
    }

    /// <summary>
    /// A player, with the points his name and stamina are shown at.
    /// </summary>
    static GameObject PlayerPrefab(string name)
    {
        GameObject prefab = Prefab(name);
        FootballPlayer player = prefab.AddComponent<FootballPlayer>();
        player.NameAttachmentPoint = Child(prefab, "Name").transform;
        player.StaminaAttachmentPoint = Child(prefab, "Stamina").transform;
        return prefab;
    }

    /// <summary>
    /// What loading "Gameplay" builds: the outfit manager, which dresses a player for each roster
    /// slot of both sides; the game loop with the fielding manager, the ball, the
    /// camera, the stadium decorations and the crowd; the HUD with the dialogs the game loop
    /// shows up to the end of the game and after it; and the popup managers.
    /// </summary>
    static void Gameplay()
    {
        GameObject outfit = new GameObject("OutfitManager");
        outfit.SetActive(false);
        PlayerOutfitManager outfits = outfit.AddComponent<PlayerOutfitManager>();
        outfits.AttackingPlayerMaterial = new Material();
        outfits.DefendingPlayerMaterial = new Material();
        outfits.AttackingHelmetMaterial = new Material();
        outfits.DefendingHelmetMaterial = new Material();
        outfits.HelmetPrefab = Prefab("Helmet");
        Child(outfits.HelmetPrefab, "Shell").AddComponent<MeshRenderer>();
        outfits.AttackingPlayerPrefab = PlayerPrefab("AttackingPlayer");
        outfits.DefendingPlayerPrefab = PlayerPrefab("DefendingPlayer");
        outfit.SetActive(true);

        GameObject manager = new GameObject("GameplayManager");
        GameplayManager gameplay = manager.AddComponent<GameplayManager>();
        gameplay.fieldingManager = manager.AddComponent<FieldingManager>();
        GameObject ball = Child(manager, "Ball");
        ball.AddComponent<Rigidbody>();
        gameplay.fieldingManager.Ball = ball.AddComponent<Ball>();
        GameObject camera = Child(manager, "Camera");
        camera.AddComponent<Camera>();
        gameplay.cameraManager = camera.AddComponent<CameraManager>();
        gameplay.cameraManager.StadiumCameras = new Camera[0];
        DecorationsManager decorations = Child(manager, "Stadium").AddComponent<DecorationsManager>();
        foreach (FieldInfo field in typeof(DecorationsManager).GetFields())
        {
            if (field.FieldType == typeof(MeshRenderer))
            {
                MeshRenderer renderer = Child(decorations.gameObject, field.Name).AddComponent<MeshRenderer>();
                renderer.sharedMaterial = new Material();
                field.SetValue(decorations, renderer);
            }
        }
        decorations.walls = new[] { decorations.goalPostA, decorations.goalPostB };
        decorations.CameramanDefault = decorations.SittingCameraman = decorations.CasualCameraman = new GameObject[0];
        decorations.CartCapCameraman = decorations.CasualCapCameraman = decorations.CapCameraman = new GameObject[0];
        decorations.HomeTeamBench = decorations.VisitingTeamBench = new GameObject[0];
        gameplay.decorationManager = decorations;
        gameplay.crowdAI = Child(manager, "Crowd").AddComponent<CrowdAI>();
        gameplay.AudioBackgroundCrowd = manager.AddComponent<AudioSource>();

        GameObject hudObject = new GameObject("HUD");
        Child(hudObject, "UIRoot");
        HUDController hud = hudObject.AddComponent<HUDController>();
        hud.popupsRoot = Child(hudObject, "Popups").transform;
        hud.PassTargetUIRoot = Child(hudObject, "PassTarget");
        hud.onFieldOverlay = Child(hudObject, "OnFieldOverlay");
        hud.onFieldDownText = Child(hud.onFieldOverlay, "Down").AddComponent<UILabel>();
        hud.onFieldTimerText = Child(hud.onFieldOverlay, "Timer").AddComponent<UILabel>();
        hud.PlayerNameIndicatorPrefab = Prefab("PlayerName", typeof(PlayerNameIndicator));
        hud.PlayerStaminaIndicatorPrefab = Prefab("PlayerStamina", typeof(PlayerStaminaIndicator));
        hud.PlayerHighlightPrefab = Prefab("PlayerHighlight");
        PlayerHighlight highlight = hud.PlayerHighlightPrefab.AddComponent<PlayerHighlight>();
        highlight.myHighlight = Child(hud.PlayerHighlightPrefab, "Mine");
        highlight.opponentHighlight = Child(hud.PlayerHighlightPrefab, "Theirs");
        hud.dialogAutplayingPrefab = Prefab("DialogAutoplay", typeof(DialogAutoplay));
        hud.DialogStartOfTurnPrefab = Prefab("DialogStartOfTurn", typeof(DialogStartOfTurn));
        hud.DialogEndOfTurnPrefab = Prefab("DialogEndOfTurn", typeof(DialogEndOfTurn));
        hud.dialogEndOfGamePrefab = Prefab("DialogEndOfGame", typeof(DialogEndOfGame));
        hud.dialogPostGamePrizePrefab = Prefab("DialogPostGamePrize", typeof(DialogPostGamePrize));
        hud.dialogRateGamePrefab = Prefab("DialogRateGame", typeof(DialogRateGame));
        // The rating prompt looks for its text under its first child.
        Child(hud.dialogRateGamePrefab, "Panel");
        hud.DialogKickoffResultsPrefab = Prefab("DialogKickoffResults", typeof(DialogKickoffResults));
        hud.DialogOpponentTurnLiveGamePrefab = Prefab("DialogOpponentTurnLiveGame", typeof(DialogOpponentTurnLiveGame));
        hud.dialogBlitzMatchupPrefab = Prefab("DialogBlitzMatchup", typeof(DialogBlitzMatchup));
        hud.dialogResignationConfirmationPrefab = Prefab("DialogResignation", typeof(DialogResignationConfirmation));
        hud.dialogInGameStats = Prefab("DialogInGameStats", typeof(DialogInGameStats));
        DialogInGameStats stats = hud.dialogInGameStats.GetComponent<DialogInGameStats>();
        stats.table = Child(hud.dialogInGameStats, "Table").AddComponent<UIVTable>();
        stats.LeftTable = Child(hud.dialogInGameStats, "LeftTable").AddComponent<UIXTable>();
        stats.RightTable = Child(hud.dialogInGameStats, "RightTable").AddComponent<UIXTable>();
        stats.statsTeamRowHeaderItem.AddComponent<StatsTeamRowHeader>();
        stats.statsTeamRowItem.AddComponent<StatsTeamRowItem>();
        hud.dialogMatchupPrefab = Prefab("DialogMatchUp");
        hud.dialogMatchupPrefab.AddComponent<DialogMatchUp>().OpaqueBG = Child(hud.dialogMatchupPrefab, "OpaqueBG");

        NetworkPopups();
        IAPPopups();
    }
}
