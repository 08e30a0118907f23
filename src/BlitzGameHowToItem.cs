/*
 * Sets the localized text of a how-to-play row and stores a callback; ButtonAction runs it and
 * does nothing when no callback was given. A label that is not assigned is skipped.
 */
using UnityEngine;
using Zenmetor.Localization;

public class BlitzGameHowToItem : MonoBehaviour {

    public UILabel      DescriptionLabel = null;
    public UILabel      ButtonLabel;

    public System.Action _handleButton;

    public void Set(System.Action handleButton)
    {
        _handleButton = handleButton;

        if (DescriptionLabel != null)
            DescriptionLabel.text = Strings.GetString("BLITZ GAME!");

        if (ButtonLabel != null)
            ButtonLabel.text = Strings.GetString("See How to Play");   
    }

    private void ButtonAction()
    {
        if (_handleButton != null)
        {
            _handleButton();
        }
    }
}
