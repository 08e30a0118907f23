/*
 * Runs the settings screen. Update re-evaluates everything every frame. It switches the Facebook
 * and email buttons between connect and logout states from the current session type, and hides
 * whichever login route is not in use. It also mirrors the "sound" PlayerPrefs value in the sound
 * button and refreshes the static labels, the build tag and the customer-care badge count. The
 * public handlers are button targets that open dialogs, toggle sound, log in or out, or open
 * support. Awake removes the debug panel and adds an Android Play Services button, built from a
 * resource prefab, below the email button.
 */
using System;
using GameServer;
using Persistence;
using Persistence.Utils;
using UnityEngine;

public class SettingsMenu : ShellMenu {

    public UILabel statusLabel;
    public UILabel facebookButtonLabel;
    public UILabel emailButtonLabel;
    public UILabel soundButtonLabel;
    public UILabel buildNumberLabel;
	public UILabel aboutButtonLabel;
	public UILabel termsButtonLabel;
	public GameObject DebugRoot;
    public GameObject FacebookButton;
    public GameObject FacebookButtonBlue;
    public GameObject FacebookButtonRed;
    public GameObject EmailButton;
    public GameObject EmailButtonBlue;
    public GameObject EmailButtonRed;
    public GameObject EmailIcon;
    public GameObject ChangePasswordButton;

    public GameObject SoundButtonRed;
    public GameObject SoundButtonGreen;

    public BadgeItem CustomerCareBadge;

    public GameObject PlayServicesButton;

    public GameObject GooglePlusButton;
    
    private static Action<ResponseStatus> adw;


    /// <summary>
    /// Removes the debug panel before the menu is shown, then builds the Play Services button.
    /// </summary>
    public void Awake() {
        if (DebugRoot != null) {
            DebugRoot.SetActive(false);
            UnityEngine.Object.DestroyImmediate(DebugRoot);
        }

        InitPlayServicesButton();
    }
    
    /// <summary>
    /// Because this runs every frame, login or sound changes made elsewhere appear without
    /// reopening the menu.
    /// </summary>
    public void Update() {
        if (facebookButtonLabel != null) {
            // A Facebook session hides the email button and turns the Facebook button into its red
            // logout variant.
            if (Session.GetSessionType() == SessionType.FACEBOOK) {
                if (EmailButton != null) { EmailButton.SetActive(false);}
                facebookButtonLabel.text = Zenmetor.Localization.Strings.GetString("Logout From Facebook");
                FacebookButtonBlue.SetActive(false);
                FacebookButtonRed.SetActive(true);
            } else {
                if (EmailButton != null) { EmailButton.SetActive(true);}
                facebookButtonLabel.text = Zenmetor.Localization.Strings.GetString("Connect With Facebook");
                FacebookButtonBlue.SetActive(true);
                FacebookButtonRed.SetActive(false);
            }
        }

        if (emailButtonLabel != null)
        {
            // An email session hides the Facebook button, shows the user's email in the logout
            // label and enables the change-password button.
            if (Session.GetSessionType() == SessionType.EMAIL)
            {
                if (FacebookButton != null) { FacebookButton.SetActive(false); }
                emailButtonLabel.text = String.Format(Zenmetor.Localization.Strings.GetString("Logout: {0}"), AppManager.Instance.UserData.Email);
                if (emailButtonLabel != null) { ChangePasswordButton.SetActive(true); }
                EmailButtonBlue.SetActive(false);
                EmailButtonRed.SetActive(true);
                EmailIcon.SetActive(false);
            }
            else
            {
                if (FacebookButton != null) { FacebookButton.SetActive(true); }
                emailButtonLabel.text = Zenmetor.Localization.Strings.GetString("Email");
                if (emailButtonLabel != null) { ChangePasswordButton.SetActive(false); }
                EmailButtonBlue.SetActive(true);
                EmailButtonRed.SetActive(false);
                EmailIcon.SetActive(true);
            }
        }

        // Repeats the email button visibility rule, so it still follows the session when
        // facebookButtonLabel is unassigned.
        if (EmailButton != null)
        {
            if (Session.GetSessionType() == SessionType.FACEBOOK) { EmailButton.SetActive(false); } else { EmailButton.SetActive(true); }
        }

        if (soundButtonLabel != null) {
            // Sound counts as on only when the stored value is exactly 1. A missing key reads as
            // 0, which shows the turn-on state.
            if (PlayerPrefs.GetInt("sound") == 1) {

                soundButtonLabel.text = Zenmetor.Localization.Strings.GetString("Turn Off Sounds");
                SoundButtonGreen.SetActive(false);
                SoundButtonRed.SetActive(true);
            } else {

                soundButtonLabel.text = Zenmetor.Localization.Strings.GetString("Turn On Sounds");
                SoundButtonGreen.SetActive(true);
                SoundButtonRed.SetActive(false);
            }
        }

		if (aboutButtonLabel != null) {
			aboutButtonLabel.text = Zenmetor.Localization.Strings.GetString("About");
		}

		if (termsButtonLabel != null) {
			termsButtonLabel.text = Zenmetor.Localization.Strings.GetString("Privacy/Terms");
		}

        if (buildNumberLabel != null) {
            buildNumberLabel.text = Zenmetor.UnityBuildSystem.BuildInfo.buildTag;
        }

        if (CustomerCareBadge != null) {
            CustomerCareBadge.Set(ACS_Wrapper.Instance.NotificationCount);
        }
    }

   
    
    public void ShowChangeNicknameDialog() {
        ShellManager.Instance.ShowChangeNicknameDialog(false);
    }

    public void ShowEmailDialog() {
        ShellManager.Instance.ShowEmailRegistrationDialog();
    }

    public void FacebookAction() {
        // Continues only when the shell accepts the click for this menu's collider; otherwise the
        // press is ignored.
        if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1)) {
            return;
        }
        if (Session.GetSessionType() == SessionType.FACEBOOK) {
            GameActions.FacebookActions.FacebookLogoutAccount();
        } else {
            GameActions.FacebookActions.FacebookConnectAccount(null);
        }
    }

	public void ChangePasswordAction()
	{
        ShellManager.Instance.ShowChangePasswordDialog(String.Empty);
	}

	public void EmailAction()
	{
		// The progress popup is shown first. For an email logout it is hidden only inside the
		// logout callback, after the reboot is requested.
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		if (Session.GetSessionType() == SessionType.EMAIL) {
			Persistence.User.Logout((responsestatus) => {
                AppManager.Instance.Reboot();
                NetworkPopupsManager.Instance.HideNetworkProgress();
			});
		} else {
			ShowEmailDialog();
			NetworkPopupsManager.Instance.HideNetworkProgress();
		}
	}

    public void SoundPressed() {
        // Toggles between 1 and 0, and any other stored value counts as off and becomes 1. The app
        // manager is told afterwards so sound follows the new value.
        if (PlayerPrefs.GetInt("sound") == 1) {
            PlayerPrefs.SetInt("sound", 0);
        } else {
            PlayerPrefs.SetInt("sound", 1);
        }
        AppManager.Instance.UpdateSoundStatus();
    }
    
    public void DebugPressed() {
        ShellManager.Instance.DebugPressed();
    }

	public void AboutPressed()
	{
		ShellManager.Instance.AboutPressed();
	}
	
	public void TermsPressed()
	{
		Application.OpenURL("http://www.publisher.example/legal");
	}

    public void HelpPressed() {
        ACS_Wrapper.Instance.SetUserId(AppManager.Instance.UserData.ID);
        ACS_Wrapper.Instance.LaunchCustomerSupport();
    }

    private void InitGooglePlusButton()
    {
    }

    /// <summary>
    /// Builds the button at runtime by loading the prefab, parenting it under the Panel child and
    /// placing it below EmailButton by 2.5 times the email collider's height. For example, a
    /// collider height of 40 puts it 100 units lower. Any exception, such as a missing child or
    /// resource, is logged and the menu carries on without the button.
    /// </summary>
    private void InitPlayServicesButton()
    {

        try
        {
            Transform panelTransform = transform.FindChild("Panel");
            Transform emailButtonTransform = panelTransform.FindChild("EmailButton");

            PlayServicesButton = (GameObject)Instantiate(Resources.Load("Android/AndroidGooglePlayServicesButton"));
            PlayServicesButton.name = "AndroidGooglePlayServicesButton";
            PlayServicesButton.layer = gameObject.layer;
            PlayServicesButton.transform.parent = panelTransform;

            PlayServicesButton.transform.position = emailButtonTransform.position;
            PlayServicesButton.transform.position = new Vector3(
                emailButtonTransform.position.x,
                emailButtonTransform.position.y - emailButtonTransform.GetComponent<BoxCollider>().size.y * 2.5f,
                emailButtonTransform.position.z
            );

            PlayServicesButton.transform.FindChild("Label").GetComponent<UILabel>().text = "Achievements";

            // Any UIPanel on the prefab is destroyed; Unity's Destroy takes effect at the end of
            // the frame, not immediately.
            Component panelComponent = PlayServicesButton.GetComponent<UIPanel>();
            if (panelComponent != null)
            {
                UnityEngine.Object.Destroy(panelComponent);
            }

            PlayServicesButton.layer = emailButtonTransform.gameObject.layer;

            // Points the button's message at this menu so its click reaches a handler on this
            // object.
            UIButtonMessage buttonMessageHelp = PlayServicesButton.GetComponent<UIButtonMessage>();
            buttonMessageHelp.target = gameObject;

            PlayServicesButton.SetActive(true);
        }
        catch (Exception)
        {
            ADebug.LogError("Exception in InitPlayServicesButton");
        }
    }

    public void GooglePlusAction()
    {
    }

    public void PlayServicesAction()
    {
        // A signed-in user sees achievements; otherwise the press only starts sign-in, and another
        // press is needed to open them.
        if (ASocial_Wrapper.Instance.AndroidGameServices.IsSignedIn)
        {
            ASocial_Wrapper.Instance.AndroidGameServices.ShowAchievements();
        }
        else
        {
            ASocial_Wrapper.Instance.AndroidGameServices.SignIn();
        }
    }

}
