/*
 * Builds a scrolling column of section buttons from sectionList and shows the level buttons and a
 * "section-level" label for the chosen section. Start builds the column once. While building, the
 * section matching GameManager's chosen section is applied through ResetSection, which fills
 * levelBtnList and refreshes the label. ChooseLevel stores a level name, and StartGame does
 * nothing beyond its sound until that name is set; it then hands the section and level to
 * GameManager and AutoMapConfig and changes scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


namespace AlbeVex
{
    public class LevelList : UIBase
    {
        public RectTransform content;
        public Image iconmodule;
        public Text chooseLvtext;
        public GameObject[] sectionList;
        public GameObject[] levelBtnList;

        private string m_chooseLevel;
        /// <summary>
        /// Holds the cloned section buttons so ResetSectionButton can reach each one; it is emptied
        /// at the start of every build.
        /// </summary>
        private ArrayList m_sectionButtonlist = new ArrayList();
        /// <summary>
        /// The section whose levels are shown; ResetSection compares against it to skip repeat
        /// calls.
        /// </summary>
        private GameObject m_section;

        // Use this for initialization
        void Start()
        {
            InitUI();
            // The template is hidden so only its clones show in the list.
            this.iconmodule.gameObject.SetActive(false);
            LoadAllSectionBtn();
            HideUI(HideUIDir.Right);
        }

        void LoadAllSectionBtn()
        {
            m_sectionButtonlist.Clear();
            float totolheight = 0;
            RectTransform rtr = this.content.GetComponent<RectTransform>();
            for (int i = 0; i < sectionList.Length; i++)
            {
                SectionConfig config = sectionList[i].GetComponent<SectionConfig>();
                var btn = GameObject.Instantiate<Image>(this.iconmodule);
                btn.transform.position = this.iconmodule.transform.position;
                btn.transform.SetParent(this.content.transform);
                btn.transform.localScale = new Vector3(1f, 1f, 1f);
                btn.gameObject.SetActive(true);
                btn.name = i.ToString();
                btn.GetComponent<UIButtonSection>().sectionIcon.sprite = config.icon;
                btn.GetComponent<UIButtonSection>().sectionIndex.sprite = config.indexIcon;
                btn.GetComponent<UIButtonSection>().select.gameObject.SetActive(false);
                // Clones are stacked downward from the template's position by their own height
                // times the index, and content is sized to the summed height. With 4 sections 120
                // units tall, the offsets are 0, -120, -240 and -360, and content becomes 480.
                totolheight += btn.GetComponent<RectTransform>().rect.height;
                btn.transform.localPosition -= new Vector3(0, btn.GetComponent<RectTransform>().rect.height, 0) * i;
                btn.GetComponent<UIButtonSection>().section = config.gameObject;
                btn.GetComponent<UIButtonSection>().index = i;
                if (GameManager.GetGameManager().GetChooseSection() == config.index)
                {
                    this.ResetSection(config.gameObject);
                }
                m_sectionButtonlist.Add(btn.gameObject);
            }
            ResetSectionButton();
            rtr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totolheight);
        }

        public void ResetSectionButton()
        {
            foreach (GameObject btn in m_sectionButtonlist)
            {
                btn.GetComponent<UIButtonSection>().ResetSectionPic();
            }
        }
        public void ResetLevelButton()
        {
            foreach (var btn in levelBtnList)
            {
                btn.GetComponent<UIButtonLevel>().ResetButton();
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void ChooseLevel(string lv)
        {
            m_chooseLevel = lv;
        }

        public void RefreshLevelName()
        {
            // GameManager stores zero-based indices, which are shown here one-based: section 0,
            // level 2 gives "1-3".
            string text = string.Empty;
            text += (GameManager.GetGameManager().GetChooseSection() + 1).ToString();
            text += "-";
            text += (GameManager.GetGameManager().GetChooseLevel() + 1).ToString();
            this.chooseLvtext.text = text;
        }

        /// <summary>
        /// Does nothing when handed the section already shown. Otherwise it shows one level button
        /// per entry in the section's levelList and binds each to the section index and level
        /// position, then resets them all and refreshes the label.
        /// </summary>
        public void ResetSection(GameObject section)
        {
            if (this.m_section == section) return;
            this.m_section = section;
            // A level chosen in another section is not this section's: Start waits for a new one.
            m_chooseLevel = null;
            SectionConfig config = this.m_section.GetComponent<SectionConfig>();
            for(int i = 0; i< config.levelList.Length;i++)
            {
                GameObject btn = this.levelBtnList[i];
                btn.SetActive(true);
                btn.GetComponent<UIButtonLevel>().SetButton(config.index, i);
            }
            ResetLevelButton();
            RefreshLevelName();
        }

        public void StartGame()
        {
            GameSound.GetIns().PlaySound(SoundDef.Btn_startGame);
            // The button sound plays on every press, but nothing else happens until ChooseLevel
            // has stored a level name.
            if(m_chooseLevel != null)
            {
                GameManager.GetGameManager().SetChooseLevelName(m_chooseLevel);
                int section = GameManager.GetGameManager().GetChooseSection(), level = GameManager.GetGameManager().GetChooseLevel();
                // The last argument is section * 5 + level, e.g. section 1, level 2 gives 7.
                AutoMapConfig.GetIns().ResetGame(GameMode.Level, section, level, section * 5 + level);
                GameManager.GetGameManager().gotoNextScene(m_chooseLevel);
            }
        }
    }
}
