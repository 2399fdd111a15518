/*
 * A trigger that slides loadOBJ into place. Start records the object's scene position, parks it
 * hidden at loadFromPos, and firing the trigger starts a coroutine. The coroutine shows the
 * object, moves it back toward the recorded position at speed units per second, then unparents it
 * and destroys this trigger.
 */
namespace AlbeVex
{
    using System.Collections;
    using UnityEngine;

    public class ConditionLoad : TriggerBase
    {
        public GameObject loadOBJ;
        private float m_delay;
        private Vector3 m_basepos;
        public Transform loadFromPos;
        public float speed = 1f;

        private void Start()
        {
            // Must be read before the object is moved, so the target is its scene position and not
            // loadFromPos.
            this.m_basepos = this.loadOBJ.transform.position;
            this.loadOBJ.transform.position = this.loadFromPos.position;
            this.loadOBJ.SetActive(false);
        }

        public override void TriggerTurnOn(GameObject collider)
        {
            // The coroutine is started by name, so this string must match the method name.
            base.StartCoroutine("RemoveObstacle");
        }

        private IEnumerator RemoveObstacle()
        {
            this.loadOBJ.SetActive(true);
            while (true)
            {
                // Moves at speed units per second and stops once the step lands on the target;
                // that last step is applied too.
                Vector3 newpos = Vector3.MoveTowards(this.loadOBJ.transform.position, this.m_basepos, this.speed * Time.deltaTime);
                if (newpos == this.m_basepos)
                {
                    this.loadOBJ.transform.position = newpos;
                    break;
                }
                this.loadOBJ.transform.position = newpos;
                yield return null;
            }
            this.loadOBJ.SetActive(true);
            // Unparenting first keeps loadOBJ alive when this trigger's GameObject is destroyed on
            // the next line.
            this.loadOBJ.transform.parent = null;
            Object.Destroy(base.gameObject);
        }
    }
}
