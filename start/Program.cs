using System;
using UnityEngine;

/// <summary>
/// The start program: registers the scenes, loads FirstIn and runs the engine loop, reading one
/// typed command a line (the phone's screen and touch) between frames.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScenes.Start();
        Engine.Frame();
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
