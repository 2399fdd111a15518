using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace AlbeVex
{
    /// <summary>
    /// Stage button of the level choose panel or the lobby's level list: its number, the stars won
    /// (a bit mask 1, 2, 4) and a lock until progress reaches it; a tap on an open stage chooses it.
    /// </summary>
    public class UIButtonLevel : MonoBehaviour, IPointerClickHandler
    {
        public Text leveltext;
        public Image lockpic;
        public Image choosepic;
        public Image[] stars;
        [HideInInspector]
        public int m_level;

        private bool m_lock;

        /// <summary>
        /// A stage is open in a section before the cleared one, or up to the cleared level of it.
        /// </summary>
        public void SetButton(int section, int level)
        {
            m_level = level;
            leveltext.text = (section + 1) + "-" + (level + 1);
            int clearsection = GameManager.GetGameManager().GetClearSection();
            m_lock = section > clearsection || (section == clearsection && level > GameManager.GetGameManager().GetClearLevel(section));
            lockpic.gameObject.SetActive(m_lock);
            int starflag = GameManager.GetGameManager().GetLevelStars(section, level);
            int[] starintlist = new int[] { 1, 2, 4 };
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive((starflag & starintlist[i]) > 0);
            }
        }

        public void SetChooseButton(bool ischoose)
        {
            choosepic.gameObject.SetActive(ischoose);
        }

        public void ResetButton()
        {
            SetChooseButton(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            UIChooseLevel chooselevel = GetComponentInParent<UIChooseLevel>();
            if (!m_lock && chooselevel != null)
            {
                chooselevel.LevelButtonClick(m_level);
            }
            // In the lobby's level list the tap chooses the level's scene for its Start.
            LevelList levellist = GetComponentInParent<LevelList>();
            if (!m_lock && levellist != null)
            {
                levellist.ResetLevelButton();
                SetChooseButton(true);
                GameManager.GetGameManager().SetChooseLevel(m_level);
                levellist.ChooseLevel(LevelConfig.GetIns().sectionlist[GameManager.GetGameManager().GetChooseSection()].levelList[m_level]);
                levellist.RefreshLevelName();
            }
        }
    }
}
