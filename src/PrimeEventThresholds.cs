using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A prime event's points thresholds in ascending order, index 0 first.
/// </summary>
[Serializable]
[XmlType("PrimeEventThresholds")]
public class PrimeEventThresholds
{
    [XmlElement("Threshold")]
    public List<PrimeEventThreshold> Thresholds = new List<PrimeEventThreshold>();

    /// <summary>
    /// The threshold at that index, or null outside the list.
    /// </summary>
    public PrimeEventThreshold GetThresholdForIndex(int index)
    {
        return index >= 0 && index < Thresholds.Count ? Thresholds[index] : null;
    }

    /// <summary>
    /// The highest threshold the points reach, -1 below the first.
    /// </summary>
    public int GetThresholdIndex(int points)
    {
        int index = -1;
        for (int i = 0; i < Thresholds.Count && points >= Thresholds[i].Points; i++)
        {
            index = i;
        }
        return index;
    }

    /// <summary>
    /// How far the points have come from the previous threshold (0 for the first) to this one: 0.5
    /// halfway. Not clamped.
    /// </summary>
    public float GetNormalizedPercentForThreshold(int index, int points)
    {
        PrimeEventThreshold threshold = GetThresholdForIndex(index);
        if (threshold == null)
        {
            return 0f;
        }
        int previous = index > 0 ? Thresholds[index - 1].Points : 0;
        int band = threshold.Points - previous;
        if (band <= 0)
        {
            return points >= threshold.Points ? 1f : 0f;
        }
        return (float)(points - previous) / band;
    }

    /// <summary>
    /// GetNormalizedPercentForThreshold held between 0 and 1.
    /// </summary>
    public float GetPercentProgress(int index, int points)
    {
        return Math.Min(1f, Math.Max(0f, GetNormalizedPercentForThreshold(index, points)));
    }
}
