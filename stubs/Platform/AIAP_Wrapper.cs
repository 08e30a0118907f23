// Stand-in for the platform SDK's in-app purchase wrapper. There is no store here: nothing is
// owned (nothing was paid for) and the store supports nothing.
public class AIAP_Wrapper
{
    public static AIAP_Wrapper Instance { get; } = new AIAP_Wrapper();

    public bool IsSupported(Zenmetor.Plugins.AInAppPurchase.StoreCapability capability) { return false; }

    public void QueryOwnedItems() { ADebug.Log("IAP: no store, nothing owned"); }

    public void LauchGetMoreGames() { ADebug.Log("IAP: no store to show more games"); }
}

namespace Zenmetor.Plugins.AInAppPurchase
{
    public enum StoreCapability
    {
        MoreGamesLaunching
    }
}
