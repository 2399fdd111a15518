using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Curve-driven move of one object: over totleTime seconds it sits at
    /// basePos + dir * curve(t / totleTime) * maxLength.
    /// </summary>
    public class CubeMoveAnim
    {
        public CubeInfor cubeinfor;
        public AnimationCurve curve;
        public Vector3 dir;
        public float totleTime;
        public float maxLength;
        private float m_time;

        /// <summary>
        /// Advances one frame; returns true once the move has ended (the object is left at the
        /// curve's end value).
        /// </summary>
        public bool Update()
        {
            m_time += Time.deltaTime;
            float t = totleTime > 0 ? Mathf.Clamp01(m_time / totleTime) : 1;
            cubeinfor.cube.transform.position = cubeinfor.basePos + dir * curve.Evaluate(t) * maxLength;
            return t >= 1;
        }
    }
}
