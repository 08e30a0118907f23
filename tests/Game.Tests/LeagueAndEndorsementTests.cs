using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// League games and an endorsement's purchase as the booted program runs them from the main menu,
/// with the shell given the menu and dialog prefabs (scene data) that they show.
/// </summary>
public class LeagueAndEndorsementTests : ServerTest
{
    /// <summary>Signs the user in on the device as the local user, saves their team and enters them in league L1.</summary>
    static void JoinLeague(string device, UserData user)
    {
        Await<ResponseStatus>(done => Persistence.User.DeviceLogin(device, user, UserData.DefaultUserAttributes, done));
        AppManager.Instance.UserData = user;
        Await<ResponseStatus>(done => Persistence.User.SetAttributes(user, GameData.UserAttributesForGame, done));
        LeagueData league = new LeagueData { LeagueId = "L1", LeagueTypeId = "League4" };
        league.Users.Add(new LeagueUserData { ID = user.ID, Name = user.Name, JoinedLeagueTime = AppManager.Instance.CurrentDateTime() });
        Await<bool>(done => Persistence.League.UpdateLeagueUserData(league, done));
    }

    /// <summary>The league dialog: its standings table and rows, and its league card with the Start Game button.</summary>
    static GameObject LeagueInfoDialogPrefab()
    {
        GameObject prefab = EngineHost.CreatePrefab("DialogLeagueInfo");
        LeagueInfoDialog dialog = prefab.AddComponent<LeagueInfoDialog>();
        dialog.table = prefab.AddComponent<UIVTable>();
        dialog.standingsHeaderItem = EngineHost.CreatePrefab("StandingsHeader");
        dialog.standingItem = EngineHost.CreatePrefab("Standing");
        dialog.standingItem.AddComponent<LeagueStandingItem>();
        GameObject card = new GameObject("LeagueCard");
        card.transform.parent = prefab.transform;
        dialog.leagueInfo = card.AddComponent<LeagueItem>();
        // A scene's serialized arrays are empty, never null.
        dialog.leagueInfo.RewardItems = new RewardItem[0];
        dialog.leagueInfo.ChatMessageIndicators = new GameObject[0];
        card.AddComponent<UIButtonMessageWithParam>().functionName = "StartGamePressed";
        return prefab;
    }

    [Fact]
    public void TwoLeagueGamesStartedFromTheLeagueDialogAreAgainstTwoMembersAndBothAreRecorded()
    {
        UnityEngine.Random.seed = 2;
        UserData user = AppManager.Instance.UserData;
        List<string> members = new List<string>();
        foreach (string device in new[] { "device-B", "device-C", "device-D" })
        {
            UserData member = UserData.FromXML(AppManager.Instance.Configuration.TutorialUserData.ToXML());
            JoinLeague(device, member);
            members.Add(member.ID);
        }
        JoinLeague(SystemInfo.deviceUniqueIdentifier, user);
        Await<bool>(done => GameActions.LeagueActions.RefreshLeagues(done));

        for (int game = 0; game < 2; game++)
        {
            ShellManager.Instance.dialogLeagueInfoPrefab = LeagueInfoDialogPrefab();
            ShellManager.Instance.ShowLeagueInfoDialog(user.LeagueList.Get("L1"));
            ShellManager.Instance.GetComponentInChildren<LeagueInfoDialog>().leagueInfo.gameObject.SendMessage("OnClick");
            EngineHost.Run(600, done: () => GameplayManager.Instance != null);
            GameplayManager gameplay = GameplayManager.Instance;
            AutoplayWholeGame(gameplay);
            Object.FindObjectOfType<DialogEndOfGame>().OKAction();
            EngineHost.Run(300, done: () => gameplay.GetGameState() == EGameState.ShowRewardsAndProgressionStatus);
            gameplay.ExitToMainMenu();
            EngineHost.Run(300, done: () => Application.loadedLevelName == "MainMenu" && !Loading.isLoading);
        }

        // The main menu read the league back from the server.
        List<LeagueGameProgressionData> played = user.LeagueList.Get("L1").GetLeagueUserDataForID(user.ID).LeagueGameProgressionDataList;
        Assert.Equal(members.GetRange(0, 2), played.ConvertAll(g => g.OpponentId));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AnEndorsementRowsBuyWithAPaidReceiptRaisesItsLevel()
    {
        ShellManager shell = ShellManager.Instance;
        UserData user = AppManager.Instance.UserData;
        // Endorsements are offered to a stadium's owner.
        user.UserMoneyTreeData.UserMoneyTreeStadiumData.OnUpgrade("1", 1, 0);
        InvestmentsMenu menu = new GameObject("InvestmentsMenu").AddComponent<InvestmentsMenu>();
        menu.transform.parent = shell.transform;
        menu.Table = menu.gameObject.AddComponent<UIVTable>();
        menu.EndorsementMainItemPrefab = EngineHost.CreatePrefab("EndorsementMainItem");
        menu.EndorsementMainItemPrefab.AddComponent<EndorsementsMainItem>();
        shell.investmentsMenu = menu;
        // The store is paid for what it is asked: the test marks each receipt paid on the server.
        System.Action<string, string, string> purchased = IAPManager.PurchaseCallback;
        IAPManager.PurchaseCallback = (product, store, receipt) =>
        {
            GameServerManager.Instance.MarkReceiptPaid(store, receipt);
            purchased(product, store, receipt);
        };

        shell.EndorsementInvestmentPressed();
        menu.Table.GetItemInstance(0).GetComponent<EndorsementsMainItem>().BuyPressed();
        EngineHost.Run(20);

        Assert.Equal(1, user.UserMoneyTreeData.GetUserMoneyTreeEndorsementDataByID("Shoes").EndorsementLevel);
        Assert.Empty(EngineHost.Exceptions);
    }
}
