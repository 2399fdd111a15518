/*
 * Fades the hand gun IK out while a reload state plays. OnStateUpdate raises "reloadAim" by 4 per
 * second up to 1, so it is full after 0.25 s, and OnStateExit sets it back to 0. OnStateIK caps
 * the hand weight at 1 minus reloadAim and pins each hand to the gun IK transform for the Hero's
 * current gunType.
 */
using UnityEngine;

namespace AlbeVex
{
	public class ReloadGun : StateMachineBehaviour
	{
		Hero m_actor;
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
			m_actor = animator.GetComponent<Hero> ();
        }

        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            float rA = animator.GetFloat("reloadAim");
            rA += Time.deltaTime * 4;
            if (rA > 1)
                rA = 1;
            animator.SetFloat("reloadAim", rA);
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetFloat("reloadAim", 0);
        }

        override public void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
		    float taA = animator.GetFloat("takeAim");
		    float rA = animator.GetFloat("reloadAim");

            // The weight is the smaller of takeAim and 1 - reloadAim: takeAim 1 with reloadAim
            // 0.75 gives 0.25.
            if (taA > 1 - rA)
                taA = 1 - rA;

            if (m_actor.leftGunIK != null)
            {
    			animator.SetIKPosition(AvatarIKGoal.LeftHand,m_actor.leftGunIK[m_actor.gunType].transform.position);
	    		animator.SetIKRotation (AvatarIKGoal.LeftHand,m_actor.leftGunIK[m_actor.gunType].transform.rotation);
		    	animator.SetIKPositionWeight (AvatarIKGoal.LeftHand ,taA );
			    animator.SetIKRotationWeight (AvatarIKGoal.LeftHand,taA );
            }

            if (m_actor.rightGunIK != null)
            {
			    animator.SetIKPosition(AvatarIKGoal.RightHand,m_actor.rightGunIK[m_actor.gunType].transform.position);
			    animator.SetIKRotation (AvatarIKGoal.RightHand,m_actor.rightGunIK[m_actor.gunType].transform.rotation);

			    animator.SetIKPositionWeight (AvatarIKGoal.RightHand ,taA);
    			animator.SetIKRotationWeight (AvatarIKGoal.RightHand,taA);
            }
        }
    }
}
