// Plain stand-in for the Unity engine's 2D physics: queries answer from the colliders' own shapes at their transforms
// (active, enabled colliders, filtered by layer mask); no bodies move and no contacts are simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colliders test points, circles and rays in their own unrotated, unscaled frame through
    /// ToLocal, and BoxCollider2D does the box maths there. Physics2D gathers the enabled colliders
    /// on active objects whose layer passes the mask, filters them for each query and sorts ray
    /// hits nearest first.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        // Point in the collider's own frame (unrotated, unscaled), relative to the offset.
        internal Vector2 ToLocal(Vector2 world)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * ((Vector3)world - transform.position);
            Vector3 s = transform.lossyScale;
            return new Vector2(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y) - offset;
        }

        internal Vector2 ToWorldDirection(Vector2 local)
        {
            Vector3 s = transform.lossyScale;
            return ((Vector2)(transform.rotation * new Vector3(s.x == 0f ? 0f : local.x / s.x, s.y == 0f ? 0f : local.y / s.y, 0f))).normalized;
        }

        internal virtual bool OverlapPoint(Vector2 p)
        {
            return false;
        }

        internal virtual bool OverlapCircle(Vector2 p, float radius)
        {
            return false;
        }

        // Ray in world space; returns the distance along the (normalised) direction to the first crossing.
        internal virtual bool Raycast(Vector2 origin, Vector2 direction, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = Vector2.zero;
            return false;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override bool OverlapPoint(Vector2 p)
        {
            Vector2 l = ToLocal(p);
            return Math.Abs(l.x) <= size.x * 0.5f && Math.Abs(l.y) <= size.y * 0.5f;
        }

        internal override bool OverlapCircle(Vector2 p, float radius)
        {
            Vector2 l = ToLocal(p);
            Vector2 closest = new Vector2(Mathf.Clamp(l.x, -size.x * 0.5f, size.x * 0.5f), Mathf.Clamp(l.y, -size.y * 0.5f, size.y * 0.5f));
            Vector3 s = transform.lossyScale;
            Vector2 d = l - closest;
            return new Vector2(d.x * s.x, d.y * s.y).magnitude <= radius;
        }

        internal override bool Raycast(Vector2 origin, Vector2 direction, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = Vector2.zero;
            Vector2 o = ToLocal(origin);
            Vector2 d = ToLocal(origin + direction) - o;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            Vector2 n = Vector2.zero;
            float[] oa = { o.x, o.y };
            float[] da = { d.x, d.y };
            float[] half = { size.x * 0.5f, size.y * 0.5f };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(da[i]) < 1E-9f)
                {
                    if (Math.Abs(oa[i]) > half[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-half[i] - oa[i]) / da[i];
                float t2 = (half[i] - oa[i]) / da[i];
                float sign = -1f;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                    sign = 1f;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    n = i == 0 ? new Vector2(sign, 0f) : new Vector2(0f, sign);
                }
                exit = Math.Min(exit, t2);
            }
            if (enter > exit || exit < 0f)
            {
                return false;
            }
            if (enter < 0f)
            {
                distance = 0f;
                normal = -direction;
                return true;
            }
            distance = enter;
            normal = ToWorldDirection(n);
            return true;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;
    }

    public struct RaycastHit2D
    {
        internal Collider2D colliderField;
        internal float distance;

        public Collider2D collider
        {
            get { return colliderField; }
        }

        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0
    }

    // Keeps velocity and forces as values (mass 1); it does not move its transform.
    public sealed class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }
        public float gravityScale { get; set; } = 1f;
        public Vector2 velocity { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
        }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedStep;
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
        {
            // The position is ignored, so no torque arises, unlike Unity, where a force applied
            // away from the centre of mass also turns the body.
            AddForce(force, mode);
        }
    }

    public class Physics2D
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        static List<Collider2D> Colliders(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in EngineLoop.objects)
            {
                if (go.activeInHierarchy && ((1 << go.layer) & layerMask) != 0)
                {
                    foreach (Collider2D c in go.GetComponents<Collider2D>())
                    {
                        if (c.enabled)
                        {
                            list.Add(c);
                        }
                    }
                }
            }
            return list;
        }

        // Collisions are not simulated, so there is nothing to ignore.
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).FindAll(c => c.OverlapCircle(point, radius)).ToArray();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Colliders(DefaultRaycastLayers).FindAll(c => c.OverlapPoint(point)).ToArray();
        }

        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float d;
                Vector2 n;
                if (c.Raycast(origin, dir, out d, out n) && d <= distance)
                {
                    hits.Add(new RaycastHit2D { colliderField = c, distance = d, point = origin + dir * d, normal = n });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance)
        {
            // useTriggers is ignored in this stub, unlike Unity, where it decides whether trigger
            // colliders can be hit.
            List<RaycastHit2D> hits = Cast(origin, direction, distance, contactFilter.useLayerMask ? contactFilter.layerMask.value : ~0);
            int count = Math.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, count);
            return count;
        }
    }
}
