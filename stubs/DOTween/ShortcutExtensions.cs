// DOTween replacement (not DOTween): DO* shortcuts on Transform, Material, AudioSource and Component (DOKill/DOComplete).
using System;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return ActionTweener.To(t, () => t.position, v => t.position = v, endValue, duration, Lerp.V3);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return ActionTweener.To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, Lerp.V3);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return ActionTweener.To(t, () => t.localScale, v => t.localScale = v, endValue, duration, Lerp.V3);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, true, endValue, duration, mode);
        }

        // Fast: the shortest way to the rotation given in euler angles; *AxisAdd: turns by the angles
        // about the world (pre-multiplied) or local (post-multiplied) axes, beyond 360 if asked.
        static Tweener Rotate(Transform t, bool local, Vector3 euler, float duration, RotateMode mode)
        {
            DOGetter<Quaternion> get = () => local ? t.localRotation : t.rotation;
            DOSetter<Quaternion> set = v => { if (local) t.localRotation = v; else t.rotation = v; };
            Quaternion from = Quaternion.identity;
            if (mode == RotateMode.Fast)
                return ActionTweener.To(t, get, set, Quaternion.Euler(euler), duration, Lerp.Slerp);
            return ActionTweener.Make(t, duration, () => from = Lerp.Unit(get()), e =>
            {
                Quaternion by = Quaternion.Euler(Lerp.V3(Vector3.zero, euler, e));
                set(mode == RotateMode.WorldAxisAdd ? by * from : from * by);
            });
        }

        /// <summary>Moves along the waypoints from the current local position (the path's first point).</summary>
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            PathOptions p = null;
            return ActionTweener.Make(t, duration, () => p = new PathOptions(t.localPosition, path, pathType, resolution),
                e => t.localPosition = p.At(e));
        }

        // Blendable tweens add only the change since their last update, so several can move one object at once.
        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration)
        {
            return Blend(t, duration, d => t.position += byValue * d);
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration)
        {
            return Blend(t, duration, d => t.localPosition += byValue * d);
        }

        public static Tweener DOBlendableScaleBy(this Transform t, Vector3 byValue, float duration)
        {
            return Blend(t, duration, d => t.localScale += byValue * d);
        }

        public static Tweener DOBlendableRotateBy(this Transform t, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Blend(t, duration, d =>
            {
                Quaternion by = Quaternion.Euler(byValue * d);
                Quaternion r = Lerp.Unit(t.rotation);
                t.rotation = mode == RotateMode.WorldAxisAdd ? by * r : r * by;
            });
        }

        static Tweener Blend(Transform t, float duration, Action<float> addFraction)
        {
            float last = 0;
            return ActionTweener.Make(t, duration, () => last = 0, e => { addFraction(e - last); last = e; });
        }

        // Shakes: a deterministic offset that turns by a fixed angle (set by randomness) at each of the
        // vibrato shakes, swells and settles within each shake, shrinks over time if fadeOut, and ends
        // back on the start value.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 from = Vector3.zero;
            return ActionTweener.Make(t, duration, () => from = t.localPosition, e =>
            {
                Vector3 v = from + Shake(e, strength, vibrato, randomness, fadeOut, false);
                t.localPosition = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
            });
        }

        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool fadeOut = true)
        {
            Vector3 from = Vector3.zero;
            return ActionTweener.Make(t, duration, () => from = t.localScale,
                e => t.localScale = from + Shake(e, strength, vibrato, randomness, fadeOut, true));
        }

        static Vector3 Shake(float e, float strength, int vibrato, float randomness, bool fadeOut, bool allAxes)
        {
            if (e >= 1 || vibrato <= 0) return Vector3.zero;
            // Each shake k turns the direction by the same fixed step of 180+randomness degrees
            // (270 for the default 90), so the same arguments always give the same shake; DOTween
            // instead picks each shake's direction at random within randomness.
            float k = (float)Math.Floor(e * vibrato);
            double a = k * (180 + randomness) * Math.PI / 180;
            float size = strength * (float)Math.Sin((e * vibrato - k) * Math.PI) * (fadeOut ? 1 - e : 1);
            return new Vector3((float)Math.Cos(a) * size, (float)Math.Sin(a) * size, allAxes ? (float)Math.Cos(a) * size : 0);
        }

        public static Tweener DOColor(this Material m, Color endValue, string property, float duration)
        {
            return ActionTweener.To(m, () => m.GetColor(property), v => m.SetColor(property, v), endValue, duration, Lerp.Col);
        }

        public static Tweener DOPitch(this AudioSource a, float endValue, float duration)
        {
            return ActionTweener.To(a, () => a.pitch, v => a.pitch = v, endValue, duration, Lerp.F);
        }

        /// <summary>Kills the tweens started on this component (completing them first if asked).</summary>
        public static int DOKill(this Component c, bool complete = false)
        {
            // Only tweens whose target is c are matched here, as Live compares targets alone;
            // DOTween's Kill also matches tweens whose id is c.
            return DOTween.Kill(c, complete);
        }

        /// <summary>Completes the tweens started on this component.</summary>
        public static int DOComplete(this Component c, bool withCallbacks = false)
        {
            return DOTween.Complete(c, withCallbacks);
        }
    }

    /// <summary>Unclamped interpolations (eases such as OutBack overshoot past 1).</summary>
    internal static class Lerp
    {
        internal static float F(float a, float b, float e) { return a + (b - a) * e; }

        internal static Vector2 V2(Vector2 a, Vector2 b, float e) { return new Vector2(F(a.x, b.x, e), F(a.y, b.y, e)); }

        internal static Vector3 V3(Vector3 a, Vector3 b, float e) { return new Vector3(F(a.x, b.x, e), F(a.y, b.y, e), F(a.z, b.z, e)); }

        internal static Color Col(Color a, Color b, float e) { return new Color(F(a.r, b.r, e), F(a.g, b.g, e), F(a.b, b.b, e), F(a.a, b.a, e)); }

        /// <summary>Spherical interpolation the short way round; a zero quaternion counts as identity.</summary>
        internal static Quaternion Slerp(Quaternion a, Quaternion b, float e)
        {
            a = Unit(a);
            b = Unit(b);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            float wa = 1 - e, wb = e;
            if (dot < 0.9995f)
            {
                double th = Math.Acos(dot), s = Math.Sin(th);
                wa = (float)(Math.Sin((1 - e) * th) / s);
                wb = (float)(Math.Sin(e * th) / s);
            }
            return Unit(new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w));
        }

        internal static Quaternion Unit(Quaternion q)
        {
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-6f ? new Quaternion(0, 0, 0, 1) : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
    }
}
