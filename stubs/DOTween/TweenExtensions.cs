// DOTween replacement (not DOTween): chained settings (SetEase, SetDelay, SetLoops, SetUpdate, OnStart, OnComplete, Append) and control (Kill, Complete, IsPlaying, WaitForCompletion).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>Waits this long before the first loop (the start value is read after it).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started) { t.delay = delay; t.delayLeft = delay; }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        /// <summary>-1 loops forever; Yoyo plays every other loop backwards.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        /// <summary>True: advanced by unscaled time (runs while Time.timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Adds the tween at the end of the sequence; it then plays only as part of it.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (t == null || !t.active || t.sequenced || t.started) return s;
            s.AddTween(s.duration, t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (callback != null) s.AddCallback(s.duration, callback);
            return s;
        }
    }

    /// <summary>A killed or null tween is ignored, as DOTween ignores invalid tweens.</summary>
    public static class TweenExtensions
    {
        /// <summary>Stops the tween for good; with complete it first jumps to its end (OnComplete fires).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.sequenced) return;
            if (complete) t.Complete(true);
            t.active = false;
        }

        /// <summary>Jumps to the end of all loops and fires OnComplete; no effect on infinite loops.
        /// withCallbacks: a sequence also fires its inner callbacks on the way.</summary>
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (t == null || !t.active || t.sequenced || t.complete || t.loops < 0) return;
            t.delayLeft = 0;
            if (!t.started) t.Begin();
            if (!t.active) return;
            t.silent = !withCallbacks;
            t.Goto(t.duration * t.loops);
            t.silent = false;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && !t.complete;
        }

        /// <summary>Yield in a coroutine: resumes once the tween has completed or was killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitTween(t);
        }

        sealed class WaitTween : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitTween(Tween t) { this.t = t; }

            public override bool keepWaiting { get { return t != null && t.active && !t.complete; } }
        }
    }
}
