/*
 * Exercises the menu scene's store and economy against the game server. Each test signs a user in,
 * often with set gold and cash, wires the menus, rows and dialogs it needs by hand from blank
 * prefabs and child objects, and presses their buttons directly or through SendMessage. Frames
 * then run so that server calls can answer. Results are checked on the signed-in user object and
 * often also on a fresh SignIn, which reads what the server stored. Every test ends by asserting
 * the engine logged no exceptions.
 */
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The store and the economy as a user meets them in the menu scene: the store's rows, the pack
/// popups, paid purchases, the dialogs that name what was bought, kits, packs, investments and sets.
/// </summary>
public class StoreTests : ServerTest
{
    /// <summary>A signed-in user with this much gold and cash on the server.</summary>
    UserData Shop(long gold, long cash)
    {
        // Every test signs in the same device, so a later SignIn("device-A") returns what the
        // server stored for this user.
        UserData user = SignIn("device-A");
        // Await runs frames until the server answers; gold is the HARD balance and cash the SOFT
        // one.
        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(user, ECurrencyType.HARD, gold, done));
        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(user, ECurrencyType.SOFT, cash, done));
        return user;
    }

    /// <summary>The shell's rewards dialog: one reward, or one player with his name.</summary>
    internal static GameObject RewardsDialogPrefab()
    {
        DialogRewardGeneric dialog = Prefab<DialogRewardGeneric>("DialogRewards");
        dialog.NoReward = Child(dialog.gameObject, "NoReward");
        dialog.TwoRewardItem = Child(dialog.gameObject, "TwoRewards");
        // The three-reward slot carries the ranked reward component, and ThreeRewardItem points at
        // that same object.
        dialog.prriThreeRewards = Child(dialog.gameObject, "ThreeRewards").AddComponent<PrimeRankedRewardItem>();
        dialog.ThreeRewardItem = dialog.prriThreeRewards.gameObject;
        // One reward item with a label and one player item with a name label: enough for a single
        // reward or a single player.
        dialog.prriThreeRewards.RewardItems = new[] { Child(dialog.prriThreeRewards.gameObject, "Reward").AddComponent<RewardItem>() };
        dialog.prriThreeRewards.RewardItems[0].RewardLabel = Child(dialog.prriThreeRewards.RewardItems[0].gameObject, "Label").AddComponent<UILabel>();
        dialog.prriThreeRewards.SingleRewardPlayerItem = Child(dialog.prriThreeRewards.gameObject, "Player").AddComponent<PlayerItem>();
        dialog.prriThreeRewards.SingleRewardPlayerItemRoot = dialog.prriThreeRewards.SingleRewardPlayerItem.gameObject;
        dialog.prriThreeRewards.SingleRewardPlayerItem.NameLabel = Child(dialog.prriThreeRewards.SingleRewardPlayerItem.gameObject, "Name").AddComponent<UILabel>();
        return dialog.gameObject;
    }

    [Fact]
    public void TheStoreListsEverySectionsConsumables()
    {
        ConsumablesMenu menu = new GameObject("Store").AddComponent<ConsumablesMenu>();
        // The menu is built outside any scene, so it is given the shell as its parent by hand.
        menu.parent = ShellManager.Instance;
        menu.table = Child(menu.gameObject, "Table").AddComponent<UIVTable>();
        menu.draftPicksHeaderPrefab = Prefab<DraftPicksHeader>("Header").gameObject;
        menu.consumablePrefab = Prefab<ConsumableItem>("Consumable").gameObject;
        menu.consumablePrefab.GetComponent<ConsumableItem>().consumableNameLabel = Child(menu.consumablePrefab, "Name").AddComponent<UILabel>();

        // OnEnter fills the table, with each section's header row placed before its consumables.
        menu.OnEnter();

        List<string> rows = new List<string>();
        for (int i = 0; i < menu.table.GetItemsCount(); i++)
        {
            GameObject row = menu.table.GetItemInstance(i);
            // Rows without a ConsumableItem are section headers and are recorded as "header".
            rows.Add(row.GetComponent<ConsumableItem>() != null ? row.GetComponent<ConsumableItem>().consumableNameLabel.text : "header");
        }
        // Three sections: the franchise coin, the bonus game, then the energy bar together with
        // the audible.
        Assert.Equal(new[] { "header", "FRANCHISE PLAYER COIN", "header", "BONUS GAME", "header", "ENERGY BAR", "AUDIBLE" }, rows);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheEnergyBarPopupOffersItsThreePacksToATeamWithNoBars()
    {
        // Called with null, and the dialog still opens with its three packs.
        IAPPopupsManager.ShowNotEnoughEnergyBarDialog(null);
        DialogBuyEnergyBar dialog = Object.FindObjectOfType<DialogBuyEnergyBar>();
        Assert.Equal(new[] { "1 Energy Bar", "3 Energy Bars", "10 Energy Bars" }, new[] { dialog.choice1Label.text, dialog.choice2Label.text, dialog.choice3Label.text });
    }

    [Fact]
    public void TheCurrencyPopupListsTheGoldPacksBySortIndexOrTheCashPacks()
    {
        // A second gold pack is inserted at the front of the list with SortIndex 3. Because the
        // dialog sorts by SortIndex, it lands in row 1, behind the configured 500-gold pack.
        App.Configuration.HardCurrencyPacks.Items.Insert(0, new CurrencyPack { AppleIAPProductID = "pile", SortIndex = 3, Amount = 100, PackageNameText = "Pile" });
        IAPPopupsManager.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode);
        DialogPurchaseCurrency gold = Object.FindObjectOfType<DialogPurchaseCurrency>();
        Assert.Equal("GET MORE GOLD", gold.TitleLabel.text);
        Assert.Equal(2, gold.Table.GetItemsCount());
        Assert.Equal("pile", gold.Table.GetItemId(1));
        Assert.Equal("500", gold.Table.GetItemInstance(0).GetComponent<BuyHardCurrencyItem>().QuantityLabel.text);
        // Closing the dialog and stepping one frame come before the cash dialog is opened and
        // looked up by type.
        gold.CloseAction();
        EngineHost.Step();

        IAPPopupsManager.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.SoftCurrencyMode);
        DialogPurchaseCurrency cash = Object.FindObjectOfType<DialogPurchaseCurrency>();
        Assert.Equal("GET MORE CASH", cash.TitleLabel.text);
        // The cash dialog lists every configured cash pack, with the first pack's amount in the
        // first row.
        Assert.Equal(App.Configuration.SoftCurrencyPacks.Items.Count, cash.Table.GetItemsCount());
        Assert.Equal(App.Configuration.SoftCurrencyPacks.Items[0].Amount.ToString(), cash.Table.GetItemInstance(0).GetComponent<BuySoftCurrencyItem>().QuantityLabel.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void APaidStoreReceiptCreditsItsGoldOnceAndAnUnpaidOneNothing()
    {
        UserData user = Shop(0, 0);
        CurrencyPack pack = App.Configuration.HardCurrencyPacks.Items[0];
        List<string> told = new List<string>();

        // Starting the purchase shows the in-progress dialog. Its receipt is never marked paid, so
        // ten frames later no gold has been credited.
        ShellManager.Instance.StartIAPTransaction(pack.AppleIAPProductID);
        Assert.NotNull(Object.FindObjectOfType<DialogIAPInProgress>());
        EngineHost.Run(10);
        Assert.Equal(0, user.HardCurrency);

        // Marking the receipt paid lets the server accept it. The same receipt sent a second time
        // is not credited again.
        GameServerManager.Instance.MarkReceiptPaid(IAPManager.STORE, "receipt-1");
        IAPManager.PurchaseCallback(pack.AppleIAPProductID, IAPManager.STORE, "receipt-1");
        EngineHost.Run(10);
        IAPManager.PurchaseCallback(pack.AppleIAPProductID, IAPManager.STORE, "receipt-1");
        EngineHost.Run(10);

        foreach (DialogOk notice in Object.FindObjectsOfType<DialogOk>())
        {
            told.Add(notice.textLabel.text);
        }
        // Credited exactly once, both on the client's user and on the server.
        Assert.Equal(pack.Amount, user.HardCurrency);
        Assert.Equal(pack.Amount, SignIn("device-A").HardCurrency);
        // A failure notice for the unpaid transaction, the thank-you for the paid receipt, then a
        // failure for its repeat.
        Assert.Equal(new[] { "Your purchase could not be completed.", "Thank you! Your purchase is complete.", "Your purchase could not be completed." }, told);
        Assert.Null(Object.FindObjectOfType<DialogIAPInProgress>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AnOwnedDraftPickOpensToADrawnPlayerWhoJoinsTheBenchAndOneWithNoPlayerLeftIsKept()
    {
        UserData user = Shop(0, 0);
        // The user gets the rank-1 playoff roster before opening picks.
        user.RosterData = RosterData.FromXML(App.Configuration.PlayoffRosters.getByRank(1).RosterData.ToXML());
        DraftPick firstRound = App.Configuration.GetDraftPick("FirstRoundDraftPick");
        DraftPick numberOne = App.Configuration.GetDraftPick("NumberOneDraftPick");
        user.DraftPicksOwned.Add(firstRound);
        user.DraftPicksOwned.Add(numberOne);
        ShellManager shell = ShellManager.Instance;
        DialogOpenDraftPick roulette = Prefab<DialogOpenDraftPick>("DialogOpenDraftPick");
        roulette.PlayersListRoot = Child(roulette.gameObject, "Players").transform;
        roulette.PlayerItemPrefab = Prefab<PlayerItem>("PlayerItem").gameObject;
        roulette.SelectorObject = Child(roulette.gameObject, "Selector");
        roulette.ListDescriptionLabel = Child(roulette.gameObject, "ListDescription").AddComponent<UILabel>();
        roulette.RollDescriptionLabel = Child(roulette.gameObject, "RollDescription").AddComponent<UILabel>();
        roulette.OpenButtonController = Child(roulette.gameObject, "Open").AddComponent<ControlStateController>();
        roulette.rollTweenGroups = new int[0];
        // The shell builds its draft pick, rewards and notification dialogs from these prefabs.
        shell.dialogDraftPickPrefab = roulette.gameObject;
        shell.dialogRewardsPrefab = RewardsDialogPrefab();
        shell.dialogNotificationPrefab = HudDialogTests.Prefab<DialogOk>().gameObject;
        DraftPickNewItem row = HudDialogTests.Prefab<DraftPickNewItem>();

        // The number one pick's only player is a franchise player, never drafted.
        row.Set(numberOne);
        // With no player left to draw, the pick produces a notice and stays owned.
        row.ClickAction();
        Assert.Equal("No players are available for this draft pick right now", shell.GetComponentInChildren<DialogOk>().textLabel.text);
        row.Set(firstRound);
        row.ClickAction();
        // The first round pick draws one player, F2 or F3, onto the inactive list and is used up.
        EngineHost.Run(10);

        UserData stored = SignIn("device-A");
        string drawn = Assert.Single(stored.InactivePlayers.PlayerIds);
        Assert.Contains(drawn, new[] { "F2", "F3" });
        Assert.Equal(0, stored.DraftPicksOwned.Ownes(firstRound));
        Assert.Equal(1, stored.DraftPicksOwned.Ownes(numberOne));
        PlayerData player = App.PlayerDataList.getByID(drawn);
        // The rewards dialog names the drawn player in capitals, first name then last.
        Assert.StartsWith(player.Firstname.ToUpper() + " " + player.Lastname.ToUpper(), shell.GetComponentInChildren<DialogRewardGeneric>().prriThreeRewards.SingleRewardPlayerItem.NameLabel.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ACoachUpgradeCardBuysItsNextLevelWithCashAndRefusesItForLackOfGold()
    {
        UserData user = Shop(0, 1000);
        ShellManager.Instance.dialogUpgradePurchasedPrefab = Prefab<DialogUpgradePurchased>("DialogUpgradePurchased").gameObject;
        UpgradeItem card = HudDialogTests.Prefab<UpgradeItem>();
        card.Set(EUpgradeCategory.OffensiveCoordinator);
        // The next level's cash price is 1000, all the cash Shop gave this user.
        Assert.Equal("1000", card.SoftCurrencyPrice.text);

        // With 0 gold, buying with gold opens the not-enough-currency dialog and leaves the level
        // at 0 of 9.
        card.BuyWithHardCurrency();
        EngineHost.Run(5);
        Assert.NotNull(Object.FindObjectOfType<DialogNotEnoughCurrency>());
        Assert.Equal("0/9", card.Level.text);
        // Paying the 1000 cash raises the level to 1 of 9, hides the cash button, shows the
        // purchased dialog and leaves 0 cash on the server.
        card.BuyWithSoftCurrency();
        EngineHost.Run(5);

        Assert.Equal("1/9", card.Level.text);
        Assert.False(card.SoftCurrencyBuyButton.activeSelf);
        Assert.NotNull(Object.FindObjectOfType<DialogUpgradePurchased>());
        UserData stored = SignIn("device-A");
        Assert.Equal(1, stored.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.OffensiveCoordinator));
        Assert.Equal(0, stored.SoftCurrency);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AUniformForSaleIsBoughtAndThenWorn()
    {
        UserData user = Shop(0, 1000);
        // The user starts owning and wearing Classic; the second card, Retro, is the one bought.
        user.UniformsOwned.Items.Add("Classic");
        user.ActiveUniformID = "Classic";
        TeamStatusMenu menu = null;
        // OpenMainMenu hands over the shell before it starts, so the uniforms menu and the
        // purchase dialog are set on it here.
        ShellManager shell = OpenMainMenu(s =>
        {
            menu = new GameObject("Uniforms").AddComponent<TeamStatusMenu>();
            menu.table = Child(menu.gameObject, "Table").AddComponent<UIXTable>();
            menu.NetworkIndicator = new GameObject("NetworkIndicator");
            menu.uniformPrefab = Prefab<UniformItem>("Uniform").gameObject;
            s.teamStatusMenu = menu;
            s.dialogUniformPurchasedPrefab = Prefab<DialogUniformPurchased>("DialogUniformPurchased").gameObject;
        });

        shell.StoreUniformsPressed(0);
        // After one frame the table has two columns, one per uniform.
        EngineHost.Step();
        Assert.Equal(2, menu.table.GetColumnsCount());
        menu.table.GetComponentsInChildren<UniformItem>()[1].ClickAction();
        EngineHost.Run(5);
        Assert.Equal(new[] { "Classic", "Retro" }, user.UniformsOwned.Items);
        Assert.Equal(0, user.SoftCurrency);
        Assert.NotNull(Object.FindObjectOfType<DialogUniformPurchased>());

        // Selecting Retro's column and clicking puts it on, and the server then stores it as the
        // active uniform.
        menu.table.SetSelection(1, 0, true);
        menu.OnUniformClick();
        EngineHost.Run(5);
        Assert.Equal("Retro", SignIn("device-A").ActiveUniformID);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AFranchisePlayerIsHiredFromThePlayersForSale()
    {
        // 100 gold, all of it spent on hiring F1.
        UserData user = Shop(100, 0);
        user.RosterData = App.Configuration.PlayoffRosters.getByRank(1).RosterData;
        FreeAgentsMenu menu = null;
        ShellManager shell = OpenMainMenu(s =>
        {
            menu = new GameObject("FreeAgents").AddComponent<FreeAgentsMenu>();
            menu.table = Child(menu.gameObject, "Table").AddComponent<UIXTable>();
            menu.freeAgentPrefab = Prefab<PlayerItem>("FreeAgent").gameObject;
            menu.franchisePlayerPrefab = Prefab<FranchisePlayerItem>("FranchisePlayer").gameObject;
            s.freeAgentsMenu = menu;
        });

        shell.FranchisePressed();
        FranchisePlayerItem row = menu.table.GetComponentInChildren<FranchisePlayerItem>();
        // BuyPressed is reached by message, the same way the row's button would send it.
        row.gameObject.SendMessage("BuyPressed");
        EngineHost.Run(5);

        // The hired player's games left start at the configured game count for F1.
        Assert.Equal(App.Configuration.FranchisePlayers.GetByID("F1").Games, user.FranchiseRosterData.GetByID("F1").GamesLeft);
        Assert.Equal(0, SignIn("device-A").HardCurrency);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheGamesListsPlayerPackAndMultiDraftAreBought()
    {
        // 400 gold pays for both purchases: the player pack takes 80 and leaves 320, and the
        // multi-draft takes 200 and leaves 120.
        UserData user = Shop(400, 0);
        user.RosterData = RosterData.FromXML(App.Configuration.PlayoffRosters.getByRank(1).RosterData.ToXML());
        user.MiscUserData.HasTriedTutorial = true;
        user.UserStatData.OverallLosses = 3;
        user.UserProgressionData.DivisionWins = 1;
        App.ABTestManager.Init();
        MainMenu menu = null;
        OpenMainMenu(shell =>
        {
            menu = new GameObject("MainMenu").AddComponent<MainMenu>();
            shell.mainMenu = menu;
            menu.table = Child(menu.gameObject, "Table").AddComponent<UIVTable>();
            menu.TurnHeader = Prefab<TurnHeader>("TurnHeader").gameObject;
            menu.startGameButton = new GameObject("StartGame");
            PlayerPackItem packRow = Prefab<PlayerPackItem>("PlayerPack");
            packRow.PlayerItems = new[] { Child(packRow.gameObject, "Player1").AddComponent<PlayerItem>(), Child(packRow.gameObject, "Player2").AddComponent<PlayerItem>() };
            packRow.DraftPickItems = new[] { Child(packRow.gameObject, "Pick1").AddComponent<DraftPickNewItem>(), Child(packRow.gameObject, "Pick2").AddComponent<DraftPickNewItem>() };
            packRow.ReplaceDescriptionLabel = new UILabel[2];
            menu.playerPackPrefab = packRow.gameObject;
            menu.playersPackPrefab = Prefab<MultiDraftItem>("MultiDraft").gameObject;
            menu.playersPackPrefab.GetComponent<MultiDraftItem>().draftIcons = new GameObject[0];
            // A progression row without a star rating.
            menu.progressionNewPrefab = HudDialogTests.Prefab<ProgressionItem>().gameObject;
            // The games list's other rows, blank.
            foreach (System.Reflection.FieldInfo field in typeof(MainMenu).GetFields())
            {
                // Only GameObject fields still null after the wiring above get a blank prefab
                // named after the field, so the hand-built prefabs are kept.
                if (field.FieldType == typeof(GameObject) && field.GetValue(menu) == null)
                {
                    field.SetValue(menu, EngineHost.CreatePrefab(field.Name));
                }
            }
        });

        Assert.Equal("WINS: 1 of 3", menu.table.GetComponentInChildren<ProgressionItem>().WinsTextLabel.text);
        menu.table.GetComponentInChildren<PlayerPackItem>().ClickAction();
        EngineHost.Run(5);
        // F2 is to be had; A1 and his replacement are on the team, so a second round pick comes instead.
        Assert.True(user.IsPlayerInactive("F2"));
        Assert.Equal(1, user.DraftPicksOwned.Ownes("SecondRoundDraftPick"));
        Assert.Equal(320, user.HardCurrency);

        // The multi-draft brings the inactive list to six players in all, and its row leaves the
        // games list.
        menu.table.GetComponentInChildren<MultiDraftItem>().ClickAction();
        EngineHost.Run(5);
        Assert.True(user.MiscUserData.MultiDraftPickPackPurchased);
        Assert.Equal(6, user.InactivePlayers.PlayerIds.Count);
        Assert.Equal(120, SignIn("device-A").HardCurrency);
        Assert.Null(menu.table.GetItemInstance("PLAYERS_PACK_ITEM"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AnEndorsementRowAndTheStadiumRowShowTheirOffers()
    {
        EndorsementsMainItem row = HudDialogTests.Prefab<EndorsementsMainItem>();
        row.Set(App.Configuration.MoneyTree.MoneyTreeEndorsements.GetMoneyTreeEndorsementByID("Shoes"), true);
        Assert.Equal("1", row.LevelLabelProxy.text);
        Assert.True(row.BuyButton.activeSelf);
        // Its one level is the top: no next level to unlock.
        Assert.False(row.UnlockNextInfoGroup.activeSelf);

        // With no stadium the stadium row offers the configured one.
        StadiumMainItem stadiumRow = HudDialogTests.Prefab<StadiumMainItem>();
        stadiumRow.BuyStadiumState.AddComponent<BuyStadiumState>();
        stadiumRow.Set();
        Assert.True(stadiumRow.BuyStadiumState.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheGoldRushIsAnnouncedAtTheMainMenuItsGoldSpentEarnsItsTiersCashOnceReachedAndWithNoEventRunningRaisesTheStadium()
    {
        // 305 gold = 5 for the bonus game + 100 for a coin during the event + two more coins at
        // 100 each afterwards, ending at 0.
        UserData user = Shop(305, 0);
        user.MiscUserData.HasTriedTutorial = true;
        // The stadium starts at level 1, so gold spent with no event running counts toward level
        // 2.
        user.UserMoneyTreeData.UserMoneyTreeStadiumData.OnUpgrade("1", 1, 0);
        DialogTieredSpenderInfo info = Prefab<DialogTieredSpenderInfo>("DialogTieredSpenderInfo");
        info.table = Child(info.gameObject, "Table").AddComponent<UIVTable>();
        PrimeProgressRewardsItem header = Prefab<PrimeProgressRewardsItem>("TieredSpenderHeader");
        header.HeaderPointsLabel = Child(header.gameObject, "Points").AddComponent<UILabel>();
        header.CollectRoot = Child(header.gameObject, "Collect");
        header.CollectRoot.AddComponent<UIButtonMessageWithParam>();
        header.ProgressBarLeft = header.ProgressBarRight = header.transform;
        info.HeaderItemPrefab = header.gameObject;
        DialogTieredSpenderIntroduction intro = Prefab<DialogTieredSpenderIntroduction>("DialogTieredSpenderIntroduction");
        intro.OverallTitleLabel = Child(intro.gameObject, "Title").AddComponent<UILabel>();
        intro.TimeRemainingArea = Child(intro.gameObject, "TimeRemaining");
        // The Gold Rush's one tier shows in the top slot.
        intro.Tier3ThreeRewardRoot = Child(intro.gameObject, "TopTier");
        intro.ShowDetailsInformation = Child(intro.gameObject, "Details");
        intro.BuyGoldNowButton = Child(intro.gameObject, "GetGold");
        intro.SeeEventStatusButton = Child(intro.gameObject, "SeeEvent");
        // On OnClick the button sends SeeEventPressed to the introduction dialog.
        UIButtonMessage seeEvent = intro.SeeEventStatusButton.AddComponent<UIButtonMessage>();
        seeEvent.target = intro.gameObject;
        seeEvent.functionName = "SeeEventPressed";
        GameObject rewards = RewardsDialogPrefab();
        // Handed to the shell at every opening of the main menu, so each opening has the same
        // three prefabs.
        System.Action<ShellManager> fanRewardsDialogs = menu =>
        {
            menu.dialogTieredSpenderInfoPrefab = info.gameObject;
            menu.dialogTieredSpenderIntroductionPrefab = intro.gameObject;
            menu.dialogRewardsPrefab = rewards;
        };
        ConsumablePack bonusGame = App.Configuration.ConsumablePacks.Items.Find(pack => pack.Category == "Bonus Game");
        ConsumablePack coin = App.Configuration.ConsumablePacks.Items.Find(pack => pack.Category == "Franchise Player Coin");

        // The first entry to the main menu while the Gold Rush runs announces it; the next does not.
        ShellManager shell = OpenMainMenu(fanRewardsDialogs);
        DialogTieredSpenderIntroduction started = shell.GetComponentInChildren<DialogTieredSpenderIntroduction>();
        Assert.Equal("Gold Rush HAS STARTED!", started.OverallTitleLabel.text);
        Assert.True(started.BuyGoldNowButton.activeSelf);
        shell = OpenMainMenu(fanRewardsDialogs);
        Assert.Null(shell.GetComponentInChildren<DialogTieredSpenderIntroduction>());

        // 5 gold spent is short of the tier's 100: nothing to collect yet. On the event's last day
        // the main menu announces it again, and its See Event shows that.
        Assert.True(Await<bool>(done => GameActions.StoreActions.PurchaseConsumable(bonusGame, done)));
        App.Configuration.TieredSpenderEvents.GetByID("Spend1").EventEndDateProxy = App.CurrentDateTime().AddHours(12).ToString("o");
        shell = OpenMainMenu(fanRewardsDialogs);
        GameObject seeEventButton = shell.GetComponentInChildren<DialogTieredSpenderIntroduction>().SeeEventStatusButton;
        Assert.True(seeEventButton.activeSelf);
        // Clicking See Event opens the info dialog, whose header shows the 5 gold spent so far.
        seeEventButton.SendMessage("OnClick");
        DialogTieredSpenderInfo early = shell.GetComponentInChildren<DialogTieredSpenderInfo>();
        Assert.Equal("5 GOLD SPENT", early.GetComponentInChildren<PrimeProgressRewardsItem>().HeaderPointsLabel.text);
        Assert.False(early.GetComponentInChildren<PrimeProgressRewardsItem>().CollectRoot.activeSelf);
        early.Close();
        EngineHost.Step();
        // The coin brings the event's spending to 105, past the tier's 100, so Collect then pays
        // out the tier and hides itself.
        Assert.True(Await<bool>(done => GameActions.StoreActions.PurchaseConsumable(coin, done)));
        shell.ShowTieredSpenderInfo(user.UserTieredSpendingData.GetActiveForRightNow());
        shell.GetComponentInChildren<PrimeProgressRewardsItem>().CollectRoot.SendMessage("OnClick");
        EngineHost.Run(5);
        Assert.NotNull(shell.GetComponentInChildren<DialogRewardGeneric>());
        Assert.False(shell.GetComponentInChildren<PrimeProgressRewardsItem>().CollectRoot.activeSelf);

        // With no events configured, the next 200 gold spent goes to the stadium instead.
        App.Configuration.TieredSpenderEvents.Items.Clear();
        Assert.True(Await<bool>(done => GameActions.StoreActions.PurchaseConsumable(coin, done)));
        Assert.True(Await<bool>(done => GameActions.StoreActions.PurchaseConsumable(coin, done)));
        EngineHost.Run(5);

        UserData stored = SignIn("device-A");
        // The user started with 0 cash, so these 1000 are the tier's reward.
        Assert.Equal(1000, stored.SoftCurrency);
        // Level 2 takes 200 gold spent: the Gold Rush's 105 went to the event only.
        Assert.Equal(2, stored.UserMoneyTreeData.UserMoneyTreeStadiumData.StadiumLevel);
        Assert.Equal(0, stored.UserMoneyTreeData.UserMoneyTreeStadiumData.GoldSpentThisLevel);
        Assert.True(stored.UserMoneyTreeData.UserMoneyTreeStadiumData.ShowStadiumUpgrade);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AStadiumsAndAnEndorsementsDailyGoldIsCollectedOnceADay()
    {
        UserData user = Shop(0, 0);
        // A level-1 stadium and a level-1 Shoes endorsement that lasts thirty days.
        user.UserMoneyTreeData.UserMoneyTreeStadiumData.OnUpgrade("1", 1, 0);
        user.UserMoneyTreeData.AddUserMoneyTreeEndorsementData("Shoes");
        user.UserMoneyTreeData.GetUserMoneyTreeEndorsementDataByID("Shoes").OnUpgrade(1, App.CurrentDateTime().AddDays(30));
        ShellManager shell = ShellManager.Instance;
        InvestmentsMenu menu = new GameObject("InvestmentsMenu").AddComponent<InvestmentsMenu>();
        menu.transform.parent = shell.transform;
        menu.Table = menu.gameObject.AddComponent<UIVTable>();
        StadiumMainItem stadiumRow = Prefab<StadiumMainItem>("StadiumMainItem");
        OwnedStadiumState owned = Child(stadiumRow.gameObject, "Owned").AddComponent<OwnedStadiumState>();
        stadiumRow.OwnedStadiumState = owned.gameObject;
        owned.ProgressBarLeft = owned.ProgressBarRight = owned.transform;
        owned.StadiumIcons = new[] { Child(owned.gameObject, "Level1"), Child(owned.gameObject, "Level2") };
        owned.CollectButton = Child(owned.gameObject, "Collect");
        owned.WaitingButton = Child(owned.gameObject, "Waiting");
        menu.StatdiumMainItemPrefab = stadiumRow.gameObject;
        menu.EndorsementMainItemPrefab = HudDialogTests.Prefab<EndorsementsMainItem>().gameObject;
        shell.investmentsMenu = menu;
        shell.dialogRewardsPrefab = RewardsDialogPrefab();
        // A day after they were bought.
        App.ServerTimeOffset += System.TimeSpan.FromDays(1);

        shell.StadiumInvestmentPressed();
        OwnedStadiumState stadium = menu.Table.GetComponentInChildren<OwnedStadiumState>();
        Assert.True(stadium.CollectButton.activeSelf);
        // Tapped twice: the day's gold is paid once.
        stadium.gameObject.SendMessage("CollectPressed");
        stadium.gameObject.SendMessage("CollectPressed");
        EngineHost.Run(5);
        // The rewards dialog is closed before the stadium row's buttons are checked.
        shell.GetComponentInChildren<DialogRewardGeneric>().OKAction();
        Assert.True(stadium.WaitingButton.activeSelf && !stadium.CollectButton.activeSelf);
        EngineHost.Step();
        shell.EndorsementInvestmentPressed();
        EndorsementsMainItem shoes = menu.Table.GetComponentInChildren<EndorsementsMainItem>();
        Assert.True(shoes.CollectButton.activeSelf);
        shoes.CollectPressed();
        EngineHost.Run(5);
        shell.GetComponentInChildren<DialogRewardGeneric>().OKAction();

        Assert.True(shoes.WaitingButton.activeSelf && !shoes.CollectButton.activeSelf);
        // One day of the stadium plus one of the endorsement pay 10 gold in all from a start of 0;
        // the second tap added nothing.
        Assert.Equal(10, SignIn("device-A").HardCurrency);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void APredefinedSetIsListedAndTradedForItsPlayer()
    {
        UserData user = Shop(0, 0);
        // The rank-0 playoff roster, with F2, F4 and A1 inactive: the players the predefined set
        // trades for F3.
        user.RosterData = RosterData.FromXML(App.Configuration.PlayoffRosters.getByRank(0).RosterData.ToXML());
        user.InactivePlayers.PlayerIds.AddRange(new[] { "F2", "F4", "A1" });
        SetsMenu menu = null;
        ShellManager shell = OpenMainMenu(s =>
        {
            menu = new GameObject("Sets").AddComponent<SetsMenu>();
            menu.table = Child(menu.gameObject, "Table").AddComponent<UIVTable>();
            menu.SetsHeaderPrefab = EngineHost.CreatePrefab("SetsHeader");
            menu.SetsInfoHeaderPrefab = EngineHost.CreatePrefab("SetsInfoHeader");
            menu.SetItemPrefab = HudDialogTests.Prefab<SetItem>().gameObject;
            menu.tradeNewItemPrefab = HudDialogTests.Prefab<TradeNewItem>().gameObject;
            s.setsMenu = menu;
        });

        shell.SetsPressed();
        EngineHost.Run(5);
        // Every set is listed, the predefined one (F3's) first.
        SetItem[] rows = menu.table.GetComponentsInChildren<SetItem>();
        Assert.Equal(user.ActiveSetsData.UserSets.Count, rows.Length);
        Assert.Equal(UserSetsType.Predefined, user.ActiveSetsData.UserSets[0].SetsType);
        // TradeAction on the first row trades that set for its player.
        rows[0].gameObject.SendMessage("TradeAction");
        EngineHost.Run(5);

        UserData stored = SignIn("device-A");
        Assert.True(stored.IsPlayerOwned("F3"));
        // None of F2, F4 or A1 is owned after the trade.
        Assert.False(stored.IsPlayerOwned("F2") || stored.IsPlayerOwned("F4") || stored.IsPlayerOwned("A1"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ATournamentIsListedAndJoinedWithComputerTeamsWhenNoPlayerWaits()
    {
        // 200 cash, all of which joining the Rookie tournament spends.
        UserData user = Shop(0, 200);
        user.RosterData = RosterData.FromXML(App.Configuration.PlayoffRosters.getByRank(0).RosterData.ToXML());
        CompeteTournamentsMenu menu = new GameObject("Tournaments").AddComponent<CompeteTournamentsMenu>();
        menu.table = Child(menu.gameObject, "Table").AddComponent<UIVTable>();
        menu.TurnHeaderPrefab = Prefab<TurnHeader>("TurnHeader").gameObject;
        menu.SinglePlayerTournametItemPrefab = HudDialogTests.Prefab<SinglePlayerTournamentItem>().gameObject;
        menu.TournamentStandingsItemPrefab = HudDialogTests.Prefab<TournamentStandingsItem>().gameObject;

        // Init builds the rows from these prefabs without a shell.
        menu.Init();
        SinglePlayerTournamentItem row = menu.table.GetComponentInChildren<SinglePlayerTournamentItem>();
        Assert.NotNull(row);
        row.JoinAction();
        EngineHost.Run(10);

        Assert.Equal("Rookie", user.BracketTournamentData.BracketTournamentId);
        Assert.Equal(0, SignIn("device-A").SoftCurrency);
        // No error notice: with no player waiting, computer teams fill the bracket.
        Assert.Null(Object.FindObjectOfType<DialogOk>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AnEndorsementRowsBuyWithAPaidReceiptRaisesItsLevel()
    {
        ShellManager shell = ShellManager.Instance;
        // The program's current user, with no balances set, since this buy goes through a store
        // purchase.
        UserData user = App.UserData;
        // Endorsements are offered to a stadium's owner.
        user.UserMoneyTreeData.UserMoneyTreeStadiumData.OnUpgrade("1", 1, 0);
        InvestmentsMenu menu = new GameObject("InvestmentsMenu").AddComponent<InvestmentsMenu>();
        menu.transform.parent = shell.transform;
        menu.Table = menu.gameObject.AddComponent<UIVTable>();
        menu.EndorsementMainItemPrefab = Prefab<EndorsementsMainItem>("EndorsementMainItem").gameObject;
        shell.investmentsMenu = menu;
        // The store is paid for what it is asked: the test marks each receipt paid on the server.
        System.Action<string, string, string> purchased = IAPManager.PurchaseCallback;
        // The earlier callback is kept and called after marking, so the normal purchase handling
        // still runs on every reported purchase.
        IAPManager.PurchaseCallback = (product, store, receipt) =>
        {
            GameServerManager.Instance.MarkReceiptPaid(store, receipt);
            purchased(product, store, receipt);
        };

        shell.EndorsementInvestmentPressed();
        // Row 0 is Shoes; its buy goes through the store, whose callback the wrapper above
        // receives.
        menu.Table.GetItemInstance(0).GetComponent<EndorsementsMainItem>().BuyPressed();
        EngineHost.Run(20);

        Assert.Equal(1, user.UserMoneyTreeData.GetUserMoneyTreeEndorsementDataByID("Shoes").EndorsementLevel);
        Assert.Empty(EngineHost.Exceptions);
    }
}
