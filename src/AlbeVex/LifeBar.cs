/*
 * Places a bar above its parent actor, at the NavMeshAgent height plus 0.5 units, and keeps it
 * unrotated.
 */
using UnityEngine;

namespace AlbeVex
{
    public class LifeBar : MonoBehaviour
    {
        public GameObject actor;

        public GameObject board;
        public GameObject lifebar;
        public float maxLife;

        private float m_currectLife;
        private float m_actorHight;
        private float m_withg;

        void Start()
        {
            actor = transform.parent.gameObject;
            // The parent must have a NavMeshAgent.
            m_actorHight = actor.GetComponent<UnityEngine.AI.NavMeshAgent>().height + 0.5f;
            transform.position = actor.transform.position + new Vector3(0, m_actorHight, 0);
            UpdateLifeBar();
        }

        void UpdateLifeBar()
        {
        }

        void LateUpdate()
        {
            transform.eulerAngles = new Vector3();
        }
    }
}
