// Stand-in for the platform SDK's logger: its lines go to the engine's log.
using UnityEngine;

public static class ADebug
{
    public static void Log(string message) { Debug.Log("[SDK] " + message); }

    public static void LogError(string message) { Debug.LogError("[SDK] " + message); }
}
