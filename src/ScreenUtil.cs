using UnityEngine;

/// <summary>
/// Setters for UI parts that a prefab may leave unassigned: a missing part is skipped.
/// </summary>
public static class ScreenUtil
{
    public static void SafeSetActive(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    public static void SafeSetText(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }

    /// <summary>
    /// Shows the number as text.
    /// </summary>
    public static void SafeSetText(UILabel label, int value)
    {
        SafeSetText(label, value.ToString());
    }
}
