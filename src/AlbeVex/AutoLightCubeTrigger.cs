using System.Collections.Generic;
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Light-cube room: plates are laid on the free cells nearest the room centre, each lights up
    /// when the hero steps on it, and the room's DeadReward pays out once all are lit.
    /// </summary>
    public class AutoLightCubeTrigger : AutoTriggerBase
    {
        public ActionInforBase action;
        public AutoMapCreater mapcreater;
        public int lightNumber = 9;

        private List<MapGird> m_darkList;

        public override void InitData()
        {
            m_darkList = new List<MapGird>();
        }

        public override void StartLoad()
        {
            // The list is sorted by distance to the centre, so the plates form a block there.
            List<MapGird> girds = mapcreater.GetGirdListInAction(action, 1, ActionArea.Center);
            for (int i = 0; i < girds.Count && i < lightNumber; i++)
            {
                girds[i].RemoveCube(0);
                GameObject plan = Instantiate(mapcreater.config.cubeConfig.picPlanCube);
                plan.name = "0";
                plan.transform.SetParent(girds[i].transform);
                plan.transform.position = girds[i].transform.position + new Vector3(0, -0.5f, 0);
                m_darkList.Add(girds[i]);
            }
        }

        public override void UpdateTrigger()
        {
            if (m_darkList.Count == 0)
            {
                return;
            }
            // A cell's index is its world x and z floored.
            Vector3 pos = AutoGameControl.GetIns().currectHero.transform.position;
            for (int i = 0; i < m_darkList.Count; i++)
            {
                if (m_darkList[i].wIndex == Mathf.FloorToInt(pos.x) && m_darkList[i].hIndex == Mathf.FloorToInt(pos.z))
                {
                    GameObject eff = Instantiate(AutoMapConfig.GetIns().lightCubeEffect);
                    eff.transform.SetParent(staticObj);
                    eff.transform.position = m_darkList[i].transform.position;
                    m_darkList.RemoveAt(i);
                    if (m_darkList.Count == 0)
                    {
                        GetComponent<DeadReward>().LoadReward();
                    }
                    break;
                }
            }
        }
    }
}
