using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("ConsumablePacks")]
public class ConsumablePacks
{
    [XmlElement("ConsumablePack")]
    public List<ConsumablePack> Items = new List<ConsumablePack>();

    /// <summary>
    /// The packs of one consumable category in the loaded configuration, in file order.
    /// </summary>
    public static List<ConsumablePack> GetConsumablePacksForAGivenCategory(string category)
    {
        return AppManager.Instance.Configuration.ConsumablePacks.Items.FindAll(pack => pack.Category == category);
    }
}
