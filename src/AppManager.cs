using System;
using UnityEngine;

/// <summary>
/// The app's persistent root object: it holds the loaded configuration, the player database, the
/// signed-in user's data and the store, for every scene to reach through Instance.
/// Loading them at start is the boot's job (not written yet); until then whoever starts the app,
/// or a test, sets them.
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
}
