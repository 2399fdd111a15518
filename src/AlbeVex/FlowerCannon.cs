/*
 * A destructible map object. Start fills its life from totleLife, and BeAttack subtracts the
 * computed damage; it is destroyed only once life drops strictly below zero, so a hit leaving
 * exactly 0 keeps it.
 */
namespace AlbeVex
{
    using UnityEngine;

    public class FlowerCannon : MapObj
    {
        private float m_currectLife;
        public float totleLife;

        public void BeAttack(DamageData damagenum)
        {
            damagenum.CalDamage(0f, 0f);
            this.m_currectLife -= damagenum.calDamageValue;
            if (this.m_currectLife < 0f)
            {
                this.m_currectLife = 0f;
                this.Dead();
            }
        }

        public void Dead()
        {
            Object.Destroy(base.gameObject);
        }

        private void Start()
        {
            this.m_currectLife = this.totleLife;
        }
    }
}
