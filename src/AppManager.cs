using System;
using UnityEngine;

/// <summary>
/// The app's persistent root object: it holds the loaded configuration, the player database, the
/// signed-in user's data and the store, for every scene to reach through Instance.
/// Loading them at start is the boot's job (not written yet); until then whoever starts the app,
/// or a test, sets them.
/// </summary>
public partial class AppManager : MonoBehaviour
{
    /// <summary>
    /// The first AppManager to wake; it survives scene loads. A later one leaves it in place.
    /// </summary>
    public static AppManager Instance { get; private set; }

    public Configuration Configuration { get; set; }

    public PlayerDataList PlayerDataList { get; set; }

    public UserData UserData { get; set; }

    public StoreManager StoreManager { get; set; }

    /// <summary>
    /// How far the server's clock is ahead of this device's; the boot sets it from the server
    /// time once signed in, and it is zero until then.
    /// </summary>
    public TimeSpan ServerTimeOffset { get; set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// The current time by the server's clock (UTC), which all dates in the game data use.
    /// </summary>
    public DateTime CurrentDateTime()
    {
        return DateTime.UtcNow + ServerTimeOffset;
    }

    /// <summary>
    /// The user's A/B test groups and their lookups; the boot sets it.
    /// </summary>
    public ABTestManager ABTestManager { get; set; }

    /// <summary>
    /// The game the user is playing or about to play: set when a game is loaded for gameplay, read
    /// by the gameplay scene.
    /// </summary>
    public GameData ActiveGame { get; set; }

    /// <summary>
    /// Works out the rewards of a finished game; the boot creates it.
    /// </summary>
    public RewardsManager RewardsManager { get; set; }

    /// <summary>
    /// The gameplay camera's parameters and views; the gameplay camera uses them only when
    /// EnableTSF16CAmera is on, and keeps its own settings otherwise.
    /// </summary>
    public CameraSettings CameraSettings { get; set; }

    /// <summary>
    /// Whether the gameplay camera takes its parameters, shakes and transitions from CameraSettings.
    /// </summary>
    public bool EnableTSF16CAmera { get; set; }

    /// <summary>
    /// How many gameplay backgrounds were shown since the last gameplay load.
    /// </summary>
    public int GameplayBackgroundCounter { get; set; }

    /// <summary>
    /// True while a new game is being set up from the main menu.
    /// </summary>
    public bool SettingUpGame { get; set; }

    /// <summary>
    /// The game a push notification opened the app for; the next gameplay load loads it.
    /// </summary>
    public static string NotifiedGameID { get; set; }

    /// <summary>
    /// Whether a rewarded video can be played for the item now (the video ads are started by the
    /// boot).
    /// </summary>
    public bool IsVideoForItemAvailable(VideoRewardType rewardType)
    {
        return Zenmetor.VideoAds.VideoAds.isAvailable;
    }

    /// <summary>
    /// Plays a rewarded video for the item; onDone learns whether it was watched to its reward
    /// (false at once when no video is available).
    /// </summary>
    public void PlayVideoForItem(VideoRewardType rewardType, Action<bool> onDone)
    {
        if (!IsVideoForItemAvailable(rewardType))
        {
            onDone(false);
            return;
        }
        bool bRewarded = false;
        Action<uint> rewarded = delegate(uint amount) { bRewarded = true; };
        Action finished = null;
        finished = delegate()
        {
            Zenmetor.VideoAds.VideoAds.onReward -= rewarded;
            Zenmetor.VideoAds.VideoAds.onFinished -= finished;
            onDone(bRewarded);
        };
        Zenmetor.VideoAds.VideoAds.onReward += rewarded;
        Zenmetor.VideoAds.VideoAds.onFinished += finished;
        Zenmetor.VideoAds.VideoAds.Show();
    }
}
