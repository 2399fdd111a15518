/*
 * On entering the state, spins the actor by rotateYdegreey degrees about world Y over one second;
 * the blendable DOTween rotation adds to other blendable rotation tweens rather than replacing
 * them.
 */
using UnityEngine;
using DG.Tweening;

namespace AlbeVex
{
	public class RotateAction : StateMachineBehaviour
	{
        ActorBase actor;
        public float rotateYdegreey = 360f;		
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            actor = animator.gameObject.GetComponent<ActorBase>();

            actor.transform.DOBlendableRotateBy(new Vector3(0, rotateYdegreey, 0), 1f,RotateMode.WorldAxisAdd);

        }
        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
