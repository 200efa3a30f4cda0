// Stand-in for the Unity engine (headless): raycasts against box colliders; rigidbody, character controller, nav agent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse = 1
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(ray, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) =>
            Cast(new Ray(origin, direction), Mathf.Infinity, DefaultRaycastLayers).ToArray();

        /// <summary>Hits on the enabled colliders of active objects in the mask, nearest first.</summary>
        private static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            var stack = new Stack<Transform>();
            foreach (GameObject root in Engine.Roots)
            {
                if (root != null) stack.Push(root.transform);
            }
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.gameObject.activeInHierarchy) continue;
                for (int i = 0; i < t.childCount; i++) stack.Push(t.GetChild(i));
                if ((layerMask & (1 << t.gameObject.layer)) == 0) continue;
                foreach (Collider c in t.GetComponents<Collider>())
                {
                    if (c.Intersect(ray, out RaycastHit hit) && hit.distance <= maxDistance)
                    {
                        hits.Add(hit);
                    }
                }
            }
            // The sort makes RaycastAll return hits nearest first here; Unity's RaycastAll gives
            // its hits in no set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }

        /// <summary>
        /// In this stub, any collider type without its own override is never hit,
        /// CharacterController among them; in Unity a raycast can hit any collider shape.
        /// </summary>
        internal virtual bool Intersect(Ray ray, out RaycastHit hit)
        {
            hit = default;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Intersect(Ray ray, out RaycastHit hit)
        {
            hit = default;
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 s = transform.lossyScale;
            Vector3 o = inv * (ray.origin - transform.position), d = inv * ray.direction;
            float[] lo = { o.x / s.x, o.y / s.y, o.z / s.z };
            float[] ld = { d.x / s.x, d.y / s.y, d.z / s.z };
            float[] half = { size.x / 2f, size.y / 2f, size.z / 2f };
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = 0;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ld[i]) < 1e-12f)
                {
                    if (Math.Abs(lo[i]) > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - lo[i]) / ld[i], t2 = (half[i] - lo[i]) / ld[i];
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tMin) { tMin = near; axis = i; sign = ld[i] > 0f ? -1f : 1f; }
                tMax = Math.Min(tMax, far);
                if (tMin > tMax) return false;
            }
            if (tMin < 0f) return false;
            var n = new float[3];
            n[axis] = sign;
            Vector3 worldNormal = transform.rotation * new Vector3(n[0] / s.x, n[1] / s.y, n[2] / s.z);
            hit = new RaycastHit { point = ray.GetPoint(tMin), normal = worldNormal.normalized, distance = tMin, collider = this };
            return true;
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Always true in this stub; Unity's isGrounded reports whether the last Move touched
        /// something below.
        /// </summary>
        public bool isGrounded => true;

        /// <summary>Moves the transform by motion; no collision.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            // Always returns Below and the motion is never blocked, whereas Unity's Move stops at
            // colliders and reports the sides it touched.
            return CollisionFlags.Below;
        }
    }

    /// <summary>Flies ballistically (mass 1, gravity, no collisions) while not kinematic.</summary>
    public class Rigidbody : Component
    {
        private bool _isKinematic;

        public bool isKinematic { get => _isKinematic; set { _isKinematic = value; if (value) velocity = Vector3.zero; } }
        public Vector3 velocity { get; set; }

        /// <summary>An impulse's linear part only; no spin is simulated.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += force;
        }

        private void FixedUpdate()
        {
            if (_isKinematic) return;
            velocity += new Vector3(0f, -9.81f, 0f) * Time.fixedDeltaTime;
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight to its destination at speed, facing where it goes.</summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3 _destination;

        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public Vector3 nextPosition => transform.position;
        public Vector3 destination => _destination;

        /// <summary>
        /// Always returns true and leads to a straight walk with no navmesh, while Unity's
        /// SetDestination returns false when no path can be requested.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            hasPath = true;
            return true;
        }

        private void Update()
        {
            if (!hasPath || isStopped) return;
            Vector3 pos = transform.position;
            Vector3 to = _destination - pos;
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
            transform.position = Vector3.MoveTowards(pos, _destination, speed * Time.deltaTime);
            if (transform.position == _destination) hasPath = false;
        }
    }
}
