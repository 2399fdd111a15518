using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// What is left of a killed monster: its pieces fly off along the killing hit, its death
    /// effect plays, and it is removed after lifeTime (a boss stays bossLifeTime, as the camera
    /// looks at it).
    /// </summary>
    public class DeadAnim : MonoBehaviour
    {
        public GameObject deadEffect;
        public float forcePower = 5f;
        public float lifeTime = 3f;
        public float bossLifeTime = 5f;
        [HideInInspector]
        public bool isboss = false;

        public void SetDeadForce(Vector3 vp)
        {
            Vector3 force = vp.normalized * forcePower;
            foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>(true))
            {
                rb.AddForce(force, ForceMode.VelocityChange);
            }
        }

        public void SetDeadEffect()
        {
            if (deadEffect != null)
            {
                GameObject eff = Instantiate(deadEffect, transform.position, transform.rotation);
                Destroy(eff, 3f);
            }
        }

        // isboss is set after the corpse is spawned, so the time is chosen here.
        void Start()
        {
            Destroy(gameObject, isboss ? bossLifeTime : lifeTime);
        }
    }
}
