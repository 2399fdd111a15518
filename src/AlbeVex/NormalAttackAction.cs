/*
 * On entering an attack state, turns the actor toward its target on the horizontal plane, offset
 * by degreen degrees about Y; nothing happens without a target.
 */
using UnityEngine;

namespace AlbeVex
{
	public class NormalAttackAction : StateMachineBehaviour
	{
		ActorBase actor;
        AIbase aibase;
        public float degreen = 0f;
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            actor = animator.gameObject.GetComponent<ActorBase>();
            aibase = actor.GetComponent<AIbase>();
            if (aibase.target != null)
            {
                Vector3 v = aibase.target.transform.position - actor.transform.position;
                v.y = 0;
                // Rotates the flat direction; with degreen 90, a target along +Z gives a facing
                // along +X.
                v = Quaternion.Euler(0f, degreen, 0f) * v;
                actor.Turn(v);
            }
        }

        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        { }
    }
}
