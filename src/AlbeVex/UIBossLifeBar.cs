using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    /// <summary>
    /// Boss life bar at the top of the HUD: the green part follows the boss's life at once, the red
    /// part drains after it. It hides when the boss is gone.
    /// </summary>
    public class UIBossLifeBar : MonoBehaviour
    {
        public Image greenBar;
        public Image redBar;

        private ActorBase m_boss;

        public void SetBoss(GameObject boss)
        {
            m_boss = boss.GetComponent<ActorBase>();
            gameObject.SetActive(true);
            SetLiftBar(true);
        }

        /// <summary>
        /// Reads the boss's life; isinit sets the red part at once instead of draining it.
        /// </summary>
        public void SetLiftBar(bool isinit)
        {
            if (m_boss == null)
            {
                return;
            }
            float lifep = m_boss.m_currectLife / m_boss.GetActorAttribute(BuffType.Life);
            if (lifep < 0)
            {
                lifep = 0;
            }
            greenBar.fillAmount = lifep;
            redBar.DOKill();
            if (isinit)
            {
                redBar.fillAmount = lifep;
            }
            else
            {
                redBar.DOFillAmount(lifep, 0.5f).SetDelay(0.3f);
            }
        }

        void Update()
        {
            if (m_boss == null || m_boss.isDead)
            {
                m_boss = null;
                gameObject.SetActive(false);
            }
        }
    }
}
