using System;

namespace Zenmetor.PushNotifications
{
	public static class ANotificationManager
	{
		/// <summary>
		/// Schedules a local notification showing text under title, seconds from now (in UTC).
		/// </summary>
		public static void ScheduleNotificationSecFromNow(int seconds, string text, string title)
		{
			PushNotifications store = PushNotifications.GetInstance();
			PushNotifications.ILocalNotification notification = store.CreateLocalNotification();
			notification.fireDate = DateTime.UtcNow.AddSeconds(seconds);
			notification.alertBody = text;
			notification.userInfo["title"] = title;
			store.ScheduleLocalNotification(notification);
		}
	}
}
