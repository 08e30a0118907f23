using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("UpgradeCosts")]
public class UpgradeCosts
{
    [XmlElement("UpgradeCost")]
    public List<UpgradeCost> Items = new List<UpgradeCost>();

    /// <summary>
    /// The cost of reaching that level, or null past the highest level.
    /// </summary>
    public UpgradeCost GetByLevel(int level)
    {
        return Items.Find(cost => cost.Level == level);
    }

    /// <summary>
    /// The highest level an upgrade can reach (0 when no costs are configured).
    /// </summary>
    public int GetMaxLevel()
    {
        int max = 0;
        foreach (UpgradeCost cost in Items)
        {
            max = Math.Max(max, cost.Level);
        }
        return max;
    }
}
