using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace AlbeVex
{
    /// <summary>
    /// Section button of the old lobby level list; a tap on a reached section chooses it and shows
    /// its stage buttons.
    /// </summary>
    public class UIButtonSection : MonoBehaviour, IPointerClickHandler
    {
        public Image sectionIcon;
        public Image sectionIndex;
        public Image select;
        [HideInInspector]
        public GameObject section;
        [HideInInspector]
        public int index;

        /// <summary>
        /// Marks the chosen section and greys the sections not reached yet.
        /// </summary>
        public void ResetSectionPic()
        {
            SectionConfig config = section.GetComponent<SectionConfig>();
            select.gameObject.SetActive(GameManager.GetGameManager().GetChooseSection() == config.index);
            if (config.index <= GameManager.GetGameManager().GetClearSection())
            {
                sectionIcon.color = Color.white;
            }
            else
            {
                sectionIcon.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            SectionConfig config = section.GetComponent<SectionConfig>();
            if (config.index > GameManager.GetGameManager().GetClearSection())
            {
                return;
            }
            GameManager.GetGameManager().SetChooseSection(config.index);
            LevelList levellist = GetComponentInParent<LevelList>();
            levellist.ResetSection(section);
            levellist.ResetSectionButton();
        }
    }
}
