using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GameServer;
using UnityEngine;

/// <summary>
/// The app's persistent root object, the root of the Boot scene: its boot starts the sounds, loads
/// the configuration and the player database, signs the user in and fetches their data, then opens
/// the main menu; it holds all of that, and the managers, for every scene to reach through Instance.
/// </summary>
public class AppManager : MonoBehaviour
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

    /// <summary>
    /// The game's sounds: the boot creates and starts it, the gameplay scene plays through it.
    /// </summary>
    public GameSoundManager GameSoundManager { get; set; }

    /// <summary>
    /// The player models dressed in the two teams' kits; it registers itself when it starts and
    /// unregisters when destroyed.
    /// </summary>
    public PlayerOutfitManager OutfitManager { get; set; }

    /// <summary>
    /// The animated stadium crowd; it registers itself when it starts and unregisters when
    /// destroyed.
    /// </summary>
    public CrowdManager CrowdManager { get; set; }

    /// <summary>
    /// Builds the player models once, when the outfit manager registers.
    /// </summary>
    public IEnumerator InitOutfitManager()
    {
        if (OutfitManager != null)
        {
            yield return StartCoroutine(OutfitManager.Init());
        }
    }

    /// <summary>
    /// Builds the animated crowd once, when the crowd manager registers.
    /// </summary>
    public IEnumerator InitCrowdManager()
    {
        if (CrowdManager != null)
        {
            yield return StartCoroutine(CrowdManager.Init());
        }
    }

    /// <summary>
    /// Starts the app over from the Boot scene: this persistent root goes with the scene it leaves,
    /// so the Boot scene's own AppManager boots afresh.
    /// </summary>
    public void Reboot()
    {
        Destroy(gameObject);
        Loading.LoadBoot(Loading.LoadFrom.UNKNOWN);
    }

    /// <summary>
    /// The news the news dialog lists, once CheckForNews has fetched it.
    /// </summary>
    public NewsData NewsData { get; set; }

    /// <summary>
    /// Lower-case words a nickname may not contain (Resources/BadWords.txt, one a line).
    /// </summary>
    public string[] BadWords { get; set; }

    /// <summary>
    /// Set once the main menu has opened since the boot.
    /// </summary>
    public bool ReachedMainMenu { get; set; }

    /// <summary>
    /// How many times the boot tries to sign in before it waits a second between tries.
    /// </summary>
    private const int SIGN_IN_ATTEMPTS = 3;

    /// <summary>
    /// The boot: applies the device's quality tier, starts the sound manager and the game's sounds,
    /// loads the configuration, the player database and the camera settings (which the gameplay
    /// camera then uses) from Resources, sets up the managers, signs in (through this
    /// device's kept session, else as the device's user) and fetches or creates the user's data on
    /// the server, takes the server's clock, then opens the main menu through the loading screen.
    /// A later AppManager (a Boot scene loaded again) does nothing.
    /// </summary>
    private IEnumerator Start()
    {
        if (Instance != this)
        {
            yield break;
        }
        QualityManager.SetupQualityCategoryForCurrentDevice();
        Zenmetor.SoundManager.SoundManager.Init();
        GameSoundManager = new GameSoundManager();
        GameSoundManager.Init();
        UpdateSoundStatus();

        Configuration = Configuration.FromXML(ResourceText("Configuration"));
        PlayerDataList = PlayerDataList.FromXML(ResourceText("PlayerDataList"));
        using (StringReader reader = new StringReader(ResourceText("CameraSettings")))
        {
            CameraSettings = (CameraSettings)new XmlSerializer(typeof(CameraSettings)).Deserialize(reader);
        }
        EnableTSF16CAmera = true;
        BadWords = ResourceText("BadWords").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        StoreManager = new StoreManager();
        RewardsManager = new RewardsManager();
        // No video ad network is reachable here, so no provider is given and no video is available.
        Zenmetor.VideoAds.VideoAds.Init(new Zenmetor.VideoAds.Providers.IProvider[0]);

        UserData = new UserData();
        yield return StartCoroutine(SignIn());
        ServerTimeOffset = GameServerManager.Instance.getServerTime() - DateTime.UtcNow;
        PushNotifications.Register();

        DrawABTestGroups();
        ABTestManager = new ABTestManager();
        ABTestManager.Init();
        Loading.LoadMenu(Loading.LoadFrom.BOOT);
    }

    private static string ResourceText(string path)
    {
        return ((TextAsset)Resources.Load(path)).text;
    }

    /// <summary>
    /// Signs in, retrying until the server answers; a user the server has no team for yet is new,
    /// and starts with the configuration's tutorial team, which is saved for them.
    /// </summary>
    private IEnumerator SignIn()
    {
        int attempt = 0;
        ResponseStatus? status = null;
        while (status != ResponseStatus.NO_ERROR)
        {
            if (attempt++ >= SIGN_IN_ATTEMPTS)
            {
                yield return new WaitForSeconds(1f);
            }
            status = null;
            if (Persistence.Utils.Session.GetSessionId() != null)
            {
                Persistence.User.ResumeSession(UserData, UserData.DefaultUserAttributes, (ResponseStatus s) => { status = s; });
                while (status == null)
                {
                    yield return null;
                }
                if (status == ResponseStatus.UNAUTHORIZED)
                {
                    Persistence.Utils.Session.End();
                }
            }
            if (Persistence.Utils.Session.GetSessionId() == null)
            {
                status = null;
                Persistence.User.DeviceLogin(SystemInfo.deviceUniqueIdentifier, UserData, UserData.DefaultUserAttributes, (ResponseStatus s) => { status = s; });
                while (status == null)
                {
                    yield return null;
                }
            }
            if (status != ResponseStatus.NO_ERROR)
            {
                Debug.LogWarning("AppManager | sign-in failed: " + status);
            }
        }

        if (string.IsNullOrEmpty(UserData.RosterData.QB))
        {
            UserData tutorial = Configuration.TutorialUserData;
            UserData.RosterData = RosterData.FromXML(tutorial.RosterData.ToXML());
            UserData.ActiveUniformID = tutorial.ActiveUniformID;
            UserData.UniformsOwned.Items.Add(tutorial.ActiveUniformID);
            bool saved = false;
            while (!saved)
            {
                status = null;
                Persistence.User.SetAttributes(UserData, UserData.DefaultUserAttributes, (ResponseStatus s) => { status = s; });
                while (status == null)
                {
                    yield return null;
                }
                saved = status == ResponseStatus.NO_ERROR;
            }
        }
    }

    /// <summary>
    /// Puts the user in a group, drawn by its weights, of each active test they have none for; the
    /// groups are saved when one was drawn.
    /// </summary>
    private void DrawABTestGroups()
    {
        bool drawn = false;
        foreach (ABTest test in Configuration.ABTests.Items)
        {
            if (test.Active && UserData.UserABTestGroups.Get(test.TestID) == EABTestGroup.None)
            {
                UserData.UserABTestGroups.Groups[test.TestID] = test.GetABTestGroupForUser();
                drawn = true;
            }
        }
        if (drawn)
        {
            Persistence.User.SetAttributes(UserData, new List<string> { "UserABTestGroups" });
        }
    }

    private void Update()
    {
        if (GameSoundManager != null)
        {
            GameSoundManager.Update();
        }
    }

    /// <summary>
    /// Fetches the news (Resources/News.xml) into NewsData, a frame later as a download would
    /// arrive, then calls onDone.
    /// </summary>
    public IEnumerator CheckForNews(Action onDone)
    {
        yield return null;
        NewsData = NewsData.FromXML(ResourceText("News"));
        if (onDone != null)
        {
            onDone();
        }
    }

    /// <summary>
    /// Shows the interstitial ad of the placement through the ads plug-in.
    /// </summary>
    public void ShowInterstitial(string placement)
    {
        AAds_Wrapper.Instance.ShowPlacementAd(placement);
    }

    /// <summary>
    /// Applies the sound setting (PlayerPrefs "sound", 1 is on): every sound is heard at full
    /// volume when on and muted when off.
    /// </summary>
    public void UpdateSoundStatus()
    {
        AudioListener.volume = PlayerPrefs.GetInt("sound") == 1 ? 1f : 0f;
    }
}
