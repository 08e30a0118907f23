/*
 * Runs the draft pick opening dialog as a vertical roulette of up to 40 player slots under
 * PlayersListRoot. Init fills the three top slots and shows Open or a Buy button, depending on
 * whether the user owns this pick. DraftPressed fills the remaining slots and chooses the winner
 * for slot 38, then either buys the pick or opens it directly. Opening records the player in user
 * data and saves, and only the save callback starts the spin. Update waits for the chosen tween
 * group to stop and then shows the acquired-player dialog, whose close re-runs Init in its "again"
 * form.
 */
using System.Collections.Generic;
using Zenmetor.Localization;
using UnityEngine;

public class DialogOpenDraftPick : UIDialog
{

    /// <summary>
    /// InitFirstPlayers fills three slots. The full strip has 40 slots, numbered 0 to 39, which is
    /// also the size of potentialPlayerInstances.
    /// </summary>
    private const int INITIAL_ITEMS_COUNT = 3;
    private const int ROULETTE_ENTRIES_COUNT = 40;

    public Transform PlayersListRoot;
    /// <summary>
    /// Spin picks one of these tween group numbers at random. Every UITweener under PlayersListRoot
    /// with that tweenGroup then plays together.
    /// </summary>
    public int[] rollTweenGroups;
    public GameObject PlayerItemPrefab;
    public GameObject SelectorObject;
    public GameObject SkippedObject;
    public ControlStateController OpenButtonController;
    public ControlStateController BuySoftButtonController;
    public ControlStateController BuyHardButtonController;
    public ControlStateController CloseButtonController;
    public ControlStateController SkipButtonController;
    public UILabel PriceSoftLabel;
    public UILabel PriceHardLabel;
    public UILabel OpenLabel;
    public UILabel BuySoftLabel;
    public UILabel BuyHardLabel;
    public UILabel ListDescriptionLabel;
    public UILabel RollDescriptionLabel;
    public UILabel HeaderLabel;
    public UILabel DescriptionLabel;

    /// <summary>
    /// Sets the vertical step between slots. The double step separates the middle slots of the
    /// strip, as traced in InitRestPlayers.
    /// </summary>
    public float DefaultItemSpacing = 120;
    public float DoubleItemSpacing = 240;

    /// <summary>
    /// Holds every UITweener under PlayersListRoot, inactive ones included, and is gathered again
    /// on each Init.
    /// </summary>
    private UITweener[] rollTweens;
    /// <summary>
    /// Each slot's row component is created once per index and then reused, so later fills only
    /// change the player shown.
    /// </summary>
    private PlayerItem[] potentialPlayerInstances = new PlayerItem[ROULETTE_ENTRIES_COUNT];
    private List<string> playerExclusionList = new List<string>();

    //HACK: for disabling reroll button for a short peirod when skip has been pressed
    public bool started = false;

    /// <summary>
    /// Spin sets this group, and Update and SkipPressed use it to decide which tweens count.
    /// </summary>
    private int currentTweenGroup = 0;
    private DraftPick draftPick;
    /// <summary>
    /// InitRestPlayers chooses the winner, which the open step, analytics and the acquired dialog
    /// all read. InitRestPlayers must therefore run before any of them.
    /// </summary>
    private PlayerData playerToBuy = null;
    private ERosterPositionType rosterPos;

    /// <summary>
    /// Clears the member list first. A non-null argument then replaces it by reference, so later
    /// additions go into the caller's list. Tweens are reset and disabled before the slots are
    /// filled. If no first player is available, the dialog has already closed and nothing else
    /// runs.
    /// </summary>
    public void Init(DraftPick dp, bool openRightAway, List<string> playerExclusionList = null, bool runAgain = false)
    {
        draftPick = dp;
        this.playerExclusionList.Clear();

        if (playerExclusionList != null)
        {
            this.playerExclusionList = playerExclusionList;
        }

        rollTweens = PlayersListRoot.GetComponentsInChildren<UITweener>(true);
        for (int i = 0; i < rollTweens.Length; i++)
        {
            rollTweens[i].Reset();
            rollTweens[i].enabled = false;
        }

        if (HeaderLabel != null)
        {
            HeaderLabel.text = Strings.GetString(dp.Name).ToUpper();
        }

        if (!InitFirstPlayers())
        {
            return;
        }

        if (openRightAway == true)
        {
            DraftPressed();
        }        
        else
        {
            UpdateButtonsAndPrices(runAgain);
        }
    }

    /// <summary>
    /// After a completed open, the labels read "Open Again" and "Buy Again". When the user owns
    /// none of this pick, the Buy button matching the pick's price currency is shown and Open is
    /// hidden; otherwise only Open is shown. Both price labels show the same GetPriceForUser value.
    /// </summary>
    private void UpdateButtonsAndPrices(bool again)
    {
        SelectorObject.SetActive(false);
        ListDescriptionLabel.gameObject.SetActive(true);
        RollDescriptionLabel.gameObject.SetActive(true);

        //HACK: if user does not have any other draft picks of this "consumable type", we need to buy this item, not simply draft 
        bool buyConsumableFirst;
        int ownes = AppManager.Instance.UserData.DraftPicksOwned.Ownes(draftPick);
        if (ownes == 0)
        {
            buyConsumableFirst = true;
        }
        else
        {
            buyConsumableFirst = false;
        }

        if (again == true)
        {
            if (OpenLabel != null)
            {
                OpenLabel.text = Strings.GetString("Open Again");
            }

            if (BuySoftLabel != null)
            {
                BuySoftLabel.text = Strings.GetString("Buy Again");
            }

            if (BuyHardLabel != null)
            {
                BuyHardLabel.text = Strings.GetString("Buy Again");
            }
        }
        else
        {
            if (OpenLabel != null)
            {
                OpenLabel.text = Strings.GetString("Open");
            }

            if (BuySoftLabel != null)
            {
                BuySoftLabel.text = Strings.GetString("Buy");
            }

            if (BuyHardLabel != null)
            {
                BuyHardLabel.text = Strings.GetString("Buy");
            }
        }

        if (CloseButtonController != null)
        {
            CloseButtonController.BringIn();
        }

        if (buyConsumableFirst)
        {
            //this is the item for sale, not a draft pick
            if (DescriptionLabel != null)
            {
                DescriptionLabel.text = Strings.GetString(draftPick.Description);
            }

            if (PriceSoftLabel != null)
            {
                PriceSoftLabel.text = draftPick.GetPriceForUser().ToString();
            }

            if (PriceHardLabel != null)
            {
                PriceHardLabel.text = draftPick.GetPriceForUser().ToString();
            }

            if (draftPick.PriceCurrencyType == ECurrencyType.SOFT)
            {
                if (OpenButtonController != null)
                {
                    OpenButtonController.DismissImmediate();
                }

                if (BuySoftButtonController != null)
                {
                    BuySoftButtonController.BringIn();
                }

                if (BuyHardButtonController != null)
                {
                    BuyHardButtonController.DismissImmediate();
                }
            }
            else
            {
                if (OpenButtonController != null)
                {
                    OpenButtonController.DismissImmediate();
                }

                if (BuySoftButtonController != null)
                {
                    BuySoftButtonController.DismissImmediate();
                }

                if (BuyHardButtonController != null)
                {
                    BuyHardButtonController.BringIn();
                }
            }
        }
        else
        {
            // it's a simple draft now

            if (OpenButtonController != null)
            {
                OpenButtonController.BringIn();
            }

            if (BuySoftButtonController != null)
            {
                BuySoftButtonController.DismissImmediate();
            }

            if (BuyHardButtonController != null)
            {
                BuyHardButtonController.DismissImmediate();
            }
        }
    }

    private void AddToExclusionList(string playerID)
    {
        if (playerExclusionList != null)
        {
            playerExclusionList.Add(playerID);
        }
    }

    /// <summary>
    /// Fills slots 0 to 2 and resets the strip to the top. Each chosen player is excluded from
    /// later picks so the first three differ. False when no player is available.
    /// </summary>
    private bool InitFirstPlayers()
    {
        // Moves the strip back to its top before the visible slots are refilled.
        PlayersListRoot.transform.localPosition = Vector3.zero;

        PlayerData playerData = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(draftPick, playerExclusionList, true);

        if(playerData == null)
        {
            ShellManager.Instance.ShowNoPlayersAvailablePopup(false);
            Close();
            return false;
        }

        AddToExclusionList(playerData.ID);
        
        PlayerData playerDataMin = AppManager.Instance.StoreManager.GetLowestRatingPlayerFromDraftPick(draftPick, playerExclusionList, true);
        AddToExclusionList(playerDataMin.ID);

        PlayerData playerDataMax = AppManager.Instance.StoreManager.GetHighestRatingPlayerFromDraftPick(draftPick, playerExclusionList, true);
        AddToExclusionList(playerDataMax.ID);

        List<PlayerData> playerDataProbeArray = new List<PlayerData>() { playerData, playerDataMin, playerDataMax };

        // Places the three players in random order: each pass takes a random remaining entry for
        // slot i at y = i * DefaultItemSpacing. With the default spacing that gives 0, 120 and
        // 240.
        for (int i = 0; i < INITIAL_ITEMS_COUNT; i++)
        {
            int listIndex = Random.Range(0, playerDataProbeArray.Count);
            AddPlayerEntry(playerDataProbeArray[listIndex], i, i * DefaultItemSpacing);
            playerDataProbeArray.RemoveAt(listIndex);
        }
        return true;
    }

    /// <summary>
    /// Fills slots 3 to 36 with random picks, then fills 37 to 39 with the winner in the middle.
    /// With spacings of 120 and 240, slots 3 to 5 sit at 360, 480 and 600 and slot 6 at 720. Each
    /// later middle slot sits 240 lower, up to slot 34 at 7440. Slots 35 and 36 sit at 7680 and
    /// 7800, and slots 37, 38 and 39 at 7920, 8040 and 8160.
    /// </summary>
    private void InitRestPlayers()
    {
        float height = INITIAL_ITEMS_COUNT * DefaultItemSpacing;

        for (int i = INITIAL_ITEMS_COUNT; i < (ROULETTE_ENTRIES_COUNT - 3); i++)
        {
            PlayerData playerData = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(draftPick, playerExclusionList, false);
            AddPlayerEntry(playerData, i, height);
            // Slots 6 to 34 form the widely spaced middle and are not excluded. Slots 3 to 5 and
            // 35 to 36 use the normal step and go into the exclusion list before the winner and
            // its neighbours are drawn.
            if (i > (INITIAL_ITEMS_COUNT + 2) && i < (ROULETTE_ENTRIES_COUNT - 5)) // 3 more initial and 2 from the end (min and max)
            {
                height += DoubleItemSpacing;
            }
            else
            {
                height += DefaultItemSpacing;
                AddToExclusionList(playerData.ID);
            }
        }

        int lastIndex = ROULETTE_ENTRIES_COUNT - 1;

        // The winner is drawn after the filler slots are in the exclusion list and is placed at
        // lastIndex - 1, which is slot 38.
        playerToBuy = DeterminePlayerToBuy();
        AddToExclusionList(playerToBuy.ID);

        PlayerData playerBeforeMin = AppManager.Instance.StoreManager.GetLowestRatingPlayerFromDraftPick(draftPick, playerExclusionList, false);
        AddToExclusionList(playerBeforeMin.ID);

        PlayerData playerBeforeMax = AppManager.Instance.StoreManager.GetHighestRatingPlayerFromDraftPick(draftPick, playerExclusionList, false);
        AddToExclusionList(playerBeforeMax.ID);

        PlayerData playerAfterMin = AppManager.Instance.StoreManager.GetLowestRatingPlayerFromDraftPick(draftPick, playerExclusionList, false);
        AddToExclusionList(playerAfterMin.ID);

        // topWinner (a roll above 0.5) decides which side of the winner gets playerBeforeMin.
        // middleWinner (a roll above 0.33) decides whether the other side gets playerAfterMin or,
        // if not, playerBeforeMax. For example, topWinner true with middleWinner false gives slot
        // 37 playerBeforeMin and slot 39 playerBeforeMax.
        bool topWinner = false;
        bool middleWinner = false;
        if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
        {
            topWinner = true;
        }
        if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.33f)
        {
            middleWinner = true;
        }

        PlayerData playerBefore2ToBuy;
        if (topWinner == true)
        {
            playerBefore2ToBuy = playerBeforeMin;
        }
        else if (middleWinner == false)
        {
            playerBefore2ToBuy = playerBeforeMax;
        }
        else
        {
            playerBefore2ToBuy = playerAfterMin;
        }

        AddPlayerEntry(playerBefore2ToBuy, lastIndex - 2, height);
        height += DefaultItemSpacing;

        AddPlayerEntry(playerToBuy, lastIndex - 1, height);
        height += DefaultItemSpacing;

        PlayerData playerAfterToBuy;
        if (topWinner == false)
        {
            playerAfterToBuy = playerBeforeMin;
        }
        else if (middleWinner == false)
        {
            playerAfterToBuy = playerBeforeMax;
        }
        else
        {
            playerAfterToBuy = playerAfterMin;
        }

        AddPlayerEntry(playerAfterToBuy, lastIndex, height);
        height += DefaultItemSpacing;
    }

    /// <summary>
    /// Normally returns a regular random pick from the draft pick. In the first-low-end A/B test,
    /// users in groups Test, Test2 and Test3 get a random QB, RB or WR respectively, with the star
    /// rating taken from the test's CustomFloatValue1. Any other group falls back to the regular
    /// pick.
    /// </summary>
    private PlayerData DeterminePlayerToBuy()
    {
        PlayerData playerData = null;
        ABTest abTest;
        if (UserCanParticipateInFirstEverLowEndABTest(out abTest))
        {
            bool atLeastOneTestGroupSelected = true;
            EPlayerPosition playerPosition = EPlayerPosition.None;
            EABTestGroup userTestGroup = AppManager.Instance.UserData.UserABTestGroups.Get(abTest.TestID);
            switch (userTestGroup)
            {
                case EABTestGroup.Test:
                    playerPosition = EPlayerPosition.QB;
                    break;
                case EABTestGroup.Test2:
                    playerPosition = EPlayerPosition.RB;
                    break;
                case EABTestGroup.Test3:
                    playerPosition = EPlayerPosition.WR;
                    break;
                default:
                    atLeastOneTestGroupSelected = false;
                    break;
            }

            if (!atLeastOneTestGroupSelected)
            {
                playerData = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(draftPick, playerExclusionList, false);
            }
            else
            {
                playerData = AppManager.Instance.StoreManager.GetRandomPlayerWithGivenStarRating(abTest.CustomFloatValue1, draftPick, playerExclusionList, playerPosition);
            }
        }
        else
        {
            playerData = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(draftPick, playerExclusionList, false);
        }
        return playerData;
    }

    /// <summary>
    /// Qualifies only for a low-end pick, only before the user has opened any low-end pick, and
    /// only while the named test exists and is active. OnDraftPickOpen sets
    /// HasOpenedAnyLowEndDraftPick, but only after InitRestPlayers has already made this check for
    /// the current open.
    /// </summary>
    private bool UserCanParticipateInFirstEverLowEndABTest(out ABTest test)
    {
        bool result = false;
        test = AppManager.Instance.Configuration.ABTests.FindByName("FirstEverLowEndDraftPick");
        if (this.draftPick.IsLowEnd && !AppManager.Instance.UserData.MiscUserData.HasOpenedAnyLowEndDraftPick && test != null && test.Active)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Only a newly created instance is parented, placed at -y and given unit scale and identity
    /// rotation, so a reused slot keeps its first position. Set runs on every call to show the
    /// given player.
    /// </summary>
    private void AddPlayerEntry(PlayerData player, int index, float y)
    {
        if (potentialPlayerInstances[index] == null)
        {
            GameObject itemGO = (GameObject)GameObject.Instantiate(PlayerItemPrefab);
            if (itemGO != null)
            {
                itemGO.transform.parent = PlayersListRoot;
                itemGO.transform.localPosition = new Vector3(0, -y, 0);
                itemGO.transform.localScale = Vector3.one;
                itemGO.transform.localRotation = Quaternion.identity;

                potentialPlayerInstances[index] = itemGO.GetComponent<PlayerItem>();
            }
        }
        potentialPlayerInstances[index].Set(player.ID, EPlayerPosition.None);
    }

    /// <summary>
    /// Hides every action button, Close included, and shows Skip while the roll is pending.
    /// Clearing the exclusion list here means the three visible players are no longer excluded when
    /// the rest of the strip is filled.
    /// </summary>
    private void DraftPressed()
    {
        if (OpenButtonController != null)
        {
            OpenButtonController.DismissImmediate();
        }

        if (BuySoftButtonController != null)
        {
            BuySoftButtonController.DismissImmediate();
        }

        if (BuyHardButtonController != null)
        {
            BuyHardButtonController.DismissImmediate();
        }

        if (CloseButtonController != null)
        {
            CloseButtonController.DismissImmediate();
        }

        if (SkipButtonController != null)
        {
            SkipButtonController.BringInImmediate();
        }

        playerExclusionList.Clear();

        bool buyConsumableFirst = true;
        // Ownership picks the path, as it does in UpdateButtonsAndPrices: owning none means buying
        // first, and the buy callback opens the pick on success.
        int ownes = AppManager.Instance.UserData.DraftPicksOwned.Ownes(draftPick);
        if (ownes == 0)
        {
            buyConsumableFirst = true;
        }
        else
        {
            buyConsumableFirst = false;
        }

        // Must run before the buy or open step, because OnDraftPickOpen reads playerToBuy.
        InitRestPlayers();

        if (buyConsumableFirst)
        {
            GameActions.ConsumableActions.BuyDraftPick(draftPick, OnDraftPickBuyComplete);
        }
        else
        {
            OnDraftPickOpen();
        }

        // The premium first-open flag is set and saved when the button is pressed, regardless of
        // how the buy callback turns out.
        if (draftPick.IsPremium && !AppManager.Instance.UserData.MiscUserData.HasOpenedAPremiumCurrencyDraftPick)
        {
            AppManager.Instance.UserData.MiscUserData.HasOpenedAPremiumCurrencyDraftPick = true;
            List<string> premiumAttributesToSave = new List<string>() { "MiscUserData" };
            GameActions.StoreActions.SaveAttributes(null, premiumAttributesToSave, null);
        }
    }

    /// <summary>
    /// Shows SkippedObject and dismisses Skip. If a spin is running, the current group's enabled
    /// tweens are reset and disabled, so the next Update finds them all stopped and shows the
    /// acquired dialog.
    /// </summary>
    private void SkipPressed()
    {
        if (SkippedObject != null)
            SkippedObject.SetActive(true);

        if (SkipButtonController != null)
            SkipButtonController.Dismiss();

        //stop all spin animations
        if (started == true)
        {
            // The loop covers every tween and stops those in the current group.
            for (int i = 0; i < rollTweens.Length; i++)
            {
                if (rollTweens[i].tweenGroup == currentTweenGroup)
                {
                    if (rollTweens[i].enabled == true)
                    {
                        rollTweens[i].Reset();
                        rollTweens[i].enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the roll by picking one group from rollTweenGroups at random, then resetting each
    /// tween in it and playing it forward. Setting started lets Update poll for the end of the
    /// roll.
    /// </summary>
    private void Spin()
    {
        OpenButtonController.Dismiss();

        if (rollTweens != null && rollTweenGroups != null && rollTweenGroups.Length > 0)
        {
            currentTweenGroup = rollTweenGroups[Random.Range(0, rollTweenGroups.Length)];

            for (int i = 0; i < rollTweens.Length; i++)
            {
                if (rollTweens[i].tweenGroup == currentTweenGroup)
                {
                    rollTweens[i].Reset();
                    rollTweens[i].Play(true);
                }
            }

        }

        started = true;

        SelectorObject.SetActive(true);
        ListDescriptionLabel.gameObject.SetActive(false);
        RollDescriptionLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Polls each frame while started, counting any enabled tween of currentTweenGroup as still
    /// running. Once none are running, started is cleared before the dialog call, so the acquired
    /// dialog appears only once per spin.
    /// </summary>
    void Update()
    {
        if (started == true)
        {
            bool allTweensFinished = true;

            for (int i = 0; i < rollTweens.Length; i++)
            {
                if (rollTweens[i].tweenGroup == currentTweenGroup && rollTweens[i].enabled == true)
                {
                    allTweensFinished = false;
                }
            }

            if (allTweensFinished == true)
            {
                started = false;
                ShellManager.Instance.ShowDialogPlayerAcquired(playerToBuy.ID, OnNotificationClose);
            }
        }
    }

    /// <summary>
    /// Runs when the acquired dialog closes or a buy fails. It brings Open back and re-runs Init in
    /// its "again" form with a fresh exclusion list, which refills the top three slots and relabels
    /// the buttons.
    /// </summary>
    public void OnNotificationClose(bool unused)
    {
        OpenButtonController.BringIn();
        Init(draftPick, false, null, true);
    }

    /// <summary>
    /// A failed purchase goes through the same reset as closing the acquired dialog.
    /// </summary>
    public void OnDraftPickBuyComplete(bool success)
    {
        if (success == true)
        {
            GameAnalytics.ReportCurrencySpentOnAnItem(draftPick.PriceCurrencyType, draftPick.GetPriceForUser(), draftPick.Name, RewardsManager.GetInternalCategoryNameForRewardType(RewardType.FirstRoundDraftPick));
            OnDraftPickOpen();
        }
        else
        {
            OnNotificationClose(false);
        }
    }

    /// <summary>
    /// Consumes one owned pick, adds the winner to the inactive players and saves only the
    /// attributes that changed. The spin waits for the save callback.
    /// </summary>
    private void OnDraftPickOpen()
    {
        List<string> attributesToSave;
        bool modifiedMisc, modifiedRoster;

        AppManager.Instance.UserData.DraftPicksOwned.Pop(draftPick.ID);
        AppManager.Instance.UserData.InactivePlayers.PlayerIds.Add(playerToBuy.ID);

        //save attributes
        attributesToSave = new List<string>() { "InactivePlayers", "DraftPicksOwned" };
        modifiedMisc = false;

        // The early-pick counters stop at 5 and 3. For example, a counter of 4 becomes 5 and is
        // reported as pick 5, and no further early reports follow. The hard currency counter moves
        // only for hard currency picks.
        if (AppManager.Instance.UserData.MiscUserData.FirstFewDraftPickCounter < 5)
        {
            ++AppManager.Instance.UserData.MiscUserData.FirstFewDraftPickCounter;
            GameAnalytics.ReportUsersEarlyDraftPick(AppManager.Instance.UserData.MiscUserData.FirstFewDraftPickCounter, draftPick.Name, playerToBuy.ID, playerToBuy.OverallRating, playerToBuy.Firstname + " " + playerToBuy.Lastname);
            modifiedMisc = true;
        }

        if (AppManager.Instance.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter < 3 && draftPick.PriceCurrencyType == ECurrencyType.HARD)
        {
            ++AppManager.Instance.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter;
            GameAnalytics.ReportUsersEarlyHardCurrencyDraftPick(AppManager.Instance.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter, draftPick.Name, playerToBuy.ID, playerToBuy.OverallRating, playerToBuy.Firstname + " " + playerToBuy.Lastname);
            modifiedMisc = true;
        }

        if (AppManager.Instance.UserData.MiscUserData.HasOpenedAnyDraftPick == false)
        {
            AppManager.Instance.UserData.MiscUserData.HasOpenedAnyDraftPick = true;
            modifiedMisc = true;
        }

        if (draftPick.IsLowEnd && !AppManager.Instance.UserData.MiscUserData.HasOpenedAnyLowEndDraftPick)
        {
            AppManager.Instance.UserData.MiscUserData.HasOpenedAnyLowEndDraftPick = true;
            modifiedMisc = true;
        }

        if (AppManager.Instance.StoreManager.IsFirstTimeSpenderAvailable() && draftPick.IsPremium)
        {
            AppManager.Instance.UserData.MiscUserData.HasGottenFirstTimeSpenderDraftPick = true;
            modifiedMisc = true;
        }

        if (modifiedMisc == true)
        {
            attributesToSave.Add("MiscUserData");
        }
        // RosterData and FranchiseRosterData are saved only when adding the player changed the
        // team roster.
        modifiedRoster = AppManager.Instance.UserData.AddNewlyAcquiredPlayerToTeam(playerToBuy.ID, out rosterPos);

        if (modifiedRoster == true)
        {
            attributesToSave.Add("RosterData");
            attributesToSave.Add("FranchiseRosterData");
        }

        GameActions.StoreActions.SaveAttributes(null, attributesToSave, OnDraftPickOpenComplete);
    }

    /// <summary>
    /// As the save callback, hides the network progress indicator, refreshes the menus and then
    /// starts the spin that reveals playerToBuy.
    /// </summary>
    public void OnDraftPickOpenComplete()
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();

        ShellManager.Instance.UpdateMenusAfterPlayerBought();

        Spin();

        if (draftPick != null)
        {
            GameAnalytics.ReportDraftPickOpen(draftPick.Name, playerToBuy.OverallRating);
        }
    }

    /// <summary>
    /// Disables the tweens in every group, not only the current one, without resetting them.
    /// Clearing started stops Update from showing the acquired dialog a second time.
    /// </summary>
    public void StopSpin()
    {
        for (int i = 0; i < rollTweens.Length; i++)
        {
            rollTweens[i].enabled = false;
        }

        started = false;

        ShellManager.Instance.ShowDialogPlayerAcquired(playerToBuy.ID, OnNotificationClose);

    }

}
