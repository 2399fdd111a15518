using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Moves a hazard from startPos along dir at speed, turning toward the target by turnSpeed
    /// degrees a second, and removes it after lifetime.
    /// </summary>
    public class OrbitBase : MonoBehaviour
    {
        public float turnSpeed = 0f;

        private Transform m_target;
        private Vector3 m_dir;
        private float m_speed;
        private bool m_isMove = false;

        public void StartMove(Transform target, Vector3 startPos, Vector3 dir, float speed, float lifetime)
        {
            m_target = target;
            m_dir = dir;
            m_speed = speed;
            transform.position = startPos;
            m_isMove = true;
            Destroy(gameObject, lifetime);
        }

        void Update()
        {
            if (!m_isMove)
            {
                return;
            }
            if (turnSpeed > 0 && m_target != null)
            {
                Vector3 todir = m_target.position - transform.position;
                todir.y = 0;
                m_dir = Vector3.RotateTowards(m_dir, todir.normalized, turnSpeed * Mathf.Deg2Rad * Time.deltaTime, 0);
            }
            transform.position += m_dir * m_speed * Time.deltaTime;
        }
    }
}
