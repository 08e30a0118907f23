using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("LeaderboardRewards")]
public class LeaderboardRewards
{
    [XmlElement("LeaderboardReward")]
    public List<LeaderboardReward> Items = new List<LeaderboardReward>();

    /// <summary>
    /// The prizes of one leaderboard and scope, in file order.
    /// </summary>
    public List<LeaderboardReward> GetForLeaderboard(string leaderboard, ELeaderboardScope scope)
    {
        return Items.FindAll(item => item.Leaderboard == leaderboard && item.Scope == scope);
    }

    /// <summary>
    /// The prize for a final place: a reward whose place range holds it, else the first whose
    /// percentile bound the percentile is within; null when the place earns nothing.
    /// </summary>
    public LeaderboardReward GetByPlace(string leaderboard, ELeaderboardScope scope, int place, long percentile)
    {
        List<LeaderboardReward> rewards = GetForLeaderboard(leaderboard, scope);
        LeaderboardReward byPlace = rewards.Find(item => item.MaxPlace > 0 && item.MinPlace <= place && place <= item.MaxPlace);
        if (byPlace != null)
        {
            return byPlace;
        }
        return rewards.Find(item => item.MaxPercentile > 0 && percentile <= item.MaxPercentile);
    }
}
