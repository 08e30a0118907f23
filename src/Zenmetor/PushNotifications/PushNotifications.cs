using System;
using System.Collections;
using System.Collections.Generic;

namespace Zenmetor.PushNotifications
{
	/// <summary>
	/// The device's local notifications: made here, scheduled with ANotificationManager, and looked
	/// up and cancelled here. The app has one store of them.
	/// </summary>
	public class PushNotifications
	{
		public interface ILocalNotification
		{
			DateTime fireDate { get; set; }
			string alertBody { get; set; }
			/// <summary>
			/// The app's own keys and values, kept with the notification.
			/// </summary>
			IDictionary userInfo { get; set; }
		}

		private class LocalNotification : ILocalNotification
		{
			public DateTime fireDate { get; set; }
			public string alertBody { get; set; }
			public IDictionary userInfo { get; set; }
		}

		private static PushNotifications _instance;
		private readonly List<ILocalNotification> _scheduled = new List<ILocalNotification>();

		protected PushNotifications()
		{
		}

		public static PushNotifications GetInstance()
		{
			if (_instance == null)
			{
				_instance = new PushNotifications();
			}
			return _instance;
		}

		/// <summary>
		/// A new notification with an empty userInfo; it is not scheduled yet.
		/// </summary>
		public ILocalNotification CreateLocalNotification()
		{
			return new LocalNotification { userInfo = new Hashtable() };
		}

		public ILocalNotification[] GetScheduledLocalNotifications()
		{
			return _scheduled.ToArray();
		}

		public void CancelLocalNotification(ILocalNotification localNotification)
		{
			_scheduled.Remove(localNotification);
		}

		internal void ScheduleLocalNotification(ILocalNotification localNotification)
		{
			_scheduled.Add(localNotification);
		}
	}
}
