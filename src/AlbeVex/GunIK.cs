using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// A hand IK target of the hero. A shot kicks it back by kick and tips it uppower degrees
    /// around axis, then it eases back over time.
    /// </summary>
    public class GunIK : MonoBehaviour
    {
        private Vector3 m_basePos;
        private Quaternion m_baseRot;
        private Vector3 m_kick;
        private Vector3 m_axis;
        private float m_uppower;
        private float m_time;
        private float m_delay;

        void Awake()
        {
            m_basePos = transform.localPosition;
            m_baseRot = transform.localRotation;
            m_delay = 0;
        }

        public void ShakeGunIK(Vector3 kick, Vector3 axis, float uppower, float time)
        {
            m_kick = kick;
            m_axis = axis;
            m_uppower = uppower;
            m_time = time;
            m_delay = time;
        }

        void Update()
        {
            if (m_delay <= 0)
            {
                return;
            }
            m_delay -= Time.deltaTime;
            float t = Mathf.Max(m_delay, 0) / m_time;
            transform.localPosition = m_basePos + Quaternion.Inverse(transform.parent.rotation) * m_kick * t;
            transform.localRotation = m_baseRot * Quaternion.AngleAxis(m_uppower * t, m_axis);
        }
    }
}
