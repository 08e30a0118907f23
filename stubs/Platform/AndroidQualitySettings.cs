// Stand-in for the platform SDK's device tier detection: this device is an average one (tier 3 of
// 0 to 5). A test may set another tier before the program boots; EngineHost.Reset sets tier 3 again.
public static class AndroidQualitySettings
{
    public static AndroidQuality Quality { get; set; } = new AndroidQuality(3);
}

public class AndroidQuality
{
    public AndroidQuality(int tier) { Tier = tier; }

    public int Tier { get; private set; }
}
