// Stand-in for the platform SDK's ads wrapper (placement ads and rewarded videos). There is no ad
// network here: nothing loads, so nothing shows.
public class AAds_Wrapper
{
    public static AAds_Wrapper Instance { get; } = new AAds_Wrapper();

    public readonly AllAds allAds = new AllAds();

    public void PreloadVideo(System.Enum rewardType) { ADebug.Log("Ads: no ad network, no " + rewardType + " video"); }

    public void PreloadEnergyVideo() { ADebug.Log("Ads: no ad network, no energy video"); }

    public void LoadPlacementAd(string placement) { ADebug.Log("Ads: no ad network, no ad for " + placement); }

    public void ShowPlacementAd(string placement) { ADebug.Log("Ads: no ad loaded for " + placement); }

    public class AllAds
    {
        public readonly RewardedVideoAds RewardedVideo = new RewardedVideoAds();
    }

    public class RewardedVideoAds
    {
        public void Load(string placement) { ADebug.Log("Ads: no ad network, no rewarded video for " + placement); }
    }
}
