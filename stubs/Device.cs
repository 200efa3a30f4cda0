// Stand-in for the Unity engine (headless): the phone's screen and touch (Device), Input, and the immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Plays the player's part: touches objects by their path from the scene root ("Root/Child"),
    /// presses keys and GUI buttons, lets time pass and prints what the screen shows.
    /// </summary>
    public static class Device
    {
        const int DragSteps = 5;
        static readonly Dictionary<string, (GameObject Target, int Finger)> _held = new Dictionary<string, (GameObject, int)>();

        static Vector2 Center => new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);

        /// <summary>Runs one command line; false on "quit". A bad line prints an error line.</summary>
        public static bool Run(string commandLine)
        {
            string line = (commandLine ?? "").Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            string[] p = arg.Split(' ');
            float dx = 0f, dy = 0f;
            switch (command)
            {
                case "": case "quit": break;
                case "tap": Tap(arg); break;
                case "press": Press(arg); break;
                case "release": Release(arg); break;
                case "key": Key(arg); break;
                case "gui": Gui(arg); break;
                case "screen": Console.Write(Screen()); break;
                case "wait" when Number(arg, out float seconds): Wait(seconds); break;
                case "drag" when p.Length >= 3 && Number(p[p.Length - 2], out dx) && Number(p[p.Length - 1], out dy):
                    Drag(string.Join(" ", p, 0, p.Length - 2), dx, dy);
                    break;
                default: Console.WriteLine("error: unknown command or bad arguments: " + line); break;
            }
            return command != "quit";
        }

        static bool Number(string s, out float value) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

        static bool Miss(string path)
        {
            Console.WriteLine("error: no active object to touch at " + path);
            return false;
        }

        /// <summary>Touches and releases the object: pointer down, a frame, pointer up and click, a frame.</summary>
        public static bool Tap(string path) => Press(path) && Release(path);

        /// <summary>Puts a finger on the object (pointer down) and runs a frame; it stays until Release.</summary>
        public static bool Press(string path)
        {
            // The touch goes straight to the named object at the screen centre, and nothing is
            // raycast. Unity's event system would only hit an object with a raycast-target Graphic
            // under the pointer and nothing covering it; this stub delivers the touch even without
            // those.
            GameObject go = Find(path);
            if (go == null || Blocked(go))
            {
                return Miss(path);
            }
            int finger = NextFinger();
            SetTouch(finger, TouchPhase.Began, Center, Vector2.zero);
            var e = new PointerEventData { position = Center };
            Send<IPointerDownHandler>(Handler<IPointerDownHandler>(go), h => h.OnPointerDown(e));
            _held[path] = (go, finger);
            Engine.Frame();
            return true;
        }

        /// <summary>Lifts the finger put down by Press: pointer up, a click when still over an active object, a frame.</summary>
        public static bool Release(string path)
        {
            if (!_held.TryGetValue(path, out var held))
            {
                Console.WriteLine("error: not pressed: " + path);
                return false;
            }
            _held.Remove(path);
            GameObject go = held.Target;
            SetTouch(held.Finger, TouchPhase.Ended, Center, Vector2.zero);
            var e = new PointerEventData { position = Center };
            Send<IPointerUpHandler>(Handler<IPointerUpHandler>(go), h => h.OnPointerUp(e));
            if (go != null && go.activeInHierarchy)
            {
                Send<IPointerClickHandler>(Handler<IPointerClickHandler>(go), h => h.OnPointerClick(e));
            }
            Engine.Frame();
            return true;
        }

        /// <summary>One finger down on the object, moved by (dx, dy) pixels over five frames, then lifted.</summary>
        public static bool Drag(string path, float dx, float dy)
        {
            GameObject go = Find(path);
            if (go == null || Blocked(go))
            {
                return Miss(path);
            }
            // Only pointer down and pointer up reach handlers. Unity's event system would also
            // send initialize-potential-drag, begin-drag, drag and end-drag events, which are
            // never sent here, so scripts see the movement only through Input touches.
            int finger = NextFinger();
            Vector2 pos = Center;
            SetTouch(finger, TouchPhase.Began, pos, Vector2.zero);
            var e = new PointerEventData { position = pos };
            Send<IPointerDownHandler>(Handler<IPointerDownHandler>(go), h => h.OnPointerDown(e));
            Engine.Frame();
            var step = new Vector2(dx / DragSteps, dy / DragSteps);
            for (int i = 0; i < DragSteps; i++)
            {
                pos = new Vector2(pos.x + step.x, pos.y + step.y);
                SetTouch(finger, TouchPhase.Moved, pos, step);
                Engine.Frame();
            }
            SetTouch(finger, TouchPhase.Ended, pos, Vector2.zero);
            e = new PointerEventData { position = pos };
            Send<IPointerUpHandler>(Handler<IPointerUpHandler>(go), h => h.OnPointerUp(e));
            Engine.Frame();
            return true;
        }

        /// <summary>Input.GetKeyDown(KeyCode.NAME) is true for one frame (Escape is the back key).</summary>
        public static bool Key(string name)
        {
            if (!Enum.TryParse(name, true, out KeyCode key))
            {
                Console.WriteLine("error: unknown key " + name);
                return false;
            }
            Input.QueueKey(key);
            Engine.Frame();
            return true;
        }

        /// <summary>GUI.Button with this label returns true in the next frame's OnGUI.</summary>
        public static bool Gui(string label)
        {
            GUI._press = label;
            GUI._pressed = false;
            Engine.Frame();
            GUI._press = null;
            if (!GUI._pressed)
            {
                Console.WriteLine("error: no GUI.Button \"" + label + "\" on screen");
            }
            return GUI._pressed;
        }

        public static void Wait(float seconds) => Engine.RunFor(seconds);

        /// <summary>Each active object's path, with a Text's "text" and a Selectable's [interactable]/[disabled].</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                Print(root, root.name, sb);
            }
            foreach (string drawn in GUI._drawn)
            {
                sb.AppendLine(drawn);
            }
            return sb.ToString();
        }

        static void Print(GameObject go, string path, StringBuilder sb)
        {
            if (!go._activeSelf)
            {
                return;
            }
            sb.Append(path);
            if (go.FindComponent(typeof(Text)) is Text text)
            {
                sb.Append(" \"").Append((text.text ?? "").Replace("\r", "").Replace("\n", "\\n")).Append('"');
            }
            if (go.FindComponent(typeof(Selectable)) is Selectable s)
            {
                sb.Append(s.IsInteractable() ? " [interactable]" : " [disabled]");
            }
            sb.AppendLine();
            var seen = new Dictionary<string, int>();
            foreach (Transform child in go._transform._children.ToArray())
            {
                // The second and later active siblings of one name print as Name[2], Name[3] (as Find takes them).
                string name = child._gameObject.name;
                int n = child._gameObject._activeSelf ? (seen.TryGetValue(name, out int k) ? k + 1 : 1) : 0;
                if (n > 0)
                {
                    seen[name] = n;
                }
                Print(child._gameObject, path + "/" + name + (n > 1 ? "[" + n + "]" : ""), sb);
            }
        }

        /// <summary>The active object at the path from its scene root, or null; Name[n] is the n-th active sibling of that name.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject root in Engine.Roots)
            {
                Transform found = root._activeSelf && root.name == parts[0] ? Walk(root._transform, parts, 1) : null;
                if (found != null)
                {
                    return found._gameObject;
                }
            }
            return null;
        }

        static Transform Walk(Transform t, string[] parts, int i)
        {
            if (i == parts.Length)
            {
                return t;
            }
            string name = parts[i];
            int want = 0, n = 0, open = name.LastIndexOf('[');
            if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out want))
            {
                name = name.Substring(0, open);
            }
            foreach (Transform child in t._children)
            {
                if (!child._gameObject._activeSelf || child._gameObject.name != name || (++n != want && want > 0))
                {
                    continue;
                }
                Transform found = Walk(child, parts, i + 1);
                if (found != null || want > 0)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>The object itself or its nearest parent with a live handler of T, as Unity's event system picks.</summary>
        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go == null ? null : go._transform; t != null; t = t._parent)
            {
                foreach (Component c in t._gameObject._components)
                {
                    if (c is T && Live(c))
                    {
                        return t._gameObject;
                    }
                }
            }
            return null;
        }

        /// <summary>A CanvasGroup on the object or a parent with blocksRaycasts off lets touches through.</summary>
        static bool Blocked(GameObject go)
        {
            // Every CanvasGroup up to the root counts. Unity stops this walk at a group with
            // ignoreParentGroups set, and this check never reads that flag.
            for (Transform t = go._transform; t != null; t = t._parent)
            {
                if (t._gameObject.FindComponent(typeof(CanvasGroup)) is CanvasGroup g && g.isActiveAndEnabled && !g.blocksRaycasts)
                {
                    return true;
                }
            }
            return false;
        }

        static bool Live(Component c) => !c._destroyed && (c is Behaviour b ? b.isActiveAndEnabled : c._gameObject.activeInHierarchy);

        static void Send<T>(GameObject target, Action<T> call) where T : class
        {
            if (target == null)
            {
                return;
            }
            foreach (Component c in target._components.ToArray())
            {
                if (c is T handler && Live(c))
                {
                    try
                    {
                        call(handler);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
            }
        }

        static int NextFinger()
        {
            int id = 0;
            while (Input._touches.Exists(t => t.fingerId == id))
            {
                id++;
            }
            return id;
        }

        static void SetTouch(int finger, TouchPhase phase, Vector2 position, Vector2 delta)
        {
            Input._touches.RemoveAll(t => t.fingerId == finger);
            Input._touches.Add(new Touch { fingerId = finger, phase = phase, position = position, deltaPosition = delta });
        }

        internal static void Reset() => _held.Clear();
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Carries only finger id, position, delta and phase. Unity's Touch also has members such as
    /// tapCount, deltaTime and pressure, which are absent here.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Holds only a few of Unity's KeyCode members, with Unity's numbers. A key name Unity defines
    /// but this list lacks fails in Device.Key with an unknown-key error.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>Touches are set by Device; the mouse is simulated from them as on a phone.</summary>
    public static class Input
    {
        internal static readonly List<Touch> _touches = new List<Touch>();
        static readonly HashSet<KeyCode> _queued = new HashSet<KeyCode>();
        static HashSet<KeyCode> _down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && _touches.Count > 0;
        public static int touchCount => _touches.Count;
        public static Touch[] touches => _touches.ToArray();

        internal static void QueueKey(KeyCode key) => _queued.Add(key);

        internal static void BeginFrame()
        {
            _down = new HashSet<KeyCode>(_queued);
            _queued.Clear();
        }

        /// <summary>Began/Moved touches become Stationary; Ended ones are lifted.</summary>
        internal static void EndFrame()
        {
            _touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < _touches.Count; i++)
            {
                Touch t = _touches[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                _touches[i] = t;
            }
        }

        internal static void Reset()
        {
            _touches.Clear();
            _queued.Clear();
            _down.Clear();
            Device.Reset();
        }
    }

    /// <summary>Immediate-mode GUI: draws nothing; a Button returns true when Device.Gui pressed its label.</summary>
    public class GUI
    {
        internal static string _press;
        internal static bool _pressed;
        internal static readonly List<string> _drawn = new List<string>();
        static GUISkin _skin;

        public static Color backgroundColor { get; set; }

        /// <summary>
        /// Read-only here, with a default skin made on first use; Unity's GUI.skin can also be
        /// assigned.
        /// </summary>
        public static GUISkin skin => _skin ?? (_skin = new GUISkin());

        /// <summary>
        /// The position is ignored, since there is no hit test or layout, so the label alone
        /// decides. When two buttons share a label in one frame, only the first returns true,
        /// because the match clears _press.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            _drawn.Add("GUI.Button \"" + text + "\"");
            if (_press != null && _press == text)
            {
                _press = null;
                _pressed = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The position is ignored; the text is only recorded so Device.Screen can list it.
        /// </summary>
        public static void Label(Rect position, string text) => _drawn.Add("GUI.Label \"" + text + "\"");

        internal static void BeginFrame() => _drawn.Clear();

        internal static void Reset()
        {
            _press = null;
            _pressed = false;
            _drawn.Clear();
            _skin = null;
        }
    }

    /// <summary>
    /// Only the label style exists here; Unity's GUISkin also holds button, box, text field and
    /// other styles.
    /// </summary>
    public sealed class GUISkin : Object
    {
        public GUIStyle label { get; } = new GUIStyle();
    }

    public sealed class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; }
    }
}
