using UnityEngine;

/// <summary>
/// A three line notice of a score change (who scored, how, the new score). The HUD brings it in
/// and dismisses it through its controller, which its prefab must carry.
/// </summary>
public class DialogUpdatedScore : UIDialog
{
    public UILabel Text1Label;
    public UILabel Text2Label;
    public UILabel Text3Label;

    public void SetText(string text1, string text2, string text3)
    {
        ScreenUtil.SafeSetText(Text1Label, text1);
        ScreenUtil.SafeSetText(Text2Label, text2);
        ScreenUtil.SafeSetText(Text3Label, text3);
    }
}
