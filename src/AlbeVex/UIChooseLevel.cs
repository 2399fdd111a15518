/*
 * Runs the story-mode level picker. The player browses sections, picks a level within one, and
 * starts it with the current hero and equipped weapons. Each section's star total is summed from
 * per-level bit masks; it fills a star panel and unlocks a one-time gold reward at 15 stars. Awake
 * opens on the section and level from GameManager's clear progress. ResetLevelData redraws after
 * any section change or reward claim, while LevelButtonClick only moves the highlight.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;


namespace AlbeVex
{
    public class UIChooseLevel : MonoBehaviour
    {
        public RectTransform board;
        public Button startgameBtn;
        public Button upgradeBtn;
        public Button attributeBtn;
        public Text actorName;
        public Image actorIcon;
        public UIStartGunMini gunmode;
        public Text sectionName;
        public Button leftBtn;
        public Button rightBtn;
        public UIButtonLevel[] levelList;
        //UI
        public GameObject upgradeWeaponui;
        public GameObject attributeui;
        public Transform starspanle;
        public Button rewardbtn;
        public Text rewarded;
        public Text goldRewardText;
        /// <summary>
        /// Chosen level index within the section; it is not reset when the section changes, so
        /// StartGame pairs it with whichever section is shown.
        /// </summary>
        private int m_chooseLevel;
        private int m_chooseGroup;
        private Vector2 m_boardbase;
        private void Awake()
        {
            m_boardbase = board.anchoredPosition;
            m_chooseGroup = GameManager.GetGameManager().GetClearSection();
            m_chooseLevel = GameManager.GetGameManager().GetClearLevel(m_chooseGroup);
            ResetActorData();
            ResetLevelData();
            LevelButtonClick(m_chooseLevel);
        }


        /// <summary>
        /// Places one copy of the hidden weapon template for each equipped weapon, spaced 160 apart
        /// and centred on the template; two weapons land at -80 and +80.
        /// </summary>
        private void ResetActorData()
        {
            actorIcon.sprite = AutoGameControl.GetIns().currectHero.slashIcon;
            actorName.text = TextConfig.GetIns().GetText(AutoGameControl.GetIns().currectHero.heroname);

            gunmode.gameObject.SetActive(false);
            List<Weapon> ep = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            Vector2 vos = gunmode.GetComponent<RectTransform>().anchoredPosition - new Vector2((ep.Count * 80) - 80, 0);
            for (int i = 0; i < ep.Count; i++)
            {
                UIStartGunMini gun = Instantiate(gunmode, gunmode.transform.parent, false);
                gun.gameObject.SetActive(true);
                gun.SetWeapon(ep[i]);
                gun.GetComponent<RectTransform>().anchoredPosition = vos + new Vector2(i * 160, 0);
            }
        }

        private void ResetLevelData()
        {
            leftBtn.gameObject.SetActive(true);
            rightBtn.gameObject.SetActive(true);
            if (m_chooseGroup == 0)
            {
                leftBtn.gameObject.SetActive(false);
            }

            if (m_chooseGroup >= LevelConfig.GetIns().sectionlist.Length - 1)
            {
                rightBtn.gameObject.SetActive(false);
            }

            sectionName.text = TextConfig.GetIns().GetText(373) + (m_chooseGroup + 1);

            // levelList is indexed by level number, so it needs at least as many buttons as the
            // section has levels.
            for (int i = 0; i < LevelConfig.GetIns().sectionlist[m_chooseGroup].levelList.Length; i++)
            {
                levelList[i].SetButton(m_chooseGroup, i);
            }
            int starnum = 0;
            for (int i = 0; i < LevelConfig.GetIns().sectionlist[m_chooseGroup].levelList.Length; i++)
            {
                // Each level's stars are stored as the bits 1, 2 and 4; a value of 5 (binary 101)
                // counts as two stars, and a level with all three stars holds 7.
                int num = GameManager.GetGameManager().GetLevelStars(m_chooseGroup, i);
                int[] starintlist = new int[] { 1, 2, 4 };
                for (int j = 0; j < 3; j++)
                {
                    if ((num & starintlist[j]) > 0)
                    {
                        starnum++;
                    }
                }
            }
            goldRewardText.text = "x" + LevelConfig.GetIns().sectionlist[m_chooseGroup].goldReward;
            // Lights the first starnum slots of the star panel and clears the rest.
            for (int i = 0; i < starspanle.childCount; i++)
            {
                if (i < starnum)
                {
                    starspanle.GetChild(i).GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    starspanle.GetChild(i).GetChild(0).gameObject.SetActive(false);
                }
            }

            // Fifteen stars unlock the reward; a stored section reward of 0 means unclaimed, and
            // any other value shows the rewarded label instead of the button.
            if (starnum >= 15)
            {
                rewardbtn.interactable = true;
                if (GameManager.GetGameManager().GetSectionReward(m_chooseGroup) == 0)
                {
                    rewardbtn.gameObject.SetActive(true);
                    rewarded.gameObject.SetActive(false);
                }
                else
                {
                    rewardbtn.gameObject.SetActive(false);
                    rewarded.gameObject.SetActive(true);
                }
            }
            else
            {
                rewarded.gameObject.SetActive(false);
                rewardbtn.gameObject.SetActive(true);
                rewardbtn.interactable = false;
            }
        }
        public void SectionReward()
        {
            // Marks the section as claimed before paying out, then redraws so that the rewarded
            // label replaces the button.
            GameManager.GetGameManager().SetSectionReward(m_chooseGroup, 1);
            int value = LevelConfig.GetIns().sectionlist[m_chooseGroup].goldReward;
            GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gold, value);
            TrackingManager.GetIns().GetGold(value, "section_reward");
            AutoGameControl.GetIns().uigame.RefreshGold();
            ResetLevelData();
        }

        /// <summary>
        /// Highlights the button whose m_level equals the chosen level and clears all the others;
        /// it does not redraw the section.
        /// </summary>
        public void LevelButtonClick(int level)
        {
            m_chooseLevel = level;
            for (int i = 0; i < levelList.Length; i++)
            {
                if (m_chooseLevel == levelList[i].m_level)
                {
                    levelList[i].SetChooseButton(true);
                }
                else
                {
                    levelList[i].SetChooseButton(false);
                }
            }
        }

        /// <summary>
        /// Steps one section at a time within bounds and redraws; at either end the index stays
        /// where it is.
        /// </summary>
        public void AddSection()
        {
            if (m_chooseGroup < LevelConfig.GetIns().sectionlist.Length - 1)
            {
                m_chooseGroup += 1;
            }
            ResetLevelData();
        }
        public void DecSection()
        {
            if (m_chooseGroup > 0)
            {
                m_chooseGroup -= 1;
            }
            ResetLevelData();
        }


        public void StartGame()
        {
            AutoGameControl.GetIns().uigame.ShowUITransition();
            AutoGameControl.GetIns().headquarter.StartLevel(m_chooseGroup, m_chooseLevel);
            CloseUI();
        }
        public void CloseUI()
        {
            AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
        }

        public void OpenUpgradeUI()
        {
            AutoGameControl.GetIns().uigame.PushUI(upgradeWeaponui);

        }
        public void OpenAttributeUI()
        {
            AutoGameControl.GetIns().uigame.PushUI(attributeui);

        }
    }

}
