/*
 * A list of first-day rewards read from XML, each looked up by its ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("FirstDayRewardList")]
public class FirstDayRewardList
{
    [XmlElement("FirstDayReward")]
    public List<FirstDayReward> Items = new List<FirstDayReward>();

    public FirstDayReward GetByID(string id)
    {
        // Returns null when no ID matches; with duplicate IDs, the first in list order wins.
        return Items.Find(item => item.ID == id);
    }
}
