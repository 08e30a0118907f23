/*
 * Collects a challenge target, either a nickname or an email, and passes it to matchmaking. Set
 * picks the mode and heading, Show clears the error and focuses the input, and ChallengeAction
 * closes the dialog and sends the entered text.
 */
using UnityEngine;

public class DialogChallengeUser : UIDialog {
  public enum ChallengeType {
    NICKNAME,
    EMAIL
  }

  public UILabel label;
  public UILabel ErrorMessage;
  public UIInput inputField;

  private ChallengeType _challengeType;

  public void Set(ChallengeType challengeType) {
    _challengeType = challengeType;

    if (_challengeType == ChallengeType.EMAIL) {
      label.text = "Challenge By Email";
    }
    else if (_challengeType == ChallengeType.NICKNAME) {
      label.text = "Challenge By Nickname";
    }
  }

  public override void Show() {
    base.Show();
    if (ErrorMessage != null) {
      ErrorMessage.text = string.Empty;
    }

    inputField.selected = true;
  }

  public void ChallengeAction() {
    // If the shell manager refuses the click, the dialog stays open and nothing is sent.
    if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1)) {
      return;
    }

    // The dialog is closed before the request goes out, so its outcome is not reported here.
    Close();

    // Empty text still passes this check and is sent as the target.
    if (inputField.text != null) {
      if (_challengeType == ChallengeType.NICKNAME) {
        inputField.type = UIInput.KeyboardType.Default;
        GameActions.MatchmakingActions.ChallengeByNickname(inputField.text);
      }
      else if (_challengeType == ChallengeType.EMAIL) {
        inputField.type = UIInput.KeyboardType.EmailAddress;
        GameActions.MatchmakingActions.ChallengeByEmail(inputField.text);
      }
      else {
        Debug.Log("Unknown challenge type.");
      }
    }
  }

  public void CancelAction() {
    Close();
  }
}
