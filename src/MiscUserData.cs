/*
 * Holds flags, counters and times with no logic of their own. Each property is an XML attribute,
 * so a new one needs a public getter and setter to be saved. LoginStreakInfoItem reads the two
 * login bonus values every frame to count down to the next collectable day.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// The user's assorted progress flags and counters (tutorial, first draft picks, login bonus,
/// blitz winnings, purchases, personal spending event), saved as the "MiscUserData" attribute.
/// </summary>
[Serializable]
[XmlType("MiscUserData")]
public class MiscUserData : Serializable<MiscUserData>
{
    [XmlAttribute] public bool HasTriedTutorial { get; set; }
    [XmlAttribute] public DateTime TutorialFinishedTime { get; set; }
    [XmlAttribute] public bool HasTriedABonusGame { get; set; }
    [XmlAttribute] public int TurnsPlayed { get; set; }

    [XmlAttribute] public bool HasOpenedAnyDraftPick { get; set; }
    [XmlAttribute] public bool HasOpenedAnyLowEndDraftPick { get; set; }
    [XmlAttribute] public bool HasOpenedAPremiumCurrencyDraftPick { get; set; }
    [XmlAttribute] public bool HasGottenFirstTimeSpenderDraftPick { get; set; }
    [XmlAttribute] public int FirstFewDraftPickCounter { get; set; }
    [XmlAttribute] public int FirstFewHardCurrencyDraftPickCounter { get; set; }
    [XmlAttribute] public bool HasGottenFranchisePlayer { get; set; }

    /// <summary>
    /// The next bonus opens at this time plus LoginBonusDaysSoFar + 1 days. For example, a streak
    /// started Monday at noon with 2 days so far opens Thursday at noon. Until then the row shows a
    /// countdown, and after that it shows nothing.
    /// </summary>
    [XmlAttribute] public DateTime LoginBonusStartTime { get; set; }
    [XmlAttribute] public int LoginBonusDaysSoFar { get; set; }
    [XmlAttribute] public bool HasScheduledFirstDayNotification { get; set; }

    [XmlAttribute] public int TotalBlitzWinnings { get; set; }
    [XmlAttribute] public int TotalBlitzSoftWinnings { get; set; }
    [XmlAttribute] public int DeltaBlitzWinnings { get; set; }
    [XmlAttribute] public int TopFinishesLeaderboards { get; set; }

    [XmlAttribute] public bool TonOfGoldPurchased { get; set; }
    [XmlAttribute] public bool HeapOfGoldPurchased { get; set; }
    [XmlAttribute] public bool MultiDraftPickPackPurchased { get; set; }

    [XmlAttribute] public string PersonalTieredSpenderEventID { get; set; }
    [XmlAttribute] public DateTime PersonalTieredSpenderEventEndTime { get; set; }
}
