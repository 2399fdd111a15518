/*
 * Drives the daily challenge screen. It shows the current hero and equipped weapons, a row of
 * level markers for one group of challenge levels, and a gold and gem reward for each group.
 * Progress comes from GameManager as a current level and a count of claimed group rewards. Awake
 * reads both and draws the view, then checks whether the stored challenge day has passed and, if
 * so, zeroes the level, the reward count and the group. ResetLevelData redraws everything from
 * m_chooseLevel, m_chooseGroup and m_rewardindex, so each method that changes them calls it
 * afterwards, while a coroutine keeps a countdown to the next daily reset on screen.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;


namespace AlbeVex
{

    public class UIChalengeMode : MonoBehaviour
    {
        public RectTransform board;
        public Button startgameBtn;
        public Button upgradeBtn;
        public Button attributeBtn;
        public Text actorName;
        public Image actorIcon;
        public Button resetBtn;
        public Text resetTime;
        public Text currectleveltext;
        public Text maxLeveltext;
        public UIStartGunMini gunmode;
        public Text sectionName;
        public Button leftBtn;
        public Button rightBtn;
        public Button rewardBtn;
        public Text rewardgemtext;
        public Text rewardgoldtext;
        public Image rewardgem;
        public Image rewardgold;
        public GameObject rewardedpic;

        public Image[] levelpoint;

        //UI
        public GameObject upgradeWeaponui;
        public GameObject attributeui;
        public GameObject buygunui;

        /// <summary>
        /// Current zero-based challenge level; the label shows it plus one, and StartGame passes it
        /// unchanged to the headquarter.
        /// </summary>
        private int m_chooseLevel;
        /// <summary>
        /// Index of the group of levels being viewed, kept between 0 and maxRound - 1 by AddRound
        /// and DecRound.
        /// </summary>
        private int m_chooseGroup;
        /// <summary>
        /// Number of group rewards already claimed; groups with an index below it are drawn as
        /// rewarded.
        /// </summary>
        private int m_rewardindex;
        private Vector2 m_boardbase;
        private int m_rewardgold;
        private int m_rewardgem;

        private void Awake()
        {
            m_boardbase = board.anchoredPosition;
            m_chooseLevel = GameManager.GetGameManager().GetChallengeModeLevel();
            m_rewardindex = GameManager.GetGameManager().GetChallengeRewardIndex();
            // The view opens on the first group whose reward is still unclaimed, or on the last
            // group once every reward is claimed.
            m_chooseGroup = Mathf.Min(m_rewardindex, ChallengeConfig.GetIns().maxRound - 1);
            ResetActorData();
            ResetLevelData();

            // Runs after the first draw, so when it resets progress it redraws the view itself.
            DateResetCheck();
            StartCoroutine("ResetTimeTick");
        }

        /// <summary>
        /// Compares only the date parts of the stored challenge time and the local clock, so the
        /// reset fires on the first check made on any later calendar day.
        /// </summary>
        void DateResetCheck()
        {
            DateTime dt = GameManager.GetGameManager().GetTimeByType(TimeType.ChallengeMode);
            if (DateTime.Now.Date != dt.Date)
            {
                m_chooseLevel = 0;
                GameManager.GetGameManager().SetChallengeModeLevel(0);
                m_rewardindex = 0;

                GameManager.GetGameManager().SetChallengeRewardIndex(0);
                m_chooseGroup = 0;

                GameManager.GetGameManager().ReSetChallengeModeGroup(GameManager.GetGameManager().GetChallengeModeGroup());
                // Restamping the stored time makes later checks on the same day compare equal and
                // skip the reset.
                GameManager.GetGameManager().ResetTimeByType(TimeType.ChallengeMode);
                ResetLevelData();
            }
        }

        IEnumerator ResetTimeTick()
        {
            while (true)
            {
                DateTime dt = GameManager.GetGameManager().GetTimeByType(TimeType.ChallengeMode);

                // Ticks are 100-nanosecond units, so dividing the gap to the midnight after the
                // stored date by 10,000,000 gives whole seconds.
                long scd = dt.Date.AddDays(1).Ticks - DateTime.Now.Ticks;
                scd /= 10000000;
                if (scd > 0)
                {
                    // Example: 3725 seconds gives 3725 / 3600 = 01 hours, 3725 % 3600 / 60 = 02
                    // minutes and 3725 % 60 = 05 seconds, shown as 01:02:05.
                    resetTime.text = string.Empty + (scd / 3600).ToString("D2") + ":" + (scd % 3600 / 60).ToString("D2") + ":" + (scd % 3600 % 60).ToString("D2");
                }
                else
                {
                    resetTime.text = "00:00:00";
                }

                yield return new WaitForSeconds(0.3f);
            }
        }

        private void ResetActorData()
        {
            actorIcon.sprite = AutoGameControl.GetIns().currectHero.slashIcon;
            actorName.text = TextConfig.GetIns().GetText(AutoGameControl.GetIns().currectHero.heroname);

            gunmode.gameObject.SetActive(false);
            List<Weapon> ep = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            // Shifts the template left by (count - 1) * 80 so that copies spaced 160 apart are
            // centred on it; with three weapons they land at -160, 0 and +160.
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
            currectleveltext.text = TextConfig.GetIns().GetText(371) + (m_chooseLevel + 1);
            maxLeveltext.text = TextConfig.GetIns().GetText(372) + (ChallengeConfig.GetIns().maxRound * ChallengeConfig.GetIns().roundLenth);


            // Marker i stands for level roundLenth * group + i. Example: with roundLenth 5, group
            // 1 and level 7, the markers for 5 and 6 show child 0 (passed), marker 7 shows child 1
            // (current), and 8 and 9 show neither.
            int minlevel = ChallengeConfig.GetIns().roundLenth * m_chooseGroup;
            for (int i = 0; i < levelpoint.Length; i++)
            {
                if (minlevel < m_chooseLevel)
                {
                    levelpoint[i].transform.GetChild(1).gameObject.SetActive(false);
                    levelpoint[i].transform.GetChild(0).gameObject.SetActive(true);
                }
                else if (minlevel == m_chooseLevel)
                {
                    levelpoint[i].transform.GetChild(1).gameObject.SetActive(true);
                    levelpoint[i].transform.GetChild(0).gameObject.SetActive(false);
                }
                else
                {
                    levelpoint[i].transform.GetChild(1).gameObject.SetActive(false);
                    levelpoint[i].transform.GetChild(0).gameObject.SetActive(false);
                }
                minlevel++;
            }

            if (m_chooseGroup < m_rewardindex)
            {
                rewardBtn.gameObject.SetActive(false);
                rewardedpic.gameObject.SetActive(true);
                rewardBtn.interactable = false;
            }
            else
            {
                rewardBtn.gameObject.SetActive(true);
                rewardedpic.gameObject.SetActive(false);
                // After the loop minlevel is one past the last marker's level, so the reward
                // unlocks only once the current level has moved beyond every marker; five markers
                // starting at 5 need level 10 or higher.
                if (minlevel > m_chooseLevel)
                {
                    rewardBtn.interactable = false;
                }
                else
                {
                    rewardBtn.interactable = true;
                }
            }

            leftBtn.gameObject.SetActive(true);
            rightBtn.gameObject.SetActive(true);
            if (m_chooseGroup <= 0)
            {
                leftBtn.gameObject.SetActive(false);
            }

            if (m_chooseGroup >= ChallengeConfig.GetIns().maxRound - 1)
            {
                rightBtn.gameObject.SetActive(false);
            }
            // While a reward can be claimed the right arrow stays hidden, so the player claims it
            // before moving on to the next group.
            if (rewardBtn.interactable)
            {
                rightBtn.gameObject.SetActive(false);
            }

            sectionName.text = TextConfig.GetIns().GetText(373) + (m_chooseGroup + 1);
            // Both reward lists are indexed by group, so each needs an entry for every one of the
            // maxRound groups.
            m_rewardgold = ChallengeConfig.GetIns().goldRewardlist[m_chooseGroup];
            m_rewardgem = ChallengeConfig.GetIns().gemRewardlist[m_chooseGroup];

            rewardgoldtext.text = "x" + m_rewardgold;
            rewardgemtext.text = "x" + m_rewardgem;
            rewardgold.gameObject.SetActive(true);
            rewardgem.gameObject.SetActive(true);
        }

        public void AddRound()
        {
            m_chooseGroup += 1;
            if (m_chooseGroup > ChallengeConfig.GetIns().maxRound - 1)
            {
                m_chooseGroup = ChallengeConfig.GetIns().maxRound - 1;
            }
            ResetLevelData();
        }
        public void DecRound()
        {
            m_chooseGroup -= 1;
            if (m_chooseGroup < 0)
            {
                m_chooseGroup = 0;
            }
            ResetLevelData();
        }

        /// <summary>
        /// Pays each currency only when its amount is positive and records it for tracking. It then
        /// stores the raised reward count before AddRound moves to the next group and redraws. On
        /// the last group AddRound stays clamped, and the redraw shows that group as rewarded.
        /// </summary>
        public void GetReward()
        {
            if (m_rewardgold > 0)
            {
                GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gold, m_rewardgold);
                TrackingManager.GetIns().GetGold(m_rewardgold, "Challenge_reward");
            }
            if (m_rewardgem > 0)
            {
                GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gem, m_rewardgem);
                TrackingManager.GetIns().GetGem(m_rewardgem, "Challenge_reward");
            }
            AutoGameControl.GetIns().uigame.RefreshGold();
            m_rewardindex += 1;
            GameManager.GetGameManager().SetChallengeRewardIndex(m_rewardindex);
            AddRound();
        }

        public void StartGame()
        {
            AutoGameControl.GetIns().uigame.ShowUITransition();
            AutoGameControl.GetIns().headquarter.StartChalenge(m_chooseLevel);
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
