// Engine stand-in (not Unity): yield instructions, Coroutine, and the scheduler that runs coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A yield that is polled each frame through keepWaiting (it is an IEnumerator, as in Unity).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0) m_until = Time.s_realtime + waitTime;
                if (Time.s_realtime + 1e-6 < m_until) return true;
                m_until = -1;
                return false;
            }
        }
        public override void Reset() { m_until = -1; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_pred;
        public WaitUntil(Func<bool> predicate) { m_pred = predicate; }
        public override bool keepWaiting { get { return !m_pred(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_pred;
        public WaitWhile(Func<bool> predicate) { m_pred = predicate; }
        public override bool keepWaiting { get { return m_pred(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Routine }
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_method;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal Wait m_wait;
        internal double m_until;
        internal Coroutine m_waitFor;
        internal int m_stepFrame;
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        internal static List<Coroutine> s_all = new List<Coroutine>();
        class InvokeEntry { public MonoBehaviour owner; public string method; public double at; public float rate; public bool dead; }
        static List<InvokeEntry> s_invokes = new List<InvokeEntry>();

        internal static void Reset() { s_all.Clear(); s_invokes.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            GameObject go = owner.gameObject;
            if (owner.m_destroyed || go == null || go.m_isAsset || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (go == null ? "" : go.name) + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = owner, m_routine = routine, m_method = method };
            c.m_stack.Push(routine);
            s_all.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_all.ToArray())
                if (c.m_owner == (object)owner && !c.m_done && which(c)) c.m_done = true;
        }

        static void Step(Coroutine c)
        {
            c.m_stepFrame = Time.frameCount;
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.m_done = true; return; }
                if (c.m_done) return;
                if (!more)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0) { c.m_done = true; ResumeWaiters(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is WaitForSeconds) { c.m_wait = Coroutine.Wait.Seconds; c.m_until = Time.s_time + ((WaitForSeconds)y).m_Seconds; return; }
                if (y is WaitForFixedUpdate) { c.m_wait = Coroutine.Wait.Fixed; return; }
                if (y is WaitForEndOfFrame) { c.m_wait = Coroutine.Wait.EndOfFrame; return; }
                if (y is Coroutine)
                {
                    Coroutine w = (Coroutine)y;
                    if (w.m_done) continue;
                    c.m_wait = Coroutine.Wait.Routine; c.m_waitFor = w; return;
                }
                if (y is IEnumerator) { c.m_stack.Push((IEnumerator)y); continue; }
                c.m_wait = Coroutine.Wait.Frame;
                return;
            }
        }

        static void ResumeWaiters(Coroutine done)
        {
            foreach (Coroutine c in s_all.ToArray())
                if (!c.m_done && c.m_wait == Coroutine.Wait.Routine && c.m_waitFor == done) { c.m_waitFor = null; Step(c); }
        }

        static bool Alive(Coroutine c)
        {
            if (c.m_done) return false;
            if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy) { c.m_done = true; return false; }
            return true;
        }

        /// <summary>Runs after Update: frame waits, WaitForSeconds, finished routines waited on; then Invoke.</summary>
        internal static void RunFrame()
        {
            foreach (Coroutine c in s_all.ToArray())
            {
                if (!Alive(c) || c.m_stepFrame >= Time.frameCount) continue;
                switch (c.m_wait)
                {
                    case Coroutine.Wait.Frame: Step(c); break;
                    case Coroutine.Wait.Seconds: if (Time.s_time + 1e-6 >= c.m_until) Step(c); break;
                    case Coroutine.Wait.Routine: if (c.m_waitFor == null || c.m_waitFor.m_done) Step(c); break;
                }
            }
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.dead) continue;
                if (e.owner.m_destroyed) { e.dead = true; continue; }
                if (Time.s_time + 1e-6 < e.at) continue;
                if (e.rate > 0) e.at += e.rate; else e.dead = true;
                object r;
                if (!Host.TryCall(e.owner, e.method, null, false, out r))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
            s_invokes.RemoveAll(e => e.dead);
            s_all.RemoveAll(c => c.m_done);
        }

        internal static void RunKind(Coroutine.Wait kind)
        {
            foreach (Coroutine c in s_all.ToArray())
                if (c.m_wait == kind && Alive(c)) Step(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.s_time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_invokes) if (e.owner == (object)owner && (method == null || e.method == method)) e.dead = true;
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_invokes) if (!e.dead && e.owner == (object)owner && (method == null || e.method == method)) return true;
            return false;
        }
    }
}
