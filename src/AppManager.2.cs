using System.Collections;

/// <summary>
/// The app's members that hold and start the gameplay scene's persistent managers (sounds, player
/// outfits, crowd) and restart the app; they build with the gameplay scene.
/// </summary>
public partial class AppManager
{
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
    /// Starts the app over from the Boot scene.
    /// </summary>
    public void Reboot()
    {
        Loading.LoadBoot(Loading.LoadFrom.UNKNOWN);
    }
}
