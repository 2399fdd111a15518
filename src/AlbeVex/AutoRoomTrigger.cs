/*
 * Room entry trigger: on turn-on it logs the action type of the area entered, and turn-off does
 * nothing.
 */
using UnityEngine;

namespace AlbeVex
{
    public class AutoRoomTrigger : AutoTriggerBase
    {
        public ActionInforBase actioninfor;

        public override void InitData()
        {
            triggerTurnOn = 1;
            triggerTurnOff = 130;
        }

        public override void TriggerTurnOn()
        {
            if (actioninfor.type != ActionType.Road && actioninfor.type != ActionType.Start && actioninfor.type != ActionType.End)
            {
                Rect realRect = new Rect();
                // For rooms other than roads, start and end, the plane rect is offset by the room
                // rect's origin; e.g. rect xMin 20 and plane xMin 3 give x 23.
                realRect.x = actioninfor.rect.xMin + actioninfor.planeRect.xMin;
                realRect.y = actioninfor.rect.yMin + actioninfor.planeRect.yMin;
                realRect.width = actioninfor.planeRect.width;
                realRect.height = actioninfor.planeRect.height;
            }
            Debug.Log("move int room type:" + actioninfor.type);
        }
        public override void TriggerTurnOff()
        {

        }
    }
}
