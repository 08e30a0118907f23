/*
 * Collects an email, a password and its confirmation, validates them locally, and asks
 * Persistence.User to create an email account. Set records the message label's starting scale, and
 * each error path enlarges the message by 1.5 from that base. The server response arrives in
 * OnCreateEmailAccount, which either closes with a notification or shows an error. The dialog can
 * also switch to the login dialog.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogCreateEmailAccount : UIDialog
{
	public UILabel message;
	public UILabel email;
	public UILabel password;
	public UILabel passwordConfirmation;
	
	public UILabel loginLabel;
	/// <summary>
	/// Captured in Set. Error paths scale from this stored value rather than the current scale, so
	/// repeated errors stay at 1.5 times the original instead of compounding.
	/// </summary>
	private Vector3 v3InitialScale = new Vector3();
	
	public void Set(string text)
	{
		if(message != null)
		{
			message.text = text;
            message.color = Color.white;
			v3InitialScale = message.transform.localScale;
		}
		if(loginLabel != null)
		{
			loginLabel.text = Strings.GetString("Already have an account? Login");
		}
	}
	
	public void CreateEmailAccount()
	{
	    // If any input label is unassigned, the method does nothing.
	    if (email != null && password != null && passwordConfirmation != null)
	    {
            Vector3 v3Scale = v3InitialScale;

	        // The empty-field check comes before the mismatch check. Only input that passes both
	        // starts a request.
	        if (string.IsNullOrEmpty(email.text)
                || string.IsNullOrEmpty(password.text)
	            || string.IsNullOrEmpty(passwordConfirmation.text))
	        {
	            if (message != null)
	            {
	                message.text = Strings.GetString("Email, Password and Password confirmation fields are required");
	                message.color = Color.red;
                    // A starting scale of (1,1,1) becomes (1.5,1.5,1); z is left unchanged.
                    v3Scale.x *= 1.5f;
                    v3Scale.y *= 1.5f;
                    message.transform.localScale = v3Scale;
	            }
	        }
            else if (password.text!= passwordConfirmation.text)
            {
                if (message != null)
                {
                    message.text = Strings.GetString("Password and Password Confirmation does not match");
                    message.color = Color.red;
                    v3Scale.x *= 1.5f;
                    v3Scale.y *= 1.5f;
                    message.transform.localScale = v3Scale;
                }
            }
	        else
	        {
                // The progress popup shown here is hidden in OnCreateEmailAccount on either
                // outcome.
                NetworkPopupsManager.Instance.ShowNetworkProgress();
                Persistence.User.CreateEmailAccount(email.text, password.text, OnCreateEmailAccount);
	        }
        }
    }

    /// <summary>
    /// On success, the message is cleared, a notification is shown and the main menu is refreshed
    /// before closing. On failure, the dialog stays open with an enlarged red error, but only if
    /// the message label exists.
    /// </summary>
    void OnCreateEmailAccount(GameServer.ResponseStatus status)
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
        if (status == GameServer.ResponseStatus.NO_ERROR)
        {
            if (message != null)
            {
                message.text = string.Empty;
            }
            ShellManager.Instance.ShowNotificationDialog("Successfully created account", null);
            ShellManager.Instance.RefreshMainMenu();
            Close();
        }
        else if (message != null)
        {
            message.text = Strings.GetString("Could not create Email account, try again!");
            message.color = Color.red;
            Vector3 v3Scale = v3InitialScale;
            v3Scale.x *= 1.5f;
            v3Scale.y *= 1.5f;
            message.transform.localScale = v3Scale;
        }
    }

	public void CancelAction()
	{
		Close();
	}
	
	public void ShowEmailLoginDialog()
	{
		// Opens the login dialog, then closes this one.
		ShellManager.Instance.ShowEmailLoginDialog();
		Close();
	}
}
