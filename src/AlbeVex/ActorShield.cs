/*
 * Spawns a shield from the prefab and gives it Life equal to lifepercent times ValueBase times the
 * user's Life attribute. It sets the shield's current life to that same value and attaches it to
 * the user for HoldTime, then destroys this skill object.
 */
using UnityEngine;

namespace AlbeVex
{
    public class ActorShield : SkillBase
    {
        public GameObject shield;
        public float lifepercent;
        public override void ExplorSkill(GameObject user, Vector3 vp)
        {
            base.ExplorSkill(user, vp);
            GameObject go = GameObject.Instantiate(shield);
            go.GetComponent<HeroShield>().SetActorAttribute(BuffType.Life, lifepercent * ValueBase * user.GetComponent<Hero>().GetActorAttribute(BuffType.Life, false));
            go.GetComponent<HeroShield>().m_currectLife = go.GetComponent<HeroShield>().GetActorAttribute(BuffType.Life, false);
            go.GetComponent<HeroShield>().ShieldHero(user, HoldTime);
            Destroy(gameObject);
        }
    }
}
