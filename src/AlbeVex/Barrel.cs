/*
 * A destructible map object. Start fills its life from totleLife, and each BeAttack subtracts the
 * computed damage. The hit that takes life to zero or below clamps it to zero and calls Boom,
 * which spawns the blast effect half the collider's height above the pivot and destroys the
 * barrel.
 */
namespace AlbeVex
{
    using UnityEngine;

    public class Barrel : MapObj
    {
        public GameObject boomeffect;
        private float m_currectLife;
        public float totleLife;

        public void BeAttack(DamageData damagenum)
        {
            // Once life is at zero, later hits return early, so Boom cannot run a second time
            // before the destroy takes effect.
            if (this.m_currectLife <= 0f)
            {
                return;
            }
            damagenum.CalDamage(0f, 0f);
            this.m_currectLife -= damagenum.calDamageValue;
            if (this.m_currectLife <= 0f)
            {
                this.m_currectLife = 0f;
                this.Boom();
            }
        }

        public void Boom()
        {
            GameObject effect = Object.Instantiate<GameObject>(this.boomeffect);
            Vector3 position = base.transform.position;
            position.y += base.GetComponent<CapsuleCollider>().height / 2f;
            effect.transform.position = position;
            Object.Destroy(effect, 2f);
            Object.Destroy(base.gameObject);
        }

        private void Start()
        {
            this.m_currectLife = this.totleLife;
        }

        private void Update()
        {
        }
    }
}
