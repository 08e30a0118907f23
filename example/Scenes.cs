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
            Loading loading = new GameObject("Loading").AddComponent<Loading>();
            // The leaders of a stat (three), shown while a game loads once the user has finished a few.
            DialogBestListLoadingInfo leaders = (DialogBestListLoadingInfo)Add(Child(loading.gameObject, "DialogBestListLoadingInfo"), typeof(DialogBestListLoadingInfo));
            leaders.PlayerRoots = new GameObject[3];
            leaders.StatLabels = new UILabel[3];
            leaders.PlayerItems = new PlayerItem[3];
            for (int i = 0; i < 3; i++)
            {
                leaders.PlayerRoots[i] = Child(leaders.gameObject, "Leader" + i);
                leaders.PlayerItems[i] = leaders.PlayerRoots[i].AddComponent<PlayerItem>();
                leaders.StatLabels[i] = Child(leaders.PlayerRoots[i], "Stat").AddComponent<UILabel>();
            }
            leaders.gameObject.SetActive(false);
            loading.DialogBestListLoadingInfo = leaders;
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
    /// A prefab with the components, each one's label, sprite, table, player item and object
    /// fields a child of it.
    /// </summary>
    static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = EngineHost.CreatePrefab(name);
        foreach (Type component in components)
        {
            Add(prefab, component);
        }
        return prefab;
    }

    /// <summary>
    /// Adds the component to the object, each of its label, sprite, table, player item and
    /// object fields a child of the object.
    /// </summary>
    static Component Add(GameObject holder, Type component)
    {
        Component script = holder.AddComponent(component);
        foreach (FieldInfo field in component.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(script, Child(holder, field.Name));
            }
            else if (Array.IndexOf(Widgets, field.FieldType) >= 0)
            {
                field.SetValue(script, Child(holder, field.Name).AddComponent(field.FieldType));
            }
        }
        return script;
    }

    /// <summary>The widget types that Add makes a child for.</summary>
    static readonly Type[] Widgets = { typeof(UILabel), typeof(UISprite), typeof(UIVTable), typeof(PlayerItem) };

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
        DialogPurchaseCurrency currency = iap.purchaseCurrencyDialogPrefab.GetComponent<DialogPurchaseCurrency>();
        // The row templates are prefabs of their own, not part of the dialog.
        currency.CurrencyItemPrefab.transform.parent = null;
        currency.SoftCurrencyItemPrefab.transform.parent = null;
        Add(currency.CurrencyItemPrefab, typeof(BuyHardCurrencyItem));
        Add(currency.SoftCurrencyItemPrefab, typeof(BuySoftCurrencyItem));
        iap.dialogIAPInProgress = Prefab("DialogIAPInProgress", typeof(DialogIAPInProgress));
        iap.notEnoughEnergyBarDialogPrefab = Prefab("DialogBuyEnergyBar", typeof(ControlStateController), typeof(DialogBuyEnergyBar));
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
        // The crowd's big cheer, which the tutorial's last step plays with no check.
        gameplay.AudioCrowdBigCheer = Child(manager, "CrowdBigCheer").AddComponent<AudioSource>();

        GameObject hudObject = new GameObject("HUD");
        Child(hudObject, "UIRoot");
        HUDController hud = hudObject.AddComponent<HUDController>();
        hud.popupsRoot = Child(hudObject, "Popups").transform;
        hud.PassTargetUIRoot = Child(hudObject, "PassTarget");
        hud.onFieldOverlay = Child(hudObject, "OnFieldOverlay");
        hud.onFieldDownText = Child(hud.onFieldOverlay, "Down").AddComponent<UILabel>();
        hud.onFieldTimerText = Child(hud.onFieldOverlay, "Timer").AddComponent<UILabel>();
        // The scoreboard: the score, quarter, clock, down and spot.
        ScoreBoard scoreboard = hud.Scoreboard = Child(hudObject, "Scoreboard").AddComponent<ScoreBoard>();
        scoreboard.VTeamScore = Child(scoreboard.gameObject, "VTeamScore").AddComponent<UILabel>();
        scoreboard.HTeamScore = Child(scoreboard.gameObject, "HTeamScore").AddComponent<UILabel>();
        scoreboard.QtrLabel = Child(scoreboard.gameObject, "QtrLabel").AddComponent<UILabel>();
        scoreboard.ClockLabel = Child(scoreboard.gameObject, "ClockLabel").AddComponent<UILabel>();
        scoreboard.DownLabel = Child(scoreboard.gameObject, "DownLabel").AddComponent<UILabel>();
        scoreboard.BallOnLabel = Child(scoreboard.gameObject, "BallOnLabel").AddComponent<UILabel>();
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
        stats.LeftTable = Child(hud.dialogInGameStats, "LeftTable").AddComponent<UIXTable>();
        stats.RightTable = Child(hud.dialogInGameStats, "RightTable").AddComponent<UIXTable>();
        stats.statsTeamRowHeaderItem.AddComponent<StatsTeamRowHeader>();
        stats.statsTeamRowItem.AddComponent<StatsTeamRowItem>();
        hud.dialogMatchupPrefab = Prefab("DialogMatchUp");
        hud.dialogMatchupPrefab.AddComponent<DialogMatchUp>().OpaqueBG = Child(hud.dialogMatchupPrefab, "OpaqueBG");

        // The user's turn: the markers of the line of scrimmage and the first down, the strategy,
        // fourth down, kickoff and conversion choices, the banners before and after a play (each
        // dismissed by its controller once in), the special teams' results, the short notes
        // (fumble, interception, scramble), the audible and the tired players.
        hud.LineOfScrimmage = Child(hudObject, "LineOfScrimmage").AddComponent<ControlStateController>();
        hud.FirstDownLine = Child(hudObject, "FirstDownLine").AddComponent<ControlStateController>();
        hud.DialogChooseOffensiveStrategyPrefab = Prefab("DialogChooseOffensiveStrategy", typeof(DialogChooseOffensiveStrategy));
        hud.DialogChooseDefensiveStrategyPrefab = Prefab("DialogChooseDefensiveStrategy", typeof(DialogChooseDefensiveStrategy));
        hud.DialogChooseFourthDownPlayPrefab = Prefab("DialogChooseFourthDownPlay", typeof(DialogChooseFourthDownPlay));
        hud.DialogChooseKickoffPrefab = Prefab("DialogChooseKickoff", typeof(DialogChooseKickoff));
        hud.DialogChooseConversionPrefab = Prefab("DialogChooseConversion", typeof(DialogChooseConversion));
        hud.DialogPrePlayTextPrefab = Prefab("DialogPrePlayText", typeof(ControlStateController), typeof(DialogPrePlay));
        hud.DialogPostPlayTextPrefab = Prefab("DialogPostPlayText", typeof(ControlStateController), typeof(DialogPostPlay));
        hud.DialogPostPlayTextTouchdownPrefab = Prefab("DialogPostPlayTextTouchdown", typeof(ControlStateController), typeof(DialogPostPlay));
        hud.DialogPostPlayTextLingerPrefab = Prefab("DialogPostPlayTextLinger", typeof(ControlStateController), typeof(DialogPostPlay));
        hud.DialogPuntResultsPrefab = Prefab("DialogPuntResults", typeof(DialogPuntResults));
        hud.DialogFieldGoalResultsPrefab = Prefab("DialogFieldGoalResults", typeof(DialogFieldGoalResults));
        hud.DialogOnsideKickResultsPrefab = Prefab("DialogOnsideKickResults", typeof(DialogOnsideKickResults));
        hud.smallLogRoot = Child(hudObject, "SmallLog").transform;
        hud.smallLogEntryPrefab = Prefab("SmallLogEntry", typeof(ControlStateController));
        Child(hud.smallLogEntryPrefab, "Text").AddComponent<UILabel>();
        hud.dialogAudiblePrefab = Prefab("DialogChooseAudible", typeof(DialogChooseAudible));
        DialogChooseAudible audible = hud.dialogAudiblePrefab.GetComponent<DialogChooseAudible>();
        audible.scoreboard = Child(hud.dialogAudiblePrefab, "Scoreboard").AddComponent<ScoreBoard>();
        // The third option's label is on its button, which hides near the goal line.
        audible.option3Label.transform.parent = Child(hud.dialogAudiblePrefab, "Option3").transform;
        hud.dialogRosterFatiguePrefab = Prefab("DialogRosterFatigue", typeof(DialogRosterFatigue));
        DialogRosterFatigue fatigue = hud.dialogRosterFatiguePrefab.GetComponent<DialogRosterFatigue>();
        Add(fatigue.rosterFatigueItemPrefab, typeof(RosterFatigueItem));
        Add(fatigue.rechargeFatiguedPlayersItemPrefab, typeof(EnergyBarCountItem));

        // Before the first turn: the tutorial's steps, the prime game's boosts and the handicap
        // offered against a lower division; a live turn that ran out.
        hud.dialogTutorialPrefab = Prefab("DialogTutorial", typeof(DialogTutorial));
        hud.dialogBoostPrimeGamePrefab = Prefab("DialogBoostPrimeGame", typeof(DialogBoostPrimeGame));
        hud.dialogHandicapChoicePrefab = Prefab("DialogHandicapChoice", typeof(DialogHandicapChoice));
        hud.dialogBlitzTurnExpiredPrefab = Prefab("DialogBlitzTurnExpired", typeof(DialogBlitzTimeExpired));

        // The HUD's buttons: the last drive's log (a row a play), the gameplan, the chat and pause.
        hud.dialogLastDrive = Prefab("DialogLastDrive", typeof(DialogLastDrive));
        Child(hud.dialogLastDrive.GetComponent<DialogLastDrive>().PlayRowPrefab, "Text").AddComponent<UILabel>();
        hud.dialogFirstTurnPrefab = Prefab("DialogTeamsComparison", typeof(DialogTeamsComparison));
        hud.dialogChat = Prefab("DialogChat", typeof(DialogChat));
        hud.dialogPause = Prefab("DialogPause", typeof(DialogOk));

        // After the game: the level up's prizes, the rematch (dismissed by its controller) and
        // its result, a lost tournament game's restart and the tournament's next matchup.
        hud.dialogPostLevelUpPrizePrefab = Prefab("DialogPostLevelUpPrize", typeof(DialogPostLevelUpPrize));
        hud.dialogRematchInGamePrefab = Prefab("DialogRematchInGame", typeof(ControlStateController), typeof(DialogRematchInGame));
        hud.dialogRematchConfirmationPrefab = Prefab("DialogRematchConfirmation", typeof(DialogRematchConfirmation));
        hud.dialogTournamentRestartInGamePrefab = Prefab("DialogTournamentRestartInGame", typeof(DialogTournamentRestartInGame));
        hud.DialogPostGameMatchupPrefab = Prefab("DialogPostGameMatchup", typeof(DialogPostGameMatchup));

        NetworkPopups();
        IAPPopups();
    }
}
