using UnityEngine;

/// <summary>
/// The notice shown while a purchase is with the store. It has no button: the IAP popups manager
/// closes it when the purchase ends.
/// </summary>
public class DialogIAPInProgress : UIDialog
{
    public UILabel TextLabel;

    /// <summary>
    /// Shows text as the notice (the caller's text, already localized).
    /// </summary>
    public void Setup(string text)
    {
        ScreenUtil.SafeSetText(TextLabel, text);
    }
}
