using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The names of the leaderboards whose prize the user has collected.
/// </summary>
[Serializable]
[XmlType("LeaderboardRewardsClaimed")]
public class LeaderboardRewardsClaimed : Serializable<LeaderboardRewardsClaimed>
{
    [XmlElement("Leaderboard")]
    public List<string> Claimed = new List<string>();

    public void RecordRewardClaimed(string leaderboardName)
    {
        if (!Claimed.Contains(leaderboardName))
        {
            Claimed.Add(leaderboardName);
        }
    }

    public bool RewardIsClaimed(string leaderboardName)
    {
        return Claimed.Contains(leaderboardName);
    }
}
