/*
 * Drives the store, award and user actions against the test server as the menus call them, then
 * reads the stored user back with a fresh SignIn to check what the server kept. Failed requests
 * are retried automatically up to UserActions.RETRY_COUNT, and after that through the retry or
 * restart popup.
 */
using GameActions;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The store and user actions as the menus call them, with the main menu's popup managers.
/// </summary>
public class ActionsTests : ServerTest
{
    /// <summary>The dialog of that prefab now open under the network popups manager.</summary>
    static DialogOk Open(string prefab)
    {
        // Transform.Find searches only direct children, by the clone name Instantiate gives, so
        // the dialog must sit directly under the network popups manager.
        return NetworkPopupsManager.Instance.transform.Find(prefab + "(Clone)").GetComponent<DialogOk>();
    }

    [Fact]
    public void AConsumableBoughtInTheStoreIsPaidOnTheServerAndAShortBalanceIsRefusedChangingNothing()
    {
        UserData user = SignIn("device-A");
        ConsumablePack pack = App.Configuration.ConsumablePacks.Items[0];
        // Puts the balance at the price plus 5, so one purchase leaves exactly 5 and a second one
        // falls short.
        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(user, pack.PriceCurrencyType, pack.GetPriceForUser() + 5, done));

        Assert.True(Await<bool>(done => StoreActions.PurchaseConsumable(pack, done)));
        Assert.Equal(5, user.HardCurrency);
        Assert.Equal(pack.Quantity, user.ConsumablesOwned.HowManyOwned(pack.Category));

        // This callback must never run: a short balance shows DialogNotEnoughCurrency instead and
        // sends no request.
        StoreActions.PurchaseConsumable(pack, bought => Assert.Fail("a short balance answered"));
        EngineHost.Run(3);
        Assert.NotNull(Object.FindObjectOfType<DialogNotEnoughCurrency>());
        Assert.Equal(0, GameServerManager.Instance.ActiveRequests);
        Assert.Equal(5, user.HardCurrency);

        UserData stored = SignIn("device-A");
        Assert.Equal(5, stored.HardCurrency);
        Assert.Equal(pack.Quantity, stored.ConsumablesOwned.HowManyOwned(pack.Category));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ARewardOfAStadiumTheConfigurationLacksIsSkippedAndTheRewardsAfterItAreGiven()
    {
        SignIn("device-A");

        bool saved = false;
        // The missing stadium comes first, so the check is that it does not block the 100 soft
        // currency after it.
        AwardActions.AwardRewardsWithSave(new System.Collections.Generic.List<RewardData> { new RewardData { MoneyTreeStadiumID = "2" }, new RewardData { SoftCurrency = 100 } }, () => saved = true);
        EngineHost.Run(10, done: () => saved);

        Assert.Equal(100, SignIn("device-A").SoftCurrency);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ANetworkErrorIsRetriedTillTheNetworkIsBackAndPastTheRetriesTheRestartPopupReboots()
    {
        UserData user = SignIn("device-A");
        user.ConsumablesOwned.Add(App.Configuration.Consumables.FindByCategory("Audible"));

        // played stays false until OK on the retry popup resends the failed request.
        GameServerManager.Instance.FailNextRequests = 1;
        bool played = false;
        StoreActions.PurchasePlayForAudible(1, EOffensivePlayType.DeepPass, (play, ok) => played = ok);
        EngineHost.Run(3);
        Assert.False(played);
        Open("DialogNetworkRetry").OKAction();
        EngineHost.Run(3);
        Assert.True(played);

        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(user, ECurrencyType.HARD, 30, done));
        user.HardCurrency = 0;
        // The local balance was zeroed, so reading 30 back proves that RETRY_COUNT failures were
        // absorbed by the automatic retries.
        GameServerManager.Instance.FailNextRequests = UserActions.RETRY_COUNT;
        Assert.True(Await<bool>(done => UserActions.RefreshCurrencies(() => done(true))));
        Assert.Equal(30, user.HardCurrency);

        // One more failure exhausts the retries: there is no answer and nothing stays in flight,
        // and OK on the restart popup loads Boot on the next step.
        GameServerManager.Instance.FailNextRequests = UserActions.RETRY_COUNT + 1;
        UserActions.RefreshCurrencies(() => Assert.Fail("a failed refresh answered"));
        EngineHost.Run(10);
        Assert.Equal(0, GameServerManager.Instance.ActiveRequests);
        Open("DialogNetworkRestart").OKAction();
        EngineHost.Step();
        Assert.Equal("Boot", Application.loadedLevelName);
        Assert.Empty(EngineHost.Exceptions);
    }
}
