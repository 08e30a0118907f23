// Stand-in for the AdColony video ads SDK. There is no ad network here, so no rewarded (V4VC)
// video is ever available and none is shown; its events never fire.
using System;

public static class AdColony
{
    public static event Action OnVideoStarted;
    public static event Action<bool> OnVideoFinished;
    public static event Action<bool, string, int> OnV4VCResult;

    public static void SetCustomID(string customID) { ADebug.Log("AdColony: custom id " + customID); }

    public static void Configure(string appVersion, string appID, params string[] zoneIDs)
    {
        ADebug.Log("AdColony: configured " + appID + " " + appVersion + " for zones " + string.Join(",", zoneIDs));
    }

    public static bool IsV4VCAvailable(string zoneID) { return false; }

    public static bool ShowV4VC(bool popupResult, string zoneID) { return false; }

    public static int GetV4VCAmount(string zoneID) { return 0; }
}
