using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the test host does at start: the zlib bindings name the Windows and iOS libraries, so their
/// names are mapped to this machine's zlib.
/// </summary>
static class TestHost
{
    [ModuleInitializer]
    internal static void Start()
    {
        NativeLibrary.SetDllImportResolver(typeof(DotZLib.ZlibNativeWin).Assembly, (name, assembly, path) =>
            name == "zlib1.dll" || name == "__Internal" ? NativeLibrary.Load("libz.so.1") : IntPtr.Zero);
    }
}

/// <summary>
/// Each test starts on an empty engine, where the sound manager's update pump, a static that
/// outlives the engine's reset, is made again as in a new run of the program.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest() { NewEngine(); }

    public void Dispose() { NewEngine(); }

    /// <summary>Resets the engine, and the sound manager's update pump with it.</summary>
    protected static void NewEngine()
    {
        EngineHost.Reset();
        typeof(Zenmetor.SoundManager.Internals.UpdatePump).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>A new object of that name under the parent.</summary>
    protected static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>A prefab of that name that is only its component (a dialog or a row), whose component is returned.</summary>
    protected static T Prefab<T>(string name) where T : Component
    {
        return EngineHost.CreatePrefab(name).AddComponent<T>();
    }

    /// <summary>A data class read from the shipped resource of that name.</summary>
    protected static T Load<T>(string resource) where T : Serializable<T>
    {
        return Serializable<T>.FromXML(((TextAsset)Resources.Load(resource)).text);
    }
}
