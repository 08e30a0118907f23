/*
 * Keeps two maps from achievement ID to level, one for unlocked levels and one for collected ones,
 * both saved as XML elements. The getters return the enum's default value for an ID with no entry,
 * and the setters add or replace entries.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Per achievement ID, the highest level the user has unlocked and the highest whose reward they
/// collected.
/// </summary>
[Serializable]
[XmlType("UserAchievementData")]
public class UserAchievementData : Serializable<UserAchievementData>
{
    [XmlElement("Unlocked")]
    public SerializableDictionary<int, EUserAchievementLevel> Unlocked = new SerializableDictionary<int, EUserAchievementLevel>();

    [XmlElement("Collected")]
    public SerializableDictionary<int, EUserAchievementLevel> Collected = new SerializableDictionary<int, EUserAchievementLevel>();

    public EUserAchievementLevel GetLevelUnlocked(int achievementID)
    {
        EUserAchievementLevel level;
        // On a missing ID, TryGetValue leaves level at default, so an achievement never unlocked
        // reads as level zero.
        Unlocked.TryGetValue(achievementID, out level);
        return level;
    }

    public void SetLevelUnlocked(int achievementID, EUserAchievementLevel level)
    {
        Unlocked[achievementID] = level;
    }

    public EUserAchievementLevel GetLevelCollected(int achievementID)
    {
        EUserAchievementLevel level;
        Collected.TryGetValue(achievementID, out level);
        return level;
    }

    public void SetLevelCollected(int achievementID, EUserAchievementLevel level)
    {
        // Stores the level as given and replaces any earlier entry without comparing the two.
        Collected[achievementID] = level;
    }
}
