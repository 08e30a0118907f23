/*
 * Holds the configured endorsement deals, one per MoneyTreeEndorsement element, and finds a deal
 * by its ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("MoneyTreeEndorsements")]
public class MoneyTreeEndorsements
{
    [XmlElement("MoneyTreeEndorsement")]
    public List<MoneyTreeEndorsement> Items = new List<MoneyTreeEndorsement>();

    public MoneyTreeEndorsement GetMoneyTreeEndorsementByID(string id)
    {
        // First deal whose ID matches exactly, case included; null when none matches.
        return Items.Find(endorsement => endorsement.ID == id);
    }
}
