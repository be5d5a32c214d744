// Stand-in for the engine's physics: BoxColliders as world axis-aligned boxes (scale applied,
// rotation ignored), Physics.Raycast, and each frame's trigger and collision messages between
// overlapping boxes where one side has a Rigidbody. Rigidbody only holds its values; nothing is
// simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual void GetBounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        internal bool usable
        {
            get { return enabled && isActiveAndEnabled; }
        }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Rotation is ignored here, so the box stays axis-aligned in world space; Unity's
        /// BoxCollider is an oriented box that turns with its transform.
        /// </summary>
        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
            Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
            min = c - half;
            max = c + half;
        }
    }

    /// <summary>
    /// Nothing moves a body in this stub: velocity is never applied and isKinematic is never read.
    /// In Unity a non-kinematic Rigidbody moves under its velocity and gravity.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    /// <summary>
    /// Only gameObject is filled in; Unity's Collision also carries contact points, the collider
    /// and the relative velocity.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        // Touching faces count as overlapping.
        private const float Contact = 0.001f;
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        private static IEnumerable<Collider> Colliders()
        {
            foreach (Component c in EngineLoop.components)
            {
                var collider = c as Collider;
                if (collider != null && collider.usable)
                {
                    yield return collider;
                }
            }
        }

        /// <summary>The nearest box the ray meets within maxDistance; boxes holding the origin are passed through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                Vector3 min, max;
                c.GetBounds(out min, out max);
                float near = 0, far = maxDistance;
                bool inside = true;
                if (!Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far, ref inside)
                    || !Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far, ref inside)
                    || !Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far, ref inside)
                    || inside || near >= best)
                {
                    continue;
                }
                best = near;
                hitInfo.collider = c;
                hitInfo.transform = c.transform;
                hitInfo.distance = near;
                hitInfo.point = ray.origin + ray.direction * near;
            }
            return hitInfo.collider != null;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far, ref bool inside)
        {
            inside &= origin >= min && origin <= max;
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.GetBounds(out amin, out amax);
            b.GetBounds(out bmin, out bmax);
            return amin.x <= bmax.x + Contact && bmin.x <= amax.x + Contact
                && amin.y <= bmax.y + Contact && bmin.y <= amax.y + Contact
                && amin.z <= bmax.z + Contact && bmin.z <= amax.z + Contact;
        }

        /// <summary>Sends enter and exit messages for the pairs that began or stopped overlapping.</summary>
        internal static void Step()
        {
            var all = new List<Collider>(Colliders());
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in all)
            {
                Rigidbody body = a.attachedRigidbody;
                if (body == null)
                {
                    continue;
                }
                foreach (Collider b in all)
                {
                    Rigidbody other = b.attachedRigidbody;
                    if (other == body || (other != null && b.id < a.id) || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                }
            }
            foreach ((Collider, Collider) pair in now)
            {
                if (!contacts.Contains(pair))
                {
                    Enter(pair.Item1, pair.Item2);
                }
            }
            foreach ((Collider a, Collider b) in contacts)
            {
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a && b)
                {
                    EngineLoop.Send(a.gameObject, "OnTriggerExit", b);
                    EngineLoop.Send(b.gameObject, "OnTriggerExit", a);
                }
            }
            contacts = now;
        }

        private static void Enter(Collider a, Collider b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                EngineLoop.Send(a.gameObject, "OnTriggerEnter", b);
                EngineLoop.Send(b.gameObject, "OnTriggerEnter", a);
            }
            else
            {
                EngineLoop.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                EngineLoop.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
            }
        }
    }
}
