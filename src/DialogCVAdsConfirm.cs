/*
 * Shows a reward confirmation message and runs a callback, then closes when the button is pressed.
 */
using UnityEngine;

public class DialogCVAdsConfirm : UIDialog {
  System.Action _buttonPressedAction;
  public UILabel TextLabel;

  public void Init(string text, System.Action onAction) {
    _buttonPressedAction = onAction;
    if (TextLabel != null) {
      // The text is appended to a fixed English sentence and is not localized.
      TextLabel.text = "Congratulations! You just earned a " + text;
    }
  }

  public void OnButtonAction()
  {
    if (_buttonPressedAction != null)
    {
      _buttonPressedAction();
    }
    
    Close();
  }
}
