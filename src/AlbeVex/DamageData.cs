using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// One hit sent to BeAttack. damagevalue is the raw damage (negative heals), damageRate its
    /// multiplier; CalDamage fills calDamageValue and isMiss on the receiver's side.
    /// </summary>
    public class DamageData
    {
        public float damagevalue;
        public float damageRate = 1f;
        public bool isCrit;
        public bool isMiss;
        public Vector3 damageVector;
        public float calDamageValue;

        /// <summary>
        /// Damage = damagevalue * damageRate - defense, never below 0; dodge is a percent chance
        /// (0..100) to miss, which deals 0. Healing (negative damagevalue) ignores both.
        /// </summary>
        public void CalDamage(float defense, float dodge)
        {
            isMiss = false;
            calDamageValue = damagevalue * damageRate;
            if (calDamageValue < 0)
            {
                return;
            }
            if (dodge > 0 && Random.Range(0f, 100f) < dodge)
            {
                isMiss = true;
                calDamageValue = 0;
                return;
            }
            calDamageValue -= defense;
            if (calDamageValue < 0)
            {
                calDamageValue = 0;
            }
        }
    }
}
