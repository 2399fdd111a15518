// Engine stand-in (not Unity): Animator - parameters, Play/CrossFade, state info, and a controller (prefab data) stepped each frame that calls its StateMachineBehaviours.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // ---- controller data (prefab) ----
        public AnimatorState[] states;
        public AnimatorTransition[] anyStateTransitions;
        /// <summary>When set, OnAnimatorIK(layer) and the states' OnStateIK are called each frame.</summary>
        public bool ikPass;
        public float speed = 1f;

        // ---- run-time state, kept per Animator instance outside its fields so copies start afresh ----
        sealed class Layer
        {
            public AnimatorState state;
            public string name;
            public float time;
            public bool started, fresh;
            public bool hasPending;
            public AnimatorState pending;
            public float pendingTime;
        }

        sealed class Run
        {
            public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
            public readonly HashSet<string> triggers = new HashSet<string>();
            public readonly List<Layer> layers = new List<Layer>();
            public readonly Dictionary<AnimatorState, StateMachineBehaviour[]> behaviours = new Dictionary<AnimatorState, StateMachineBehaviour[]>();
        }

        static readonly ConditionalWeakTable<Animator, Run> s_Runs = new ConditionalWeakTable<Animator, Run>();

        Run R { get { return s_Runs.GetValue(this, a => new Run()); } }

        Layer L(int index)
        {
            List<Layer> l = R.layers;
            while (l.Count <= index) l.Add(new Layer());
            return l[index];
        }

        bool HasStates { get { return states != null && states.Length > 0; } }

        // ---- parameters ----
        public void SetFloat(string name, float value) { R.parameters[name] = value; }
        /// <summary>
        /// Integer and float parameters share one float table, and any name is accepted, so a name
        /// never set reads as 0. Unity keeps the parameter types apart and logs a warning for a
        /// parameter the controller does not declare.
        /// </summary>
        public void SetInteger(string name, int value) { R.parameters[name] = value; }

        /// <summary>Set until a transition whose If condition names it is taken.</summary>
        public void SetTrigger(string name) { R.triggers.Add(name); }

        public float GetFloat(string name)
        {
            float v;
            return R.parameters.TryGetValue(name, out v) ? v : 0f;
        }

        // ---- states ----
        /// <summary>Switches to the state at the next step (at once without controller data). With no normalizedTime the current state keeps playing.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (!HasStates)
            {
                Layer l0 = L(layer < 0 ? 0 : layer);
                if (l0.name == stateName && float.IsNegativeInfinity(normalizedTime)) return;
                l0.name = stateName;
                l0.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
                return;
            }
            AnimatorState s = Find(stateName, layer);
            if (s == null) { Debug.LogWarning("Animator.Play: state could not be found: " + stateName); return; }
            Layer l = L(s.layer);
            l.hasPending = true;
            l.pending = s;
            l.pendingTime = normalizedTime;
        }

        /// <summary>Blending is not modelled: a cross-fade switches like Play.</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTimeOffset);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Layer l = L(layerIndex);
            return Info(l);
        }

        static AnimatorStateInfo Info(Layer l)
        {
            var info = new AnimatorStateInfo();
            info.m_Name = l.state != null ? l.state.name : l.name;
            info.m_Time = l.time;
            info.m_Length = l.state != null ? l.state.length : 1f;
            info.m_Speed = l.state != null ? l.state.speed : 1f;
            info.m_Loop = l.state != null && l.state.loop;
            info.m_Tag = l.state != null ? l.state.tag : null;
            return info;
        }

        AnimatorState Find(string name, int layer)
        {
            if (states == null || name == null) return null;
            foreach (AnimatorState s in states)
                if (s != null && (layer < 0 || s.layer == layer) && (s.name == name || name.EndsWith("." + s.name))) return s;
            return null;
        }

        AnimatorState DefaultState(int layer)
        {
            foreach (AnimatorState s in states)
                if (s != null && s.layer == layer) return s;
            return null;
        }

        // ---- IK and body (state only: nothing is posed) ----
        Vector3 m_LookAtPosition;
        float m_LookAtWeight;
        readonly Dictionary<AvatarIKGoal, Vector3> m_IKPosition = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, Quaternion> m_IKRotation = new Dictionary<AvatarIKGoal, Quaternion>();
        readonly Dictionary<AvatarIKGoal, float> m_IKPositionWeight = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKGoal, float> m_IKRotationWeight = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<HumanBodyBones, Quaternion> m_Bones = new Dictionary<HumanBodyBones, Quaternion>();

        /// <summary>
        /// Unity gives the rotation of the avatar's body centre of mass here, but this stub returns
        /// the object's own transform rotation.
        /// </summary>
        public Quaternion bodyRotation { get { return transform.rotation; } }
        public void SetLookAtPosition(Vector3 lookAtPosition) { m_LookAtPosition = lookAtPosition; }
        /// <summary>
        /// Only the overall weight is kept, and the body, head, eyes and clamp weights are ignored.
        /// Unity uses those weights to spread and limit the look-at.
        /// </summary>
        public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f) { m_LookAtWeight = weight; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { m_IKPosition[goal] = goalPosition; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { m_IKRotation[goal] = goalRotation; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { m_IKPositionWeight[goal] = value; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { m_IKRotationWeight[goal] = value; }
        public void SetBoneLocalRotation(HumanBodyBones humanBoneId, Quaternion rotation) { m_Bones[humanBoneId] = rotation; }

        // ---- the step ----
        internal void Step(float dt)
        {
            if (!HasStates)
            {
                L(0).time += dt * speed;
                return;
            }
            int layers = 1;
            foreach (AnimatorState s in states) if (s != null && s.layer + 1 > layers) layers = s.layer + 1;
            for (int i = 0; i < layers && this != null; i++) StepLayer(i, L(i), dt);
            // Unity turns the IK pass on per layer in the controller. Here this one flag turns it
            // on for every layer that has a current state.
            if (!ikPass) return;
            for (int i = 0; i < layers && this != null && isActiveAndEnabled; i++)
            {
                Layer l = L(i);
                if (l.state == null) continue;
                gameObject.SendMessage("OnAnimatorIK", i, SendMessageOptions.DontRequireReceiver);
                foreach (StateMachineBehaviour b in Behaviours(l.state)) b.OnStateIK(this, Info(l), i);
            }
        }

        void StepLayer(int index, Layer l, float dt)
        {
            if (!l.started)
            {
                l.started = true;
                AnimatorState first = l.hasPending ? l.pending : DefaultState(index);
                float t = l.hasPending ? l.pendingTime : 0f;
                l.hasPending = false;
                if (first != null) Enter(index, l, first, t);
                return;
            }
            if (l.hasPending)
            {
                l.hasPending = false;
                if (l.pending == l.state && float.IsNegativeInfinity(l.pendingTime)) { } // already playing: keeps on
                else { Switch(index, l, l.pending, l.pendingTime); return; }
            }
            if (l.state == null) return;

            AnimatorState s = l.state;
            float len = s.length > 1e-4f ? s.length : 1e-4f;
            float prev = l.fresh ? -1e-6f : l.time;
            l.fresh = false;
            l.time += dt * speed * s.speed / len;
            // Here a state's root motion moves the object at a fixed rate whenever the state has
            // one. Unity moves the object by root motion only when applyRootMotion is set, and
            // passes it to OnAnimatorMove when a script defines that method.
            if (s.rootMotion != Vector3.zero) transform.position += transform.rotation * s.rootMotion * (dt * speed * s.speed);
            FireEvents(s, prev, l.time, len);
            if (this == null || l.state != s) return;

            AnimatorTransition tr = Ready(index, l, prev);
            if (tr != null)
            {
                AnimatorState to = tr.to == "Exit" ? DefaultState(index) : Find(tr.to, index);
                if (tr.conditions != null)
                    foreach (AnimatorCondition c in tr.conditions) R.triggers.Remove(c.parameter);
                // The switch finishes within this step. Unity plays a transition over its duration
                // and blends the source and target states meanwhile.
                if (to != null) { Switch(index, l, to, 0f); return; }
            }
            AnimatorStateInfo info = Info(l);
            foreach (StateMachineBehaviour b in Behaviours(s)) { b.OnStateUpdate(this, info, index); if (this == null) return; }
            foreach (StateMachineBehaviour b in Behaviours(s)) { b.OnStateMove(this, info, index); if (this == null) return; }
        }

        void Switch(int index, Layer l, AnimatorState to, float normalizedTime)
        {
            AnimatorState from = l.state;
            if (from != null)
            {
                AnimatorStateInfo info = Info(l);
                foreach (StateMachineBehaviour b in Behaviours(from)) { b.OnStateExit(this, info, index); if (this == null) return; }
            }
            Enter(index, l, to, normalizedTime);
        }

        void Enter(int index, Layer l, AnimatorState s, float normalizedTime)
        {
            l.state = s;
            l.name = s.name;
            l.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            l.fresh = true;
            AnimatorStateInfo info = Info(l);
            foreach (StateMachineBehaviour b in Behaviours(s)) { b.OnStateEnter(this, info, index); if (this == null) return; }
        }

        // Any-state transitions first, then the state's own, in list order; the first whose exit time and conditions hold.
        AnimatorTransition Ready(int index, Layer l, float prev)
        {
            if (anyStateTransitions != null)
                foreach (AnimatorTransition t in anyStateTransitions)
                    if (t != null && t.layer == index && (t.canTransitionToSelf || t.to != l.state.name) && Holds(t, prev, l.time)) return t;
            if (l.state.transitions != null)
                foreach (AnimatorTransition t in l.state.transitions)
                    if (t != null && Holds(t, prev, l.time)) return t;
            return null;
        }

        bool Holds(AnimatorTransition t, float prev, float now)
        {
            if (t.hasExitTime && !Crossed(t.exitTime, prev, now, t.exitTime < 1f)) return false;
            if (t.conditions != null)
                foreach (AnimatorCondition c in t.conditions)
                {
                    float v = R.triggers.Contains(c.parameter) ? 1f : GetFloat(c.parameter);
                    bool ok;
                    switch (c.mode)
                    {
                        case AnimatorConditionMode.If: ok = v != 0f; break;
                        case AnimatorConditionMode.IfNot: ok = v == 0f; break;
                        case AnimatorConditionMode.Greater: ok = v > c.threshold; break;
                        case AnimatorConditionMode.Less: ok = v < c.threshold; break;
                        case AnimatorConditionMode.Equals: ok = v == c.threshold; break;
                        default: ok = v != c.threshold; break;
                    }
                    if (!ok) return false;
                }
            return true;
        }

        // Whether time passed the point at (prev, now] - on any loop (point + k) when repeating.
        static bool Crossed(float point, float prev, float now, bool repeating)
        {
            if (!repeating) return prev < point && point <= now;
            if (now < point) return false;
            return Mathf.Floor(now - point) > Mathf.Floor(prev - point);
        }

        void FireEvents(AnimatorState s, float prev, float now, float len)
        {
            if (s.events == null) return;
            foreach (AnimationEvent e in s.events)
            {
                if (e == null || string.IsNullOrEmpty(e.functionName)) continue;
                if (!Crossed(e.time / len, prev, now, s.loop)) continue;
                gameObject.SendMessage(e.functionName, EventArgument(e), SendMessageOptions.DontRequireReceiver);
                if (this == null || !isActiveAndEnabled) return;
            }
        }

        // As in Unity, the receiver's parameter type picks what the event passes: its float, int, string, object or itself.
        object EventArgument(AnimationEvent e)
        {
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                for (System.Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (System.Reflection.MethodInfo m in t.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        System.Reflection.ParameterInfo[] ps = m.GetParameters();
                        if (m.Name != e.functionName || ps.Length != 1) continue;
                        System.Type p = ps[0].ParameterType;
                        if (p == typeof(float)) return e.floatParameter;
                        if (p == typeof(int)) return e.intParameter;
                        if (p == typeof(string)) return e.stringParameter;
                        if (typeof(Object).IsAssignableFrom(p)) return e.objectReferenceParameter;
                        return e;
                    }
            return e;
        }

        // The state's behaviours, copied once per Animator so each object has its own.
        StateMachineBehaviour[] Behaviours(AnimatorState s)
        {
            StateMachineBehaviour[] list;
            if (R.behaviours.TryGetValue(s, out list)) return list;
            var copies = new List<StateMachineBehaviour>();
            if (s.behaviours != null)
                foreach (StateMachineBehaviour b in s.behaviours)
                    if (b != null) copies.Add(Instantiate(b));
            list = copies.ToArray();
            R.behaviours[s] = list;
            return list;
        }
    }
}
