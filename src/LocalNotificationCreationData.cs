using System;
using System.Xml.Serialization;
using Zenmetor.Localization;

/// <summary>
/// How one kind of local notification is made: its text, its priority when the scheduler must
/// drop one, and its delay after the event that schedules it.
/// </summary>
[Serializable]
[XmlType("LocalNotificationCreationData")]
public class LocalNotificationCreationData
{
    /// <summary>
    /// The kinds of local notification; the scheduler stores them by number, so the order is kept.
    /// </summary>
    public enum LocalNotificationType
    {
        None,
        FirstDayReward,
        FullEnergy,
        NewUserEngagement
    }

    [XmlAttribute("Type")] public LocalNotificationType Type { get; set; }
    [XmlAttribute("Priority")] public int Priority { get; set; }
    [XmlAttribute("ScheduledOffsetSeconds")] public double ScheduledOffsetSeconds { get; set; }

    /// <summary>
    /// The text key; "{0}" in it takes the name of the reward the notification promises.
    /// </summary>
    [XmlAttribute("AlertBody")] public string AlertBody { get; set; }

    /// <summary>
    /// The localized text; a first-day reward as source fills in the reward's name.
    /// </summary>
    public string CreateAlertBody(object sourceData)
    {
        string text = Strings.GetString(AlertBody);
        FirstDayReward firstDayReward = sourceData as FirstDayReward;
        if (firstDayReward != null && firstDayReward.Reward != null)
        {
            text = string.Format(text, firstDayReward.Reward.GetNameFromQuantityTypeAndID());
        }
        return text;
    }
}
