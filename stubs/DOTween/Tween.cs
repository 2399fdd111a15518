// DOTween replacement (not DOTween): tweens, tweeners and sequences on one timeline, with delay, loops, eases and callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween's LoopType also has Incremental, which is missing here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// DOTween's RotateMode also has FastBeyond360, which is missing here.
    /// </summary>
    public enum RotateMode { Fast, WorldAxisAdd, LocalAxisAdd }

    public enum PathType { Linear, CatmullRom }

    // Only orientation depends on the mode (with a look-at, which is not used), so every mode just moves.
    public enum PathMode { Ignore, Full3D }

    /// <summary>
    /// Only these nine eases exist here, while DOTween also has others, such as the Expo, Circ and
    /// Elastic families.
    /// </summary>
    public enum Ease { Linear, InSine, InQuad, OutQuad, InOutCubic, InBack, OutBack, InOutBack, OutBounce }

    /// <summary>Timeline shared by tweeners and sequences: delay, then duration x loops of elapsed time.</summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, delayLeft, elapsed;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal bool unscaled, active = true, started, complete, sequenced, silent;
        internal TweenCallback onStart, onComplete;

        /// <summary>Length of one pass through the timeline including the delay (infinite loops count once).</summary>
        internal float FullDuration { get { return delay + duration * Math.Max(loops, 1); } }

        internal bool TargetGone()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal void Advance(float dt)
        {
            if (complete) return;
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            if (!started) { Begin(); if (!active) return; }
            Goto(elapsed + dt);
        }

        internal void Begin()
        {
            started = true;
            Startup();
            if (onStart != null) onStart();
        }

        /// <summary>Puts the tween at elapsed time e (after the delay), completing it when it passes its end.</summary>
        internal void Goto(float e)
        {
            elapsed = e;
            int loop;
            float pos;
            bool done = false;
            if (duration <= 0 || (loops >= 0 && e >= duration * loops))
            {
                done = true;
                loop = Math.Max(loops, 1) - 1;
                pos = duration;
            }
            else
            {
                loop = (int)(e / duration);
                pos = e - loop * duration;
            }
            float t = loopType == LoopType.Yoyo && (loop & 1) == 1 ? duration - pos : pos;
            Render(t, loop);
            if (!done) { complete = false; return; }
            if (complete) return;
            complete = true;
            if (onComplete != null) onComplete();
            // A finished tween that is not nested in a sequence is always deactivated here.
            // DOTween does this only while autoKill is on, and SetAutoKill(false) lets a tween
            // stay alive after it completes.
            if (!sequenced) active = false;
        }

        /// <summary>A nested tween at local time lt of its span in a sequence (its delay comes first).</summary>
        internal void GotoInSequence(float lt)
        {
            if (lt < delay) { if (started) Goto(0); return; }
            if (!started) Begin();
            Goto(lt - delay);
        }

        internal virtual void Startup() { }

        /// <summary>Shows the state at time t within one loop (0..duration, already reversed for yoyo).</summary>
        internal abstract void Render(float t, int loop);
    }

    /// <summary>A tween of one value: captures its start when it starts, then applies eased fractions.</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener() { ease = Ease.OutQuad; }

        internal override void Render(float t, int loop)
        {
            Apply(EaseCurve.Evaluate(ease, duration > 0 ? t / duration : 1));
        }

        internal abstract void Apply(float e);
    }

    /// <summary>Tweener built from a start action (captures the start value) and an apply action (eased fraction).</summary>
    internal sealed class ActionTweener : Tweener
    {
        Action startup;
        Action<float> apply;

        internal static Tweener Make(object target, float duration, Action startup, Action<float> apply)
        {
            ActionTweener t = new ActionTweener();
            t.target = target;
            t.duration = duration;
            t.startup = startup;
            t.apply = apply;
            DOTween.Add(t);
            return t;
        }

        internal static Tweener To<T>(object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T from = default(T);
            return Make(target, duration, () => from = get(), e => set(lerp(from, end, e)));
        }

        internal override void Startup() { startup(); }

        internal override void Apply(float e) { apply(e); }
    }

    /// <summary>Timeline of nested tweens and callbacks, each at its start time.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float time, lastLt = -1;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> items = new List<Item>();
        float lastP;
        int lastLoop = -1;

        internal Sequence() { ease = Ease.Linear; }

        internal void AddTween(float time, Tween t)
        {
            t.sequenced = true;
            if (t.loops < 0) t.loops = 1;
            items.Add(new Item { time = time, tween = t });
            duration = Math.Max(duration, time + t.FullDuration);
        }

        internal void AddCallback(float time, TweenCallback cb)
        {
            items.Add(new Item { time = time, callback = cb });
            duration = Math.Max(duration, time);
        }

        internal override void Render(float t, int loop)
        {
            float p = duration > 0 ? EaseCurve.Evaluate(ease, t / duration) * duration : 0;
            if (loop != lastLoop)
            {
                if (lastLoop >= 0 && loopType == LoopType.Restart)
                {
                    for (int i = items.Count - 1; i >= 0; i--)
                        if (items[i].tween != null && items[i].tween.started) Show(items[i], 0);
                    lastP = 0;
                }
                foreach (Item it in items) it.fired = false;
                lastLoop = loop;
            }
            bool forward = p >= lastP;
            lastP = p;
            if (forward)
            {
                for (int i = 0; i < items.Count && active; i++)
                {
                    Item it = items[i];
                    if (it.callback != null)
                    {
                        if (!it.fired && it.time <= p)
                        {
                            it.fired = true;
                            if (!silent) it.callback();
                        }
                    }
                    else if (it.time <= p || it.tween.started) Show(it, p - it.time);
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                    if (items[i].tween != null && items[i].tween.started) Show(items[i], p - items[i].time);
            }
        }

        static void Show(Item it, float lt)
        {
            if (it.tween == null || it.tween.TargetGone()) return;
            lt = Math.Min(Math.Max(lt, 0), it.tween.FullDuration);
            if (it.tween.started && lt == it.lastLt) return;
            it.lastLt = lt;
            it.tween.GotoInSequence(lt);
        }
    }

    /// <summary>The standard Penner ease curves (Back overshoot 1.70158) on a 0..1 fraction.</summary>
    internal static class EaseCurve
    {
        const float S = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
                case Ease.InBack: return t * t * ((S + 1) * t - S);
                case Ease.OutBack: t -= 1; return t * t * ((S + 1) * t + S) + 1;
                case Ease.InOutBack:
                    {
                        const float s2 = S * 1.525f;
                        float u = 2 * t;
                        if (u < 1) return u * u * ((s2 + 1) * u - s2) / 2;
                        u -= 2;
                        return (u * u * ((s2 + 1) * u + s2) + 2) / 2;
                    }
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return t;
            }
        }
    }
}
