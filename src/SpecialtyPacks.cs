using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("SpecialtyPacks")]
public class SpecialtyPacks
{
    [XmlElement("SpecialtyPack")]
    public SpecialtyPack[] Items = new SpecialtyPack[0];

    public SpecialtyPack GetByID(string id)
    {
        return Array.Find(Items, pack => pack.ID == id);
    }

    /// <summary>
    /// The pack tied to the user's current division, or null when none is.
    /// </summary>
    public SpecialtyPack GetDivisionBasedSpecialtyPackToShowNow()
    {
        int division = AppManager.Instance.UserData.UserProgressionData.DivisionRank;
        return Array.Find(Items, pack => pack.DivisionRank >= 0 && pack.DivisionRank == division);
    }
}
