using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace AlbeVex
{
    /// <summary>
    /// Skill button of the HUD: holds up to MaxNum uses that come back one per Cooldown. Press and
    /// drag to aim (the hero shows the skill range), release to use the skill in that direction.
    /// </summary>
    public class UISkillBar : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public Image icon;
        public Image cdmask;//冷却遮罩
        public Text num;
        [HideInInspector]
        public bool Tutorial;//引导中,使用技能后清除

        SkillBase m_skill;
        int m_num;
        float m_cdtime;
        bool m_press;

        public void SetSkillInfor(SkillBase skill, int skillnum)
        {
            m_skill = skill;
            m_num = Mathf.Min(skillnum, skill.MaxNum);
            m_cdtime = 0;
            icon.sprite = skill.icon;
            RefreshInfor();
        }

        void Update()
        {
            if (m_skill == null)
            {
                return;
            }
            // One use comes back each cooldown until the bar is full.
            if (m_num < m_skill.MaxNum)
            {
                m_cdtime += Time.deltaTime;
                if (m_cdtime >= m_skill.Cooldown)
                {
                    m_cdtime = 0;
                    m_num++;
                }
            }
            RefreshInfor();
        }

        void RefreshInfor()
        {
            num.text = string.Empty + m_num;
            if (m_num < m_skill.MaxNum)
            {
                cdmask.fillAmount = 1 - m_cdtime / m_skill.Cooldown;
            }
            else
            {
                cdmask.fillAmount = 0;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Hero hero = AutoGameControl.GetIns().currectHero;
            if (m_skill == null || m_num <= 0 || hero == null || hero.isDead)
            {
                return;
            }
            m_press = true;
            hero.UseSkill = m_skill;
            hero.SkillInput = hero.transform.forward;
            hero.SkillEnter = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!m_press)
            {
                return;
            }
            Vector2 drag = eventData.position - eventData.pressPosition;
            if (drag.magnitude > 1)
            {
                // Screen drag turned into a ground direction relative to the camera.
                float cameraYDegree = AutoGameControl.GetIns().heroCamera.yDegree;
                AutoGameControl.GetIns().currectHero.SkillInput = Quaternion.Euler(0, -cameraYDegree, 0) * new Vector3(drag.x, 0, drag.y).normalized;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!m_press)
            {
                return;
            }
            m_press = false;
            Hero hero = AutoGameControl.GetIns().currectHero;
            hero.SkillEnter = false;
            SkillBase skill = Instantiate(m_skill, hero.transform.position, hero.transform.rotation);
            skill.ExplorSkill(hero.gameObject, hero.SkillInput);
            m_num--;
            Tutorial = false;
            RefreshInfor();
        }
    }
}
