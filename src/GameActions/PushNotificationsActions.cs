using UnityEngine;

namespace GameActions
{
	/// <summary>
	/// Class to encapsulate actions on push notifications.
	/// </summary>
	public class PushNotificationsActions
	{
	}
}
