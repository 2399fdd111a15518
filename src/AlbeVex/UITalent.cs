/*
 * One talent cell in the attribute screen: it shows an AttriButeData's icon and its "current/max"
 * level, plays a sound on press, and reports the click to its owning UIAttribute.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using AlbeVex;

namespace AlbeVex
{
    public class UITalent : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
    {
        

        public AudioClip pressSound;
        public Image icon;
        public Text currectlv;
        public Text maxLv;


        public AttriButeData attbd;
        [HideInInspector]
        public UIAttribute uiatt;

        public void SetTalent(AttriButeData abd)
        {
            attbd = abd;
            icon.sprite = abd.icon;

            currectlv.text = "" + abd.currectLevel;
            // Together with the current level this reads like "3/10".
            maxLv.text = "/"+abd.maxLevel;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            uiatt.ChooseTalent(this);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            GameSound.GetIns().PlaySound(pressSound);
        }
    }
}
