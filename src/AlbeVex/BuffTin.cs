/*
 * A pickup. StartLoad spawns a waiting effect just above it, and when triggered it casts its skill
 * on the triggering object, removes itself and tears down the effect.
 */
namespace AlbeVex
{
    using UnityEngine;

    public class BuffTin : AutoTriggerBase
    {
        public SkillBase skill;
        private GameObject weff;
        public GameObject waitEffect;

        public override void StartLoad()
        {
            this.weff = Object.Instantiate<GameObject>(this.waitEffect);
            this.weff.transform.position = base.transform.position + new Vector3(0f, 0.1f, 0f);
        }

        public override void TriggerTurnOn()
        {
            this.skill.ExplorSkill(this.triggerObj, new Vector3());
            Object.Destroy(base.gameObject);
            // A particle effect is stopped and given a second to fade out; any other effect is
            // removed at once.
            if (this.weff.GetComponent<ParticleSystem>() != null)
            {
                this.weff.GetComponent<ParticleSystem>().Stop(true);
                Object.Destroy(this.weff, 1f);
            }
            else
            {
                Object.Destroy(this.weff);
            }
        }
    }
}
