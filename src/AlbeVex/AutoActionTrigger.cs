using System.Collections.Generic;
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Fight room of the generated map. Everything chained under child waits inactive until the
    /// hero walks in; then the doors shut until every wave under child is gone.
    /// </summary>
    public class AutoActionTrigger : AutoTriggerBase
    {
        public ActionInforBase actioninfor;
        public AutoMapCreater autoMap;

        public override void InitData()
        {
            // 1: the hero is inside; 144: turned on and child empty.
            triggerTurnOn = 1;
            triggerDestroy = 144;
        }

        public override void TriggerTurnOn()
        {
            child.gameObject.SetActive(true);
            List<MapGird> doors = autoMap.GetDoorGirdListInAction(actioninfor);
            for (int i = 0; i < doors.Count; i++)
            {
                // The door blocks sit under staticObj, so they go with this trigger.
                GameObject door = Instantiate(autoMap.config.cubeConfig.Enclos);
                door.transform.SetParent(staticObj);
                door.transform.position = doors[i].transform.position + new Vector3(0, 0.5f, 0);
            }
            LocalNavMeshBuilder.updateWeight = 1;
        }

        public override void TriggerDestroy()
        {
            Destroy(gameObject);
            LocalNavMeshBuilder.updateWeight = 1;
        }
    }
}
