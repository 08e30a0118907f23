/*
 * Looks up the price of a uniform price class by its Type, giving the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("UniformCosts")]
public class UniformCosts
{
    [XmlElement("UniformCost")]
    public List<UniformCost> Items = new List<UniformCost>();

    public UniformCost GetByType(string type)
    {
        return Items.Find(cost => cost.Type == type);
    }
}
