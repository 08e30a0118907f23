/*
 * Writes a date range into its label as start, spaced dash, end.
 */
using UnityEngine;

public class PriorRankingHeaderItem : MonoBehaviour
{
    public UILabel Dates;

    public void Set(string startDate, string endDate)
    {
        if (Dates != null)
        {
            Dates.text = startDate + " - " + endDate;
        }
    }
}
