using System;
using UnityEngine;

/// <summary>
/// Does the engine's part and no more: registers, for each scene the program loads, the root
/// objects of that scene with their real components (Scenes), loads "Boot", and runs frames until the
/// frame limit (the first argument, 900 by default) passes. What the program
/// logs is printed.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        int maxFrames = args.Length > 0 ? int.Parse(args[0]) : 900;

        Scenes.Register();

        string scene = null;
        Application.LoadLevel("Boot");
        int frames = EngineHost.Run(maxFrames, 1f / 30f, () =>
        {
            if (Application.loadedLevelName != scene && Application.loadedLevelName != "")
            {
                scene = Application.loadedLevelName;
                Console.WriteLine("[frame " + Time.frameCount + "] scene " + scene);
            }
            return false;
        });
        Console.WriteLine("[frame " + Time.frameCount + "] stopped after " + frames + " frames in scene " + Application.loadedLevelName);
        return EngineHost.Exceptions.Count == 0 ? 0 : 1;
    }
}
