/*
 * Passes the user's BeAttack a negative damage value of percent times ValueBase times its Life
 * attribute, with rate 1, no crit and a zero vector.
 */
using UnityEngine;

namespace AlbeVex
{
    public class AddLifeSkill : SkillBase
    {
        public float percent;

        public override void ExplorSkill(GameObject user, Vector3 vp)
        {
            base.ExplorSkill(user, vp);
            DamageData damageData = new DamageData();
            // e.g. Life 300, percent 0.1 and ValueBase 1 give -30.
            damageData.damagevalue = -user.GetComponent<Hero>().GetActorAttribute(BuffType.Life, false) * percent * ValueBase;
            damageData.damageRate = 1f;
            damageData.isCrit = false;
            damageData.damageVector = Vector3.zero;
            user.GetComponent<Hero>().BeAttack(damageData);
        }
    }
}
