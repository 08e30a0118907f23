/*
 * Shows a localized time-expired message, and OnClose runs the stored callback before closing.
 */
using UnityEngine;

public class DialogBlitzTimeExpired : UIDialog
{
    public UILabel timeExpiredLabel;

    private System.Action _handleExpired;
    public void Setup(System.Action handleExpired)
    {

        if (timeExpiredLabel != null)
        {
            timeExpiredLabel.gameObject.SetActive(true);
            // The two sentences are joined with a newline before the lookup, so the whole string
            // is one localization key.
            timeExpiredLabel.text = Zenmetor.Localization.Strings.GetString("Your Time Has Expired!" + "\n" +"You have Lost this Game!");
        }
        _handleExpired = handleExpired;
    }

    private void OnClose()
    {
        if (_handleExpired != null) _handleExpired();
        Close();
    }
}
