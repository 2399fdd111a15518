/*
 * Drives a NavMeshAgent toward the AI's target while the chase state is active, then hands control
 * back to the AI. Entry caches components and, when a target exists, sets stopping distance,
 * destination and speed from the Move attribute. Each update calls StateTimeCheck(Follow) once
 * moveStateCheckDelay has passed, refreshes the destination every reCheckDelay, and calls
 * GotoNextState(Follow) when the actor is close enough to stop; exit halts the agent.
 */
using UnityEngine;
using UnityEngine.AI;

namespace AlbeVex
{
	public class MoveAction : StateMachineBehaviour
	{
	    NavMeshAgent agent;
        ActorBase actor;
        AIbase aibase;
        float m_delay =0f;
        float m_totleTime = 0f;
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            actor = animator.gameObject.GetComponent<ActorBase>();
	        agent = actor.GetComponent<NavMeshAgent>();
            aibase = actor.GetComponent<AIbase>();
            if (aibase.target != null)
            {
                agent.stoppingDistance = aibase.attackStopDistance;
                agent.SetDestination(aibase.target.transform.position);

                agent.speed = actor.GetActorAttribute(BuffType.Move);
            }

            m_delay = 0f;
            m_totleTime =0f;

        }
        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            m_totleTime += Time.deltaTime;
            if(m_totleTime>aibase.moveStateCheckDelay )
            {
                m_totleTime -= aibase.moveStateCheckDelay;
                aibase.StateTimeCheck(ActorState.Follow);
                m_totleTime = 0;
            }
            m_delay += Time.deltaTime;
            if (agent != null && aibase != null && aibase.target != null)
            {
                if (m_delay > aibase.reCheckDelay)
                {
                    agent.stoppingDistance = aibase.attackStopDistance;
                    agent.SetDestination(aibase.target.transform.position);

                    agent.speed = actor.GetActorAttribute(BuffType.Move);

                    // Subtracting keeps the overshoot: with reCheckDelay 0.5 and m_delay 0.52, the
                    // next refresh comes 0.48 s later.
                    m_delay -= aibase.reCheckDelay;
                }
                // Still farther than attack range: keep walking and feed the current desired speed
                // to the move animation.
                if (agent.remainingDistance > aibase.attackStopDistance)
                {
                    agent.isStopped = false;
                    actor.SetMoveAnim(agent.desiredVelocity.magnitude);
                }
                else if (agent.path.corners.Length > 2 && agent.remainingDistance > 0.5f )
                {
                    agent.isStopped = false;
                    agent.stoppingDistance = 0.5f;
                    actor.SetMoveAnim(agent.desiredVelocity.magnitude);
                }
                else
                {
                    // Close and on a straight path: stop, restore the attack stopping distance,
                    // and let the AI pick the next animation.
                    agent.isStopped = true;
                    agent.stoppingDistance = aibase.attackStopDistance;
                    actor.SetMoveAnim(agent.desiredVelocity.magnitude);
                    aibase.GotoNextState(ActorState.Follow);
                }
            }
            else
            {
                //什么也不做。
            }
        }
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (agent != null)
            {
                agent.isStopped = true;
                actor.SetMoveAnim(agent.desiredVelocity.magnitude);
            }
        }
        override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
        // OnStateIK is called right after Animator.OnAnimatorIK()
        override public void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
