// Engine stand-in (not Unity): the host's side - frame loop, lifecycle calls, scenes, destroys, input setters, Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Plays the engine's part: runs frames, builds scenes, feeds input. Not Unity API.</summary>
    public static partial class Host
    {
        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        static MonoBehaviour[] s_ordered;
        static int s_seq;
        internal static int s_defer;          // > 0 while a scene builder runs: Awake/OnEnable wait until it ends
        internal static int s_buildingAsset;  // > 0 while Resources builds a prefab asset
        class PendingDestroy { public Object obj; public double at; }
        static List<PendingDestroy> s_destroys = new List<PendingDestroy>();
        static double s_fixedAcc;

        /// <summary>Errors and exceptions logged since the last Reset (Debug.LogError/LogException).</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>When true, Debug.Log/LogWarning print nothing (errors still print).</summary>
        public static bool Quiet;
        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        static partial void PhysicsStep(float fixedDt);
        static partial void NavigationStep(float dt);
        static partial void AnimationStep(float dt);
        static partial void TweenStep(float dt, float unscaledDt);
        static partial void ResetTweens();

        // ---------------- frames ----------------
        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            // Frame time here is the dt the caller passes, not measured real time as in Unity, so
            // a run plays the same however fast the machine is.
            Time.BeginFrame(dt);
            RunStarts();
            s_fixedAcc += Time.deltaTime;
            float fdt = Time.fixedDeltaTime;
            while (fdt > 0f && s_fixedAcc + 1e-7 >= fdt)
            {
                s_fixedAcc -= fdt;
                Time.BeginFixed();
                RunStarts();
                Broadcast("FixedUpdate");
                try { PhysicsStep(fdt); } catch (Exception e) { Debug.LogException(e); }
                Coroutines.RunKind(Coroutine.Wait.Fixed);
                Time.EndFixed();
            }
            Broadcast("Update");
            Coroutines.RunFrame();
            try { NavigationStep(Time.deltaTime); } catch (Exception e) { Debug.LogException(e); }
            try { AnimationStep(Time.deltaTime); } catch (Exception e) { Debug.LogException(e); }
            try { TweenStep(Time.deltaTime, Time.unscaledDeltaTime); } catch (Exception e) { Debug.LogException(e); }
            Broadcast("LateUpdate");
            Coroutines.RunKind(Coroutine.Wait.EndOfFrame);
            // Due destroys take effect only here, after the end-of-frame coroutines have resumed;
            // in Unity a deferred Destroy is carried out before rendering, so before
            // WaitForEndOfFrame code runs.
            RunDestroys();
            SceneManagement.SceneManager.RunPendingLoad();
            s_objects.RemoveAll(g => g.m_destroyed);
            if (s_behaviours.RemoveAll(b => b.m_destroyed) > 0) s_ordered = null;
        }

        /// <summary>Runs frames of dt seconds until the given time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int n = Math.Max(1, (int)Math.Ceiling(seconds / dt - 1e-4));
            for (int i = 0; i < n; i++) Frame(dt);
        }

        /// <summary>Registers what a scene name creates: SceneManager.LoadScene(name) runs the builder.</summary>
        public static void AddScene(string name, Action build)
        {
            if (!s_sceneNames.Contains(name)) s_sceneNames.Add(name);
            s_scenes[name] = build;
        }
        internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static readonly List<string> s_sceneNames = new List<string>();

        /// <summary>Runs a builder as a scene load does: the objects it creates get Awake/OnEnable when it returns.</summary>
        public static void Build(Action build)
        {
            s_defer++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_defer--; }
            if (s_defer == 0)
                foreach (GameObject go in s_objects.ToArray())
                    if (!go.m_destroyed && go.m_transform.m_parent == null) SyncTree(go);
        }

        /// <summary>Clears everything: scene objects, scenes, time, input, prefs in memory, loaded resources, tweens.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components) c.m_destroyed = true;
            }
            s_objects.Clear(); s_behaviours.Clear(); s_pendingStart.Clear(); s_ordered = null; s_destroys.Clear();
            s_defer = 0; s_buildingAsset = 0; s_fixedAcc = 0;
            s_scenes.Clear(); s_sceneNames.Clear();
            SceneManagement.SceneManager.ResetState();
            Coroutines.Reset();
            Time.ResetState();
            Input.ResetState();
            PlayerPrefs.ResetMemory();
            AI.NavMesh.s_Data.Clear();
            Resources.ClearCache();
            Errors.Clear();
            QuitRequested = false;
            ResetTweens();
        }

        // ---------------- input ----------------
        public static void SetAxis(string name, float value) { Input.s_axes[name] = value; }
        public static void SetButton(string name, bool down) { Input.SetState(Input.s_buttons, name, down); }
        public static void SetKey(KeyCode key, bool down) { Input.SetState(Input.s_keys, key, down); }
        public static void SetMouseButton(int button, bool down) { Input.SetState(Input.s_mouse, button, down); }
        public static void SetMousePosition(Vector3 position) { Input.s_mousePosition = position; }
        public static void SetTouches(params Touch[] touches) { Input.s_touches = touches ?? new Touch[0]; }
        /// <summary>Makes Random repeat one sequence, so a typed session plays the same each run.</summary>
        public static void Seed(int seed) { Random.Reseed(seed); }

        // ---------------- scene queries ----------------
        /// <summary>Every component of type T on an active scene object (enabled, if a Behaviour). Prefab assets are never listed.</summary>
        internal static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject go in s_objects)
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_components)
                    if (c is T && !c.m_destroyed && !(c is Behaviour && !((Behaviour)c).m_enabled)) list.Add((T)c);
            }
            return list;
        }

        // ---------------- lifecycle ----------------
        internal static void AddBehaviour(MonoBehaviour mb)
        {
            mb.m_seq = ++s_seq;
            s_behaviours.Add(mb);
            s_ordered = null;
        }

        static readonly Dictionary<Type, int> s_orders = new Dictionary<Type, int>();
        static int OrderOf(Type t)
        {
            int o;
            if (!s_orders.TryGetValue(t, out o))
            {
                DefaultExecutionOrder a = t.GetCustomAttribute<DefaultExecutionOrder>(true);
                s_orders[t] = o = a == null ? 0 : a.order;
            }
            return o;
        }
        static MonoBehaviour[] Ordered()
        {
            if (s_ordered == null)
            {
                var l = new List<MonoBehaviour>(s_behaviours);
                l.Sort((a, b) => { int c = OrderOf(a.GetType()).CompareTo(OrderOf(b.GetType())); return c != 0 ? c : a.m_seq.CompareTo(b.m_seq); });
                s_ordered = l.ToArray();
            }
            return s_ordered;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Ordered())
            {
                if (!mb.m_started || !mb.m_on || mb.m_destroyed) continue;
                MethodInfo m = Message(mb.GetType(), message);
                if (m != null) Invoke(mb, m, null);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 20 && s_pendingStart.Count > 0; pass++)
            {
                var batch = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                Array.Sort(batch, (a, b) => { int c = OrderOf(a.GetType()).CompareTo(OrderOf(b.GetType())); return c != 0 ? c : a.m_seq.CompareTo(b.m_seq); });
                bool ran = false;
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.m_destroyed || mb.m_started) continue;
                    if (!mb.m_on) { s_pendingStart.Add(mb); continue; }
                    mb.m_started = true; ran = true;
                    MethodInfo m = Message(mb.GetType(), "Start");
                    if (m == null) continue;
                    IEnumerator e = Invoke(mb, m, null) as IEnumerator;
                    if (e != null) Coroutines.Start(mb, e, "Start");
                }
                if (!ran) break;
            }
        }

        /// <summary>Brings the behaviours under go in line with their active/enabled state (Awake, OnEnable, OnDisable).</summary>
        internal static void SyncTree(GameObject go)
        {
            if (s_defer > 0 || go.m_isAsset || go.m_destroyed) return;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour) SyncBehaviour((MonoBehaviour)c);
                else if (c is AI.NavMeshAgent) ((AI.NavMeshAgent)c).SyncActive();
            foreach (Transform t in go.m_transform.m_children.ToArray())
                if (t.m_parent == (object)go.m_transform) SyncTree(t.m_gameObject);
        }

        internal static void SyncBehaviour(MonoBehaviour mb)
        {
            if (s_defer > 0 || mb.m_destroyed) return;
            GameObject go = mb.m_gameObject;
            if (go == null || go.m_isAsset) return;
            if (go.activeInHierarchy)
            {
                if (!mb.m_awoken)
                {
                    mb.m_awoken = true;
                    Call(mb, "Awake");
                    if (mb.m_destroyed || !go.activeInHierarchy) return;
                }
                if (mb.m_enabled && !mb.m_on)
                {
                    mb.m_on = true;
                    if (!mb.m_started && !mb.m_startQueued) { mb.m_startQueued = true; s_pendingStart.Add(mb); }
                    Call(mb, "OnEnable");
                }
                else if (!mb.m_enabled && mb.m_on)
                {
                    mb.m_on = false;
                    Call(mb, "OnDisable");
                }
            }
            else
            {
                if (mb.m_on) { mb.m_on = false; Call(mb, "OnDisable"); }
                Coroutines.Stop(mb, c => true);
            }
        }

        // ---------------- destroy ----------------
        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_destroys.Add(new PendingDestroy { obj = obj, at = Time.s_time + Math.Max(0f, t) });
        }

        static void RunDestroys()
        {
            for (int pass = 0; pass < 10 && s_destroys.Count > 0; pass++)
            {
                var due = s_destroys.FindAll(d => d.at <= Time.s_time + 1e-6);
                if (due.Count == 0) break;
                s_destroys.RemoveAll(d => d.at <= Time.s_time + 1e-6);
                foreach (PendingDestroy d in due) DestroyNow(d.obj, false);
            }
        }

        internal static void DestroyNow(Object o, bool allowAssets)
        {
            if (Object.IsDead(o)) return;
            GameObject go = o as GameObject;
            if ((object)go != null)
            {
                if (go.m_isAsset && !allowAssets) { Debug.LogError("Destroying assets is not permitted to avoid data loss. (" + go.name + ")"); return; }
                var all = new List<GameObject>();
                CollectTree(go, all);
                foreach (GameObject g in all)
                    foreach (Component c in g.m_components.ToArray())
                        if (c is MonoBehaviour)
                        {
                            MonoBehaviour mb = (MonoBehaviour)c;
                            if (mb.m_on) { mb.m_on = false; Call(mb, "OnDisable"); }
                            Coroutines.Stop(mb, x => true);
                        }
                foreach (GameObject g in all)
                    foreach (Component c in g.m_components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken && !c.m_destroyed) Call((MonoBehaviour)c, "OnDestroy");
                if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
                go.m_transform.m_parent = null;
                foreach (GameObject g in all)
                {
                    g.m_destroyed = true;
                    foreach (Component c in g.m_components) c.m_destroyed = true;
                }
                s_ordered = null;
                return;
            }
            Component comp = o as Component;
            if ((object)comp != null)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
                MonoBehaviour mb = comp as MonoBehaviour;
                if ((object)mb != null)
                {
                    if (mb.m_on) { mb.m_on = false; Call(mb, "OnDisable"); }
                    Coroutines.Stop(mb, x => true);
                    Coroutines.CancelInvoke(mb, null);
                    if (mb.m_awoken) Call(mb, "OnDestroy");
                    s_ordered = null;
                }
                if (comp.m_gameObject != null) comp.m_gameObject.m_components.Remove(comp);
                comp.m_destroyed = true;
                return;
            }
            o.m_destroyed = true;
        }

        static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform t in go.m_transform.m_children) CollectTree(t.m_gameObject, into);
        }

        // ---------------- reflection calls ----------------
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The parameterless method of that name on the script (private too, base classes too), or null.</summary>
        internal static MethodInfo Message(Type type, string name)
        {
            MethodInfo m;
            if (s_messages.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition) { m = mi; break; }
                if (m != null) break;
            }
            s_messages[(type, name)] = m;
            return m;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Message(mb.GetType(), name);
            if (m != null) Invoke(mb, m, null);
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        /// <summary>The method methodName of mb (private too): a 1-parameter overload taking value if given, else the parameterless one.</summary>
        internal static MethodInfo FindMethod(MonoBehaviour mb, string methodName, object value, bool hasValue)
        {
            MethodInfo zero = null;
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != methodName || mi.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    if (ps.Length == 0) { if (zero == null) zero = mi; }
                    else if (ps.Length == 1 && hasValue && Accepts(ps[0].ParameterType, value)) return mi;
                }
            return zero;
        }

        /// <summary>Calls methodName on mb by reflection (see FindMethod); false when there is no such method.</summary>
        internal static bool TryCall(MonoBehaviour mb, string methodName, object value, bool hasValue, out object result)
        {
            result = null;
            MethodInfo m = FindMethod(mb, methodName, value, hasValue);
            if (m == null) return false;
            result = Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        static bool Accepts(Type p, object v)
        {
            if (v == null) return !p.IsValueType || Nullable.GetUnderlyingType(p) != null;
            if (p.IsInstanceOfType(v)) return true;
            // Reflection widens numbers as Unity's messages do: an int value reaches a float parameter.
            TypeCode from = Type.GetTypeCode(v.GetType()), to = Type.GetTypeCode(p);
            return from >= TypeCode.Char && from <= TypeCode.Single && (to == TypeCode.Single || to == TypeCode.Double) && from < to;
        }

        /// <summary>SendMessage: calls the method on every MonoBehaviour of go. True when someone received it.</summary>
        internal static bool Dispatch(GameObject go, string methodName, object value)
        {
            if (Object.IsDead(go) || !go.activeInHierarchy) return false;
            bool got = false;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.m_destroyed) continue;
                object r;
                got |= TryCall(mb, methodName, value, value != null, out r);
            }
            return got;
        }
    }
}
