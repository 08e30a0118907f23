using System;
using System.Xml.Serialization;

/// <summary>
/// The reward a first-day local notification promises, keyed by the notification type's name.
/// </summary>
[Serializable]
[XmlType("FirstDayReward")]
public class FirstDayReward
{
    [XmlAttribute("ID")] public string ID { get; set; }

    [XmlElement("Reward")]
    public RewardData Reward;
}
