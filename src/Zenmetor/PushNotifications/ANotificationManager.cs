using System;
using System.Collections;

namespace Zenmetor.PushNotifications
{
	public static class ANotificationManager
	{
		/// <summary>
		/// Schedules a local notification showing text under title, seconds from now (in UTC); the
		/// app's userInfo, when given, is kept with it.
		/// </summary>
		public static void ScheduleNotificationSecFromNow(int seconds, string text, string title, IDictionary userInfo = null)
		{
			PushNotifications store = PushNotifications.GetInstance();
			PushNotifications.ILocalNotification notification = store.CreateLocalNotification();
			notification.fireDate = DateTime.UtcNow.AddSeconds(seconds);
			notification.alertBody = text;
			if (userInfo != null)
			{
				foreach (DictionaryEntry entry in userInfo)
				{
					notification.userInfo[entry.Key] = entry.Value;
				}
			}
			notification.userInfo["title"] = title;
			store.ScheduleLocalNotification(notification);
		}
	}
}
