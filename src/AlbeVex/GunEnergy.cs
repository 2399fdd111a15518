/*
 * An energy pickup driven by a three-state machine in Update. State 0 drifts along startMovePos
 * for one second, and state 1 waits, destroying the pickup after removetime seconds. State 2 is
 * entered when a Hero-layer object touches the pickup: it turns off physics and the collider and
 * flies to that hero. Within 0.5 units it spawns an effect on the hero, sends CollectEnergy with
 * energyNum, and destroys itself.
 */
namespace AlbeVex
{
    using UnityEngine;

    public class GunEnergy : MonoBehaviour
    {
        public GameObject effect;
        public int energyNum;
        [HideInInspector]
        public Vector3 startMovePos;
        private Transform m_target;
        /// <summary>
        /// 0 = initial drift, 1 = waiting, 2 = homing on m_target.
        /// </summary>
        private int m_state;
        private float m_delay;
        public float removetime = 10f;

        private void Awake()
        {
            this.m_delay = 0f;
            this.m_state = 0;
        }

        public void MoveToTarget(Transform tartrans)
        {
            // Ignored once homing, so a hero staying in the trigger cannot retarget it.
            if ((this.m_state == 1) || (this.m_state == 0))
            {
                // The timer starts at 1 because it sets the homing speed: m_delay × 10 units per
                // second, so 10 at first and 20 a second later.
                this.m_delay = 1f;
                this.m_target = tartrans;
                this.m_state = 2;
                base.GetComponent<Rigidbody>().velocity = new Vector3();
                base.GetComponent<Rigidbody>().useGravity = false;
                // Disabling the collider stops further trigger calls while it homes.
                base.GetComponent<CapsuleCollider>().enabled = false;
                base.GetComponent<TrailRenderer>().enabled = true;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Hero"))
            {
                this.MoveToTarget(other.gameObject.transform);
            }
        }

        private void OnTriggerStay(Collider other)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Hero"))
            {
                this.MoveToTarget(other.gameObject.transform);
            }
        }

        private void Update()
        {
            if (this.m_state == 0)
            {
                this.m_delay += Time.deltaTime;
                base.transform.position += this.startMovePos * Time.deltaTime;
                if (this.m_delay > 1f)
                {
                    this.m_delay = 0f;
                    this.m_state = 1;
                }
            }
            else if (this.m_state == 1)
            {
                this.m_delay += Time.deltaTime;
                if (this.m_delay > this.removetime)
                {
                    Object.Destroy(base.gameObject);
                }
            }
            else if (this.m_state == 2)
            {
                this.m_delay += Time.deltaTime;
                if ((base.transform.position - this.m_target.position).magnitude > 0.5f)
                {
                    base.transform.position = Vector3.MoveTowards(base.transform.position, this.m_target.position, this.m_delay * 10f * Time.deltaTime);
                    // Also lifts it 5 units per second on top of the homing step.
                    base.transform.position = base.transform.position + new Vector3(0f, 5f * Time.deltaTime, 0f);
                }
                else
                {
                    GameObject eff = Object.Instantiate<GameObject>(this.effect);
                    eff.transform.SetParent(this.m_target.transform);
                    eff.transform.position = this.m_target.transform.position + new Vector3(0f, 1f, 0f);
                    Object.Destroy(eff, 3f);
                    this.m_target.SendMessage("CollectEnergy", this.energyNum, SendMessageOptions.DontRequireReceiver);
                    Object.Destroy(base.gameObject);
                }
            }
        }
    }
}
