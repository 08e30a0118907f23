using System;
using System.Xml.Serialization;

/// <summary>
/// A coaching upgrade: each level improves its category by PctImprovementPerLevel percent.
/// </summary>
[Serializable]
[XmlType("Upgrade")]
public class Upgrade
{
    [XmlAttribute("Category")] public EUpgradeCategory Category { get; set; }
    [XmlAttribute("Name")] public string Name { get; set; }
    [XmlAttribute("Description")] public string Description { get; set; }
    [XmlAttribute("ImprovementDescription")] public string ImprovementDescription { get; set; }
    [XmlAttribute("PctImprovementPerLevel")] public int PctImprovementPerLevel { get; set; }
}
