// Stand-in for the Unity engine (headless): the host's Engine loop, life cycle, coroutines, destruction and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the one world of the process: scene builders, the frame loop and the log.
    /// </summary>
    public static class Engine
    {
        enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy }

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, MethodInfo[]> _messages = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Action<GameObject>> _prefabs = new Dictionary<string, Action<GameObject>>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<Component> _pendingStart = new List<Component>();
        static readonly List<AsyncOperation> _loads = new List<AsyncOperation>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();

        /// <summary>The scene's root objects in hierarchy order (DontDestroyOnLoad ones too).</summary>
        public static List<GameObject> Roots { get; } = new List<GameObject>();

        /// <summary>Every Debug.Log/LogWarning/LogError line; each is also written to the console.</summary>
        public static event Action<string> OnLog;

        /// <summary>
        /// A fresh world: every object is dropped without callbacks; scene and prefab builders, time, input,
        /// GUI, loaded resources and the PlayerPrefs cache are cleared. OnLog handlers stay.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots.ToArray())
            {
                MarkDestroyed(root);
            }
            Roots.Clear();
            _destroyQueue.Clear();
            _pendingStart.Clear();
            _loads.Clear();
            _coroutines.Clear();
            _scenes.Clear();
            _prefabs.Clear();
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Resources.Reset();
            PlayerPrefs.ClearCache();
        }

        static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            go._components.ForEach(c => c._destroyed = true);
            go._transform._children.ForEach(child => MarkDestroyed(child._gameObject));
        }

        /// <summary>The builder that SceneManager.LoadScene(name) runs after clearing the old scene.</summary>
        public static void RegisterScene(string name, Action build) => _scenes[name] = build;

        internal static bool HasScene(string name) => _scenes.ContainsKey(name);

        /// <summary>
        /// Fills the blank placeholder prefab that Resources.Load gives for this path (missing art the
        /// host stands in for, e.g. an Animator controller), when it is first loaded.
        /// </summary>
        public static void RegisterPrefab(string path, Action<GameObject> build) => _prefabs[path] = build;

        internal static GameObject MakePrefab(string path, string name)
        {
            var prefab = new GameObject(name, true, true);
            if (_prefabs.TryGetValue(path, out Action<GameObject> build))
            {
                build(prefab);
            }
            return prefab;
        }

        /// <summary>A blank placeholder root object (stands for a scene object whose content is missing).</summary>
        public static GameObject Blank(string name) => new GameObject(name, true, false);

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            RunStarts();
            Time._fixedAcc += Time._delta;
            while (Time._fixedAcc + 1e-6 >= Time.fixedDeltaTime)
            {
                Time._fixedAcc -= Time.fixedDeltaTime;
                Time._inFixed = true;
                Broadcast(Msg.FixedUpdate);
                Time._inFixed = false;
            }
            Broadcast(Msg.Update);
            RunCoroutines(false);
            foreach (Component c in Live())
            {
                if (c is ITick t && c._enabledCalled && !c._destroyed)
                {
                    t.Tick();
                }
            }
            Broadcast(Msg.LateUpdate);
            GUI.BeginFrame();
            // OnGUI runs once per frame here. Unity calls it several times a frame, once per GUI
            // event such as layout and repaint. A GUI.Button therefore gets a single pass in which
            // to return true.
            Broadcast(Msg.OnGUI);
            RunCoroutines(true);
            FlushDestroy();
            RunLoads();
            Input.EndFrame();
        }

        /// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
        public static void RunFor(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        internal static void Log(string line)
        {
            Console.WriteLine(line);
            OnLog?.Invoke(line);
        }

        static List<Component> Live()
        {
            var list = new List<Component>();
            foreach (GameObject root in Roots.ToArray())
            {
                Collect(root, list);
            }
            return list;
        }

        static void Collect(GameObject go, List<Component> into)
        {
            if (!go._activeSelf)
            {
                return;
            }
            into.AddRange(go._components);
            foreach (Transform child in go._transform._children)
            {
                Collect(child._gameObject, into);
            }
        }

        static void Broadcast(Msg m)
        {
            foreach (Component c in Live())
            {
                if (c._started && c._enabledCalled && !c._destroyed)
                {
                    Call(c, m);
                }
            }
        }

        static MethodInfo Message(Type type, Msg m)
        {
            if (!_messages.TryGetValue(type, out MethodInfo[] found))
            {
                string[] names = Enum.GetNames(typeof(Msg));
                found = new MethodInfo[names.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    for (Type t = type; found[i] == null && t != typeof(Component) && t != null; t = t.BaseType)
                    {
                        found[i] = t.GetMethod(names[i], Declared, null, Type.EmptyTypes, null);
                    }
                }
                _messages[type] = found;
            }
            return found[(int)m];
        }

        static void Call(Component c, Msg m)
        {
            MethodInfo method = Message(c.GetType(), m);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(c, null);
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void SetComponentActive(Component c, bool active)
        {
            if (!active)
            {
                if (c._enabledCalled)
                {
                    c._enabledCalled = false;
                    Call(c, Msg.OnDisable);
                }
                return;
            }
            if (!c._awoken)
            {
                c._awoken = true;
                Call(c, Msg.Awake);
            }
            if (c._destroyed || c._enabledCalled || !c.IsEnabled || !c._gameObject.activeInHierarchy)
            {
                return;
            }
            c._enabledCalled = true;
            Call(c, Msg.OnEnable);
            if (!c._startQueued)
            {
                c._startQueued = true;
                _pendingStart.Add(c);
            }
        }

        /// <summary>Runs the activation (or deactivation, also before destruction) of go and its active children.</summary>
        internal static void SetTreeActive(GameObject go, bool active)
        {
            if (!active)
            {
                foreach (Coroutine co in _coroutines)
                {
                    if ((object)co._owner != null && co._owner._gameObject == go)
                    {
                        co._done = true;
                    }
                }
            }
            bool expected = go.activeInHierarchy;
            foreach (Component c in go._components.ToArray())
            {
                if (go.activeInHierarchy != expected)
                {
                    return;
                }
                if (!c._destroyed)
                {
                    SetComponentActive(c, active);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                if (child._gameObject._activeSelf && child._parent == go._transform)
                {
                    SetTreeActive(child._gameObject, active);
                }
            }
        }

        static void RunStarts()
        {
            for (int i = 0; i < _pendingStart.Count; i++)
            {
                Component c = _pendingStart[i];
                if (c._destroyed || c._enabledCalled)
                {
                    _pendingStart.RemoveAt(i--);
                    if (!c._destroyed)
                    {
                        c._started = true;
                        Call(c, Msg.Start);
                    }
                }
            }
        }

        /// <summary>
        /// Fills a component added to a blank placeholder: serialized Component fields with that
        /// component of the same object, Transform/GameObject fields with a blank child named after
        /// the field, null arrays and lists with empty ones.
        /// </summary>
        internal static void FillPlaceholder(Component c)
        {
            c.OnPlaceholderAdded();
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    Type ft = f.FieldType;
                    bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                    if (!Object.IsSerialized(f) || !(ft.IsArray || list || typeof(Object).IsAssignableFrom(ft)) || f.GetValue(c) is object v && !(v is Object o && o == null))
                    {
                        continue;
                    }
                    object value = null;
                    if (ft.IsArray || list)
                    {
                        value = ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft);
                    }
                    else if (ft == typeof(GameObject))
                    {
                        value = c.transform.Find(f.Name).gameObject;
                    }
                    else if (typeof(Transform).IsAssignableFrom(ft))
                    {
                        value = c.transform.Find(f.Name);
                    }
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        value = c._gameObject.GetComponent(ft);
                    }
                    if (ft.IsInstanceOfType(value))
                    {
                        f.SetValue(c, value);
                    }
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!_destroyQueue.Contains(obj))
            {
                _destroyQueue.Add(obj);
            }
        }

        static void FlushDestroy()
        {
            while (_destroyQueue.Count > 0)
            {
                Object[] batch = _destroyQueue.ToArray();
                _destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    SetTreeActive(go, false);
                }
                if (go._destroyed)
                {
                    return;
                }
                CallOnDestroy(go);
                MarkDestroyed(go);
                Transform t = go._transform;
                if (t._parent != null)
                {
                    t._parent._children.Remove(t);
                }
                else
                {
                    Roots.Remove(go);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                SetComponentActive(c, false);
                if (c._awoken)
                {
                    Call(c, Msg.OnDestroy);
                }
                c._destroyed = true;
                c._gameObject._components.Remove(c);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c._awoken && !c._destroyed)
                {
                    Call(c, Msg.OnDestroy);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                CallOnDestroy(child._gameObject);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co._done)
            {
                IEnumerator top = co._stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co._done = true;
                    return;
                }
                if (co._done)
                {
                    return;
                }
                if (!more)
                {
                    co._stack.Pop();
                    co._done = co._stack.Count == 0;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co._stack.Push(nested);
                    continue;
                }
                co._wait = y;
                co._waitFrame = Time.frameCount;
                if (y is WaitForSeconds w)
                {
                    co._until = Time._time + w.m_Seconds;
                }
                return;
            }
        }

        /// <summary>Steps the coroutines whose wait is over; at the end of a frame it only ends those whose owner is gone.</summary>
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co._done)
                {
                    continue;
                }
                if (co._owner == null || !co._owner._gameObject.activeInHierarchy)
                {
                    co._done = true;
                    continue;
                }
                object w = co._wait;
                // Any other yielded value, such as null, resumes after the next frame's Update.
                // Unity resumes a WaitForFixedUpdate after FixedUpdate and a WaitForEndOfFrame at
                // the frame's end; this loop gives neither of them that timing.
                if (endOfFrame
                    || co._waitFrame >= Time.frameCount
                    || (w is WaitForSeconds && Time._time + 1e-6 < co._until)
                    || (w is Coroutine inner && !inner._done)
                    || (w is AsyncOperation op && !op.isDone))
                {
                    continue;
                }
                Step(co);
            }
            _coroutines.RemoveAll(c => c._done);
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// An animation event fired on the object: the method of that name on each of its scripts is
        /// called, its one int parameter taken from the event.
        /// </summary>
        internal static void Send(GameObject go, AnimationEvent evt)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in go._components.ToArray())
            {
                MethodInfo m = c is MonoBehaviour && !c._destroyed ? FindMethod(c.GetType(), evt.functionName) : null;
                ParameterInfo[] ps = m?.GetParameters();
                // Only a method with no parameter or one int parameter receives the event. Unity
                // can also pass a float, a string, an object reference or the AnimationEvent
                // itself. A receiver taking one of those is skipped here, and FindMethod takes
                // just the first method of the name, so an overload is never tried. When nothing
                // matched, the event is reported as having no receiver.
                if (m == null || ps.Length == 1 && ps[0].ParameterType != typeof(int))
                {
                    continue;
                }
                received = true;
                try
                {
                    m.Invoke(c, ps.Length == 1 ? new object[] { evt.intParameter } : null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
            if (!received)
            {
                Debug.LogError("'" + go.name + "' AnimationEvent '" + evt.functionName + "' has no receiver! Are you missing a component?");
            }
        }

        internal static void RequestLoad(AsyncOperation op) => _loads.Add(op);

        static void RunLoads()
        {
            foreach (AsyncOperation op in _loads.ToArray())
            {
                // Loading takes a fixed number of frames. Progress goes 0.3, 0.6, 0.9 over three
                // frames, and the next frame with allowSceneActivation on builds the scene and
                // sets isDone. Unity's progress follows real loading work, though it also holds at
                // 0.9 while activation is not allowed.
                if (op.progress < 0.9f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                }
                else if (op.allowSceneActivation)
                {
                    _loads.Remove(op);
                    LoadNow(op._scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        static void LoadNow(string scene)
        {
            foreach (GameObject root in Roots.ToArray())
            {
                if (!root._dontDestroyOnLoad)
                {
                    DestroyNow(root);
                }
            }
            FlushDestroy();
            try
            {
                _scenes[scene]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
