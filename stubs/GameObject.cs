// Stand-in for the Unity engine (headless): GameObject with components, active state, tag and layer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A scene object. A blank placeholder (missing prefab or scene object) finds or adds what it is asked for.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal static GameObject s_adding;
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _placeholder;
        internal bool _isAsset;
        internal bool _dontDestroyOnLoad;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored in this stub, whereas Unity accepts only layers 0 to 31 and reports an
        /// error for others.
        /// </summary>
        public int layer { get; set; }

        public GameObject(string name) : this(name, false, false) { }

        /// <summary>A detached object is outside the scene (an asset) until it gets a parent.</summary>
        internal GameObject(string name, bool placeholder, bool detached)
        {
            this.name = name;
            _placeholder = placeholder;
            _isAsset = detached;
            _transform = placeholder ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (!detached)
            {
                Engine.Roots.Add(this);
            }
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || !_activeSelf)
                {
                    return false;
                }
                Transform p = _transform._parent;
                return p == null ? !_isAsset : p._gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (activeInHierarchy != was)
            {
                Engine.SetTreeActive(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(_transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return componentType.IsInstanceOfType(_transform) ? _transform : null;
            }
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (FindComponent(r.m_Type0) == null)
                {
                    AddComponent(r.m_Type0);
                }
            }
            Component c = Create(componentType, this);
            _components.Add(c);
            if (_placeholder)
            {
                Engine.FillPlaceholder(c);
            }
            if (activeInHierarchy)
            {
                Engine.SetComponentActive(c, true);
            }
            return c;
        }

        internal static Component Create(Type type, GameObject owner)
        {
            GameObject before = s_adding;
            s_adding = owner;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c._gameObject = owner;
                return c;
            }
            finally
            {
                s_adding = before;
            }
        }

        internal void ReplaceTransform(Transform t)
        {
            Transform old = _transform;
            t._gameObject = this;
            t.CopyLocal(old);
            t._parent = old._parent;
            t._children = old._children;
            foreach (Transform child in t._children)
            {
                child._parent = t;
            }
            if (old._parent != null)
            {
                old._parent._children[old._parent._children.IndexOf(old)] = t;
            }
            _components[_components.IndexOf(old)] = t;
            _transform = t;
            old._destroyed = true;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// What a placeholder adds for GetComponent(type): the type, or for an abstract game type the
        /// concrete subclass whose own name part appears in this or a parent object's name (M24AnimController
        /// on "Player_M24"); null for a game script with its own static factory (the game's BuildBind
        /// pattern), which the game adds itself.
        /// </summary>
        Type Addable(Type type)
        {
            bool game = type.Assembly != typeof(Object).Assembly;
            if (!_placeholder || !typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            if (type.IsAbstract && game)
            {
                // If the abstract type were named AnimController, the subclass M24AnimController
                // shares the 14-character suffix "AnimController", leaving the part "M24"; Named
                // then looks for "M24", ignoring case, in this object's name and each parent's
                // name, so "Player_M24" matches. The first match in assembly type order wins. If
                // nothing matches, the type stays abstract and the method returns null.
                type = type.Assembly.GetTypes().FirstOrDefault(s => !s.IsAbstract && type.IsAssignableFrom(s)
                    && Named(s.Name.Substring(0, s.Name.Length - CommonSuffix(s.Name, type.Name)))) ?? type;
            }
            bool factory = game && type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly).Any(m => m.ReturnType == type && !m.IsSpecialName);
            return !type.IsAbstract && !type.ContainsGenericParameters && !factory ? type : null;
        }

        static int CommonSuffix(string a, string b)
        {
            int n = 0;
            while (n < a.Length && n < b.Length && a[a.Length - 1 - n] == b[b.Length - 1 - n])
            {
                n++;
            }
            return n;
        }

        bool Named(string part)
        {
            for (Transform t = _transform; part.Length > 0 && t != null; t = t._parent)
            {
                if (t._gameObject.name.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// On a placeholder with no matching component, this stub adds one through Addable and
        /// returns it, unlike Unity, which returns null.
        /// </summary>
        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            Type add = c == null ? Addable(type) : null;
            return add != null ? AddComponent(add) : c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component[] GetComponents(Type type) => _components.FindAll(c => !c._destroyed && type.IsInstanceOfType(c)).ToArray();

        public T[] GetComponents<T>() => Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);

        internal Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            Component c = FindComponent(type);
            for (int i = 0; c == null && i < _transform._children.Count; i++)
            {
                c = _transform._children[i]._gameObject.FindInChildren(type, includeInactive);
            }
            return c;
        }

        /// <summary>
        /// As with GetComponent, a placeholder here may add the component to itself when none is
        /// found, where Unity returns null.
        /// </summary>
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            Component c = FindInChildren(type, includeInactive);
            Type add = c == null ? Addable(type) : null;
            return add != null ? AddComponent(add) : c;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        void Collect(Type type, bool includeInactive, List<Component> into)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            into.AddRange(GetComponents(type));
            foreach (Transform child in _transform._children)
            {
                child._gameObject.Collect(type, includeInactive, into);
            }
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
    }
}
