using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared yield instructions: a coroutine that waits the same time over and over (an animation
/// frame, say) gets one WaitForSeconds per duration instead of a new one each time.
/// </summary>
public static class GlobalYields
{
    static readonly Dictionary<float, WaitForSeconds> waits = new Dictionary<float, WaitForSeconds>();

    /// <summary>
    /// A wait of the given seconds of scaled time, the same instance for the same seconds.
    /// </summary>
    public static WaitForSeconds Get(float seconds)
    {
        WaitForSeconds wait;
        if (!waits.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            waits[seconds] = wait;
        }
        return wait;
    }
}
