using System;
using System.Xml.Serialization;

/// <summary>
/// The level the user has bought of each coaching upgrade (0 for none).
/// </summary>
[Serializable]
[XmlType("UpgradesOwned")]
public class UpgradesOwned : Serializable<UpgradesOwned>
{
    [XmlElement("Levels")]
    public SerializableDictionary<EUpgradeCategory, int> Levels = new SerializableDictionary<EUpgradeCategory, int>();

    public int GetUpgradeLevel(EUpgradeCategory category)
    {
        int level;
        Levels.TryGetValue(category, out level);
        return level;
    }

    public void SetUpgradeLevel(EUpgradeCategory category, int level)
    {
        Levels[category] = level;
    }
}
