// Stand-in for the platform SDK's push notification wrapper. There is no push service here, so
// the device has no registration id.
public class ANM_Wrapper
{
    public static ANM_Wrapper Instance { get; } = new ANM_Wrapper();

    public string GetRegistrationId() { return null; }
}
