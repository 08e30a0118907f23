/*
 * Lets the user set a new password using a temporary code. UpdateEmailPasswordAction checks the
 * three fields locally and then sends the code and new password to the server. Set must run first,
 * because it records the message label's scale, and every error is shown at an enlargement of that
 * scale. The server callback either dismisses the dialog and confirms, or leaves it open and shows
 * a red error.
 */
using UnityEngine;

public class DialogChangeEmailPassword : UIDialog 
{
  public UILabel message;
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
      // Captured once, so each validation error rescales from this base and repeated errors do not
      // compound.
      v3InitialScale = message.transform.localScale;
    }
  }

  public void UpdateEmailPasswordAction()
  {
    if (temporaryPassword != null && password != null && passwordConfirmation != null)
    {
      // Starting from the base scale, an initial (1, 1, 1) becomes (1.5, 1.5, 1) on an error; z is
      // left unchanged.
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
        Persistence.User.ResetPasswordWithCode(temporaryPassword.text, password.text,
          delegate(GameServer.ResponseStatus obj) {
            if (obj == GameServer.ResponseStatus.NO_ERROR) {
              if (controller) {
                controller.Dismiss();
              }

              // The notification is opened after this dialog is dismissed.
              ShellManager.Instance.ShowNotificationDialog(Zenmetor.Localization.Strings.GetString("Password has been reset"), null);
            }
            else if (obj == GameServer.ResponseStatus.NETWORK_ERROR)  {
              message.text = Zenmetor.Localization.Strings.GetString("Network Error, Please try again!");
              message.color = Color.red;
            }
            else {
              message.text = Zenmetor.Localization.Strings.GetString("Cannot change password, your temporary password is invalid!");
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
