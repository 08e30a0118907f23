/*
 * Lets the user change a password by giving the old one and a new one typed twice.
 * UpdateEmailPasswordAction checks that all three fields are filled and that the two new entries
 * match before calling Persistence.User.ChangePassword. Set must run first, because error messages
 * are enlarged from the label scale recorded there. The server callback dismisses the dialog and
 * shows a notification on success; otherwise it keeps the dialog open with a red message.
 */
using UnityEngine;

public class DialogChangePassword : UIDialog 
{
  public UILabel message;
  /// <summary>
  /// Despite its name, this field holds the old password and is sent as the first argument to
  /// ChangePassword.
  /// </summary>
  public UILabel temporaryPassword;
  public UILabel password;
  public UILabel passwordConfirmation;
 
  private Vector3 v3InitialScale;
 
  public void Set(string text, string email) 
  {
    if(message != null)
    {
      message.text = text;
      message.color = Color.white;
      v3InitialScale = message.transform.localScale;
    }    
  }

  public void UpdateEmailPasswordAction()
  {
    if (temporaryPassword != null && password != null && passwordConfirmation != null)
    {
      // Each error rescales from the saved base, so a base of (1, 1, 1) always becomes (1.5, 1.5,
      // 1), however many times the check fails.
      Vector3 v3Scale = v3InitialScale;
      
      if (string.IsNullOrEmpty(temporaryPassword.text) || string.IsNullOrEmpty(password.text) || string.IsNullOrEmpty(passwordConfirmation.text))
      {
        if(message != null)
        {
          message.text = Zenmetor.Localization.Strings.GetString("Temporary Password, Password and Password Confirmation fields are required");
          message.color = Color.red;
          v3Scale.x *= 1.5f;
          v3Scale.y *= 1.5f;
          message.transform.localScale = v3Scale;
        }
      }
      else if (password.text != passwordConfirmation.text)
      {
        if(message != null)
        {
          message.text = Zenmetor.Localization.Strings.GetString("Password and Password Confirmation do not match");
          message.color = Color.red;
          v3Scale.x *= 1.5f;
          v3Scale.y *= 1.5f;
          message.transform.localScale = v3Scale;
        }
      }
      else
      {
        Persistence.User.ChangePassword(temporaryPassword.text, password.text, 
            delegate(GameServer.ResponseStatus obj) {
              if (obj == GameServer.ResponseStatus.NO_ERROR) {
                if (controller) {
                  controller.Dismiss();
                }

                ShellManager.Instance.ShowNotificationDialog(Zenmetor.Localization.Strings.GetString("Password has been updated"), null);
              }
              else if (obj == GameServer.ResponseStatus.NETWORK_ERROR) {
                message.text = Zenmetor.Localization.Strings.GetString("Network Error, Please try again!");
                message.color = Color.red;
              }
              else {
                message.text = Zenmetor.Localization.Strings.GetString("Cannot change password, your old password is invalid!");
                message.color = Color.red;
              }
            }
        );
      }
    }
  }

  public void CancelAction()
  {
    Close();
  } 
}
