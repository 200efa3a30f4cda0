// Stand-in for the Unity engine (headless): Object, its copying and destruction, inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        internal bool _destroyed;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x._destroyed;
            bool yNull = (object)y == null || y._destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && this == null;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Asset copy; lists the asset owns are copied by the override.</summary>
        internal virtual Object CloneAsset() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original) => Clone(original, null);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.QueueDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null)
            {
                Engine.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null && go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            }
            else if (go != null)
            {
                go._dontDestroyOnLoad = true;
            }
        }

        static Object Clone(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c)
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            copy._isAsset = false;
            Transform t = copy.transform;
            t.SetParentRaw(parent);
            if (parent == null)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }
            if (copy.activeInHierarchy)
            {
                Engine.SetTreeActive(copy, true);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source._placeholder, true);
            copy._activeSelf = source._activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (source.transform is RectTransform)
            {
                copy.ReplaceTransform(new RectTransform());
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source._components)
            {
                if (!(c is Transform))
                {
                    Component n = GameObject.Create(c.GetType(), copy);
                    copy._components.Add(n);
                    map[c] = n;
                }
            }
            foreach (Transform child in source.transform._children)
            {
                CopyTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies what Unity's serialization would: the game's public and [SerializeField] fields,
        /// the engine components' own state; references into the copied tree are remapped.
        /// </summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Transform st)
            {
                ((Transform)dst).CopyLocal(st);
                return;
            }
            if (src is Behaviour sb)
            {
                ((Behaviour)dst)._enabled = sb._enabled;
            }
            Assembly engine = typeof(Object).Assembly;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool own = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(own || IsSerialized(f)))
                    {
                        continue;
                    }
                    if (TryCopy(f.GetValue(src), own, map, out object value))
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
            dst.CopiedFrom(src);
        }

        internal static bool IsSerialized(FieldInfo f)
            => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly;

        static bool TryCopy(object value, bool engineField, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            if (value is Object o)
            {
                result = map.TryGetValue(o, out Object mapped) ? mapped : o;
                return true;
            }
            if (value is Delegate || value is Events.UnityEvent)
            {
                return false;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    TryCopy(array.GetValue(i), engineField, map, out object item);
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object element in list)
                {
                    TryCopy(element, engineField, map, out object item);
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            return !engineField;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// This stub drops the header text; Unity's HeaderAttribute keeps it in its public header
        /// field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// This stub drops both bounds; Unity's RangeAttribute keeps them in its public min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        /// <summary>
        /// This stub drops the height; Unity's SpaceAttribute keeps it in its public height field.
        /// </summary>
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>Components of these types are added along with the component, as in Unity.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Unity's RequireComponent also has m_Type1 and m_Type2 and constructors taking two or
        /// three types. This stub holds a single type, so several requirements need several
        /// attributes.
        /// </summary>
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
