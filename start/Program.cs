using System;
using UnityEngine;

/// <summary>
/// The start program: registers the scenes, loads FirstIn and runs the engine loop, reading one
/// typed command a line (the phone's screen and touch) between frames. The option "test" adds the
/// test build's panel.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameScenes.Start();
        Engine.Frame();
        if (args.Length > 0 && args[0] == "test")
        {
            // A test build's panel, kept across scenes.
            TestModeManager.Instance.Build();
            GameObject.DontDestroyOnLoad(TestModeManager.Instance.gameObject);
        }
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Device.Run(line))
            {
                break;
            }
            Engine.Frame();
        }
    }
}
