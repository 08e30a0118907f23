using System;
using System.Xml.Serialization;

namespace DataContracts
{
    /// <summary>
    /// A rule for generating sets for users whose average team rating is in [Min, Max): the rating
    /// levels of the players (one detail picked at random) and the chances of including players the
    /// user already has.
    /// </summary>
    [Serializable]
    [XmlType("DynamicSet")]
    public class DynamicSet
    {
        [XmlAttribute("RequiredAverageTeamRatingMin")] public float RequiredAverageTeamRatingMin { get; set; }
        [XmlAttribute("RequiredAverageTeamRatingMax")] public float RequiredAverageTeamRatingMax { get; set; }
        [XmlAttribute("ChanceToIncludeInactivePlayer")] public float ChanceToIncludeInactivePlayer { get; set; }
        [XmlAttribute("ChanceToIncludeActivePlayer")] public float ChanceToIncludeActivePlayer { get; set; }

        [XmlElement("SetDetail")]
        public DynamicSetDetail[] SetDetails = new DynamicSetDetail[0];
    }
}
