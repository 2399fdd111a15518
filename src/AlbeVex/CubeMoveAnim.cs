using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Curve-driven move of one object: over totleTime seconds it sits at
    /// start + dir * curve(t / totleTime) * maxLength, start being where the move found it (the
    /// lobby's show moves pass base minus current, its hide moves an offset from the base).
    /// </summary>
    public class CubeMoveAnim
    {
        public CubeInfor cubeinfor;
        public AnimationCurve curve;
        public Vector3 dir;
        public float totleTime;
        public float maxLength;
        private float m_time;
        private bool m_started;
        private Vector3 m_start;

        /// <summary>
        /// Advances one frame; returns true once the move has ended (the object is left at the
        /// curve's end value).
        /// </summary>
        public bool Update()
        {
            if (!m_started)
            {
                m_started = true;
                m_start = cubeinfor.cube.transform.position;
            }
            m_time += Time.deltaTime;
            float t = totleTime > 0 ? Mathf.Clamp01(m_time / totleTime) : 1;
            cubeinfor.cube.transform.position = m_start + dir * curve.Evaluate(t) * maxLength;
            return t >= 1;
        }
    }
}
