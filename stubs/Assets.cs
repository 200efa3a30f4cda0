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

        public static Object Load(string path) => Load(path, typeof(Object));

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
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*") : new string[0];
                if (files.Length > 0)
                {
                    return new TextAsset(File.ReadAllBytes(files[0])) { name = name };
                }
                if (type == typeof(TextAsset))
                {
                    return null;
                }
            }
            if (type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = (GameObject)Load(path, typeof(GameObject));
                return type == typeof(Object) ? prefab : prefab.GetComponent(type);
            }
            if (type == typeof(GameObject))
            {
                return Engine.MakePrefab(path, name);
            }
            if (type == typeof(Texture))
            {
                type = typeof(Texture2D);
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

        internal static void Reset() => _loaded.Clear();
    }

    public class TextAsset : Object
    {
        readonly byte[] _bytes;

        public TextAsset(string text) => _bytes = Encoding.UTF8.GetBytes(text);

        internal TextAsset(byte[] bytes) => _bytes = bytes;

        public byte[] bytes => (byte[])_bytes.Clone();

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
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);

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
            color = source.color;
        }

        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>Has one blank material unless set; materials hands out this renderer's own copies, as Unity does.</summary>
    public class Renderer : Component
    {
        Material[] _materials = { new Material() };
        [NonSerialized] bool _instanced;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = (Material[])value.Clone(); _instanced = false; }
        }

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { materials = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    _materials = Array.ConvertAll(_materials, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                    _instanced = true;
                }
                return (Material[])_materials.Clone();
            }
            set
            {
                _materials = (Material[])value.Clone();
                _instanced = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    /// <summary>Plays for main.duration (blank: 0 s) unless it loops; renders nothing.</summary>
    public sealed class ParticleSystem : Component, ITick
    {
        bool _playing;
        double _time;
        bool _loop = true;
        float _duration;

        public bool isPlaying => _playing;
        public bool isStopped => !_playing;
        public MainModule main => new MainModule(this);

        public void Play()
        {
            _playing = true;
            _time = 0;
        }

        public void Stop()
        {
            _playing = false;
        }

        void ITick.Tick()
        {
            if (_playing && !_loop)
            {
                _time += Time.deltaTime;
                _playing = _time < _duration;
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) => _system = system;

            public bool loop { get { return _system._loop; } set { _system._loop = value; } }
            public float duration { get { return _system._duration; } set { _system._duration = value; } }
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; a blank clip has 0.</summary>
        public float length { get; set; }
    }

    public class AudioBehaviour : Behaviour { }

    public sealed class AudioListener : AudioBehaviour { }

    /// <summary>Plays silently for the clip's length (unscaled time); a 0-length clip stops on the next frame unless it loops.</summary>
    public sealed class AudioSource : AudioBehaviour, ITick
    {
        [NonSerialized] bool _playing;
        [NonSerialized] double _time;
        [NonSerialized] double _delay;
        [NonSerialized] double _oneShot = -1;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => _playing || _oneShot >= 0;

        public void Play()
        {
            _playing = clip != null;
            _time = 0;
            _delay = 0;
        }

        public void PlayDelayed(float delay)
        {
            Play();
            _delay = delay;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
            {
                _oneShot = Math.Max(_oneShot, clip.length);
            }
        }

        public void Stop()
        {
            _playing = false;
            _time = 0;
            _delay = 0;
            _oneShot = -1;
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
            double dt = Time.unscaledDeltaTime;
            if (_oneShot >= 0)
            {
                _oneShot = _oneShot - dt > 0 ? _oneShot - dt : -1;
            }
            if (!_playing)
            {
                return;
            }
            if (_delay > 0)
            {
                _delay -= dt;
                return;
            }
            float length = clip == null ? 0f : clip.length;
            _time += dt * Math.Abs(pitch);
            if (_time >= length && length > 0 && loop)
            {
                _time %= length;
            }
            else if (_time >= length && !loop)
            {
                _playing = false;
                _time = 0;
            }
        }
    }

    /// <summary>Reads a local file ("file://" URL or path) at once.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            try
            {
                bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                error = e.Message;
            }
        }

        public string url { get; }
        public byte[] bytes { get; }
        public string error { get; }
        public bool isDone => true;
        public string text => Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => false;

        public void Dispose() { }
    }

    /// <summary>The Android Java bridge; the game reaches it only on Android.</summary>
    public class AndroidJavaObject : IDisposable
    {
        static Exception OffAndroid() => new NotSupportedException("AndroidJavaObject exists only on Android.");

        public AndroidJavaObject(string className, params object[] args) => throw OffAndroid();

        public void Call(string methodName, params object[] args) => throw OffAndroid();

        public T Call<T>(string methodName, params object[] args) => throw OffAndroid();

        public T GetStatic<T>(string fieldName) => throw OffAndroid();

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
