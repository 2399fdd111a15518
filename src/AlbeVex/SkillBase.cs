using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Base of the skill prefabs. A spawned copy is used on its user with ExplorSkill; the talents
    /// strengthen it (SKILL_DMG), lengthen it (SKILL_TIME) and shorten its cooldown (SKILL_CD),
    /// all read as fractions, e.g. 0.1 is 10%.
    /// </summary>
    public class SkillBase : MonoBehaviour
    {
        public Sprite icon;
        public AudioClip skillaudio;
        public string animState = "";
        public float valueBase = 1f;
        public float holdTime = 5f;
        public float cooldown = 10f;
        public int maxNum = 1;
        public float skillRange = 0f;

        public virtual float ValueBase
        {
            get { return valueBase * (1 + AttributeConfig.GetIns().GetAttributeByType(AttributeType.SKILL_DMG)); }
        }

        public virtual float HoldTime
        {
            get { return holdTime * (1 + AttributeConfig.GetIns().GetAttributeByType(AttributeType.SKILL_TIME)); }
        }

        public virtual float Cooldown
        {
            get { return cooldown * (1 - AttributeConfig.GetIns().GetAttributeByType(AttributeType.SKILL_CD)); }
        }

        /// <summary>
        /// Uses the skill holds before it must cool down.
        /// </summary>
        public virtual int MaxNum
        {
            get { return maxNum; }
        }

        public virtual float GetSkillRange()
        {
            return skillRange;
        }

        /// <summary>
        /// Plays the skill's sound and the user's animation state; the skill object removes itself
        /// once its hold time is over.
        /// </summary>
        public virtual void ExplorSkill(GameObject user, Vector3 vp)
        {
            if (skillaudio != null)
            {
                GameSound.GetIns().PlaySound(skillaudio);
            }
            if (animState != string.Empty)
            {
                user.GetComponent<Animator>().CrossFade(animState, 0.1f);
            }
            Destroy(gameObject, HoldTime);
        }
    }
}
