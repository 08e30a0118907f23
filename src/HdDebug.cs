using UnityEngine;

/// <summary>
/// Debug checks of the Hd framework.
/// </summary>
public static class HdDebug
{
    /// <summary>
    /// Logs the message as an error when the condition is false. Execution goes on either way, so
    /// callers fall back to a default after a failed assert.
    /// </summary>
    public static void Assert( bool condition, string message )
    {
        if ( !condition )
        {
            Debug.LogError( "Assert failed: " + message );
        }
    }
}
