/*
 * Slides a wall into place when triggered and slides it away once its trigger areas are gone.
 * TriggerTurnOn enters the active state and tweens the wall, UpdateTrigger polls only in that
 * state, and TriggerDestroy hides the wall, tweens it back and destroys the object after the tween
 * time. Each visible change sets LocalNavMeshBuilder.updateWeight to 1.
 */
using UnityEngine;
using DG.Tweening;
namespace AlbeVex
{
    public class ActionWallTrigger : AutoTriggerBase
    {
        public TriggerWall triggerwall;
        private int state; //0:空闲 1:正在激活 2:销毁中
        public override void TriggerTurnOn()
        {
            state = 1;
            triggerwall.transform.DOBlendableLocalMoveBy(triggerwall.turnOnDir, triggerwall.turnOnTime).OnComplete(PlayShow);
        }
        public override void TriggerDestroy()
        {
            float pretime = 0;
            PlayHide();
            triggerwall.transform.DOBlendableLocalMoveBy(triggerwall.turnOffDir, triggerwall.turnOffTime).OnComplete(RePath).SetDelay(pretime);
            GameObject.Destroy(gameObject,triggerwall.turnOffTime+pretime);
            // State 2 stops UpdateTrigger from calling TriggerDestroy again on later frames.
            state = 2;
        }
        public override void UpdateTrigger()
        {
            if (state != 1)
                return;
            // An empty triggerareas array ends the wall at once; otherwise the wall ends when
            // every entry has become null.
            if (triggerwall.triggerareas.Length > 0)
            {
                int t = 0;
                for (int i = 0; i < triggerwall.triggerareas.Length; i++)
                {
                    if (triggerwall.triggerareas[i] != null)
                        t++;
                }
                if (t == 0)
                {
                    TriggerDestroy();
                }
            }
            else
            {
                TriggerDestroy();
            }
        }
        void PlayShow()
        {
            triggerwall.PlayShow();
            LocalNavMeshBuilder.updateWeight = 1;
        }
        void RePath()
        {
            LocalNavMeshBuilder.updateWeight = 1;
        }
        void PlayHide()
        {
            triggerwall.PlayHide();
            LocalNavMeshBuilder.updateWeight = 1;
        }
    }
}
