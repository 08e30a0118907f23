/*
 * Drives the shell's menus and widgets through EngineHost and checks what the player would see.
 * Tests that need server data sign in and seed it through Persistence with Await. Tests that
 * reopen the main menu give OpenMainMenu a callback that fills in the shell's menu and dialog
 * prefabs. Buttons are clicked by sending OnClick to a named child and stepping a frame. Several
 * tests end by checking that EngineHost.Exceptions is empty, so an exception raised in any frame
 * fails them even when every visible assertion holds.
 */
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu scene as the booted program shows it: the header and footer, the settings, the news,
/// the new game dialog; and the back key, list rows and star ratings.
/// </summary>
public class ShellTests : ServerTest
{
    /// <summary>
    /// Clones the prefab, parents the clone under root and shows it. The clone's DialogOk is
    /// returned so the test can hook OnClose and later see whether the object was destroyed.
    /// </summary>
    static DialogOk OpenDialog(GameObject prefab, Transform root)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.transform.parent = root;
        DialogOk dialog = go.GetComponent<DialogOk>();
        dialog.Show();
        return dialog;
    }

    [Fact]
    public void TheBackKeyClosesTheTopmostDialogUnlessALiveGameHoldsThePlayer()
    {
        // The two dialogs are opened in order, so second is the topmost. Each adds its name to
        // closed when its OnClose fires, and that list is what the later assertions count.
        GameObject prefab = EngineHost.CreatePrefab("DialogOk");
        prefab.AddComponent<DialogOk>();
        GameObject popups = new GameObject("Popups");
        List<string> closed = new List<string>();
        DialogOk first = OpenDialog(prefab, popups.transform);
        DialogOk second = OpenDialog(prefab, popups.transform);
        first.OnClose += () => closed.Add("first");
        second.OnClose += () => closed.Add("second");
        // Hands the popups root that holds both dialogs to the back key manager before any key is
        // pressed.
        BackKeyManager.Instance.SetUIReferenceCamera(popups);

        // With isBlitzMode set, an Escape press and a frame leave both dialogs open, so closed
        // stays empty.
        BackKeyManager.Instance.isBlitzMode = true;
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.Empty(closed);

        // With the flag cleared, Escape closes only the topmost dialog. After two frames, second
        // compares equal to null under the engine's destroyed-object equality, so the close
        // destroyed it and did not just hide it.
        BackKeyManager.Instance.isBlitzMode = false;
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(2);
        Assert.Equal(new[] { "second" }, closed);
        Assert.True(second == null);

        // removeAll clears isBlitzChooseOffensive, as the next assertion shows. After it, Escape
        // no longer closes first: closed still holds only "second" and first still exists.
        BackKeyManager.Instance.isBlitzChooseOffensive = true;
        BackKeyManager.Instance.removeAll();
        Assert.False(BackKeyManager.Instance.isBlitzChooseOffensive);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.Equal(new[] { "second" }, closed);
        Assert.False(first == null);
    }

    [Fact]
    public void AGameRowHandsItsGameToItsActionAndOffersInfoOnceItsNudgeIsSent()
    {
        // The row is wired by hand with the label and the two button objects that Set and the
        // nudge methods switch on and off.
        GameInProgressItem row = new GameObject("Row").AddComponent<GameInProgressItem>();
        row.OpponentTeam = new GameObject("Opponent").AddComponent<UILabel>();
        row.NavyButton = new GameObject("Navy");
        row.GreyButton = new GameObject("Grey");
        // With these names and true as the first Set argument, the opponent label shows
        // HomeTeamName, "Veterans".
        GameMetaData game = new GameMetaData { ID = "g1", VisitingTeamName = "Rookies", HomeTeamName = "Veterans" };
        List<string> pressed = new List<string>();

        // The Navy action type shows the navy button and hides the grey one. The first
        // ButtonAction runs the given callback with the row's game, which adds "nudge g1".
        row.Set(true, "Pro Division", "Nudge", GameInProgressItem.EActionButtonType.Navy, game,
            (meta, item) => pressed.Add("nudge " + meta.ID));
        Assert.Equal("Veterans", row.OpponentTeam.text);
        Assert.True(row.NavyButton.activeSelf);
        Assert.False(row.GreyButton.activeSelf);
        row.ButtonAction();

        // While the nudge is under way the navy button is hidden and ButtonAction adds nothing, so
        // the second press is dropped. ModifyAsNudgeCompletes then swaps in the new callback and
        // shows the grey button, and the third press adds "info g1".
        row.ModifyAsNudgeBegins();
        Assert.False(row.NavyButton.activeSelf);
        row.ButtonAction();
        row.ModifyAsNudgeCompletes((meta, item) => pressed.Add("info " + meta.ID));
        Assert.True(row.GreyButton.activeSelf);
        row.ButtonAction();

        Assert.Equal(new[] { "nudge g1", "info g1" }, pressed);
        // The row keeps the very GameMetaData instance it was given.
        Assert.Same(game, row.GameMetaData);
    }

    [Fact]
    public void AStarRatingShowsTheRatingRoundedToTheNearestHalfStar()
    {
        // Five full-star and five half-star objects are made by hand, and Set switches each one on
        // or off.
        StarRating stars = new GameObject("Stars").AddComponent<StarRating>();
        stars.FullStars = new GameObject[5];
        stars.HalfStars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            stars.FullStars[i] = new GameObject("Full" + i);
            stars.HalfStars[i] = new GameObject("Half" + i);
        }

        // 3.3 is nearer 3.5 than 3.0, so the first three full stars show and the fourth slot shows
        // its half star, with every other object off.
        stars.Set(3.3f);
        Assert.Equal(new[] { true, true, true, false, false }, System.Array.ConvertAll(stars.FullStars, s => s.activeSelf));
        Assert.Equal(new[] { false, false, false, true, false }, System.Array.ConvertAll(stars.HalfStars, s => s.activeSelf));

        // 4.8 rounds to 5.0, so all five full stars show and no half star is left on from the 3.5
        // shown before.
        stars.Set(4.8f);
        Assert.Equal(new[] { true, true, true, true, true }, System.Array.ConvertAll(stars.FullStars, s => s.activeSelf));
        Assert.DoesNotContain(true, System.Array.ConvertAll(stars.HalfStars, s => s.activeSelf));
    }

    /// <summary>Clicks the button of that name under the menu or dialog.</summary>
    static void Press(Component owner, string button)
    {
        // Finds the button among the owner's children by name and sends it OnClick. The frame step
        // puts the handler's effects in place before the caller asserts.
        owner.transform.Find(button).gameObject.SendMessage("OnClick");
        EngineHost.Step();
    }

    [Fact]
    public void TheFootersButtonsOpenTheirMenusUnderTheHeaderWhichShowsTheUsersCurrenciesAndSellsGold()
    {
        // Gives the signed-in user 25 hard and 1500 soft currency through Persistence before the
        // menu opens, so the header has these values to show.
        UserData user = SignIn("device-A");
        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(user, ECurrencyType.HARD, 25, done));
        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(user, ECurrencyType.SOFT, 1500, done));
        CommonFooter footer = null;
        CommonHeader header = null;
        ShellMenu store = null, settings = null;
        // Before the shell starts, it gets a footer with two named buttons, a table and nine
        // background objects. It also gets a header with a BuyHardCurrency button, and plain store
        // and settings menus.
        OpenMainMenu(s =>
        {
            s.commonFooter = footer = HudDialogTests.Prefab<CommonFooter>("StorePressed", "SettingsPressed");
            footer.table = footer.gameObject.AddComponent<UIVTable>();
            footer.ActiveBackgrounds = new GameObject[9];
            for (int i = 0; i < 9; i++)
                footer.ActiveBackgrounds[i] = new GameObject("Background" + i);
            s.commonHeader = header = HudDialogTests.Prefab<CommonHeader>("BuyHardCurrency");
            s.storeMenu = store = new GameObject("Store").AddComponent<ShellMenu>();
            s.settingsMenu = settings = new GameObject("Settings").AddComponent<SettingsMenu>();
        });

        // Each footer press shows its menu and hides the previous one, and the header's section
        // name follows, first STORE and then SETTINGS. After the settings press, the background at
        // index 4 is on and the one at index 2 is off.
        Press(footer, "StorePressed");
        Assert.True(store.gameObject.activeSelf);
        Assert.Equal("STORE", header.SectionName.text);
        Press(footer, "SettingsPressed");
        Assert.False(store.gameObject.activeSelf);
        Assert.True(settings.gameObject.activeSelf);
        Assert.Equal("SETTINGS", header.SectionName.text);
        Assert.False(footer.ActiveBackgrounds[2].activeSelf);
        Assert.True(footer.ActiveBackgrounds[4].activeSelf);
        // The soft amount 1500 is shown with a thousands separator as "1,500", and the hard amount
        // as "25".
        Assert.Equal("25", header.HardCurrency.text);
        Assert.Equal("1,500", header.SoftCurrency.text);

        // The header's buy button opens a DialogPurchaseCurrency under IAPPopupsManager.
        Press(header, "BuyHardCurrency");
        Assert.NotNull(IAPPopupsManager.Instance.GetComponentInChildren<DialogPurchaseCurrency>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AHeaderWithoutAVideoButtonStillShowsTheUsersGold()
    {
        UserData user = SignIn("device-A");
        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(user, ECurrencyType.HARD, 25, done));
        CommonHeader header = null;
        OpenMainMenu(s =>
        {
            // The header's videoButton is nulled before the shell starts. The test passes if the
            // hard currency still reads 25 and no frame raised an exception.
            s.commonHeader = header = HudDialogTests.Prefab<CommonHeader>();
            header.videoButton = null;
        });

        Assert.Equal("25", header.HardCurrency.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WithNoVideoToWatchTheHeadersFreeGoldOfferOpensItsDialogAndGivesNoGold()
    {
        UserData user = SignIn("device-A");
        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(user, ECurrencyType.HARD, 25, done));
        CommonHeader header = null;
        // The header is given only a WatchVideoForHardCurrency button.
        OpenMainMenu(s => s.commonHeader = header = HudDialogTests.Prefab<CommonHeader>("WatchVideoForHardCurrency"));

        // The press plus ten frames opens a DialogGetFreeStuff clone under IAPPopupsManager. Both
        // the header and a fresh sign-in of the same device still show 25 hard currency, so no
        // gold was added in either place.
        Press(header, "WatchVideoForHardCurrency");
        EngineHost.Run(10);

        Assert.NotNull(IAPPopupsManager.Instance.transform.Find("DialogGetFreeStuff(Clone)"));
        Assert.Equal("25", header.HardCurrency.text);
        Assert.Equal(25, SignIn("device-A").HardCurrency);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheSettingsSoundButtonTurnsTheSoundOnAndOffAndTheChoiceIsKept()
    {
        SettingsMenu settings = null;
        // The same callback serves both openings, so each OpenMainMenu gives the shell a new
        // settings prefab with a SoundPressed button, and settings points to the latest one.
        System.Action<ShellManager> menus = s => s.settingsMenu = settings = HudDialogTests.Prefab<SettingsMenu>("SoundPressed");
        // A fresh install has kept no choice yet: the sound starts off.
        OpenMainMenu(menus).SettingsPressed();

        // The first press turns the sound on from its off start: the label then offers to turn the
        // sound off, and AudioListener.volume is 1.
        Press(settings, "SoundPressed");
        Assert.Equal("Turn Off Sounds", settings.soundButtonLabel.text);
        Assert.Equal(1f, AudioListener.volume);

        // Reopening builds a new settings menu, which after a frame again reads "Turn Off Sounds",
        // so the choice outlived the reload. The next press turns the sound off, shows
        // SoundButtonGreen and sets the volume to 0.
        OpenMainMenu(menus).SettingsPressed();
        EngineHost.Step();
        Assert.Equal("Turn Off Sounds", settings.soundButtonLabel.text);
        Press(settings, "SoundPressed");
        Assert.Equal("Turn On Sounds", settings.soundButtonLabel.text);
        Assert.True(settings.SoundButtonGreen.activeSelf);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheNewsDialogListsTheShippedNews()
    {
        // The news dialog prefab gets a table and a text-only item prefab. The title and message
        // it shows come from the news the assertions expect.
        ShellManager shell = OpenMainMenu(s =>
        {
            NewsDialog news = HudDialogTests.Prefab<NewsDialog>();
            news.table = news.gameObject.AddComponent<UIVTable>();
            news.tableItemTextNoImagePrefab = HudDialogTests.Prefab<NewsItem>().gameObject;
            s.dialogNewsPrefab = news.gameObject;
        });

        // NewsPressed places the dialog under the shell, where it is found after three frames. Its
        // table holds a single item, whose GotoButton is off.
        shell.NewsPressed();
        EngineHost.Run(3);

        NewsDialog dialog = shell.GetComponentInChildren<NewsDialog>();
        Assert.Equal("News", dialog.NewsTitle.text);
        NewsItem item = dialog.table.GetItemInstance(0).GetComponent<NewsItem>();
        Assert.Equal(1, dialog.table.GetItemsCount());
        Assert.Equal("Welcome", item.TitleLabel.text);
        Assert.Equal("Build your franchise and take it to the championship.", item.MessageLabel.text);
        Assert.False(item.GotoButton.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheNewGameDialogPairsRandomUsersRefusesAnEmptyOrOwnNicknameAndChallengesByEmail()
    {
        // Builds the new-game dialog prefab with its table, header and nickname-or-email
        // components, plus a DialogOk as the error prefab. The shell gets these once directly and
        // again on each return to the main menu.
        System.Action<ShellManager> prefabs = s =>
        {
            DialogStartNewGame prefab = HudDialogTests.Prefab<DialogStartNewGame>();
            prefab.Table = prefab.gameObject.AddComponent<UIVTable>();
            prefab.StartGameHeader.AddComponent<StartGameHeader>();
            prefab.StartNewGameNicknameOrEmailButton.AddComponent<StartNewGameNicknameOrEmail>();
            s.dialogStartNewGamePrefab = prefab.gameObject;
            s.dialogErrorMessagePrefab = HudDialogTests.Prefab<DialogOk>().gameObject;
        };
        // Past the shell's guard against a second click within a second.
        System.Func<DialogStartNewGame> open = () =>
        {
            EngineHost.Run(40);
            ShellManager.Instance.ShowStartNewGameDialog();
            // The dialog is looked up under the shell after the call, so the caller gets the
            // instance just shown.
            return ShellManager.Instance.GetComponentInChildren<DialogStartNewGame>();
        };
        UserData opponent = SignIn("device-B");
        opponent.RosterData = App.Configuration.PlayoffRosters.getByRank(0).RosterData;
        Await<ResponseStatus>(done => Persistence.User.SetAttributes(opponent, new List<string> { "RosterData" }, done));
        Await<ResponseStatus>(done => Persistence.User.CreateEmailAccount("bees@example.org", "secret", done));
        prefabs(ShellManager.Instance);
        // Asked for while device-B is signed in, the first random game finds no opponent, and the
        // network popup's text starts with UNABLE TO FIND AN OPPONENT.
        open().StartRandomGame();
        EngineHost.Run(5);
        Assert.StartsWith("UNABLE TO FIND AN OPPONENT", NetworkPopupsManager.Instance.GetComponentInChildren<DialogOk>().textLabel.text);

        // From here the user is the one for this device's SystemInfo.deviceUniqueIdentifier, and
        // that user makes both challenges below.
        UserData user = SignIn(SystemInfo.deviceUniqueIdentifier);
        DialogStartNewGame dialog = open();
        // An empty nickname leaves the dialog open even after forty frames. The user's own name in
        // lower case closes the dialog within one frame and shows the self-challenge error under
        // the shell.
        dialog.ChallengeByNickname("");
        EngineHost.Run(40);
        Assert.False(dialog == null);
        dialog.ChallengeByNickname(user.Name.ToLower());
        EngineHost.Step();
        Assert.True(dialog == null);
        Assert.Equal("You cannot challenge yourself!", ShellManager.Instance.GetComponentInChildren<DialogOk>().textLabel.text);

        // This random game reaches the Gameplay scene's game loop, after which the main menu is
        // rebuilt with the prefabs.
        open().StartRandomGame();
        EngineHost.Run(600, done: () => GameplayManager.Instance != null);
        OpenMainMenu(prefabs);
        Await<ResponseStatus>(done => Persistence.User.CreateEmailAccount("hornets@example.org", "secret", done));
        open().ChallengeByEmail("BEES@example.org");
        EngineHost.Run(600, done: () => GameplayManager.Instance != null);

        // Signed in again as device-B, its server game list holds exactly two games, random and
        // then friend, and the user is the visiting team in both.
        SignIn("device-B");
        Await<ResponseStatus>(done => Persistence.Game.GetUserGames(App.UserData.GameList, App.UserData, done));
        List<GameMetaData> games = App.UserData.GameList.ToList();
        Assert.Equal(new[] { MatchType.RandomOpponent, MatchType.Friend }, games.ConvertAll(g => g.Matchup));
        Assert.All(games, g => Assert.Equal(user.ID, g.VisitingTeamUserID));
        Assert.Empty(EngineHost.Exceptions);
    }
}
