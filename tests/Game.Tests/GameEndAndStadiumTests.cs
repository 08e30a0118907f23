using System.Collections.Generic;
using System.Text;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// What the booted program shows after a game (the rematch, a lost tournament game's restart, the
/// next round's matchup), the stadium a game is played in and the sounds of a drive played by hand.
/// </summary>
public class GameEndAndStadiumTests : ServerTest
{
    /// <summary>
    /// Joins the Rookie Cup (its fee: 200 cash) with this much cash given on the server, plays its
    /// first game from its last seconds at this score to the end and dismisses the end of game.
    /// </summary>
    static void EndTournamentGame(int cash, int userScore, int opponentScore)
    {
        UserData user = App.UserData;
        Await<ResponseStatus>(done => Persistence.Currency.UpdateUserCurrency(user, ECurrencyType.SOFT, cash, done));
        Assert.True(Await<bool>(done => GameActions.BracketTournamentActions.StartSinglePlayerTournament(App.Configuration.BracketTournaments.GetByID("Rookie"), done)));
        ShellManager.Instance.StartBracketTournamentGame(user.BracketTournamentData.GetRoundDataFromIndex(0));
        EngineHost.Run(600, done: () => GameplayManager.Instance != null);
        GameplayManager gameplay = GameplayManager.Instance;
        DialogStartOfTurn start = StartFirstTurn(gameplay);
        App.ActiveGame.Scoreboard = new ScoreboardData { iQuarter = 4, iSecondsLeft = 5, VisitingTeamScore = userScore, HomeTeamScore = opponentScore };
        start.AutoplayWholeGamePressed();
        EngineHost.Run(3000, done: () => gameplay.GetGameState() == EGameState.ShowEndOfGame);
        Object.FindObjectOfType<DialogEndOfGame>().OKAction();
    }

    [Fact]
    public void ALostTournamentGameRestartsFromItsKickoffWhenPaidAndWithTooLittleCashTheUserIsOut()
    {
        // The fee leaves nothing for the restart (200 cash in the first round).
        EndTournamentGame(200, 0, 21);
        Object.FindObjectOfType<DialogTournamentRestartInGame>().RestartGameAction();
        EngineHost.Run(10);
        Assert.NotNull(Object.FindObjectOfType<DialogNotEnoughCurrency>());
        Assert.Equal(EBracketTournamentStatus.NotInTournament, BracketTournamentStatus.GetBracketTournamentStatus());

        NewProgram();
        BootToMainMenu();
        EndTournamentGame(400, 0, 21);
        DialogTournamentRestartInGame restart = Object.FindObjectOfType<DialogTournamentRestartInGame>();
        Assert.Equal("200", restart.priceSCLabel.text);
        restart.RestartGameAction();
        EngineHost.Run(600, done: () => Object.FindObjectOfType<DialogStartOfTurn>() != null);

        // The server's copy starts again at the kickoff.
        ScoreboardData score = Await<GameData>(done => Persistence.Game.GetGameAndAttributes(new GameData(App.ActiveGame.ID), GameData.AllSavableGameAttributes, (stored, status) => done(stored))).Scoreboard;
        Assert.Equal(new[] { 1, 15, 0, 0 }, new[] { score.iQuarter, score.iMinutesLeft, score.VisitingTeamScore, score.HomeTeamScore });
        Assert.Equal(EBracketTournamentStatus.GameInProgress, BracketTournamentStatus.GetBracketTournamentStatus());
        Assert.Equal(0, SignIn(SystemInfo.deviceUniqueIdentifier).SoftCurrency);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AWonTournamentGameShowsTheNextRoundsMatchupAndItsPlayButtonEndsTheTurn()
    {
        // The user has answered the rating prompt before.
        PlayerPrefs.SetInt("RateGameAnswer", 2);
        EndTournamentGame(200, 21, 0);
        EngineHost.Run(300, done: () => Object.FindObjectOfType<DialogPostGamePrize>() != null);
        Object.FindObjectOfType<DialogPostGamePrize>().OKButtonAction();
        EngineHost.Run(30, done: () => Object.FindObjectOfType<DialogPostGameMatchup>() != null);

        Object.FindObjectOfType<DialogPostGameMatchup>().PlayPressed();
        EngineHost.Run(30, done: () => Object.FindObjectOfType<DialogEndOfTurn>() != null);
        Assert.NotNull(Object.FindObjectOfType<DialogEndOfTurn>());
        Assert.Equal(1, App.UserData.BracketTournamentData.RoundIndex);
        Assert.Equal(EBracketTournamentStatus.NeedGameCreated, BracketTournamentStatus.GetBracketTournamentStatus());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AfterAGameLostToAFriendYesStartsARematchWhichTheFriendHasOnTheServerAtHisHome()
    {
        UserData friend = SignIn("device-B");
        friend.RosterData = App.Configuration.PlayoffRosters.getByRank(1).RosterData;
        Await<ResponseStatus>(done => Persistence.User.SetAttributes(friend, new List<string> { "RosterData" }, done));
        UserData user = SignIn(SystemInfo.deviceUniqueIdentifier);
        // The friend won the game at his home; the user opens it.
        GameData game = NewGame(user, friend);
        game.VisitingTeam = TeamData.ForNewGame(user, false);
        game.HomeTeam = TeamData.ForNewGame(friend, true);
        game.Scoreboard = new ScoreboardData { iQuarter = 4, VisitingTeamScore = 7, HomeTeamScore = 21 };
        game.Complete = true;
        Create(game);
        ShellManager.Instance.LoadGameForGameplay(game.ToMetaData());
        EngineHost.Run(600, done: () => Object.FindObjectOfType<DialogEndOfGame>() != null);
        Object.FindObjectOfType<DialogEndOfGame>().OKAction();
        EngineHost.Run(300, done: () => Object.FindObjectOfType<DialogPostGamePrize>() != null);
        Object.FindObjectOfType<DialogPostGamePrize>().OKButtonAction();
        EngineHost.Run(30, done: () => Object.FindObjectOfType<DialogRematchInGame>() != null);

        Object.FindObjectOfType<DialogRematchInGame>().Choice1Action();
        EngineHost.Run(30, done: () => Object.FindObjectOfType<DialogRematchConfirmation>() != null);
        Assert.Equal("Your rematch against " + friend.Name + " is waiting for you.", Object.FindObjectOfType<DialogRematchConfirmation>().positiveDescription.text);
        GameList games = new GameList();
        Await<ResponseStatus>(done => Persistence.Game.GetUserGames(games, SignIn("device-B"), done));
        GameData rematch = new GameData(games.ToList().Find(g => g.Matchup == MatchType.Rematch).ID);
        Await<ResponseStatus>(done => Persistence.Game.GetGameAndAttributes(rematch, GameData.AllSavableGameAttributes, (g, status) => done(status)));
        Assert.Equal(user.ID, rematch.NextTurnUserID());
        Assert.Equal(friend.ID, rematch.HomeTeam.UserID);
        Assert.Equal(friend.RosterData.QB, rematch.HomeTeam.RosterData.QB);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AGameIsPlayedOnTheHomeTeamsTurfWithTheCrowdInTheStands()
    {
        // The computer's team of the user's division is at home on the fresh turf, whose grass
        // and tint (missing art) the test gives; the user's own turf is the warm one.
        App.Configuration.PlayoffRosters.getByRank(App.UserData.UserProgressionData.DivisionRank).Gameplan.StadiumTurf = StadiumTurf.Turf5;
        App.UserData.Gameplan.StadiumTurf = StadiumTurf.Turf2;
        Material grass = new Material(), tint = new Material();
        EngineHost.RegisterResource("StadiumTurf/Grass_Fresh", grass);
        EngineHost.RegisterResource("StadiumTurf/Grass_FreshTint", tint);

        GameplayManager gameplay = StartFullSimGame(ShellManager.Instance);
        EngineHost.Run(600, done: () => gameplay.GetGameState() == EGameState.PreGameMatchup);
        DecorationsManager stadium = gameplay.decorationManager;
        Assert.Same(grass, stadium.rendererGrassBaseNormalA.sharedMaterial);
        Assert.Same(grass, stadium.rendererGrassNormalD.sharedMaterial);
        Assert.Same(tint, stadium.rendererGrassTintB.sharedMaterial);
        Assert.NotNull(stadium.transform.Find("StaticCrowd_001(Clone)"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ADrivePlayedByHandSoundsItsSnapsPassesAndTacklesAndTheCrowdCheersItsTouchdown()
    {
        // The game's sounds are missing art: before the program boots again, the test gives each
        // it listens to a minute's clip, still heard when the drive ends. The user has the sound on.
        NewProgram();
        foreach (string sound in new[] { "hike_01", "hike_02", "BallPassed", "StandardTackle", "BigTackle", "Cheer" })
        {
            EngineHost.RegisterResource("Sounds/" + sound, new TextAsset(sound, Encoding.UTF8.GetBytes("{ m_Length: 60 }")));
        }
        PlayerPrefs.SetInt("sound", 1);
        // A high-end device shows the animated crowd, whose five fans (missing art) are given: each
        // plays its IDLE or CHEER row of its sheet, so its texture offset is 0 or 0.5 high.
        AndroidQualitySettings.Quality = new AndroidQuality(5);
        List<Material> fans = new List<Material>();
        for (int i = 0; i < 5; i++)
        {
            CrowdMember fan = Prefab<CrowdMember>("Fan" + i);
            fan.animator = fan.gameObject.AddComponent<TextureGridAnimator>();
            fan.animator.materialToAnimate = fan.crowdMemberMaterial = new Material();
            fan.animator.animations = new List<TextureGridAnimator.TextureGridAnimation> {
                new TextureGridAnimator.TextureGridAnimation("IDLE", new[] { new TextureGridAnimator.TextureGridAnimationData(1, 1, 2, -1, false, 10) }),
                new TextureGridAnimator.TextureGridAnimation("CHEER", new[] { new TextureGridAnimator.TextureGridAnimationData(2, 1, 2, -1, false, 10) }) };
            EngineHost.RegisterResource("Crowd/AnimatedMembers/Fan" + i, fan.gameObject);
            fans.Add(fan.crowdMemberMaterial);
        }
        UnityEngine.Random.seed = 2;
        GameplayManager gameplay = StartFullSimGame();
        StartFirstTurn(gameplay).PlayPressed();
        gameplay.AudioCrowdBigCheer.clip = Resources.Load<AudioClip>("Sounds/Cheer");

        // A pass is called and thrown on each down until the touchdown, whose post-play the
        // offense's fans cheer (4 of the 5 fans are home fans) until the play ends.
        System.Func<int> cheering = () => fans.FindAll(fan => fan.GetTextureOffset("_MainTex").y == 0.5f).Count;
        int cheers = 0;
        while (gameplay.GetGameState() != EGameState.SelectingConversion && Time.frameCount < 3000)
        {
            EngineHost.Run(20);
            cheers = Mathf.Max(cheers, cheering());
            DialogKickoffResults kickoff = Object.FindObjectOfType<DialogKickoffResults>();
            DialogChooseOffensiveStrategy strategy = Object.FindObjectOfType<DialogChooseOffensiveStrategy>();
            if (kickoff != null)
            {
                kickoff.Close();
            }
            else if (strategy != null)
            {
                strategy.PassFirstPressed();
            }
            else if (gameplay.GetGameState() == EGameState.Play)
            {
                HUDController.Instance.PassPressed();
            }
        }
        System.Func<string, bool> heard = pool => GameObject.Find(pool) != null && GameObject.Find(pool).GetComponentInChildren<AudioSource>().isPlaying;
        Assert.True(heard("hike_01") || heard("hike_02"));
        Assert.True(heard("BallPassed"));
        Assert.True(heard("StandardTackle") || heard("BigTackle"));
        Assert.True(gameplay.AudioCrowdBigCheer.isPlaying);
        Assert.Equal(App.ActiveGame.OffenseTeam() == App.ActiveGame.HomeTeam ? 4 : 1, cheers);
        Assert.Equal(0, cheering());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AFastCarriersTackleSoundsTheBigTackle()
    {
        NewProgram();
        foreach (string sound in new[] { "StandardTackle", "BigTackle" })
        {
            EngineHost.RegisterResource("Sounds/" + sound, new TextAsset(sound, Encoding.UTF8.GetBytes("{ m_Length: 60 }")));
        }
        PlayerPrefs.SetInt("sound", 1);
        BootToMainMenu();

        App.GameSoundManager.PlayTackle(true);

        Assert.True(GameObject.Find("BigTackle").GetComponentInChildren<AudioSource>().isPlaying);
        Assert.False(GameObject.Find("StandardTackle").GetComponentInChildren<AudioSource>().isPlaying);
    }
}
