using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameServer;
using Zenmetor.Localization;

/// <summary>
/// Root of the "MainMenu" scene. It sets up the menus (ShellMenu) once, shows one of them at a
/// time with its section name and header tab, opens the shell's dialogs from their prefabs under
/// the popup root, guards against double clicks, and starts games and purchases for the menus.
/// Instance is set while the scene lives; Loading waits until it is set and IsLoading() is false.
/// </summary>
public class ShellManager : MonoBehaviour
{
    /// <summary>
    /// The shell of the scene now loaded, null while none is.
    /// </summary>
    public static ShellManager Instance { get; private set; }

    /// <summary>
    /// How many times the shell has started since the program did; the games list rotates its
    /// offers by it.
    /// </summary>
    public static int numberOfLaunches = 0;

    #region Inspector Fields
    public ShellMenu commonHeader;
    public ShellMenu commonFooter;

    public ShellMenu mainMenu;
    public ShellMenu teamMenu;
    public ShellMenu teamStatusMenu;
    public ShellMenu competePrimeMenu;
    public ShellMenu competeLeaguesMenu;
    public ShellMenu competeTournamentsMenu;
    public ShellMenu competeBlitzMenu;
    public ShellMenu leadersScreen;
    public ShellMenu storeMenu;
    public ShellMenu freeAgentsMenu;
    public ShellMenu statsGamesMenu;
    public ShellMenu statsTeamMenu;
    public ShellMenu statsBattersMenu;
    public ShellMenu statsPitchersMenu;
    public ShellMenu statsAchievementsMenu;
    public ShellMenu settingsMenu;
    public ShellMenu investmentsMenu;
    public ShellMenu setsMenu;
    public ShellMenu searchMenu;
    public ShellMenu wishlistMenu;
    public ShellMenu debugMenu;

    public ShellHeader statsHeader;
    public ShellHeader competeHeader;
    public ShellHeader setsHeader;

    /// <summary>
    /// Parent of every dialog the shell opens.
    /// </summary>
    public Transform popupsRoot;

    /// <summary>
    /// Covers the menus while the scene sets up; the first menu shown turns it off.
    /// </summary>
    public GameObject loadingMask;

    public GameObject helpItemPrefab;
    public GameObject fanRewardsItemPrefab;
    public GameObject miniFanRewardsItemPrefab;

    public GameObject dialogStartNewGamePrefab;
    public GameObject dialogChallengeUserPrefab;
    public GameObject dialogFacebookFriendSelectPrefab;
    public GameObject dialogChangeNicknamePrefab;
    public GameObject dialogChangePasswordPrefab;
    public GameObject dialogEmailLoginPrefab;
    public GameObject dialogEmailRegistrationPrefab;
    public GameObject dialogForgotEmailPasswordPrefab;
    public GameObject dialogErrorMessagePrefab;
    public GameObject dialogNotificationPrefab;
    public GameObject dialogRewardsPrefab;
    public GameObject dialogMultiDraftAcquiredPrefab;
    public GameObject dialogMultiDraftSummaryPrefab;
    public GameObject dialogDivisionBumpRewardsSummaryPrefab;
    public GameObject dialogDraftPickPrefab;
    public GameObject dialogPlayerInfoPrefab;
    public GameObject dialogProgressionInfoPrefab;
    public GameObject dialogSinglePlayerTournamentInfoPrefab;
    public GameObject dialogBlitzInfoPrefab;
    public GameObject dialogPrimeProgressPrefab;
    public GameObject dialogPriorStandingsPrefab;
    public GameObject dialogLeagueChatPrefab;
    public GameObject dialogPrimeEventIntroPrefab;
    public GameObject dialogLeagueInfoPrefab;
    public GameObject dialogDivisionBumpPrefab;
    public GameObject dialogLoginStreakPrefab;
    public GameObject dialogLoginStreakEndedPrefab;
    public GameObject dialogTieredSpenderInfoPrefab;
    public GameObject dialogTieredSpenderIntroductionPrefab;
    public GameObject dialogUpgradePurchasedPrefab;
    public GameObject dialogConsumablePurchasedPrefab;
    public GameObject dialogScrollableTextPrefab;
    public GameObject dialogSetsInfoPrefab;
    public GameObject dialogAboutPrefab;
    public GameObject dialogNewsPrefab;
    public GameObject dialogUniformPurchasedPrefab;

    /// <summary>
    /// Seconds after an accepted click during which ProposeClick refuses clicks of no higher
    /// priority.
    /// </summary>
    public float MinimumClickDelay = 1.0f;
    #endregion

    /// <summary>
    /// The help markers now on screen; each one adds and removes itself.
    /// </summary>
    public List<HelpItemVisibilityManager> helpItemVisibilityList = new List<HelpItemVisibilityManager>();

    /// <summary>
    /// The team menu last set up.
    /// </summary>
    public TeamMenuType currentTeamMenu;

    /// <summary>
    /// The section of the menu shown ("Games", "Team", "Compete", "Store", "Stats", ...), null
    /// until the first one is.
    /// </summary>
    public string SectionName { get; private set; }

    /// <summary>
    /// True once a section's menu is on screen, false while the shell sets up.
    /// </summary>
    public bool SecondaryMenuOn { get; private set; }

    private bool _isLoading = true;
    private ShellMenu _activeMenu;
    private ShellHeader _activeHeader;
    private float _lastClickTime = -1f;
    private int _lastClickPriority;
    private GameLoaderUtility _gameLoader;

    #region Lifecycle
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        numberOfLaunches++;
        IAPManager.PurchaseCallback = OnIAPPurchase;
        _gameLoader = GetComponent<GameLoaderUtility>();
        if (_gameLoader == null)
        {
            _gameLoader = gameObject.AddComponent<GameLoaderUtility>();
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Sets up the header, footer and every menu once, hides the menus, shows the games list,
    /// and lets a frame pass so the menus have started before the shell reports it is loaded.
    /// </summary>
    IEnumerator Start()
    {
        if (popupsRoot != null)
        {
            BackKeyManager.Instance.SetUIReferenceCamera(popupsRoot.gameObject);
        }
        List<ShellMenu> menus = AllMenus();
        foreach (ShellMenu menu in menus)
        {
            menu.parent = this;
            menu.Init();
        }
        foreach (ShellHeader header in new ShellHeader[] { statsHeader, competeHeader, setsHeader })
        {
            if (header != null)
            {
                header.parent = this;
                header.Init();
            }
        }
        foreach (ShellMenu menu in menus)
        {
            menu.gameObject.SetActive(false);
        }
        foreach (ShellMenu bar in new ShellMenu[] { commonHeader, commonFooter })
        {
            if (bar != null)
            {
                bar.parent = this;
                bar.Init();
                bar.OnEnter();
            }
        }
        GamePressed(false);
        EnterCurrentPrimeEvent();
        ShowDivisionBumpIfPromoted();
        CountLoginStreak();
        ShowTieredSpenderIntroductionIfDue();
        yield return null;
        _isLoading = false;
    }

    public bool IsLoading()
    {
        return _isLoading;
    }

    public void TurnOffMask()
    {
        ScreenUtil.SafeSetActive(loadingMask, false);
    }

    /// <summary>
    /// The content menus, each once, in the order of the fields.
    /// </summary>
    private List<ShellMenu> AllMenus()
    {
        List<ShellMenu> menus = new List<ShellMenu>();
        foreach (ShellMenu menu in new ShellMenu[] { mainMenu, teamMenu, teamStatusMenu, competePrimeMenu, competeLeaguesMenu, competeTournamentsMenu,
            competeBlitzMenu, leadersScreen, storeMenu, freeAgentsMenu, statsGamesMenu, statsTeamMenu, statsBattersMenu, statsPitchersMenu,
            statsAchievementsMenu, settingsMenu, investmentsMenu, setsMenu, searchMenu, wishlistMenu, debugMenu })
        {
            if (menu != null && !menus.Contains(menu))
            {
                menus.Add(menu);
            }
        }
        return menus;
    }
    #endregion

    #region Clicks and help
    /// <summary>
    /// Accepts a click unless it comes within MinimumClickDelay (real time) of the last accepted
    /// one and has no higher priority than it. Only accepted clicks restart the delay.
    /// </summary>
    public bool ProposeClick(Collider collider, int priority)
    {
        float now = Time.realtimeSinceStartup;
        if (_lastClickTime < 0f || now >= _lastClickTime + MinimumClickDelay || priority > _lastClickPriority)
        {
            _lastClickTime = now;
            _lastClickPriority = priority;
            return true;
        }
        Debug.Log("This click was too fast, skipping...");
        return false;
    }

    public bool ProposeClick(Collider collider)
    {
        return ProposeClick(collider, (int)EClickPriority.Low);
    }

    public bool ProposeClick(Collider collider, EClickPriority priority)
    {
        return ProposeClick(collider, (int)priority);
    }

    public bool ProposeClick(Collider collider, ShellClickResponder.ClickType clickType)
    {
        return ProposeClick(collider, (int)EClickPriority.High);
    }

    /// <summary>
    /// A help marker under location, hidden until its owner shows it; null without a location or
    /// a marker prefab.
    /// </summary>
    public GameObject SetupHelpItem(Transform location)
    {
        if (location == null || helpItemPrefab == null)
        {
            return null;
        }
        GameObject helpItem = (GameObject)Instantiate(helpItemPrefab);
        helpItem.transform.parent = location;
        helpItem.transform.localPosition = Vector3.zero;
        helpItem.transform.localRotation = Quaternion.identity;
        helpItem.transform.localScale = Vector3.one;
        helpItem.SetActive(false);
        return helpItem;
    }
    #endregion

    #region Navigation
    /// <summary>
    /// Shows menu as the section sectionName: its header (null for none) comes in with tab
    /// tabIndex shown, the header before it goes out, the menu before it is exited and hidden,
    /// then menu is shown and entered. The menu already shown is only refreshed.
    /// </summary>
    private void ShowMenu(ShellMenu menu, string sectionName, ShellHeader header, int tabIndex)
    {
        if (menu == null)
        {
            return;
        }
        SectionName = sectionName;
        SecondaryMenuOn = true;
        menu.headerIndex = tabIndex;

        if (_activeHeader != header)
        {
            if (_activeHeader != null)
            {
                _activeHeader.OnExit();
                if (_activeHeader.Controller != null)
                {
                    _activeHeader.Controller.Dismiss();
                }
            }
            if (header != null)
            {
                header.OnEnter();
                if (header.Controller != null)
                {
                    header.Controller.BringIn();
                }
            }
            _activeHeader = header;
        }
        if (header != null)
        {
            header.SetActiveTabIndex(tabIndex);
        }

        if (_activeMenu == menu)
        {
            menu.Refresh();
            return;
        }
        if (_activeMenu != null)
        {
            _activeMenu.OnExit();
            _activeMenu.gameObject.SetActive(false);
        }
        _activeMenu = menu;
        menu.gameObject.SetActive(true);
        menu.OnEnter();
    }

    /// <summary>
    /// The games list. While it is already shown it is refreshed only when bRefreshIfActive.
    /// </summary>
    public void GamePressed(bool bRefreshIfActive)
    {
        if (_activeMenu == mainMenu && mainMenu != null && !bRefreshIfActive)
        {
            return;
        }
        ShowMenu(mainMenu, "Games", null, 0);
    }

    public void TeamPressed()
    {
        ShowMenu(teamMenu, "Team", null, 0);
    }

    /// <summary>
    /// The team's uniforms, to pick the one worn.
    /// </summary>
    public void TeamStatusPressed()
    {
        ShowMenu(teamStatusMenu, "Team", null, 0);
    }

    public void CompetePressed()
    {
        CompetePrimePressed();
    }

    /// <summary>
    /// The seasons button of the footer leads to the compete section.
    /// </summary>
    public void SeasonsPressed()
    {
        CompetePressed();
    }

    public void CompetePrimePressed()
    {
        ShowMenu(competePrimeMenu, "Compete", competeHeader, 0);
    }

    public void CompeteLeaguesPressed()
    {
        ShowMenu(competeLeaguesMenu, "Compete", competeHeader, 1);
    }

    public void CompeteTournamentsPressed()
    {
        ShowMenu(competeTournamentsMenu, "Compete", competeHeader, 2);
    }

    public void CompeteBlitzPressed()
    {
        ShowMenu(competeBlitzMenu, "Compete", competeHeader, 3);
    }

    /// <summary>
    /// The leaders screen opens on its weekly board at tab 4.
    /// </summary>
    public void CompeteWeeklyPressed()
    {
        ShowLeaders(4);
    }

    /// <summary>
    /// The leaders screen opens on its all-time board at tab 5.
    /// </summary>
    public void CompeteAllTimePressed()
    {
        ShowLeaders(5);
    }

    /// <summary>
    /// The leaders screen picks its board from its header index as it is entered, so a change of
    /// board re-enters it.
    /// </summary>
    private void ShowLeaders(int tabIndex)
    {
        if (_activeMenu == leadersScreen && leadersScreen != null && leadersScreen.headerIndex != tabIndex)
        {
            leadersScreen.headerIndex = tabIndex;
            if (competeHeader != null)
            {
                competeHeader.SetActiveTabIndex(tabIndex);
            }
            leadersScreen.OnEnter();
            return;
        }
        ShowMenu(leadersScreen, "Compete", competeHeader, tabIndex);
    }

    public void StorePressed()
    {
        ShowMenu(storeMenu, "Store", null, 0);
    }

    public void ConsumablesPressed()
    {
        ShowMenu(storeMenu, "Store", null, 0);
    }

    /// <summary>
    /// The uniforms for sale (the uniforms menu as the store shows it), at tab tabIndex.
    /// </summary>
    public void StoreUniformsPressed(int tabIndex)
    {
        ShowMenu(teamStatusMenu, "Store", null, tabIndex);
    }

    /// <summary>
    /// The players for sale, where franchise players are bought.
    /// </summary>
    public void FranchisePressed()
    {
        ShowMenu(freeAgentsMenu, "Store", null, 0);
    }

    public void StatsPressed()
    {
        StatsGamesPressed();
    }

    public void StatsGamesPressed()
    {
        ShowMenu(statsGamesMenu, "Stats", statsHeader, 0);
    }

    public void StatsTeamPressed()
    {
        ShowMenu(statsTeamMenu, "Stats", statsHeader, 1);
    }

    /// <summary>
    /// The offense players' stats at sub-category subheader (0 passing to 4 scoring).
    /// </summary>
    public void StatsBattersPressed(int subheader)
    {
        StatsBattersMenu.currentSubheader = subheader;
        ShowMenu(statsBattersMenu, "Stats", statsHeader, 2);
    }

    /// <summary>
    /// The defense and special teams players' stats at sub-category subheader.
    /// </summary>
    public void StatsPitchersPressed(int subheader)
    {
        StatsPitchersMenu.currentSubheader = subheader;
        ShowMenu(statsPitchersMenu, "Stats", statsHeader, 3);
    }

    public void StatsAchievementsPressed()
    {
        ShowMenu(statsAchievementsMenu, "Stats", statsHeader, 4);
    }

    public bool IsActiveMenuAchievementsMenu()
    {
        return _activeMenu != null && _activeMenu == statsAchievementsMenu;
    }

    public void SettingsPressed()
    {
        ShowMenu(settingsMenu, "Settings", null, 0);
    }

    public void DebugPressed()
    {
        ShowMenu(debugMenu, "Debug", null, 0);
    }

    /// <summary>
    /// The investments menu handles its own header; it opens on the stadium tab.
    /// </summary>
    public void InvestmentsPressed()
    {
        ShowMenu(investmentsMenu, "Investments", null, 0);
    }

    public void StadiumInvestmentPressed()
    {
        ShowMenu(investmentsMenu, "Investments", null, 0);
    }

    public void EndorsementInvestmentPressed()
    {
        ShowMenu(investmentsMenu, "Investments", null, 1);
    }

    /// <summary>
    /// The trades of the sets section, as SetsPressed.
    /// </summary>
    public void TradePressed()
    {
        SetsPressed();
    }

    public void SetsPressed()
    {
        ShowMenu(setsMenu, "Sets", setsHeader, 0);
    }

    public void SearchPressed()
    {
        ShowMenu(searchMenu, "Sets", setsHeader, 1);
    }

    public void WishlistPressed()
    {
        ShowMenu(wishlistMenu, "Sets", setsHeader, 2);
    }

    public void NewsPressed()
    {
        NewsDialog dialog = CreateDialog<NewsDialog>(dialogNewsPrefab);
        if (dialog != null)
        {
            dialog.Init();
            dialog.Show();
        }
    }

    public void AboutPressed()
    {
        ShowFixedDialog(dialogAboutPrefab);
    }
    #endregion

    #region Refresh
    public void RefreshMainMenu()
    {
        RefreshMenu(mainMenu);
    }

    /// <summary>
    /// Both the games list and the tournaments menu show the tournament joined.
    /// </summary>
    public void RefreshMainMenuAfterUserJoinsTournament()
    {
        RefreshMenu(mainMenu);
        RefreshMenu(competeTournamentsMenu);
    }

    public void RefreshCompeteTournamentsMenu()
    {
        RefreshMenu(competeTournamentsMenu);
    }

    public void RefreshStatsAchievementsMenu()
    {
        RefreshMenu(statsAchievementsMenu);
    }

    /// <summary>
    /// A reward can change the roster, picks, consumables and currencies: the games list and the
    /// menu shown are redrawn.
    /// </summary>
    public void RefreshMenusAfterRewardAwarded()
    {
        RefreshMainAndActiveMenus();
    }

    public void RefreshMenusAfterUpgradePurchased()
    {
        RefreshMainAndActiveMenus();
    }

    public void UpdateMenusAfterPlayerBought()
    {
        RefreshMainAndActiveMenus();
    }

    public void UpdateMenusAfterConsumableBought()
    {
        RefreshMainAndActiveMenus();
    }

    private void RefreshMainAndActiveMenus()
    {
        RefreshMenu(mainMenu);
        if (_activeMenu != mainMenu)
        {
            RefreshMenu(_activeMenu);
        }
    }

    private void RefreshMenu(ShellMenu menu)
    {
        if (menu != null)
        {
            menu.Refresh();
        }
    }
    #endregion

    #region Dialogs
    /// <summary>
    /// A copy of prefab placed at the popup root (else under the shell) with no offset, rotation
    /// or scale of its own, and its T; null without a prefab.
    /// </summary>
    private T CreateDialog<T>(GameObject prefab) where T : Component
    {
        if (prefab == null)
        {
            Debug.LogError("ShellManager: no dialog prefab for " + typeof(T).Name);
            return null;
        }
        GameObject go = (GameObject)Instantiate(prefab);
        go.transform.parent = popupsRoot != null ? popupsRoot : transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go.GetComponent<T>();
    }

    /// <summary>
    /// A dialog whose content is all in its prefab.
    /// </summary>
    private void ShowFixedDialog(GameObject prefab)
    {
        UIDialog dialog = CreateDialog<UIDialog>(prefab);
        if (dialog != null)
        {
            dialog.Show();
        }
    }

    private void ShowOkDialog(GameObject prefab, string text, Action onClose)
    {
        DialogOk dialog = CreateDialog<DialogOk>(prefab);
        if (dialog != null)
        {
            dialog.SetText(text);
            if (onClose != null)
            {
                dialog.OnClose += onClose;
            }
            dialog.Show();
        }
    }

    private void ShowRewardsDialog(RewardData[] rewards, Action<bool> okAction, string title, string description)
    {
        DialogRewardGeneric dialog = CreateDialog<DialogRewardGeneric>(dialogRewardsPrefab);
        if (dialog != null)
        {
            dialog.Set(rewards, okAction, title, description);
            dialog.Show();
        }
    }

    public void ShowStartNewGameDialog()
    {
        DialogStartNewGame dialog = CreateDialog<DialogStartNewGame>(dialogStartNewGamePrefab);
        if (dialog != null)
        {
            dialog.Setup();
            dialog.Show();
        }
    }

    public void ShowChallengeUserDialog(DialogChallengeUser.ChallengeType challengeType)
    {
        DialogChallengeUser dialog = CreateDialog<DialogChallengeUser>(dialogChallengeUserPrefab);
        if (dialog != null)
        {
            dialog.Set(challengeType);
            dialog.Show();
        }
    }

    /// <summary>
    /// The user's Facebook friends who have the game, to pick one to play with.
    /// </summary>
    public void ShowFacebookFriendSelectDialog(IList<FacebookFriendData> friends)
    {
        FacebookFriendSelect dialog = CreateDialog<FacebookFriendSelect>(dialogFacebookFriendSelectPrefab);
        if (dialog != null)
        {
            dialog.Set(friends);
            dialog.Show();
        }
    }

    public void ShowChangeNicknameDialog(bool bFromTutorial)
    {
        DialogChangeNickname dialog = CreateDialog<DialogChangeNickname>(dialogChangeNicknamePrefab);
        if (dialog != null)
        {
            dialog.Init(bFromTutorial);
            dialog.Show();
        }
    }

    public void ShowChangePasswordDialog(string email)
    {
        DialogChangePassword dialog = CreateDialog<DialogChangePassword>(dialogChangePasswordPrefab);
        if (dialog != null)
        {
            dialog.Set(Strings.GetString("Enter your current password and your new password twice"), email);
            dialog.Show();
        }
    }

    public void ShowEmailLoginDialog()
    {
        DialogEmailLogin dialog = CreateDialog<DialogEmailLogin>(dialogEmailLoginPrefab);
        if (dialog != null)
        {
            dialog.Set(Strings.GetString("Log in with your email and password"));
            dialog.Show();
        }
    }

    public void ShowEmailRegistrationDialog()
    {
        DialogCreateEmailAccount dialog = CreateDialog<DialogCreateEmailAccount>(dialogEmailRegistrationPrefab);
        if (dialog != null)
        {
            dialog.Set(Strings.GetString("Register your email to play on any device"));
            dialog.Show();
        }
    }

    public void ShowForgotEmailPasswordDialog()
    {
        DialogChangeEmailPassword dialog = CreateDialog<DialogChangeEmailPassword>(dialogForgotEmailPasswordPrefab);
        if (dialog != null)
        {
            dialog.Set(Strings.GetString("Enter the temporary password sent to your email and a new password twice"), AppManager.Instance.UserData.Email);
            dialog.Show();
        }
    }

    public void ShowErrorMessageDialog(string message)
    {
        ShowErrorMessageDialog(message, null);
    }

    /// <summary>
    /// onClose, if any, runs when the message is closed.
    /// </summary>
    public void ShowErrorMessageDialog(string message, Action onClose)
    {
        ShowOkDialog(dialogErrorMessagePrefab, message, onClose);
    }

    public void ShowNotificationDialog(string message, Action onClose)
    {
        ShowOkDialog(dialogNotificationPrefab, message, onClose);
    }

    public void ShowDialogPlayerAcquired(string playerID, Action<bool> okAction)
    {
        RewardData reward = new RewardData();
        reward.FreeAgentID = playerID;
        reward.FreeAgentIDAwardedToLocalUser = playerID;
        ShowRewardsDialog(new RewardData[] { reward }, okAction, "PLAYER ACQUIRED!", null);
    }

    public void ShowDialogGeneralRewardsAcquired(RewardData[] rewards, bool bRefreshMenus)
    {
        ShowDialogGeneralRewardsAcquired(rewards, bRefreshMenus, null, null, null);
    }

    /// <summary>
    /// Shows the rewards (none: "no reward available"); title and description, when given,
    /// replace the dialog's own. With bRefreshMenus the menus are redrawn for the reward now; the
    /// callers that pass false redraw what they need themselves.
    /// </summary>
    public void ShowDialogGeneralRewardsAcquired(RewardData[] rewards, bool bRefreshMenus, string title, string description, Action<bool> okAction)
    {
        ShowRewardsDialog(rewards, okAction, title, description);
        if (bRefreshMenus)
        {
            RefreshMenusAfterRewardAwarded();
        }
    }

    public void ShowDialogMultiDraftAcquired(MultiDraft md)
    {
        DialogMultiDraft5Acquired dialog = CreateDialog<DialogMultiDraft5Acquired>(dialogMultiDraftAcquiredPrefab);
        if (dialog != null)
        {
            dialog.Set(md);
            dialog.Show();
        }
    }

    public void ShowDialogMultiDraftSummary(MultiDraft md)
    {
        DialogMultiDraftSummary dialog = CreateDialog<DialogMultiDraftSummary>(dialogMultiDraftSummaryPrefab);
        if (dialog != null)
        {
            dialog.Set(md);
            dialog.Show();
        }
    }

    public void ShowDialogDivisionBumpRewardsSummary(int previousRank, int newRank)
    {
        DialogDivisionBumpRewardsSummary dialog = CreateDialog<DialogDivisionBumpRewardsSummary>(dialogDivisionBumpRewardsSummaryPrefab);
        if (dialog != null)
        {
            dialog.Set(previousRank, newRank);
            dialog.Show();
        }
    }

    /// <summary>
    /// The draft pick roulette; with openRightAway the pick is drafted at once, skipping the
    /// players in playerExclusionList.
    /// </summary>
    public void ShowDraftPickPopup(DraftPick dp, bool openRightAway, List<string> playerExclusionList = null)
    {
        DialogOpenDraftPick dialog = CreateDialog<DialogOpenDraftPick>(dialogDraftPickPrefab);
        if (dialog != null)
        {
            dialog.Init(dp, openRightAway, playerExclusionList);
            dialog.Show();
        }
    }

    public void ShowNoPlayersAvailablePopup(bool bMultiDraft)
    {
        ShowOkDialog(dialogNotificationPrefab, bMultiDraft
            ? Strings.GetString("Not enough players are available for this pack right now")
            : Strings.GetString("No players are available for this draft pick right now"), null);
    }

    /// <summary>
    /// The details of a player a set asks for.
    /// </summary>
    public void ShowRequiredPlayerDetailsPopup(string playerID)
    {
        ShowPlayerInfoDialog(AppManager.Instance.PlayerDataList.getByID(playerID), null);
    }

    /// <summary>
    /// The player's card. When it closes, callbackAction (if any) runs with the player's ID and no
    /// second player, so the roster that opened it can redraw.
    /// </summary>
    public void ShowPlayerInfoDialog(PlayerData player, Action<string, string> callbackAction)
    {
        DialogOk dialog = CreateDialog<DialogOk>(dialogPlayerInfoPrefab);
        if (dialog == null || player == null)
        {
            return;
        }
        PlayerItem playerItem = dialog.GetComponentInChildren<PlayerItem>();
        if (playerItem != null)
        {
            playerItem.Set(player.ID);
        }
        dialog.SetText(string.Format(Strings.GetString("{0} {1}"), player.Firstname, player.Lastname).ToUpper());
        if (callbackAction != null)
        {
            string playerID = player.ID;
            dialog.OnClose += () => callbackAction(playerID, null);
        }
        dialog.Show();
    }

    public void ShowProgressionInfoDialog()
    {
        DialogProgressionInfo dialog = CreateDialog<DialogProgressionInfo>(dialogProgressionInfoPrefab);
        if (dialog != null)
        {
            dialog.Setup();
            dialog.Show();
        }
    }

    public void ShowSinglePlayerTournamentInfoDialog()
    {
        DialogSinglePlayerTournamentInfo dialog = CreateDialog<DialogSinglePlayerTournamentInfo>(dialogSinglePlayerTournamentInfoPrefab);
        if (dialog != null)
        {
            dialog.Set();
            dialog.Show();
        }
    }

    public void ShowBlitzInfo()
    {
        ShowFixedDialog(dialogBlitzInfoPrefab);
    }

    public void ShowSetsInfoDialog()
    {
        ShowFixedDialog(dialogSetsInfoPrefab);
    }

    public void ShowPrimeProgressDialog(UserPrimeEventData primeEventData)
    {
        DialogPrimeProgressInfo dialog = CreateDialog<DialogPrimeProgressInfo>(dialogPrimeProgressPrefab);
        if (dialog != null)
        {
            dialog.Set(primeEventData);
            dialog.Show();
        }
    }

    public void ShowPriorStandingsDialog(LeaderboardDataResponse leaderboardData, string leaderboardType, ELeaderboardScope leaderboardScope)
    {
        DialogYourPriorLeaders dialog = CreateDialog<DialogYourPriorLeaders>(dialogPriorStandingsPrefab);
        if (dialog != null)
        {
            dialog.Set(leaderboardData, leaderboardType, leaderboardScope);
            dialog.Show();
        }
    }

    /// <summary>
    /// The league's chat; its unread count has been cleared by the caller.
    /// </summary>
    public void ShowLeagueChatDialog(LeagueData leagueData)
    {
        ShowFixedDialog(dialogLeagueChatPrefab);
    }

    /// <summary>
    /// The league's card and standings, with its game, reward and chat buttons.
    /// </summary>
    public void ShowLeagueInfoDialog(LeagueData leagueData)
    {
        LeagueInfoDialog dialog = CreateDialog<LeagueInfoDialog>(dialogLeagueInfoPrefab);
        if (dialog != null)
        {
            dialog.Set(leagueData);
            dialog.Show();
        }
    }

    public void ShowTieredSpenderInfo(UserTieredSpendingEventData eventUserData)
    {
        DialogTieredSpenderInfo dialog = CreateDialog<DialogTieredSpenderInfo>(dialogTieredSpenderInfoPrefab);
        if (dialog != null)
        {
            dialog.Init(eventUserData);
            dialog.Show();
        }
    }

    public void ShowUpgradePurchasedDialog(EUpgradeCategory category)
    {
        DialogUpgradePurchased dialog = CreateDialog<DialogUpgradePurchased>(dialogUpgradePurchasedPrefab);
        if (dialog != null)
        {
            dialog.Set(category);
            dialog.Show();
        }
    }

    public void ShowUniformPurchasedDialog(Uniform uniform)
    {
        DialogUniformPurchased dialog = CreateDialog<DialogUniformPurchased>(dialogUniformPurchasedPrefab);
        if (dialog != null)
        {
            dialog.Set(uniform, null);
            dialog.Show();
        }
    }

    /// <summary>
    /// category is the consumable's key ("Bonus Game", "Energy Bar", ...), quantity how many.
    /// </summary>
    public void ShowConsumeablePurchasedDialog(string category, int quantity, bool bRewardNotAPurchase, Action<bool> okAction)
    {
        DialogConsumeablePurchased dialog = CreateDialog<DialogConsumeablePurchased>(dialogConsumablePurchasedPrefab);
        if (dialog != null)
        {
            dialog.Set(category, quantity, bRewardNotAPurchase, okAction);
            dialog.Show();
        }
    }

    /// <summary>
    /// The currency an achievement level (1 bronze, 2 silver, 3 gold) paid.
    /// </summary>
    public void ShowAchievementRewardCollectedDialog(int amount, bool bHardCurrency, int level, Action<bool> okAction)
    {
        RewardData reward = new RewardData(bHardCurrency ? RewardType.HardCurrency : RewardType.SoftCurrency, amount, null);
        ShowRewardsDialog(new RewardData[] { reward }, okAction, null, string.Format(Strings.GetString("Achievement Level {0} Reward"), level));
    }

    /// <summary>
    /// bNewlyAcquired: the stadium was just bought; else it has gone up a level.
    /// </summary>
    public void ShowMoneyTreeStadiumAcquiredDialog(MoneyTreeStadium stadium, bool bNewlyAcquired)
    {
        RewardData reward = new RewardData();
        reward.MoneyTreeStadiumID = stadium.ID;
        ShowRewardsDialog(new RewardData[] { reward }, null, bNewlyAcquired ? "STADIUM ACQUIRED!" : "STADIUM UPGRADED!", null);
    }

    public void ShowMoneyTreeEndorsementAcquiredDialog(MoneyTreeEndorsement endorsement)
    {
        RewardData reward = new RewardData();
        reward.MoneyTreeEndorsementID = endorsement.ID;
        ShowRewardsDialog(new RewardData[] { reward }, null, "ENDORSEMENT ACQUIRED!", null);
    }

    /// <summary>
    /// The stadium's levels: the gold each pays a day and the gold to spend to reach it.
    /// </summary>
    public void ShowMoneyTreeStadiumInfoDialog(MoneyTreeStadium stadium)
    {
        List<string> lines = new List<string>();
        foreach (MoneyTreeStadiumLevel level in stadium.Levels)
        {
            lines.Add(string.Format(Strings.GetString("Level {0}: {1} gold a day, after spending {2} gold"), level.Level, level.GoldPerDay, level.GoldSpendNeeded));
        }
        ShowScrollableText(string.Join("\n", lines.ToArray()));
    }

    /// <summary>
    /// The endorsement's name, how long a deal runs and what each level pays.
    /// </summary>
    public void ShowMoneyTreeEndorsementInfoDialog(MoneyTreeEndorsement endorsement)
    {
        List<string> lines = new List<string>();
        lines.Add(string.Format(Strings.GetString("{0}: {1} DAYS"), endorsement.Name, endorsement.DaysBeforeExpire));
        foreach (MoneyTreeEndorsementLevel level in endorsement.Levels)
        {
            lines.Add(string.Format(Strings.GetString("Level {0}: {1} gold on signing, {2} gold a day"), level.Level, level.GoldOnPurchase, level.GoldPerDay));
        }
        ShowScrollableText(string.Join("\n", lines.ToArray()));
    }

    private void ShowScrollableText(string text)
    {
        DialogScrollableText dialog = CreateDialog<DialogScrollableText>(dialogScrollableTextPrefab);
        if (dialog != null)
        {
            dialog.SetText(text);
            dialog.Show();
        }
    }

    public void ShowNotEnoughFranchiseCoinsDialog()
    {
        ShowOkDialog(dialogNotificationPrefab, Strings.GetString("You need more Franchise Player Coins"), null);
    }

    /// <summary>
    /// A fresh fan rewards row for a menu's list; null without its prefab.
    /// </summary>
    public GameObject CreateFullFanRewardsItem()
    {
        return CreateItem(fanRewardsItemPrefab);
    }

    /// <summary>
    /// The small fan rewards row of the games list; null without its prefab.
    /// </summary>
    public GameObject CreateMiniFanRewardsItem()
    {
        return CreateItem(miniFanRewardsItemPrefab);
    }

    private GameObject CreateItem(GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        return (GameObject)Instantiate(prefab);
    }

    /// <summary>
    /// Enters a user past the tutorial into the prime event running now unless they are in it: the
    /// event's opponents of their division are fetched and saved with it, then its intro is shown.
    /// </summary>
    private void EnterCurrentPrimeEvent()
    {
        UserData user = AppManager.Instance.UserData;
        PrimeEventConfig current = AppManager.Instance.Configuration.PrimeEventsList.GetNextActive();
        if (!user.MiscUserData.HasTriedTutorial || current == null || current.EventStartDate > AppManager.Instance.CurrentDateTime() ||
            current.ID == user.PrimeEventData.PrimeEventID)
        {
            return;
        }
        user.PrimeEventData = new UserPrimeEventData { PrimeEventID = current.ID, PreviousPrimeEventID = user.PrimeEventData.PrimeEventID, State = PrimeEventState.Started };
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        GameActions.PrimeEventActions.GetOpponentsForPrimeEventForDivisionRank(user.UserProgressionData.DivisionRank, (bool saved) =>
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            DialogPrimeEventIntro dialog = CreateDialog<DialogPrimeEventIntro>(dialogPrimeEventIntroPrefab);
            if (dialog != null)
            {
                dialog.Init(user.PrimeEventData);
                dialog.Show();
            }
        });
    }

    /// <summary>
    /// The user's fan rewards events are brought up to date, then one event's intro is shown: an
    /// ended event whose end was not shown or whose rewards are left, else the running one just
    /// begun or on its last day, else the soonest event still to begin.
    /// </summary>
    private void ShowTieredSpenderIntroductionIfDue()
    {
        UserTieredSpendingData spending = AppManager.Instance.UserData.UserTieredSpendingData;
        spending.UpdateActiveEvents();
        string eventID;
        if (!spending.ShouldShowTieredSpendingEventPopupForUserActiveEventThatCompleted(out eventID) &&
            !spending.ShouldShowTieredSpenderPopupNowForActiveEvent(out eventID))
        {
            TieredSpenderEvent upcoming = null;
            foreach (TieredSpenderEvent tse in AppManager.Instance.Configuration.TieredSpenderEvents.Items)
            {
                if (tse.EventStartDate > AppManager.Instance.CurrentDateTime() && (upcoming == null || tse.EventStartDate < upcoming.EventStartDate))
                {
                    upcoming = tse;
                }
            }
            if (upcoming == null || !spending.ShouldShowTieredSpenderPopupNowForUpcomingEvent(upcoming))
            {
                return;
            }
            eventID = upcoming.ID;
        }
        DialogTieredSpenderIntroduction dialog = CreateDialog<DialogTieredSpenderIntroduction>(dialogTieredSpenderIntroductionPrefab);
        if (dialog != null)
        {
            dialog.Set(eventID, () => IAPPopupsManager.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode),
                (string id) => ShowTieredSpenderInfo(spending.GetByID(id)), null);
            dialog.Show();
        }
    }

    /// <summary>
    /// A user whose playoff win promoted them, and who is not moved up yet, is shown the promotion;
    /// its collect raises the division and ends the playoffs.
    /// </summary>
    private void ShowDivisionBumpIfPromoted()
    {
        UserProgressionData progression = AppManager.Instance.UserData.UserProgressionData;
        if (progression.JustWonPlayoffsAndGotPromoted && progression.CurrentlyInPlayoffs)
        {
            DialogDivisionBump dialog = CreateDialog<DialogDivisionBump>(dialogDivisionBumpPrefab);
            if (dialog != null)
            {
                dialog.Set();
                dialog.Show();
            }
        }
    }

    /// <summary>
    /// The daily login streak of a user past the tutorial, by the server's clock: it started at
    /// LoginBonusStartTime, and each day after it counts once. The next day is counted, its bonus
    /// (the final day's past the last) granted and saved with the streak, and shown; a missed day
    /// shows the bonus missed and starts the streak over from now.
    /// </summary>
    private void CountLoginStreak()
    {
        MiscUserData misc = AppManager.Instance.UserData.MiscUserData;
        DateTime now = AppManager.Instance.CurrentDateTime();
        int day = misc.LoginBonusDaysSoFar + 1;
        if (!misc.HasTriedTutorial || now < misc.LoginBonusStartTime.AddDays(day))
        {
            return;
        }
        LoginStreakDays days = AppManager.Instance.Configuration.LoginStreakDays;
        LoginStreakDay bonus = days.GetByDay(Math.Min(day, days.FinalDay()));
        RewardData reward = (bonus != null ? RewardsManager.GetReward(bonus.GetRewardTypeFromReward(), bonus.Quantity) : null) ?? new RewardData();
        if (now >= misc.LoginBonusStartTime.AddDays(day + 1))
        {
            misc.LoginBonusStartTime = now;
            misc.LoginBonusDaysSoFar = 0;
            GameActions.StoreActions.SaveAttributes(null, new List<string> { "MiscUserData" }, null);
            DialogLoginStreakEnded ended = CreateDialog<DialogLoginStreakEnded>(dialogLoginStreakEndedPrefab);
            if (ended != null)
            {
                ended.Setup(day, reward.GetNameFromQuantityTypeAndID(), null);
                ended.Show();
            }
            return;
        }
        misc.LoginBonusDaysSoFar = day;
        GameActions.AwardActions.AwardRewardWithSave(reward, () =>
        {
            DialogLoginStreak dialog = CreateDialog<DialogLoginStreak>(dialogLoginStreakPrefab);
            if (dialog != null)
            {
                dialog.Setup(day, reward.GetNameFromQuantityTypeAndID(), RefreshMenusAfterRewardAwarded);
                dialog.Show();
            }
        }, new List<string> { "MiscUserData" });
    }
    #endregion

    #region Economy
    public void StartIAPTransaction(string productID)
    {
        IAPManager.StartTransaction(productID);
    }

    /// <summary>
    /// A purchase the store reports: behind the in-progress popup its receipt is validated and
    /// consumed on the server, the product is credited, the currencies are refreshed and the user
    /// is told. A receipt unpaid or consumed before credits nothing.
    /// </summary>
    private static void OnIAPPurchase(string productID, string store, string receipt)
    {
        IAPPopupsManager.ShowIAPInProgressPopup(Strings.GetString("Completing your purchase..."));
        Persistence.IAP.IAPValidate(store, receipt, (bool valid) =>
        {
            if (!valid)
            {
                OnIAPPurchaseEnded(false);
                return;
            }
            Persistence.IAP.IAPConsume(store, receipt, (bool consumed) =>
            {
                if (!consumed)
                {
                    OnIAPPurchaseEnded(false);
                    return;
                }
                CreditIAPProduct(productID, () => GameActions.UserActions.RefreshCurrencies(() => OnIAPPurchaseEnded(true)));
            });
        });
    }

    /// <summary>
    /// Adds a currency pack's amount on the server, or awards a specialty pack's rewards.
    /// </summary>
    private static void CreditIAPProduct(string productID, Action done)
    {
        Configuration config = AppManager.Instance.Configuration;
        CurrencyPack hard = config.HardCurrencyPacks.GetByID(productID);
        CurrencyPack soft = config.SoftCurrencyPacks.GetByID(productID);
        SpecialtyPack specialty = Array.Find(config.SpecialtyPacks.Items, pack => pack.AppleIAPProductID == productID);
        if (hard != null || soft != null)
        {
            Persistence.Currency.UpdateUserCurrency(AppManager.Instance.UserData, hard != null ? ECurrencyType.HARD : ECurrencyType.SOFT,
                hard != null ? hard.Amount : soft.Amount, (ResponseStatus status) => done());
        }
        else if (specialty != null)
        {
            GameActions.AwardActions.AwardRewardsWithSave(new List<RewardData>(specialty.Items), done);
        }
        else
        {
            done();
        }
    }

    private static void OnIAPPurchaseEnded(bool success)
    {
        IAPPopupsManager.HideIAPInProgressPopup();
        IAPPopupsManager.ShowIAPNotificationPopup(success ? Strings.GetString("Thank you! Your purchase is complete.")
            : Strings.GetString("Your purchase could not be completed."));
        if (success && Instance != null)
        {
            Instance.RefreshMenusAfterRewardAwarded();
        }
    }

    public void PurchaseFranchiseSlot()
    {
        GameActions.StoreActions.PurchaseFranchiseSlot((bool success) =>
        {
            if (success)
            {
                UpdateMenusAfterPlayerBought();
            }
        });
    }

    public void PurchaseFranchisePlayerForCoins(FranchisePlayer player)
    {
        GameActions.StoreActions.PurchaseFranchisePlayerForCoins(player, (bool success) => OnFranchisePlayerBought(success, player));
    }

    public void PurchaseFranchisePlayerForCurrency(FranchisePlayer player)
    {
        GameActions.StoreActions.PurchaseFranchisePlayerForCurrency(player, (bool success) => OnFranchisePlayerBought(success, player));
    }

    private void OnFranchisePlayerBought(bool success, FranchisePlayer player)
    {
        if (success)
        {
            UpdateMenusAfterPlayerBought();
            ShowDialogPlayerAcquired(player.ID, null);
        }
    }

    /// <summary>
    /// Pays the user's prize for a finished league, by their place, once: the league entry is
    /// saved as collected, then the prize is granted, saved and shown.
    /// </summary>
    public void CollectLeagueReward(LeagueData leagueData)
    {
        LeagueUserData entry = leagueData.GetLeagueUserDataForID(AppManager.Instance.UserData.ID);
        if (entry == null || entry.RewardCollected || !leagueData.IsLeagueComplete())
        {
            return;
        }
        LeagueConfig config = AppManager.Instance.Configuration.LeagueConfigs.GetByID(leagueData.LeagueTypeId);
        int place = leagueData.GetUserStanding();
        List<RewardData> rewards = new List<RewardData>();
        if (config != null && place >= 0 && place < config.Rewards.Length && !RewardData.IsNullOrEmpty(config.Rewards[place]))
        {
            rewards.Add(config.Rewards[place]);
        }
        // The entry is marked as collected on the server before the prize is granted, so a
        // failure part way never pays twice.
        entry.RewardCollected = true;
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        Persistence.League.UpdateLeagueUserData(leagueData, (bool saved) =>
        {
            if (!saved)
            {
                entry.RewardCollected = false;
                NetworkPopupsManager.Instance.HideNetworkProgress();
                NetworkPopupsManager.Instance.ShowNetworkRetry(() => CollectLeagueReward(leagueData));
                return;
            }
            GameActions.AwardActions.AwardRewardsWithSave(rewards, () =>
            {
                NetworkPopupsManager.Instance.HideNetworkProgress();
                ShowDialogGeneralRewardsAcquired(rewards.ToArray(), true);
            });
        });
    }

    /// <summary>
    /// Pays the prime event's next points threshold once the user's score has reached it, and
    /// records it as collected; nothing while the score is short of it.
    /// </summary>
    public void CollectPrimeEventThresholdRewardIfEarned(UserPrimeEventData primeEventData)
    {
        PrimeEventConfig config = AppManager.Instance.Configuration.PrimeEventsList.GetByID(primeEventData.PrimeEventID);
        if (config == null)
        {
            return;
        }
        int next = primeEventData.LastCollectedPointThresholdRewardIndex + 1;
        PrimeEventThreshold threshold = config.PointThresholdsAndRewards.GetThresholdForIndex(next);
        if (threshold == null || primeEventData.Score < threshold.Points)
        {
            return;
        }
        primeEventData.LastCollectedPointThresholdRewardIndex = next;
        List<RewardData> rewards = new List<RewardData>(threshold.Items);
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        GameActions.AwardActions.AwardRewardsWithSave(rewards, () =>
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            ShowDialogGeneralRewardsAcquired(rewards.ToArray(), true);
        }, new List<string> { "PrimeEventData" });
    }
    #endregion

    #region Games
    /// <summary>
    /// Fetches the game for play, then loads the gameplay scene with it.
    /// </summary>
    public void LoadGameForGameplay(GameMetaData metaData)
    {
        _gameLoader.LoadGameForGameplay(metaData, InitLoadGameplay);
    }

    public void InitLoadGameplay()
    {
        Loading.LoadGameplay(Loading.LoadFrom.MAINMENU);
    }

    /// <summary>
    /// The tutorial game against the tutorial team, played at once.
    /// </summary>
    public void StartTutorialGame()
    {
        UserData user = AppManager.Instance.UserData;
        GameData game = NewGame(MatchType.Tutorial, user, AppManager.Instance.Configuration.TutorialUserData, null);
        CreateGame(game, new List<string> { user.ID }, PlayCreatedGame);
    }

    /// <summary>
    /// A bonus game, simulated, against an opponent of the user's division, played at once.
    /// </summary>
    public void StartFullSimGame()
    {
        StartGameAgainstDivisionOpponent(MatchType.Simulation);
    }

    /// <summary>
    /// Spends a bonus game token on a short simulated game; with no token the store opens.
    /// </summary>
    public void TryToStartShortSimGameWithBonusToken()
    {
        TryToStartWithBonusToken(() => StartGameAgainstDivisionOpponent(MatchType.ShortSimulation));
    }

    /// <summary>
    /// Spends a bonus game token on a full simulated game; with no token the store opens.
    /// </summary>
    public void TryToStartFullSimGameWithBonusToken()
    {
        TryToStartWithBonusToken(StartFullSimGame);
    }

    private void TryToStartWithBonusToken(Action start)
    {
        if (AppManager.Instance.UserData.ConsumablesOwned.HowManyOwned("Bonus Game") <= 0)
        {
            ConsumablesPressed();
            return;
        }
        GameActions.ConsumableActions.UseConsumable("Bonus Game", () => start());
    }

    /// <summary>
    /// The user's playoff game against the playoff team of their division. It is added to the
    /// games list to be played from there; callback gets whether it was made and the game.
    /// </summary>
    public void StartPlayoffGame(Action<bool, GameData> callback)
    {
        UserData user = AppManager.Instance.UserData;
        UserData opponent = AppManager.Instance.Configuration.PlayoffRosters.getByRank(user.UserProgressionData.DivisionRank);
        GameData game = NewGame(MatchType.PlayoffSimulation, user, opponent, null);
        CreateGame(game, new List<string> { user.ID }, (bool success, GameData created) =>
        {
            RefreshMainMenu();
            if (callback != null)
            {
                callback(success, created);
            }
        });
    }

    /// <summary>
    /// A new game against the opponent of a finished game, with their team as it was in the most
    /// recent game against them, named name. It is added to the games list; callback gets whether
    /// it was made and the opponent's ID.
    /// </summary>
    public void StartRematchGame(string opponentID, string name, Action<bool, string> callback)
    {
        UserData user = AppManager.Instance.UserData;
        GameMetaData lastGame = null;
        foreach (GameMetaData meta in user.GameList.ToList())
        {
            if (meta.OpponentID(user.ID) == opponentID && meta.HistoryGame() && (lastGame == null || meta.UpdatedAt > lastGame.UpdatedAt))
            {
                lastGame = meta;
            }
        }
        if (lastGame == null)
        {
            if (callback != null)
            {
                callback(false, opponentID);
            }
            return;
        }
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        Persistence.Game.GetGameAndAttributes(new GameData(lastGame.ID), GameData.AllSavableGameAttributes, (GameData previous, ResponseStatus status) =>
        {
            if (status != ResponseStatus.NO_ERROR || previous == null)
            {
                NetworkPopupsManager.Instance.HideNetworkProgress();
                if (callback != null)
                {
                    callback(false, opponentID);
                }
                return;
            }
            TeamData opponentTeam = previous.OpponentTeam();
            opponentTeam.Name = name;
            opponentTeam.TeamStats = new Stats();
            opponentTeam.PlayerStats = new DictionaryOfStats();
            GameData game = GameData.NewGame(MatchType.Rematch, TeamData.ForNewGame(user, false), opponentTeam, null);
            CreateGame(game, new List<string> { user.ID, opponentID }, (bool success, GameData created) =>
            {
                if (callback != null)
                {
                    callback(success, opponentID);
                }
            });
        });
    }

    /// <summary>
    /// The game of the tournament's current round against that round's opponent, played at once.
    /// The round keeps the new game's ID.
    /// </summary>
    public void StartBracketTournamentGame(BracketTournamentRoundData roundData)
    {
        UserData user = AppManager.Instance.UserData;
        BracketTournamentData tournamentData = user.BracketTournamentData;
        GameData game = NewGame(MatchType.TournamentSimulation, user, roundData.Opponent.ToUserData(), tournamentData.BracketTournamentId);
        CreateGame(game, new List<string> { user.ID }, (bool success, GameData created) =>
        {
            if (success)
            {
                roundData.GameID = created.ID;
                Persistence.User.SetAttributes(user, new List<string> { "BracketTournamentData" }, null);
                PlayCreatedGame(true, created);
            }
        });
    }

    /// <summary>
    /// The user's next home game of the league, against the first member they have no home game
    /// against, with that member's team as the server has it, played at once; nothing once every
    /// home game is played.
    /// </summary>
    public void StartNextLeagueGame(LeagueData leagueData)
    {
        UserData user = AppManager.Instance.UserData;
        List<LeagueGameProgressionData> played = leagueData.GetLeagueUserDataForID(user.ID).LeagueGameProgressionDataList ?? new List<LeagueGameProgressionData>();
        LeagueUserData member = leagueData.Users.Find(u => u.ID != user.ID && !played.Exists(g => g.OpponentId == u.ID));
        if (member == null)
        {
            return;
        }
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        Persistence.MatchMaking.FindUserByNickname(member.Name, GameData.UserAttributesForGame, (UserData opponent, ResponseStatus status) =>
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            if (status == ResponseStatus.NO_ERROR)
            {
                CreateGame(NewGame(MatchType.LeagueSimulation, user, opponent, leagueData.LeagueId), new List<string> { user.ID }, PlayCreatedGame);
            }
            else
            {
                NetworkPopupsManager.Instance.ShowNetworkRetry(() => StartNextLeagueGame(leagueData));
            }
        });
    }

    /// <summary>
    /// A game of the user's prime event against one of the event's opponents, drawn at random,
    /// played at once; nothing while the user is in no started event.
    /// </summary>
    public void StartPrimeEventGame()
    {
        UserData user = AppManager.Instance.UserData;
        List<UserDataForTournament> opponents = user.PrimeEventData.Opponents;
        if (user.PrimeEventData.State != PrimeEventState.Started || opponents.Count == 0)
        {
            return;
        }
        UserDataForTournament drawn = opponents[UnityEngine.Random.Range(0, opponents.Count)];
        GameData game = NewGame(MatchType.PrimeEventSimulation, user, drawn.ToUserData(), user.PrimeEventData.PrimeEventID);
        CreateGame(game, new List<string> { user.ID }, PlayCreatedGame);
    }

    /// <summary>
    /// Enters a live (blitz) contest for its entry fee: a live game the server pairs with another
    /// entrant, played at once; the entrant who joins a waiting game plays first. Without the fee
    /// the currency popup opens.
    /// </summary>
    public void JoinBlitz(Blitz blitz)
    {
        UserData user = AppManager.Instance.UserData;
        ECurrencyType currency = blitz.CurrencyType.Equals("HARD") ? ECurrencyType.HARD : ECurrencyType.SOFT;
        if (!user.IsEnoughCurrency(currency, blitz.Cost))
        {
            IAPPopupsManager.ShowNotEnoughCurrencyDialog(currency == ECurrencyType.HARD);
            return;
        }
        TeamData waitingForOpponent = new TeamData();
        waitingForOpponent.Name = string.Empty;
        waitingForOpponent.Uniform = new UniformData();
        waitingForOpponent.Gameplan = new Gameplan();
        waitingForOpponent.RosterData = new RosterData();
        GameData game = GameData.NewGame(MatchType.CollegeOT, TeamData.ForNewGame(user, false), waitingForOpponent, blitz.ID);
        game.UserIDCurrentTurn = waitingForOpponent.UserID;
        game.SecondsAfterCreatedAtToAutoExpire = GameData.LiveGameAutoExpirationSeconds;
        long expireTime = (long)Persistence.Utils.DateUtils.ToUnixTimestamp(AppManager.Instance.CurrentDateTime().AddSeconds(AppManager.Instance.Configuration.BlitzList.SecondsToExpireTurn));
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        Persistence.Game.CreateLiveGame(game, new List<string> { user.ID }, GameData.AllSavableGameAttributes, currency, blitz.Cost, expireTime, (ResponseStatus status) =>
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            if (status == ResponseStatus.NO_ERROR)
            {
                if (game.VisitingTeam.UserID != user.ID)
                {
                    // Joined another entrant's waiting game: the user's team takes its open side and plays first.
                    game.HomeTeam = TeamData.ForNewGame(user, true);
                    game.UserIDCurrentTurn = user.ID;
                    Persistence.Game.SaveGameAttributes(game, GameData.AllSavableGameAttributes, null);
                }
                user.GameList.Add(game.ToMetaData());
                PlayCreatedGame(true, game);
            }
            else
            {
                ShowErrorMessageDialog(Strings.GetString("Could not join the contest, please try again"));
            }
        });
    }

    /// <summary>
    /// Asks matchmaking for an opponent of the user's division; with none found the division's
    /// playoff team plays. The game is played at once.
    /// </summary>
    private void StartGameAgainstDivisionOpponent(MatchType matchType)
    {
        UserData user = AppManager.Instance.UserData;
        int rank = user.UserProgressionData.DivisionRank;
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        Persistence.MatchMaking.GetBonusGameOpponents(rank, rank, GameData.UserAttributesForGame, 1, (List<UserData> opponents) =>
        {
            UserData opponent = (opponents != null && opponents.Count > 0) ? opponents[0] : AppManager.Instance.Configuration.PlayoffRosters.getByRank(rank);
            GameData game = NewGame(matchType, user, opponent, null);
            CreateGame(game, new List<string> { user.ID }, PlayCreatedGame);
        });
    }

    private void PlayCreatedGame(bool success, GameData game)
    {
        if (success)
        {
            LoadGameForGameplay(game.ToMetaData());
        }
    }

    private GameData NewGame(MatchType matchType, UserData user, UserData opponent, string competitionID)
    {
        return GameData.NewGame(matchType, TeamData.ForNewGame(user, false), TeamData.ForNewGame(opponent, true), competitionID);
    }

    /// <summary>
    /// Creates the game on the server for userIds behind the progress popup; once made it is
    /// added to the user's games. A failure offers a retry. onDone gets whether it was made.
    /// </summary>
    private void CreateGame(GameData game, List<string> userIds, Action<bool, GameData> onDone)
    {
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        Persistence.Game.Create(game, userIds, GameData.AllSavableGameAttributes, (ResponseStatus status) =>
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            if (status == ResponseStatus.NO_ERROR)
            {
                AppManager.Instance.UserData.GameList.Add(game.ToMetaData());
                onDone(true, game);
            }
            else
            {
                NetworkPopupsManager.Instance.ShowNetworkRetry(() => CreateGame(game, userIds, onDone));
            }
        });
    }
    #endregion
}
