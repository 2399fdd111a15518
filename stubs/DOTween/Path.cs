// DOTween replacement (not DOTween): getter/setter delegates (DG.Tweening.Core) and the waypoint path of DOLocalPath (DG.Tweening.Plugins.Options).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>A path through the start point and the waypoints, walked at constant speed: the eased
    /// fraction is a fraction of the path's length. CatmullRom is a uniform Catmull-Rom spline through
    /// the same points (end tangents mirrored), measured with `resolution` samples per segment.</summary>
    internal sealed class PathOptions
    {
        readonly Vector3[] pts;
        readonly bool curved;
        readonly List<float> lengths = new List<float>();   // cumulative length at each sample
        readonly int samples;

        internal PathOptions(Vector3 start, Vector3[] waypoints, PathType type, int resolution)
        {
            pts = new Vector3[waypoints.Length + 1];
            pts[0] = start;
            Array.Copy(waypoints, 0, pts, 1, waypoints.Length);
            curved = type == PathType.CatmullRom;
            samples = curved ? Math.Max(resolution, 1) : 1;
            float total = 0;
            lengths.Add(0);
            Vector3 prev = pts[0];
            for (int seg = 0; seg < pts.Length - 1; seg++)
                for (int i = 1; i <= samples; i++)
                {
                    Vector3 p = Point(seg, (float)i / samples);
                    total += Dist(prev, p);
                    lengths.Add(total);
                    prev = p;
                }
        }

        internal Vector3 At(float e)
        {
            if (pts.Length == 1) return pts[0];
            float total = lengths[lengths.Count - 1];
            float s = e * total;
            int n = lengths.Count - 1;
            int k = 0;
            while (k < n - 1 && lengths[k + 1] < s) k++;
            if (e >= 1) k = n - 1;
            float span = lengths[k + 1] - lengths[k];
            float f = span > 0 ? (s - lengths[k]) / span : 0;
            float u = (k % samples + f) / samples;
            return Point(k / samples, u);
        }

        Vector3 Point(int seg, float u)
        {
            Vector3 a = pts[seg], b = pts[seg + 1];
            if (!curved) return Lerp.V3(a, b, u);
            Vector3 p0 = seg > 0 ? pts[seg - 1] : Lerp.V3(b, a, 2);
            Vector3 p3 = seg + 2 < pts.Length ? pts[seg + 2] : Lerp.V3(a, b, 2);
            float u2 = u * u, u3 = u2 * u;
            return new Vector3(Cr(p0.x, a.x, b.x, p3.x, u, u2, u3), Cr(p0.y, a.y, b.y, p3.y, u, u2, u3), Cr(p0.z, a.z, b.z, p3.z, u, u2, u3));
        }

        static float Cr(float p0, float p1, float p2, float p3, float u, float u2, float u3)
        {
            return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * u2 + (3 * p1 - p0 - 3 * p2 + p3) * u3);
        }

        static float Dist(Vector3 a, Vector3 b)
        {
            float x = a.x - b.x, y = a.y - b.y, z = a.z - b.z;
            return (float)Math.Sqrt(x * x + y * y + z * z);
        }
    }
}
