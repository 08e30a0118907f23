using System;
using System.Globalization;
using System.Xml.Serialization;

/// <summary>
/// A spending event: while it runs, gold the user spends climbs its tiers (index 0 up, thresholds
/// ascending). A personal event starts per user instead of on its dates. The dates are written
/// in the data as UTC date texts (the proxies, shown as they are).
/// </summary>
[Serializable]
[XmlType("TieredSpenderEvent")]
public class TieredSpenderEvent
{
    [XmlAttribute("ID")] public string ID { get; set; }
    [XmlAttribute("Name")] public string Name { get; set; }
    [XmlAttribute("PersonalEvent")] public bool PersonalEvent { get; set; }
    [XmlAttribute("EventStartDate")] public string EventStartDateProxy { get; set; }
    [XmlAttribute("EventEndDate")] public string EventEndDateProxy { get; set; }

    [XmlElement("Tier")]
    public TieredSpenderTier[] Tiers = new TieredSpenderTier[0];

    [XmlIgnore]
    public DateTime EventStartDate { get { return ParseDate(EventStartDateProxy); } }

    [XmlIgnore]
    public DateTime EventEndDate { get { return ParseDate(EventEndDateProxy); } }

    /// <summary>
    /// An unset date reads as DateTime.MinValue.
    /// </summary>
    static DateTime ParseDate(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return DateTime.MinValue;
        }
        return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
    }

    public int GetTotalTiers()
    {
        return Tiers.Length;
    }

    /// <summary>
    /// The tier at that index, or null outside the tiers.
    /// </summary>
    public TieredSpenderTier GetTierByIndex(int index)
    {
        return index >= 0 && index < Tiers.Length ? Tiers[index] : null;
    }

    /// <summary>
    /// The rewards of the tier at that index, or null.
    /// </summary>
    public RewardData[] GetRewardsForTier(int index)
    {
        TieredSpenderTier tier = GetTierByIndex(index);
        return tier == null ? null : tier.Rewards;
    }

    /// <summary>
    /// The highest tier the gold spent unlocks, -1 below the first.
    /// </summary>
    public int GetTierIndexBasedOnSpentCurrency(int goldSpent)
    {
        int index = -1;
        for (int i = 0; i < Tiers.Length && Tiers[i].HasSpentEnoughGoldForRewards(goldSpent); i++)
        {
            index = i;
        }
        return index;
    }

    /// <summary>
    /// How far the gold spent has come from the previous tier's threshold (0 for the first tier) to
    /// this tier's: 0.5 halfway. Not clamped: below the band it is negative, past it above 1.
    /// </summary>
    public float GetNormalizedPercentForTier(int index, int goldSpent)
    {
        TieredSpenderTier tier = GetTierByIndex(index);
        if (tier == null)
        {
            return 0f;
        }
        int previous = index > 0 ? Tiers[index - 1].GoldNeededForReward : 0;
        int band = tier.GoldNeededForReward - previous;
        if (band <= 0)
        {
            return goldSpent >= tier.GoldNeededForReward ? 1f : 0f;
        }
        return (float)(goldSpent - previous) / band;
    }

    /// <summary>
    /// GetNormalizedPercentForTier held between 0 and 1.
    /// </summary>
    public float GetPercentProgressForTier(int index, int goldSpent)
    {
        return Math.Min(1f, Math.Max(0f, GetNormalizedPercentForTier(index, goldSpent)));
    }

    /// <summary>
    /// The gold spent as a share of the tier's whole threshold (from 0), between 0 and 1.
    /// </summary>
    public float GetAbsoluteProgress(int goldSpent, int index)
    {
        TieredSpenderTier tier = GetTierByIndex(index);
        if (tier == null || tier.GoldNeededForReward <= 0)
        {
            return 1f;
        }
        return Math.Min(1f, Math.Max(0f, (float)goldSpent / tier.GoldNeededForReward));
    }
}
