using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The leaderboard groups users are ranked in, by how many top finishes they have had: a user is in
/// the highest level whose MinTopFinishes they reach.
/// </summary>
[Serializable]
[XmlType("LeaderboardLevels")]
public class LeaderboardLevels
{
    [XmlElement("Level")]
    public List<Level> Items = new List<Level>();

    [Serializable]
    public class Level
    {
        [XmlAttribute("Name")] public string Name { get; set; }
        [XmlAttribute("MinTopFinishes")] public int MinTopFinishes { get; set; }
    }

    /// <summary>
    /// The name of the user's group; empty when no level is reached.
    /// </summary>
    public string GetLevelForUser(int topFinishes)
    {
        Level best = null;
        foreach (Level level in Items)
        {
            if (topFinishes >= level.MinTopFinishes && (best == null || level.MinTopFinishes > best.MinTopFinishes))
            {
                best = level;
            }
        }
        return best == null ? string.Empty : best.Name;
    }
}
