/*
 * A breakable actor. On death it pays out any DeadReward and plays the optional death effect. Each
 * child then gets a brief pop tween and is destroyed after 0.3 s, and the cube itself is removed.
 */
namespace AlbeVex
{
    using DG.Tweening;
    using UnityEngine;

    public class BreakCube : ActorBase
    {
        private void Start()
        {
            this.m_currectLife = base.GetActorAttribute(BuffType.Life, false);
        }

        public override void Dead(Vector3 vp)
        {
            if (base.GetComponent<DeadReward>() != null)
            {
                base.GetComponent<DeadReward>().LoadReward();
            }
            if (this.deadAnim != null)
            {
                Vector3 position = base.transform.position;
                Quaternion rotation = base.transform.rotation;
                GameObject deadEffect = Object.Instantiate<GameObject>(this.deadAnim, position, rotation);
                Object.Destroy(deadEffect, 5.1f);
            }
            for (int i = 0; i < base.transform.childCount; i++)
            {
                // The tweens scale up to 1.5 over 0.1 s, then back to 1 over 0.2 s starting at 0.1
                // s, so they finish at 0.3 s, just as the child's Destroy fires.
                base.transform.GetChild(i).DOScale(1.5f, 0.1f);
                base.transform.GetChild(i).DOScale(1f, 0.2f).SetDelay<Tweener>(0.1f);
                Object.Destroy(base.transform.GetChild(i).gameObject, 0.3f);
            }
            // Children are detached so they outlive the parent's Destroy on the next line long
            // enough to finish their tweens.
            base.transform.DetachChildren();
            Object.Destroy(base.gameObject);
            // Sets a static field on LocalNavMeshBuilder once the cube is gone.
            LocalNavMeshBuilder.updateWeight = 1;
        }
    }
}
