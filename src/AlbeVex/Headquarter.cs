/*
 * Drives the headquarters scene. Awake registers this object's camera, UI and loot root with the
 * AutoGameControl singleton. The Start coroutine shows the building modules the tutorial step has
 * unlocked, spawns the hero at a load position and opens the NPC UI of the module whose index
 * matches that position. The tutorial step number decides both which modules are visible
 * (GetModuleShow) and which tutorial trigger is created (GetTutorialByStep). StartLevel and
 * StartChalenge reset AutoMapConfig and run PlayStartLevel, which hides the hero behind an exit
 * effect and loads the level or challenge scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data;

namespace AlbeVex
{
    public class Headquarter : MonoBehaviour
    {
        public VirtualCamera heroCamera;
        public GameObject lightgroup;
        public UIGamePlay uigame;
        public Transform loottrans;


        public HeroLoader heroLoader;

        public UICreatTrigger levelmodeTrigger;
        public UICreatTrigger wujinmodeTrigger;
        public HeadQuarterModule[] mapModuleList;
        public Transform[] loadposlist;
        //引导相关function
        public GameObject[] actorlist;
        public GameObject dialogueList;
        private void Awake()
        {
            GameManager.GetGameManager().SetTryHero(null);
            AutoGameControl.GetIns().headquarter = this;
            AutoGameControl.GetIns().heroCamera = heroCamera;
            AutoGameControl.GetIns().uigame = uigame;
            // Clearing actDirector here pairs with LevelDirector, which sets it to its own
            // GameObject inside level scenes.
            AutoGameControl.GetIns().actDirector = null;
            AutoGameControl.GetIns().lootTrans = loottrans;
            AutoGameControl.GetIns().uigame.HidePauseBtn();
            // The nav mesh builder tracks this transform. updateWeight is set to 1 here and again
            // in LoadHero once the modules are shown.
            GetComponent<LocalNavMeshBuilder>().m_Tracked = transform;
            LocalNavMeshBuilder.updateWeight = 1;
            AutoGameControl.GetIns().uigame.SetModeTime(GameMode.HeadMain, 0, 0);
            // Hides the actor model that matches the hero currently in use, so the same character
            // is not shown twice.
            SetActorShow(GameManager.GetGameManager().GetCurrectHeroID());
        }
        void Start()
        {
            StartCoroutine("LoadHero");
        }
        IEnumerator LoadHero()
        {
            // HeadPosIndex is stored by LevelDirector.PlayGoToHeadquaters before it changes scene.
            // It picks both the spawn point and the module whose UI opens.
            int index = AutoMapConfig.GetIns().HeadPosIndex;
            TutorialStep ts = GetTutorialByStep(GameManager.GetGameManager().GetTutoriolStep());
            // During any tutorial step other than Null, MoveToLevel or UpgradeInLevelUI, the hero
            // is forced to load point 0. For example, step 3 (Shop) uses index 0, while step 4
            // (MoveToLevel) keeps the stored index.
            if (ts != TutorialStep.Null && ts != TutorialStep.MoveToLevel && ts != TutorialStep.UpgradeInLevelUI)
            {
                index = 0;
            }
            Vector3 pos = loadposlist[index].position;
            HeroLoader hl = GameObject.Instantiate(heroLoader, pos, new Quaternion());
            // The loader's hero stays hidden while modules are set up and the spawn effect plays.
            hl.hero.SetActive(false);
            // ShowHeadquarter returns 0, so this wait holds no animation time.
            float shoroomtime = ShowHeadquarter();
            yield return new WaitForSeconds(shoroomtime);
            LocalNavMeshBuilder.updateWeight = 1;
            GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transIn, pos + new Vector3(0, 0.1f, 0), new Quaternion());
            GameObject.Destroy(eff, 2.0f);
            yield return new WaitForSeconds(0.5f);
            // The hero is detached while keeping its world position, moved to the load point, and
            // activated before its NavMeshAgent is enabled.
            AutoGameControl.GetIns().currectHero.transform.SetParent(null, true);
            AutoGameControl.GetIns().currectHero.transform.position = pos;
            AutoGameControl.GetIns().currectHero.gameObject.SetActive(true);
            AutoGameControl.GetIns().currectHero.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            yield return new WaitForSeconds(0.5f);
            // Runs half a second after the hero appears, so the UI opens once the hero is visible.
            OpenUIByIndex(index);
        }
        IEnumerator PlayStartLevel()
        {
            AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
            AutoGameControl.GetIns().uigame.HideUITransition();
            yield return new WaitForSeconds(0.9f);
            GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transOut, AutoGameControl.GetIns().currectHero.transform.position + new Vector3(0, 0.1f, 0), new Quaternion());
            GameObject.Destroy(eff, 2.0f);
            yield return new WaitForSeconds(0.5f);
            AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);
            yield return new WaitForSeconds(1);
            // Any other game mode loads no scene here.
            if (AutoMapConfig.GetIns().GameMode == GameMode.Level)
            {
                // The scene comes from the section list by group and level. The tracking name
                // follows the same indices, so group 1, level 2 gives "level_1_2".
                string sceneName = LevelConfig.GetIns().sectionlist[AutoMapConfig.GetIns().GameGroup].levelList[AutoMapConfig.GetIns().GameLevel];
                GameManager.GetGameManager().gotoNextScene(sceneName);
                TrackingManager.GetIns().StartLevel("level_" + AutoMapConfig.GetIns().GameGroup + "_" + AutoMapConfig.GetIns().GameLevel);
            }
            else if (AutoMapConfig.GetIns().GameMode == GameMode.Challenge)
            {
                GameManager.GetGameManager().gotoNextScene(AutoMapConfig.GetIns().currectRoomConfig.sceneName);
                TrackingManager.GetIns().StartLevel("Challenge");
            }
        }
        public void StartLevel(int group, int level)
        {
            // The last argument flattens group and level, five per group. For example, group 2,
            // level 3 gives 2 * 5 + 3 = 13.
            AutoMapConfig.GetIns().ResetGame(GameMode.Level, group, level, group * 5 + level);
            StartCoroutine("PlayStartLevel");
        }
        public void StartChalenge(int level)
        {
            // The group advances by one for every ten challenge levels and wraps into 0 to 4. For
            // example, base group 3 at level 25 gives 3 + 2 = 5, then 5 % 5 = 0.
            int ingroup = GameManager.GetGameManager().GetChallengeModeGroup() + (level / 10);
            ingroup = ingroup % 5;
            AutoMapConfig.GetIns().ResetGame(GameMode.Challenge, ingroup, level, level);
            StartCoroutine("PlayStartLevel");
        }
        public Vector3 GetLoadPosByType(int type)
        {
            // An out-of-range type returns the zero vector rather than failing.
            Vector3 outpos = new Vector3();
            if (type >= 0 && type < loadposlist.Length)
            {
                outpos = loadposlist[type].position;
            }
            return outpos;
        }
        public Transform GetLoadTransform(int type)
        {
            if (type >= 0 && type < loadposlist.Length)
            {
                return loadposlist[type];
            }
            return null;
        }
        /// <summary>
        /// 显示基地
        /// </summary>
        /// <returns>动画持续时间</returns>
        public float ShowHeadquarter()
        {
            // No animation is played here: each module is switched on or off at once, so the
            // returned time stays 0.
            float flytime = 0f;
            int tutorialstep = GameManager.GetGameManager().GetTutoriolStep();
            for (int i = 0; i < mapModuleList.Length; i++)
            {
                if (GetModuleShow(i, tutorialstep))
                {
                    // ShowModule activates the module's NPCs before the module object itself is
                    // activated. The hide branch deactivates both.
                    mapModuleList[i].ShowModule();
                    mapModuleList[i].gameObject.SetActive(true);
                }
                else
                {
                    mapModuleList[i].HideModule();
                    mapModuleList[i].gameObject.SetActive(false);
                }
            }
            // Runs after module visibility is settled, creating the trigger for the current
            // tutorial step, if any.
            InitTutorialTrigger();
            return flytime;
        }
        /// <summary>
        /// 创建新手引导的trigger并进入引导
        /// </summary>
        public void InitTutorialTrigger()
        {
            int tutorialstep = GameManager.GetGameManager().GetTutoriolStep();
            TutorialStep ongoing = GetTutorialByStep(tutorialstep);
            if (ongoing != TutorialStep.Null)
            {
                // Each call adds a new trigger object, so calling this twice creates two triggers.
                // The 100-unit box centred on the headquarters covers the area around it.
                GameObject trighero = new GameObject("tutorialTrigger");
                trighero.layer = LayerMask.NameToLayer("Trigger");
                BoxCollider bc = trighero.AddComponent<BoxCollider>();
                bc.isTrigger = true;
                trighero.GetComponent<BoxCollider>().center = new Vector3();
                trighero.GetComponent<BoxCollider>().size = new Vector3(100, 100, 100);
                trighero.transform.position = transform.position;
                AutoTutorialTrigger att = trighero.AddComponent<AutoTutorialTrigger>();
                att.tstep = ongoing;
                att.dialogue = dialogueList;
                att.actioninfor = null;
            }
        }

        public int GetModuleIndexByTutorial(int tutorialstep)
        {
            // Maps a tutorial step to the module it concerns, or -1 for other steps. Step 8 points
            // back to module 1, the same module as step 1.
            int index = -1;
            switch (tutorialstep)
            {
                case 1://解锁关卡完成
                    index = 1;
                    break;
                case 3://商店完成
                    index = 2;
                    break;
                case 5://武器升级完成
                    index = 3;
                    break;
                case 7://属性升级完成
                    index = 4;
                    break;
                case 8://升级引导进行中
                    index = 1;
                    break;
                case 10://解锁副本
                    index = 5;
                    break;
                case 11://抽武器
                    index = 6;
                    break;
                case 12://看电视
                    index = 7;
                    break;
                default:
                    index = -1;
                    break;
            }
            return index;
        }
        /// <summary>
        /// 获取模型是否出现
        /// </summary>
        public bool GetModuleShow(int moduleindex, int tutorialstep)
        {
            // A module appears only once the step has passed the one that unlocks it. Step 4 shows
            // modules 0, 1 and 2, and module 5 appears only from step 11. Module 0 and any index
            // above 7 are always shown.
            switch (moduleindex)
            {
                case 0:
                    return true;
                case 1:
                    if (tutorialstep > 1)
                        return true;
                    break;
                case 2:
                    if (tutorialstep > 3)
                        return true;
                    break;
                case 3:
                    if (tutorialstep > 5)
                        return true;
                    break;
                case 4:
                    if (tutorialstep > 7)
                        return true;
                    break;
                case 5:
                    if (tutorialstep > 10)
                        return true;
                    break;
                case 6:
                    if (tutorialstep > 11)
                        return true;
                    break;
                case 7:
                    if (tutorialstep > 12)
                        return true;
                    break;
                default:
                    return true;
            }
            return false;
        }
        public TutorialStep GetTutorialByStep(int step)
        {
            // Steps 2, 4 and 6 all map to MoveToLevel. Step 9, step 0 and steps above 12 give
            // Null, so no tutorial trigger is created for them.
            TutorialStep outst = TutorialStep.Null;
            switch (step)
            {
                case 2:
                case 4:
                case 6:
                    outst = TutorialStep.MoveToLevel;
                    break;
                case 8:
                    outst = TutorialStep.UpgradeInLevelUI;
                    break;
                case 1:
                    outst = TutorialStep.UnlockLevel;
                    break;
                case 3:
                    outst = TutorialStep.Shop;
                    break;
                case 5:
                    outst = TutorialStep.WeaponUpdate;
                    break;
                case 7:
                    outst = TutorialStep.AttributeUpdate;
                    break;
                case 10:
                    outst = TutorialStep.UnlockDungeons;
                    break;
                case 11:
                    outst = TutorialStep.Lottery;
                    break;
                case 12:
                    outst = TutorialStep.WathcTV;
                    break;
                default:
                    outst = TutorialStep.Null;
                    break;
            }
            return outst;
        }
        public float PlayShowModule(int i, Vector3 startpos)
        {
            // Returns 0 for an invalid index so callers can wait on the result without checking.
            if (i >= 0 && i < mapModuleList.Length)
            {
                return mapModuleList[i].PlayPlaneShow(startpos);
            }
            return 0f;
        }
        public void PlayShowModuleNpc(int i)
        {
            if (i >= 0 && i < mapModuleList.Length)
            {
                mapModuleList[i].PlayNpcShow();
            }
        }
        public void OpenUIByIndex(int index)
        {
            if (index >= 0 && index < mapModuleList.Length)
            {
                // Always opens the first NPC of the chosen module.
                mapModuleList[index].ShowNpcUI(0);
            }
        }
        public void SetActorShow(string currecthero)
        {
            // The actor matching the current hero is hidden. Actor 1 needs more than 0 cleared
            // sections and actor 2 more than 1; all others are shown. For example, with one
            // cleared section, actor 1 is shown but actor 2 is not.
            int index = ActorConfig.GetIns().GetActorIndex(currecthero);
            for (int i = 0; i < actorlist.Length; i++)
            {
                if (index == i)
                {
                    actorlist[i].SetActive(false);
                    continue;
                }
                if (i == 1)
                {
                    if (GameManager.GetGameManager().GetClearSection() > 0)
                        actorlist[i].SetActive(true);
                    else
                        actorlist[i].SetActive(false);
                }
                else if (i == 2)
                {
                    if (GameManager.GetGameManager().GetClearSection() > 1)
                        actorlist[i].SetActive(true);
                    else
                        actorlist[i].SetActive(false);
                }
                else
                    actorlist[i].SetActive(true);
            }
        }
    }
}
