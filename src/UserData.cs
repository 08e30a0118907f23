using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

/// <summary>
/// A user of the game: name, currencies and everything saved with them as user attributes
/// (roster, inactive and franchise players, upgrades, consumables, draft picks, gameplan, uniform,
/// progression, stats, achievements, test groups, spending events, sets), plus the list of their
/// games. The computer teams of the configuration are UserData too.
/// </summary>
[Serializable]
[XmlType("UserData")]
public class UserData : Serializable<UserData>
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("Name")] public string Name { get; set; }
    [XmlAttribute("Email")] public string Email { get; set; }
    [XmlAttribute("HardCurrency")] public int HardCurrency { get; set; }
    [XmlAttribute("SoftCurrency")] public int SoftCurrency { get; set; }

    /// <summary>
    /// How many purchases the user has made with real money.
    /// </summary>
    [XmlAttribute("HasMonetizedCount")] public int HasMonetizedCount { get; set; }

    [XmlAttribute("ActiveUniformID")] public string ActiveUniformID { get; set; }

    [XmlElement("RosterData")] public RosterData RosterData = new RosterData();
    [XmlElement("InactivePlayers")] public InactivePlayers InactivePlayers = new InactivePlayers();
    [XmlElement("FranchiseRosterData")] public FranchiseRosterData FranchiseRosterData = new FranchiseRosterData();
    [XmlElement("UpgradesOwned")] public UpgradesOwned UpgradesOwned = new UpgradesOwned();
    [XmlElement("ConsumablesOwned")] public ConsumablesOwned ConsumablesOwned = new ConsumablesOwned();
    [XmlElement("UniformsOwned")] public UniformsOwned UniformsOwned = new UniformsOwned();
    [XmlElement("DraftPicksOwned")] public DraftPicksOwned DraftPicksOwned = new DraftPicksOwned();
    [XmlElement("Gameplan")] public Gameplan Gameplan = new Gameplan();
    [XmlElement("UserProgressionData")] public UserProgressionData UserProgressionData = new UserProgressionData();
    [XmlElement("UserStatData")] public UserStatData UserStatData = new UserStatData();
    [XmlElement("MiscUserData")] public MiscUserData MiscUserData = new MiscUserData();
    [XmlElement("UserAchievementData")] public UserAchievementData UserAchievementData = new UserAchievementData();
    [XmlElement("UserABTestGroups")] public UserABTestGroups UserABTestGroups = new UserABTestGroups();
    [XmlElement("LeaderboardRewardsClaimed")] public LeaderboardRewardsClaimed LeaderboardRewardsClaimed = new LeaderboardRewardsClaimed();
    [XmlElement("UserMoneyTreeData")] public UserMoneyTreeData UserMoneyTreeData = new UserMoneyTreeData();
    [XmlElement("PrimeEventData")] public UserPrimeEventData PrimeEventData = new UserPrimeEventData();
    [XmlElement("BracketTournamentData")] public BracketTournamentData BracketTournamentData = new BracketTournamentData();
    [XmlElement("UserTieredSpendingData")] public UserTieredSpendingData UserTieredSpendingData = new UserTieredSpendingData();

    /// <summary>
    /// The user's sets: three required players traded in for a desired one.
    /// </summary>
    [XmlElement("ActiveSetsData")] public UserSetsData ActiveSetsData = new UserSetsData();

    /// <summary>
    /// The user's career stats for their team and for each of their players.
    /// </summary>
    [XmlElement("ForTeamStats")] public Stats ForTeamStats = new Stats();
    [XmlElement("PlayerStats")] public DictionaryOfStats PlayerStats = new DictionaryOfStats();

    /// <summary>
    /// The names of the user attributes loaded with the user at sign-in, one per saved part.
    /// </summary>
    public static readonly List<string> DefaultUserAttributes = new List<string>
    {
        "RosterData", "InactivePlayers", "FranchiseRosterData", "UpgradesOwned", "ConsumablesOwned",
        "DraftPicksOwned", "Gameplan", "ActiveUniformID", "UniformsOwned", "UserProgressionData", "UserStatData",
        "MiscUserData", "UserAchievementData", "UserABTestGroups", "LeaderboardRewardsClaimed",
        "UserMoneyTreeData", "PrimeEventData", "BracketTournamentData", "UserTieredSpendingData", "ActiveSetsData"
    };

    /// <summary>
    /// The user's games as last listed by the server; not part of the saved user.
    /// </summary>
    [XmlIgnore] public GameList GameList = new GameList();

    /// <summary>
    /// The leagues the user is in, as last listed by the server; not part of the saved user.
    /// </summary>
    [XmlIgnore] public LeagueList LeagueList = new LeagueList();

    /// <summary>
    /// The user waits to be matched with a random opponent; the server keeps this flag.
    /// </summary>
    [XmlIgnore] public bool WantsToPlay { get; set; }

    /// <summary>
    /// The configured uniform named by ActiveUniformID (null if none is); setting it stores its ID.
    /// </summary>
    [XmlIgnore]
    public Uniform ActiveUniform
    {
        get { return AppManager.Instance.Configuration.Uniforms.GetByID(ActiveUniformID); }
        set { ActiveUniformID = value == null ? null : value.ID; }
    }

    /// <summary>
    /// Whether the user has at least that much of the currency.
    /// </summary>
    public bool IsEnoughCurrency(ECurrencyType currencyType, int amount)
    {
        if (currencyType == ECurrencyType.HARD)
        {
            return HardCurrency >= amount;
        }
        return SoftCurrency >= amount;
    }

    /// <summary>
    /// The gold balance as shown, with thousands separators ("12,500").
    /// </summary>
    public string HardCurrencyForDisplay()
    {
        return HardCurrency.ToString("N0", CultureInfo.InvariantCulture);
    }

    public string SoftCurrencyForDisplay()
    {
        return SoftCurrency.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The player is on the user's roster or bench. With excludeFranchisePlayers, the configured
    /// franchise players also count as owned, so they are never handed out as rewards.
    /// </summary>
    public bool IsPlayerOwned(string playerID, bool excludeFranchisePlayers = false)
    {
        if (string.IsNullOrEmpty(playerID))
        {
            return false;
        }
        if (RosterData.Contains(playerID) || IsPlayerInactive(playerID))
        {
            return true;
        }
        return excludeFranchisePlayers && AppManager.Instance.Configuration.FranchisePlayers.GetByID(playerID) != null;
    }

    public bool IsPlayerInactive(string playerID)
    {
        return InactivePlayers.PlayerIds.Contains(playerID);
    }

    /// <summary>
    /// Puts a player the user just got on the bench (if he is not there or on the roster yet), moves
    /// him into the roster slot he improves most, cascading the players he displaces, and trims the
    /// bench. rosterPosition is the slot he landed in, Inactive when he stays on the bench.
    /// </summary>
    public bool AddNewlyAcquiredPlayerToTeam(string playerID, out ERosterPositionType rosterPosition)
    {
        if (!RosterData.Contains(playerID) && !IsPlayerInactive(playerID))
        {
            InactivePlayers.PlayerIds.Add(playerID);
        }
        bool placed = RosterData.ReorganizeNewlyAcquiredPlayerOntoRosterAsMakesSense(playerID, out rosterPosition);
        RosterData.EnsureNotTooManyInactives(playerID);
        return placed;
    }

    /// <summary>
    /// Whether the user holds any draft pick.
    /// </summary>
    public bool DoesUserOwnAnyDraftPicks()
    {
        foreach (int count in DraftPicksOwned.DraftPicksCounts.Values)
        {
            if (count > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The gentlest difficulty, for the tutorial and for every game while the user is still in
    /// the first division (rank 0).
    /// </summary>
    public bool ShouldUseIntroDifficultyMode(GameData game)
    {
        return game.Matchup == MatchType.Tutorial || UserProgressionData.DivisionRank == 0;
    }

    /// <summary>
    /// Whether the defense is eased for the user running his own offense while in one of the low
    /// divisions above the intro one (ranks 1 to 4); rank is his division rank either way.
    /// </summary>
    public bool ShouldBeginningUserGetEasierThanStandardDifficulty(GameData game, out int rank)
    {
        rank = UserProgressionData.DivisionRank;
        return game.Matchup != MatchType.Tutorial && rank >= 1 && rank <= 4 && game.OffenseTeam() == game.UserTeam();
    }

    /// <summary>
    /// Past the first division the user knows the controls: the pass and run buttons no longer
    /// show their "tap anywhere" instructions.
    /// </summary>
    public bool ShouldRestrictInstructionTextWithPassOrRunButtons()
    {
        return UserProgressionData.DivisionRank > 0;
    }

    /// <summary>
    /// The user has a bracket tournament that is neither lost nor collected.
    /// </summary>
    public bool IsUserCurrentlyInTournament()
    {
        return BracketTournamentData != null && BracketTournamentData.BracketTournamentId != null && !BracketTournamentData.Complete;
    }

    /// <summary>
    /// Enters the bracket tournament: a fresh bracket with one opponent per round.
    /// </summary>
    public void InitBracketTournamentData(string bracketTournamentID, List<UserDataForTournament> opponents)
    {
        BracketTournamentData = new BracketTournamentData(bracketTournamentID, opponents);
    }

    /// <summary>
    /// Sets the opponents of the user's prime event games.
    /// </summary>
    public void InitUserPrimeEventRoundsData(List<UserDataForTournament> opponents)
    {
        PrimeEventData.Opponents = new List<UserDataForTournament>(opponents);
    }

    /// <summary>
    /// The named parts of the user as the server keeps them, one user attribute each: a text part
    /// (ActiveUniformID) as it is, any other part as its XML. A name that is no saved part is logged
    /// and left out, as GameData.ToAttributes does.
    /// </summary>
    public Dictionary<string, string> ToAttributes(List<string> attributeNames)
    {
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        foreach (string name in attributeNames)
        {
            MemberInfo member = AttributeMember(name);
            if (member == null)
            {
                UnityEngine.Debug.LogError("UserData.ToAttributes: no user attribute named " + name);
                continue;
            }
            object part = member is FieldInfo ? ((FieldInfo)member).GetValue(this) : ((PropertyInfo)member).GetValue(this);
            attributes[name] = part == null || part is string ? (string)part : PartToXML(part);
        }
        return attributes;
    }

    /// <summary>
    /// Reads back parts saved with ToAttributes; names of no saved part and empty values are
    /// skipped.
    /// </summary>
    public void FromAttributes(Dictionary<string, string> attributes)
    {
        foreach (KeyValuePair<string, string> attribute in attributes)
        {
            MemberInfo member = AttributeMember(attribute.Key);
            if (member == null || string.IsNullOrEmpty(attribute.Value))
            {
                continue;
            }
            if (member is FieldInfo)
            {
                FieldInfo field = (FieldInfo)member;
                field.SetValue(this, PartFromXML(field.FieldType, attribute.Value));
            }
            else
            {
                PropertyInfo property = (PropertyInfo)member;
                property.SetValue(this, PartFromXML(property.PropertyType, attribute.Value));
            }
        }
    }

    static MemberInfo AttributeMember(string name)
    {
        foreach (MemberInfo member in typeof(UserData).GetMember(name, MemberTypes.Field | MemberTypes.Property, BindingFlags.Public | BindingFlags.Instance))
        {
            if (!member.IsDefined(typeof(XmlIgnoreAttribute), false))
            {
                return member;
            }
        }
        return null;
    }

    static string PartToXML(object part)
    {
        MethodInfo toXML = part.GetType().GetMethod("ToXML", Type.EmptyTypes);
        if (toXML != null)
        {
            return (string)toXML.Invoke(part, null);
        }
        using (StringWriter text = new StringWriter(CultureInfo.InvariantCulture))
        {
            new XmlSerializer(part.GetType()).Serialize(text, part);
            return text.ToString();
        }
    }

    static object PartFromXML(Type type, string xml)
    {
        if (type == typeof(string))
        {
            return xml;
        }
        MethodInfo fromXML = type.GetMethod("FromXML", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        if (fromXML != null)
        {
            return fromXML.Invoke(null, new object[] { xml });
        }
        using (StringReader reader = new StringReader(xml))
        {
            return new XmlSerializer(type).Deserialize(reader);
        }
    }

    /// <summary>
    /// How many random-opponent games a user may have unfinished at once.
    /// </summary>
    public const int MaxRandomOpponentGamesInProgress = 20;

    /// <summary>
    /// Set when the user buys their first draft pick, so the draft pick help stays off for the rest
    /// of the session while they open it.
    /// </summary>
    [XmlIgnore] public bool bTemporarilyDisableDraftPickHelp;

    /// <summary>
    /// Past the tutorial with a bonus game token and never having played a bonus game.
    /// </summary>
    public bool DoesUserNeedBonusGameHelp()
    {
        return MiscUserData.HasTriedTutorial && !MiscUserData.HasTriedABonusGame && ConsumablesOwned.HowManyOwned("Bonus Game") > 0;
    }

    /// <summary>
    /// The bonus game help of a user still in the first division, where the quick bonus game is
    /// offered.
    /// </summary>
    public bool DoesUserNeedQuickBonusGameHelp()
    {
        return DoesUserNeedBonusGameHelp() && UserProgressionData.DivisionRank == 0;
    }

    /// <summary>
    /// Past the tutorial and never having opened a draft pick.
    /// </summary>
    public bool DoesUserNeedDraftPickHelp()
    {
        return !bTemporarilyDisableDraftPickHelp && MiscUserData.HasTriedTutorial && !MiscUserData.HasOpenedAnyDraftPick;
    }

    /// <summary>
    /// Holding a franchise player coin and never having signed a franchise player.
    /// </summary>
    public bool DoesUserNeedFranchisePlayerHelp()
    {
        return MiscUserData.HasTriedTutorial && !MiscUserData.HasGottenFranchisePlayer && ConsumablesOwned.HowManyOwned("Franchise Player Coin") > 0;
    }

    /// <summary>
    /// Past the tutorial without having set a team name.
    /// </summary>
    public bool DoesUserNeedChangeNameHelp()
    {
        return MiscUserData.HasTriedTutorial && string.IsNullOrWhiteSpace(Name);
    }

    /// <summary>
    /// Some achievement is unlocked at a level whose reward is not collected yet.
    /// </summary>
    public bool DoesUserNeedCollectAchievementsHelp()
    {
        foreach (int achievementID in UserAchievementData.Unlocked.Keys)
        {
            if (UserAchievementData.GetLevelUnlocked(achievementID) > UserAchievementData.GetLevelCollected(achievementID))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Past the tutorial with no game going and no turn ever played.
    /// </summary>
    public bool DoesUserNeedMatchMeHelp()
    {
        return MiscUserData.HasTriedTutorial && MiscUserData.TurnsPlayed == 0 && GameList.Count() == 0;
    }

    /// <summary>
    /// The user's first playoffs: the first division's playoff game is ready and none was played.
    /// </summary>
    public bool DoesUserNeedPlayoffGameHelp()
    {
        return AllowedToStartPlayoffGame() && UserProgressionData.DivisionRank == 0 &&
            UserProgressionData.PlayoffWins == 0 && UserProgressionData.PlayoffLosses == 0;
    }

    /// <summary>
    /// In the playoffs with no playoff game under way.
    /// </summary>
    public bool AllowedToStartPlayoffGame()
    {
        return UserProgressionData.CurrentlyInPlayoffs && !GameList.ToList().Exists(game => game.ActivePlayoffGame());
    }

    /// <summary>
    /// No bonus game (full or quick) and no playoff game is unfinished.
    /// </summary>
    public bool AllowedToStartSimGame()
    {
        return !GameList.ToList().Exists(game => !game.Complete &&
            (game.Matchup == MatchType.Simulation || game.Matchup == MatchType.ShortSimulation || game.Matchup == MatchType.PlayoffSimulation));
    }

    /// <summary>
    /// Fewer than MaxRandomOpponentGamesInProgress random-opponent games are unfinished.
    /// </summary>
    public bool AllowedToStartRandomOpponentGame()
    {
        return GameList.ToList().FindAll(game => !game.Complete && game.IsRandomGame()).Count < MaxRandomOpponentGamesInProgress;
    }

    /// <summary>
    /// Past the tutorial, with a bracket tournament open to the user's division.
    /// </summary>
    public bool ShouldUserHaveOptionToCompeteFromMainMenu()
    {
        int rank = UserProgressionData.DivisionRank;
        List<BracketTournament> tournaments = AppManager.Instance.Configuration.BracketTournaments.Tournaments;
        return MiscUserData.HasTriedTutorial && tournaments != null &&
            tournaments.Exists(t => t.MinDivisionRankAllowedToEnter <= rank && t.MaxDivisionRankAllowedToEnter >= rank);
    }

    /// <summary>
    /// Dated spending events are offered to every user past the tutorial.
    /// </summary>
    public bool IsQualifiedForStandardTieredSpenderEvents()
    {
        return MiscUserData.HasTriedTutorial;
    }

    /// <summary>
    /// A personal spending event is offered while the user has one given to him that has not ended.
    /// </summary>
    public bool IsQualifiedForPersonalTieredSpenderEvents()
    {
        return !string.IsNullOrEmpty(MiscUserData.PersonalTieredSpenderEventID) &&
            AppManager.Instance.CurrentDateTime() < MiscUserData.PersonalTieredSpenderEventEndTime;
    }

    /// <summary>
    /// Refreshes the user's sets (drops expired ones, makes new ones), then calls back.
    /// </summary>
    public void RefreshUserSetsData(Action callback)
    {
        ActiveSetsData.RefreshAllSets(callback);
    }

    /// <summary>
    /// Claims a completed set: its desired player joins the team (rosterPosition is where he
    /// landed) and its three players leave; returns his ID, or null when the set is not complete.
    /// </summary>
    public string ClaimReward(UserSet userSet, Action callback, out ERosterPositionType rosterPosition)
    {
        return ActiveSetsData.ClaimReward(userSet, callback, out rosterPosition);
    }

    /// <summary>
    /// Draws new required players for the set's desired player, then calls back.
    /// </summary>
    public void RefreshRequirementsForThisUserSet(UserSet userSet, Action callback)
    {
        ActiveSetsData.RefreshRequirementsForThisUserSet(userSet, callback);
    }

    /// <summary>
    /// Drops the career stats of the players who are no longer on the user's roster or bench, and
    /// with bSave saves them (without waiting).
    /// </summary>
    public void UpdateStatsToRemoveOldPlayers(bool bSave)
    {
        List<string> oldPlayers = new List<string>();
        foreach (string playerID in PlayerStats.Items.Keys)
        {
            if (!IsPlayerOwned(playerID))
            {
                oldPlayers.Add(playerID);
            }
        }
        foreach (string playerID in oldPlayers)
        {
            PlayerStats.Items.Remove(playerID);
        }
        if (bSave)
        {
            GameActions.StoreActions.SaveAttributes(null, new List<string> { "PlayerStats" }, null);
        }
    }

    /// <summary>
    /// Saves the roster and the bench, then calls back with the server's answer.
    /// </summary>
    public void SaveRosterAndInactivePlayers(Action<GameServer.ResponseStatus> callback)
    {
        Persistence.User.SetAttributes(this, new List<string> { "RosterData", "InactivePlayers" }, callback);
    }

    /// <summary>
    /// The highest division above the user's whose playoff team his roster matches in average
    /// rating, so a promotion can pass several divisions; his own division when there is none.
    /// </summary>
    public int GetUserDivisionToBumpUpTo()
    {
        int division = UserProgressionData.DivisionRank;
        float rating = RosterData.GetAverageRatingForRoster();
        Configuration configuration = AppManager.Instance.Configuration;
        for (int rank = division + 1; rank <= configuration.ProgressionDivisions.getMaxDivisionRank(); rank++)
        {
            UserData playoffTeam = configuration.PlayoffRosters.getByRank(rank);
            if (playoffTeam != null && rating >= playoffTeam.RosterData.GetAverageRatingForRoster())
            {
                division = rank;
            }
        }
        return division;
    }

    /// <summary>
    /// Past the tutorial, and the prime event the user is in is one of the configuration's.
    /// </summary>
    public bool ShouldUserHaveOptionToJoinPrimeEventFromMainMenu()
    {
        return MiscUserData.HasTriedTutorial && PrimeEventData != null && !string.IsNullOrEmpty(PrimeEventData.PrimeEventID) &&
            AppManager.Instance.Configuration.PrimeEventsList.GetByID(PrimeEventData.PrimeEventID) != null;
    }
}
