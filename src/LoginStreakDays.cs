using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("LoginStreakDays")]
public class LoginStreakDays
{
    [XmlElement("LoginStreakDay")]
    public List<LoginStreakDay> Items = new List<LoginStreakDay>();

    public LoginStreakDay GetByDay(int day)
    {
        return Items.Find(item => item.Day == day);
    }

    /// <summary>
    /// The last day of the streak (0 when no days are configured).
    /// </summary>
    public int FinalDay()
    {
        int final = 0;
        foreach (LoginStreakDay item in Items)
        {
            final = Math.Max(final, item.Day);
        }
        return final;
    }

    /// <summary>
    /// The first short-term goal day after the given day, or null when none follows.
    /// </summary>
    public LoginStreakDay GetNextPossibleShortTermGoalAfterDay(int day)
    {
        LoginStreakDay next = null;
        foreach (LoginStreakDay item in Items)
        {
            if (item.ShortTermGoal && item.Day > day && (next == null || item.Day < next.Day))
            {
                next = item;
            }
        }
        return next;
    }
}
