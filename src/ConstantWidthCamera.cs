using UnityEngine;

/// <summary>
/// The HUD's virtual screen: it is always the same number of UI units wide, and as high as the
/// screen's shape makes it.
/// </summary>
public static class ConstantWidthCamera
{
    /// <summary>
    /// The width in UI units.
    /// </summary>
    public static float Width
    {
        get { return 1280.0f; }
    }

    /// <summary>
    /// The height in UI units: the width scaled by the screen's height over its width.
    /// </summary>
    public static float Height
    {
        get { return Width * Screen.height / Screen.width; }
    }
}
