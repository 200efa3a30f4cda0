// Stand-in for the Unity engine (headless): Resources and assets, renderers, particles, audio, WWW, the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A text asset is read from Resources/ beside the program; any other asset is missing art and
    /// comes back blank (a prefab is a blank placeholder object), never null.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            if (!_loaded.TryGetValue(key, out Object asset) || asset == null)
            {
                asset = Make(path, systemTypeInstance);
                _loaded[key] = asset;
            }
            return asset;
        }

        static Object Make(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*") : new string[0];
                return files.Length > 0 ? new TextAsset(File.ReadAllBytes(files[0])) { name = name } : null;
            }
            if (type == typeof(GameObject))
            {
                return Engine.MakePrefab(path, name);
            }
            if (type == typeof(Texture))
            {
                type = typeof(Texture2D);
            }
            // Unity returns null where no asset exists at the path, but here any type other than
            // TextAsset is made up blank.
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        /// <summary>
        /// Nothing is unloaded, and the operation comes back already done. Unity's runs
        /// asynchronously over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

        internal static void Reset() => _loaded.Clear();
    }

    public class TextAsset : Object
    {
        readonly byte[] _bytes;

        internal TextAsset(byte[] bytes) => _bytes = bytes;

        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(_bytes), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }

        /// <summary>
        /// The size and depth arguments are ignored, while Unity allocates a texture of that size.
        /// ReleaseTemporary here releases nothing.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture();

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }
    }

    public class Material : Object
    {
        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }

        public Texture mainTexture { get; set; }
    }

    /// <summary>Has one blank material; materials hands out this renderer's own copies, as Unity does.</summary>
    public class Renderer : Component
    {
        Material[] _materials = { new Material() };
        [NonSerialized] bool _instanced;

        public bool enabled { get; set; } = true;

        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    _materials = Array.ConvertAll(_materials, m => new Material(m) { name = m.name + " (Instance)" });
                    _instanced = true;
                }
                return (Material[])_materials.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    /// <summary>Unless it loops, stops on the next frame (a blank system lasts 0 s); renders nothing.</summary>
    public sealed class ParticleSystem : Component, ITick
    {
        bool _playing;
        bool _loop = true;

        public bool isPlaying => _playing;
        public bool isStopped => !_playing;
        public MainModule main => new MainModule(this);

        public void Play()
        {
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }

        void ITick.Tick()
        {
            if (!_loop)
            {
                _playing = false;
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) => _system = system;

            public bool loop { get { return _system._loop; } set { _system._loop = value; } }
        }
    }

    public class AudioClip : Object
    {
    }

    public sealed class AudioListener : Behaviour { }

    /// <summary>Plays silently: a clip (blank, 0 s long) stops on the next frame unless it loops, after the PlayDelayed delay (unscaled time).</summary>
    public sealed class AudioSource : Behaviour, ITick
    {
        [NonSerialized] bool _playing;
        [NonSerialized] double _delay;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => _playing;

        public void Play()
        {
            _playing = clip != null;
            _delay = 0;
        }

        public void PlayDelayed(float delay)
        {
            Play();
            _delay = delay;
        }

        public void Stop()
        {
            _playing = false;
            _delay = 0;
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }

        void ITick.Tick()
        {
            if (_playing && _delay > 0)
            {
                _delay -= Time.unscaledDeltaTime;
            }
            else if (!loop)
            {
                _playing = false;
            }
        }
    }

    /// <summary>Reads a local file ("file://" URL or path) at once; a missing one gives no bytes.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            try
            {
                bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
            }
            catch (Exception)
            {
                bytes = new byte[0];
            }
        }

        public byte[] bytes { get; }
        public bool isDone => true;
    }

    /// <summary>The Android Java bridge; the game reaches it only on Android.</summary>
    public class AndroidJavaObject
    {
        static Exception OffAndroid() => new NotSupportedException("AndroidJavaObject exists only on Android.");

        public AndroidJavaObject(string className) => throw OffAndroid();

        public void Call(string methodName, params object[] args) => throw OffAndroid();

        public T Call<T>(string methodName, params object[] args) => throw OffAndroid();

        public T GetStatic<T>(string fieldName) => throw OffAndroid();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
