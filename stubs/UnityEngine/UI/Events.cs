// Engine stand-in (not Unity): UnityEvent/UnityAction with runtime listeners and persistent calls (target + method name) from prefab data.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>A call set up in prefab/scene data: a method by name on an object, with an optional fixed argument.
    /// A one-parameter method whose type matches the event's argument gets that argument instead.
    /// In prefab JSON: "onClick": { "persistentCalls": [ { "target": "./Panel", "methodName": "OnClickStart" } ] }.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;

        internal void Invoke(object[] args)
        {
            if (target == null || string.IsNullOrEmpty(methodName)) return;
            // A GameObject target (a path in prefab data) means the first of its components with that method.
            GameObject go = target as GameObject;
            if (go == null) { TryCall(target, args); return; }
            foreach (Component c in go.GetComponents<Component>()) if (TryCall(c, args)) return;
        }

        bool TryCall(object obj, object[] args)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (MethodInfo m in obj.GetType().GetMethods(all))
            {
                if (m.Name != methodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { Run(obj, m, null); return true; }
                if (ps.Length != 1) continue;
                Type t = ps[0].ParameterType;
                object arg;
                if (args.Length == 1 && args[0] != null && t.IsInstanceOfType(args[0])) arg = args[0];
                else if (t == typeof(int)) arg = intArgument;
                else if (t == typeof(float)) arg = floatArgument;
                else if (t == typeof(string)) arg = stringArgument;
                else if (t == typeof(bool)) arg = boolArgument;
                else if (typeof(Object).IsAssignableFrom(t)) arg = objectArgument;
                else continue;
                Run(obj, m, new[] { arg });
                return true;
            }
            return false;
        }

        // Rethrows what the method threw, not the reflection wrapper.
        static void Run(object obj, MethodInfo m, object[] args)
        {
            try { m.Invoke(obj, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        // Runtime listeners live outside the event, so a copy made by Instantiate starts without them, as in Unity.
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<UnityEventBase, List<Delegate>> s_listeners =
            new System.Runtime.CompilerServices.ConditionalWeakTable<UnityEventBase, List<Delegate>>();

        List<Delegate> Listeners { get { return s_listeners.GetValue(this, e => new List<Delegate>()); } }

        protected void Add(Delegate d) { Listeners.Add(d); }
        protected void Remove(Delegate d) { Listeners.Remove(d); }
        public void RemoveAllListeners() { Listeners.Clear(); }
        public int GetPersistentEventCount() { return persistentCalls.Count; }

        /// <summary>Runs the persistent calls and gives the runtime listeners to call next, in the order added
        /// (a copy, so listeners may change the list).</summary>
        protected Delegate[] Call(params object[] args)
        {
            foreach (PersistentCall c in persistentCalls.ToArray()) c.Invoke(args);
            return Listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (Delegate d in Call()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Call(arg0)) ((UnityAction<T0>)d)(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Call(arg0, arg1)) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }
}
