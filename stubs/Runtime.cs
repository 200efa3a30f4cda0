// Stand-in for the Unity engine (headless): Time, Debug, Application, PlayerPrefs, Screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Game time advances 1/60 s per frame, scaled by timeScale; realtime is the unscaled sum.</summary>
    public static class Time
    {
        internal const double FrameTime = 1.0 / 60.0;
        internal static double _time;
        internal static double _delta;
        internal static double _unscaled;
        internal static double _fixedAcc;
        internal static int _frame;
        internal static bool _inFixed;

        public static float time => (float)_time;
        public static float deltaTime => _inFixed ? fixedDeltaTime : (float)_delta;
        public static float unscaledDeltaTime => _frame == 0 ? 0f : (float)FrameTime;
        public static float realtimeSinceStartup => (float)_unscaled;
        /// <summary>
        /// Fixed at 1/60 s and read-only here; in Unity fixedDeltaTime can be set and defaults to
        /// 0.02 s.
        /// </summary>
        public static float fixedDeltaTime => (float)FrameTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => _frame;

        internal static void Advance()
        {
            _frame++;
            _unscaled += FrameTime;
            _delta = FrameTime * timeScale;
            _time += _delta;
        }

        internal static void Reset()
        {
            _time = _delta = _unscaled = _fixedAcc = 0;
            _frame = 0;
            _inFixed = false;
            timeScale = 1f;
        }
    }

    /// <summary>Log lines go to the console and to Engine.OnLog.</summary>
    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Engine.Log(Text(message));

        /// <summary>
        /// Unity logs the bare message with a warning log type; this stub marks it only by the
        /// "Warning: " prefix in the text.
        /// </summary>
        public static void LogWarning(object message) => Engine.Log("Warning: " + Text(message));

        public static void LogError(object message) => Engine.Log("Error: " + Text(message));

        /// <summary>Type, message and the first stack lines of the game's code.</summary>
        public static void LogException(Exception exception)
        {
            IEnumerable<string> stack = (exception.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd())
                .Where(l => !l.Contains(" System.Reflection.") && !l.Contains(" InvokeStub_")).Take(4);
            LogError(exception.GetType().Name + ": " + exception.Message + "\n" + string.Join("\n", stack));
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public const string PersistentPathVariable = "GAME_PERSISTENT_DATA_PATH";

        /// <summary>The env var GAME_PERSISTENT_DATA_PATH when set, else LocalApplicationData/HuntingGame.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HuntingGame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>The game assembly's informational version (without a "+commit" suffix), else "1.0.0".</summary>
        public static string version
        {
            get
            {
                Assembly game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Game") ?? Assembly.GetEntryAssembly();
                string v = game?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
                return string.IsNullOrEmpty(v) ? "1.0.0" : v.Split('+')[0];
            }
        }
    }

    /// <summary>Int values, kept in PlayerPrefs.txt in persistentDataPath, written by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> _values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] p = line.Split('\t');
                            if (p.Length == 3 && p[0] == "i")
                            {
                                _values[Uri.UnescapeDataString(p[1])] = int.Parse(Uri.UnescapeDataString(p[2]), CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                return _values;
            }
        }

        internal static void ClearCache() => _values = null;

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save()
        {
            var lines = Values.Select(p => "i\t" + Uri.EscapeDataString(p.Key) + "\t" + p.Value.ToString(CultureInfo.InvariantCulture));
            File.WriteAllLines(FilePath, lines);
        }
    }

    /// <summary>A fixed 1920x1080 screen.</summary>
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }
}
