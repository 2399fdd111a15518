// Engine stand-in (not Unity): ParticleSystem as a play state over game time (no particles are simulated or drawn).
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }

    [System.Serializable]
    public struct MinMaxCurve
    {
        public ParticleSystemCurveMode mode;
        public float constantMin;
        public float constantMax;
        public AnimationCurve curve;
        public float curveMultiplier;

        public MinMaxCurve(float constant) : this() { constantMax = constant; }
        public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }

        public float constant { get { return constantMax; } set { constantMax = value; } }

        /// <summary>The largest value it can give (for lifetimes).</summary>
        internal float Max
        {
            get
            {
                // Curves are normalised (0..1) and scaled by the multiplier.
                if (mode == ParticleSystemCurveMode.Curve || mode == ParticleSystemCurveMode.TwoCurves) return curveMultiplier;
                return mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Max(constantMin, constantMax) : constantMax;
            }
        }

        public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
    }

    [System.Serializable]
    public struct MinMaxGradient
    {
        public Color colorMin;
        public Color colorMax;

        public MinMaxGradient(Color color) : this() { colorMin = color; colorMax = color; }
        public MinMaxGradient(Color min, Color max) : this() { colorMin = min; colorMax = max; }

        public Color color { get { return colorMax; } set { colorMin = value; colorMax = value; } }

        public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
    }

    public sealed class ParticleSystem : Component
    {
        // Serialized settings (the main and emission modules write through to these).
        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        [SerializeField] MinMaxCurve m_StartLifetime = 5f;
        [SerializeField] MinMaxCurve m_StartSpeed = 5f;
        [SerializeField] MinMaxCurve m_StartSize = 1f;
        [SerializeField] MinMaxGradient m_StartColor = Color.white;
        public float simulationSpeed = 1f;
        /// <summary>
        /// maxParticles, the emission rate, speed, size and colour are only stored here and change
        /// nothing; only duration, loop, start lifetime and simulationSpeed shape the play state,
        /// while Unity uses all of them to emit and draw particles.
        /// </summary>
        public int maxParticles = 1000;
        public bool emissionEnabled = true;
        [SerializeField] MinMaxCurve m_RateOverTime = 10f;

        // Unity's older single-value forms (also what prefab data sets with plain numbers/colours).
        public float startLifetime { get { return m_StartLifetime.constant; } set { m_StartLifetime = value; } }
        public float startSpeed { get { return m_StartSpeed.constant; } set { m_StartSpeed = value; } }
        public float startSize { get { return m_StartSize.constant; } set { m_StartSize = value; } }
        public Color startColor { get { return m_StartColor.color; } set { m_StartColor = value; } }

        enum State { Unstarted, Playing, Paused, Stopped }
        State m_state;
        float m_t0;        // Time.time when the current run (re)started
        float m_acc;       // simulated seconds before m_t0
        float m_stopAt = -1f;  // simulated time emission was stopped (particles still live out their lifetime)

        public struct MainModule
        {
            readonly ParticleSystem m_ps;
            internal MainModule(ParticleSystem ps) { m_ps = ps; }
            public float duration { get { return m_ps.duration; } set { m_ps.duration = value; } }
            public bool loop { get { return m_ps.loop; } set { m_ps.loop = value; } }
            public bool playOnAwake { get { return m_ps.playOnAwake; } set { m_ps.playOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return m_ps.m_StartLifetime; } set { m_ps.m_StartLifetime = value; } }
            public MinMaxCurve startSpeed { get { return m_ps.m_StartSpeed; } set { m_ps.m_StartSpeed = value; } }
            public MinMaxCurve startSize { get { return m_ps.m_StartSize; } set { m_ps.m_StartSize = value; } }
            public MinMaxGradient startColor { get { return m_ps.m_StartColor; } set { m_ps.m_StartColor = value; } }
            public float simulationSpeed { get { return m_ps.simulationSpeed; } set { m_ps.simulationSpeed = value; } }
            public int maxParticles { get { return m_ps.maxParticles; } set { m_ps.maxParticles = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_ps;
            internal EmissionModule(ParticleSystem ps) { m_ps = ps; }
            public bool enabled { get { return m_ps.emissionEnabled; } set { m_ps.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_ps.m_RateOverTime; } set { m_ps.m_RateOverTime = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        // A play-on-awake system counts as started when it is first looked at.
        void Touch()
        {
            if (m_state == State.Unstarted)
            {
                // Its run time is therefore counted from this first query, not from when its
                // object woke as in Unity.
                if (playOnAwake) Begin(); else m_state = State.Stopped;
            }
        }

        void Begin() { m_state = State.Playing; m_t0 = Time.time; m_acc = 0f; m_stopAt = -1f; }

        float SimTime { get { return m_acc + (m_state == State.Playing ? (Time.time - m_t0) * simulationSpeed : 0f); } }

        // Simulated time at which the last particle dies.
        float End { get { return m_stopAt >= 0f ? m_stopAt + m_StartLifetime.Max : (loop ? float.PositiveInfinity : duration + m_StartLifetime.Max); } }

        public bool isPlaying { get { Touch(); return m_state == State.Playing && SimTime < End; } }
        public bool isPaused { get { Touch(); return m_state == State.Paused; } }
        public bool isStopped { get { return !isPlaying && !isPaused; } }
        public bool isEmitting { get { return isPlaying && m_stopAt < 0f && (loop || SimTime < duration); } }

        /// <summary>Playback position within the current cycle.</summary>
        public float time
        {
            get { Touch(); float t = SimTime; return loop ? t % duration : Mathf.Min(t, duration); }
            set { Touch(); m_acc = value; m_t0 = Time.time; }
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            Each(withChildren, ps =>
            {
                if (ps.m_state == State.Paused) { ps.m_state = State.Playing; ps.m_t0 = Time.time; }
                else if (!ps.isPlaying || ps.m_stopAt >= 0f) ps.Begin();
            });
        }

        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }

        /// <summary>StopEmitting lets live particles finish (isPlaying stays true until then); StopEmittingAndClear ends at once.</summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            Each(withChildren, ps =>
            {
                ps.Touch();
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear || ps.m_state != State.Playing) { ps.m_state = State.Stopped; ps.m_acc = 0f; ps.m_stopAt = -1f; }
                else if (ps.m_stopAt < 0f) ps.m_stopAt = ps.SimTime;
            });
        }

        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            Each(withChildren, ps =>
            {
                ps.Touch();
                if (ps.m_state == State.Playing) { ps.m_acc = ps.SimTime; ps.m_state = State.Paused; }
            });
        }

        /// <summary>Removes live particles: a system that stopped emitting ends at once.</summary>
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren)
        {
            Each(withChildren, ps =>
            {
                ps.Touch();
                if (ps.m_stopAt >= 0f) { ps.m_state = State.Stopped; ps.m_acc = 0f; ps.m_stopAt = -1f; }
            });
        }

        void Each(bool withChildren, System.Action<ParticleSystem> act)
        {
            if (!withChildren) { act(this); return; }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) act(ps);
        }
    }
}
