/*
 * Reset point for a push-box puzzle. While the hero is inside its trigger, it is listed on the
 * enter bar. EnterCall makes roomObj run ResetRoom, and InforCall shows or hides a configured hint
 * text.
 */
using UnityEngine;

namespace AlbeVex
{
    public class AutoResetRoom : AutoTriggerBase
    {
        public GameObject roomObj;

        public override void InitData()
        {
            triggerTurnOn = 1;
            triggerTurnOff = 130;
        }

        public override void StartLoad()
        {
            // Places a visible marker model at the origin under staticObj.
            GameObject marker = GameObject.Instantiate(AutoMapConfig.GetIns().cubeConfig.resetCube);
            marker.transform.SetParent(staticObj);
            marker.transform.localPosition = new Vector3();    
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
        public void EnterCall()
        {
            // SendMessage calls ResetRoom on every component of roomObj that defines it; with no
            // receiver, Unity reports an error.
            roomObj.SendMessage("ResetRoom");
        }
        public void InforCall(bool show)
        {
            if(show)
            {
                AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null,TextConfig.GetIns().GetText(357));
            }
            else
            {
                AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            }
        }
        #endregion
    }
}
