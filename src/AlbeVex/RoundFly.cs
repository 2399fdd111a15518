/*
 * Moves an actor without a NavMeshAgent by stepping its transform toward a chosen point at its
 * Move attribute speed, and picks a new point on arrival. Every attackDelay seconds, read on
 * entry, it calls GotoNextState(RoundMove) so the AI can switch to an attack. MovewithTarget picks
 * points on an arc around the target inside attack range; any other moveType picks points on a
 * square ring around the actor.
 */
using UnityEngine.AI;
using UnityEngine;

namespace AlbeVex
{
	public class RoundFly : StateMachineBehaviour
    {
        public RoundMoveType moveType;
        public float moveLenth;
        ActorBase actor;
        AIbase aibase;
        Vector3 roundpos;

        float m_delay =0f;
        float m_delayTime = 0f;
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            actor = animator.gameObject.GetComponent<ActorBase>();
            aibase = actor.GetComponent<AIbase>();
            roundpos = GetRoundPos();
            m_delay = 0;
            m_delayTime = aibase.attackDelay;
        }

        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            m_delay += Time.deltaTime;
            if(m_delay > m_delayTime)
            {
                m_delay -= m_delayTime;
                aibase.GotoNextState(ActorState.RoundMove);
            }

            // The arrival test ignores height, while MoveTowards also closes the vertical gap. A
            // fallback point equal to the current position counts as arrived, so a new point is
            // tried on the next frame.
            if (GetTargetDestance() > 0.1f)
            {
                float speed = actor.GetActorAttribute(BuffType.Move);
                actor.transform.position = Vector3.MoveTowards(actor.transform.position, roundpos, speed * Time.deltaTime);
            }
            else
            {
                roundpos = GetRoundPos();
            }
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
        public float GetTargetDestance()
        {
            Vector3 offset = this.actor.transform.position - roundpos;
            offset.y = 0;
            return offset.magnitude;
        }

        Vector3 GetRoundPos()
        {
            if (moveType == RoundMoveType.MovewithTarget)
                return GetTargetRoundPos();
            else if(moveType == RoundMoveType.MoveCube)
            {
                return GetMoveCubePos();
            }
            return GetMoveCubePos();
        }

        /// <summary>
        /// Picks a random integer offset on the edge of a square with half-side round(moveLenth):
        /// an x on either edge allows any z, otherwise z is forced to an edge. For moveLenth 3, x =
        /// 1 gives z = -3 or 3.
        /// </summary>
        Vector3 GetMoveCubePos()
        {
            Vector3 actorPos = actor.transform.position;
            Vector3 movePos = actorPos;
            NavMeshHit hit;
            for (int i = 0; i < 10; i++)
            {
                int lenth = Mathf.RoundToInt(moveLenth);
                int xLenth = Random.Range(-lenth ,lenth+1);
                int yLenth = 0;
                if (xLenth == -lenth || xLenth == lenth)
                    yLenth = Random.Range(-lenth, lenth + 1);
                else
                {
                    if (Random.Range(0, 2) == 0)
                        yLenth = -lenth;
                    else
                        yLenth = lenth;
                }

                // Accepts a NavMesh point sampled within 1 unit only if the path back to the actor
                // has at most two corners, that is a straight line; after 10 failures the actor's
                // own position is returned.
                if (NavMesh.SamplePosition(actorPos + new Vector3(xLenth, 0, yLenth), out hit, 1,NavMesh.AllAreas))
                {
                    NavMeshPath path = new NavMeshPath();
                    NavMesh.CalculatePath(hit.position, actorPos, NavMesh.AllAreas, path);
                    if (path.corners.Length <= 2)
                    {
                        movePos = hit.position;
                        break;
                    }
                }
            }

            return movePos;
        }
        /// <summary>
        /// Needs aibase.target set. Here moveLenth acts as degrees: for moveLenth 40 the offset
        /// from the target turns 20 to 40 degrees either way, and the turn accumulates over
        /// retries.
        /// </summary>
        Vector3 GetTargetRoundPos()
        {
            Vector3 targetPos = aibase.target.transform.position;
            Vector3 subpos = actor.transform.position - targetPos;
            Vector3 movePos = actor.transform.position;
            NavMeshHit hit;
            for (int i = 0; i < 10; i++)
            {
                if (Random.Range(0, 2) == 0)
                    subpos = Quaternion.Euler(0f, Random.Range(moveLenth / 2, moveLenth), 0f) * subpos;
                else
                    subpos = Quaternion.Euler(0f, Random.Range(-moveLenth / 2, -moveLenth), 0f) * subpos;
                subpos.Normalize();

                // Rescales to 60-99% of attackStopDistance so the point stays inside attack range
                // of the target; the first NavMesh point found within 1 unit is used.
                subpos = subpos * aibase.attackStopDistance *Random.Range(0.6f,0.99f);
                if (NavMesh.SamplePosition(targetPos + subpos, out hit, 1,NavMesh.AllAreas))
                {
                    NavMeshPath path = new NavMeshPath();
                    NavMesh.CalculatePath(hit.position, targetPos, NavMesh.AllAreas, path);
                    movePos = hit.position;
                    break;
                }

            }

            return movePos;
        }

    }
}
