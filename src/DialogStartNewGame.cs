/*
 * Builds the start-new-game menu as a vertical table of rows and handles each row's button press.
 * Setup clears the table and adds rows in a fixed order: a header, the Facebook row unless the
 * session is EMAIL, the random-opponent row, new nickname and email challenge rows, a second
 * header, then the full and quick sim rows. The random and sim rows are added whether or not the
 * user data allows them. When a game type is not allowed, its row is greyed and its start controls
 * are hidden. Each row forwards its events to the table's game object. Most action handlers first
 * ask ShellManager.ProposeClick and return if it refuses, then close the dialog and hand off to
 * ShellManager or GameActions.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenmetor.Localization;
using Persistence.Utils;
public class DialogStartNewGame : UIDialog
{
	/// <summary>
	/// Scene rows that are added to Table as they are, unlike the header and challenge rows, which
	/// are instantiated from prefabs on every Setup.
	/// </summary>
	public GameObject RandomButton;
	public GameObject FullSimButton;
	public GameObject ShortSimButton;
	public GameObject FacebookButton;
	/// <summary>
	/// Receives every row, and its game object is the forward-events target that
	/// SetForwardEventsTarget gives each row.
	/// </summary>
	public UIVTable Table;
	
	/// <summary>
	/// Start, arrow and icon children of the full sim row. Setup shows all three when sim games are
	/// allowed. When they are not, it hides only the start and arrow and leaves the icon as it was.
	/// </summary>
	public GameObject FullSimButtonStart;
	public GameObject FullSimButtonArrow;
	public GameObject FullSimButtonIcon;
	
	public GameObject ShortSimButtonStart;
	public GameObject ShortSimButtonArrow;
	public GameObject ShortSimButtonIcon;
	
	public GameObject RandomButtonStart;
	public GameObject RandomButtonArrow;
	public GameObject RandomButtonIcon;
	public GameObject StartGameHeader;
	
	/// <summary>
	/// Prefab that AddChallengeUserButton instantiates once per call, so each Setup adds two new
	/// copies.
	/// </summary>
	public GameObject StartNewGameNicknameOrEmailButton;

	/// <summary>
	/// Optional labels: every write in Setup is null-guarded, so a missing reference leaves that
	/// text unchanged.
	/// </summary>
	public UILabel FacebookName;
	public UILabel FacebookDescription;
	public UILabel FacebookStartLabel;
	public UILabel RandomName;
	public UILabel RandomDescription;
	public UILabel RandomStartLabel;
	public UILabel BonusName;
	public UILabel BonusDescription;
	public UILabel BonusStartLabel;
	public UILabel QuickBonusName;
	public UILabel QuickBonusDescription;
	public UILabel QuickBonusStartLabel;
	
	/// <summary>
	/// Parent given to ShellManager.SetupHelpItem. helpItem keeps the created object, so Setup
	/// creates it at most once while it exists, and Update toggles its visibility.
	/// </summary>
	public Transform StartNewGameHelpLocation;
	public GameObject helpItem;
	
	
	public void Setup()
	{
		// Clearing first keeps repeated Setup calls from stacking duplicate rows.
		Table.Clear();
		
		AddHeader(Zenmetor.Localization.Strings.GetString("FIND AN OPPONENT"));
		if(FacebookName != null)
		{
			FacebookName.text = Zenmetor.Localization.Strings.GetString("FACEBOOK");
		}
		if(FacebookDescription != null)
		{
			FacebookDescription.text = Zenmetor.Localization.Strings.GetString("Connect with your Facebook friends and play!");
		}
		if(FacebookStartLabel != null)
		{
			FacebookStartLabel.text = Zenmetor.Localization.Strings.GetString("Start");
		}
		// Only EMAIL sessions skip the Facebook row. DEVICE and FACEBOOK sessions both get it, and
		// StartGameWithFacebook branches on which one it is.
		if(Session.GetSessionType() != GameServer.SessionType.EMAIL)
		{
			Table.AddItem(FacebookButton, null);
			SetForwardEventsTarget(FacebookButton, Table.gameObject);
		}
		
		
		// Random Game
		if(AppManager.Instance.UserData.AllowedToStartRandomOpponentGame())
		{
			if(RandomName != null)
			{
				RandomName.text = Zenmetor.Localization.Strings.GetString("RANDOM OPPONENT");
			}
			if(RandomDescription != null)
			{
				RandomDescription.text = Zenmetor.Localization.Strings.GetString("We'll find a game or two for you automatically.");
			}
			if(RandomStartLabel != null)
			{
				RandomStartLabel.text = Zenmetor.Localization.Strings.GetString("Start");
			}
			if(RandomButtonStart != null)
			{
				RandomButtonStart.SetActive(true);
			}
			if(RandomButtonArrow != null)
			{
				RandomButtonArrow.SetActive(true);
			}
			if(RandomButtonIcon != null)
			{
				RandomButtonIcon.SetActive(true);
			}
			Table.AddItem(RandomButton, null);
			SetForwardEventsTarget(RandomButton, Table.gameObject);
		}
		else
		{

			// Not allowed: the row is still added, but greyed with a red reason, an empty start
			// label and no start object or arrow. StartRandomGame checks the same rule again at
			// press time.
			if(RandomName != null)
			{
				RandomName.text = Zenmetor.Localization.Strings.GetString("RANDOM OPPONENT");
				RandomName.color = Color.gray;
			}
			if(RandomDescription != null)
			{
				string strDescription = Zenmetor.Localization.Strings.GetString("Finish other Random Opponent games in progress");
				// The localized text is used as a format string with 20 as argument {0}; text
				// without a placeholder is shown unchanged.
				RandomDescription.text = string.Format(strDescription, 20);
				RandomDescription.color = Color.red;
			}
			if(RandomStartLabel != null)
			{
				RandomStartLabel.text = string.Empty;
			}
			if(RandomButtonStart != null)
			{
				RandomButtonStart.SetActive(false);
			}
			if(RandomButtonArrow != null)
			{
				RandomButtonArrow.SetActive(false);
			}
			Table.AddItem(RandomButton, null);
			SetForwardEventsTarget(RandomButton, Table.gameObject);				
		}

		// Start A Game With Email/Nickname Info
		AddChallengeUserButton(
                Zenmetor.Localization.Strings.GetString("NICKNAME"),
                Zenmetor.Localization.Strings.GetString("Play a friend by entering their team nickname."),
				true,
				new System.Action<string>(ChallengeByNickname));

		AddChallengeUserButton(
                Zenmetor.Localization.Strings.GetString("EMAIL"),
                Zenmetor.Localization.Strings.GetString("Play a friend by entering their email address."),
				false,
                new System.Action<string>(ChallengeByEmail));
	
		// Play Right Now (PLAY UNLIMITED)
		AddHeader(Zenmetor.Localization.Strings.GetString("PLAY RIGHT NOW"));
	
		// The same allowance that FullSimAction and ShortSimAction check again when pressed.
		if(AppManager.Instance.UserData.AllowedToStartSimGame())
		{
			if(BonusName != null)
			{
				BonusName.text = Zenmetor.Localization.Strings.GetString("BONUS GAME");
			}
			if(BonusDescription != null)
			{
				BonusDescription.text = Zenmetor.Localization.Strings.GetString("Play a full game with no waiting!");
			}
			if(BonusStartLabel != null)
			{
				BonusStartLabel.text = Zenmetor.Localization.Strings.GetString("Start");
			}
			if(FullSimButtonStart != null)
			{
				FullSimButtonStart.SetActive(true);
			}
			if(FullSimButtonArrow != null)
			{
				FullSimButtonArrow.SetActive(true);
			}
			if(FullSimButtonIcon != null)
			{
				FullSimButtonIcon.SetActive(true);
			}
			Table.AddItem(FullSimButton, null);
			SetForwardEventsTarget(FullSimButton, Table.gameObject);


			// bonus game buttons

			if(QuickBonusName != null)
			{
				QuickBonusName.text = Zenmetor.Localization.Strings.GetString("QUICK BONUS GAME");
			}
			if(QuickBonusDescription != null)
			{
				QuickBonusDescription.text = Zenmetor.Localization.Strings.GetString("Jump to the 4th quarter, then play with no wait!");
			}
			if(QuickBonusStartLabel != null)
			{
				QuickBonusStartLabel.text = Zenmetor.Localization.Strings.GetString("Start");
			}
			if(ShortSimButtonStart != null)
			{
				ShortSimButtonStart.SetActive(true);
			}
			if(ShortSimButtonArrow != null)
			{
				ShortSimButtonArrow.SetActive(true);
			}
			if(ShortSimButtonIcon != null)
			{
				ShortSimButtonIcon.SetActive(true);
			}
			
			// The help item is created only when the user needs it and none exists yet; after
			// that, Update keeps its active state in step with the same flag.
			if(AppManager.Instance.UserData.DoesUserNeedBonusGameHelp() && helpItem == null)
			{
				helpItem = ShellManager.Instance.SetupHelpItem(StartNewGameHelpLocation);
			}
			
			
			Table.AddItem(ShortSimButton, null);
			SetForwardEventsTarget(ShortSimButton, Table.gameObject);
		}
		else
		{
			// When sim games are not allowed, both sim rows are greyed with the same red reason
			// and lose their start object and arrow.
			if(BonusName != null)
			{
				BonusName.text = Zenmetor.Localization.Strings.GetString("BONUS GAME");
				BonusName.color = Color.gray;
			}
			if(BonusDescription != null)
			{
				BonusDescription.text = Zenmetor.Localization.Strings.GetString("Finish other Bonus Games or Playoffs in progress");
				BonusDescription.color = Color.red;
			}
			if(BonusStartLabel != null)
			{
				BonusStartLabel.text = string.Empty;
			}
			if(FullSimButtonStart != null)
			{
				FullSimButtonStart.SetActive(false);
			}
			if(FullSimButtonArrow != null)
			{
				FullSimButtonArrow.SetActive(false);
			}
			Table.AddItem(FullSimButton, null);
			SetForwardEventsTarget(FullSimButton, Table.gameObject);
			
			
			// bonus game buttons
			
			if(QuickBonusName != null)
			{
				QuickBonusName.text = Zenmetor.Localization.Strings.GetString("QUICK BONUS GAME");
				QuickBonusName.color = Color.gray;
			}
			if(QuickBonusDescription != null)
			{
				QuickBonusDescription.text = Zenmetor.Localization.Strings.GetString("Finish other Bonus Games or Playoffs in progress");
				QuickBonusDescription.color = Color.red;
			}
			if(QuickBonusStartLabel != null)
			{
				QuickBonusStartLabel.text = string.Empty;
			}
			if(ShortSimButtonStart != null)
			{
				ShortSimButtonStart.SetActive(false);
			}
			if(ShortSimButtonArrow != null)
			{
				ShortSimButtonArrow.SetActive(false);
			}
			Table.AddItem(ShortSimButton, null);
			SetForwardEventsTarget(ShortSimButton, Table.gameObject);
		}
    }

	/// <summary>
	/// Runs every frame, so the help item appears or hides as soon as the user's bonus-game help
	/// flag changes.
	/// </summary>
	void Update()
	{
		if(helpItem != null) { helpItem.SetActive(AppManager.Instance.UserData.DoesUserNeedBonusGameHelp()); }
	}

    /// <summary>
    /// Callback for the email row. In a DEVICE session the entered email is ignored, and the dialog
    /// closes to show email registration instead. In other sessions an empty email returns with the
    /// dialog still open. An email equal to the user's own, ignoring letter case, shows an error
    /// instead of sending a challenge.
    /// </summary>
    public void ChallengeByEmail(string email)
    {
		if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1))
			return;
		
		if (Session.GetSessionType() != GameServer.SessionType.DEVICE &&
			string.IsNullOrEmpty(email))
		{
			return;
		}
		
		// Closing comes before the branch, so the dialog is gone even when the self-challenge
		// error is shown.
		Close();
		
        if (Session.GetSessionType() == GameServer.SessionType.DEVICE)
		{
			ShellManager.Instance.ShowEmailRegistrationDialog();
		}
		else if (email != null)
		{
			if (AppManager.Instance.UserData.Email.ToLower().Equals(email.ToLower()))
				ShellManager.Instance.ShowErrorMessageDialog(
					Strings.GetString("You cannot challenge yourself!"), null);
			else
				GameActions.MatchmakingActions.ChallengeByEmail(email);
		}
    }
	
	/// <summary>
	/// Callback for the nickname row. An empty nickname returns with the dialog still open.
	/// Otherwise the dialog closes, and a nickname equal to the user's own name, ignoring letter
	/// case, shows an error instead of a challenge.
	/// </summary>
	public void ChallengeByNickname(string nickname)
    {
		if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1))
			return;

		if (nickname.Length == 0)
			return;
		
		Close();
		
        if (nickname != null)
		{
			if (AppManager.Instance.UserData.Name.ToLower().Equals(nickname.ToLower()))
				ShellManager.Instance.ShowErrorMessageDialog(
					Strings.GetString("You cannot challenge yourself!"), null);
			else
				GameActions.MatchmakingActions.ChallengeByNickname(nickname);
		}
		else
			ShellManager.Instance.ShowErrorMessageDialog(
					Strings.GetString("Please specify the nickname"), null);
    }

	/// <summary>
	/// Only a successful load goes on to ShellManager.InitLoadGameplay; a failure does nothing
	/// here.
	/// </summary>
	void OnLoadGameplay(bool success)
	{
		if (success == true)			
		{
			ShellManager.Instance.InitLoadGameplay();
		}
	}
	
	/// <summary>
	/// Creates a new row from the prefab, adds it to the table and configures it. The info button
	/// is disabled only for the email row in a DEVICE session, which matches ChallengeByEmail
	/// sending DEVICE users to email registration.
	/// </summary>
	void AddChallengeUserButton(string label, string description, bool bNickname, System.Action<string> action)
	{
		GameObject button = (GameObject)UnityEngine.Object.Instantiate(StartNewGameNicknameOrEmailButton);
		
		if(button != null)
		{
			Table.AddItem(button, null);
			StartNewGameNicknameOrEmail startNewGameItem = button.GetComponent<StartNewGameNicknameOrEmail>();
			
			bool bDisableInfoButton = false;
			if(bNickname == false &&
			   Session.GetSessionType() == GameServer.SessionType.DEVICE)
			{
				bDisableInfoButton = true;
			}

			startNewGameItem.Setup(label, description, bNickname, bDisableInfoButton, action);
			SetForwardEventsTarget(button, Table.gameObject);
		}
	}
	
	/// <summary>
	/// The allowance is checked again at press time, so pressing the greyed row, which is still in
	/// the table, neither closes the dialog nor starts matchmaking.
	/// </summary>
	public void StartRandomGame()
    {
		if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1))
			return;
		
		if(AppManager.Instance.UserData.AllowedToStartRandomOpponentGame())
		{
			Close();
	    	Debug.Log("Starting a game with random opponent...");
			GameActions.MatchmakingActions.StartRandomGame();
		}
    }
	
	/// <summary>
	/// Opens the nickname challenge dialog first, then closes this one.
	/// </summary>
	public void StartGameWithNickname()
    {
		if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1))
			return;
		
        ShellManager.Instance.ShowChallengeUserDialog(DialogChallengeUser.ChallengeType.NICKNAME);
		Close();
    }
	
	void OnStartGame()
	{
		ShellManager.Instance.RefreshMainMenu();
	}
	
	/// <summary>
	/// onStartPlayoffGame is the completion callback, so the main menu refreshes once the playoff
	/// start reports back, whatever its success flag.
	/// </summary>
	public void PlayoffAction()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1))
			return;
		ShellManager.Instance.StartPlayoffGame(onStartPlayoffGame);
		Close();
	}

    /// <summary>
    /// DEVICE sessions are sent to connect a Facebook account, FACEBOOK sessions go straight to
    /// starting a game with a friend, and any other type only logs an error. The dialog closes in
    /// every case once the click is accepted.
    /// </summary>
    public void StartGameWithFacebook()
    {
		if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1))
			return;
		
		if(Session.GetSessionType() == GameServer.SessionType.DEVICE)
		{
			GameActions.FacebookActions.FacebookConnectAccount(null);
		}
		else if(Session.GetSessionType() == GameServer.SessionType.FACEBOOK)
		{
        	GameActions.FacebookActions.StartGameWithFriend();
		}
		else if(Session.GetSessionType() == GameServer.SessionType.EMAIL)
		{
			Debug.LogError("Not supported");
		}
		else
		{
			Debug.LogError("Not supported");
		}
		Close();
    }
 
	/// <summary>
	/// Opens the email challenge dialog; unlike StartGameWithNickname, this leaves the dialog open.
	/// </summary>
	public void StartGameWithEmail()
    {
		if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1))
			return;

        ShellManager.Instance.ShowChallengeUserDialog(DialogChallengeUser.ChallengeType.EMAIL);
    }

	/// <summary>
	/// Plays the slide sound, then closes without starting anything.
	/// </summary>
	public void CancelAction()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1))
			return;
		AppManager.Instance.GameSoundManager.PlayUISlide();
		Close();
	}
	
	/// <summary>
	/// The log comes before the click check, so it also appears for refused clicks. An accepted
	/// click closes the dialog even when sim games are not allowed.
	/// </summary>
	public void ShortSimAction()
	{
		Debug.Log("Short Sim Action Pressed");
		if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1))
			return;
		
		if(AppManager.Instance.UserData.AllowedToStartSimGame())
		{
			ShellManager.Instance.TryToStartShortSimGameWithBonusToken();
		}
		Close();
	}
	
	/// <summary>
	/// Same pattern as ShortSimAction: try the full sim game only if allowed, then close on any
	/// accepted click.
	/// </summary>
	public void FullSimAction()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), 1))
			return;

		if (AppManager.Instance.UserData.AllowedToStartSimGame())
		{
			Debug.Log("Full Sim Action Pressed");
			ShellManager.Instance.TryToStartFullSimGameWithBonusToken();
		}
		Close();
	}
	
	/// <summary>
	/// Ignores success and gameData, so the main menu refreshes after any playoff start result.
	/// </summary>
	public void onStartPlayoffGame(bool success, GameData gameData)
	{
		Debug.Log("Started Playoff Game");
		ShellManager.Instance.RefreshMainMenu();
	}
	
	/// <summary>
	/// Instantiates a new header from the prefab on each call and sets its title; Setup adds two
	/// per run.
	/// </summary>
	private void AddHeader(string title)
	{
		GameObject header = (GameObject)UnityEngine.Object.Instantiate(StartGameHeader);
		if(header != null)
		{			
			Table.AddItem(header, null);
			StartGameHeader startGameHeader = header.GetComponent<StartGameHeader>();		
			startGameHeader.Set(title);
			SetForwardEventsTarget(header, Table.gameObject);		
		}
	}
	
	
	// ANDROID APP INVITES

	public void OnAppInvite()
	{
		// No ProposeClick gate: every press logs the analytics event and opens the invite dialog.
		Debug.Log("KAI - DialogStartNewGame:OnAppInvite()");
		AStats_Wrapper.Instance.LogEvent("APPINVITE_BUTTONPRESSED", "NAV", "APPINVITE_BUTTONPRESSED", null, 0, 0, new Dictionary<string, string>() {});
		ASocial_Wrapper.Instance.AppInvites.ShowAppInviteDialog();
	}


	/// <summary>
	/// DEVICE sessions start a Google sign-in and EMAIL sessions load Play Games friends, both with
	/// the network progress popup shown. FACEBOOK and any other type only log an error. The dialog
	/// closes after any accepted click.
	/// </summary>
	public void StartGameWithGoogle()
    {
		if (!ShellManager.Instance.ProposeClick(gameObject.collider, 1))
			return;
		
		switch(Session.GetSessionType())
		{
			case GameServer.SessionType.DEVICE:
				NetworkPopupsManager.Instance.ShowNetworkProgress();
				ASocial_Wrapper.Instance.AndroidGameServices.SignIn();
				break;
			case GameServer.SessionType.EMAIL:
				NetworkPopupsManager.Instance.ShowNetworkProgress();
				Zenmetor.Plugins.ASocial.PlayGameServices.LoadFriends();
				break;
			case GameServer.SessionType.FACEBOOK:
			default:
				ADebug.LogError("Not supported");
				break;
		}
		Close();
    }


	/// <summary>
	/// Clones the Facebook row and turns it into a Google row. Children are found by fixed names
	/// (FacebookLabel, PlayLabel, DescriptionLabel, Icon/Icon), so these lookups throw if any child
	/// is renamed. onClickCallback is a method name set on the button's message component, not a
	/// delegate.
	/// </summary>
	void AddGooglePlusButton(string title, string description, string onClickCallback)
	{
		GameObject button = (GameObject)UnityEngine.Object.Instantiate(FacebookButton);
		
		if(button != null)
		{
			Table.AddItem(button, null);
			UIButtonMessageWithParam uiButtonMessage = button.GetComponent<UIButtonMessageWithParam>();

			UILabel uiLabelFacebook = button.transform.Find("FacebookLabel").GetComponent<UILabel>();
			UILabel uiLabelPlay = button.transform.Find("PlayLabel").GetComponent<UILabel>();
			UILabel uiLabelDesription = button.transform.Find("DescriptionLabel").GetComponent<UILabel>();

			UISprite uiSpriteGooglePlus = button.transform.Find("Icon").Find("Icon").GetComponent<UISprite>();
			button.name = "GoogleButton";
			
			uiButtonMessage.functionName = onClickCallback;

			uiLabelFacebook.text = title;
			uiLabelDesription.text = description;
			uiLabelPlay.text = Zenmetor.Localization.Strings.GetString("Start");

			uiSpriteGooglePlus.spriteName = "iconGooglePlus";
			uiSpriteGooglePlus.MakePixelPerfect();

			SetForwardEventsTarget(button, Table.gameObject);
		}
	}
}
