using System;
using System.Xml.Serialization;

namespace DataContracts
{
    /// <summary>
    /// A fixed set offered to users whose average team rating is in [Min, Max).
    /// </summary>
    [Serializable]
    [XmlType("PredefinedSet")]
    public class PredefinedSet
    {
        [XmlAttribute("RequiredAverageTeamRatingMin")] public float RequiredAverageTeamRatingMin { get; set; }
        [XmlAttribute("RequiredAverageTeamRatingMax")] public float RequiredAverageTeamRatingMax { get; set; }

        [XmlElement("SetDetail")]
        public PredefinedSetDetail SetDetail;
    }
}
