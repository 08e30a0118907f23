/*
 * Handles a start-game step that asks for a nickname or an email. Setup stores the callback and
 * fills the texts and icon. The button swaps the label, description and button for the input
 * field. Submitting passes the text to the callback, or restores the first view if the text is
 * empty. With the bypass flag set, the button calls the callback at once with an empty string and
 * skips input.
 */
using UnityEngine;

public class StartNewGameNicknameOrEmail : MonoBehaviour {

    public GameObject InputObject;
    public UIInput InputField;
    public GameObject LabelObject;
    public UILabel LabelField;

    public GameObject Icons;
    public GameObject EmailIcon;
    public GameObject NicknameIcon;

    public GameObject StartButton;

    public UILabel LabelDescription;

    private System.Action<string> _callback;
    private bool _bBypassNormalFunctionalityForEmailLogin;

    /// <summary>
    /// Setup must run before OnButtonClick or OnSubmit, because both call _callback.
    /// </summary>
    public void Setup(string labelText, string descriptionText, bool bNickname, bool bBypassNormalFunctionalityForEmailLogin, System.Action<string> callback) {
        _callback = callback;
        _bBypassNormalFunctionalityForEmailLogin = bBypassNormalFunctionalityForEmailLogin;

        if (LabelField != null) {
            LabelField.text = labelText;
        }

        if (LabelDescription != null) {
            LabelDescription.text = descriptionText;
        }       

        if (EmailIcon != null) {
            // Exactly one of the two icons ends up active, chosen by bNickname.
            EmailIcon.SetActive(!bNickname);
        }

        if (NicknameIcon != null) {
            NicknameIcon.SetActive(bNickname);
        }
    }

    public void OnButtonClick() {
        if (_bBypassNormalFunctionalityForEmailLogin == true) {
            // special command due to facebook issue
            _callback(string.Empty);
            return;
        }

        InputObject.SetActive(true);
		// Setting selected gives the input field keyboard focus right away.
		InputField.selected = true; 

        LabelObject.SetActive(false);
        LabelDescription.gameObject.SetActive(false);

        StartButton.SetActive(false);
    }

    public void CancelInputAction() {
        InputObject.SetActive(false);
        LabelObject.SetActive(true);
        LabelDescription.gameObject.SetActive(true);

        // The text is cleared so the next opening starts empty.
        InputField.text = string.Empty;

        StartButton.SetActive(true);
    }

    public void OnSubmit() {
        // Empty input behaves like cancel, so this path never passes an empty string to the
        // callback.
        if (string.IsNullOrEmpty(InputField.text)) {            
            CancelInputAction();            
        } else {
            _callback(InputField.text);
        }
    }
}
