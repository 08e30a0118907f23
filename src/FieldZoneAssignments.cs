using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which field zone each defender covers on the current play. The field beyond the line of
/// scrimmage is cut into three columns (left, middle, right of the ball) and three depths, named by
/// the zone assignment that covers them: CoverFieldZoneRun (short), CoverFieldZoneMediumPass and
/// CoverFieldZoneDeepPass. A zone can have several defenders, or none.
/// </summary>
public class FieldZoneAssignments
{
    public const int iColumnLeft = 0;
    public const int iColumnMiddle = 1;
    public const int iColumnRight = 2;

    /// <summary>
    /// Columns sit this far to each side of the ball, and the middle column spans half of it to
    /// each side. Example: a ball at x 26.67 puts the left column's center at 14.67.
    /// </summary>
    public const float fColumnSpacing = 12.0f;
    public const float fRunZoneDepth = 4.0f;
    public const float fMediumZoneDepth = 11.0f;
    public const float fDeepZoneDepth = 22.0f;

    /// <summary>
    /// Zone centers stay this far inside the sidelines (the field is 53.33 wide) and no deeper than
    /// the back of the end zone less this margin (110 - 2).
    /// </summary>
    const float fSidelineMargin = 3.0f;
    const float fFieldWidth = 53.333332f;
    const float fDeepestZ = 108.0f;

    class Zone
    {
        public EAssignmentType zoneType;
        public int iColumn;
    }

    readonly Dictionary<EOnFieldDefensivePosition, Zone> zonesByDefender = new Dictionary<EOnFieldDefensivePosition, Zone>();

    /// <summary>
    /// Forgets every zone of the previous play.
    /// </summary>
    public void ClearFieldZoneAssignmentsForNewPlay()
    {
        zonesByDefender.Clear();
    }

    /// <summary>
    /// Gives the defender the zone, replacing any zone he had.
    /// </summary>
    public void AssignDefenderToZone(EOnFieldDefensivePosition defender, EAssignmentType zoneType, int iColumn)
    {
        Zone zone = new Zone();
        zone.zoneType = zoneType;
        zone.iColumn = Mathf.Clamp(iColumn, iColumnLeft, iColumnRight);
        zonesByDefender[defender] = zone;
    }

    /// <summary>
    /// False for a defender with no zone (a pass rusher or blitzer).
    /// </summary>
    public bool GetZoneForDefender(EOnFieldDefensivePosition defender, out EAssignmentType zoneType, out int iColumn)
    {
        Zone zone;
        if (zonesByDefender.TryGetValue(defender, out zone))
        {
            zoneType = zone.zoneType;
            iColumn = zone.iColumn;
            return true;
        }
        zoneType = EAssignmentType.None;
        iColumn = iColumnMiddle;
        return false;
    }

    /// <summary>
    /// How many defenders cover the zone.
    /// </summary>
    public int GetNumberOfDefendersInZone(EAssignmentType zoneType, int iColumn)
    {
        int iCount = 0;
        foreach (Zone zone in zonesByDefender.Values)
        {
            if (zone.zoneType == zoneType && zone.iColumn == iColumn)
            {
                iCount++;
            }
        }
        return iCount;
    }

    /// <summary>
    /// The column that a spot at x falls in, for a ball at fXLineOfScrimmage: the middle column
    /// spans half the spacing to each side of the ball.
    /// </summary>
    public static int GetColumnForX(float x, float fXLineOfScrimmage)
    {
        float fDelta = x - fXLineOfScrimmage;
        if (fDelta < -fColumnSpacing * 0.5f)
        {
            return iColumnLeft;
        }
        if (fDelta > fColumnSpacing * 0.5f)
        {
            return iColumnRight;
        }
        return iColumnMiddle;
    }

    /// <summary>
    /// The middle of the zone on the field, at ground level, for the given line of scrimmage.
    /// </summary>
    public static Vector3 GetZoneCenter(EAssignmentType zoneType, int iColumn, float fXLineOfScrimmage, float fZLineOfScrimmage)
    {
        float fDepth;
        switch (zoneType)
        {
            case EAssignmentType.CoverFieldZoneDeepPass:
                fDepth = fDeepZoneDepth;
                break;
            case EAssignmentType.CoverFieldZoneMediumPass:
                fDepth = fMediumZoneDepth;
                break;
            default:
                fDepth = fRunZoneDepth;
                break;
        }

        float x = fXLineOfScrimmage + (iColumn - iColumnMiddle) * fColumnSpacing;
        x = Mathf.Clamp(x, fSidelineMargin, fFieldWidth - fSidelineMargin);
        float z = Mathf.Min(fZLineOfScrimmage + fDepth, fDeepestZ);
        return new Vector3(x, 0.0f, z);
    }
}
