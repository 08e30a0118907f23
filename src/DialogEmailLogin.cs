/*
 * Logs in with an email and password. Set shows a message and records its scale. EmailLogin calls
 * Persistence.User.EmailLogin with the app's user data and default attributes, but only when both
 * fields are filled. On success the app reboots; on failure the progress popup is hidden, this
 * dialog closes, and an error dialog states the cause.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogEmailLogin : UIDialog 
{
	public UILabel ErrorMessage;
	public UILabel email;
	public UILabel password;
	private Vector3 v3InitialScale = new Vector3();

	public void Set(string text)
	{
		if(ErrorMessage != null)
		{
			ErrorMessage.text = text;
            ErrorMessage.color = Color.white;
			v3InitialScale = ErrorMessage.transform.localScale;
		}
	}

    public void EmailLogin()
    {
	    // If either field is empty or its label is unassigned, nothing happens and no message is
	    // shown.
	    if (email != null && password != null && !string.IsNullOrEmpty(email.text) && !string.IsNullOrEmpty(password.text))
	    {
            NetworkPopupsManager.Instance.ShowNetworkProgress();
            Persistence.User.EmailLogin(AppManager.Instance.UserData, email.text, password.text, UserData.DefaultUserAttributes,
                                        status =>
                                        {
                                            if (status == GameServer.ResponseStatus.NO_ERROR)
                                            {
                                                // The progress popup is left up on success, because
                                                // the app reboots.
                                                AppManager.Instance.Reboot();
                                            }
                                            else
                                            {
                                                // The popup is hidden and this dialog closed before
                                                // the error dialog appears, so the user must reopen
                                                // login to retry.
                                                NetworkPopupsManager.Instance.HideNetworkProgress();
                                                Close();
                                                // Invalid credentials get their own message; any
                                                // other failing status gets a generic retry message.
                                                // Every failure status is logged.
                                                if (status == GameServer.ResponseStatus.INVALID_USERNAME_OR_PASSWORD)
                                                {
                                                    ShellManager.Instance.ShowErrorMessageDialog(Strings.GetString("Invalid username or password!"), null);
                                                }
                                                else
                                                {
                                                    ShellManager.Instance.ShowErrorMessageDialog(Strings.GetString("Login failed, please try again!"), null);
                                                }
                                                Debug.Log("Login failed: " + status);
                                            }
                                        });
	    }
    }
	
	public void ShowEmailRegistrationDialog()
	{
		// Opens the registration dialog and closes this one; the entered fields are not carried
		// over.
		ShellManager.Instance.ShowEmailRegistrationDialog();
		Close();
	}
	
	public void ForgotPasswordAction()
	{
		// Opens the password recovery dialog and closes this one.
		ShellManager.Instance.ShowForgotEmailPasswordDialog();
		Close();
	}

	public void CancelAction()
	{
		Close();
	}
}
