using System.Collections.Generic;
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Hand-placed map trigger (bridges, obstacles, spawned props). It turns on once, when its
    /// removeType condition holds: the hero has moved in, every object of clearList is gone, or
    /// both.
    /// </summary>
    public class TriggerBase : MonoBehaviour
    {
        public TriggerRemoveType removeType = TriggerRemoveType.MoveInTrigger;
        public List<GameObject> clearList = new List<GameObject>();

        private bool m_isIn = false;
        private bool m_isOn = false;
        private GameObject m_triggerObj = null;

        public virtual void TriggerTurnOn(GameObject collider)
        {
        }

        bool IsClear()
        {
            for (int i = 0; i < clearList.Count; i++)
            {
                if (clearList[i] != null)
                {
                    return false;
                }
            }
            return true;
        }

        void Update()
        {
            if (m_isOn)
            {
                return;
            }
            // A condition whose bit is not in removeType counts as met.
            bool movein = ((int)removeType & (int)TriggerRemoveType.MoveInTrigger) == 0 || m_isIn;
            bool clear = ((int)removeType & (int)TriggerRemoveType.ClearAll) == 0 || IsClear();
            if (movein && clear)
            {
                m_isOn = true;
                TriggerTurnOn(m_triggerObj);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (LayerMask.LayerToName(other.gameObject.layer) == "Hero")
            {
                m_isIn = true;
                m_triggerObj = other.gameObject;
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (LayerMask.LayerToName(other.gameObject.layer) == "Hero")
            {
                m_isIn = false;
            }
        }
    }
}
