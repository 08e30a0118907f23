/*
 * The prime boosts read from XML, one item per boost element, found by ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("PrimeBoosts")]
public class PrimeBoosts
{
    [XmlElement("PrimeBoost")]
    public List<PrimeBoost> Items = new List<PrimeBoost>();

    public PrimeBoost GetByID(string id)
    {
        // Null when no boost has that ID.
        return Items.Find(boost => boost.ID == id);
    }
}
