using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("FreeAgentCosts")]
public class FreeAgentCosts
{
    [XmlElement("FreeAgentCost")]
    public List<FreeAgentCost> Items = new List<FreeAgentCost>();

    /// <summary>
    /// The cost for that star rating, or null when none is configured.
    /// </summary>
    public FreeAgentCost GetByStarRating(float starRating)
    {
        return Items.Find(cost => cost.StarRating == starRating);
    }
}
