/*
 * Drives the configured notification scheduler against the device's notification store and reads
 * back what the store holds. The tests cover the time window, refusals of type None and of past
 * times, the hourly and daily limits with their priority-based replacement, and cancelling by
 * type. The store is one shared instance, so the constructor boots the program and empties the
 * store before every test. Times are built from tomorrow's midnight so they always lie in the
 * future.
 */
using System;
using Xunit;
using Store = Zenmetor.PushNotifications.PushNotifications;
using NotificationType = LocalNotificationCreationData.LocalNotificationType;

/// <summary>
/// The booted program's configured LocalNotificationScheduler (window 09:00-21:00, 1 an hour,
/// 2 a day; first-day reward priority 2, new-user engagement priority 1) on the device's
/// notification store.
/// </summary>
public class LocalNotificationTests : ProgramTest
{
    readonly LocalNotificationScheduler scheduler;
    readonly Store store = Store.GetInstance();
    /// <summary>
    /// Midnight UTC of the coming day; tests add hours to land inside or outside the 09:00-21:00
    /// window.
    /// </summary>
    readonly DateTime tomorrow = DateTime.UtcNow.Date.AddDays(1);

    public LocalNotificationTests()
    {
        BootToMainMenu();
        scheduler = AppManager.Instance.Configuration.LocalNotificationConfig.LocalNotificationScheduler;
        // Notifications left by earlier tests would stay in the shared store, so cancelling them
        // keeps every count within one test.
        foreach (Store.ILocalNotification scheduled in store.GetScheduledLocalNotifications())
        {
            store.CancelLocalNotification(scheduled);
        }
    }

    Store.ILocalNotification[] Scheduled { get { return store.GetScheduledLocalNotifications(); } }

    [Fact]
    public void SchedulesANotificationInsideItsTimeWindowWithItsText()
    {
        scheduler.ScheduleLocalNotification(NotificationType.NewUserEngagement, tomorrow.AddHours(10.5));

        Store.ILocalNotification scheduled = Assert.Single(Scheduled);
        Assert.Equal("Come back and collect your daily bonus!", scheduled.alertBody);
        // The fire date may lie up to two seconds before or one second after 10:30.
        Assert.InRange(scheduled.fireDate, tomorrow.AddHours(10.5).AddSeconds(-2), tomorrow.AddHours(10.5).AddSeconds(1));
    }

    [Fact]
    public void RefusesTypeNonePastTimesAndTimesOutsideTheWindow()
    {
        // Each call is refused in turn: type None, an hour ago, 23:00 after the window's end, and
        // 08:30 before its start.
        scheduler.ScheduleLocalNotification(NotificationType.None, tomorrow.AddHours(10.5));
        scheduler.ScheduleLocalNotification(NotificationType.NewUserEngagement, DateTime.UtcNow.AddHours(-1));
        scheduler.ScheduleLocalNotification(NotificationType.NewUserEngagement, tomorrow.AddHours(23));
        scheduler.ScheduleLocalNotification(NotificationType.NewUserEngagement, tomorrow.AddHours(8.5));

        Assert.Empty(Scheduled);
    }

    [Fact]
    public void TheWindowWrapsPastMidnightWhenItStartsAfterItEnds()
    {
        LocalNotificationScheduler night = new LocalNotificationScheduler { SafeScheduleStartTime = "22:00", SafeScheduleEndTime = "06:00" };

        Assert.True(night.IsDateInSafeScheduleTimeRange(tomorrow.AddHours(23.5)));
        Assert.True(night.IsDateInSafeScheduleTimeRange(tomorrow.AddHours(5)));
        Assert.False(night.IsDateInSafeScheduleTimeRange(tomorrow.AddHours(12)));
        // On the 09:00-21:00 scheduler, 10:30 gives that day's 21:00, and 22:00, past the end,
        // gives the next day's 09:00.
        Assert.Equal(tomorrow.AddHours(21), scheduler.GetNextAvailableSafeDate(tomorrow.AddHours(10.5)));
        Assert.Equal(tomorrow.AddDays(1).AddHours(9), scheduler.GetNextAvailableSafeDate(tomorrow.AddHours(22)));
    }

    [Fact]
    public void AFullHourMakesRoomByCancellingItsLowestPriorityNotificationOnlyForAHigherPriority()
    {
        scheduler.ScheduleLocalNotification(NotificationType.NewUserEngagement, tomorrow.AddHours(10.25));
        // One an hour: a second equal-priority notification in hour 10 is refused.
        scheduler.ScheduleLocalNotification(NotificationType.NewUserEngagement, tomorrow.AddHours(10.5));
        Assert.Single(Scheduled);

        // Priority 2 beats 1, so the 10:15 notification is cancelled and the 10:45 one takes its
        // place.
        scheduler.ScheduleLocalNotification(NotificationType.FirstDayReward, tomorrow.AddHours(10.75));
        Assert.Equal(10.75, Assert.Single(Scheduled).fireDate.TimeOfDay.TotalHours, 0.001);

        scheduler.ScheduleLocalNotification(NotificationType.FirstDayReward, tomorrow.AddHours(10.25));
        // Neither call displaces the FirstDayReward already in hour 10: the first has equal
        // priority, the second lower. The type is read back from userInfo as a long.
        scheduler.ScheduleLocalNotification(NotificationType.NewUserEngagement, tomorrow.AddHours(10.5));
        Assert.Equal((long)NotificationType.FirstDayReward, Assert.Single(Scheduled).userInfo["Type"]);
    }

    [Fact]
    public void AFullDayCancelsItsLowestPriorityNotificationToScheduleAHigherOne()
    {
        scheduler.ScheduleLocalNotification(NotificationType.FirstDayReward, tomorrow.AddHours(10.5));
        scheduler.ScheduleLocalNotification(NotificationType.NewUserEngagement, tomorrow.AddHours(12.5));
        scheduler.ScheduleLocalNotification(NotificationType.NewUserEngagement, tomorrow.AddDays(1).AddHours(12.5));
        // Expects the store to list notifications in scheduling order: today's reward and the next
        // day's engagement, leaving out today's engagement.
        Store.ILocalNotification[] kept = { Scheduled[0], Scheduled[2] };

        // Today already holds two, the daily limit, so the lower-priority 12:30 engagement is
        // cancelled and the 14:30 reward is listed after the two kept ones.
        scheduler.ScheduleLocalNotification(NotificationType.FirstDayReward, tomorrow.AddHours(14.5));

        Assert.Equal(kept, Scheduled[..2]);
        Assert.Equal(14, Scheduled[2].fireDate.Hour);
    }

    [Fact]
    public void CancelsEveryScheduledNotificationOfAType()
    {
        scheduler.ScheduleLocalNotification(NotificationType.NewUserEngagement, tomorrow.AddHours(10.5));
        scheduler.ScheduleLocalNotification(NotificationType.FirstDayReward, tomorrow.AddHours(12.5));

        scheduler.CancelAllScheduledLocalNotificationsOfType(NotificationType.FirstDayReward);

        Assert.Equal(10, Assert.Single(Scheduled).fireDate.Hour);
    }
}
