using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("ProgressionDivisions")]
public class ProgressionDivisions
{
    [XmlElement("ProgressionDivision")]
    public List<ProgressionDivision> Items = new List<ProgressionDivision>();

    /// <summary>
    /// The division of that rank, or null.
    /// </summary>
    public ProgressionDivision getByRank(int rankID)
    {
        return Items.Find(division => division.RankID == rankID);
    }

    /// <summary>
    /// The highest division rank (the top division); -1 when none is configured.
    /// </summary>
    public int getMaxDivisionRank()
    {
        int max = -1;
        foreach (ProgressionDivision division in Items)
        {
            max = Math.Max(max, division.RankID);
        }
        return max;
    }
}
