using UnityEngine;

/// <summary>
/// The Android back key. A press closes the topmost open dialog under the UI that the scene hands
/// in with SetUIReferenceCamera, unless a live (blitz) game holds the player in its screens. It
/// lives across scene loads; Loading calls removeAll as it leaves a scene.
/// </summary>
public class BackKeyManager : MonoBehaviour
{
    private static BackKeyManager _instance;

    /// <summary>
    /// Created on first use, on its own object that survives scene loads.
    /// </summary>
    public static BackKeyManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("BackKeyManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<BackKeyManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Set while the opponent's turn of a live game is shown; the back key is ignored.
    /// </summary>
    public bool isBlitzMode = false;

    /// <summary>
    /// Set once a live game has asked for an offensive strategy with its exit hidden; the back key
    /// is ignored until removeAll.
    /// </summary>
    public bool isBlitzChooseOffensive = false;

    /// <summary>
    /// Set once a live game has asked for a fourth down play with its exit hidden; the back key is
    /// ignored until removeAll.
    /// </summary>
    public bool isBlitzChooseFourthDownPlay = false;

    private GameObject _uiReference;

    /// <summary>
    /// The object under which the scene's dialogs open.
    /// </summary>
    public void SetUIReferenceCamera(GameObject uiReference)
    {
        _uiReference = uiReference;
    }

    /// <summary>
    /// Forgets the scene's UI and the live game flags, so nothing of a scene being left is acted on.
    /// </summary>
    public void removeAll()
    {
        _uiReference = null;
        isBlitzMode = false;
        isBlitzChooseOffensive = false;
        isBlitzChooseFourthDownPlay = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackKey();
        }
    }

    private void OnBackKey()
    {
        if (isBlitzMode || isBlitzChooseOffensive || isBlitzChooseFourthDownPlay || _uiReference == null)
        {
            return;
        }
        // Dialogs are parented in the order they open, so the last one found is the topmost.
        UIDialog[] dialogs = _uiReference.GetComponentsInChildren<UIDialog>();
        if (dialogs.Length > 0)
        {
            dialogs[dialogs.Length - 1].Close();
        }
    }
}
