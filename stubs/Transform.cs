// Stand-in for the Unity engine (headless): Transform hierarchy with real vector math, and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();
        internal Vector3 _lp = Vector3.zero;
        internal Quaternion _lr = Quaternion.identity;
        internal Vector3 _ls = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return _lp; } set { _lp = value; } }
        public Quaternion localRotation { get { return _lr; } set { _lr = value; } }
        public Vector3 localScale { get { return _ls; } set { _ls = value; } }

        public Vector3 position
        {
            get { return _parent == null ? _lp : _parent.TransformPoint(_lp); }
            set { _lp = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _lr : _parent.rotation * _lr; }
            set { _lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale => _parent == null ? _ls : Vector3.Scale(_parent.lossyScale, _ls);

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return _lr.eulerAngles; } set { _lr = Quaternion.Euler(value); } }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = _lr * Vector3.Scale(_ls, point) + _lp;
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (_parent != null)
            {
                point = _parent.InverseTransformPoint(point);
            }
            Vector3 p = Quaternion.Inverse(_lr) * (point - _lp);
            return new Vector3(Div(p.x, _ls.x), Div(p.y, _ls.y), Div(p.z, _ls.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.x != 0f || d.y != 0f || d.z != 0f)
            {
                rotation = Quaternion.LookRotation(d, worldUp);
            }
        }

        public Transform parent => _parent;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent)
            {
                return;
            }
            bool was = _gameObject.activeInHierarchy;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                _ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (_gameObject.activeInHierarchy != was)
            {
                Engine.SetTreeActive(_gameObject, !was);
            }
        }

        /// <summary>Re-links without keeping world values or running any life cycle.</summary>
        internal void SetParentRaw(Transform p)
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            else
            {
                Engine.Roots.Remove(_gameObject);
            }
            _parent = p;
            if (p != null)
            {
                p._children.Add(this);
                _gameObject._isAsset = false;
            }
            else if (!_gameObject._isAsset)
            {
                Engine.Roots.Add(_gameObject);
            }
        }

        internal virtual void CopyLocal(Transform source)
        {
            _lp = source._lp;
            _lr = source._lr;
            _ls = source._ls;
        }

        public int childCount => _children.Count;

        public Transform GetChild(int index) => _children[index];

        /// <summary>Child by path "a/b"; "" is this. On a blank placeholder a missing child is made blank.</summary>
        public Transform Find(string n)
        {
            Transform cur = this;
            if (n.Length == 0)
            {
                return cur;
            }
            foreach (string part in n.Split('/'))
            {
                Transform next = cur._children.Find(c => c._gameObject.name == part);
                if (next == null)
                {
                    // A child missing under a blank placeholder is made here, unlike Unity's
                    // Transform.Find, which gives null.
                    if (!cur._gameObject._placeholder)
                    {
                        return null;
                    }
                    next = new GameObject(part, true, true)._transform;
                    next.SetParentRaw(cur);
                }
                cur = next;
            }
            return cur;
        }

        public int GetSiblingIndex() => _parent == null ? Engine.Roots.IndexOf(_gameObject) : _parent._children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (_parent == null)
            {
                Move(Engine.Roots, _gameObject, index);
            }
            else
            {
                Move(_parent._children, this, index);
            }
        }

        static void Move<T>(List<T> list, T item, int index)
        {
            list.Remove(item);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), item);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
    }

    /// <summary>
    /// UI transform. The anchored position is the local position (anchors taken at the parent's pivot).
    /// </summary>
    public sealed class RectTransform : Transform
    {
        internal Vector2 _sizeDelta = new Vector2(100f, 100f);
        internal Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 _pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition { get { return new Vector2(_lp.x, _lp.y); } set { _lp = new Vector3(value.x, value.y, _lp.z); } }
        public Vector3 anchoredPosition3D { get { return _lp; } set { _lp = value; } }
        public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
        public Vector2 anchorMin { get { return _anchorMin; } set { _anchorMin = value; } }
        public Vector2 anchorMax { get { return _anchorMax; } set { _anchorMax = value; } }
        public Vector2 pivot { get { return _pivot; } set { _pivot = value; } }

        internal override void CopyLocal(Transform source)
        {
            base.CopyLocal(source);
            if (source is RectTransform r)
            {
                _sizeDelta = r._sizeDelta;
                _anchorMin = r._anchorMin;
                _anchorMax = r._anchorMax;
                _pivot = r._pivot;
            }
        }
    }
}
