// Engine stand-in (not Unity): AnimationCurve and Keyframe, a curve of keys evaluated with cubic Hermite interpolation as Unity defines it.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keyframe holds a time, a value and two tangents. AnimationCurve keeps its keys sorted by
    /// time and AddKey inserts new ones in order. Evaluate finds the two keys around the given time
    /// and blends them with cubic Hermite weights, with the tangents scaled by the segment length.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    // Keys are kept in time order. Outside the keys the curve holds the first/last value (clamp).
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        public int length { get { return keys == null ? 0 : keys.Length; } }
        public Keyframe this[int index] { get { return keys[index]; } }

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
        public int AddKey(Keyframe key)
        {
            Keyframe[] old = keys ?? new Keyframe[0];
            int at = 0;
            while (at < old.Length && old[at].time < key.time) at++;
            if (at < old.Length && old[at].time == key.time) return -1;
            Keyframe[] n = new Keyframe[old.Length + 1];
            Array.Copy(old, 0, n, 0, at);
            n[at] = key;
            Array.Copy(old, at, n, at + 1, old.Length - at);
            keys = n;
            return at;
        }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            Keyframe first = keys[0];
            Keyframe last = keys[keys.Length - 1];
            // Before the first key or after the last, the end value is held, whereas Unity follows
            // preWrapMode and postWrapMode, which this stub lacks.
            if (keys.Length == 1 || time <= first.time) return first.value;
            if (time >= last.time) return last.value;
            int i = 1;
            while (i < keys.Length - 1 && keys[i].time < time) i++;
            Keyframe k0 = keys[i - 1];
            Keyframe k1 = keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            // an infinite tangent makes the segment a step
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float s = (time - k0.time) / dt;
            float s2 = s * s, s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
        }
    }
}
