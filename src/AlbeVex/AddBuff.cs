/*
 * Skill that runs the base step, then adds one ActorBuff per bufftype entry to the user's
 * ActorBase, each lasting HoldTime with its own effect, add type and scaled value.
 */
using UnityEngine;

namespace AlbeVex
{
    public class AddBuff : SkillBase
    {
        public GameObject[] holdEffect;
        public BuffType[] bufftype;
        public AddType[] addType;
        public float[] addValue;

        public override void ExplorSkill(GameObject user, Vector3 vp)
        {
            base.ExplorSkill(user, vp);
            // The other three arrays are indexed in step with bufftype, so each needs at least as
            // many entries.
            for (int i = 0; i < bufftype.Length; i++)
            {
                ActorBuff buff = new ActorBuff();
                buff.buffsid = GameManager.GetGameManager().GetInsID();
                buff.addtype = addType[i];
                buff.buffTime = HoldTime;
                buff.buffType = bufftype[i];
                buff.effect = holdEffect[i];
                buff.value = addValue[i] * ValueBase;
                user.GetComponent<ActorBase>().AddActorBuff(buff);
            }
        }
    }
}
