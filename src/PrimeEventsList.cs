/*
 * The prime events read from XML, found by ID or chosen by the app's current time. Events with
 * invalid dates are skipped.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("PrimeEventsList")]
public class PrimeEventsList
{
    [XmlElement("PrimeEventConfig")]
    public List<PrimeEventConfig> Items = new List<PrimeEventConfig>();

    public PrimeEventConfig GetByID(string id)
    {
        return Items.Find(item => item.ID == id);
    }

    /// <summary>
    /// The event running now, else the next one to start; null when every event is over.
    /// </summary>
    public PrimeEventConfig GetNextActive()
    {
        DateTime now = AppManager.Instance.CurrentDateTime();
        PrimeEventConfig next = null;
        foreach (PrimeEventConfig item in Items)
        {
            // An event whose end equals now counts as over.
            if (!item.DatesAreValid || item.EventEndDate <= now)
            {
                continue;
            }
            // Returns on the first started event, so list order decides between overlapping
            // events.
            if (item.EventStartDate <= now)
            {
                return item;
            }
            // The strict comparison keeps the earlier listed event when two share a start date.
            if (next == null || item.EventStartDate < next.EventStartDate)
            {
                next = item;
            }
        }
        return next;
    }
}
