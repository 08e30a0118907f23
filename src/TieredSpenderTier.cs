using System;
using System.Xml.Serialization;

/// <summary>
/// A tier of a spending event: the gold the user must have spent in the event to unlock its
/// rewards.
/// </summary>
[Serializable]
[XmlType("TieredSpenderTier")]
public class TieredSpenderTier
{
    [XmlAttribute("GoldNeededForReward")] public int GoldNeededForReward { get; set; }

    [XmlElement("Reward")]
    public RewardData[] Rewards;

    public bool HasSpentEnoughGoldForRewards(int goldSpent)
    {
        return goldSpent >= GoldNeededForReward;
    }
}
