using System;
using System.Xml.Serialization;

/// <summary>
/// The daily bonus of one day of a login streak: Quantity of the reward named by Reward (a
/// RewardType name). Days marked ShortTermGoal are the milestones shown after the next days.
/// </summary>
[Serializable]
[XmlType("LoginStreakDay")]
public class LoginStreakDay
{
    [XmlAttribute("Day")] public int Day { get; set; }
    [XmlAttribute("Reward")] public string Reward { get; set; }
    [XmlAttribute("Quantity")] public int Quantity { get; set; }
    [XmlAttribute("ShortTermGoal")] public bool ShortTermGoal { get; set; }

    /// <summary>
    /// The reward's type; a name that is no RewardType gives Nothing.
    /// </summary>
    public RewardType GetRewardTypeFromReward()
    {
        RewardType rewardType;
        if (EnumUtils.stringToEnum<RewardType>(Reward, out rewardType))
        {
            return rewardType;
        }
        return RewardType.Nothing;
    }
}
