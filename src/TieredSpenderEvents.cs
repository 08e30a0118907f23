using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("TieredSpenderEvents")]
public class TieredSpenderEvents
{
    [XmlElement("TieredSpenderEvent")]
    public List<TieredSpenderEvent> Items = new List<TieredSpenderEvent>();

    public TieredSpenderEvent GetByID(string id)
    {
        return Items.Find(item => item.ID == id);
    }

    /// <summary>
    /// The first dated (not personal) event running at that time, start inclusive and end
    /// exclusive, or null.
    /// </summary>
    public TieredSpenderEvent GetActiveForDate(DateTime date)
    {
        return Items.Find(item => !item.PersonalEvent && item.EventStartDate <= date && date < item.EventEndDate);
    }

    public TieredSpenderEvent GetActiveForRightNow()
    {
        return GetActiveForDate(AppManager.Instance.CurrentDateTime());
    }
}
