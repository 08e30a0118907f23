/*
 * Tests of the gameplay HUD dialogs, the currency dialog and the loading-screen helpers, run
 * against dialog prefabs assembled by reflection rather than loaded from assets. Prefab adds the
 * dialog component to an engine prefab, and Wire gives each supported public field its own child.
 * Each named button handler becomes a child with a UIButtonMessage that calls back into the
 * dialog. Text and Click then reach those children by transform path to read a label or press a
 * button. Tests that need a running game call StartGame first. The currency and hint tests skip
 * it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The gameplay HUD's dialogs, the currency dialogs and the loading screen's info, built as their prefabs or opened from the scene.</summary>
public class HudDialogTests : ProgramTest
{
    /// <summary>
    /// A dialog made as its prefab is: every UILabel, UISprite, GameObject, PlayerItem and TeamLogoItem field
    /// is a child named after the field (a helmet's parts under it), and buttons are UIButtonMessages
    /// on children named after their handler. The clone is returned.
    /// </summary>
    internal static T Prefab<T>(params string[] buttons) where T : MonoBehaviour
    {
        GameObject prefab = EngineHost.CreatePrefab(typeof(T).Name);
        // The component and its children must all exist on the prefab before the Instantiate at
        // the end, so that the returned clone carries a full copy of them.
        Wire(prefab.AddComponent<T>(), prefab);
        foreach (string handler in buttons)
        {
            UIButtonMessage message = Child(prefab, handler).AddComponent<UIButtonMessage>();
            // The target is the prefab root, but Unity's Instantiate remaps references inside the
            // copied hierarchy, so in the clone each button calls the clone's own dialog.
            message.target = prefab;
            message.functionName = handler;
        }
        // The clone is returned, not the prefab. Its destruction is what the tests check with `==
        // null`.
        return ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<T>();
    }

    /// <summary>
    /// Only public instance fields declared on the script's own type are wired, because of
    /// DeclaredOnly. Fields of other types, such as sprite arrays or a UIVTable, stay unset and are
    /// filled in by hand in the tests.
    /// </summary>
    static void Wire(MonoBehaviour script, GameObject root)
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            Type type = field.FieldType;
            if (type == typeof(GameObject))
                field.SetValue(script, Child(root, field.Name));
            else if (type == typeof(UILabel) || type == typeof(UISprite) || type == typeof(PlayerItem) || type == typeof(TeamLogoItem))
            {
                Component part = Child(root, field.Name).AddComponent(type);
                field.SetValue(script, part);
                // A TeamLogoItem gets its own fields wired under its child, which yields paths
                // such as "HomeTeamLogo/Helmet" and "VisitingTeamLogo/LogoLabel".
                if (part is TeamLogoItem)
                    Wire((TeamLogoItem)part, part.gameObject);
            }
        }
    }

    static string Text(Component dialog, string path)
    {
        // Transform.Find accepts slash-separated paths and returns null for a missing child. A
        // wrong path therefore fails with a NullReferenceException rather than a failed assert.
        return dialog.transform.Find(path).GetComponent<UILabel>().text;
    }

    static void Click(Component dialog, string button)
    {
        // NGUI's UIButtonMessage answers OnClick by calling its functionName on its target, so
        // this runs the named handler just as a tap would.
        dialog.transform.Find(button).gameObject.SendMessage("OnClick");
    }


    /// <summary>On the booted program, the user ("CPU1", the Veterans) visits the Rookies; the drive logs are empty.</summary>
    static GameData StartGame()
    {
        BootToMainMenu();
        AppManager app = AppManager.Instance;
        // The user's data is a copy, made through an XML round trip, of the playoff roster ranked
        // 1. The home side uses rank 0.
        app.UserData = UserData.FromXML(app.Configuration.PlayoffRosters.getByRank(1).ToXML());
        // Both teams share this kit. The helmet colour 0x102060 is what the end-of-game test
        // expects as Color32(0x10, 0x20, 0x60).
        UniformData kit = new UniformData { HelmetGeneralColor = "0x102060", HelmetLogoColor = "0xFFFFFF" };
        GameData game = new GameData("g1") { Matchup = MatchType.Friend, UserIDCurrentTurn = "CPU1" };
        game.HomeTeam = new TeamData { UserID = "CPU0", Name = "Rookies", RosterData = app.Configuration.PlayoffRosters.getByRank(0).RosterData, Uniform = kit };
        // The visiting name is lower case on purpose, because the assertions compare against
        // "veterans" exactly.
        game.VisitingTeam = new TeamData { UserID = "CPU1", Name = "veterans", RosterData = app.UserData.RosterData, Uniform = kit };
        // The visitor, who is the user, leads 21–14, which gives the "You Won!" title. Down 2, 7
        // to go, with the ball on 30, is what the autoplay dialog renders as "2ND & 7, BALL ON OWN
        // 30".
        game.Scoreboard = new ScoreboardData { VisitingTeamScore = 21, HomeTeamScore = 14, iQuarter = 3, iMinutesLeft = 8, iDown = 2, iToGo = 7, iStatisticalSpotLineOfScrimmage = 30, iStatisticalSpotFirstDownMarker = 37 };
        return game;
    }

    [Fact]
    public void TheEndOfGameDialogNamesTheWinnerWithTheTeamsHelmetsAndRunsItsDismissOnceWhenClosed()
    {
        GameData game = StartGame();
        game.MarkComplete();
        // Only the home kit gets the UI override "#FFD700". Its logo label therefore turns gold
        // (255, 215, 0), while the visitor's label keeps the plain logo colour 0xFFFFFF, which is
        // white.
        game.HomeTeam.Uniform = new UniformData { HelmetGeneralColor = "0x102060", HelmetLogoColor = "0xFFFFFF", HelmetLogoOverrideColorForUI = "#FFD700" };
        DialogEndOfGame dialog = Prefab<DialogEndOfGame>("OKAction");
        int dismissed = 0;
        dialog.Init(game, () => dismissed++);
        dialog.Show();

        Assert.Equal("You Won!", Text(dialog, "TitleLabel"));
        Assert.Equal("21", Text(dialog, "VisitingTeamScoreLabel"));
        Assert.Equal("V", Text(dialog, "VisitingTeamLogo/LogoLabel"));
        Assert.Equal((Color)new Color32(0x10, 0x20, 0x60, 255), dialog.transform.Find("HomeTeamLogo/Helmet").GetComponent<UISprite>().color);
        Assert.Equal(Color.white, dialog.transform.Find("VisitingTeamLogo/LogoLabel").GetComponent<UILabel>().color);
        Assert.Equal((Color)new Color32(255, 215, 0, 255), dialog.transform.Find("HomeTeamLogo/LogoLabel").GetComponent<UILabel>().color);
        Click(dialog, "OKAction");
        // Destroy takes effect only at the end of a frame. Step advances one frame so that Unity's
        // overloaded `==` then reports the dialog as null.
        dialog.Close();
        EngineHost.Step();

        // Clicking OK and then calling Close must together run the dismiss callback exactly once.
        Assert.Equal(1, dismissed);
        Assert.True(dialog == null);
    }

    [Fact]
    public void ThePostGamePrizeShowsThePrizeItsKindAndPrimePointsAndHidesThemWhenThereAreNone()
    {
        StartGame();
        DialogPostGamePrize dialog = Prefab<DialogPostGamePrize>();
        // A hard-currency reward of 50 is expected to read "50 Gold" and to show only the
        // hard-currency icon.
        dialog.Setup(null, new UserPrimeEventData { Score = 120 }, "You Won!", "You Earned a Prize:",
                     new RewardData(RewardType.HardCurrency, 50, null), "This Was a Playoff Game!", "", "", null);

        Assert.Equal("50 Gold", Text(dialog, "PrizeTextLabel"));
        Assert.True(dialog.PrizeHardCurrencyIcon.activeSelf);
        Assert.False(dialog.PrizeSoftCurrencyIcon.activeSelf);
        Assert.Equal("Prime Event Points: 120", Text(dialog, "PrimeEventPointsLabel"));

        DialogPostGamePrize none = Prefab<DialogPostGamePrize>();
        // A reward of 0 together with null prime-event data must hide both the prize root and the
        // prime-event root.
        none.Setup(null, null, "You Lost", "Sorry! You Did Not Earn a Prize.", new RewardData(RewardType.SoftCurrency, 0, null), "", "", "", null);
        Assert.False(none.PrizeRoot.activeSelf);
        Assert.False(none.PrimeEventRoot.activeSelf);
    }

    [Fact]
    public void TheTeamsComparisonBarsFollowEachRosterAndEachButtonRunsItsOwnAction()
    {
        GameData game = StartGame();
        DialogTeamsComparison dialog = Prefab<DialogTeamsComparison>("Button2Pressed");
        // Wire does not handle array fields, so the bars are built by hand and assigned directly.
        UISprite userBar = new GameObject("Rushing").AddComponent<UISprite>(), opponentBar = new GameObject("Rushing").AddComponent<UISprite>();
        dialog.UserTeamBars = new[] { userBar };
        dialog.OpponentTeamBars = new[] { opponentBar };
        int audible = 0, done = 0;

        dialog.Setup(game, "Gameplan", "Use an Audible to run a different play?", "Use Audible", "Done", () => audible++, () => done++);
        // Button2 is the "Done" button, so only the second action may run.
        Click(dialog, "Button2Pressed");

        Assert.Equal("veterans", Text(dialog, "UserTeamNameLabel"));
        // The user's roster (rank 1) is expected to fill its bar further than the opponent's (rank
        // 0).
        Assert.True(userBar.fillAmount > opponentBar.fillAmount);
        Assert.Equal(0, audible);
        Assert.Equal(1, done);
    }

    [Fact]
    public void TheAutoplayDialogFollowsTheDriveAndItsStopButtonRunsTheStopActionOnceAndHides()
    {
        GameData game = StartGame();
        DialogAutoplay dialog = Prefab<DialogAutoplay>("StopPressed");
        int stopped = 0;
        dialog.Setup(game, () => stopped++, true);
        // A count of 0 hides the fatigued-players root. A count of 3 later shows "3 Fatigued
        // Players".
        dialog.SetFatiguedPlayers(0);

        Assert.Equal("veterans 21 - Rookies 14", Text(dialog, "ScoreLabel"));
        Assert.Equal("2ND & 7, BALL ON OWN 30", Text(dialog, "DriveLabel"));
        Assert.False(dialog.FatiguedPlayersRoot.activeSelf);
        dialog.SetFatiguedPlayers(3);
        Assert.Equal("3 Fatigued Players", Text(dialog, "FatiguedPlayersLabel"));

        Click(dialog, "StopPressed");
        Assert.Equal(1, stopped);
        Assert.False(dialog.StopButton.activeSelf);
        // Unlike the end-of-game dialog, stopping only hides the stop button and leaves the dialog
        // alive.
        Assert.False(dialog == null);
    }

    [Fact]
    public void TheLastDriveLogHasARowForEachPlayOfTheDriveToShowAndSaysSoWhenThereIsNone()
    {
        GameData game = StartGame();
        DialogLastDrive dialog = Prefab<DialogLastDrive>();
        // The table and the row label are added by hand. PlayRowPrefab is a GameObject field, so
        // Wire has already created it as a child.
        dialog.Table = Child(dialog.gameObject, "Table").AddComponent<UIVTable>();
        Child(dialog.PlayRowPrefab, "Text").AddComponent<UILabel>();

        // StartGame sets no LastTurnLog, so the dialog shows "No Drive Yet" and an empty table.
        dialog.Initialize(game);
        Assert.Equal("No Drive Yet", Text(dialog, "TitleLabel"));
        Assert.Equal(0, dialog.Table.GetItemsCount());

        game.LastTurnLog = new DriveRecapLogEntry { OffenseTeamName = "Rookies", DefenseTeamName = "veterans", OffenseOutgoingScore = 14, DefenseOutgoingScore = 21 };
        game.LastTurnLog.Plays.Add(new DriveRecapLogEntry.PlayLogEntry { iDown = 1, iToGo = 10, iStatisticalSpotLineOfScrimmage = 25 });
        // A line of scrimmage on 96 is 4 yards from the goal, which is what the assert reads as
        // "BALL ON OPP 4". Since 4 to go reaches the goal line, it is expected to read "GOAL"
        // rather than 4.
        game.LastTurnLog.Plays.Add(new DriveRecapLogEntry.PlayLogEntry { iDown = 3, iToGo = 4, iStatisticalSpotLineOfScrimmage = 96 });
        dialog.Initialize(game);

        Assert.Equal("Rookies Drive", Text(dialog, "TitleLabel"));
        Assert.Equal(2, dialog.Table.GetItemsCount());
        // Rows are keyed by their play index as a string, "0" and "1", in the order the plays were
        // added.
        Assert.Equal("1ST & 10, BALL ON OWN 25", dialog.Table.GetItemInstance("0").GetComponentInChildren<UILabel>().text);
        Assert.Equal("3RD & GOAL, BALL ON OPP 4", dialog.Table.GetItemInstance("1").GetComponentInChildren<UILabel>().text);
    }

    [Fact]
    public void TheNotEnoughCurrencyDialogNamesTheCurrencyAndOnlyOkRunsTheStoreAction()
    {
        DialogNotEnoughCurrency dialog = Prefab<DialogNotEnoughCurrency>("OKAction");
        int opened = 0;
        // Passing false selects soft currency, which is expected to read "Cash" and show only the
        // soft-currency icon.
        dialog.Set("INSUFFICIENT FUNDS", "You Need More", false, () => opened++);
        Assert.Equal("Cash", Text(dialog, "CurrencyLabel"));
        Assert.True(dialog.SoftCurrencyIcon.activeSelf);
        Assert.False(dialog.HardCurrencyIcon.activeSelf);
        Click(dialog, "OKAction");
        Assert.Equal(1, opened);

        DialogNotEnoughCurrency cancelled = Prefab<DialogNotEnoughCurrency>("CancelAction");
        cancelled.Set("INSUFFICIENT FUNDS", "You Need More", true, () => opened++);
        // Cancel must close the dialog without running the store action, so the count stays at 1.
        Click(cancelled, "CancelAction");
        EngineHost.Step();
        Assert.Equal(1, opened);
        Assert.True(cancelled == null);
    }

    [Fact]
    public void ThePositionLoadingInfoNamesTheWeakestStarterTheFirstInRosterOrderOnATie()
    {
        StartGame();
        // Two starters are tied at 1.5. The expected "OL3" is the one that comes first in roster
        // order.
        AppManager.Instance.PlayerDataList.getByID("A20").OverallRating = 1.5f;
        AppManager.Instance.PlayerDataList.getByID("A12").OverallRating = 1.5f;
        DialogPositionLoadingInfo dialog = Prefab<DialogPositionLoadingInfo>();
        // The dialog starts inactive so the test can show that Init is what activates it.
        dialog.gameObject.SetActive(false);

        dialog.Init();

        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("OL3", Text(dialog, "PositionLabel"));
        Assert.Equal("1.5 Stars", Text(dialog, "RatingLabel"));

        // With an empty roster there is no starter to name, and Init hides the dialog.
        AppManager.Instance.UserData.RosterData = new RosterData();
        dialog.Init();
        Assert.False(dialog.gameObject.activeSelf);
    }

    [Fact]
    public void LoadingHintsForTheMenusAndForAGameComeFromSeparateSetsAndVary()
    {
        // A fixed seed makes the 40 draws from each set repeatable.
        UnityEngine.Random.seed = 7;
        HashSet<string> menu = new HashSet<string>(), gameplay = new HashSet<string>();
        for (int i = 0; i < 40; i++)
        {
            menu.Add(HelperFunctions.DetermineAndGetHintToShow(true));
            gameplay.Add(HelperFunctions.DetermineAndGetHintToShow(false));
        }

        Assert.True(menu.Count > 1 && gameplay.Count > 1);
        // The two sets must share no hint. Each set must also contain more than one distinct hint.
        Assert.False(menu.Overlaps(gameplay));
    }
}
