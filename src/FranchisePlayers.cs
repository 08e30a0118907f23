using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("FranchisePlayers")]
public class FranchisePlayers
{
    [XmlElement("FranchisePlayer")]
    public FranchisePlayer[] Items = new FranchisePlayer[0];

    /// <summary>
    /// The gold price of each franchise roster slot, by the number of slots already unlocked.
    /// </summary>
    [XmlArray("HardCurrencyCost")]
    [XmlArrayItem("Cost")]
    public int[] HardCurrencyCost = new int[0];

    /// <summary>
    /// The franchise player with that player ID, or null (also for a null ID).
    /// </summary>
    public FranchisePlayer GetByID(string id)
    {
        return Array.Find(Items, player => player.ID == id);
    }
}
