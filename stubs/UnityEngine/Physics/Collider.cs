// Engine stand-in (not Unity): Collider base and the Box/Sphere/Capsule colliders, each reduced to a world box or a swept sphere for the plain physics.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        public Bounds bounds { get { Shape s = GetShape(); return new Bounds((s.min + s.max) * 0.5f, s.max - s.min); } }

        internal abstract Shape GetShape();

        // Largest absolute scale factor among the given axes of the object's world scale.
        internal float ScaleOf(int skipAxis)
        {
            Vector3 s = transform.lossyScale;
            float m = 0f;
            for (int i = 0; i < 3; i++)
                if (i != skipAxis) m = Mathf.Max(m, Mathf.Abs(s[i]));
            return m;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Shape GetShape()
        {
            Vector3 e = size * 0.5f;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
                Vector3 w = transform.TransformPoint(c);
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
            return Shape.Box(min, max);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Shape GetShape()
        {
            Vector3 c = transform.TransformPoint(center);
            return Shape.Capsule(c, c, Mathf.Abs(radius) * ScaleOf(-1));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>Axis of the capsule: 0 = X, 1 = Y, 2 = Z.</summary>
        public int direction = 1;

        internal override Shape GetShape()
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 axis = Vector3.zero;
            axis[direction] = 1f;
            axis = transform.rotation * axis;
            float r = Mathf.Abs(radius) * ScaleOf(direction);
            float half = Mathf.Max(0f, Mathf.Abs(height) * Mathf.Abs(transform.lossyScale[direction]) * 0.5f - r);
            return Shape.Capsule(c - axis * half, c + axis * half, r);
        }
    }

    /// <summary>A collider's world shape: an axis-aligned box, or a segment a-b swept by radius r (a sphere when a == b).</summary>
    internal struct Shape
    {
        public bool box;
        public Vector3 min, max;
        public Vector3 a, b;
        public float r;

        public static Shape Box(Vector3 min, Vector3 max) { Shape s = new Shape(); s.box = true; s.min = min; s.max = max; return s; }

        public static Shape Capsule(Vector3 a, Vector3 b, float r)
        {
            Shape s = new Shape();
            s.a = a; s.b = b; s.r = r;
            Vector3 rr = new Vector3(r, r, r);
            s.min = Vector3.Min(a, b) - rr;
            s.max = Vector3.Max(a, b) + rr;
            return s;
        }
    }
}
