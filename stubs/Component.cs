// Stand-in for the Unity engine (headless): Component, Behaviour, MonoBehaviour, coroutines and yield instructions.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Engine components that do work every frame (animation, audio, particles).</summary>
    internal interface ITick
    {
        void Tick();
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;
        internal bool _enabledCalled;
        internal bool _started;
        internal bool _startQueued;

        public Component()
        {
            _gameObject = GameObject.s_adding;
        }

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject._transform;
        public string tag => _gameObject.tag;
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

        internal virtual bool IsEnabled => true;

        /// <summary>Set-up of an engine component added to a blank placeholder.</summary>
        internal virtual void OnPlaceholderAdded() { }

        /// <summary>Runtime state an engine component rebuilds after Instantiate copied it.</summary>
        internal virtual void CopiedFrom(Component source) { }

        public bool CompareTag(string tag) => _gameObject.tag == tag;
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (_awoken && _gameObject != null && _gameObject.activeInHierarchy)
                {
                    Engine.SetComponentActive(this, value);
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy;

        internal override bool IsEnabled => _enabled;
    }

    /// <summary>
    /// Base of the game's scripts. Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI,
    /// OnDisable and OnDestroy are found by name (private too) and called by the engine loop.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour _owner;
        internal readonly System.Collections.Generic.Stack<IEnumerator> _stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object _wait;
        internal int _waitFrame;
        internal double _until;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }
    }

    /// <summary>Waits the given seconds of scaled game time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>A scene load; see SceneManager.LoadSceneAsync.</summary>
    public class AsyncOperation
    {
        internal string _scene;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
