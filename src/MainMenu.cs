/*
 * Builds and keeps current the scrolling list of rows on the main menu. These rows include status
 * and progression rows, offers, event entries, and the user's games under YOUR TURN, THEIR TURN
 * and HISTORY headers. Refresh walks a running list position from the top; for each row kind it
 * calls an Add helper, which finds the row by its string id in the table, moves it to that
 * position or creates it from a prefab, or a Remove helper that drops it by id. Game rows are
 * keyed by game ID, recycled through a pool of deactivated GameInProgressItem objects, and
 * recorded in currentGameItemIDs so the next Refresh can drop rows for games that left the user's
 * list. Row buttons call handlers here that start games, purchases, nudges and rematches through
 * ShellManager and Persistence, and several of them call Refresh again. Rematch and nudge state is
 * held in fields between a press and its server callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using UnityEngine;
using Zenmetor.Localization;
using GameServer;
using Zenmetor.Plugins.AInAppPurchase;

/// <summary>
/// Screen whose whole content is one vertical table of rows. Each row kind has its own prefab
/// field, instantiated the first time that row is shown and then kept, moved or removed by id on
/// later refreshes.
/// </summary>
public class MainMenu : ShellMenu
{
    /// <summary>
    /// Every row in the table is keyed by a string: one of the constant ids below, a game ID, a
    /// league ID or a localized header title. Find, InsertItem, RemoveItemKeepInstance,
    /// GetItemInstance and RemoveItem are all called with that key, so two rows must never share
    /// one.
    /// </summary>
    public UIVTable table;
    public GameObject gameConnectToFacebookPrefab;
    public GameObject progressionPrefab;

    public GameObject progressionNewPrefab;
    public GameObject gameInProgressPrefab;
    public GameObject newGamePrefab;
    public GameObject matchMePrefab;
    public GameObject startBonusGamePrefab;
    public GameObject startPlayoffPrefab;
    
    /// <summary>
    /// Prefab for the section header rows. AddHeader instantiates it and passes the title, which
    /// also serves as the row id.
    /// </summary>
    public GameObject TurnHeader;

	public GameObject waitingForTheOpponentPrefab;
	public GameObject moreStuffPrefab;
	public GameObject findAFriendPrefab;
	
	public GameObject starterPackPrefab;
	public GameObject whalePackPrefab;
	public GameObject hcPackPrefab;

    public GameObject draftPickPrefab;
    public GameObject blitzGamePrefab;
	public GameObject playerPackPrefab;
    public GameObject upgradePrefab;
    public GameObject positionalDraftPrefab;
    public GameObject playersPackPrefab;
    public GameObject gameSinglePlayerTournamentItemPrefab;
    public GameObject loginStreakTimerItemPrefab;
    public GameObject viewLeaguesPrefab;
    public GameObject primeEventItemPrefab;

    private const float MAX_THRESHOLD_INNINGS_PLAYED_TO_STILL_SHOW_TUTORIAL = 15;

    /// <summary>
    /// Row ids for the fixed rows. Game and league rows are keyed by their own IDs instead, so
    /// these constants are how the helpers below find, move or remove each fixed row.
    /// </summary>
    private const string GAME_CONNECT_TO_FACEBOOK_ID = "GAME_CONNECT_TO_FACEBOOK";
    private const string SETTINGUP_ITEM_ID = "GAME_SETUP";
    private const string SETTINGUP_PLAYOFF_ITEM_ID = "PLAYOFF_SETUP";
    private const string SETTINGUP_TOURNAMENT_ITEM_ID = "TOURNAMENT_SETUP";
    private const string SETTINGUP_LEAGUE_ITEM_ID = "LEAGUE_SETUP";
    private const string TUTORIAL_ITEM_ID = "TUTORIAL";
	private const string MATCHME_ITEM_ID = "MATCHME";
	private const string PLAYOFF_GAME_ITEM_ID = "PLAYOFF_GAME";
	private const string WAITING_ITEM_ID = "WAITING";
	private const string MORESTUFF_ITEM_ID = "MORESTUFF";
	private const string PROGRESSION_ITEM_ID = "PROGRESSION";
	private const string PROGRESSION_ITEM_PLAYOFFS_ID = "PROGRESSION_PLAYOFFS";
	private const string FINDAFRIEND_ITEM_ID = "FIND_A_FRIEND";
	private const string STARTER_PACK_ID = "STARTER_PACK";
	private const string WHALE_PACK_ID = "WHALE_PACK";
    private const string START_BONUS_GAME_ITEM_ID="START_BONUS_GAME";
    private const string START_QUICK_BONUS_GAME_ITEM_ID = "START_QUICK_BONUS_GAME";
	private const string CURRENCY_ITEM_ID = "CURRENCY_PACK";
    private const string DRAFTPICK_ITEM_ID = "DRAFT_PICK";
	private const string PLAYER_PACK_ITEM_ID = "PLAYERS_PACK";
    private const string UPGRADE_ITEM_ID = "UPGRADE_ITEM";
    private const string POSITIONAL_DRAFT_ITEM_ID = "POSITIONAL_DRAFT_ITEM";
    private const string PLAYERS_PACK_ITEM_ID = "PLAYERS_PACK_ITEM";
    private const string FAN_REWARDS_ITEM_ID = "FAN_REWARDS_ITEM";
    private const string BRACKET_TOURNAMENT_ITEM_ID = "BRACKET_TOURNAMENT_ITEM";
    private const string LOGIN_STREAK_TIMER_ID = "LOGIN_STREAK_TIMER_ITEM";
    private const string VIEW_LEAGUES_ITEM_ID = "VIEW_LEAGUES_ITEM_ITEM";
    private const string PRIME_EVENT_ITEM_ID = "PRIME_EVENT_ITEM_ITEM";
    private const string BLITZ_ITEM_ID = "BLITZ_ITEM";
    
    /// <summary>
    /// Written by both AddTutorialGameItem and AddWaitingForTheOpponent when they create their
    /// rows, so it refers to whichever of the two was created last.
    /// </summary>
    private NewGameItem _newGameItem;
    private NewGameItem _newPlayoffGameItem;
    private NewGameItem _newTournamentGameItem;
    private MatchMeItem _matchMeItem;
    /// <summary>
    /// Both AddBigStartBonusGameItem and AddBigStartQuickBonusGameItem store their new component
    /// here, so it holds the one created most recently.
    /// </summary>
    private QuickStartBonusGameItem _quickStartBonusGameItem;
    /// <summary>
    /// Refresh hides this while the user has not tried the tutorial and shows it afterwards.
    /// </summary>
    public GameObject startGameButton;
    private StartPlayoffItem _startPlayoffGameItem;
    private ProgressionItemPlayoffs _progressionItem;
    private ProgressionItem _progressionNewItem;
    private WhalePackItem _whalePackInstance;
    private FBFindAFriendItem _findAFriendItem;

    /// <summary>
    /// Game last opened through the Play or Info handlers, stored just before ShellManager loads
    /// it.
    /// </summary>
    private GameMetaData currentMetaData;

    public Transform StartNewGameButtonHelpLocation;
    /// <summary>
    /// Created in Init at StartNewGameButtonHelpLocation. Refresh ends by showing it only when the
    /// user needs bonus game help, and the quick bonus logic checks whether it is currently active.
    /// </summary>
    private GameObject helpItem;
    public GameObject saleTopBracketPrefab;
    public GameObject saleBottomBracketPrefab;

    private BuyHardCurrencyItem _iapItemInstance;
    private DraftPickNewItem _draftPickItemInstance;
    private PlayerPackItem _playerPackItemInstance;
    private UpgradeItem _upgradeItemInstance;
    private PositionDraftItem _positionDraftItemInstance;
    private GameSinglePlayerTournamentItem _gameSinglePlayerTournamentItemInstance;
    private PrimeEventItem _primeEventItem;
    private BlitzGameEntryItem _blitzGameItemInstance;

    /// <summary>
    /// IDs of the game rows placed during the last Refresh. The next Refresh compares them with the
    /// user's game list to pull rows for games that are gone, then clears and refills this list.
    /// </summary>
    private List<string> currentGameItemIDs = new List<string>();
    /// <summary>
    /// Game rows taken out of the table by Refresh are deactivated and queued here.
    /// AddInProgressItem dequeues and reactivates one before it falls back to instantiating the
    /// prefab.
    /// </summary>
    Queue<GameInProgressItem> gameInProgressItemsPool = new Queue<GameInProgressItem>();
    
    /// <summary>
    /// History rows whose rematch was started by RematchGamePressed. A history game found here gets
    /// no Rematch button on later refreshes, until CleanupDirtyGameInProgressItems removes the
    /// entries for that opponent.
    /// </summary>
    List<GameInProgressItem> _rematchItems = new List<GameInProgressItem>();
    /// <summary>
    /// Opponents whose rematch request has come back through OnRematch.
    /// CleanupDirtyGameInProgressItems consumes an entry the next time a row is added for a game
    /// against that opponent.
    /// </summary>
    List<string> _rematchedOpponents = new List<string>();
    /// <summary>
    /// Their-turn games found expiring during the current Refresh. They are kept out of the history
    /// section of the same pass.
    /// </summary>
    List<string> expiringGameIDs = new List<string>();
    
    /// <summary>
    /// Row whose nudge request is in flight. NudgePressed sets it and OnNudge clears it.
    /// </summary>
    GameInProgressItem _nudgeItem = null;

    /// <summary>
    /// Player id returned when a bracket tournament reward is collected.
    /// BracketTournamentRewardCollectedCallback reads it to show the acquired-player dialog.
    /// </summary>
    string _strCollectedPlayerId;

    /// <summary>
    /// Must run before the first Refresh. It creates helpItem, which Refresh shows or hides, and
    /// initializes the table that every helper writes into.
    /// </summary>
    public override void Init()
    {
        helpItem = ShellManager.Instance.SetupHelpItem(StartNewGameButtonHelpLocation);
        table.Init();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        ShellManager.Instance.TurnOffMask();
        // Rebuilds the rows on every entry to the menu, before the ad preloads below.
        this.Refresh();


        CustomAndroidUtils.Instance.SendQueries();

        AppManager.Instance.ReachedMainMenu = true;
        // Starts loading the energy video and a rewarded video for the "Gold" placement, ahead of
        // any request to show them.
        AAds_Wrapper.Instance.PreloadEnergyVideo();
        AAds_Wrapper.Instance.allAds.RewardedVideo.Load("Gold");

        // Brings the player info flag in line with user data. If the user has tried the tutorial
        // but AJavaTools.PlayerInfo still reports it incomplete, it is marked complete. The
        // opposite mismatch is left alone.
        if (AppManager.Instance.UserData.MiscUserData.HasTriedTutorial && !AJavaTools.PlayerInfo.IsTutorialCompleted())
        {
            AJavaTools.PlayerInfo.SetTutorialCompleted(true);
        }
    }

    public override void OnExit()
    {
    }

    #region BRACKET TOURNAMENTS

    private void RemoveBracketTournamentButton()
    {
        this.table.RemoveItem(BRACKET_TOURNAMENT_ITEM_ID);
    }

    /// <summary>
    /// Places the bracket tournament row at listPosition, using the pattern most Add helpers share.
    /// Find looks the row up by id. If it is found at another index, it is taken out keeping its
    /// GameObject and reinserted at listPosition. If it is not found, the prefab is instantiated
    /// and inserted, its component is fetched, and its event forwarding is pointed at the table.
    /// Refresh also calls this for the compete entry, so both uses share one row.
    /// </summary>
    private void AddBracketTournamentButton(int listPosition)
    {
        int currentTablePosition = 0;
        // Find reports whether the id is present and, when it is, writes its current index into
        // currentTablePosition.
        bool found = this.table.Find(BRACKET_TOURNAMENT_ITEM_ID, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                // Taking the row out with RemoveItemKeepInstance and reinserting it keeps the same
                // GameObject, so the row's component state and bound callbacks survive the move.
                // The Remove helpers use RemoveItem to take a row out for good.
                GameObject tempInstance = this.table.RemoveItemKeepInstance(BRACKET_TOURNAMENT_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, BRACKET_TOURNAMENT_ITEM_ID);
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.gameSinglePlayerTournamentItemPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, BRACKET_TOURNAMENT_ITEM_ID);
                _gameSinglePlayerTournamentItemInstance = itemInstance.GetComponent<GameSinglePlayerTournamentItem>();

                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
        // The press handler is rebound on every call, not only on creation, through the component
        // cached when the row was made.
        if (_gameSinglePlayerTournamentItemInstance != null)
        {
            _gameSinglePlayerTournamentItemInstance.Set(GameSinglePlayerTournamentItemPressed);
        }
    }

    /// <summary>
    /// Shows one row, made from viewLeaguesPrefab, that stands for all leagues. Refresh uses it
    /// when no started league still needs home games from the user. Its component gets no league id
    /// and a true flag, unlike the per-league rows.
    /// </summary>
    void AddViewLeaguesButton(int listPosition)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(VIEW_LEAGUES_ITEM_ID, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(VIEW_LEAGUES_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, VIEW_LEAGUES_ITEM_ID);
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.viewLeaguesPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, VIEW_LEAGUES_ITEM_ID);
                GameLeagueItem gameLeagueItem = itemInstance.GetComponent<GameLeagueItem>();

                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);

                if (gameLeagueItem != null)
                {
                    gameLeagueItem.Set(null, true);
                }
            }
        }
    }

    /// <summary>
    /// Adds or moves the row for one league, keyed by its LeagueId and made from the same
    /// viewLeaguesPrefab as the all-leagues row. The league id is passed to the component when the
    /// row is created or moved. A row already at listPosition is not touched.
    /// </summary>
    void AddLeagueButtonForGame(LeagueData leagueData, int listPosition)
    {
        int currentTablePosition = 0;
        string targetId = leagueData.LeagueId;
        bool found = this.table.Find(targetId, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(targetId);
                this.table.InsertItem(tempInstance, listPosition, targetId);

                GameLeagueItem gameLeagueItem = tempInstance.GetComponent<GameLeagueItem>();
                if (gameLeagueItem != null)
                {
                    gameLeagueItem.Set(leagueData.LeagueId, false);
                }
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.viewLeaguesPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, targetId);

                GameLeagueItem gameLeagueItem = itemInstance.GetComponent<GameLeagueItem>();
                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);

                if (gameLeagueItem != null)
                {
                    gameLeagueItem.Set(leagueData.LeagueId, false);
                }
            }
        }
    }

    private void RemoveViewLeaguesButton()
    {
        this.table.RemoveItem(VIEW_LEAGUES_ITEM_ID);
    }

    private void RemoveLoginStreakTimerItem()
    {
        this.table.RemoveItem(LOGIN_STREAK_TIMER_ID);
    }

    /// <summary>
    /// Row shown after the history section while the user has a login bonus streak. Its component's
    /// Set takes no data and is called only when the row is created.
    /// </summary>
    private void AddLoginStreakTimerItem(int listPosition)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(LOGIN_STREAK_TIMER_ID, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(LOGIN_STREAK_TIMER_ID);
                this.table.InsertItem(tempInstance, listPosition, LOGIN_STREAK_TIMER_ID);
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.loginStreakTimerItemPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, LOGIN_STREAK_TIMER_ID);
                LoginStreakInfoItem loginStreakInfoItem = itemInstance.GetComponent<LoginStreakInfoItem>();

                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);

                if (loginStreakInfoItem != null)
                {
                    loginStreakInfoItem.Set();
                }
            }
        }
    }

    /// <summary>
    /// Handles a press on the bracket tournament row, which also serves as the compete entry. What
    /// it does depends on the tournament status: collect a ready reward, open or start the current
    /// round's game, or otherwise show the tournament info dialog.
    /// </summary>
    void GameSinglePlayerTournamentItemPressed()
    {

        EBracketTournamentStatus bracketTournamentStatus = BracketTournamentStatus.GetBracketTournamentStatus();

        switch (bracketTournamentStatus)
        {
            case EBracketTournamentStatus.ReadyToCollectReward:
                {
                    // CollectRewardPlayer returns the player id that the callback later shows, so
                    // it is kept in a field rather than a local.
                    _strCollectedPlayerId = AppManager.Instance.UserData.BracketTournamentData.CollectRewardPlayer(BracketTournamentRewardCollectedCallback);
                    break;
                }
            case EBracketTournamentStatus.NeedGameCreated:
            case EBracketTournamentStatus.GameInProgress:
                {
                    // Looks up the round the user is on by RoundIndex. A null round leaves the
                    // press with no effect.
                    BracketTournamentRoundData brData = AppManager.Instance.UserData.BracketTournamentData.GetRoundDataFromIndex(AppManager.Instance.UserData.BracketTournamentData.RoundIndex);
                    if (brData != null)
                    {
                        // A GameID of "-1" marks a round with no server game yet. Any other value
                        // names a game that may or may not be in the local game list.
                        if (brData.GameID != "-1")
                        {
                            // A game already in the local list is opened directly. Otherwise the
                            // round game is started while the network progress popup shows.
                            GameMetaData foundMetaData = AppManager.Instance.UserData.GameList.Get(brData.GameID);
                            if (foundMetaData != null)
                            {
                                ShellManager.Instance.LoadGameForGameplay(foundMetaData);
                            }
                            else
                            {
                                // Auto Start the game
                                NetworkPopupsManager.Instance.ShowNetworkProgress();
                                ShellManager.Instance.StartBracketTournamentGame(brData);
                                
                            }
                        }
                        else
                        {
                            // Refreshes the menu before asking the shell to start the round game.
                            Refresh();
                            ShellManager.Instance.StartBracketTournamentGame(brData);
                        }
                    }
                    break;
                }

            default:
                {
                    ShellManager.Instance.ShowSinglePlayerTournamentInfoDialog();
                    break;
                }
        }
    }

    /// <summary>
    /// On success, updates the menus that show owned players and the compete tournaments menu, then
    /// shows the acquired-player dialog for the id saved by the press handler. On failure it does
    /// nothing.
    /// </summary>
    void BracketTournamentRewardCollectedCallback(bool bSuccess)
    {
        if (bSuccess)
        {
            ShellManager.Instance.UpdateMenusAfterPlayerBought();
            ShellManager.Instance.RefreshCompeteTournamentsMenu();

            ShellManager.Instance.ShowDialogPlayerAcquired(_strCollectedPlayerId, null);
        }
    }

    #endregion

    /// <summary>
    /// Header rows use the localized title as their table id, so RemoveHeader and later AddHeader
    /// calls must pass the same Strings.GetString result to match it. A header that is already
    /// present is only moved.
    /// </summary>
    private void AddHeader(string title, int listPosition)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(title, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(title);
                this.table.InsertItem(tempInstance, listPosition, title);
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.TurnHeader);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, title);
                TurnHeader turnHeader = itemInstance.GetComponent<TurnHeader>();
                turnHeader.Set(title);
                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
    }

    private void RemoveHeader(string title)
    {
        this.table.RemoveItem(title);
    }

    /// <summary>
    /// Only moves an existing setup row to listPosition. It never creates one, so it has an effect
    /// only when a row with SETTINGUP_ITEM_ID is already in the table.
    /// </summary>
    private void AddSettingUpGame(int listPosition)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(SETTINGUP_ITEM_ID, ref currentTablePosition);
        if ((found) && (currentTablePosition != listPosition))
        {
            GameObject tempInstance = this.table.RemoveItemKeepInstance(SETTINGUP_ITEM_ID);
            this.table.InsertItem(tempInstance, listPosition, SETTINGUP_ITEM_ID);
        }
    }

    private void RemoveSettingUpGame()
    {
        this.table.RemoveItem(SETTINGUP_ITEM_ID);
    }

    /// <summary>
    /// Same as AddSettingUpGame, for the playoff setup row: it moves the row only if the row is
    /// present.
    /// </summary>
    private void AddSettingUpPlayoffGame(int listPosition)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(SETTINGUP_PLAYOFF_ITEM_ID, ref currentTablePosition);
        if ((found) && (currentTablePosition != listPosition))
        {
            GameObject tempInstance = this.table.RemoveItemKeepInstance(SETTINGUP_PLAYOFF_ITEM_ID);
            this.table.InsertItem(tempInstance, listPosition, SETTINGUP_PLAYOFF_ITEM_ID);
        }
    }
    
    private void RemoveSettingUpPlayoffGame()
    {
        this.table.RemoveItem(SETTINGUP_PLAYOFF_ITEM_ID);
    }

    /// <summary>
    /// Same move-only behavior, for the league setup row.
    /// </summary>
    private void AddSettingUpLeagueGame(int listPosition)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(SETTINGUP_LEAGUE_ITEM_ID, ref currentTablePosition);
        if ((found) && (currentTablePosition != listPosition))
        {
            GameObject tempInstance = this.table.RemoveItemKeepInstance(SETTINGUP_LEAGUE_ITEM_ID);
            this.table.InsertItem(tempInstance, listPosition, SETTINGUP_LEAGUE_ITEM_ID);
        }
    }

    private void RemoveSettingUpLeagueGame()
    {
        this.table.RemoveItem(SETTINGUP_LEAGUE_ITEM_ID);
    }

    /// <summary>
    /// Same move-only behavior, for the tournament setup row.
    /// </summary>
    private void AddSettingUpTournamentGame(int listPosition)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(SETTINGUP_TOURNAMENT_ITEM_ID, ref currentTablePosition);
        if ((found) && (currentTablePosition != listPosition))
        {
            GameObject tempInstance = this.table.RemoveItemKeepInstance(SETTINGUP_TOURNAMENT_ITEM_ID);
            this.table.InsertItem(tempInstance, listPosition, SETTINGUP_TOURNAMENT_ITEM_ID);
        }
    }

    private void RemoveSettingUpTournamentGame()
    {
        this.table.RemoveItem(SETTINGUP_TOURNAMENT_ITEM_ID);
    }

    /// <summary>
    /// Adds or moves the prime event row. Whether it was found or created, it passes the row the
    /// current event data, so the row follows the event state on each Refresh.
    /// </summary>
    void AddPrimeEventItem(UserPrimeEventData primeEventData, int listPosition)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(PRIME_EVENT_ITEM_ID, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(PRIME_EVENT_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, PRIME_EVENT_ITEM_ID);
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.primeEventItemPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, PRIME_EVENT_ITEM_ID);
                _primeEventItem = itemInstance.GetComponent<PrimeEventItem>();

                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }

        if (_primeEventItem != null)
        {
            _primeEventItem.Set(primeEventData);
        }
    }

    private void RemovePrimeEventItem()
    {
        this.table.RemoveItem(PRIME_EVENT_ITEM_ID);
    }

    /// <summary>
    /// Creates the Learn To Play row from newGamePrefab. A new row is added with AddItem rather
    /// than inserted at listPosition; only an existing row is moved to listPosition.
    /// </summary>
    private void AddTutorialGameItem(int listPosition)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(TUTORIAL_ITEM_ID, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(TUTORIAL_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, TUTORIAL_ITEM_ID);
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.newGamePrefab);
            if (itemInstance != null)
            {
                this.table.AddItem(itemInstance, TUTORIAL_ITEM_ID);

                UIButtonMessageWithParam buttonMessage = itemInstance.GetComponent<UIButtonMessageWithParam>();
                if (buttonMessage != null)
                {
                    // The button calls back by method name, so renaming TutorialGameAction also
                    // requires changing this string.
                    buttonMessage.target = this.gameObject;
                    buttonMessage.functionName = "TutorialGameAction";
                }

                _newGameItem = itemInstance.GetComponent<NewGameItem>();
                if (_newGameItem != null)
                {
                    _newGameItem.Set(Strings.GetString("Learn To Play"));
                }

                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
    }

    private void RemoveTutorialGameItem()
    {
        this.table.RemoveItem(TUTORIAL_ITEM_ID);
    }

	/// <summary>
	/// Match-me row. Its button is bound to MatchMeButtonPressed when the row is created and is not
	/// rebound later.
	/// </summary>
	private void AddBigStartGameItem(int listPosition)
	{
		int currentTablePosition = 0;
		bool found = this.table.Find(MATCHME_ITEM_ID, ref currentTablePosition);
		if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(MATCHME_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, MATCHME_ITEM_ID);
            }
        }
		else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.matchMePrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, MATCHME_ITEM_ID);

                _matchMeItem = itemInstance.GetComponent<MatchMeItem>();

                if (_matchMeItem != null)
                {
					_matchMeItem.Set(MatchMeButtonPressed);
				}

                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
		}
	}
	
	private void RemoveBigStartGameItem()
	{
		this.table.RemoveItem(MATCHME_ITEM_ID);
	}

	/// <summary>
	/// Full bonus game row. It and the quick bonus row share startBonusGamePrefab. They differ only
	/// in id, bound handler and the flag passed to Set: false here, true for the quick version.
	/// </summary>
	private void AddBigStartBonusGameItem(int listPosition)
	{
		int currentTablePosition = 0;
		bool found = this.table.Find(START_BONUS_GAME_ITEM_ID, ref currentTablePosition);
		if (found)
		{
			if (currentTablePosition != listPosition)
			{
				GameObject tempInstance = this.table.RemoveItemKeepInstance(START_BONUS_GAME_ITEM_ID);
				this.table.InsertItem(tempInstance, listPosition, START_BONUS_GAME_ITEM_ID);
			}
		}
		else
		{
			GameObject itemInstance = (GameObject)GameObject.Instantiate(this.startBonusGamePrefab);
			if (itemInstance != null)
			{
                this.table.InsertItem(itemInstance, listPosition, START_BONUS_GAME_ITEM_ID);

                _quickStartBonusGameItem = itemInstance.GetComponent<QuickStartBonusGameItem>();
                
				if (_quickStartBonusGameItem != null)
                {
                    _quickStartBonusGameItem.Set(QuickStartBonusGameButtonPressed, false);
				}

                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
    }
    
    private void RemoveBigStartBonusGameItem()
    {
        this.table.RemoveItem(START_BONUS_GAME_ITEM_ID);
    }

    /// <summary>
    /// Quick bonus game row, created from the same prefab with the flag true and bound to
    /// QuickStartQuickBonusGameButtonPressed.
    /// </summary>
    private void AddBigStartQuickBonusGameItem(int listPosition)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(START_QUICK_BONUS_GAME_ITEM_ID, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(START_QUICK_BONUS_GAME_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, START_QUICK_BONUS_GAME_ITEM_ID);
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.startBonusGamePrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, START_QUICK_BONUS_GAME_ITEM_ID);

                _quickStartBonusGameItem = itemInstance.GetComponent<QuickStartBonusGameItem>();

                if (_quickStartBonusGameItem != null)
                {
                    _quickStartBonusGameItem.Set(QuickStartQuickBonusGameButtonPressed, true);
                }

                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
    }

    private void RemoveBigStartQuickBonusGameItem()
    {
        this.table.RemoveItem(START_QUICK_BONUS_GAME_ITEM_ID);
    }

    /// <summary>
    /// Playoff start row. An existing row gets DataUpdate on every call so its content follows
    /// current user data, while the press handler is bound only on creation.
    /// </summary>
    private void AddStartPlayoffGameItem(int listPosition)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(PLAYOFF_GAME_ITEM_ID, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(PLAYOFF_GAME_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, PLAYOFF_GAME_ITEM_ID);
            }

            if (_startPlayoffGameItem != null)
            {
                _startPlayoffGameItem.DataUpdate();
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.startPlayoffPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, PLAYOFF_GAME_ITEM_ID);

                _startPlayoffGameItem = itemInstance.GetComponent<StartPlayoffItem>();

                if (_startPlayoffGameItem != null)
                {
                    _startPlayoffGameItem.Set(StartPlayoffGameButtonPressed);
                }

                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
    }

    private void RemoveStartPlayoffGameItem()
    {
        this.table.RemoveItem(PLAYOFF_GAME_ITEM_ID);
    }
    
    /// <summary>
    /// Specialty pack row, stored under WHALE_PACK_ID. The component is given the pack and
    /// WhalePackButtonPressed when the row is created.
    /// </summary>
    private void AddSpecialtyPackItem(int listPosition, SpecialtyPack specialtyDivisionPack)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(WHALE_PACK_ID, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(WHALE_PACK_ID);
                this.table.InsertItem(tempInstance, listPosition, WHALE_PACK_ID);
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.whalePackPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, WHALE_PACK_ID);
                _whalePackInstance = itemInstance.GetComponent<WhalePackItem>();
				_whalePackInstance.Set(specialtyDivisionPack, WhalePackButtonPressed);
                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
    }

    private void RemoveSpecialtyPackItem()
    {
        this.table.RemoveItem(WHALE_PACK_ID);
    }
    
    /// <summary>
    /// Hard currency offer row. Whether found or created, the component is set with the current
    /// pack and BuyHardCurrencyCallback, so the same row can show a different pack after a later
    /// Refresh.
    /// </summary>
    private void AddCurrencyItem(int listPosition, CurrencyPack pack)
    {
        int currentTablePosition = 0;
        
        bool found = this.table.Find(CURRENCY_ITEM_ID, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(CURRENCY_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, CURRENCY_ITEM_ID);
            }

            if (_iapItemInstance != null)
            {
                _iapItemInstance.Set(pack, BuyHardCurrencyCallback);
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.hcPackPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, CURRENCY_ITEM_ID);
                _iapItemInstance = itemInstance.GetComponent<BuyHardCurrencyItem>();
                _iapItemInstance.Set(pack, BuyHardCurrencyCallback);
                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
    }

    /// <summary>
    /// Reports the click to analytics, then starts the store transaction with the pack's
    /// AppleIAPProductID.
    /// </summary>
    private void BuyHardCurrencyCallback(CurrencyPack pack)
    {
        GameAnalytics.ReportIAPPurchaseClicked(pack);

        ShellManager.Instance.StartIAPTransaction(pack.AppleIAPProductID);
    }

    private void RemoveCurrencyItem()
    {
        this.table.RemoveItem(CURRENCY_ITEM_ID);
    }
    
    /// <summary>
    /// Blitz offer row. The press goes straight to ShellManager.Instance.JoinBlitz, and the
    /// component is set again with the given blitz on each call.
    /// </summary>
    private void AddBlitzGameItem(int listPosition, Blitz blitzGame)
    {
        int currentTablePosition = 0;
        
        bool found = this.table.Find(BLITZ_ITEM_ID, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(BLITZ_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, BLITZ_ITEM_ID);
            }

            if (_blitzGameItemInstance != null)
            {
                _blitzGameItemInstance.Set(blitzGame, ShellManager.Instance.JoinBlitz);
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.blitzGamePrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, BLITZ_ITEM_ID);
                _blitzGameItemInstance = itemInstance.GetComponent<BlitzGameEntryItem>();
                _blitzGameItemInstance.Set(blitzGame, ShellManager.Instance.JoinBlitz);
                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
    }
    
    private void RemoveBlitzGameItem()
    {
        this.table.RemoveItem(BLITZ_ITEM_ID);
    }
    
    /// <summary>
    /// Draft pick offer row. When the pick is not EligibleToDisplay the method returns before
    /// touching the table, so an earlier row with this id keeps its place and data.
    /// </summary>
    private void AddDraftPickItem(int listPosition, DraftPick draftPick)
    {
        if (!draftPick.EligibleToDisplay)
        {
            return;
        }

		int currentTablePosition = 0;
		bool found = this.table.Find(DRAFTPICK_ITEM_ID, ref currentTablePosition);
		if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(DRAFTPICK_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, DRAFTPICK_ITEM_ID);
            }

            if (_draftPickItemInstance != null)
            {
                _draftPickItemInstance.Set(draftPick);
            }
        }
		else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.draftPickPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, DRAFTPICK_ITEM_ID);
                _draftPickItemInstance = itemInstance.GetComponent<DraftPickNewItem>();
                _draftPickItemInstance.Set(draftPick);
                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
		}
	}

	private void RemoveDraftPickItem()
	{
		this.table.RemoveItem(DRAFTPICK_ITEM_ID);
	}

    /// <summary>
    /// Upgrade offer row for one upgrade category. The category is set again whether the row was
    /// found or created.
    /// </summary>
    private void AddUpgradeItem(int listPosition, EUpgradeCategory category)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(UPGRADE_ITEM_ID, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(UPGRADE_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, UPGRADE_ITEM_ID);
            }

            if (_upgradeItemInstance != null)
            {
                _upgradeItemInstance.Set(category);
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.upgradePrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, UPGRADE_ITEM_ID);

                _upgradeItemInstance = itemInstance.GetComponent<UpgradeItem>();

                _upgradeItemInstance.Set(category);
                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
    }

    private void RemoveUpgradeItem()
    {
        this.table.RemoveItem(UPGRADE_ITEM_ID);
    }


    /// <summary>
    /// Positional draft row. Like AddDraftPickItem, it returns early for a pick that is not
    /// EligibleToDisplay, and it passes null for the component's other three arguments.
    /// </summary>
    private void AddPositionalPickItem(int listPosition, DraftPick draftPick)
    {
        if (!draftPick.EligibleToDisplay)
        {
            return;
        }

        int currentTablePosition = 0;
        bool found = this.table.Find(POSITIONAL_DRAFT_ITEM_ID, ref currentTablePosition);
        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(POSITIONAL_DRAFT_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, POSITIONAL_DRAFT_ITEM_ID);
            }

            if (_positionDraftItemInstance != null)
            {
                _positionDraftItemInstance.Set(draftPick,null,null,null);
            }
        }
        else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.positionalDraftPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, POSITIONAL_DRAFT_ITEM_ID);
                _positionDraftItemInstance = itemInstance.GetComponent<PositionDraftItem>();
                _positionDraftItemInstance.Set(draftPick, null, null, null);
                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
    }

    private void RemovePositionalPickItem()
    {
        this.table.RemoveItem(POSITIONAL_DRAFT_ITEM_ID);
    }

    #region Porting WP8 Features

    /// <summary>
    /// Chooses which offers to show and places them from currentListPosition, advancing it by one
    /// for each row added. The choice is a chain of fallbacks, in this order: a division-based
    /// specialty pack; an owned draft pick; a hard-currency blitz; an affordable top draft pick; a
    /// special currency or specialty pack; a soft-currency upgrade; a cheaper draft pick or a
    /// positional pick. Several steps are allowed only in particular launch buckets checked by
    /// CheckIfLoadNumberModIsGood. Every offer kind not chosen is removed.
    /// </summary>
    private void AddUpsellItems(ref int currentListPosition)
    {
        CurrencyPack cpSCPack = null;
        DraftPick draftPickToDisplay = null;
        DraftPick fallbackDraftPick = null;
        Blitz relevantBlitzGame = null;
        bool bShowUpgrade = false;
        EUpgradeCategory upgradeCategoryToDisplay = EUpgradeCategory.OffensiveCoordinator;

        SpecialtyPack wpc = null;

        //Currency pack, draft pick, single upgrade 
        if (AppManager.Instance.UserData.UserStatData.OverallWins >= 3 || AppManager.Instance.UserData.HasMonetizedCount > 0)
        {
            // A specialty pack picked by division for right now takes priority over every other
            // choice. When one is found, only it and the pack rows are shown.
            wpc = AppManager.Instance.Configuration.SpecialtyPacks.GetDivisionBasedSpecialtyPackToShowNow();
            if (wpc == null)
            {
                //// DRAFT PICK
                if (AppManager.Instance.UserData.DraftPicksOwned.Ownes("NumberOneDraftPick") > 0)
                {
                    draftPickToDisplay = AppManager.Instance.Configuration.GetDraftPick("NumberOneDraftPick");
                }
                else if (AppManager.Instance.UserData.DraftPicksOwned.Ownes("FirstRoundDraftPick") > 0)
                {
                    draftPickToDisplay = AppManager.Instance.Configuration.GetDraftPick("FirstRoundDraftPick");
                }
                else if (AppManager.Instance.UserData.DraftPicksOwned.Ownes("SecondRoundDraftPick") > 0)
                {
                    draftPickToDisplay = AppManager.Instance.Configuration.GetDraftPick("SecondRoundDraftPick");
                }
                else if (AppManager.Instance.UserData.DraftPicksOwned.Ownes("LateRoundDraftPick") > 0)
                {
                    draftPickToDisplay = AppManager.Instance.Configuration.GetDraftPick("LateRoundDraftPick");
                }
                else if (AppManager.Instance.UserData.DraftPicksOwned.Ownes("StartingPitcherDraftPick") > 0)
                {
                    draftPickToDisplay = AppManager.Instance.Configuration.GetDraftPick("StartingPitcherDraftPick");
                }
                else if (AppManager.Instance.UserData.DraftPicksOwned.Ownes("ReliefPitcherDraftPick") > 0)
                {
                    draftPickToDisplay = AppManager.Instance.Configuration.GetDraftPick("ReliefPitcherDraftPick");
                }
                else
                {
                    // Only launch buckets 1 and 4 consider a blitz, and only when the list exists
                    // and has items.
                    if (AppManager.Instance.Configuration.BlitzList != null && AppManager.Instance.Configuration.BlitzList.Items != null)
                    {
                        if (CheckIfLoadNumberModIsGood(1) || CheckIfLoadNumberModIsGood(4))
                        {
                            foreach (Blitz currentBlitz in AppManager.Instance.Configuration.BlitzList.Items)
                            {
                                // Keeps the most expensive HARD-currency blitz the user can
                                // afford. Example: with 500 hard currency and HARD blitzes costing
                                // 100, 300 and 800, the 800 one is skipped as unaffordable, and
                                // 300 replaces 100 as the dearer one.
                                if (currentBlitz.CurrencyType.Equals("HARD") == true)
                                {
                                    if (AppManager.Instance.UserData.HardCurrency >= currentBlitz.Cost)
                                    {
                                        if (relevantBlitzGame == null)
                                        {
                                            relevantBlitzGame = currentBlitz;
                                        }
                                        else
                                        {
                                            if (currentBlitz.Cost > relevantBlitzGame.Cost)
                                            {
                                                relevantBlitzGame = currentBlitz;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (relevantBlitzGame == null)
                    {
                        // Top picks need a price strictly below the user's hard currency and
                        // launch bucket 2. The number one pick is tried before the first round
                        // pick.
                        long userHC = AppManager.Instance.UserData.HardCurrency;

                        DraftPick draftPickCandidate1 = AppManager.Instance.Configuration.GetDraftPick("NumberOneDraftPick");
                        if (draftPickCandidate1 != null && draftPickCandidate1.GetPriceForUser() < userHC && CheckIfLoadNumberModIsGood(2))
                        {
                            draftPickToDisplay = draftPickCandidate1;
                        }
                        else
                        {
                            DraftPick draftPickCandidate2 = AppManager.Instance.Configuration.GetDraftPick("FirstRoundDraftPick");
                            if (draftPickCandidate2 != null && draftPickCandidate2.GetPriceForUser() < userHC && CheckIfLoadNumberModIsGood(2))
                            {
                                draftPickToDisplay = draftPickCandidate2;
                            }
                            else
                            {
                                // Both are cleared before GetSpecialItemToShow, which sets at most
                                // one of them and is called only in launch bucket 1.
                                wpc = null;
                                cpSCPack = null;

                                if (CheckIfLoadNumberModIsGood(1))
                                {
                                    GetSpecialItemToShow(ref wpc, ref cpSCPack);
                                }
                                if (wpc == null && cpSCPack == null)
                                {
                                    long userSC = AppManager.Instance.UserData.SoftCurrency;

                                    // Upgrades are considered in launch bucket 3, or in bucket 1
                                    // when DivisionRank is below 3.
                                    if (CheckIfLoadNumberModIsGood(3) || (AppManager.Instance.UserData.UserProgressionData.DivisionRank < 3 && CheckIfLoadNumberModIsGood(1)))
                                    {
                                        // Tries categories in a fixed order, from offensive
                                        // coordinator through special teams coach, and stops at
                                        // the first one whose next level the user can pay for in
                                        // soft currency. If none qualifies,
                                        // upgradeCategoryToDisplay is left at the last category
                                        // tried but bShowUpgrade stays false, so no upgrade row
                                        // appears.
                                        if (bShowUpgrade == false)
                                        {
                                            //// UPGRADE
                                            upgradeCategoryToDisplay = EUpgradeCategory.OffensiveCoordinator;
                                            bShowUpgrade = IsEnoughSCForUpgrade(EUpgradeCategory.OffensiveCoordinator);
                                        }

                                        if (bShowUpgrade == false)
                                        {
                                            //// UPGRADE
                                            upgradeCategoryToDisplay = EUpgradeCategory.DefensiveCoordinator;
                                            bShowUpgrade = IsEnoughSCForUpgrade(EUpgradeCategory.DefensiveCoordinator);
                                        }

                                        if (bShowUpgrade == false)
                                        {
                                            //// UPGRADE
                                            upgradeCategoryToDisplay = EUpgradeCategory.QBCoach;
                                            bShowUpgrade = IsEnoughSCForUpgrade(EUpgradeCategory.QBCoach);
                                        }
                                        if (bShowUpgrade == false)
                                        {
                                            //// UPGRADE
                                            upgradeCategoryToDisplay = EUpgradeCategory.RBCoach;
                                            bShowUpgrade = IsEnoughSCForUpgrade(EUpgradeCategory.RBCoach);
                                        }
                                        if (bShowUpgrade == false)
                                        {
                                            //// UPGRADE
                                            upgradeCategoryToDisplay = EUpgradeCategory.WRCoach;
                                            bShowUpgrade = IsEnoughSCForUpgrade(EUpgradeCategory.WRCoach);
                                        }
                                        if (bShowUpgrade == false)
                                        {
                                            //// UPGRADE
                                            upgradeCategoryToDisplay = EUpgradeCategory.OLCoach;
                                            bShowUpgrade = IsEnoughSCForUpgrade(EUpgradeCategory.OLCoach);
                                        }
                                        if (bShowUpgrade == false)
                                        {
                                            //// UPGRADE
                                            upgradeCategoryToDisplay = EUpgradeCategory.DLCoach;
                                            bShowUpgrade = IsEnoughSCForUpgrade(EUpgradeCategory.DLCoach);
                                        }

                                        if (bShowUpgrade == false)
                                        {
                                            //// UPGRADE
                                            upgradeCategoryToDisplay = EUpgradeCategory.LBCoach;
                                            bShowUpgrade = IsEnoughSCForUpgrade(EUpgradeCategory.LBCoach);
                                        }
                                        if (bShowUpgrade == false)
                                        {
                                            //// UPGRADE
                                            upgradeCategoryToDisplay = EUpgradeCategory.DBCoach;
                                            bShowUpgrade = IsEnoughSCForUpgrade(EUpgradeCategory.DBCoach);
                                        }
                                        if (bShowUpgrade == false)
                                        {
                                            //// UPGRADE
                                            upgradeCategoryToDisplay = EUpgradeCategory.SpecialTeamsCoach;
                                            bShowUpgrade = IsEnoughSCForUpgrade(EUpgradeCategory.SpecialTeamsCoach);
                                        }
                                    }

                                    // Without an upgrade, a second round pick, or else a late
                                    // round pick, is offered when its price is strictly below soft
                                    // currency, DivisionRank is below 3 and the launch bucket is 3
                                    // or 1.
                                    if (bShowUpgrade == false)
                                    {
                                        //// SECOND OR LATE DRAFT PICK
                                        DraftPick draftPickCandidate3 = AppManager.Instance.Configuration.GetDraftPick("SecondRoundDraftPick");
                                        if (draftPickCandidate3 != null && draftPickCandidate3.GetPriceForUser() < userSC && AppManager.Instance.UserData.UserProgressionData.DivisionRank < 3 && (CheckIfLoadNumberModIsGood(3) || CheckIfLoadNumberModIsGood(1)))
                                        {
                                            draftPickToDisplay = draftPickCandidate3;
                                        }
                                        else
                                        {
                                            DraftPick draftPickCandidate4 = AppManager.Instance.Configuration.GetDraftPick("LateRoundDraftPick");
                                            if (draftPickCandidate4 != null && draftPickCandidate4.GetPriceForUser() < userSC && AppManager.Instance.UserData.UserProgressionData.DivisionRank < 3 && (CheckIfLoadNumberModIsGood(3) || CheckIfLoadNumberModIsGood(1)))
                                            {
                                                draftPickToDisplay = draftPickCandidate4;
                                            }
                                            else
                                            {
                                                DraftPick positionalDraftPick = GetPositionalDraftPick();
                                                if (positionalDraftPick != null && CheckIfLoadNumberModIsGood(1))
                                                {
                                                    fallbackDraftPick = positionalDraftPick;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Rows are placed in this fixed order: currency pack, blitz, draft pick, positional pick,
        // upgrade, specialty pack, then the player packs. Each shown row takes the next position,
        // and each hidden kind is removed so a row from an earlier Refresh does not linger.
        if (cpSCPack != null)
        {
            AddCurrencyItem(currentListPosition, cpSCPack);
            currentListPosition++;
        }
        else
        {
            RemoveCurrencyItem();
        }

        if (relevantBlitzGame != null)
        {
            AddBlitzGameItem(currentListPosition, relevantBlitzGame);
            currentListPosition++;
        }
        else
        {
            RemoveBlitzGameItem();
        }

        if (draftPickToDisplay != null)
        {
            AddDraftPickItem(currentListPosition, draftPickToDisplay);
            currentListPosition++;
        }
        else
        {
            RemoveDraftPickItem();
        }

        if (fallbackDraftPick != null)
        {
            AddPositionalPickItem(currentListPosition, fallbackDraftPick);
            currentListPosition++;
        }
        else
        {
            RemovePositionalPickItem();
        }

        if (bShowUpgrade == true)
        {
            AddUpgradeItem(currentListPosition, upgradeCategoryToDisplay);
            currentListPosition++;
        }
        else
        {
            RemoveUpgradeItem();
        }

        if (wpc != null)
        {
            AddSpecialtyPackItem(currentListPosition, wpc);
            currentListPosition++;
        }
        else
        {
            RemoveSpecialtyPackItem();
        }

        // The pack rows are decided on their own, outside the win and monetization gate above.
        AddPackItems(ref currentListPosition);
    }

    /// <summary>
    /// The configuration's player pack, and its multi draft until the user has bought it, follow
    /// the other offers.
    /// </summary>
    private void AddPackItems(ref int currentListPosition)
    {
        PlayerPack playerPack = AppManager.Instance.Configuration.PlayerPack;
        if (playerPack != null && AddPackItem(currentListPosition, PLAYER_PACK_ITEM_ID, playerPackPrefab))
        {
            // AddPackItem has just put the row in the table, so looking it up by id finds it
            // whether it was created or moved.
            _playerPackItemInstance = this.table.GetItemInstance(PLAYER_PACK_ITEM_ID).GetComponent<PlayerPackItem>();
            _playerPackItemInstance.Set(playerPack);
            currentListPosition++;
        }
        else
        {
            this.table.RemoveItem(PLAYER_PACK_ITEM_ID);
        }

        MultiDraft multiDraft = AppManager.Instance.Configuration.MultiDraft;
        // The multi draft row stays only until MultiDraftPickPackPurchased is set.
        if (multiDraft != null && !AppManager.Instance.UserData.MiscUserData.MultiDraftPickPackPurchased && AddPackItem(currentListPosition, PLAYERS_PACK_ITEM_ID, playersPackPrefab))
        {
            this.table.GetItemInstance(PLAYERS_PACK_ITEM_ID).GetComponent<MultiDraftItem>().Set(multiDraft);
            currentListPosition++;
        }
        else
        {
            this.table.RemoveItem(PLAYERS_PACK_ITEM_ID);
        }
    }

    /// <summary>
    /// Puts the row of that id at listPosition, made from prefab if it is not in the table yet;
    /// false without a prefab.
    /// </summary>
    private bool AddPackItem(int listPosition, string id, GameObject prefab)
    {
        int currentTablePosition = 0;
        if (this.table.Find(id, ref currentTablePosition))
        {
            if (currentTablePosition != listPosition)
            {
                // The row is taken out keeping its GameObject and reinserted in one step, the same
                // move the other helpers make.
                this.table.InsertItem(this.table.RemoveItemKeepInstance(id), listPosition, id);
            }
            return true;
        }
        if (prefab == null)
        {
            return false;
        }
        GameObject itemInstance = (GameObject)GameObject.Instantiate(prefab);
        this.table.InsertItem(itemInstance, listPosition, id);
        ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
        return true;
    }

    /// <summary>
    /// Rotates offers across app launches. The launch count is grouped in fives and shifted by one,
    /// then taken modulo 4 below division rank 3 or modulo 9 from rank 3 up; the method returns
    /// whether that bucket equals iResult. Example: 12 launches gives 12/5 = 2, plus 1 is 3, and 3
    /// % 4 = 3, so only iResult 3 passes for a low-rank user.
    /// </summary>
    bool CheckIfLoadNumberModIsGood(int iResult)
    {
        int iModNumber;

        if (AppManager.Instance.UserData.UserProgressionData.DivisionRank < 3)
        {
            iModNumber = 4;
        }
        else
        {
            iModNumber = 9;
        }

        // Integer division keeps the bucket fixed for five launches in a row, so launches 0 to 4
        // all give bucket 1. With modulus 4 the remainder is at most 3, so iResult 4 can only
        // match for ranks 3 and up.
        if ((((ShellManager.numberOfLaunches / 5) + 1) % iModNumber) == iResult)
        {
            return true;
        }

        return false;
    }

    DraftPick GetPositionalDraftPick()
    {
        RosterData rosterData = AppManager.Instance.UserData.RosterData;

        ERosterPositionType erposition = rosterData.GetSinglePositionToImprove();

        return null;
    }

    /// <summary>
    /// Sets at most one of the two outputs and leaves the other untouched. Users who bought the
    /// multi draft pick pack get a hard currency pack chosen by division and by which gold packs
    /// they already bought. Other users get the superstar specialty pack on some days of the month.
    /// </summary>
    void GetSpecialItemToShow(ref SpecialtyPack specialtyPackToDisplay, ref CurrencyPack currencyPackToDisplay)
    {
        MiscUserData miscUserData = AppManager.Instance.UserData.MiscUserData;
        SpecialtyPacks specialtyPacks = AppManager.Instance.Configuration.SpecialtyPacks;

        int wins = AppManager.Instance.UserData.UserProgressionData.DivisionWins;
        int division = AppManager.Instance.UserData.UserProgressionData.DivisionRank;

            if (miscUserData.MultiDraftPickPackPurchased == true)
            {
                // From division 5 up, the pack depends only on TonOfGoldPurchased and is offered
                // regardless of wins.
                if (division >= 5)
                {
                    if (miscUserData.TonOfGoldPurchased == true)
                    {
                        currencyPackToDisplay = AppManager.Instance.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.football16.mountain_gold");
                    }
                    else
                    {
                        currencyPackToDisplay = AppManager.Instance.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.football16.ton_gold_vgp_20");
                    }
                }
                else if ((wins % 4) == 0)
                {
                    // Reached only when DivisionWins is a multiple of 4, including 0; for example
                    // 8 wins qualifies and 9 does not. Divisions 0 to 2, division 3 and division 4
                    // each choose between two packs by a purchase flag.
                    switch (division)
                    {
                        case 0:
                        case 1:
                        case 2:
                            {
                                if (miscUserData.HeapOfGoldPurchased == true)
                                {
                                    currencyPackToDisplay = AppManager.Instance.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.football16.pile_gold");
                                }
                                else
                                {
                                    currencyPackToDisplay = AppManager.Instance.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.football16.stack_gold_vgp_20");
                                }
                                break;
                            }
                        case 3:
                            {
                                if (miscUserData.TonOfGoldPurchased == true)
                                {
                                    currencyPackToDisplay = AppManager.Instance.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.football16.ton_gold");
                                }
                                else
                                {
                                    currencyPackToDisplay = AppManager.Instance.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.football16.ton_gold_vgp_10");
                                }
                                break;
                            }
                        case 4:
                            {
                                if (miscUserData.TonOfGoldPurchased == true)
                                {
                                    currencyPackToDisplay = AppManager.Instance.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.football16.ton_gold");
                                }
                                else
                                {
                                    currencyPackToDisplay = AppManager.Instance.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.football16.ton_gold_vgp_20");
                                }
                                break;
                            }
                        default:
                            {
                                currencyPackToDisplay = AppManager.Instance.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.football16.ton_gold");
                                break;
                            }
                    }
                }
            }
            else
            {
                // Uses the day of the month from the app's current time. Days 4, 8, 12 and so on
                // up to 28 show the pack; all other days show nothing.
                int day = AppManager.Instance.CurrentDateTime().Day;
                int remainder = day % 4;
                if (remainder == 0)
                {
                    specialtyPackToDisplay = specialtyPacks.GetByID("FOOTBALL_SUPERSTAR_PACK");
                }
            }
    }


    /// <summary>
    /// True when the next level of the category has a soft currency price above zero that the user
    /// can pay. A zero price, or no cost entry for the next level, gives false. Example: at level 2
    /// the cost for level 3 is looked up; a price of 1000 passes with 1000 soft currency and fails
    /// with 999.
    /// </summary>
    bool IsEnoughSCForUpgrade(EUpgradeCategory cat)
    {
        long iSoftCurrency = AppManager.Instance.UserData.SoftCurrency;
        UpgradesOwned upgradesOwned = AppManager.Instance.UserData.UpgradesOwned;
        UpgradeCost upgradeCost = AppManager.Instance.Configuration.UpgradeCosts.GetByLevel(upgradesOwned.GetUpgradeLevel(cat) + 1);

        if ((upgradeCost != null) && (upgradeCost.SoftCurrencyPrice > 0 && upgradeCost.SoftCurrencyPrice <= iSoftCurrency))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gated by ShellManager.ProposeClick; a declined click or a null pack does nothing. Otherwise
    /// it starts the store transaction, then reports the click.
    /// </summary>
    private void WhalePackButtonPressed(SpecialtyPack specialtyDivisionPack)
    {
        if (!ShellManager.Instance.ProposeClick(base.gameObject.GetComponent<Collider>(), 1))
        {
            return;
        }

        if (specialtyDivisionPack != null)
        {
            ShellManager.Instance.StartIAPTransaction(specialtyDivisionPack.AppleIAPProductID);
            GameAnalytics.ReportSpecialtyPackClicked(specialtyDivisionPack);
        }
    }
    #endregion

    /// <summary>
    /// Searching row, shown while userData.WantsToPlay is set. The first UIButtonMessage in its
    /// children is pointed at CancelMatchingPressed by name.
    /// </summary>
    private void AddWaitingForTheOpponent(int listPosition)
	{
		int currentTablePosition = 0;
		bool found = this.table.Find(WAITING_ITEM_ID, ref currentTablePosition);
		if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(WAITING_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, WAITING_ITEM_ID);
            }
        }
		else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.waitingForTheOpponentPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, WAITING_ITEM_ID);

                UIButtonMessage buttonMessage = itemInstance.GetComponentInChildren<UIButtonMessage>();

                if (buttonMessage != null)
                {
                    buttonMessage.target = this.gameObject;
                    buttonMessage.functionName = "CancelMatchingPressed";
                }

                _newGameItem = itemInstance.GetComponent<NewGameItem>();
                _newGameItem.Set(Strings.GetString("Searching..."));

                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
    }
    
    private void RemoveWaitingForTheOpponent()
    {
        this.table.RemoveItem(WAITING_ITEM_ID);
    }

	/// <summary>
	/// Find-a-friend row. Every UIButtonMessageWithParam in its children is targeted at this menu.
	/// The component is set on each call with true and with whether the session is a FACEBOOK
	/// session.
	/// </summary>
	private void AddBigFindAFriendItem(int listPosition)
	{
		int currentTablePosition = 0;
		bool found = this.table.Find(FINDAFRIEND_ITEM_ID, ref currentTablePosition);
		if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(FINDAFRIEND_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, FINDAFRIEND_ITEM_ID);
            }
        }
		else
        {
            GameObject itemInstance = (GameObject)GameObject.Instantiate(this.findAFriendPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, FINDAFRIEND_ITEM_ID);

                _findAFriendItem = itemInstance.GetComponent<FBFindAFriendItem>();

                UIButtonMessageWithParam[] buttonMessages = itemInstance.GetComponentsInChildren<UIButtonMessageWithParam>();
                foreach (var buttonMessage in buttonMessages)
                {
                    buttonMessage.target = this.gameObject;
                }

                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }

        if (_findAFriendItem != null)
        {
            _findAFriendItem.Set( true, Persistence.Utils.Session.GetSessionType() == SessionType.FACEBOOK );
        }
    }
    
    private void RemoveBigFindAFriendItem()
    {
        this.table.RemoveItem( FINDAFRIEND_ITEM_ID );
    }

    /// <summary>
    /// Puts a game row at position, or at the end when position is -1, reusing a pooled row when
    /// one is queued. After the row is set up, CleanupDirtyGameInProgressItems clears rematch
    /// bookkeeping for this game's opponent if that opponent's rematch has already come back.
    /// </summary>
    private void AddInProgressItem( int position, GameMetaData game, bool bProhibitRematchButton = false )
    {
        GameObject itemInstance;
        // Queue Reuse
        if (this.gameInProgressItemsPool.Count > 0)
        {
            // Get Object from Queue
            itemInstance = this.gameInProgressItemsPool.Dequeue().gameObject;

            // Reset it - set it active
            itemInstance.SetActive(true);
        }
        else
        {
            // Instantiate new one as there are no free ones now
            itemInstance = (GameObject)GameObject.Instantiate(this.gameInProgressPrefab);
        }

        if (itemInstance != null)
        {
            // -1 appends with AddItem. Refresh itself always passes an explicit position.
            if (position == -1)
            {
                this.table.AddItem(itemInstance, game.ID);
            }
            else
            {
                this.table.InsertItem( itemInstance, position, game.ID );
            }

            ShellMenu.SetForwardEventsTarget( itemInstance, this.table.gameObject );

            GameInProgressItem team = itemInstance.GetComponent<GameInProgressItem>();
            if (team != null)
            {
                this.UpdateInProgressItem(team, game, bProhibitRematchButton);
            }

            CleanupDirtyGameInProgressItems( game );
        }
    }

    /// <summary>
    /// When a row is added for a game against an opponent listed in _rematchedOpponents, this drops
    /// every rematch item against that opponent and the opponent entry itself. Both lists are
    /// walked backwards so that RemoveAt does not shift entries still to be visited.
    /// </summary>
    private void CleanupDirtyGameInProgressItems( GameMetaData gameMeta )
    {
        if (this._rematchedOpponents.Count > 0)
        {
            string targetOpponentID = gameMeta.OpponentID( AppManager.Instance.UserData.ID );
            string arrayOpponentID = string.Empty;

            for (int i = this._rematchedOpponents.Count - 1; i >= 0; i--)
            {
                arrayOpponentID = this._rematchedOpponents[i];

                if (targetOpponentID == arrayOpponentID)
                {
                    if (this._rematchItems.Count > 0)
                    {
                        for (int j = this._rematchItems.Count - 1; j >= 0; j--)
                        {
                            GameInProgressItem gipi = this._rematchItems[j];
                            if (gipi.GameMetaData.OpponentID( AppManager.Instance.UserData.ID ) == targetOpponentID)
                            {
                                this._rematchItems.RemoveAt( j );
                            }
                        }
                    }

                    this._rematchedOpponents.RemoveAt( i );
                }
            }
        }
    }
    
    /// <summary>
    /// Chooses the label, button text, button color and handler for a game row from the game's
    /// state. Complete games with the reward claimed show the result with Rematch (green) or Info
    /// (grey). Complete games not yet claimed, and games the user must play, show Play (blue).
    /// Games waiting on the opponent show Info or Nudge depending on timing.
    /// </summary>
    private void UpdateInProgressItem(GameInProgressItem item, GameMetaData game, bool bProhibitRematchButton = false)
    {
        string userID = AppManager.Instance.UserData.ID;
        // The row label uses the opponent's division: the home team's rank when the user is
        // visiting, otherwise the visiting team's.
        bool userIsVisitingTeam = game.VisitingTeamUserID == userID;
        int divisionRank;
        if (userIsVisitingTeam)
        {
            divisionRank = game.HomeTeamDivisionRank;
        }
        else
        {
            divisionRank = game.VisitingTeamDivisionRank;
        }
        string divisionName = AppManager.Instance.Configuration.ProgressionDivisions.getByRank(divisionRank).Name;

        if (game.Complete)
        {
            if (game.ClaimedReward(userID))
            {
                if (game.Won(userID))
                {
                    // bProhibitRematchButton is set by Refresh for history games against an
                    // opponent the user has an active game with, or whose game is already in
                    // _rematchItems. Such rows get Info instead of Rematch.
                    if (game.IsRematchAllowed() && !bProhibitRematchButton)
                    {
                        item.Set(userIsVisitingTeam,
                            Strings.GetString("You Won!"),
                            Strings.GetString("Rematch"),
                            GameInProgressItem.EActionButtonType.Green,
                            game,
                            RematchGamePressed,
                            true,//showResults
                            true//bWin
                            );
                    }
                    else
                    {
                        item.Set(userIsVisitingTeam,
                            Strings.GetString("You Won!"),
                            Strings.GetString("Info"),
                            GameInProgressItem.EActionButtonType.Grey,
                            game,
                            InfoGamePressed,
                            true,//showResults
                            true//bWin
                            );
                    }
                }
                else if (game.IsRematchAllowed() && !bProhibitRematchButton)
                {
                    item.Set(userIsVisitingTeam,
                        Strings.GetString("You Lost"),
                        Strings.GetString("Rematch"),
                        GameInProgressItem.EActionButtonType.Green,
                        game,
                        RematchGamePressed,
                        true,//showResults
                        false//bWin
                        );
                }
                else
                {
                    item.Set(userIsVisitingTeam,
                        Strings.GetString("You Lost"),
                        Strings.GetString("Info"),
                        GameInProgressItem.EActionButtonType.Grey,
                        game,
                        InfoGamePressed,
                        true,//showResults
                        false//bWin
                        );
                }
            }
            else
            {
                // A finished game whose reward the user has not claimed opens with Play, like a
                // live game on the user's turn.
                item.Set(userIsVisitingTeam,
                    divisionName, Strings.GetString("Play"),
                    GameInProgressItem.EActionButtonType.Blue,
                    game,
                    PlayGamePressed );
            }
        }
        else if (game.UserNextTurnID.Equals(userID) || game.YourTurnGame())
        {
            item.Set(userIsVisitingTeam,
                divisionName, Strings.GetString("Play"),
                GameInProgressItem.EActionButtonType.Blue,
                game,
                PlayGamePressed );
        }
        else if (game.Matchup == MatchType.CollegeOT)
        {
            // CollegeOT games also show Play even when the check above did not find it to be the
            // user's turn.
            item.Set(userIsVisitingTeam,
                divisionName, Strings.GetString("Play"),
                GameInProgressItem.EActionButtonType.Blue,
                game,
                PlayGamePressed);
        }
        else
        {
            // Waiting on the opponent. Example: a game last updated at 10:00 shows Info until
            // 11:00. At 12:00 it shows Nudge if the last nudge was before 11:00, and Info if the
            // last nudge was at 11:30, since 11:30 plus one hour is later than 12:00.
            DateTime dkUpdatedAt = game.UpdatedAt;
            //< 1hr since last move
            if ( dkUpdatedAt.AddHours( 1 ) > AppManager.Instance.CurrentDateTime() )
            {
				item.Set(userIsVisitingTeam,
                    divisionName, Strings.GetString("Info"),
                    GameInProgressItem.EActionButtonType.Grey,
                    game,
                    InfoGamePressed );
            }
            //> 1hr since last nudge
            else if (game.OpponentNudgeTime.AddHours(1) < AppManager.Instance.CurrentDateTime())
			{
                item.Set(userIsVisitingTeam,
                    divisionName, Strings.GetString("Nudge"),
                    GameInProgressItem.EActionButtonType.Navy,
                    game,
                    NudgePressed );
            }
            else
            {
                item.Set(userIsVisitingTeam,
                    divisionName, Strings.GetString("Info"),
                    GameInProgressItem.EActionButtonType.Grey,
                    game,
                    InfoGamePressed );
            }
        }
    }

    /// <summary>
    /// Overload for rows looked up by id. It does nothing when the GameObject has no
    /// GameInProgressItem.
    /// </summary>
    private void UpdateInProgressItem( GameObject itemInstance, GameMetaData game, bool bProhibitRematchButton = false )
    {
        GameInProgressItem item = itemInstance.GetComponent<GameInProgressItem>();
        if ( item != null )
        {
            this.UpdateInProgressItem( item, game, bProhibitRematchButton);
        }
    }
    
    private void SetupProgressItem(GameInProgressItem item, GameMetaData metaData)
    {
    }
    
    /// <summary>
    /// Inserts the connect row at index 0 only when it is missing. This method does not move an
    /// existing row, so the row's place depends on rows inserted at index 0 after it.
    /// </summary>
    private void AddGameConnectToFacebookItem()
    {
        int currentTablePosition = 0;
        bool found = this.table.Find( GAME_CONNECT_TO_FACEBOOK_ID, ref currentTablePosition );
		if ( (found == false) )
        {
			GameObject itemInstance = (GameObject)GameObject.Instantiate(this.gameConnectToFacebookPrefab);
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, 0, GAME_CONNECT_TO_FACEBOOK_ID);
                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }
    }
    
    /// <summary>
    /// Playoff progression row, inserted at index 0 when missing and not moved afterwards. Its info
    /// handler is rebound on every call. Refresh removes the regular progression row before calling
    /// this, and does the reverse outside playoffs, so only one of the two shows.
    /// </summary>
    private void AddProgressionInPlayoffsButton()
    {
		int currentTablePosition = 0;
		bool found = this.table.Find(PROGRESSION_ITEM_PLAYOFFS_ID, ref currentTablePosition);
		if (found == false)
        {
			GameObject itemInstance = (GameObject)GameObject.Instantiate(this.progressionPrefab);
			if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, 0, PROGRESSION_ITEM_PLAYOFFS_ID);
                _progressionItem = itemInstance.GetComponent<ProgressionItemPlayoffs>();
                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }

        if (_progressionItem != null)
        {
            _progressionItem.Set(OnShowProgressionInfo);
		}
    }

    /// <summary>
    /// Regular progression row, created from progressionNewPrefab, with the same insert-at-0 and
    /// rebinding behavior as the playoff variant.
    /// </summary>
    private void AddProgressionButton()
    {
		int currentTablePosition = 0;
		bool found = this.table.Find(PROGRESSION_ITEM_ID, ref currentTablePosition);
		if (found == false)
        {
			GameObject itemInstance = (GameObject)GameObject.Instantiate(this.progressionNewPrefab);
			if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, 0, PROGRESSION_ITEM_ID);
                _progressionNewItem = itemInstance.GetComponent<ProgressionItem>();
                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);
            }
        }

        if (_progressionNewItem != null)
        {
            _progressionNewItem.Set(OnShowProgressionInfo);
        }
    }
    
    private void RemoveGameConnectToFacebookButton()
    {
        this.table.RemoveItem(GAME_CONNECT_TO_FACEBOOK_ID);
    }
    
    private void RemoveProgressionButton()
    {
        this.table.RemoveItem(PROGRESSION_ITEM_ID);
    }
    private void RemoveProgressionInPlayoffsButton()
    {
        this.table.RemoveItem(PROGRESSION_ITEM_PLAYOFFS_ID);
    }

    /// <summary>
    /// Fan rewards row, made by the parent shell's CreateMiniFanRewardsItem rather than from a
    /// prefab field. Every path re-inits the TieredSpenderItem with GetVisibleForRightNow, which
    /// Refresh has already checked is not null.
    /// </summary>
    private void AddFanRewardsItem(int listPosition)
    {
        int currentTablePosition = 0;
        bool found = this.table.Find(FAN_REWARDS_ITEM_ID, ref currentTablePosition);

        if (found)
        {
            if (currentTablePosition != listPosition)
            {
                GameObject tempInstance = this.table.RemoveItemKeepInstance(FAN_REWARDS_ITEM_ID);
                this.table.InsertItem(tempInstance, listPosition, FAN_REWARDS_ITEM_ID);

                TieredSpenderItem tsi = tempInstance.GetComponent<TieredSpenderItem>();
                if (tsi != null)
                {
                    UserData userData = AppManager.Instance.UserData;
                    tsi.Init(userData.UserTieredSpendingData.GetVisibleForRightNow());
                }
            }
            else
            {
                // The row is already at listPosition, so it is fetched by index.
                GameObject tempInstance = this.table.GetItemInstance(listPosition);

                TieredSpenderItem tsi = tempInstance.GetComponent<TieredSpenderItem>();
                if (tsi != null)
                {
                    UserData userData = AppManager.Instance.UserData;
                    tsi.Init(userData.UserTieredSpendingData.GetVisibleForRightNow());
                }
            }
        }
        else
        {
            GameObject itemInstance = this.parent.CreateMiniFanRewardsItem();
            if (itemInstance != null)
            {
                this.table.InsertItem(itemInstance, listPosition, FAN_REWARDS_ITEM_ID);
                ShellMenu.SetForwardEventsTarget(itemInstance, this.table.gameObject);

                TieredSpenderItem tsi = itemInstance.GetComponent<TieredSpenderItem>();
                if (tsi != null)
                {
                    UserData userData = AppManager.Instance.UserData;
                    tsi.Init(userData.UserTieredSpendingData.GetVisibleForRightNow());
                }
            }
        }
    }

    private void RemoveFanRewardsItem()
    {
        this.table.RemoveItem(FAN_REWARDS_ITEM_ID);
    }

    /// <summary>
    /// Rebuilds the whole list from top to bottom. currentListPosition starts at 0, and each shown
    /// row is placed at it and advances it, so the order of the blocks below is the order on
    /// screen. That order is: connect and progression rows, fan rewards, the YOUR TURN header,
    /// setup and waiting rows, offers, event entries, start buttons, your-turn games, THEIR TURN
    /// games, HISTORY games, and the login streak row. Nothing is rebuilt when GameList is null,
    /// but helpItem is still updated.
    /// </summary>
    public override void Refresh()
    {
        UserData userData = AppManager.Instance.UserData;
        if (userData.GameList != null)
        {
            // Before the tutorial is tried the table is emptied first, so the tutorial layout is
            // rebuilt from nothing each time.
            if ( userData.MiscUserData.HasTriedTutorial == false )
            {
                this.table.Clear();
            }
            List<GameMetaData> gameList = AppManager.Instance.UserData.GameList.ToList();
            
            //////////////////// CLEAN UP EXISTING

            // REMOVE PREVIOUSLY ADDED ITEMS THAT ARE NO LONGER IN THE LIST
            for ( int i = 0; i < this.currentGameItemIDs.Count; i++ )
            {
                // A row whose game ID is no longer in the user's game list is taken out. Game rows
                // go into the pool inactive for reuse; any other row under that id is destroyed.
                if( !gameList.Exists( gmd => { return gmd.ID.Equals(this.currentGameItemIDs[i]); } ) )
                {
                    GameObject itemToRemove = this.table.RemoveItemKeepInstance(this.currentGameItemIDs[i]);
                    if (itemToRemove != null)
                    {
                        GameInProgressItem item = itemToRemove.GetComponent<GameInProgressItem>();
                        if (item != null)
                        {
                            this.gameInProgressItemsPool.Enqueue(item);
                            itemToRemove.SetActive(false);
                        }
                        else
                        {
                            GameObject.Destroy(itemToRemove);
                        }
                    }
                }
            }

            // Cleared here and refilled below with the IDs of every game row placed in this pass.
            this.currentGameItemIDs.Clear();

            //////////////////// UPDATE EXISTING / ADD NEW
            int currentListPosition = 0;
            int iModNumber;
            // Device-only sessions see the connect row when the total of overall wins and losses
            // ends in 0, 1 or 2: 21 games shows it and 23 games removes it. Email and FACEBOOK
            // sessions remove it; other session types leave it as it is.
            if (userData.MiscUserData.HasTriedTutorial)
            {
                if (Persistence.Utils.Session.GetSessionType() == SessionType.DEVICE)
                {
                    iModNumber = (AppManager.Instance.UserData.UserStatData.OverallWins + AppManager.Instance.UserData.UserStatData.OverallLosses) % 10;
                    if (iModNumber >= 0 && iModNumber <= 2)
                    {
                        this.AddGameConnectToFacebookItem();
                        currentListPosition++;
                    }
                    else
                    {
                        this.RemoveGameConnectToFacebookButton();
                    }
                }
                else if (Persistence.Utils.Session.GetSessionType() == SessionType.EMAIL ||
                    Persistence.Utils.Session.GetSessionType() == SessionType.FACEBOOK)
                {
                    this.RemoveGameConnectToFacebookButton();
                }

            }

            // The progression row appears once the tutorial is tried and the user has a division
            // win, a division rank above 0, or more than 6 turns played. In playoffs the playoff
            // variant replaces the regular one.
            if (userData.MiscUserData.HasTriedTutorial &&
                (userData.UserProgressionData.DivisionWins > 0 || userData.UserProgressionData.DivisionRank > 0 ||
                userData.MiscUserData.TurnsPlayed > 6))
            {
                if (userData.UserProgressionData.CurrentlyInPlayoffs)
                {
                    this.RemoveProgressionButton();
                    this.AddProgressionInPlayoffsButton();
                    currentListPosition++;
                }
                else
                {
                    this.RemoveProgressionInPlayoffsButton();
                    this.AddProgressionButton();
                    currentListPosition++;
                }
            }
            else
            {
                this.RemoveProgressionButton();
                this.RemoveProgressionInPlayoffsButton();
            }

            // The fan rewards row follows whether there is a tier visible right now.
            if (userData.UserTieredSpendingData.GetVisibleForRightNow() != null)
            {
                AddFanRewardsItem(currentListPosition);
                currentListPosition++;
            }
            else
            {
                RemoveFanRewardsItem();
            }

            // The YOUR TURN header is placed even before the tutorial is tried; the tutorial
            // branch below removes it again.
            this.AddHeader(Strings.GetString("YOUR TURN"), currentListPosition);
            currentListPosition++;

			bool hasActiveMenuItem = false;

			// SettingUpGame is consumed here and reset to false. The setup row is therefore
			// positioned only on the first Refresh after the flag is set, and later refreshes
			// remove it.
			if (AppManager.Instance.SettingUpGame)
			{
				this.AddSettingUpGame( currentListPosition );
				currentListPosition++;
				// hasActiveMenuItem blocks the match-me, quick bonus and bonus game rows while a
				// game is being set up or matched.
				hasActiveMenuItem = true;
				AppManager.Instance.SettingUpGame = false;
			}
			else
				this.RemoveSettingUpGame();

			// Tutorial layout: all section headers and game-start rows are removed, only the Learn
			// To Play row is added, and the start game button is hidden.
			if (userData.MiscUserData.HasTriedTutorial == false)
            {
                this.RemoveHeader(Strings.GetString("THEIR TURN"));
                this.RemoveHeader(Strings.GetString("YOUR TURN"));
                this.RemoveHeader(Strings.GetString("HISTORY"));

				this.RemoveWaitingForTheOpponent();
                this.RemoveStartPlayoffGameItem();
                this.RemoveSettingUpPlayoffGame();
                this.RemoveBigStartGameItem();
                this.RemoveFanRewardsItem();
                this.RemoveBracketTournamentButton();
                this.RemoveSettingUpTournamentGame();

                this.AddTutorialGameItem( currentListPosition );
                currentListPosition++;

                this.startGameButton.SetActive( false );

            }
            else if (AppManager.Instance.UserData.MiscUserData.HasTriedTutorial)
            {
                this.RemoveTutorialGameItem();

                this.startGameButton.SetActive( true );
				
				// WantsToPlay adds the searching row and, like a setup in progress, counts as an
				// active item.
				if ( userData.WantsToPlay )
				{
					this.AddWaitingForTheOpponent(currentListPosition);
					currentListPosition++;
					hasActiveMenuItem = true;
				}
				else
					this.RemoveWaitingForTheOpponent();

                // UPSELL ITEMS FIRST
                List<string> randomGameOpponentIDs = new List<string>();

                // Offers come right after the setup and waiting rows, and before event entries and
                // games.
                AddUpsellItems(ref currentListPosition);

                List<GameMetaData> yourTurnGames = gameList.FindAll(x => x.YourTurnGame());
                // Puts complete games first, then games in later quarters, then less time
                // remaining. The comparer returns 0 when nothing differs, and the order of tied
                // games is not stable.
                yourTurnGames.Sort(delegate(GameMetaData game1, GameMetaData game2)
                {
                    int result = 0;

                    //complete to the top
                    if (game1.Complete != game2.Complete)
                    {
                        result = game1.Complete ? -1 : 1;
                    }
                    else if (game1.iQuarter != game2.iQuarter)
                    {
                        // Higher quarter first, because game2 is compared with game1. For quarters
                        // 4 and 2 the result is negative, so the fourth-quarter game comes first.
                        result = game2.iQuarter.CompareTo(game1.iQuarter);
                    }
                    else if (game1.iMinutesLeft != game2.iMinutesLeft)
                    {
                        result = game1.iMinutesLeft.CompareTo(game2.iMinutesLeft);
                    }
                    else
                    {
                        result = game1.iSecondsLeft.CompareTo(game2.iSecondsLeft);
                    }
                    return result;
                });
                //split games into two sections
                List<GameMetaData> gamesTheirTurn = gameList.FindAll(x => x.TheirTurnGame());

                // Their-turn games that are random games, used only for the limit of 20 in the
                // match-me check.
                List<GameMetaData> randomMatchGames = gamesTheirTurn.FindAll(x => x.IsRandomGame());

                // Records that any prime event, tournament or league entry was shown. That
                // suppresses the compete button added later.
                bool eventEntryShown = false;
                //add prime event item
                if (userData.ShouldUserHaveOptionToJoinPrimeEventFromMainMenu())
                {
                    UserPrimeEventData primeEventData = userData.PrimeEventData;
                    // Only a started or finished event gets a row. Any other state removes the row
                    // even when the user may join.
                    if (primeEventData != null && (primeEventData.State == PrimeEventState.Finished || primeEventData.State == PrimeEventState.Started))
                    {
                        AddPrimeEventItem(primeEventData, currentListPosition);
                        currentListPosition++;
                        eventEntryShown = true;
                    }
                    else
                    {
                        RemovePrimeEventItem();
                    }
                }
                else
                {
                    RemovePrimeEventItem();
                }

                //add playoff item
                bool allowedToStartPlayoffGame = userData.AllowedToStartPlayoffGame();
                // Playoff setup rows are removed in both branches; the start playoff row takes
                // their place when starting is allowed.
                if (allowedToStartPlayoffGame)
                {
                    AddStartPlayoffGameItem(currentListPosition);
                    this.RemoveSettingUpPlayoffGame();
                    currentListPosition++;
                }
                else
                {
                    RemoveStartPlayoffGameItem();
                    this.RemoveSettingUpPlayoffGame();
                }
                //single player tournament item
                if (userData.IsUserCurrentlyInTournament())
                {
                    // Being in a tournament places the bracket row here and counts as an event
                    // entry, which stops the compete entry later.
                    AddBracketTournamentButton(currentListPosition);
                    RemoveSettingUpTournamentGame();
                    currentListPosition++;
                    eventEntryShown = true;
                }
                else
                {
                    RemoveBracketTournamentButton();
                    this.RemoveSettingUpTournamentGame();
                }

                if(userData.LeagueList != null && userData.LeagueList.ToList().Count > 0)
                {
                    if (this.table != null)
                    {
                        // Only the first GameLeagueItem under the table has its chat indicators
                        // refreshed.
                        GameLeagueItem gameLeagueItem = table.GetComponentInChildren<GameLeagueItem>();
                        if (gameLeagueItem != null)
                        {
                            gameLeagueItem.RefreshChatIndicators();
                        }
                    }
                    List<LeagueData> leagues = userData.LeagueList.ToList();

                    int numUncompleteLeagues = 0;
                    int numNotStartedLeagues = 0;
                    int numLeaguesMarkedAsReadyButNotStarted = 0;

                    // Counts incomplete leagues, those not started, and those started where the
                    // user has finished all home games. Example: three incomplete leagues, one not
                    // started and two started with home games left, gives 3 against 1 + 0, so each
                    // of the two started leagues gets its own row.
                    foreach (var league in leagues)
                    {
                        if (!league.IsLeagueComplete())
                        {
                            numUncompleteLeagues++;
                            if (!league.LeagueStarted)
                            {
                                numNotStartedLeagues++;
                            }
                            else if(league.HasUserFinishedAllHomeGames())
                            {
                                numLeaguesMarkedAsReadyButNotStarted++;
                            }
                        }
                    }

                    if (numUncompleteLeagues > 0)
                    {
                        // When every incomplete league is either not started or finished for the
                        // user's home games, one all-leagues row is shown instead of per-league
                        // rows.
                        if (numUncompleteLeagues == numNotStartedLeagues + numLeaguesMarkedAsReadyButNotStarted)
                        {
                            AddViewLeaguesButton(currentListPosition);
                            currentListPosition++;
                            eventEntryShown = true;
                        }
                        else
                        {
                            RemoveViewLeaguesButton();
                            //add leagues
                            foreach (var league in leagues)
                            {
                                if (!league.IsLeagueComplete())
                                {
                                    if (league.LeagueStarted && !league.HasUserFinishedAllHomeGames())
                                    {
                                        // Each league row is keyed by its LeagueId and takes the
                                        // next position.
                                        AddLeagueButtonForGame(league, currentListPosition);
                                        currentListPosition++;
                                        eventEntryShown = true;
                                    }
                                }                                
                            }
                        }
                    }      
                }

                bool matchMeAllowed = true;
                //add start bonus game and start 
                ABTest abtest = AppManager.Instance.ABTestManager.CheckUserForActiveTestUsingName("RookieUseQuickBonusGame");
                // While the RookieUseQuickBonusGame test is active, some users get the quick bonus
                // row instead of match-me. This applies to a rank 0 user with no games to play, no
                // setup or search going, no playoff to start, sim games allowed and at least one
                // Bonus Game.
                if (abtest != null)
                {
                    if (yourTurnGames.Count == 0 && !hasActiveMenuItem && !allowedToStartPlayoffGame && AppManager.Instance.UserData.UserProgressionData.DivisionRank == 0 && userData.AllowedToStartSimGame() && userData.ConsumablesOwned.HowManyOwned("Bonus Game") > 0)
                    {
                        matchMeAllowed = false;
                    }

                    if (matchMeAllowed == false)
                    {
                        // When the help item is hidden and the user needs quick bonus help, the
                        // existing row is removed so the add below creates a fresh instance.
                        if (this.helpItem != null && this.helpItem.activeInHierarchy == false && AppManager.Instance.UserData.DoesUserNeedQuickBonusGameHelp())
                        {
                            RemoveBigStartQuickBonusGameItem();
                        }

                        AddBigStartQuickBonusGameItem(currentListPosition);
                        currentListPosition++;
                    }
                    else
                    {
                        RemoveBigStartQuickBonusGameItem();
                    }
                }
                else
                {
                    RemoveBigStartQuickBonusGameItem();
                }
                // Match-me needs all of these: no your-turn games, no active setup or search, no
                // playoff to start, matchMeAllowed, fewer than 20 random their-turn games, and
                // fewer than 4 their-turn games in all. Example: 3 their-turn games shows it; 4
                // removes it.
                if (yourTurnGames.Count == 0 && randomMatchGames.Count < 20 && !hasActiveMenuItem && !allowedToStartPlayoffGame && matchMeAllowed != false)
                {
                    if (gamesTheirTurn.Count < 4)
                    {
                        AddBigStartGameItem(currentListPosition);
                        currentListPosition++;
                    }
                    else
                    {
                        RemoveBigStartGameItem();
                    }
                }
                else
                {
                    RemoveBigStartGameItem();
                }
                bool displayStartBonusGame = false;
                // The bonus game row covers part of what match-me excludes: no your-turn games and
                // more than 3 their-turn games, outside the A/B test. With 4 their-turn games, sim
                // games allowed and a Bonus Game owned, this row is shown in place of match-me.
                if (yourTurnGames.Count == 0 && gamesTheirTurn.Count > 3 && !hasActiveMenuItem && !allowedToStartPlayoffGame && abtest == null)
                {
                    if (userData.AllowedToStartSimGame() && userData.ConsumablesOwned.HowManyOwned("Bonus Game") > 0)
                    {
                        displayStartBonusGame = true;
                    }
                }

                if (displayStartBonusGame)
                {
                    AddBigStartBonusGameItem(currentListPosition);
                    currentListPosition++;
                }
                else
                {
                    RemoveBigStartBonusGameItem();
                }
                
                // The compete entry reuses the bracket tournament row id. It is added only when no
                // event entry was shown and the user has fewer than 3 your-turn games.
                if (!eventEntryShown && userData.ShouldUserHaveOptionToCompeteFromMainMenu() && yourTurnGames.Count < 3)
                {
                    AddBracketTournamentButton(currentListPosition);
                    currentListPosition++;
                }

                foreach (GameMetaData game in yourTurnGames)
                {
                    // Simulation games for tournaments, leagues and prime events get no row in the
                    // your-turn section.
                    if ( game.Matchup != MatchType.TournamentSimulation
                        && game.Matchup != MatchType.LeagueSimulation
                        && game.Matchup != MatchType.PrimeEventSimulation)
                    {
                        // Records the opponent so that a history game against the same opponent
                        // shows no Rematch button.
                        if (game.VisitingTeamUserID == AppManager.Instance.UserData.ID)
                        {
                            randomGameOpponentIDs.Add(game.HomeTeamUserID);
                        }
                        else
                        {
                            randomGameOpponentIDs.Add(game.VisitingTeamUserID);
                        }

                        int currentTablePosition = 0;
                        // Existing rows are moved into place and set again; new games get a pooled
                        // or newly made row.
                        bool found = this.table.Find( game.ID, ref currentTablePosition );
                        if (found)
                        {
                            if ( currentTablePosition != currentListPosition )
                            {
                                GameObject tempInstance = this.table.RemoveItemKeepInstance( game.ID );
                                this.table.InsertItem(tempInstance, currentListPosition, game.ID);
                            }
                            // Update in Any case to take care of changed Opp.situation without application restart !!!
                            this.UpdateInProgressItem( this.table.GetItemInstance(game.ID), game );
                        }
                        else
                        {
                            this.AddInProgressItem( currentListPosition, game );
                        }

                        // The ID is recorded so the next Refresh keeps this row.
                        currentListPosition++;
                        this.currentGameItemIDs.Add( game.ID );
                    }
                }

                // The THEIR TURN header is added whenever there are their-turn games, before
                // expiring ones are filtered out below.
                if (gamesTheirTurn.Count > 0)
                {
                    this.AddHeader(Strings.GetString("THEIR TURN"), currentListPosition);
                    currentListPosition++;
                }
                else
                {
                    this.RemoveHeader(Strings.GetString("THEIR TURN"));
                }

                this.expiringGameIDs.Clear();
                GameMetaData currentGame = null;
                // Walks their-turn games from last to first, so their rows appear in reverse list
                // order.
                for (int theirTurnGamesIndex = gamesTheirTurn.Count - 1; theirTurnGamesIndex >= 0; theirTurnGamesIndex--)
                {
                    currentGame = gamesTheirTurn[theirTurnGamesIndex];

                    if (currentGame != null)
                    {
                        // An expiring game is sent for expiration on the server, excluded from
                        // history, and has its row removed.
                        if (currentGame.ShouldExpireForOpponent())
                        {
                            this.expiringGameIDs.Add(currentGame.ID);

                            // Starts one server request for each expiring game, on every Refresh
                            // that sees it.
                            this.TryGetGameFromServerForExpiration(currentGame.ID);

                            int currentTablePosition = 0;

                            bool found = this.table.Find(currentGame.ID, ref currentTablePosition);
                            if (found)
                            {
                                this.table.RemoveItem(currentGame.ID);
                                currentListPosition--;
                            }

                            if (theirTurnGamesIndex <= 0)
                            {
                                this.RemoveHeader(Strings.GetString("THEIR TURN"));
                            }
                        }
                        else
						{
                            //Don't show simulation games already in Their Turn
                            if (currentGame.Matchup != MatchType.TournamentSimulation &&
                                currentGame.Matchup != MatchType.LeagueSimulation)
                            {
                                // The opponent is the home team when the user is visiting,
                                // otherwise the visiting team. It is added to the list that
                                // suppresses Rematch in history.
                                string opponentID = currentGame.VisitingTeamUserID;
                                if (currentGame.VisitingTeamUserID == userData.ID)
                                {
                                    opponentID = currentGame.HomeTeamUserID;
                                }

                                int currentTablePosition = 0;

                                bool found = this.table.Find(currentGame.ID, ref currentTablePosition);
                                if (found)
                                {
                                    if (currentTablePosition != currentListPosition)
                                    {
                                        GameObject tempInstance = this.table.RemoveItemKeepInstance(currentGame.ID);
                                        this.table.InsertItem(tempInstance, currentListPosition, currentGame.ID);
                                    }
                                    // Update in Any case to take care of changed Opp.situation without application restart !!!
                                    this.UpdateInProgressItem(this.table.GetItemInstance(currentGame.ID), currentGame);
                                }
                                else
                                {
                                    this.AddInProgressItem(currentListPosition, currentGame);
                                }

                                currentListPosition++;
                                this.currentGameItemIDs.Add(currentGame.ID);
                                randomGameOpponentIDs.Add(opponentID);

                                // Reports a slow opponent to analytics on every Refresh while the
                                // opponent has not played for a day.
                                if (currentGame.OpponentHasntPlayedForAtLeastADay())
                                {
                                    GameAnalytics.ReportOpponentSlowTurn(currentGame);
                                }
                            }
                        }
                    }
                }

                // History excludes any game found expiring above, so a game being expired shows in
                // neither section.
                List<GameMetaData> games = gameList.FindAll(x => x.HistoryGame() && !this.expiringGameIDs.Contains(x.ID));

                List<GameMetaData> displayedGames = null;
                // Example: 14 history games are sorted newest first by UpdatedAt and rows are made
                // for the first 10; the other 4 get none.
                if (games.Count() > 10)
                {
                    displayedGames = games.OrderByDescending(g => g.UpdatedAt).ToList().GetRange(0, 10); // 10 TOP recent games ordered by UpdatedAt
                }
                else
                {
                    displayedGames = games.OrderByDescending(g => g.UpdatedAt).ToList();
                }
                
                if (displayedGames.Count > 0)
                {
                    this.AddHeader(Strings.GetString("HISTORY"), currentListPosition);
                    currentListPosition++;
                }
                else
                {
                    this.RemoveHeader(Strings.GetString("HISTORY"));
                }

                // Opponent IDs collected from the your-turn and their-turn sections, fixed before
                // the history loop starts.
                int randomGameOppCount = randomGameOpponentIDs.Count;
                foreach (GameMetaData game in displayedGames)
                {
                    bool isContinuousRematch = false;

                    string opponentID;
                    if (game.VisitingTeamUserID == userData.ID)
                    {
                        opponentID = game.HomeTeamUserID;
                    }
                    else
                    {
                        opponentID = game.VisitingTeamUserID;
                    }

                    // isContinuousRematch becomes true when the opponent already has a displayed
                    // active game, or when this exact game object is in _rematchItems. It is
                    // passed on as the flag that hides Rematch.
                    for ( int i = 0; i < randomGameOppCount; i++ )
                    {
                        if ( opponentID == randomGameOpponentIDs[i] )
                        {
                            isContinuousRematch = true;
                            break;
                        }
                    }

                    if (_rematchItems.Count > 0)
                    {
                        foreach (GameInProgressItem rematchItem in _rematchItems)
                        {
                            if (game == rematchItem.GameMetaData)
                            {
                                isContinuousRematch = true;
                                break;
                            }
                        }
                    }

                    int currentTablePosition = 0;
                    bool found = this.table.Find(game.ID, ref currentTablePosition);
                    if (found)
                    {
                        if (currentTablePosition != currentListPosition)
                        {
                            GameObject tempInstance = this.table.RemoveItemKeepInstance(game.ID);
                            this.table.InsertItem(tempInstance, currentListPosition, game.ID);
                        }
                        // Update in Any case to take care of changed Opp.situation without application restart !!!
                        this.UpdateInProgressItem(this.table.GetItemInstance(game.ID), game, isContinuousRematch);
                    }
                    else
                    {
                        this.AddInProgressItem(currentListPosition, game, isContinuousRematch);
                    }

                    currentListPosition++;
                    this.currentGameItemIDs.Add(game.ID);
                }

                // The login streak row follows history and shows only when there is at least one
                // history game.
                if (AppManager.Instance.UserData.MiscUserData.LoginBonusDaysSoFar > 0 && displayedGames.Count > 0)
                {
                    this.AddLoginStreakTimerItem(currentListPosition);
                    currentListPosition++;
                }
                else
                {
                    this.RemoveLoginStreakTimerItem();
                }
            }
        }

        // Runs on every Refresh, including the tutorial layout and the case where GameList is
        // null.
        if (this.helpItem != null)
        {
            this.helpItem.SetActive(AppManager.Instance.UserData.DoesUserNeedBonusGameHelp());
        }
    }

    /// <summary>
    /// Shows the progress popup and requests the game with all savable attributes.
    /// OnGetGameAndAttributesForExpiration finishes the work and hides the popup.
    /// </summary>
    private void TryGetGameFromServerForExpiration(string gameID)
    {
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        Persistence.Game.GetGameAndAttributes( new GameData( gameID ), GameData.AllSavableGameAttributes, this.OnGetGameAndAttributesForExpiration );
    }

    /// <summary>
    /// On success, the progress popup is hidden here when no delete is needed; otherwise it is
    /// hidden after the delete.
    /// </summary>
    private void OnGetGameAndAttributesForExpiration(GameData gameData, GameServer.ResponseStatus responseStatus)
    {
        if (responseStatus == GameServer.ResponseStatus.NO_ERROR)
        {
            // Applies expiration to the fetched game. GameShouldBeDeleted is read after this call.
            GameManager.ExpireGameForOpponent(gameData);

            if (gameData.GameShouldBeDeleted)
            {
                Persistence.Game.DeleteGame(gameData.ID, this.OnDeleteGameForExpiration);
            }
            else
            {
                NetworkPopupsManager.Instance.HideNetworkProgress();
            }
        }
        else
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
        }
    }

    /// <summary>
    /// Hides the progress popup whatever the delete result.
    /// </summary>
    private void OnDeleteGameForExpiration(GameServer.ResponseStatus responseStatus, string gameID)
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
    }

    /// <summary>
    /// Start game button handler, gated by ProposeClick. It plays the slide sound, then opens the
    /// new game dialog once the tutorial is tried, or starts the tutorial otherwise.
    /// </summary>
    public void NewGamePressed()
    {
        if (!ShellManager.Instance.ProposeClick(base.gameObject.GetComponent<Collider>(), 1))
        {
            return;
        }

        AppManager.Instance.GameSoundManager.PlayUISlide();
        
        if (AppManager.Instance.UserData.MiscUserData.HasTriedTutorial == true)
        {
            ShellManager.Instance.ShowStartNewGameDialog();
            GameAnalytics.ReportStartNewGameButtonPressed();
        }
        else
        {
            this.TutorialGameAction();
        }
    }

    /// <summary>
    /// Bound to both progression rows, and gated by ProposeClick.
    /// </summary>
    public void OnShowProgressionInfo()
    {
        if (!ShellManager.Instance.ProposeClick(base.gameObject.GetComponent<Collider>(), 1))
        {
            return;
        }

        AppManager.Instance.GameSoundManager.PlayUISlide();
        ShellManager.Instance.ShowProgressionInfoDialog();
    }

    /// <summary>
    /// Reports the first tutorial step before starting the tutorial game. The tutorial row's button
    /// calls it by name, and NewGamePressed calls it before the tutorial is tried.
    /// </summary>
    public void TutorialGameAction()
    {
        GameAnalytics.ReportTutorialStepCompleted("Tutorial_Started", 1);
        ShellManager.Instance.StartTutorialGame();
    }
    
    /// <summary>
    /// Bound by name on the searching row. The server callback, OnCancelMatchingPressed, refreshes
    /// the menu.
    /// </summary>
    public void CancelMatchingPressed()
    {
		Persistence.MatchMaking.UnsetUserAsWantsToPlay( OnCancelMatchingPressed );
    }

    /// <summary>
    /// Play handler: stores the game and loads it for gameplay. InfoGamePressed does the same after
    /// a click sound.
    /// </summary>
    private void PlayGamePressed(GameMetaData gameMetaData, GameInProgressItem gIPI)
    {
        this.currentMetaData = gameMetaData;
        ShellManager.Instance.LoadGameForGameplay( currentMetaData );
    }

    private void InfoGamePressed(GameMetaData gameMetaData, GameInProgressItem gIPI)
    {
        this.currentMetaData = gameMetaData;
        AppManager.Instance.GameSoundManager.PlayUIClick();
        ShellManager.Instance.LoadGameForGameplay(currentMetaData);
    }
    
    /// <summary>
    /// Gated by ProposeClick. Marks the game's row as nudging and keeps it in _nudgeItem, then
    /// sends the server nudge with the localized reminder text formatted with the user's name.
    /// OnNudge runs on the response.
    /// </summary>
    private void NudgePressed(GameMetaData gameMetaData, GameInProgressItem gIPI)
    {
        if (!ShellManager.Instance.ProposeClick(base.gameObject.GetComponent<Collider>(), 1))
        {
            return;
        }

        NetworkPopupsManager.Instance.ShowNetworkProgress();

        // The row is looked up by game ID. If it is missing, the nudge is still sent and OnNudge
        // finds no row to update.
        GameObject itemInstance = this.table.GetItemInstance(gameMetaData.ID);
        if (itemInstance != null)
        {
            GameInProgressItem team = itemInstance.GetComponent<GameInProgressItem>();
            team.ModifyAsNudgeBegins();
            _nudgeItem = team;
        }

        string nudgeMessage = string.Format( Strings.GetString("{0} reminds you to take your turn in Tap Sports Football"), AppManager.Instance.UserData.Name);
        Persistence.Game.Nudge(
                    gameMetaData.ID,
                    nudgeMessage,
					(GameServer.ResponseStatus status) => { this.OnNudge(status == GameServer.ResponseStatus.NO_ERROR); });
    }
    
    /// <summary>
    /// Hides the progress popup and switches the nudged row to Info through ModifyAsNudgeCompletes.
    /// </summary>
    private void OnNudge(bool success)
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();

        if (_nudgeItem != null)
        {
            _nudgeItem.ModifyAsNudgeCompletes(InfoGamePressed);
            _nudgeItem = null;
        }
    }

    /// <summary>
    /// Scans every table row by index and returns the game rows against opponentID that are history
    /// games with rematch allowed. It returns an empty list when none match.
    /// </summary>
    private List<GameInProgressItem> GetAllRematchGamesInProgressAgainst( string opponentID )
    {
        List<GameInProgressItem> items = new List<GameInProgressItem>();

        for (int i = 0; i < this.table.GetItemsCount(); i++)
        {
            GameObject itemInstance = this.table.GetItemInstance( this.table.GetItemId( i ) );

            if (itemInstance != null)
            {
                GameInProgressItem team = itemInstance.GetComponent<GameInProgressItem>();

                if (team != null)
                {
                    if (team.GameMetaData.OpponentID(AppManager.Instance.UserData.ID) == opponentID &&
                        team.GameMetaData.HistoryGame() &&
                        team.GameMetaData.IsRematchAllowed())
                    {
                        items.Add(team);
                    }
                }
            }
        }

        return items;
    }

    /// <summary>
    /// Gated by ProposeClick. Marks every rematchable history row against the opponent as
    /// rematching and records those rows in _rematchItems. It then asks the shell to start a
    /// rematch using the opponent's team name; OnRematch runs when that returns.
    /// </summary>
    private void RematchGamePressed(GameMetaData gameMetaData, GameInProgressItem gIPI)
	{
        if (!ShellManager.Instance.ProposeClick(base.gameObject.GetComponent<Collider>(), 1))
        {
            return;
        }

        string opponentID = gameMetaData.OpponentID(AppManager.Instance.UserData.ID);
        
        List<GameInProgressItem> rematchGamesInProgressForOpponent = GetAllRematchGamesInProgressAgainst( opponentID );
		if (rematchGamesInProgressForOpponent != null)
        {
            foreach ( GameInProgressItem gipi in rematchGamesInProgressForOpponent )
            {
                gipi.ModifyAsRematchBegins();
            }
			this._rematchItems.AddRange(rematchGamesInProgressForOpponent);
		}
		
		string name = string.Empty;
		
		// The name comes from whichever side the opponent played on.
		if (gameMetaData.VisitingTeamUserID == opponentID)
			name = gameMetaData.VisitingTeamName;
		else 
			name = gameMetaData.HomeTeamName;
			
        ShellManager.Instance.StartRematchGame(opponentID, name, this.OnRematch);
    }

    /// <summary>
    /// Refreshes first, then marks this opponent's rematch rows as complete with Info, then records
    /// the opponent. Because the opponent is recorded after Refresh, rows added during this Refresh
    /// do not clear its entries; a later AddInProgressItem for that opponent does.
    /// </summary>
    public void OnRematch(bool success, string opponentID)
    {
        this.Refresh();

        if (this._rematchItems.Count > 0)
        {
            foreach ( GameInProgressItem gipi in this._rematchItems )
            {
                if ( gipi.GameMetaData.OpponentID( AppManager.Instance.UserData.ID ) == opponentID )
                {
                    gipi.ModifyAsRematchCompletes(InfoGamePressed);
                }
            }
        }

		this._rematchedOpponents.Add( opponentID );
    }

	public void OnCancelMatchingPressed(GameServer.ResponseStatus status)
	{
		this.Refresh();
	}

	void OnSaveGame(bool success)
    {
    }

    /// <summary>
    /// Starts matchmaking for a random opponent, reports the press, and refreshes the menu.
    /// </summary>
    public void MatchMeButtonPressed()
    {
        UnityEngine.Debug.Log("Starting a game with random opponent...");
        GameActions.MatchmakingActions.StartRandomGame();
        GameAnalytics.ReportMatchMeButtonPressed();
        this.Refresh();
    }
    
    /// <summary>
    /// Uses one Bonus Game consumable; OnUseBonusGame starts the game. The menu is refreshed right
    /// after the request is made.
    /// </summary>
    public void QuickStartBonusGameButtonPressed()
    {
        GameActions.ConsumableActions.UseConsumable("Bonus Game", OnUseBonusGame);
        this.Refresh();
    }

    public void QuickStartQuickBonusGameButtonPressed()
    {
        ShellManager.Instance.TryToStartShortSimGameWithBonusToken();
    }

    /// <summary>
    /// The first bonus game sets HasTriedABonusGame and saves only the MiscUserData attribute
    /// before the full sim game starts.
    /// </summary>
    public void OnUseBonusGame()
    {
        if (AppManager.Instance.UserData.MiscUserData.HasTriedABonusGame == false)
        {
            AppManager.Instance.UserData.MiscUserData.HasTriedABonusGame = true;
            Persistence.User.SetAttributes(AppManager.Instance.UserData, new List<string>(){ "MiscUserData" }, null);
        }

        ShellManager.Instance.StartFullSimGame();
    }

    /// <summary>
    /// Shows the progress popup and refreshes before asking the shell to start a playoff game.
    /// </summary>
    public void StartPlayoffGameButtonPressed()
    {
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        this.Refresh();

        ShellManager.Instance.StartPlayoffGame(null);
    }
    
    /// <summary>
    /// Gated by ProposeClick. Device sessions are sent to connect an account and FACEBOOK sessions
    /// to start a game with a friend; email and other sessions only log an error.
    /// </summary>
    public void FacebookPressed()
    {
        UnityEngine.Debug.Log("Find your friends pressed in main menu...");

        if (!ShellManager.Instance.ProposeClick(base.gameObject.GetComponent<Collider>(), 1))
        {
            return;
        }
        
        if (Persistence.Utils.Session.GetSessionType() == SessionType.DEVICE)
        {
            GameActions.FacebookActions.FacebookConnectAccount(null);
        }
        else if (Persistence.Utils.Session.GetSessionType() == SessionType.FACEBOOK)
        {
            GameActions.FacebookActions.StartGameWithFriend();
        }
        else if (Persistence.Utils.Session.GetSessionType() == SessionType.EMAIL)
        {
            UnityEngine.Debug.LogError("Not supported");
        }
        else
        {
            UnityEngine.Debug.LogError("Not supported");
        }
    }

    /// <summary>
    /// Uses the store's more-games launcher when the store supports it. Otherwise it shows the
    /// more_games ad placement, only to users who have never paid or in a debug build.
    /// </summary>
    public void GetMoreGamesPressed()
    {
        if (AIAP_Wrapper.Instance.IsSupported(StoreCapability.MoreGamesLaunching))
        {
            AIAP_Wrapper.Instance.LauchGetMoreGames();

        }
        else if (AppManager.Instance.UserData.HasMonetizedCount == 0 || Debug.isDebugBuild)
        {
            AAds_Wrapper.Instance.ShowPlacementAd("more_games");
        }
    }

    /// <summary>
    /// Plays a click sound and opens the free stuff dialog.
    /// </summary>
    public void FreeGoldPressed()
    {
        AppManager.Instance.GameSoundManager.PlayUIClick();
        IAPPopupsManager.ShowDialogGetFreeStuff();
    }
}
