/*
 * Drives scene changes through an intermediate loading scene. The static Load methods store the
 * target scene and flags in static fields, which outlive the scene change, and then switch scenes;
 * LoadMenu also starts retrying refreshes of the games and leagues lists. In the loading scene,
 * Start shows a hint, waits for the refresh flags and loads the target asynchronously. It then
 * waits for the target's managers, unloads unused assets and destroys itself, and OnDestroy clears
 * isLoading.
 */
using GameServer;
using System;
using System.Collections;
using UnityEngine;

public class Loading : MonoBehaviour
{
    public enum LoadFrom
    {
        UNKNOWN,
        BOOT,
        MAINMENU,
        GAMEPLAY
    }
    /// <summary>
    /// The counter is checked after it is incremented, so failures 1–3 each trigger a retry and the
    /// fourth shows the network restart popup, four requests in all.
    /// </summary>
    private const int REFRESH_ATTEMPTS = 3;
    public GameObject DialogBestListLoadingInfoRoot;
    public DialogBestListLoadingInfo DialogBestListLoadingInfo;

    /// <summary>
    /// Static, so values set before Application.LoadLevel are still there when the new scene's
    /// instance runs Start.
    /// </summary>
    private static string sceneToLoad;
    private static bool loadingToGameplay;
    private static bool loadingFromGameplay;
    private static bool waitForGamesListRefresh;
    private static int refreshGameListAttempt;
    private static bool waitForLeaguesListRefresh;
    private static int refreshLeaguesListAttempt;

    public UILabel LoadingStatus;
    public UILabel LoadingStatusCount;

    public DialogPositionLoadingInfo dialogPositionLoadingInfo;
    
    private static string carryOverHint = string.Empty;
    private static string carryOverCount = string.Empty;
    private static LoadFrom currentLoadFrom = LoadFrom.UNKNOWN;
    public static bool isLoading = false;
    public static bool isNetworkPopupInProgress = false;

    public static void LoadMenu(LoadFrom loadFrom, string hint = "", string count = "")
	{
        currentLoadFrom = loadFrom;
        ADebug.Log("LORROVIA --> loading is TRUE");
        isLoading = true;

		BackKeyManager.Instance.removeAll();
        carryOverHint = hint;
        carryOverCount = count;

        // Resets the time scale so the next scene does not inherit a paused or slowed clock from
        // the scene being left.
        Time.timeScale = 1;

		// Has to be read before loadingToGameplay and sceneToLoad are overwritten below, since the
		// previous target is the only record that the game is coming back from a match.
		loadingFromGameplay = loadingToGameplay && !string.IsNullOrEmpty(sceneToLoad) && !sceneToLoad.Equals("Boot") && !sceneToLoad.Equals("GameServerTest");
		loadingToGameplay = false;
		sceneToLoad = "MainMenu";

		// Started before the scene switch so the requests run while the loading screen shows.
		// Their callbacks clear the wait flags that WaitForGamesListRefresh polls.
		RefreshGameList();
		RefreshLeagueList();
		Application.LoadLevel("Loading");
	}

	public static void LoadGameplay(LoadFrom loadFrom)
	{
        currentLoadFrom = loadFrom;
        ADebug.Log("LORROVIA --> loading is TRUE");
        isLoading = true;

		AppManager.Instance.GameplayBackgroundCounter = 0;

		Time.timeScale = 1;
		loadingToGameplay = true;
		loadingFromGameplay = false;
		sceneToLoad = "Gameplay";

        // A configured stadium unlock replaces the default scene once the user's stadium level
        // reaches its Level. For example, with an unlock level of 3, a stadium level of 3 loads
        // the scene named by the unlock's ID, while 2 keeps "Gameplay".
        if (AppManager.Instance.Configuration.MoneyTree.MoneyTreeStadiumUnlock != null)
        {
            int moneyTreeLevelForStadiumUnlock = AppManager.Instance.Configuration.MoneyTree.MoneyTreeStadiumUnlock.Level;
            UserMoneyTreeData userMoneyTreeData = AppManager.Instance.UserData.UserMoneyTreeData;
            if ((userMoneyTreeData != null) && (userMoneyTreeData.UserMoneyTreeStadiumData != null) && (userMoneyTreeData.UserMoneyTreeStadiumData.StadiumLevel >= moneyTreeLevelForStadiumUnlock))
            {
                sceneToLoad = AppManager.Instance.Configuration.MoneyTree.MoneyTreeStadiumUnlock.ID;
            }
        }

        Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Goes straight to the scene, skipping the loading scene and isLoading. loadingToGameplay is
	/// set to true, but LoadMenu excludes this scene name and "Boot", so returning from either is
	/// not treated as coming back from a match.
	/// </summary>
	public static void LoadTestScreen(LoadFrom loadFrom)
	{
        currentLoadFrom = loadFrom;

		Time.timeScale = 1;
		loadingToGameplay = true;
		loadingFromGameplay = false;
		sceneToLoad = "GameServerTest";

		Application.LoadLevel("GameServerTest");
	}

	public static void LoadBoot(LoadFrom loadFrom)
	{
        currentLoadFrom = loadFrom;

		Time.timeScale = 1;
		loadingToGameplay = true;
		loadingFromGameplay = false;
		sceneToLoad = "Boot";

		Application.LoadLevel("Boot");
	}
	
	public static string GetSceneToLoad()
	{
		return sceneToLoad;
	}

	public static void RefreshGameList()
	{
		waitForGamesListRefresh = true;
		refreshGameListAttempt = 0;

		// Assigned null first so the delegate can call itself for retries. A NOT_MODIFIED response
		// counts as success. Once the popup shows, the wait flag stays true and the loading
		// coroutine keeps waiting.
		Action doRefresh = null;
		doRefresh = delegate()
		{
			Persistence.Game.GetUserGames(AppManager.Instance.UserData.GameList, AppManager.Instance.UserData, (ResponseStatus status) =>
		     {
				if (status == ResponseStatus.NO_ERROR || status == ResponseStatus.NOT_MODIFIED)
				{
					waitForGamesListRefresh = false;
				}
				else
				{
					refreshGameListAttempt++;
					if (refreshGameListAttempt > REFRESH_ATTEMPTS)
					{
						NetworkPopupsManager.ShowNetworkRestart();
					}
					else
					{
						doRefresh();
					}
				}
		     });
		};
		doRefresh();
	}

	public static void RefreshLeagueList()
	{
		waitForLeaguesListRefresh = true;
		refreshLeaguesListAttempt = 0;
		
		Action doRefresh = null;
		doRefresh = delegate()
		{
			GameActions.LeagueActions.RefreshLeagues((bool success) => {
				if (success)
				{
					waitForLeaguesListRefresh = false;
				}
				else
				{
					refreshLeaguesListAttempt++;
					if (refreshLeaguesListAttempt > REFRESH_ATTEMPTS)
					{
						NetworkPopupsManager.ShowNetworkRestart();

					}
					else
					{
						doRefresh();
					}
				}
			});
		};
		doRefresh();
	}
	
	private IEnumerator Start()
	{
        // Keeps this object alive through LoadLevelAsync so the coroutine can continue after the
        // target scene replaces the loading scene.
        DontDestroyOnLoad(gameObject);

        // The position info dialog opens only when returning from a match with more than 3 games
        // played, for example 3 wins and 1 loss, and only if the dialog is assigned.
        if (dialogPositionLoadingInfo != null && loadingFromGameplay && AppManager.Instance.UserData.UserStatData.OverallWins + AppManager.Instance.UserData.UserStatData.OverallLosses > 3)
        {
            dialogPositionLoadingInfo.Init();
        }

        // Going to gameplay before the tutorial has been tried sets no hint. The best list dialog
        // is awaited only after more than 2 games.
        if (loadingToGameplay && AppManager.Instance.UserData.MiscUserData.HasTriedTutorial)
        {
            if (AppManager.Instance.UserData.UserStatData.OverallLosses + AppManager.Instance.UserData.UserStatData.OverallWins > 2)
                yield return AppManager.Instance.StartCoroutine(DialogBestListLoadingInfo.Set());
            SetLoadingStatus(HelperFunctions.DetermineAndGetHintToShow(false));
        }
        else if (!loadingToGameplay)
        {
            SetLoadingStatus(HelperFunctions.DetermineAndGetHintToShow(true));
        }

	    yield return StartCoroutine(WaitForGamesListRefresh());

        SetLoadingStatusCount("95");
        yield return Application.LoadLevelAsync(sceneToLoad);

        if (loadingToGameplay)
        {
            yield return StartCoroutine(WaitForGameplayLoad());
            yield return StartCoroutine(WaitForHUDLoad());
			yield return Resources.UnloadUnusedAssets();
        }
        else
        {
            SetLoadingStatusCount("96");
            yield return StartCoroutine(WaitForMenuLoad());
            SetLoadingStatusCount("97");
			yield return Resources.UnloadUnusedAssets();
        }

        SetLoadingStatusCount("99");
        Destroy(gameObject);
	}

	/// <summary>
	/// Clears the carried-over hint and count while waiting, so values passed to LoadMenu last only
	/// for this loading screen. If the menu has already finished loading, the loop body never runs
	/// and the values are kept.
	/// </summary>
	private IEnumerator WaitForMenuLoad()
	{
	    while ((ShellManager.Instance == null) || ((ShellManager.Instance != null) && ShellManager.Instance.IsLoading()))
	    {
	        yield return null;
            carryOverHint = string.Empty;
            carryOverCount = string.Empty;
	    }
	}
	
	private IEnumerator WaitForGameplayLoad()
	{
        while ((GameplayManager.Instance == null) || GameplayManager.Instance.IsLoading())
        {
			yield return null;
		}
	}
    private IEnumerator WaitForHUDLoad()
    {
        while ((HUDController.Instance == null) || HUDController.Instance.IsLoading())
        {
            yield return null;
        }
    }

	/// <summary>
	/// Waits for both flags. The progress text reflects the first flag still pending, and nothing
	/// is shown if neither is.
	/// </summary>
	private IEnumerator WaitForGamesListRefresh()
	{
        if (waitForGamesListRefresh)
        {
            SetLoadingStatusCount("85");
        }
        else if (waitForLeaguesListRefresh)
        {
            SetLoadingStatusCount("90");
        }

        while (waitForGamesListRefresh ||
               waitForLeaguesListRefresh)
        {
            yield return null;
        }
	}

	/// <summary>
	/// A hint passed to LoadMenu takes precedence over the computed message.
	/// </summary>
	private void SetLoadingStatus(string message)
	{
        if (LoadingStatus == null)
        {
            return;
        }
        
        if (!string.IsNullOrEmpty(carryOverHint))
        {
            LoadingStatus.text = carryOverHint;
        }
        else
        {
            LoadingStatus.text = message;
        }
	}

    /// <summary>
    /// Progress text is written only for loads started from BOOT; other loads leave the label
    /// unchanged.
    /// </summary>
    private void SetLoadingStatusCount(string message)
    {
        if (LoadingStatusCount != null)
        {
            if (currentLoadFrom == LoadFrom.BOOT)
            {
                LoadingStatusCount.text = message;
            }
        }
    }

    /// <summary>
    /// Runs when Start destroys the object at its end, clearing the flag set by LoadMenu and
    /// LoadGameplay.
    /// </summary>
    public void OnDestroy()
    {
        ADebug.Log("LORROVIA --> loading is FALSE");
        isLoading = false;
    }
}
