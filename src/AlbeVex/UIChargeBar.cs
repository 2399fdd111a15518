/*
 * Shows a row of charge pips that follows a world object on screen. SetCharge picks the target and
 * spawns one pip for each whole or partial charge, SetChargeNumber fills them, and FixedUpdate
 * re-projects the target every physics step. Because positioning reads the target, SetCharge must
 * run before the first FixedUpdate.
 */
using System.Collections.Generic;

using Unity.Jobs;
using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
    public class UIChargeBar : MonoBehaviour
    {
        public Image boardpic;
        public float size = 20;

        private GameObject m_target;
        private Vector3 m_localpos;
        private List<Image> m_chargelist;
        private void Awake()
        {
            // The hidden template's position is the centre that each spawned pip is offset from.
            m_localpos = boardpic.GetComponent<RectTransform>().anchoredPosition3D;
            boardpic.gameObject.SetActive(false);
            m_chargelist = new List<Image>();
            m_chargelist.Clear();
        }

        public void SetCharge(GameObject target, float chargenum)
        {
            m_target = target;
            int count = Mathf.CeilToInt(chargenum);
            // Centres the row: size 20 and 3 pips give xbase -20, which places the pips at -20, 0
            // and 20.
            float xbase = -size * (count - 1) / 2.0f;
            for (int i = 0; i < count; i++)
            {
                Image new_bullet = Instantiate(boardpic, transform, false);
                new_bullet.gameObject.SetActive(true);
                new_bullet.GetComponent<RectTransform>().anchoredPosition3D = m_localpos + new Vector3(xbase + i * size, 0, 0);
                m_chargelist.Add(new_bullet);
            }
        }

        public void SetChargeNumber(float num)
        {
            for (int i = 0; i < m_chargelist.Count; i++)
            {
                Image front = m_chargelist[i].transform.GetChild(0).GetComponent<Image>();
                // Each pip fills by the part of num above its index, clamped to 0..1, so num 1.5
                // gives 1, 0.5 and 0; all four colour channels take this value.
                float alpha = num - i;
                if (alpha > 1)
                {
                    alpha = 1;
                }
                if (alpha < 0)
                {
                    alpha = 0;
                }
                front.color = new Color(alpha, alpha, alpha, alpha);
            }
        }

        private void FixedUpdate()
        {
            UpdatePosition();
        }
        public void UpdatePosition()
        {
            // Projects the target through the hero camera to screen space, converts that to the
            // parent's local space using the UI camera, then lifts the bar 100 units above it.
            Vector3 view = AutoGameControl.GetIns().heroCamera.mycamera.WorldToScreenPoint(m_target.transform.position);
            Vector2 localpos = new Vector2();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, view, AutoGameControl.GetIns().uigame.uicamera, out localpos);
            GetComponent<RectTransform>().anchoredPosition = localpos + new Vector2(0, 100);
        }
    }
}
