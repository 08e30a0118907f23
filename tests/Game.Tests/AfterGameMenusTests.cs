/*
 * Plays one full simulated game to its rewards and then checks what the leaders screen and the
 * stats menus show for it. FinishGame seeds the random generator, autoplays the game, confirms the
 * end-of-game dialog and runs the engine until gameplay reaches the rewards state. It then opens
 * the main menu, passing on the caller's callback, so the screens each test builds by hand are on
 * the shell when the menu opens. Expected texts are computed from the returned GameData's stats,
 * not fixed, so they follow whatever the seeded game produced.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The menus that show what the booted user's finished games add up to: the leaders screen and the stats.</summary>
public class AfterGameMenusTests : ServerTest
{
    /// <summary>
    /// The booted user has a full simulated game autoplayed to its rewards, then the main menu
    /// opens with the shell given its menus; returns the game.
    /// </summary>
    static GameData FinishGame(Action<ShellManager> menus)
    {
        // A fixed seed makes the autoplayed game come out the same on every run.
        UnityEngine.Random.seed = 6;
        GameplayManager gameplay = StartFullSimGame(ShellManager.Instance);
        AutoplayWholeGame(gameplay);
        UnityEngine.Object.FindObjectOfType<DialogEndOfGame>().OKAction();
        // The game's results are read only after this state is reached, so its stats and score are
        // final.
        EngineHost.Run(300, done: () => gameplay.GetGameState() == EGameState.ShowRewardsAndProgressionStatus);
        // Taken before the main menu opens, so the caller gets this finished game whatever the
        // menu does with the active game.
        GameData game = App.ActiveGame;
        OpenMainMenu(menus);
        return game;
    }

    [Fact]
    public void TheLeadersTabsShowTheBoardsAFinishedGamePostedAndThePriorDaysPrizeIsCollectedOnce()
    {
        LeadersScreen screen = null;
        GameData game = FinishGame(s =>
        {
            // The screen's table, row prefab and prize row are wired by hand; the prize row's
            // UIButtonMessageWithParam is what the later OnClick messages reach.
            s.leadersScreen = screen = HudDialogTests.Prefab<LeadersScreen>();
            screen.table = screen.gameObject.AddComponent<UIVTable>();
            screen.LeaderboardItemPrefab = HudDialogTests.Prefab<LeadersItemMinimum>().gameObject;
            LeadersPrizesItem prizes = HudDialogTests.Prefab<LeadersPrizesItem>();
            prizes.Table = prizes.gameObject.AddComponent<UIXTable>();
            prizes.LeadersPrizeItem = HudDialogTests.Prefab<LeadersPrizeItem>().gameObject;
            prizes.gameObject.AddComponent<UIButtonMessageWithParam>();
            screen.LeadersPrizesItem = prizes.gameObject;
            s.dialogPriorStandingsPrefab = HudDialogTests.Prefab<DialogYourPriorLeaders>().gameObject;
        });
        // The expected value text is the user team's total yards plus " YARDS": 312 yards gives
        // "312 YARDS". The boards are expected to rank by this stat.
        string yards = game.UserTeam().TeamStats.Get(EStats.TotalYards) + " YARDS";

        ShellManager.Instance.CompeteAllTimePressed();
        EngineHost.Run(3);
        // With only this user's game posted, the first all-time row should be rank #1 with the
        // user's name and yards.
        LeadersItemMinimum row = screen.table.GetItemInstance(0).GetComponent<LeadersItemMinimum>();
        Assert.Equal(new[] { "#1", App.UserData.Name, yards }, new[] { row.Rank.text, row.Name.text, row.Value.text });
        Assert.Equal(yards, screen.Score.text);

        screen.ShowDaily();
        EngineHost.Run(3);
        LeadersPrizesItem prizeRow = screen.table.GetItemInstance(0).GetComponent<LeadersPrizesItem>();
        Assert.Equal("End Of Day Rewards", prizeRow.TitleLabel.text);
        // The first prize band in the daily prize row is expected to cover ranks 1 to 3.
        Assert.Equal("#1 - 3", prizeRow.Table.GetComponentInChildren<LeadersPrizeItem>().RangeLabel.text);

        // Moves the server clock a day ahead, so the day just played becomes the prior day whose
        // standing and prize the dialog shows.
        GameServerManager.Instance.ClockOffset = TimeSpan.FromDays(1);
        long gold = App.UserData.HardCurrency;
        prizeRow.gameObject.SendMessage("OnClick");
        EngineHost.Run(3);
        DialogYourPriorLeaders prior = ShellManager.Instance.GetComponentInChildren<DialogYourPriorLeaders>();
        Assert.Equal(new[] { "#1", yards }, new[] { prior.YourRank.text, prior.YourScore.text });
        Assert.True(prior.CollectButton.activeSelf);
        prior.CollectAction();
        EngineHost.Run(5);
        // Read back through a fresh sign-in on this device, so the 50 gold must have been saved on
        // the server, not just added in memory.
        Assert.Equal(gold + 50, SignIn(SystemInfo.deviceUniqueIdentifier).HardCurrency);

        // Opening the prior standings again after collecting must show the collected state and
        // hide the button, so the prize is paid once.
        prizeRow.gameObject.SendMessage("OnClick");
        EngineHost.Run(3);
        prior = ShellManager.Instance.GetComponentInChildren<DialogYourPriorLeaders>();
        Assert.False(prior.CollectButton.activeSelf);
        Assert.Equal("Reward has been already collected", prior.RewardStatusLabel.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AfterAFinishedGameTheStatsMenusShowItsRecordTheTeamsTotalsAndEachPlayersTable()
    {
        StatsGamesMenu record = null;
        StatsTeamMenu team = null;
        StatsBattersMenu offense = null;
        StatsPitchersMenu defense = null;
        GameData game = FinishGame(s =>
        {
            s.statsGamesMenu = record = HudDialogTests.Prefab<StatsGamesMenu>();
            record.table = record.gameObject.AddComponent<UIVTable>();
            record.statsRowItem = HudDialogTests.Prefab<StatsRowItem>().gameObject;
            record.statsRowHeaderItem = HudDialogTests.Prefab<StatsRowHeader>().gameObject;
            s.statsTeamMenu = team = HudDialogTests.Prefab<StatsTeamMenu>();
            team.table = team.gameObject.AddComponent<UIVTable>();
            team.statsTeamRowItem = HudDialogTests.Prefab<StatsTeamRowItem>().gameObject;
            team.statsTeamRowHeaderItem = HudDialogTests.Prefab<StatsTeamRowHeader>().gameObject;
            s.statsBattersMenu = offense = new GameObject("Offense").AddComponent<StatsBattersMenu>();
            s.statsPitchersMenu = defense = new GameObject("Defense").AddComponent<StatsPitchersMenu>();
            offense.LeftTable = offense.gameObject.AddComponent<UIXTable>();
            offense.RightTable = offense.gameObject.AddComponent<UIXTable>();
            defense.LeftTable = defense.gameObject.AddComponent<UIXTable>();
            defense.RightTable = defense.gameObject.AddComponent<UIXTable>();
            // Offense and defense share the same row and header prefabs; each menu fills its own
            // left (names) and right (values) tables.
            defense.statsPlayerLeftRowHeaderItem = offense.statsPlayerLeftRowHeaderItem = HudDialogTests.Prefab<StatsPlayersLeftRowHeaderItem>().gameObject;
            defense.statsPlayerLeftRowItem = offense.statsPlayerLeftRowItem = HudDialogTests.Prefab<StatsPlayersLeftRowItem>().gameObject;
            defense.statsPlayerRightRowHeaderItem = offense.statsPlayerRightRowHeaderItem = HudDialogTests.Prefab<StatsPlayersRightRowHeaderItem>().gameObject;
            // Only the offense right header gets a button, so the passing table's header cells can
            // be clicked later to sort.
            offense.statsPlayerRightRowHeaderItem.AddComponent<UIButtonMessageWithParam>();
            defense.statsPlayerRightRowItem = offense.statsPlayerRightRowItem = HudDialogTests.Prefab<StatsPlayersRightRowItem>().gameObject;
        });
        TeamData user = game.UserTeam();
        // Each left-hand row holds one player's name, so this gives the listed players in display
        // order.
        Func<Component, string[]> names = menu => Array.ConvertAll(menu.GetComponentsInChildren<StatsPlayersLeftRowItem>(), r => r.TextLabel.text);
        // Right-hand cells come row by row, columns cells per player, so indices with i % columns
        // == 0 are each player's first value: with 10 columns, cells 0, 10 and 20 belong to the
        // first three players. int.Parse throws if such a cell holds non-integer text.
        Func<Component, int, int[]> firstColumn = (menu, columns) => menu.GetComponentsInChildren<StatsPlayersRightRowItem>()
            .Where((row, i) => i % columns == 0).Select(row => int.Parse(row.ValueLabel.text)).ToArray();

        ShellManager.Instance.StatsGamesPressed();
        // After one game the record is either 1-0 with 1.000 and streak W1 or 0-1 with .000 and
        // L1, and every row (all-time and versus this opponent) shows the same.
        string[] won = game.DidCurrentUserWon() ? new[] { "1", "0", "1.000", "W1" } : new[] { "0", "1", ".000", "L1" };
        foreach (StatsRowItem row in record.table.GetComponentsInChildren<StatsRowItem>())
            Assert.Equal(won, new[] { row.Col1Label.text, row.Col2Label.text, row.Col3Label.text, row.Col4Label.text });
        // Two record rows are expected, all-time first, then the opponent just played.
        Assert.Equal(new[] { "vs. All-Time", "vs. " + game.OpponentTeam().Name },
            Array.ConvertAll(record.table.GetComponentsInChildren<StatsRowItem>(), row => row.TextLabel.text));

        ShellManager.Instance.StatsTeamPressed();
        StatsTeamRowItem[] totals = team.table.GetComponentsInChildren<StatsTeamRowItem>();
        StatsTeamRowItem total = Array.Find(totals, row => row.TextLabel.text == "Total Yards");
        int yards = user.TeamStats.Get(EStats.TotalYards);
        // With one game played, yards per game equals total yards, shown with one decimal: 312
        // gives "312.0".
        Assert.Equal(new[] { yards.ToString(), game.OpponentTeam().TeamStats.Get(EStats.TotalYards).ToString(), yards.ToString("0.0") },
            new[] { total.Col1Label.text, total.Col2Label.text, Array.Find(totals, row => row.TextLabel.text == "Yards/Game").Col1Label.text });

        // Passing lists the one player who passed; defense its tacklers, most tackles first.
        ShellManager.Instance.StatsBattersPressed(0);
        // The name cell is expected as the first letter of the first name, ". ", then the last
        // name.
        PlayerData qb = App.PlayerDataList.getByID(user.RosterData.QB);
        Assert.Equal(new[] { qb.Firstname[0] + ". " + qb.Lastname }, names(offense));
        // Passing has 10 columns and its first is completions, so the quarterback's first cell
        // must equal his PassesComplete.
        Assert.Equal(user.PlayerStats.Get(qb.ID, EStats.PassesComplete), firstColumn(offense, 10)[0]);
        // Sorted by passing's last column, the five-column scoring table sorts by its first.
        offense.GetComponentsInChildren<UIButtonMessageWithParam>()[9].gameObject.SendMessage("OnClick");
        ShellManager.Instance.StatsBattersPressed(4);
        EngineHost.Step();
        int[] touchdowns = firstColumn(offense, 5);
        // Guards the order check below, which would pass trivially on an empty table.
        Assert.NotEmpty(touchdowns);
        Assert.Equal(touchdowns.OrderByDescending(t => t), touchdowns);
        ShellManager.Instance.StatsPitchersPressed(0);
        // The defense table has 8 columns with tackles first; its rows must be in descending
        // tackle order.
        int[] tackles = firstColumn(defense, 8);
        Assert.Equal(tackles.OrderByDescending(t => t), tackles);
        // The top row must hold the most tackles of any player on the user's team.
        Assert.Equal(user.PlayerStats.Items.Values.Max(stats => stats.Get(EStats.DefenseTackles)), tackles[0]);
        Assert.Empty(EngineHost.Exceptions);
    }
}
