using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Finds what the hero (target) shoots at: the nearest live monster within range, or the
    /// nearest one within dirDegree of the aim stick.
    /// </summary>
    public class AssistantAiming : MonoBehaviour
    {
        public GameObject target;
        public float range = 10f;
        public float dirDegree = 30f;

        public GameObject GetNerlyTarget()
        {
            return GetTarget(Vector3.zero);
        }

        public GameObject GetDirTarget(Vector3 dir)
        {
            return GetTarget(dir);
        }

        /// <summary>
        /// A zero dir takes any direction.
        /// </summary>
        GameObject GetTarget(Vector3 dir)
        {
            int mask = (1 << LayerMask.NameToLayer("Monster")) | (1 << LayerMask.NameToLayer("FlyMonster"));
            Vector3 pos = target.transform.position;
            GameObject nearly = null;
            float dis = range;
            foreach (Collider col in Physics.OverlapSphere(pos, range, mask))
            {
                ActorBase actor = col.GetComponent<ActorBase>();
                if (actor == null || actor.isDead)
                {
                    continue;
                }
                Vector3 v = actor.transform.position - pos;
                v.y = 0;
                if (dir.magnitude > 0 && Vector3.Angle(dir, v) > dirDegree)
                {
                    continue;
                }
                if (v.magnitude <= dis)
                {
                    dis = v.magnitude;
                    nearly = actor.gameObject;
                }
            }
            return nearly;
        }
    }
}
