/*
 * Skill that only plays its sound and animation state on the user and removes itself 0.1 seconds
 * later; its charge count grows with the SPRINT attribute.
 */
using UnityEngine;

namespace AlbeVex
{
    public class ActorSkill : SkillBase
    {
        public float timelen = 0.5f;
        public float len = 3f;

        public override float Cooldown
        {
            get
            {
                // Returns the cooldown field directly instead of the base property's value.
                return cooldown;
            }
        }

        public override int MaxNum
        {
            get
            {
                // The int cast truncates the attribute, e.g. base 1 plus 2.7 gives 3.
                return base.MaxNum + (int)AttributeConfig.GetIns().GetAttributeByType(AttributeType.SPRINT);
            }
        }

        public override void ExplorSkill(GameObject user, Vector3 vp)
        {
            if (skillaudio != null)
            {
                GameSound.GetIns().PlaySound(skillaudio);
            }
            if (animState != string.Empty)
            {
                user.GetComponent<Animator>().CrossFade(animState, 0);
            }
            Destroy(gameObject, 0.1f);
        }
    }
}
