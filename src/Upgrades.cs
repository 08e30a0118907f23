/*
 * Holds the coaching upgrades read from XML and finds the first one of a given category, or null
 * when there is none.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("Upgrades")]
public class Upgrades
{
    [XmlElement("Upgrade")]
    public List<Upgrade> Items = new List<Upgrade>();

    public Upgrade GetByCategory(EUpgradeCategory category)
    {
        return Items.Find(upgrade => upgrade.Category == category);
    }
}
