using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs in a fresh world with its own save folder, and plays the game through the start
/// program's scenes and typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const string MENU = "UIRoot/MainMenuDialog/";
    protected readonly List<string> Log = new List<string>();
    private readonly string _saveDir;

    protected static SaveDataManager Save
    {
        get { return SaveDataManager.Instance; }
    }

    protected GameTest()
    {
        _saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(_saveDir);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", _saveDir);
        NewWorld();
    }

    /// <summary>
    /// Drops every object and the game's plain singletons, as a new start of the program does; the
    /// save folder stays.
    /// </summary>
    protected void NewWorld()
    {
        Engine.OnLog -= Log.Add;
        Engine.Reset();
        ClearSingletons();
        SaveDataManager.PATH_DATA = Application.persistentDataPath + "/SAVE.dat";
        Engine.OnLog += Log.Add;
    }

    /// <summary>
    /// Starts the game as the start program does and lets the given seconds pass.
    /// </summary>
    protected void StartGame(float seconds)
    {
        GameScenes.Start();
        Engine.Frame();
        Engine.RunFor(seconds);
    }

    /// <summary>
    /// Types commands as a player does, a frame after each.
    /// </summary>
    protected void Type(params string[] commands)
    {
        foreach (string command in commands)
        {
            Device.Run(command);
            Engine.Frame();
        }
    }

    protected string Screen()
    {
        return Device.Screen();
    }

    /// <summary>
    /// The screen line of the note showing the text of the given language id.
    /// </summary>
    protected static string Inform(int id)
    {
        return "UIRoot/InformDialog/TxtInfo \"" + LanguageManager.Instance.GetValue(id) + "\"";
    }

    protected void AssertNoErrors()
    {
        Assert.DoesNotContain(Log, line => line.Contains("Exception"));
    }

    private static void ClearSingletons()
    {
        foreach (Type type in typeof(SaveDataManager).Assembly.GetTypes())
        {
            Type cur = type;
            while (cur != null && cur.Assembly == typeof(SaveDataManager).Assembly)
            {
                if (!cur.ContainsGenericParameters)
                {
                    foreach (FieldInfo field in cur.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool isSelf = field.FieldType.IsAssignableFrom(cur) || cur.IsAssignableFrom(field.FieldType);
                        bool isHandler = typeof(Delegate).IsAssignableFrom(field.FieldType);
                        if (!field.IsInitOnly && !field.IsLiteral && (isSelf || isHandler))
                        {
                            field.SetValue(null, null);
                        }
                    }
                }
                cur = cur.BaseType;
            }
        }
    }

    public void Dispose()
    {
        Engine.OnLog -= Log.Add;
        Engine.Reset();
        try
        {
            Directory.Delete(_saveDir, true);
        }
        catch (IOException)
        {
        }
    }
}
