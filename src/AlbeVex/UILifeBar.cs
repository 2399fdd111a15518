/*
 * Shows a hero's life as a bar with two number labels and slides the whole bar on and off screen.
 * The fill width tracks current life over maximum life. Awake keeps the home anchored position and
 * parks the bar 200 units below it. When hero is set, Update reads its values every frame. Update
 * also measures unscaled frame time, and the MoveLifeBar coroutine uses that time, so slides still
 * run while Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


namespace AlbeVex
{
    public class UILifeBar : MonoBehaviour
    {
        public RectTransform changeImg;
        private float imageWith;

        public Text clifetext;
        public Text tlifetext;
        
        [HideInInspector]
	    public GameObject hero;

        private float maxLife = 100;
        private float currectLife = 100;

        private Vector3 m_baseApos;

        private float realdelay;
        private float lasttime;

        // Use this for initialization
        void Awake()
        {
            m_baseApos = GetComponent<RectTransform>().anchoredPosition3D;

            // Full width of the fill image, read before anything resizes it. UpdateLifeBar scales
            // from this width.
            imageWith = changeImg.rect.width;

            GetComponent<RectTransform>().anchoredPosition3D += new Vector3(0, -200, 0);

        }

        void Start()
        {
            lasttime = Time.realtimeSinceStartup;
            realdelay = 0;
        }

        // Update is called once per frame
        void Update()
        {
            // realtimeSinceStartup ignores timeScale, so this delta keeps counting while the game
            // is paused.
            realdelay = Time.realtimeSinceStartup - lasttime;
            lasttime = Time.realtimeSinceStartup;
            if (hero != null)
            {
                currectLife = hero.GetComponent<ActorBase>().m_currectLife;
                // Max life is read through GetActorAttribute for BuffType.Life rather than from a
                // stored field.
                maxLife = hero.GetComponent<ActorBase>().GetActorAttribute(BuffType.Life, false);
                UpdateLifeBar();
            }
        }

        public void ShowLifeBar()
        {
            // A slide still running is stopped, so the new one alone moves the bar.
            StopCoroutine("MoveLifeBar");
            StartCoroutine("MoveLifeBar", m_baseApos);
        }

        public void HideLifeBar()
        {
            StopCoroutine("MoveLifeBar");
            // The target is the same 200-unit drop that Awake applies.
            StartCoroutine("MoveLifeBar", m_baseApos + new Vector3(0, -200, 0));
        }

        public void SetLifeBar(float maxlife, float currectlife)
        {
            maxLife = maxlife;
            currectLife = currectlife;
            Debug.Log("life bar maxlife=" + maxlife + "  clife=" + currectlife);
            UpdateLifeBar();
        }

        public void UpdateLifeBar()
        {
            float fRadio = currectLife / maxLife;
            // For example, 30 of 120 life with a 200-wide image gives 0.25 * 200 = 50.
            float realwith = fRadio * imageWith;
            changeImg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, realwith);
            clifetext.text = "" + currectLife;
            tlifetext.text = "" + maxLife;
        }

        /// <summary>
        /// Moves by the full offset spread over one second of real time; the overshoot is taken
        /// back at the end, e.g. delay 1.02 moves back by 0.02 of the offset.
        /// </summary>
        IEnumerator MoveLifeBar(Vector3 movetoApos)
        {
            float delay = 0;
            // The offset is measured from wherever the bar is now. A slide started mid-way
            // therefore covers only the remaining distance, still in one second.
            Vector3 currectApos = GetComponent<RectTransform>().anchoredPosition3D;
            Vector3 dir;
            dir = movetoApos - currectApos;
            
            while (delay < 1.0f)
            {
                GetComponent<RectTransform>().anchoredPosition3D += dir * realdelay;
                delay += realdelay;
                yield return null;
            }
            GetComponent<RectTransform>().anchoredPosition3D -= dir * (delay - 1);

            yield break;
        }
    }
}
