/*
 * Handles a button press: once ShellManager accepts the click, a device session connects its
 * account to Facebook, a Facebook session starts a game with a friend, and email or other session
 * types log an error.
 */
using UnityEngine;

public class GameConnectToFacebookItem : MonoBehaviour
{
	public void ButtonAction()
	{
		if (!ShellManager.Instance.ProposeClick(base.gameObject.GetComponent<Collider>(), 1))
		{
			return;
		}
		if (Persistence.Utils.Session.GetSessionType() == GameServer.SessionType.DEVICE)
		{
			GameActions.FacebookActions.FacebookConnectAccount(null);
		}
		else if (Persistence.Utils.Session.GetSessionType() == GameServer.SessionType.FACEBOOK)
		{
			GameActions.FacebookActions.StartGameWithFriend();
		}
		else if (Persistence.Utils.Session.GetSessionType() == GameServer.SessionType.EMAIL)
		{
			Debug.LogError("Not supported");
		}
		else
		{
			Debug.LogError("Not supported");
		}
	}
}
