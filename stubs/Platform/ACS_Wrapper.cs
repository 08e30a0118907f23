// Stand-in for the platform SDK's customer support wrapper. There is no support service here, so
// there are no support messages.
public class ACS_Wrapper
{
    public static ACS_Wrapper Instance { get; } = new ACS_Wrapper();

    string userID;

    public int NotificationCount { get { return 0; } }

    public void SetUserId(string id) { userID = id; }

    public void LaunchCustomerSupport() { ADebug.Log("Customer support: no service for user " + userID); }
}
