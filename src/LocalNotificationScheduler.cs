/*
 * Schedules typed local notifications while enforcing a time-of-day window and hourly and daily
 * caps read from XML configuration. The public ScheduleLocalNotification checks type,
 * configuration, time and duplicates, then the window, then the caps. When a cap is reached,
 * PriorityBasedCancellationStrategy may cancel the lowest-priority notification in that hour or
 * day and schedule the new one. Each notification's type is stored in its userInfo under the Type
 * key, and every priority, duplicate and type query reads it back from the framework's list of
 * scheduled notifications. Scheduling goes through ANotificationManager as seconds from now, while
 * queries and cancellations go through the framework instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

using Zenmetor.PushNotifications;

[Serializable]
[XmlType("LocalNotificationScheduler")]
public class LocalNotificationScheduler : Serializable<LocalNotificationScheduler> {
	/// <summary>The framework's local notifications, named here over the game's PushNotifications MonoBehaviour.</summary>
	private class PushNotifications : Zenmetor.PushNotifications.PushNotifications { }

	/// <summary>
	/// Key under which CreateLocalNotificationToSchedule stores the type as a long and
	/// GetLocalNotificationType reads it back; notifications whose userInfo lacks it are treated as
	/// type None.
	/// </summary>
	private const string USER_INFO_TYPE_KEY = "Type";

	#region Deserialized Xml Data

	/// <summary>
	/// Cap on notifications sharing a calendar date and hour, compared with &gt;= against a count
	/// that leaves out FullEnergy notifications; with a cap of 2 and two others already in that
	/// hour, the cap counts as reached.
	/// </summary>
	[XmlAttribute("MaxLocalNotificationsPerHour")]
	public int MaxLocalNotificationsPerHour { get; set; }

	/// <summary>
	/// Same rule per calendar date; a cap of 0 counts as reached even when nothing is scheduled.
	/// </summary>
	[XmlAttribute("MaxLocalNotificationsPerDay")]
	public int MaxLocalNotificationsPerDay { get; set; }

	/// <summary>
	/// Parsed by TimeSpan.Parse on every read, as in 09:00:00; a malformed value throws
	/// FormatException at scheduling time. A start later than the end makes the window wrap past
	/// midnight.
	/// </summary>
	[XmlAttribute("SafeScheduleStartTime")]
	public string SafeScheduleStartTime { get; set; }

	[XmlAttribute("SafeScheduleEndTime")]
	public string SafeScheduleEndTime { get; set; }

	[XmlAttribute("DaysAheadToScheduleStaticEvents")]
	public double DaysAheadToScheduleStaticEvents { get; set; }
	
	public override string ToString() {
		return string.Format("[LocalNotificationScheduler: MaxLocalNotificationsPerHour={0}, MaxLocalNotificationsPerDay={1}, SafeScheduleStartTime={2}, SafeScheduleEndTime={3}]", MaxLocalNotificationsPerHour, MaxLocalNotificationsPerDay, SafeScheduleStartTime, SafeScheduleEndTime);
	}

	#endregion

	#region Helper Properties

	/// <summary>
	/// No caching: each access reparses the string, so a changed value is seen on the next check.
	/// </summary>
	private TimeSpan SchedulerStartTime {
		get { 
			return TimeSpan.Parse(SafeScheduleStartTime); 
		}
	}

	private TimeSpan SchedulerEndTime {
		get { 
			return TimeSpan.Parse(SafeScheduleEndTime); 
		}
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Runs its checks in a fixed order and returns after logging at the first failure: None type,
	/// missing configuration entry, a time earlier than AppManager's current time, an identical
	/// notification already scheduled, then a fire time outside the window. sourceData is passed
	/// only to CreateAlertBody of the matching configuration entry.
	/// </summary>
	public void ScheduleLocalNotification(LocalNotificationCreationData.LocalNotificationType type, DateTime scheduleTime, object sourceData = null) {
		if (type == LocalNotificationCreationData.LocalNotificationType.None) {
			Debug.LogError("ScheduleLocalNotification | LocalNotificationType cannot be None! Use any value other than None. Exiting ScheduleLocalNotification...");
			return;
		}

		LocalNotificationCreationData localNotificationData = GetLocalNotificationCreationDataBasedOnType(type);
		if (localNotificationData == null) {
			Debug.LogError("ScheduleLocalNotification | localNotificationCreationData is null! This means there might be an error with LocalNotificationCreationData in the Configuration.xml file. Exiting ScheduleLocalNotification...");
			return;
		}

		// A time equal to the current time passes; the comparison uses the caller's value before
		// CreateLocalNotificationToSchedule relabels it as Utc.
		if (scheduleTime < AppManager.Instance.CurrentDateTime()) {
			Debug.LogWarning("ScheduleLocalNotification | Trying to schedule local notification of type: " + type + ", but it's scheduleTime is in the past! Cannot schedule local notifications in the past. Exiting ScheduleLocalNotification...");
			return;
		}

		// Built before the duplicate test because equality is judged on the built notification's
		// fireDate and stored type.
		PushNotifications.ILocalNotification localNotificationToSchedule = CreateLocalNotificationToSchedule(localNotificationData, scheduleTime, sourceData);
		if (IsLocalNotificationScheduled(localNotificationToSchedule)) {
			Debug.LogWarning("ScheduleLocalNotification | localNotificationToSchedule is already scheduled! Exiting ScheduleLocalNotification...");
			return;
		}

		// Only the time of day of fireDate is checked; the date part plays no role.
		if (IsDateInSafeScheduleTimeRange(localNotificationToSchedule.fireDate)) {
			//If we havent reached Max Local Notifications Per Day, we can schedule new local notifications at any time in the day. Apply hourly cap, this is the first constraint.
			if (!ReachedMaxLocalNotificationsPerDay(localNotificationToSchedule.fireDate)) {
				// Under the daily cap, only the hourly count decides between direct scheduling and
				// hour-scoped cancellation.
				if (!ReachedMaxLocalNotificationsPerHour(localNotificationToSchedule.fireDate)) {
					ScheduleLocalNotification(localNotificationToSchedule);
				} else {
					//Check if we can apply some priority based magic to cancel some hourly scheduled local notifications to make room for newly scheduled local notification.
					PriorityBasedCancellationStrategy(CancellationType.Hourly, localNotificationToSchedule);
				}
			} else {
				//If newly prospected local notification is scheduled within an hour where hourly cap has NOT yet been reached, then we can "overwrite" it even though daily cap has already been reached. Apply daily cap, this is the second constraint.
				if (!ReachedMaxLocalNotificationsPerHour(localNotificationToSchedule.fireDate)) {
					// Only day-wide cancellation happens here; the new notification is scheduled
					// only if a slot is freed.
					PriorityBasedCancellationStrategy(CancellationType.Daily, localNotificationToSchedule);
				} else {
					//This is the case where hourly cap has been reached and daily cap has also been reached for the hour that the newly prospected local notification wants to be scheduled for. Check if we can apply some priority based magic to cancel some hourly scheduled local notifications to make room for newly scheduled local notification.
					PriorityBasedCancellationStrategy(CancellationType.Hourly, localNotificationToSchedule);
				}
			}
		} else {
			// The notification is dropped rather than moved; this method never calls
			// GetNextAvailableSafeDate.
			Debug.LogWarning("ScheduleLocalNotification | localNotificationToSchedule is scheduled outside of the SafeZone. Exiting ScheduleLocalNotification...");
			return;
		}
	}

	/// <summary>
	/// Cancels every scheduled notification whose stored type matches. Passing None also matches
	/// notifications without a Type key, since GetLocalNotificationType reports those as None.
	/// Nothing is cancelled when the framework returns no list or no instance.
	/// </summary>
	public void CancelAllScheduledLocalNotificationsOfType(LocalNotificationCreationData.LocalNotificationType type) {
		PushNotifications.ILocalNotification[] scheduledLocalNotificationsThatMatchType = GetScheduledLocalNotificationsThatMatchType(type);
		if (scheduledLocalNotificationsThatMatchType != null) {
			Zenmetor.PushNotifications.PushNotifications pushNotifications = PushNotifications.GetInstance();
			if (pushNotifications != null) {
				foreach (PushNotifications.ILocalNotification localNotification in scheduledLocalNotificationsThatMatchType) {
					pushNotifications.CancelLocalNotification(localNotification);
				}
			}
		}
	}

	#endregion

	#region Helper Methods

	/// <summary>
	/// Chooses whether the cancellation candidate is sought among notifications in the same hour or
	/// the same day as the new fire date.
	/// </summary>
	private enum CancellationType {
		Hourly = 0,
		Daily = 1
	}

	/// <summary>
	/// Cancels the lowest-priority notification in the hour or day of the new fire date, but only
	/// when the new one strictly outranks it; equal priority keeps the existing one. The new
	/// notification is scheduled in the freed slot.
	/// </summary>
	private void PriorityBasedCancellationStrategy(CancellationType cancellationType, PushNotifications.ILocalNotification localNotificationToSchedule) {
		// Candidates here include FullEnergy notifications, although the cap counts leave them
		// out, so a FullEnergy notification can be the one cancelled.
		PushNotifications.ILocalNotification lowestPriorityScheduledLocalNotification = null;
		switch (cancellationType) {
		case CancellationType.Hourly:
			lowestPriorityScheduledLocalNotification = GetLowestPriorityHourlyScheduledLocalNotification(localNotificationToSchedule.fireDate);
			break;

		case CancellationType.Daily:
			lowestPriorityScheduledLocalNotification = GetLowestPriorityDailyScheduledLocalNotification(localNotificationToSchedule.fireDate);
			break;
		}

		// Null when nothing is scheduled in that hour or day, which can happen with a cap of 0, or
		// when every candidate's priority is int.MaxValue.
		if (lowestPriorityScheduledLocalNotification != null) {
			int priorityOfLocalNotificationToSchedule = GetPriority(localNotificationToSchedule);
			int priorityOfLowestPriorityScheduledLocalNotification = GetPriority(lowestPriorityScheduledLocalNotification);

			// Strictly greater wins: with the lowest existing priority at 5, a new notification of
			// priority 5 is skipped and one of 6 replaces it. Larger numbers mean higher priority.
			if (priorityOfLocalNotificationToSchedule > priorityOfLowestPriorityScheduledLocalNotification) {
				CancelLocalNotification(lowestPriorityScheduledLocalNotification);
				ScheduleLocalNotification(localNotificationToSchedule);
			} else {
				// Lower-case scope names for the warning; the error branch below capitalises them
				// to match the method names it cites.
				string cancellationTypeStr = string.Empty;
				switch (cancellationType) {
				case CancellationType.Hourly:
					cancellationTypeStr = "hourly";
					break;

				case CancellationType.Daily:
					cancellationTypeStr = "daily";
					break;
				}

				Debug.LogWarning("ScheduleLocalNotification | localNotificationToSchedule has lower/equal priority than the existing lowest-priority-" + cancellationTypeStr + "-scheduled-local-notification. Skipping...");
			}
		} else {
			string cancellationTypeStr = string.Empty;
			switch (cancellationType) {
			case CancellationType.Hourly:
				cancellationTypeStr = "Hourly";
				break;

			case CancellationType.Daily:
				cancellationTypeStr = "Daily";
				break;
			}

			Debug.LogError("ScheduleLocalNotification | lowestPriorityScheduledLocalNotification should not be null because there should be at least 1 scheduled local notification! Check GetLowestPriority" + cancellationTypeStr + "ScheduledLocalNotification() for errors.");
		}
	}

	/// <summary>
	/// Converts the absolute fireDate into whole seconds from AppManager's current time; the int
	/// cast truncates, so 90.7 seconds becomes 90. DateTime subtraction ignores Kind, so the Utc
	/// label set earlier does not shift the result. userInfo is forwarded along with the alert
	/// body.
	/// </summary>
	private void ScheduleLocalNotification(PushNotifications.ILocalNotification localNotification) {
		Debug.Log("ScheduleLocalNotification | Scheduling local notification of type: " + GetLocalNotificationType(localNotification));

		TimeSpan dateDiff = localNotification.fireDate - AppManager.Instance.CurrentDateTime();
		ANotificationManager.ScheduleNotificationSecFromNow((int)dateDiff.TotalSeconds, localNotification.alertBody, string.Empty, localNotification.userInfo);
	}

	/// <summary>
	/// Cancels through the same framework instance that supplies the scheduled list the queries
	/// read.
	/// </summary>
	private void CancelLocalNotification(PushNotifications.ILocalNotification localNotification) {
		PushNotifications.GetInstance().CancelLocalNotification(localNotification);
	}

	private PushNotifications.ILocalNotification GetLowestPriorityHourlyScheduledLocalNotification(DateTime date) {
		return GetLowestPriorityLocalNotification(
			GetScheduledLocalNotificationsThatMatchHour(date)
		);
	}

	private PushNotifications.ILocalNotification GetLowestPriorityDailyScheduledLocalNotification(DateTime date) {
		return GetLowestPriorityLocalNotification(
			GetScheduledLocalNotificationsThatMatchDay(date)
		);
	}

	/// <summary>
	/// Keeps the first notification with the smallest priority: starting from int.MaxValue with a
	/// strict &lt;, priorities 3, 1, 1 select the first 1. A null or empty array returns null.
	/// Untyped or unconfigured notifications score int.MinValue and are picked before any
	/// configured one.
	/// </summary>
	private PushNotifications.ILocalNotification GetLowestPriorityLocalNotification(PushNotifications.ILocalNotification[] localNotifications) {
		PushNotifications.ILocalNotification lowestPriorityNotification = null;
		int currentLowestPriority = int.MaxValue;
		int currentPriorityIter = 0;

		if (localNotifications != null) {
			foreach (PushNotifications.ILocalNotification localNotification in localNotifications) {
				currentPriorityIter = GetPriority(localNotification);
				if (currentPriorityIter < currentLowestPriority) {
					currentLowestPriority = currentPriorityIter;
					lowestPriorityNotification = localNotification;
				}
			}
		}

		return lowestPriorityNotification;
	}

	/// <summary>
	/// int.MinValue is the fallback for None and for types with no configuration entry, ranking
	/// them below every configured type.
	/// </summary>
	private int GetPriority(PushNotifications.ILocalNotification localNotification) {
		int priority = int.MinValue;

		LocalNotificationCreationData.LocalNotificationType candidateType = GetLocalNotificationType(localNotification);
		if (candidateType != LocalNotificationCreationData.LocalNotificationType.None) {
			LocalNotificationCreationData tempLocalNotificationCreationData = GetLocalNotificationCreationDataBasedOnType(candidateType);
			if (tempLocalNotificationCreationData != null) {
				priority = tempLocalNotificationCreationData.Priority;
			}
		} else {
			Debug.LogWarning("GetPriority | LocalNotificationType of localNotification is None! Perhaps it was created by another 3rd party API.");
		}

		return priority;
	}

	/// <summary>
	/// SpecifyKind relabels without converting the clock value, so a Local 18:00 stays 18:00 tagged
	/// Utc. userInfo holds only the type, widened from int to long.
	/// </summary>
	private PushNotifications.ILocalNotification CreateLocalNotificationToSchedule(LocalNotificationCreationData localNotificationCreationData, DateTime scheduleTime, object sourceData) {
		PushNotifications.ILocalNotification localNotification = PushNotifications.GetInstance().CreateLocalNotification();
		localNotification.alertBody = localNotificationCreationData.CreateAlertBody(sourceData);
		if( scheduleTime.Kind != System.DateTimeKind.Utc )
		{
			scheduleTime = DateTime.SpecifyKind(scheduleTime, System.DateTimeKind.Utc);
		}
		localNotification.fireDate = scheduleTime;
		localNotification.userInfo = new Dictionary<string, long> {
			{ USER_INFO_TYPE_KEY, Convert.ToInt64((int)localNotificationCreationData.Type) }
		};

		return localNotification;
	}

	/// <summary>
	/// First configuration entry with this type, or null; a duplicate type in the configuration is
	/// shadowed by the earlier entry.
	/// </summary>
	private LocalNotificationCreationData GetLocalNotificationCreationDataBasedOnType(LocalNotificationCreationData.LocalNotificationType type) {
		LocalNotificationCreationData localNotificationCreationData = null;

		localNotificationCreationData = AppManager.Instance.Configuration.LocalNotificationConfig.LocalNotificationCreationObjects.Where(config => config.Type == type).FirstOrDefault();
		return localNotificationCreationData;
	}

	/// <summary>
	/// Convert.ToInt64 accepts the stored value whether it comes back as long or int, then the int
	/// cast yields the enum; a missing key gives None and a warning.
	/// </summary>
	private LocalNotificationCreationData.LocalNotificationType GetLocalNotificationType(PushNotifications.ILocalNotification localNotification) {
		LocalNotificationCreationData.LocalNotificationType localNotificationType = LocalNotificationCreationData.LocalNotificationType.None;

		if (localNotification.userInfo.Contains(USER_INFO_TYPE_KEY)) {
			localNotificationType = (LocalNotificationCreationData.LocalNotificationType)(int)Convert.ToInt64(localNotification.userInfo[USER_INFO_TYPE_KEY]);
		} else {
			Debug.LogWarning("GetLocalNotificationType | Local Notification userInfo dictionary was not created by this scheduler! Perhaps it was created by another 3rd party API.");
		}

		return localNotificationType;
	}

	/// <summary>
	/// Null when the framework returns no list, otherwise a possibly empty array.
	/// </summary>
	private PushNotifications.ILocalNotification[] GetScheduledLocalNotificationsThatMatchType(LocalNotificationCreationData.LocalNotificationType type) {
		PushNotifications.ILocalNotification[] scheduledLocalNotificationsThatMatchType = null;

		PushNotifications.ILocalNotification[] localNotifications = PushNotifications.GetInstance().GetScheduledLocalNotifications();
		if (localNotifications != null) {
			scheduledLocalNotificationsThatMatchType = localNotifications.Where(i => GetLocalNotificationType(i) == type).ToArray();
		}

		return scheduledLocalNotificationsThatMatchType;
	}

	/// <summary>
	/// Matches on calendar date fields only, ignoring Kind; 23:30 and 00:15 on the next day fall on
	/// different days.
	/// </summary>
	private PushNotifications.ILocalNotification[] GetScheduledLocalNotificationsThatMatchDay(DateTime date) {
		PushNotifications.ILocalNotification[] scheduledLocalNotificationsThatMatchDay = null;

		PushNotifications.ILocalNotification[] localNotifications = PushNotifications.GetInstance().GetScheduledLocalNotifications();
		if (localNotifications != null) {
			scheduledLocalNotificationsThatMatchDay = localNotifications.Where(i =>
				i.fireDate.Year == date.Year &&
				i.fireDate.Month == date.Month &&
				i.fireDate.Day == date.Day
			).ToArray();
		}

		return scheduledLocalNotificationsThatMatchDay;
	}

	/// <summary>
	/// Same day filter minus one type; the caps use it to leave FullEnergy notifications out of
	/// their counts.
	/// </summary>
	private PushNotifications.ILocalNotification[] GetScheduledLocalNotificationsThatMatchDayWithoutType(DateTime date, LocalNotificationCreationData.LocalNotificationType type) {
		PushNotifications.ILocalNotification[] scheduledLocalNotificationsThatMatchDay = null;

		PushNotifications.ILocalNotification[] localNotifications = PushNotifications.GetInstance().GetScheduledLocalNotifications();
		if (localNotifications != null) {
			scheduledLocalNotificationsThatMatchDay = localNotifications.Where(i =>
				i.fireDate.Year == date.Year &&
			i.fireDate.Month == date.Month &&
			i.fireDate.Day == date.Day &&
			GetLocalNotificationType(i) != type
			).ToArray();
		}

		return scheduledLocalNotificationsThatMatchDay;
	}

	/// <summary>
	/// Narrows the day matches to the same Hour, so 14:05 and 14:59 share an hour while 15:00 does
	/// not.
	/// </summary>
	private PushNotifications.ILocalNotification[] GetScheduledLocalNotificationsThatMatchHour(DateTime date) {
		PushNotifications.ILocalNotification[] scheduledLocalNotificationsThatMatchHour = null;

		PushNotifications.ILocalNotification[] scheduledLocalNotificationsThatMatchDay = GetScheduledLocalNotificationsThatMatchDay(date);
		if (scheduledLocalNotificationsThatMatchDay != null) {
			scheduledLocalNotificationsThatMatchHour = scheduledLocalNotificationsThatMatchDay.Where(i => i.fireDate.Hour == date.Hour).ToArray();
		}

		return scheduledLocalNotificationsThatMatchHour;
	}

	private PushNotifications.ILocalNotification[] GetScheduledLocalNotificationsThatMatchHourWithoutType(DateTime date, LocalNotificationCreationData.LocalNotificationType type) {
		PushNotifications.ILocalNotification[] scheduledLocalNotificationsThatMatchHour = null;

		PushNotifications.ILocalNotification[] scheduledLocalNotificationsThatMatchDay = GetScheduledLocalNotificationsThatMatchDayWithoutType(date, type);
		if (scheduledLocalNotificationsThatMatchDay != null) {
			scheduledLocalNotificationsThatMatchHour = scheduledLocalNotificationsThatMatchDay.Where(i => i.fireDate.Hour == date.Hour).ToArray();
		}

		return scheduledLocalNotificationsThatMatchHour;
	}
	
	/// <summary>
	/// With a cap of 3, two typed notifications plus one FullEnergy in that hour count as 2, so the
	/// cap is not reached.
	/// </summary>
	private bool ReachedMaxLocalNotificationsPerHour(DateTime date) {
		bool reachedMaxLocalNotificationsPerHour = false;

		PushNotifications.ILocalNotification[] scheduledLocalNotificationsThatMatchHour = GetScheduledLocalNotificationsThatMatchHourWithoutType(date, LocalNotificationCreationData.LocalNotificationType.FullEnergy);
		if (scheduledLocalNotificationsThatMatchHour != null && scheduledLocalNotificationsThatMatchHour.Length >= MaxLocalNotificationsPerHour) {
			reachedMaxLocalNotificationsPerHour = true;
		}

		return reachedMaxLocalNotificationsPerHour;
	}

	private bool ReachedMaxLocalNotificationsPerDay(DateTime date) {
		bool reachedMaxLocalNotificationsPerDay = false;

		PushNotifications.ILocalNotification[] scheduledLocalNotificationsThatMatchDay = GetScheduledLocalNotificationsThatMatchDayWithoutType(date, LocalNotificationCreationData.LocalNotificationType.FullEnergy);
		if (scheduledLocalNotificationsThatMatchDay != null && scheduledLocalNotificationsThatMatchDay.Length >= MaxLocalNotificationsPerDay) {
			reachedMaxLocalNotificationsPerDay = true;
		}

		return reachedMaxLocalNotificationsPerDay;
	}
	
	/// <summary>
	/// A notification counts as scheduled when any entry in the framework's list has the same type
	/// and fireDate; the alert body is not compared.
	/// </summary>
	private bool IsLocalNotificationScheduled(PushNotifications.ILocalNotification localNotification) {
		bool scheduled = false;

		PushNotifications.ILocalNotification[] scheduledLocalNotifications = PushNotifications.GetInstance().GetScheduledLocalNotifications();
		if (scheduledLocalNotifications != null) {
			foreach (PushNotifications.ILocalNotification scheduledLocalNotification in scheduledLocalNotifications) {
				if (LocalNotificationsAreEqual(localNotification, scheduledLocalNotification)) {
					scheduled = true;
					break;
				}
			}
		}

		return scheduled;
	}

	/// <summary>
	/// Notifications with type None never equal anything, so ones lacking the Type key are never
	/// treated as duplicates. DateTime equality compares ticks and ignores Kind.
	/// </summary>
	private bool LocalNotificationsAreEqual(PushNotifications.ILocalNotification a, PushNotifications.ILocalNotification b) {
		if (a == null || b == null) {
			return false;
		}

		LocalNotificationCreationData.LocalNotificationType aType = GetLocalNotificationType(a);
		LocalNotificationCreationData.LocalNotificationType bType = GetLocalNotificationType(b);
		if (aType == LocalNotificationCreationData.LocalNotificationType.None || bType == LocalNotificationCreationData.LocalNotificationType.None) {
			return false;
		}

		if (a.fireDate == b.fireDate && aType == bType) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Tests only the time of day, with both window ends inclusive.
	/// </summary>
	public bool IsDateInSafeScheduleTimeRange(DateTime date) {
		return IsDateInTimeRange(date, SchedulerStartTime, SchedulerEndTime);
	}

	/// <summary>
	/// Moves the date to the window end on the same day; a date already past the end moves to the
	/// window start on the next day.
	/// </summary>
	public DateTime GetNextAvailableSafeDate(DateTime date) {
		// With a 09:00–21:00 window, 14:30 gives a difference of 6:30 and returns 21:00 the same
		// day; 22:00 gives -1:00 and returns 09:00 the next day; 07:00 also returns 21:00 the same
		// day, not 09:00.
		TimeSpan difference = SchedulerEndTime.Subtract(date.TimeOfDay);
		if (difference < TimeSpan.Zero) {
			return date.Date.AddDays(1).Add(SchedulerStartTime);
		}
		return date.Add(difference);
	}

	/// <summary>
	/// Drops the date and compares only TimeOfDay.
	/// </summary>
	private bool IsDateInTimeRange(DateTime date, TimeSpan startTime, TimeSpan endTime) {
		return IsDateInTimeRange(date.TimeOfDay, startTime, endTime);
	}

	/// <summary>
	/// Both bounds are inclusive. When start is after end the window wraps midnight: for
	/// 22:00–06:00, 23:30 and 05:00 are in range and 12:00 is not. Equal start and end admit only
	/// that exact moment.
	/// </summary>
	private bool IsDateInTimeRange(TimeSpan dateTime, TimeSpan startTime, TimeSpan endTime) {
		bool inRange = false;

		if (startTime <= endTime) {
			if (dateTime >= startTime && dateTime <= endTime) {
				inRange = true;
			}
		} else if (dateTime >= startTime || dateTime <= endTime) {
			inRange = true;
		}

		return inRange;
	}

	#endregion
}
