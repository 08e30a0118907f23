using System;
using System.Xml.Serialization;

namespace DataContracts
{
    /// <summary>
    /// The configuration of player sets: the predefined sets offered by team rating, the dynamic
    /// set rules, and how many random and favourite sets a user may hold at once.
    /// </summary>
    [Serializable]
    [XmlType("SetsData")]
    public class SetsData
    {
        [XmlAttribute("MaxRandomUserSets")] public int MaxRandomUserSets { get; set; }
        [XmlAttribute("MaxFavouriteUserSets")] public int MaxFavouriteUserSets { get; set; }

        [XmlElement("PredefinedSet")]
        public PredefinedSet[] PredefinedSetItems = new PredefinedSet[0];

        [XmlElement("DynamicSet")]
        public DynamicSet[] DynamicSetItems = new DynamicSet[0];
    }
}
