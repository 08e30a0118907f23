using UnityEngine;

/// <summary>
/// The camera's post processing: while enabled, the effects of its configuration apply to what the
/// camera renders.
/// </summary>
public class PostProcessManager : MonoBehaviour
{
    /// <summary>
    /// The configuration whose settings are used; its object carries the settings components.
    /// </summary>
    public PostProcessConfiguration defaultConfiguration;
}
