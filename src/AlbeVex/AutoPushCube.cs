/*
 * One pushable block in a push-box puzzle. While the hero is inside its trigger, the block is
 * listed on the enter bar. On EnterCall it slides one unit along the axis facing away from the
 * hero, if pushtrigger allows the target cell. After each slide, pushtrigger re-checks which
 * blocks sit on targets; pushtrigger and basepos are filled in by the puzzle that spawns the
 * block.
 */
using UnityEngine;
using DG.Tweening;

namespace AlbeVex
{
    public class AutoPushCube : AutoTriggerBase
    {
        //推动Cube的父节点
        [HideInInspector]
        public AutoPushCubeTrigger pushtrigger;
        [HideInInspector]
        public Vector3 basepos;

        private Tweener pusht;

        public override void InitData()
        {
            // These trigger codes decide when TriggerTurnOn and TriggerTurnOff fire.
            triggerTurnOn = 1;
            triggerTurnOff = 130;
        }

        public override void StartLoad()
        {
            // Adds the configured block model as a child at this object's origin.
            GameObject cube = GameObject.Instantiate(AutoMapConfig.GetIns().cubeConfig.pushCube);
            cube.transform.SetParent(this.transform);
            cube.transform.localPosition = new Vector3();
        }
        #region 触发器开关逻辑
        public override void TriggerTurnOn()
        {
            AutoGameControl.GetIns().uigame.enterBar.AddEnterObject(this.gameObject);
        }
        public override void TriggerTurnOff()
        {
            AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject(this.gameObject);
        }
        #endregion

        #region 外部调用方法
        private Vector3 GetPushVector(Vector3 actorpos)
        {
            // Points from the hero to the block, flattened to the ground and snapped to the larger
            // axis; e.g. block (5,0,5) and hero (4.2,0,5.6) give (0.8,0,-0.6), so the result is
            // (1,0,0). Equal x and z go to the z axis, and a zero offset gives (0,0,-1).
            Vector3 playerpos = this.transform.position - actorpos;
            playerpos.y = 0;
            if (Mathf.Abs(playerpos.x) > Mathf.Abs(playerpos.z))
            {
                playerpos.z = 0;
                if (playerpos.x > 0)
                {
                    playerpos.x = 1;
                }
                else
                {
                    playerpos.x = -1;
                }
            }
            else
            {
                playerpos.x = 0;
                if (playerpos.z > 0)
                {
                    playerpos.z = 1;
                }
                else
                {
                    playerpos.z = -1;
                }
            }
            return playerpos;
        }
        public void EnterCall()
        {
            Vector3 actorpos = AutoGameControl.GetIns().currectHero.transform.position;
            Vector3 pushpos = GetPushVector(actorpos);
            if (pushtrigger.CanPushToPos(this.transform.position + pushpos))
            {
                // A push that arrives while the 0.3 second slide is still playing is ignored.
                if (pusht == null || !pusht.IsPlaying())
                {
                    pusht = transform.DOBlendableMoveBy(pushpos, 0.3f).OnComplete(CubeCheck);
                }
            }
        }
        #endregion

        #region 内部调用方法
        public void CubeCheck()
        {
            pushtrigger.CheckCubeIsEnd();
        }
        #endregion
    }
}
