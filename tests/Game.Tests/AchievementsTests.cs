using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The achievements screen of the stats section: its rows' and its Collect All's rewards.</summary>
public class AchievementsTests : ServerTest
{
    /// <summary>
    /// Opens the main menu with the achievements screen (its rows, headers and Collect All row) and
    /// the rewards dialog and help marker the shell shows with it, and goes to the screen.
    /// </summary>
    static StatsAchievementsMenu OpenAchievements()
    {
        StatsAchievementsMenu menu = null;
        ShellManager shell = OpenMainMenu(s =>
        {
            menu = new GameObject("Achievements").AddComponent<StatsAchievementsMenu>();
            menu.table = Child(menu.gameObject, "Table").AddComponent<UIVTable>();
            menu.achievementItemPrefab = HudDialogTests.Prefab<AchievementItem>().gameObject;
            AchievementCollectAllItem collectAll = HudDialogTests.Prefab<AchievementCollectAllItem>();
            collectAll.HelpCollectLocation = collectAll.transform;
            menu.achCollectAllItemPrefab = collectAll.gameObject;
            menu.draftPicksHeaderPrefab = HudDialogTests.Prefab<DraftPicksHeader>().gameObject;
            s.statsAchievementsMenu = menu;
            s.helpItemPrefab = EngineHost.CreatePrefab("Help");
            s.dialogRewardsPrefab = StoreTests.RewardsDialogPrefab();
        });
        shell.StatsAchievementsPressed();
        return menu;
    }

    /// <summary>What the rewards dialog shown last names.</summary>
    static string RewardShown()
    {
        DialogRewardGeneric[] shown = Object.FindObjectsOfType<DialogRewardGeneric>();
        return shown[shown.Length - 1].prriThreeRewards.RewardItems[0].RewardLabel.text;
    }

    [Fact]
    public void AnAchievementAGameUnlockedIsCollectedFromItsRowAndPaysOnce()
    {
        UnityEngine.Random.seed = 5;
        AutoplayWholeGame(StartFullSimGame(ShellManager.Instance));
        Object.FindObjectOfType<DialogEndOfGame>().OKAction();
        EngineHost.Run(300, done: () => Object.FindObjectOfType<DialogPostGamePrize>() != null);
        UserData user = AppManager.Instance.UserData;
        Achievement unlocked = Achievements.Items.Find(a => user.UserAchievementData.GetLevelUnlocked(a.ID) == EUserAchievementLevel.Bronze);
        Assert.NotNull(unlocked);
        long cash = user.SoftCurrency;

        StatsAchievementsMenu menu = OpenAchievements();
        AchievementItem row = System.Array.Find(menu.table.GetComponentsInChildren<AchievementItem>(), r => r.collectButton.activeSelf);
        row.CollectAction();
        EngineHost.Run(45);

        int reward = App.Configuration.AchievementRewards.Get(unlocked.sortCategory, EUserAchievementLevel.Bronze).SoftAmount;
        Assert.Equal(cash + reward, user.SoftCurrency);
        Assert.StartsWith(reward.ToString(), RewardShown());
        // A second tap, past the shell's click delay, finds nothing left to collect.
        row.CollectAction();
        EngineHost.Run(30);
        UserData kept = new UserData();
        Await<ResponseStatus>(done => Persistence.User.ResumeSession(kept, UserData.DefaultUserAttributes, done));
        Assert.Equal(cash + reward, kept.SoftCurrency);
        Assert.Equal(EUserAchievementLevel.Bronze, user.UserAchievementData.GetLevelCollected(unlocked.ID));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CollectAllPaysEveryUncollectedLevelOfEachGroupOnce()
    {
        UserData user = SignIn("device-A");
        // Wins and Rushing TDs (Beginner) unlocked up to Gold, Sacks (Advanced) to Bronze; the
        // Insane Rushing TDs, on the same stat, has nothing.
        user.UserAchievementData.SetLevelUnlocked(0, EUserAchievementLevel.Gold);
        user.UserAchievementData.SetLevelUnlocked(39, EUserAchievementLevel.Gold);
        user.UserAchievementData.SetLevelUnlocked(12, EUserAchievementLevel.Bronze);

        StatsAchievementsMenu menu = OpenAchievements();
        AchievementCollectAllItem collectAll = menu.table.GetComponentInChildren<AchievementCollectAllItem>();
        Assert.StartsWith("You have earned 3 ", collectAll.textLabel.text);
        // Offline, the save and the currency update fail: a retry is offered, which pays.
        GameServer.GameServerManager.Instance.FailNextRequests = 2;
        collectAll.CollectAction();
        EngineHost.Run(30);
        Assert.False(Loading.isNetworkPopupInProgress);
        NetworkPopupsManager.Instance.transform.Find("DialogNetworkRetry(Clone)").GetComponent<DialogOk>().OKAction();
        EngineHost.Run(30);

        Assert.StartsWith("8000", RewardShown());
        Assert.Equal(2 * (500 + 1000 + 2000) + 1000, SignIn("device-A").SoftCurrency);
        Assert.Equal(EUserAchievementLevel.Gold, user.UserAchievementData.GetLevelCollected(0));
        Assert.Equal(EUserAchievementLevel.Bronze, user.UserAchievementData.GetLevelCollected(12));
        Assert.Null(menu.table.GetComponentInChildren<AchievementCollectAllItem>());
        Assert.Empty(EngineHost.Exceptions);
    }
}
