/*
 * Shows the hero's ammo as a number and a fill ratio, and runs reloads. A reload refills the bar
 * over the reload time and shows a second bar that follows the hero on screen. When the refill
 * ends, it tells the Hero component the gun is reloaded. Clicking the bar asks the hero to reload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace AlbeVex
{
    public class UIClipsBar : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
    {
        public Image filledImg;
        public Text num;
        public Image reloadbar;
        int m_currectNum;
        int m_maxNum;
        float m_rtime;
        bool m_isReload;
        [HideInInspector]
        public UIGamePlay uigameplay;
        void Awake()
        {
            m_isReload = false;
            m_maxNum = 10;
            m_rtime = 3.0f;
            reloadbar.gameObject.SetActive(false);
        }
        public void SetClipsInfor(int currectNum, int maxNum, float reloadtime)
        {
            m_currectNum = currectNum;
            m_maxNum = maxNum;
            m_rtime = reloadtime;
            num.text = string.Empty + m_currectNum;
            // The fill is current over max; for example, 3 of 10 gives 0.3.
            float currPercent = (float)m_currectNum / m_maxNum;
            filledImg.fillAmount = currPercent;
        }
        
        public void ReloadEnd()
        {
            if (m_isReload)
            {
                num.text = string.Empty + m_maxNum;
                m_isReload = false;
                reloadbar.gameObject.SetActive(false);
                uigameplay.hero.GetComponent<Hero>().OnReloadGun();
            }
        }
        public void ReloadClips()
        {
            // A reload already in progress is not restarted, so ReloadEnd fires once per reload.
            if (m_isReload)
            {
                return;
            }
            m_isReload = true;
            filledImg.fillAmount = 0;
            Sequence tw = DOTween.Sequence();
            tw.Append(filledImg.DOFillAmount(1, m_rtime)).AppendCallback(ReloadEnd);

            // Unity won't start a coroutine on an inactive object. The fill sequence and ReloadEnd
            // still run; only the head bar is skipped.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("SetReloadBarOnActorHead", m_rtime);
            }
        }
        IEnumerator SetReloadBarOnActorHead(float time)
        {
            reloadbar.gameObject.SetActive(true);
            reloadbar.fillAmount = 0;
            reloadbar.DOFillAmount(1, time);
            float deltattime = 0;
            while (deltattime < time)
            {
                // Each frame the bar moves to the hero's screen position, taken from the hero
                // camera, until the reload time has passed.
                reloadbar.transform.position = AutoGameControl.GetIns().heroCamera.mycamera.WorldToScreenPoint(AutoGameControl.GetIns().currectHero.transform.position);
                deltattime += Time.deltaTime;
                yield return null;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            uigameplay.hero.GetComponent<Hero>().ReloadGun();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
        }
    }
}
