/*
 * Draws a health bar that follows a target on screen and removes itself once it goes quiet. Init
 * binds the target. ShowBar sets the green fill at once and tweens the red fill to the same value.
 * Update moves the bar over the target each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace AlbeVex
{
    public class UIAttackLifeBar : MonoBehaviour
    {
        public Image greenBar;
        public Image redBar;
        private GameObject targetobject;
        private float totolValue;
        public float showtime = 1.5f;
        public float addh = 30;
        /// <summary>
        /// The one red-fill tween; ShowBar kills it before starting another.
        /// </summary>
        private Tweener mt;
        private float delay;
        private Vector3 m_lastpostion;

        void Awake()
        {
        }

        public void Init(GameObject obj, float totol)
        {
            this.targetobject = obj;
            this.totolValue = totol;
            this.redBar.fillAmount = totol;
            this.delay = 0;
        }

        public void ShowBar(float tovalue)
        {
            this.greenBar.fillAmount = tovalue;
            float time = 0;
            if (this.mt != null)
            {
                this.mt.Kill();
                this.mt = this.redBar.DOFillAmount(tovalue, time);
            }
            else
            {
                this.mt = this.redBar.DOFillAmount(tovalue, time);
            }
            // Resetting the delay keeps a bar alive while it keeps being hit.
            this.delay = 0;
            this.UpdatePostion();
        }

        private void UpdatePostion()
        {
            if (targetobject != null)
            {
                m_lastpostion = targetobject.transform.position;
                Vector3 ceoffset = new Vector3();
                // The capsule height is added upward so the bar sits above the collider, with addh
                // more units added on screen.
                if (targetobject.GetComponent<CapsuleCollider>() != null)
                {
                    ceoffset.y = targetobject.GetComponent<CapsuleCollider>().height;
                }
                m_lastpostion = m_lastpostion + ceoffset;
            }
            Vector3 posinscreen = AutoGameControl.GetIns().heroCamera.mycamera.WorldToScreenPoint(m_lastpostion);
            Vector2 anchorpos = new Vector2();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform.parent as RectTransform, posinscreen, AutoGameControl.GetIns().uigame.uicamera, out anchorpos);
            this.GetComponent<RectTransform>().anchoredPosition = anchorpos + new Vector2(0, addh);
        }

        // Update is called once per frame
        void Update()
        {
            if (targetobject != null)
            {


                this.UpdatePostion();
            }
            else
            {
                // Once the target is gone, the bar is destroyed as soon as no tween is running.
                this.UpdatePostion();
                if (this.mt == null || !this.mt.IsPlaying())
                {
                    GameObject.Destroy(this.gameObject, 0);
                }
            }
            if (this.mt != null && !this.mt.IsPlaying())
            {
                // After the tween finishes, the bar waits showtime seconds (1.5 by default) and is
                // then destroyed.
                this.delay += Time.deltaTime;
                if (this.delay > this.showtime)
                {
                    GameObject.Destroy(this.gameObject, 0);
                }
            }
        }
    }
}
