// Engine stand-in (not Unity): Physics queries (Raycast, OverlapSphere) and gravity over the colliders' plain shapes.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Physics, this stub offers a single Raycast overload and OverlapSphere. It has
    /// no RaycastAll, SphereCast, CheckSphere, non-allocating queries or IgnoreLayerCollision, so
    /// the layer pairs that meet stay as LayersMeet fixes them.
    /// </summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;

        // The project's layer collision matrix: the map's trigger layers ("Trigger": room triggers and
        // loot, "Transpoint": end pads) meet only the hero's layers, so monsters and drifting loot do not
        // set them off. Every other pair of layers meets. Queries (Raycast...) go by their own masks.
        internal static bool LayersMeet(int a, int b)
        {
            return !(OnlyHero(a) && !IsHero(b) || OnlyHero(b) && !IsHero(a));
        }
        static readonly int s_trigger = LayerMask.NameToLayer("Trigger"), s_transpoint = LayerMask.NameToLayer("Transpoint");
        static readonly int s_hero = LayerMask.NameToLayer("Hero"), s_virHero = LayerMask.NameToLayer("Vir_hero");
        static bool OnlyHero(int layer) { return layer == s_trigger || layer == s_transpoint; }
        static bool IsHero(int layer) { return layer == s_hero || layer == s_virHero; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                float t; Vector3 n;
                if (!RayShape(ray.origin, ray.direction, c.GetShape(), out t, out n) || t > maxDistance) continue;
                if (found && t >= hitInfo.distance) continue;
                found = true;
                hitInfo.distance = t;
                hitInfo.point = ray.origin + ray.direction * t;
                hitInfo.normal = n;
                hitInfo.collider = c;
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Shape sphere = Shape.Capsule(position, position, radius);
            var result = new List<Collider>();
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                Vector3 n, p; float d;
                if (Overlap(sphere, c.GetShape(), 0f, out n, out d, out p)) result.Add(c);
            }
            return result.ToArray();
        }

        static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (Collider c in Host.Live<Collider>())
            {
                if (!c.enabled || (c.isTrigger && !triggers)) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                yield return c;
            }
        }

        // ---- shape maths ----

        internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float l = Vector3.Dot(ab, ab);
            if (l < 1e-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max)
        {
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        // Closest points p (on segment a1-b1) and q (on segment a2-b2).
        static void ClosestSegmentSegment(Vector3 a1, Vector3 b1, Vector3 a2, Vector3 b2, out Vector3 p, out Vector3 q)
        {
            Vector3 d1 = b1 - a1, d2 = b2 - a2, r = a1 - a2;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
            float s, t;
            if (a < 1e-12f && e < 1e-12f) { p = a1; q = a2; return; }
            if (a < 1e-12f) { s = 0f; t = Mathf.Clamp01(f / e); }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e < 1e-12f) { t = 0f; s = Mathf.Clamp01(-c / a); }
                else
                {
                    float b = Vector3.Dot(d1, d2), den = a * e - b * b;
                    s = den > 1e-12f ? Mathf.Clamp01((b * f - c * e) / den) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
                    else if (t > 1f) { t = 1f; s = Mathf.Clamp01((b - c) / a); }
                }
            }
            p = a1 + d1 * s;
            q = a2 + d2 * t;
        }

        // Closest point p on segment a-b to the box, and q the box point nearest to it (distance along the segment is convex).
        static void ClosestSegmentBox(Vector3 a, Vector3 b, Vector3 min, Vector3 max, out Vector3 p, out Vector3 q)
        {
            float lo = 0f, hi = 1f;
            if ((b - a).sqrMagnitude > 1e-12f)
            {
                for (int i = 0; i < 30; i++)
                {
                    float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                    Vector3 p1 = Vector3.LerpUnclamped(a, b, m1), p2 = Vector3.LerpUnclamped(a, b, m2);
                    if ((Clamp(p1, min, max) - p1).sqrMagnitude <= (Clamp(p2, min, max) - p2).sqrMagnitude) hi = m2; else lo = m1;
                }
            }
            p = Vector3.LerpUnclamped(a, b, (lo + hi) * 0.5f);
            q = Clamp(p, min, max);
        }

        static bool BoxBox(Vector3 min1, Vector3 max1, Vector3 min2, Vector3 max2, float skin, out Vector3 normal, out float depth, out Vector3 point)
        {
            normal = Vector3.up; depth = float.MaxValue; point = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float o = Mathf.Min(max1[i], max2[i]) - Mathf.Max(min1[i], min2[i]);
                if (o <= -skin) return false;
                if (o < depth)
                {
                    depth = o;
                    normal = Vector3.zero;
                    normal[i] = (min1[i] + max1[i]) >= (min2[i] + max2[i]) ? 1f : -1f;
                }
            }
            point = (Vector3.Max(min1, min2) + Vector3.Min(max1, max2)) * 0.5f;
            return true;
        }

        /// <summary>
        /// Whether s and t are closer than skin (0: they must overlap). normal points from t to s; moving s by
        /// normal*depth separates them (depth may be negative when only touching within skin); point is on the contact.
        /// </summary>
        internal static bool Overlap(Shape s, Shape t, float skin, out Vector3 normal, out float depth, out Vector3 point)
        {
            // Two boxes are compared as world axis-aligned min-max boxes, so a rotated BoxCollider
            // overlaps by its bounding box. Unity tests each box in its own rotation, so results
            // near a rotated box's corners can differ.
            if (s.box && t.box) return BoxBox(s.min, s.max, t.min, t.max, skin, out normal, out depth, out point);
            if (s.box)
            {
                bool hit = Overlap(t, s, skin, out normal, out depth, out point);
                normal = -normal;
                return hit;
            }
            Vector3 p, q;
            float reach = s.r;
            if (t.box) ClosestSegmentBox(s.a, s.b, t.min, t.max, out p, out q);
            else { ClosestSegmentSegment(s.a, s.b, t.a, t.b, out p, out q); reach += t.r; }
            float dist = (p - q).magnitude;
            normal = Vector3.up; depth = reach - dist; point = q;
            if (depth <= -skin) return false;
            if (dist > 1e-5f) { normal = (p - q) / dist; point = t.box ? q : q + normal * t.r; return true; }
            // Centre line inside the other shape: separate along the least overlapping axis of the two boxes.
            Vector3 n; float d; Vector3 pt;
            BoxBox(s.min, s.max, t.min, t.max, float.MaxValue, out n, out d, out pt);
            normal = n; depth = d;
            return true;
        }

        // Ray (unit direction) against a shape; no hit when the origin is inside, as in Unity.
        internal static bool RayShape(Vector3 o, Vector3 dir, Shape s, out float t, out Vector3 normal)
        {
            t = float.MaxValue; normal = Vector3.zero;
            // The box branch is a slab test on the axis-aligned min-max box, so a ray meets a
            // rotated BoxCollider wherever it meets the bounding box. Unity tests the box in its
            // own rotation, so such a ray can report a hit here and a miss in Unity.
            if (s.box)
            {
                float tmin = 0f, tmax = float.MaxValue;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(dir[i]) < 1e-9f)
                    {
                        if (o[i] < s.min[i] || o[i] > s.max[i]) return false;
                        continue;
                    }
                    float t1 = (s.min[i] - o[i]) / dir[i], t2 = (s.max[i] - o[i]) / dir[i];
                    if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    if (t2 < tmax) tmax = t2;
                    if (tmin > tmax) return false;
                }
                if (axis < 0) return false;
                t = tmin;
                normal[axis] = dir[axis] > 0f ? -1f : 1f;
                return true;
            }
            if ((ClosestOnSegment(s.a, s.b, o) - o).sqrMagnitude <= s.r * s.r) return false;
            bool hit = false;
            // End spheres.
            for (int k = 0; k < 2; k++)
            {
                Vector3 c = k == 0 ? s.a : s.b, m = o - c;
                float b = Vector3.Dot(m, dir), disc = b * b - (Vector3.Dot(m, m) - s.r * s.r);
                if (disc < 0f) continue;
                float th = -b - Mathf.Sqrt(disc);
                if (th >= 0f && th < t) { t = th; normal = (o + dir * th - c) / s.r; hit = true; }
            }
            // Side of the cylinder.
            Vector3 ab = s.b - s.a;
            float len = ab.magnitude;
            if (len > 1e-6f)
            {
                Vector3 u = ab / len, m = o - s.a;
                Vector3 mp = m - u * Vector3.Dot(m, u), np = dir - u * Vector3.Dot(dir, u);
                float A = Vector3.Dot(np, np), B = Vector3.Dot(mp, np), C = Vector3.Dot(mp, mp) - s.r * s.r;
                float disc = B * B - A * C;
                if (A > 1e-12f && disc >= 0f)
                {
                    float th = (-B - Mathf.Sqrt(disc)) / A;
                    float along = Vector3.Dot(m + dir * th, u);
                    if (th >= 0f && th < t && along >= 0f && along <= len) { t = th; normal = (mp + np * th) / s.r; hit = true; }
                }
            }
            return hit;
        }
    }
}
