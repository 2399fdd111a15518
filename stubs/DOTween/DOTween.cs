// DOTween replacement (not DOTween): the tween list, advanced by the host's frames after Update.
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class DOTween
    {
        static List<Tween> tweens = new List<Tween>();
        // New tweens wait here until the next step, so callbacks may create tweens while the list is walked.
        static List<Tween> added = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        /// <summary>Kills the tweens whose target is targetOrId (completing them first if asked); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in Live(targetOrId)) { t.Kill(complete); n++; }
            return n;
        }

        internal static int Complete(object target, bool withCallbacks)
        {
            int n = 0;
            foreach (Tween t in Live(target)) { t.Complete(withCallbacks); n++; }
            return n;
        }

        internal static void Add(Tween t) { added.Add(t); }

        static List<Tween> Live(object target)
        {
            List<Tween> found = new List<Tween>();
            foreach (List<Tween> list in new[] { tweens, added })
                foreach (Tween t in list)
                    if (t.active && !t.sequenced && target != null && ReferenceEquals(t.target, target)) found.Add(t);
            return found;
        }

        internal static void Step(float dt, float unscaledDt)
        {
            tweens.AddRange(added);
            added.Clear();
            List<Tween> list = tweens;
            for (int i = 0; i < list.Count; i++)
            {
                Tween t = list[i];
                if (!t.active || t.sequenced) continue;
                // A tween whose target object was destroyed is dropped without callbacks.
                if (t.TargetGone()) { t.active = false; continue; }
                t.Advance(t.unscaled ? unscaledDt : dt);
            }
            list.RemoveAll(t => !t.active || t.sequenced);
        }

        internal static void Clear()
        {
            tweens = new List<Tween>();
            added = new List<Tween>();
        }
    }
}

namespace UnityEngine
{
    public static partial class Host
    {
        static partial void TweenStep(float dt, float unscaledDt) { DG.Tweening.DOTween.Step(dt, unscaledDt); }

        static partial void ResetTweens() { DG.Tweening.DOTween.Clear(); }
    }
}
