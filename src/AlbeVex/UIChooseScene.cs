/*
 * Drives the character-selection screen. It builds one button per configured actor prefab.
 * Selecting an actor fills the stat bars, the star panel, the passive or unlock panel and the
 * try/play buttons, then records that actor as current in GameManager. Navigation between
 * sub-panels is a stack of UISTATE values in uistatelist; its top is mirrored into the Animator
 * integer "uistate", and basestate (ACTOR) is shown when the stack is empty. Awake sizes the bars,
 * builds the list and selects the saved hero; Start then pushes the base state to the Animator,
 * and Back either pops one panel or, with nothing stacked, loads StartScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace AlbeVex
{
    public class UIChooseScene : MonoBehaviour
    {
        public RectTransform actorbtnContent;
        public UIActorStars actorStars;
        public UIAttribute attribute;
        public UIActorPossive actorpossive;
        public UIUnlockActor unlockactor;
        public Button playbtn;
        public Button trybtn;
        public Image actorbtnModue;
        public Image skillIcon;
        public Text skillName;
        public Text skillDes;
        public Image hpBar;
        public Text hpValue;
        public Text hpDes;
        public Image atkBar;
        public Text atkValue;
        public Text atkDes;
        public Image aimBar;
        public Text aimValue;
        public Text aimDes;
        public Image spdBar;
        public Text spdValue;
        public Text spdDes;
        public GameObject actorcfobj;
        /// <summary>
        /// Wraps the actorlist array of actor prefabs. Every index used below points into that
        /// array and into actorBtnList, which is filled in the same order.
        /// </summary>
        private ActorConfig actorlist;
        private int basestate;
        /// <summary>
        /// Stack of opened panel states above the base; an empty list means the ACTOR panel is
        /// showing.
        /// </summary>
        private List<int> uistatelist;
        private Animator uianimator;
        private List<Image> actorBtnList;
        /// <summary>
        /// Full bar size as laid out in the scene, captured in Awake before the widths are zeroed.
        /// Each stat bar's target width is a fraction of its x.
        /// </summary>
        private Vector2 attBarValue;
        void Awake()
        {
            actorlist = actorcfobj.GetComponent<ActorConfig>();
            // The designed size is read before shrinking, so the bars start at zero width and the
            // first ChangeActor grows them to their values.
            attBarValue = hpBar.GetComponent<RectTransform>().sizeDelta;
            hpBar.GetComponent<RectTransform>().sizeDelta = new Vector2(0,attBarValue.y);
            atkBar.GetComponent<RectTransform>().sizeDelta = new Vector2(0, attBarValue.y);
            aimBar.GetComponent<RectTransform>().sizeDelta = new Vector2(0, attBarValue.y);
            spdBar.GetComponent<RectTransform>().sizeDelta = new Vector2(0, attBarValue.y);
            actorBtnList = new List<Image>();
            actorBtnList.Clear();
            basestate = (int)UISTATE.ACTOR;
            uianimator = GetComponent<Animator>();
            InitCharactorList();
            // Created after InitCharactorList, so the ChangeActor call made from there runs before
            // this stack exists.
            uistatelist = new List<int>();
        }
        void Start()
        {
            uianimator.SetInteger("uistate", basestate);
        }

        public void GotuUIChoose()
        {
            if (uistatelist.Count == 0) return;//return if current state is basestate
            // Clears every stacked panel at once rather than popping one, returning straight to
            // the base state.
            uistatelist.Clear();
            uianimator.SetInteger("uistate", (int)UISTATE.ACTOR);
        }
        public void GotuUIActorStar()
        {
            if (GetUIState() == (int)UISTATE.ACTORSTAR) return;//return if current state is "ACTORSTAR"
            uistatelist.Add((int)UISTATE.ACTORSTAR);
            uianimator.SetInteger("uistate", (int)UISTATE.ACTORSTAR);
        }

        public void GotuUIAttribute()
        {
            if (GetUIState() == (int)UISTATE.ATTRIBUTE) return;//return if current state is "ATTRIBUTE"
            uistatelist.Add((int)UISTATE.ATTRIBUTE);
            uianimator.SetInteger("uistate", (int)UISTATE.ATTRIBUTE);
        }
        public void GotuUIWeapon()
        {
            if (GetUIState() == (int)UISTATE.GWEAPON) return;//return if current state is "GWEAPON"
            uistatelist.Add((int)UISTATE.GWEAPON);
            uianimator.SetInteger("uistate", (int)UISTATE.GWEAPON);
        }
        public void GotuUIShop()
        {
            if (GetUIState() == (int)UISTATE.SHOP) return;//return if current state is "SHOP"
            uistatelist.Add((int)UISTATE.SHOP);
            uianimator.SetInteger("uistate", (int)UISTATE.SHOP);
        }
        /// <summary>
        /// Generic form of the Gotu methods: pushes any state unless it is already on top. A panel
        /// lower in the stack is pushed again rather than returned to.
        /// </summary>
        public void GotoUI(UISTATE uis)
        {
            if (GetUIState() == (int)uis) return;//return if current state is UIstate
            uistatelist.Add((int)uis);
            uianimator.SetInteger("uistate", (int)uis);
        }

        /// <summary>
        /// Removes the top state and shows the one beneath it, or basestate when the removed state
        /// was the last one. BackBtnPress checks that the stack is non-empty before calling this.
        /// </summary>
        public void PopUI()
        {
            if (uistatelist.Count > 1)
            {
                uistatelist.RemoveAt(uistatelist.Count - 1);
                uianimator.SetInteger("uistate", uistatelist[uistatelist.Count - 1]);
            }
            else
            {
                uistatelist.RemoveAt(uistatelist.Count - 1);
                uianimator.SetInteger("uistate", basestate);
            }
        }

        /// <summary>
        /// Top of the stack, or basestate when nothing is stacked; the Gotu methods compare against
        /// this to avoid pushing the same state twice in a row.
        /// </summary>
        public int GetUIState()
        {
            if (uistatelist.Count == 0) return basestate;
            return uistatelist[uistatelist.Count - 1];
        }
        /// <summary>
        /// Example: stack [ATTRIBUTE, SHOP] pops back to ATTRIBUTE, while an empty stack loads
        /// StartScene instead.
        /// </summary>
        public void BackBtnPress()
        {
            if (uistatelist.Count > 0){
                PopUI();
            }
            else{
                GameManager.GetGameManager().gotoNextScene("StartScene");
            }
        }
        public void PlayBtnSound()
        {
            GameSound.GetIns().PlaySound(SoundDef.Btn_click);
        }

        public void StartGame(bool trygame)
        {
            // The try flag is stored in GameManager before the scene load is started.
            GameManager.GetGameManager().SetIsTry(trygame);
            GameManager.GetGameManager().gotoNextScene("archor");
        }

        private void InitCharactorList()
        {
            // Content height = template row height × actor count, e.g. 120 × 5 = 600, so the
            // scroll area fits every generated button.
            actorbtnContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, actorbtnModue.GetComponent<RectTransform>().rect.height * actorlist.actorlist.Length);
            // Detaches the template from the content so it is not left among the generated rows;
            // the clones below are made from it.
            actorbtnModue.transform.SetParent(null);
            for(int i = 0; i < actorlist.actorlist.Length; i++)
            {
                Image actorbtn = Instantiate(actorbtnModue);
                actorbtn.sprite = actorlist.actorlist[i].GetComponent<Hero>().slashIcon;
                // SetParent keeps world scale by default, so the local scale is reset to 1 on the
                // next line.
                actorbtn.transform.SetParent(actorbtnContent);
                actorbtn.transform.localScale = new Vector3(1f, 1f, 1f);
                // Copy of i for the closure. A C# for-loop variable is shared across iterations,
                // so capturing i directly would give every button the final value.
                int index = i;
                actorbtn.GetComponent<Button>().onClick.AddListener(() => ChangeActor(index));
                actorBtnList.Add(actorbtn);
            }
            // Selects the actor whose actorID equals the saved hero. If none match, nothing is
            // selected and m_index stays 0; if several match, the last one wins.
            for(int i = 0; i < actorlist.actorlist.Length; i++)
            {
                if(GameManager.GetGameManager().GetCurrectHeroID() == actorlist.actorlist[i].GetComponent<Hero>().actorID)
                {
                    ChangeActor(i);
                }
            }
        }
        /// <summary>
        /// Index of the last actor passed to ChangeActor; ResetActor re-applies it to rebuild the
        /// panels for the same actor.
        /// </summary>
        int m_index;
        public void ResetActor()
        {
            ChangeActor(m_index);
        }
        public void ChangeActor(int index)
        {
            m_index = index;
            int actorstate = GameManager.GetGameManager().GetActorState(actorlist.actorlist[index].GetComponent<Hero>().actorID);
            // State 0 shows the unlock panel and hides the passive one; any other value does the
            // reverse.
            if (actorstate == 0)
            {
                unlockactor.gameObject.SetActive(true);
                unlockactor.SetActorInfor(actorlist, index);
                actorpossive.gameObject.SetActive(false);
            }
            else
            {
                actorpossive.gameObject.SetActive(true);
                unlockactor.gameObject.SetActive(false);
                actorpossive.SetActorPossive(actorlist.actorlist[index]);
            }
            SetAttribute(index);
            actorStars.SetActor(actorlist.actorlist[index]);
            SetTryAndPlay(actorlist.actorlist[index]);
            // Tweens the chosen button to white and every other button to 50% grey over 0.3 s.
            for(int i = 0; i < actorBtnList.Count; i++)
            {
                if(index == i)
                {
                    actorBtnList[i].DOColor(Color.white, 0.3f);
                }
                else
                {
                    actorBtnList[i].DOColor(new Color(0.5f, 0.5f, 0.5f, 1), 0.3f);
                }
            }
            // Done last, so GameManager's current hero ends up as the actor whose data was just
            // shown.
            GameManager.GetGameManager().SetCurrectHero(actorlist.actorlist[index].GetComponent<Hero>().actorID);
        }
        /// <summary>
        /// A state above 0 shows Play and hides Try; 0 or below shows Try instead.
        /// </summary>
        public void SetTryAndPlay(GameObject actor)
        {
            if (GameManager.GetGameManager().GetActorState(actor.GetComponent<Hero>().actorID) > 0)
            {
                trybtn.gameObject.SetActive(false);
                playbtn.gameObject.SetActive(true);
            }
            else
            {
                trybtn.gameObject.SetActive(true);
                playbtn.gameObject.SetActive(false);
            }
        }

        public void SetAttribute(int index)
        {
            // The value fields show the raw base attribute numbers, and the description labels are
            // set to fixed strings.
            hpValue.text = string.Empty+ actorlist.actorlist[index].GetComponent<Hero>().GetBaseAttribute(BuffType.Life);
            hpDes.text = "影响角色血量";
            atkValue.text = string.Empty + actorlist.actorlist[index].GetComponent<Hero>().GetBaseAttribute(BuffType.Attack);
            atkDes.text = "影响基础攻击力";
            aimValue.text = string.Empty + actorlist.actorlist[index].GetComponent<Hero>().GetBaseAttribute(BuffType.ShootSpeed);
            aimDes.text = "角色射击精准度";
            spdValue.text = string.Empty + actorlist.actorlist[index].GetComponent<Hero>().GetBaseAttribute(BuffType.Move);
            spdDes.text = "角色引动速度";

            Vector2 attbarsize = attBarValue;
            float duringtime = 0.5f;

            // Each bar's width is value ÷ cap × full width, with caps of 100 for Life, 10 for
            // Attack, 90 for ShootSpeed and 10 for Move. For example, Life 50 on a 300-wide bar
            // gives 150; values above the cap overflow the full width.
            attbarsize.x = actorlist.actorlist[index].GetComponent<Hero>().GetBaseAttribute(BuffType.Life) / 100f * attBarValue.x;
            // DOComplete jumps any running tween to its end first, so the sizeDelta read next is
            // the previous target rather than a mid-animation width.
            hpBar.GetComponent<RectTransform>().DOComplete();
            // Duration is the width change as a fraction of the full bar, so a full-width change
            // takes 1 s. For example, going from 150 to 240 on a 300 bar takes 0.3 s, and an
            // unchanged value gives 0.
            duringtime = Mathf.Abs(hpBar.GetComponent<RectTransform>().sizeDelta.x - attbarsize.x) / attBarValue.x;
            hpBar.GetComponent<RectTransform>().DOSizeDelta(attbarsize, duringtime);


            attbarsize.x = actorlist.actorlist[index].GetComponent<Hero>().GetBaseAttribute(BuffType.Attack) / 10f * attBarValue.x;
            atkBar.GetComponent<RectTransform>().DOComplete();
            duringtime = Mathf.Abs(atkBar.GetComponent<RectTransform>().sizeDelta.x - attbarsize.x) / attBarValue.x;
            atkBar.GetComponent<RectTransform>().DOSizeDelta(attbarsize, duringtime);

            attbarsize.x = actorlist.actorlist[index].GetComponent<Hero>().GetBaseAttribute(BuffType.ShootSpeed) / 90f * attBarValue.x;
            aimBar.GetComponent<RectTransform>().DOComplete();
            duringtime = Mathf.Abs(aimBar.GetComponent<RectTransform>().sizeDelta.x - attbarsize.x) / attBarValue.x;
            aimBar.GetComponent<RectTransform>().DOSizeDelta(attbarsize, duringtime);

            attbarsize.x = actorlist.actorlist[index].GetComponent<Hero>().GetBaseAttribute(BuffType.Move) / 10f * attBarValue.x;
            spdBar.GetComponent<RectTransform>().DOComplete();
            duringtime = Mathf.Abs(spdBar.GetComponent<RectTransform>().sizeDelta.x - attbarsize.x) / attBarValue.x;
            spdBar.GetComponent<RectTransform>().DOSizeDelta(attbarsize, duringtime);
        }
    }
}
