/*
 * Looks up the reward row for an achievement sort category and an achieved level. Get scans the
 * XML-loaded Items and returns the first row whose Group and Level strings both equal the names
 * that the two private helpers map the enum values to.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System;

[System.Serializable]
[XmlTypeAttribute("AchievementRewards")]
public class AchievementRewards : Serializable<AchievementRewards>
{
    [XmlElement("AchievementReward")]
    public AchievementReward[] Items;

    /// <summary>
    /// Returns null when no row matches. If several rows match, the earliest in Items wins because
    /// the loop breaks on the first hit. Example: Expert with Silver picks the first row that has
    /// Group "Expert" and Level "Silver".
    /// </summary>
    public AchievementReward Get(EAchSortCategory achSortCategory, EUserAchievementLevel userAchievementLevel)
    {
        AchievementReward achievementRewardToReturn = null;

        for (int i = 0; i < Items.Length; i++)
        {
            // The && short-circuits, so the level check runs only for rows whose group already
            // matches.
            if (DoesSortCategoryMatchGroupString(achSortCategory, Items[i].Group) &&
                DoesUserAchievementLevelMatchLevelString(userAchievementLevel, Items[i].Level))
            {
                achievementRewardToReturn = Items[i];
                break;
            }
        }

        return achievementRewardToReturn;
    }

    /// <summary>
    /// The string comparison is exact and case-sensitive, so "expert" does not match Expert. A
    /// category with no case here leaves the result false, so no row can match it.
    /// </summary>
    private bool DoesSortCategoryMatchGroupString(EAchSortCategory achSortCat, string strGroup)
    {
        bool bReturnVal = false;

        switch (achSortCat)
        {
            case EAchSortCategory.Beginner:
                {
                    if (strGroup == "Beginner")
                    {
                        bReturnVal = true;
                    }
                }
                break;
            case EAchSortCategory.Advanced:
                {
                    if (strGroup == "Advanced")
                    {
                        bReturnVal = true;
                    }
                }
                break;
            case EAchSortCategory.Expert:
                {
                    if (strGroup == "Expert")
                    {
                        bReturnVal = true;
                    }
                }
                break;
            case EAchSortCategory.Insane:
                {
                    if (strGroup == "Insane")
                    {
                        bReturnVal = true;
                    }
                }
                break;
        }

        return bReturnVal;
    }

    /// <summary>
    /// Same pattern for levels: only Gold, Silver and Bronze have cases, so any other level returns
    /// false and Get returns null for it.
    /// </summary>
    private bool DoesUserAchievementLevelMatchLevelString(EUserAchievementLevel userAchievementLevel, string strLevel)
    {
        bool bReturnVal = false;

        switch (userAchievementLevel)
        {
            case EUserAchievementLevel.Gold:
                {
                    if (strLevel == "Gold")
                    {
                        bReturnVal = true;
                    }
                }
                break;
            case EUserAchievementLevel.Silver:
                {
                    if (strLevel == "Silver")
                    {
                        bReturnVal = true;
                    }
                }
                break;
            case EUserAchievementLevel.Bronze:
                {
                    if (strLevel == "Bronze")
                    {
                        bReturnVal = true;
                    }
                }
                break;
        }

        return bReturnVal;
    }
}
