// Engine stand-in (not Unity): StateMachineBehaviour and AnimatorStateInfo, the state callbacks' types.
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal string m_Tag;
        internal float m_Time;
        internal float m_Length;
        internal float m_Speed;
        internal bool m_Loop;

        /// <summary>Matches the state's name, or its full path ("Base Layer.name").</summary>
        public bool IsName(string name)
        {
            if (m_Name == null || name == null) return false;
            // Any "X.name" string matches, whatever layer X names, while Unity accepts only the
            // short name or the exact full path.
            return name == m_Name || name.EndsWith("." + m_Name);
        }

        public bool IsTag(string tag) { return m_Tag != null && tag == m_Tag; }
        public float normalizedTime { get { return m_Time; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public bool loop { get { return m_Loop; } }
    }
}
