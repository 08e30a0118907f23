/*
 * Holds the whole game configuration as one object deserialized from XML. Each catalog is a child
 * element bound by XmlElement to the field of the same name. Other code reads it through
 * AppManager.Instance.Configuration and looks entries up in the catalogs, as with
 * BracketTournaments.GetByID, Uniforms.GetByID or ItemSales.GetActiveForRightNow. The catalogs are
 * public fields, so after loading they are shared state that any caller can change.
 */
using System;
using System.Xml.Serialization;
using DataContracts;

/// <summary>
/// The game's configuration (Resources/Configuration.xml): the catalogs of the store, the rules and
/// rewards of every competition, the progression divisions and the computer teams.
/// </summary>
[Serializable]
[XmlType("Configuration")]
public class Configuration : Serializable<Configuration>
{
    /// <summary>
    /// None of these fields has an initializer, so an element missing from the XML leaves its field
    /// null, and code that reads that catalog depends on the file containing it.
    /// </summary>
    [XmlElement("ABTests")] public ABTests ABTests;
    [XmlElement("AchievementRewards")] public AchievementRewards AchievementRewards;
    [XmlElement("BlitzList")] public BlitzList BlitzList;
    [XmlElement("BracketTournaments")] public BracketTournaments BracketTournaments;
    [XmlElement("ConsumablePacks")] public ConsumablePacks ConsumablePacks;
    [XmlElement("Consumables")] public Consumables Consumables;
    [XmlElement("DraftPicks")] public DraftPicks DraftPicks;
    [XmlElement("EndOfGameRewardPayoffMappings")] public EndOfGameRewardPayoffMappings EndOfGameRewardPayoffMappings;
    [XmlElement("FirstDayRewardList")] public FirstDayRewardList FirstDayRewardList;
    [XmlElement("FranchisePlayers")] public FranchisePlayers FranchisePlayers;
    [XmlElement("FreeAgentCosts")] public FreeAgentCosts FreeAgentCosts;
    [XmlElement("HardCurrencyPacks")] public HardCurrencyPacks HardCurrencyPacks;
    [XmlElement("ItemSales")] public ItemSales ItemSales;
    [XmlElement("LeaderboardRewards")] public LeaderboardRewards LeaderboardRewards;
    [XmlElement("LeagueConfigs")] public LeagueConfigs LeagueConfigs;
    [XmlElement("LocalNotificationConfig")] public LocalNotificationConfig LocalNotificationConfig;
    [XmlElement("LoginStreakDays")] public LoginStreakDays LoginStreakDays;
    [XmlElement("MiscAppConfig")] public MiscAppConfig MiscAppConfig;
    [XmlElement("MoneyTree")] public MoneyTree MoneyTree;
    [XmlElement("MultiDraft")] public MultiDraft MultiDraft;
    [XmlElement("PlayerPack")] public PlayerPack PlayerPack;
    [XmlElement("PlayoffRosters")] public PlayoffRosters PlayoffRosters;
    [XmlElement("PrimeBoosts")] public PrimeBoosts PrimeBoosts;
    [XmlElement("PrimeEventsList")] public PrimeEventsList PrimeEventsList;
    [XmlElement("ProgressionDivisions")] public ProgressionDivisions ProgressionDivisions;
    [XmlElement("RewardPayoffTables")] public RewardPayoffTables RewardPayoffTables;
    [XmlElement("Sets")] public SetsData Sets;
    /// <summary>
    /// Soft currency packs are read into the same HardCurrencyPacks type as the HardCurrencyPacks
    /// field above, so both lists have one element shape.
    /// </summary>
    [XmlElement("SoftCurrencyPacks")] public HardCurrencyPacks SoftCurrencyPacks;
    [XmlElement("SpecialtyPacks")] public SpecialtyPacks SpecialtyPacks;
    [XmlElement("TieredSpenderEvents")] public TieredSpenderEvents TieredSpenderEvents;
    /// <summary>
    /// A full UserData carried in the configuration, separate from the user's own saved data.
    /// </summary>
    [XmlElement("TutorialUserData")] public UserData TutorialUserData;
    [XmlElement("UniformCosts")] public UniformCosts UniformCosts;
    [XmlElement("Uniforms")] public Uniforms Uniforms;
    [XmlElement("UpgradeCosts")] public UpgradeCosts UpgradeCosts;
    [XmlElement("Upgrades")] public Upgrades Upgrades;

    /// <summary>
    /// The draft pick with that ID, or null.
    /// </summary>
    public DraftPick GetDraftPick(string id)
    {
        // Delegates to the DraftPicks catalog, so a file without a DraftPicks element makes this
        // throw NullReferenceException; what an unknown ID yields is FindByID's rule.
        return DraftPicks.FindByID(id);
    }
}
