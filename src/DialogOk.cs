using UnityEngine;

/// <summary>
/// A message with one button; the button closes the dialog, which raises OnClose.
/// </summary>
public class DialogOk : UIDialog
{
    public UILabel textLabel;
    public UILabel buttonLabel;

    public void SetText(string text)
    {
        ScreenUtil.SafeSetText(textLabel, text);
    }

    public void ButtonSetText(string text)
    {
        ScreenUtil.SafeSetText(buttonLabel, text);
    }

    public void OKAction()
    {
        Close();
    }
}
