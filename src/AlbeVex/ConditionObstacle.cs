/*
 * When triggered, moves the obstacle by moveVp per second for removeTime seconds, then destroys
 * it; for example, moveVp (0,-1,0) with 2 s lowers it about 2 units.
 */
namespace AlbeVex
{
    using System.Collections;
    using UnityEngine;

    public class ConditionObstacle : TriggerBase
    {
        public float removeTime = 2f;
        public Vector3 moveVp;
        private float m_delay;

        public override void TriggerTurnOn(GameObject collider)
        {
            base.StartCoroutine("RemoveObstacle");
        }

        private IEnumerator RemoveObstacle()
        {
            while (this.m_delay < this.removeTime)
            {
                this.m_delay += Time.deltaTime;
                base.transform.position += this.moveVp * Time.deltaTime;
                yield return null;
            }
            Object.Destroy(base.gameObject);
        }
    }
}
