// Stand-in for the in-game notification banners of the platform SDK: a banner goes to the log.
public class NotificationsManager
{
    public static NotificationsManager Instance { get; } = new NotificationsManager();

    public void ShowTieredSpenderNotification(int spentBefore, int spentNow, int tier)
    {
        ADebug.Log("Notification: spent " + spentBefore + " -> " + spentNow + ", tier " + tier);
    }
}
