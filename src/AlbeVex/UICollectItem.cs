/*
 * Spawns one popup per collected item at that item's spot on screen. It then reveals the queued
 * popups one at a time, newest first, showdelay seconds apart.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlbeVex
{
    public class UICollectItem : MonoBehaviour
    {
        public UIAddItem additem;
        public float showdelay = 0.3f;
        List<UIAddItem> addlist;
        float m_delay;
        void Awake()
        {
            m_delay = showdelay;
            addlist = new List<UIAddItem>();
            additem.gameObject.SetActive(false);
        }
        public void AddCollectItem(GameObject obj, ItemType tp,int value)
        {
            UIAddItem add = Instantiate(additem, transform, false);
            add.transform.localScale = new Vector3(1, 1, 1);
            Vector3 tg = AutoGameControl.GetIns().heroCamera.mycamera.WorldToScreenPoint(obj.transform.position);
            Vector2 currAP=new Vector2();
            // The world position goes to screen space through the hero camera, then into the
            // parent's local space through the UI camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, tg, AutoGameControl.GetIns().uigame.uicamera, out currAP);
            add.GetComponent<RectTransform>().anchoredPosition = currAP;
            add.SetData(obj, tp, value);
            addlist.Add(add);
        }

        // Update is called once per frame
        void Update()
        {
            m_delay += Time.deltaTime;
            if (m_delay>showdelay)
            {
                // Example with showdelay 0.3 and three items queued in one frame: they show at
                // once, after 0.3s and after 0.6s, last added first. With an empty queue the timer
                // is held at showdelay, so a new item shows straight away.
                if (addlist.Count>0)
                {
                    addlist[addlist.Count - 1].ShowAddItem();
                    addlist.RemoveAt(addlist.Count - 1);
                    m_delay = 0;
                }
                else
                {
                    m_delay = showdelay;
                }
            }
        }
    }
}
