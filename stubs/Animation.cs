// Stand-in for the Unity engine (headless): clips and their events, the legacy Animation, the Animator and a small controller model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public int intParameter { get; set; }

        internal AnimationEvent Copy() => (AnimationEvent)MemberwiseClone();
    }

    /// <summary>A clip animates nothing here; it has a length and fires its events. A blank clip has length 0.</summary>
    public class AnimationClip : Object
    {
        List<AnimationEvent> _events = new List<AnimationEvent>();

        public float length { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationEvent[] events
        {
            get { return _events.Select(e => e.Copy()).ToArray(); }
            set { _events = value.Select(e => e.Copy()).OrderBy(e => e.time).ToList(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            _events.Add(evt.Copy());
            _events = _events.OrderBy(e => e.time).ToList();
        }

        internal override Object CloneAsset()
        {
            var clip = (AnimationClip)base.CloneAsset();
            clip._events = _events.Select(e => e.Copy()).ToList();
            return clip;
        }

        /// <summary>
        /// Moves a play head by dt and fires the events passed (all of a 0-length clip's on its first
        /// advance); true when the end was reached (or passed, for a loop).
        /// </summary>
        internal static bool Advance(GameObject go, AnimationClip clip, ref float time, ref bool started, float dt, bool loop)
        {
            bool first = !started;
            started = true;
            float length = clip == null ? 0f : clip.length;
            if (length <= 0f)
            {
                if (first && clip != null)
                {
                    Fire(go, clip, float.NegativeInfinity, float.PositiveInfinity, true);
                }
                return true;
            }
            float from = time;
            float to = time + dt;
            if (!loop)
            {
                bool end = to >= length;
                Fire(go, clip, from, end ? float.PositiveInfinity : to, first);
                time = end ? length : to;
                return end;
            }
            bool wrapped = false;
            while (to >= length)
            {
                Fire(go, clip, from, length, first);
                to -= length;
                from = 0f;
                first = true;
                wrapped = true;
            }
            Fire(go, clip, from, to, first);
            time = to;
            return wrapped;
        }

        static void Fire(GameObject go, AnimationClip clip, float from, float to, bool inclusive)
        {
            foreach (AnimationEvent e in clip._events.ToArray())
            {
                if ((inclusive ? e.time >= from : e.time > from) && e.time <= to)
                {
                    Engine.Send(go, e);
                }
            }
        }
    }

    public sealed class AnimationState
    {
        internal bool _started;

        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float length => clip == null ? 0f : clip.length;

        public float normalizedTime => length > 0f ? time / length : 0f;
    }

    /// <summary>
    /// The legacy animation component. A clip asked for by a name it does not hold is added blank
    /// (length 0): playing it ends on the next frame, after firing its events.
    /// </summary>
    public sealed class Animation : Behaviour, IEnumerable, ITick
    {
        [NonSerialized] List<AnimationState> _states = new List<AnimationState>();

        public AnimationClip clip { get; set; }

        public bool isPlaying => _states.Exists(s => s.enabled);

        AnimationState State(string name)
        {
            AnimationState s = _states.Find(x => x.name == name);
            if (s == null)
            {
                AnimationClip blank = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
                s = new AnimationState { name = name, clip = blank };
                _states.Add(s);
            }
            return s;
        }

        public bool Play() => clip != null && Play(clip.name);

        /// <summary>
        /// Unity's Play returns false and plays nothing for a name the component does not hold;
        /// here State adds a blank clip under that name, so this call always returns true.
        /// </summary>
        public bool Play(string animation)
        {
            AnimationState s = State(animation);
            foreach (AnimationState other in _states)
            {
                if (other != s)
                {
                    other.enabled = false;
                    other.time = 0f;
                }
            }
            if (!s.enabled)
            {
                s.time = 0f;
                s._started = false;
                s.enabled = true;
            }
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in _states)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        /// <summary>
        /// Unity's GetClip gives null for a name it does not hold; here the lookup adds a blank
        /// state of that name and returns its clip, so the result is never null.
        /// </summary>
        public AnimationClip GetClip(string name) => State(name).clip;

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            _states.Add(new AnimationState { name = newName, clip = clip });
        }

        public void RemoveClip(string clipName) => _states.RemoveAll(s => s.name == clipName);

        public IEnumerator GetEnumerator() => _states.ToArray().GetEnumerator();

        internal override void CopiedFrom(Component source)
        {
            foreach (AnimationState s in ((Animation)source)._states)
            {
                _states.Add(new AnimationState { name = s.name, clip = s.clip });
            }
        }

        void ITick.Tick()
        {
            foreach (AnimationState s in _states.ToArray())
            {
                if (!s.enabled)
                {
                    continue;
                }
                bool loop = s.clip?.wrapMode == WrapMode.Loop;
                float t = s.time;
                bool ended = AnimationClip.Advance(gameObject, s.clip, ref t, ref s._started, Time.deltaTime, loop);
                s.time = t;
                if (ended && !loop)
                {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
        }
    }

    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    /// <summary>
    /// Unity also has Greater, Less, Equals and NotEqual modes for number parameters; this stub has
    /// only these two.
    /// </summary>
    public enum AnimatorConditionMode { If = 1, IfNot = 2 }

    public struct AnimatorCondition
    {
        public AnimatorConditionMode mode;
        public string parameter;
    }

    /// <summary>Taken when all its conditions hold and, with hasExitTime, once the state's clip has ended.</summary>
    public sealed class AnimatorStateTransition
    {
        public AnimatorState destinationState;
        public bool hasExitTime;
        public readonly List<AnimatorCondition> conditions = new List<AnimatorCondition>();

        /// <summary>
        /// The threshold is dropped, unlike Unity, which stores it on the condition. It has no
        /// effect on the two modes here.
        /// </summary>
        public AnimatorStateTransition AddCondition(AnimatorConditionMode mode, float threshold, string parameter)
        {
            conditions.Add(new AnimatorCondition { mode = mode, parameter = parameter });
            return this;
        }
    }

    public sealed class AnimatorState
    {
        public string name;
        public AnimationClip motion;
        public readonly List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();

        public AnimatorStateTransition AddTransition(AnimatorState destinationState, bool hasExitTime = false)
        {
            var t = new AnimatorStateTransition { destinationState = destinationState, hasExitTime = hasExitTime };
            transitions.Add(t);
            return t;
        }
    }

    /// <summary>
    /// The state machine an Animator runs (one layer): states holding clips, transitions from a state
    /// or from any state, and the default state (else the first).
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        /// <summary>
        /// Unity's RuntimeAnimatorController exposes only animationClips, and states and
        /// transitions are built through the editor's AnimatorController. This stub lets code build
        /// the graph at run time.
        /// </summary>
        public readonly List<AnimatorState> states = new List<AnimatorState>();
        public readonly List<AnimatorStateTransition> anyStateTransitions = new List<AnimatorStateTransition>();
        public AnimatorState defaultState;

        public AnimationClip[] animationClips => states.Where(s => s.motion != null).Select(s => s.motion).Distinct().ToArray();

        /// <summary>A state named name; without a clip it gets a blank clip of that name.</summary>
        public AnimatorState AddState(string name, AnimationClip clip = null)
        {
            var s = new AnimatorState { name = name, motion = clip ?? new AnimationClip { name = name } };
            states.Add(s);
            return s;
        }

        public AnimatorStateTransition AddAnyStateTransition(AnimatorState destinationState)
        {
            var t = new AnimatorStateTransition { destinationState = destinationState };
            anyStateTransitions.Add(t);
            return t;
        }
    }

    /// <summary>The base controller's state machine with some of its clips replaced.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<AnimatorState, AnimationClip> _originals = new Dictionary<AnimatorState, AnimationClip>();

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            controller = controller ?? new RuntimeAnimatorController();
            var map = new Dictionary<AnimatorState, AnimatorState>();
            foreach (AnimatorState s in controller.states)
            {
                map[s] = new AnimatorState { name = s.name, motion = s.motion };
                _originals[map[s]] = s.motion;
                states.Add(map[s]);
            }
            foreach (AnimatorState s in controller.states)
            {
                map[s].transitions.AddRange(s.transitions.Select(t => Copy(t, map)));
            }
            anyStateTransitions.AddRange(controller.anyStateTransitions.Select(t => Copy(t, map)));
            defaultState = controller.defaultState == null ? null : map[controller.defaultState];
        }

        static AnimatorStateTransition Copy(AnimatorStateTransition t, Dictionary<AnimatorState, AnimatorState> map)
        {
            var copy = new AnimatorStateTransition { destinationState = map[t.destinationState], hasExitTime = t.hasExitTime };
            copy.conditions.AddRange(t.conditions);
            return copy;
        }

        public AnimationClip this[AnimationClip original]
        {
            set
            {
                foreach (AnimatorState s in states)
                {
                    if (_originals[s] == original)
                    {
                        s.motion = value ?? original;
                    }
                }
            }
        }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    /// <summary>
    /// Keeps its parameters (any name asked for exists) and runs its controller after Update; clip
    /// events reach the object's scripts like SendMessage. A placeholder Animator has an empty controller.
    /// </summary>
    public class Animator : Behaviour, ITick
    {
        readonly Dictionary<string, float> _params = new Dictionary<string, float>();
        readonly HashSet<string> _triggers = new HashSet<string>();
        AnimatorState _state;
        [NonSerialized] float _time;
        [NonSerialized] bool _started;
        [NonSerialized] bool _ended;
        RuntimeAnimatorController _controller;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set { _controller = value; _state = null; }
        }

        public AnimatorUpdateMode updateMode { get; set; }

        internal override void OnPlaceholderAdded() => _controller = new RuntimeAnimatorController();

        /// <summary>
        /// An unknown name reads as 0, and the setters create it. Unity instead logs that the
        /// parameter does not exist and leaves it unset.
        /// </summary>
        float Get(string name) => _params.TryGetValue(name, out float v) ? v : 0f;

        void Set(string name, float value, bool trigger)
        {
            _params[name] = value;
            if (trigger)
            {
                _triggers.Add(name);
            }
        }

        public void SetTrigger(string name) => Set(name, 1f, true);
        public void ResetTrigger(string name) => Set(name, 0f, true);
        public void SetBool(string name, bool value) => Set(name, value ? 1f : 0f, false);
        public bool GetBool(string name) => Get(name) != 0f;
        public void SetInteger(string name, int value) => Set(name, value, false);

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // The layer index is ignored because this stub runs one layer.
            return _state?.motion == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = _state.motion } };
        }

        void Enter(AnimatorState state)
        {
            _state = state;
            _time = 0f;
            _started = false;
            _ended = false;
        }

        bool Holds(AnimatorStateTransition t)
        {
            // Exit time here means the clip has fully ended. Unity compares the normalized time
            // with the transition's exitTime, which can fall before the end.
            if (t.hasExitTime ? !_ended : t.conditions.Count == 0)
            {
                return false;
            }
            foreach (AnimatorCondition c in t.conditions)
            {
                float v = Get(c.parameter);
                bool ok = c.mode == AnimatorConditionMode.If ? v != 0f : v == 0f;
                if (!ok)
                {
                    return false;
                }
            }
            return true;
        }

        void ITick.Tick()
        {
            if (_controller == null)
            {
                return;
            }
            if (_state == null || !_controller.states.Contains(_state))
            {
                AnimatorState first = _controller.defaultState ?? _controller.states.FirstOrDefault();
                if (first == null)
                {
                    return;
                }
                Enter(first);
            }
            for (int guard = 0; guard < 8; guard++)
            {
                // An any-state transition into the state already running is skipped, as if
                // canTransitionToSelf were off. Unity's default lets such a transition re-enter
                // the state.
                AnimatorStateTransition t = _controller.anyStateTransitions.Find(x => x.destinationState != _state && Holds(x))
                    ?? _state.transitions.Find(Holds);
                if (t == null)
                {
                    break;
                }
                foreach (AnimatorCondition c in t.conditions)
                {
                    if (_triggers.Contains(c.parameter))
                    {
                        _params[c.parameter] = 0f;
                    }
                }
                Enter(t.destinationState);
            }
            // AnimatePhysics counts as Normal here and runs on the frame's delta time. Unity steps
            // it with the physics update.
            float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            bool loop = _state.motion != null && _state.motion.wrapMode == WrapMode.Loop;
            _ended |= AnimationClip.Advance(gameObject, _state.motion, ref _time, ref _started, dt, loop);
        }
    }
}
