/*
 * Maps the state a behaviour reports to the next animation: Stand and unlisted states play
 * "follow", Null does nothing, and RoundMove, reported by RoundFly, attacks with an even pick
 * between "attack" and "combolattack".
 */
using UnityEngine;
using UnityEngine.AI;
namespace AlbeVex
{
    public class RemoteAttackAI : AIbase
    {
        //动画状态机是根据状态来播放动画的
        public override void GotoNextState(ActorState currectState)
        {
            switch (currectState)
            {
                case ActorState.Null:
                    break;
                case ActorState.Stand:
                    animator.Play("follow");
                    break;
                case ActorState.RoundMove:
                    //播放攻击动画
                    if (Random.Range(0, 2) == 0)
                        animator.Play("attack");
                    else
                        animator.Play("combolattack");
                    break;
                default:
                    animator.Play("follow");
                    break;
            }
        }
    }
}
