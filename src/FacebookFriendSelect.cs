/*
 * Friend-picker dialog. Set rebuilds a table with one FacebookFriend row per installed friend.
 * Each row's action goes to PlayWithFriendAction, which starts a matchmaking challenge by Facebook
 * id. FacebookMatchCallback handles the match result: it hides the network progress, loads
 * gameplay or shows an error, and closes the dialog in every case. InviteFriendsAction sends an
 * app request and reports the invite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zenmetor.Localization;

#pragma warning disable 649

public class FacebookFriendSelect : UIDialog
{
	public GameObject InstalledFriendsArea;
	public UIVTable InstalledFriendsTable;
	public GameObject facebookFriendPrefab;
	public GameObject facebookFriendCheckboxPrefab;
	public GameObject FacebookFriendsActive;
    public GameObject InviteFriendsInactive;
	
    public void Set(IList<FacebookFriendData> installed)
    {		
		// Cleared first, so calling Set again replaces the list instead of adding to it.
		InstalledFriendsTable.Clear();
		
		foreach (FacebookFriendData friendData in installed)
		{
			AddFriendItem(friendData, InstalledFriendsTable);
		}
	}

	
	public void InviteFriendsAction()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();

		ASocial_Wrapper.Instance.Facebook.SendAppRequest(Strings.GetString("Let's play Tap Sports Football!"));

        GameAnalytics.ReportFriendInvite();
	}
    
	void AddFriendItem(FacebookFriendData friendData, UIVTable Table)
	{
		Debug.Log("Adding friend to the list: " + friendData.name + ", id: " + friendData.id);
		GameObject button = (GameObject)Instantiate(facebookFriendPrefab);
		if (button != null)
		{
			Table.AddItem(button);
			FacebookFriend friend = button.GetComponent<FacebookFriend>();
			friend.Set(friendData, PlayWithFriendAction);
			// Forwards the row's events to the table object.
			SetForwardEventsTarget(button,Table.gameObject);
		}
	}
    
	public void PlayWithFriendAction(FacebookFriendData friendData)
	{        
        GameActions.MatchmakingActions.ChallengeByFacebookId(friendData.id, friendData.name);
	}
    
	public void FacebookMatchCallback( StartGameParams pars )
	{
	    NetworkPopupsManager.Instance.HideNetworkProgress();
		// A null result is shown as "Could not find opponent"; otherwise the result's Error flag
		// chooses between loading the game and showing its error description.
		if( pars == null ) {
            ShellManager.Instance.ShowErrorMessageDialog(Strings.GetString("Could not find opponent"));
		}
		else if( !pars.Error ) {
	        ShellManager.Instance.LoadGameForGameplay(pars.GameData.ToMetaData());        
		}
		else {
			Debug.Log("ERROR: " + pars.ErrorDescription);
            ShellManager.Instance.ShowErrorMessageDialog(pars.ErrorDescription);
		}
		Close();
	}
    /*
	This is the callback for controlling when to load the gameplay level.
	*/
	void OnLoadGameplay(bool success) {
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
	    // Progress is hidden either way; gameplay setup starts only on success.
	    if(success) {
	        ShellManager.Instance.InitLoadGameplay();
	    }
	}
	
	public void CancelAction()
	{
		AppManager.Instance.GameSoundManager.PlayUISlide();
		Close();
	}
}
