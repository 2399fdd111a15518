using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace AlbeVex
{
    /// <summary>
    /// In-game HUD: holds the widgets (joysticks, bars, buttons, banners), keeps the stack of
    /// pop-up panels opened over the game, and turns the panels' choices into director calls.
    /// </summary>
    public class UIGamePlay : MonoBehaviour
    {
        public Camera uicamera;
        public UIVirualJoy virualjoy;
        public UIEnterBar enterBar;
        public UIHeroBar heroBar;
        public UITextInfor textinfor;
        public UITutorial tutorialui;
        public UISwapGun swapBtn;
        public UISkillBar skillBar1;
        public UISkillBar skillbar2;
        public UISkillBar skillbar3;
        public UIBossLifeBar bosslifeBar;
        public UIGunMiniInfor gunMiniInfor;
        public Text gameLevel;
        public Text goldtext;
        public Text gemtext;
        public GameObject pausebtn;
        public Image transition;//转场遮罩
        public Image flashpic;//受击闪屏
        public Image buffpic;//buff计时
        public RectTransform infoboard;//伤害数字和小怪血条的父节点
        public UICollectItem collectItem;
        //prefebs
        public UIDamageText damagetext;
        public UIAttackLifeBar monsterLifeBar;
        public GameObject pauseui;
        public GameObject gameFinishui;
        public GameObject faildui;
        public GameObject continueui;
        public GameObject clearui;
        public GameObject dialogueui;
        public GameObject gemShopui;

        [HideInInspector]
        public GameObject hero;

        /// <summary>
        /// Open panels, the last one on top.
        /// </summary>
        private List<GameObject> m_uiList = new List<GameObject>();
        private Dictionary<GameObject, UIAttackLifeBar> m_lifeBarList = new Dictionary<GameObject, UIAttackLifeBar>();
        private GameMode m_gameMode;
        private float m_startTime;

        void Start()
        {
            RefreshGold();
        }

        public void SetHero(GameObject nh)
        {
            hero = nh;
            heroBar.SetHero(hero.GetComponent<Hero>());
            UILifeBar lifebar = GetComponentInChildren<UILifeBar>();
            lifebar.hero = hero;
            lifebar.SetLifeBar(hero.GetComponent<Hero>().GetActorAttribute(BuffType.Life, false), hero.GetComponent<Hero>().m_currectLife);
            SwapBtnShowCheck();
        }

        public void RefreshGold()
        {
            goldtext.text = string.Empty + GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gold);
            gemtext.text = string.Empty + GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem);
        }

        /// <summary>
        /// Starts the play clock of a run; the level label only shows outside the base.
        /// </summary>
        public void SetModeTime(GameMode mode, int group, int level)
        {
            m_gameMode = mode;
            m_startTime = Time.time;
            gameLevel.gameObject.SetActive(mode != GameMode.HeadMain);
            gameLevel.text = TextConfig.GetIns().GetText(349) + (mode == GameMode.Level ? group + "-" : "") + (level + 1);
        }

        /// <summary>
        /// Seconds of game time since SetModeTime, so paused time is not counted.
        /// </summary>
        public float GetPlayTime()
        {
            return Time.time - m_startTime;
        }

        /// <summary>
        /// Shows the swap button only with more than one equipped gun.
        /// </summary>
        public void SwapBtnShowCheck()
        {
            List<Weapon> equeplist = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            swapBtn.gameObject.SetActive(equeplist.Count > 1);
            if (equeplist.Count > 0)
            {
                swapBtn.ResetIcon();
            }
            gunMiniInfor.SetInforColor();
        }

        #region 暂停和退出
        public void ShowPauseBtn()
        {
            pausebtn.SetActive(true);
        }

        public void HidePauseBtn()
        {
            pausebtn.SetActive(false);
        }

        /// <summary>
        /// Pause button hook: stops game time and opens the pause panel.
        /// </summary>
        public void GamePause()
        {
            Time.timeScale = 0;
            PushUI(pauseui);
        }

        public void GameResume()
        {
            Time.timeScale = 1;
        }

        /// <summary>
        /// Leaves the run for the base; exittype is the base position to land on (0 base, 1 level
        /// choose, 3 weapon upgrade, 4 attribute upgrade, 5 challenge).
        /// </summary>
        public void GameExit(int exittype)
        {
            Time.timeScale = 1;
            AutoGameControl.GetIns().actDirector.SendMessage("GotoHeadquatersByPos", exittype);
        }

        /// <summary>
        /// The finish screen is closed: back to the base, at the level choose.
        /// </summary>
        public void GameFinish()
        {
            Time.timeScale = 1;
            AutoGameControl.GetIns().actDirector.SendMessage("GotoNextLevel");
        }

        public void GotoStartScreen()
        {
            Time.timeScale = 1;
            GameManager.GetGameManager().gotoNextScene("StartScene");
        }
        #endregion

        #region 界面栈
        /// <summary>
        /// Opens a copy of the panel prefab on top of the others and plays its show animation.
        /// </summary>
        public GameObject PushUI(GameObject uiprefeb)
        {
            GameObject ui = Instantiate(uiprefeb, transform, false);
            m_uiList.Add(ui);
            ui.SendMessage("PlayShow", SendMessageOptions.DontRequireReceiver);
            return ui;
        }

        /// <summary>
        /// Takes the panel off the stack at once; it is destroyed when its hide animation ends.
        /// </summary>
        public void RemoveUI(GameObject ui)
        {
            m_uiList.Remove(ui);
            ui.SendMessage("PlayHideRemove", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// The top panel, or null when none is open.
        /// </summary>
        public GameObject GetTopUI()
        {
            m_uiList.RemoveAll(ui => ui == null);
            if (m_uiList.Count > 0)
            {
                return m_uiList[m_uiList.Count - 1];
            }
            return null;
        }

        public GameObject ShowDialugueUI()
        {
            return PushUI(dialogueui);
        }

        /// <summary>
        /// Opened when the player is short of money.
        /// </summary>
        public void ShowGemShop()
        {
            PushUI(gemShopui);
        }

        public void ShowGameFinish()
        {
            HideUITransition();
            PushUI(gameFinishui);
        }

        public void ShowGameOver()
        {
            PushUI(faildui);
        }

        /// <summary>
        /// After the hero falls: the revive offer pauses the game while revives are left,
        /// otherwise the failed screen shows.
        /// </summary>
        public void ShowContinue(float delay)
        {
            StartCoroutine("PlayShowContinue", delay);
        }

        IEnumerator PlayShowContinue(float delay)
        {
            yield return new WaitForSeconds(delay);
            if (AutoMapConfig.GetIns().ReviveTime > 0)
            {
                Time.timeScale = 0;
                PushUI(continueui);
            }
            else
            {
                ShowGameOver();
            }
        }

        /// <summary>
        /// The room-clear banner removes itself.
        /// </summary>
        public GameObject ShowClearUI()
        {
            return Instantiate(clearui, transform, false);
        }
        #endregion

        #region 转场和提示
        public void ShowUITransition()
        {
            transition.gameObject.SetActive(true);
            transition.DOKill();
            transition.color = new Color(0, 0, 0, 0);
            transition.DOColor(Color.black, 0.3f).SetUpdate(true);
        }

        public void HideUITransition()
        {
            transition.DOKill();
            transition.DOColor(new Color(0, 0, 0, 0), 0.3f).SetUpdate(true).OnComplete(() => { transition.gameObject.SetActive(false); });
        }

        public void ShowDamageText(GameObject target, DamageData damage)
        {
            UIDamageText dt = Instantiate(damagetext, infoboard, false);
            dt.gameObject.SetActive(true);
            dt.ShowDamageText(target, damage);
        }

        /// <summary>
        /// One bar per monster: a new hit on a monster whose bar still shows moves that bar.
        /// </summary>
        public void ShowMonsterLifeBar(GameObject target, float oldlife, float newlife)
        {
            UIAttackLifeBar bar;
            if (!m_lifeBarList.TryGetValue(target, out bar) || bar == null)
            {
                List<GameObject> deadlist = new List<GameObject>();
                foreach (KeyValuePair<GameObject, UIAttackLifeBar> kv in m_lifeBarList)
                {
                    if (kv.Key == null || kv.Value == null)
                    {
                        deadlist.Add(kv.Key);
                    }
                }
                foreach (GameObject key in deadlist)
                {
                    m_lifeBarList.Remove(key);
                }
                bar = Instantiate(monsterLifeBar, infoboard, false);
                bar.gameObject.SetActive(true);
                bar.Init(target, oldlife);
                m_lifeBarList[target] = bar;
            }
            bar.ShowBar(newlife);
        }

        /// <summary>
        /// Shows a buff (its icon, if any) whose timer runs down over time.
        /// </summary>
        public void ShowBuff(GameObject target, Sprite icon, float time)
        {
            if (icon != null)
            {
                buffpic.sprite = icon;
            }
            buffpic.DOKill();
            buffpic.gameObject.SetActive(true);
            buffpic.fillAmount = 1;
            buffpic.DOFillAmount(0, time).OnComplete(() => { buffpic.gameObject.SetActive(false); });
        }

        public void FlashScreen(Color color, float time)
        {
            flashpic.DOKill();
            flashpic.gameObject.SetActive(true);
            flashpic.color = new Color(color.r, color.g, color.b, 0.5f);
            flashpic.DOColor(new Color(color.r, color.g, color.b, 0), time).OnComplete(() => { flashpic.gameObject.SetActive(false); });
        }
        #endregion
    }
}
