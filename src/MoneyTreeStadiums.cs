/*
 * Holds the configured stadium investments, one per MoneyTreeStadium element, and finds one by its
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("MoneyTreeStadiums")]
public class MoneyTreeStadiums
{
    [XmlElement("MoneyTreeStadium")]
    public List<MoneyTreeStadium> Items = new List<MoneyTreeStadium>();

    public MoneyTreeStadium GetMoneyTreeStadiumByID(string id)
    {
        // First stadium whose ID matches exactly, case included; null when none matches.
        return Items.Find(stadium => stadium.ID == id);
    }
}
