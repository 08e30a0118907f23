/*
 * Loads the active game from persistence behind a network progress popup and runs loadCallback
 * once the data is ready. When the load began from GameMetaData, the loaded game is compared with
 * it, and on a mismatch the loaded data is saved back and the game is loaded again. Failures show
 * a retry popup that reloads or resaves. The fields keep the metadata, the last loaded data and
 * the callback between these asynchronous steps.
 */
using System;
using UnityEngine;

public class GameLoaderUtility : MonoBehaviour
{
    /// <summary>
    /// Replaced only when a non-null callback is passed, so an earlier callback stays in use for
    /// later loads.
    /// </summary>
    public Action loadCallback;
    /// <summary>
    /// Null means the load came from NotifiedGameID, which makes OnLoadGameplay skip the sync
    /// check.
    /// </summary>
    GameMetaData _currentMetaData;
    /// <summary>
    /// The last loaded game, resent by the resync retry.
    /// </summary>
    GameData _currentGameData;

    public void LoadGameForGameplay(Action callback = null)
    {
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        
        // Obtain Game to load
        AppManager.Instance.ActiveGame = new GameData(AppManager.NotifiedGameID);
        // Clears metadata left over from an earlier load so the sync check is skipped for this
        // path.
        _currentMetaData = null;
        // The notified ID is used once and cleared after ActiveGame is built from it.
        AppManager.NotifiedGameID = null;
        if (callback!=null)
        {
            loadCallback = callback;
        }
        Persistence.Game.GetGameAndAttributes(AppManager.Instance.ActiveGame, GameData.AllSavableGameAttributes, OnLoadGameplay);
    }
    
    public void LoadGameForGameplay(GameMetaData currentMetaData, Action callback = null)
    {
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        
        // With null metadata, only the progress popup is shown and no load starts.
        if (currentMetaData != null)
        {
            _currentMetaData = currentMetaData;
            // Obtain Game to load
            AppManager.Instance.ActiveGame = new GameData(_currentMetaData.ID);
            AppManager.NotifiedGameID = null;
            if (callback!=null)
            {
                loadCallback = callback;
            }
            Persistence.Game.GetGameAndAttributes(AppManager.Instance.ActiveGame, GameData.AllSavableGameAttributes, OnLoadGameplay);
        }
    }

    /// <summary>
    /// Retry handler; when there is no metadata, ActiveGame is requested again as it stands.
    /// </summary>
    void ReloadGameForGameplay()
    {
        if (_currentMetaData != null)
        {
            LoadGameForGameplay(_currentMetaData);
        }
        else
        {
            NetworkPopupsManager.Instance.ShowNetworkProgress();
            Persistence.Game.GetGameAndAttributes(AppManager.Instance.ActiveGame, GameData.AllSavableGameAttributes, OnLoadGameplay);
        }
    }

    void OnResyncComplete(GameServer.ResponseStatus status)
    {
        if (status == GameServer.ResponseStatus.NO_ERROR)
        {
            // Reloads with metadata that OnLoadGameplay already rebuilt from the loaded game
            // before saving.
            LoadGameForGameplay(_currentMetaData);
        }
        else
        {
            // A failed resync save shows a retry popup that resends the same data.
            NetworkPopupsManager.Instance.ShowNetworkRetry(() =>
            {
                NetworkPopupsManager.Instance.ShowNetworkProgress();
                Persistence.Game.SaveGameAttributes(_currentGameData, GameData.AllSavableGameAttributes, OnResyncComplete, -1L);
            });
        }
    }
    
    public void OnLoadGameplay(GameData gameData, GameServer.ResponseStatus status)
	{
        _currentGameData = gameData;
        
		if (status == GameServer.ResponseStatus.NO_ERROR)
        {
            if(_currentMetaData != null && gameData != null)
            {
               // Sync means the same completion flag and the same next-turn user.
               bool isGameStateSync = gameData.Complete == _currentMetaData.Complete;
               bool isNextTurnSync = string.Equals(gameData.NextTurnUserID(), _currentMetaData.UserNextTurnID);
               bool isInSync = isGameStateSync && isNextTurnSync;
                
               if(!isInSync)
                 {
                     // Metadata is replaced before saving so the reload after the resync compares
                     // against what was just saved.
                     _currentMetaData = gameData.ToMetaData();
                     Persistence.Game.SaveGameAttributes(gameData, GameData.AllSavableGameAttributes, OnResyncComplete, -1L);
                 }
                 else
                 {
                     NetworkPopupsManager.Instance.HideNetworkProgress();
                     if (loadCallback != null)
                     {
                         loadCallback();
                     } 
                }
            }
            else if (_currentMetaData == null && gameData != null)
            {
                NetworkPopupsManager.Instance.HideNetworkProgress();
                if (loadCallback != null)
                {
                    loadCallback();
                }
            }
            else
            {
                // Success without game data is handled like a failed request.
                NetworkPopupsManager.Instance.ShowNetworkRetry(ReloadGameForGameplay);
            }
        }else
        {
            NetworkPopupsManager.Instance.ShowNetworkRetry(ReloadGameForGameplay);
        }
	}

}
