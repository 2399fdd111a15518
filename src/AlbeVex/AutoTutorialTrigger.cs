/*
 * Runs one tutorial step, picked by the serialized tstep value, when the base trigger switches
 * this object on. TriggerTurnOn marks the tutorial as running and starts the coroutine for that
 * step by its string name. Each coroutine drives the shared game UI reached through the
 * AutoGameControl singleton: joysticks, highlight and hand hint, text bar, dialogue panel, camera
 * and direction arrow. It waits by polling once per frame for player input, for a dialogue to
 * close, or for a given panel to become the top UI, and calls ClearTutorial at some point. The
 * headquarters steps also advance the persistent tutorial step in GameManager. The loot-gun step
 * is split: StartLoad spawns a spinning gun model, StartLootGunTutorial offers this object on the
 * enter bar, and EnterCall hands over the weapon and starts the swap hint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    public class AutoTutorialTrigger : AutoTriggerBase
    {
        /// <summary>
        /// Not read or written by any method of this class.
        /// </summary>
        public ActionCreater actioninfor;
        /// <summary>
        /// Selects both the coroutine that TriggerTurnOn starts and the number sent to tracking by
        /// StartTutorial and ClearTutorial, which is this enum value cast to int.
        /// </summary>
        public TutorialStep tstep;
        /// <summary>
        /// Dialogue source handed to UIDialogue. The move, skill and shoot steps pass it as is; the
        /// headquarters steps read one entry from its DialogueList component's dialoguelist by a
        /// fixed index (0 to 9), so that list must be long enough for each step that uses it.
        /// </summary>
        public GameObject dialogue;
        /// <summary>
        /// Weapon prepared in StartLoad for the LootGun step; EnterCall copies its fields into the
        /// weapon the hero actually receives.
        /// </summary>
        Weapon m_wp;
        /// <summary>
        /// Spinning gun model shown for the LootGun step; created in StartLoad and destroyed in
        /// EnterCall once the weapon is taken.
        /// </summary>
        GameObject m_gunobj;
        /// <summary>
        /// Sets the base-class trigger values for this trigger. Some shoot and skill coroutines
        /// later overwrite triggerTurnOff while they run.
        /// </summary>
        public override void InitData()
        {
            triggerTurnOn = 1;
            triggerTurnOff = 130;
        }
        /// <summary>
        /// Only the LootGun step prepares anything at load time; every other step does all of its
        /// work after TriggerTurnOn.
        /// </summary>
        public override void StartLoad()
        {
            if(tstep== TutorialStep.LootGun)
            {
                // The weapon's gun ID comes from the GunAttribute on the second prefab (index 1)
                // of RewardConfig's gunList, so that list needs at least two entries for this
                // step. The remaining constructor arguments are fixed values, copied unchanged in
                // EnterCall.
                m_wp = new Weapon(RewardConfig.GetIns().gunList[1].GetComponent<GunAttribute>().GunID, 0, 0, 0, 0, -1);
                // The prefab path comes from GameManager for the gun ID and is loaded through
                // Resources. The "as GameObject" cast yields null if the loaded asset is not a
                // GameObject, and the next line would then fail.
                m_gunobj = Instantiate(Resources.Load(GameManager.GetGameManager().GetGunPrefebString(m_wp.gunID))) as GameObject;
                // Parenting to the trigger and zeroing the local position puts the model exactly
                // on the trigger, so it moves and is destroyed together with it.
                m_gunobj.transform.SetParent(transform);
                m_gunobj.transform.localPosition = new Vector3(0, 0, 0);
                // Blendable tweens add their changes instead of overwriting the transform, which
                // lets this rise and the endless spin below run on the same transform at once. The
                // model rises 0.6 units in 0.5 seconds.
                m_gunobj.transform.DOBlendableLocalMoveBy(new Vector3(0, 0.6f, 0), 0.5f).SetEase(Ease.InOutBack);
                // SetLoops(-1) repeats the 360 degree turn forever, one turn every 2 seconds. The
                // linear ease keeps the speed even across the loop seams, so the spin shows no
                // pause.
                m_gunobj.transform.DOBlendableRotateBy(new Vector3(0, 360, 0), 2.0f, RotateMode.WorldAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            }
        }
        /// <summary>
        /// Clears the shared text bar and highlight, then removes the trigger. Coroutines started
        /// on this component stop when it is destroyed, so any step still running ends without its
        /// remaining lines.
        /// </summary>
        public override void TriggerTurnOff()
        {
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            Destroy(gameObject);
        }
        /// <summary>
        /// Called by the base trigger. StartTutorial runs first, so the isTutorial flag and the
        /// "start" tracking event are set before the step coroutine's first frame.
        /// </summary>
        public override void TriggerTurnOn()
        {
            Debug.Log("start tutorial");
            // StartCoroutine with a string name finds the method by that exact spelling at run
            // time. Renaming a step method without changing its string here breaks only that step,
            // and only when it runs. A step value with no case below gets the start tracking and
            // flag but no coroutine.
            StartTutorial((int)tstep);
            switch (tstep)
            {
                case TutorialStep.UpgradeInLevelUI:
                    StartCoroutine("StartLevelUpgrade");
                    break;
                case TutorialStep.MoveToLevel:
                    StartCoroutine("StartMoveToLevel");
                    break;
                case TutorialStep.Move:
                    StartCoroutine("StartMoveTutorial");
                    break;
                case TutorialStep.LootGun:
                    StartCoroutine("StartLootGunTutorial");
                    break;
                case TutorialStep.Shoot:
                    // A ShootJoy setting of 0 selects the aim variant; any other value selects the
                    // free-shoot variant. Both spawn monsters and wait for a shot, but the free
                    // variant uses a different layout, monster prefab, hand hint and text.
                    if(GameManager.GetGameManager().GetSettingFlag(SettingType.ShootJoy)==0)
                    {
                        StartCoroutine("StartAimShootTurorial");
                    }
                    else
                    {
                        StartCoroutine("StartFreeShootTurorial");
                    }
                    break;
                case TutorialStep.Skill:
                    StartCoroutine("StartSkillTutorial");
                    break;
                case TutorialStep.Skill2:
                    StartCoroutine("StartSkill2Tutorial");
                    break;
                case TutorialStep.UnlockLevel:
                    StartCoroutine("StartUnlockLevelTutorial");
                    break;
                case TutorialStep.Shop:
                    StartCoroutine("StartShopTutorial");
                    break;
                case TutorialStep.WeaponUpdate:
                    StartCoroutine("StartWeaponUpgradTutorial");
                    break;
                case TutorialStep.AttributeUpdate:
                    StartCoroutine("StartAttributeUpgradTutorial");
                    break;
                case TutorialStep.UnlockDungeons:
                    StartCoroutine("StartUnlockDungeonsTutorial");
                    break;
                case TutorialStep.Lottery:
                    StartCoroutine("StartLotteryTutorial");
                    break;
                case TutorialStep.WathcTV:
                    StartCoroutine("StartWatchTVTutorial");
                    break;
            }
        }
        /// <summary>
        /// Sets the game-wide isTutorial flag and sends a "start" tracking event with the step
        /// number.
        /// </summary>
        void StartTutorial(int step)
        {
            AutoGameControl.GetIns().isTutorial = true;
            TrackingManager.GetIns().TutorialStep("start", step);
        }
        /// <summary>
        /// Counterpart of StartTutorial: clears isTutorial and sends "complete" with the same step
        /// number. Several coroutines call it after further UI steps or after a delay, so
        /// isTutorial can turn false before their last hint is hidden.
        /// </summary>
        void ClearTutorial(int step)
        {
            AutoGameControl.GetIns().isTutorial = false;
            TrackingManager.GetIns().TutorialStep("complete", step);
        }
        /// <summary>
        /// Public entry used only by the LootGun step; for any other step it does nothing. It takes
        /// the weapon, removes the pickup and starts the swap-gun hint.
        /// </summary>
        public void EnterCall()
        {
            if(tstep==TutorialStep.LootGun)
            {
                AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
                // Removing this object from the enter bar stops it being offered again after the
                // weapon is taken.
                AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject(gameObject);
                // A new Weapon is built from m_wp's fields, so the hero receives a separate
                // instance carrying the same gun ID and levels.
                var realwp = new Weapon(m_wp.gunID, m_wp.baseLevel, m_wp.starLevel, m_wp.gunLevel, m_wp.skillID1, m_wp.skillID2);
                AutoGameControl.GetIns().currectHero.LootWeapon(realwp);
                // The swap button icon is refreshed after the hero's weapons change, before the
                // swap hint below points the player at it.
                AutoGameControl.GetIns().uigame.swapBtn.ResetIcon();
                Destroy(m_gunobj);
                StartCoroutine("StartSwapGunTutorial");
            }
        }
        /// <summary>
        /// Follow-up to the gun pickup. It disables the right joystick, shows and highlights the
        /// swap button with a press-hand hint and text 362, and after 2 seconds of scaled time
        /// removes the highlight and clears the step. The text stays up after this coroutine ends.
        /// </summary>
        IEnumerator StartSwapGunTutorial()
        {
            AutoGameControl.GetIns().uigame.virualjoy.rightJoy.gameObject.SetActive(false);
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.swapBtn.gameObject.SetActive(true);
            AutoGameControl.GetIns().uigame.tutorialui.LightSwapBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(362));
            yield return new WaitForSeconds(2.0f);
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            ClearTutorial((int)tstep);
        }

        /// <summary>
        /// Offers this trigger on the enter bar, enables the right joystick and highlights the
        /// enter button with text 363. It waits only one frame before clearing the step, so the
        /// highlight and text stay until EnterCall or TriggerTurnOff hides them.
        /// </summary>
        IEnumerator StartLootGunTutorial()
        {
            AutoGameControl.GetIns().uigame.enterBar.AddEnterObject(gameObject);
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.virualjoy.rightJoy.gameObject.SetActive(true);
            AutoGameControl.GetIns().uigame.tutorialui.LightEnterBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(363));
            yield return null;
            ClearTutorial((int)tstep);
        }
        /// <summary>
        /// Shows the step's dialogue after a 0.1 second delay, then enables and highlights the move
        /// joystick and waits for the first move input.
        /// </summary>
        IEnumerator StartMoveTutorial()
        {

            yield return new WaitForSeconds(0.1f);
            var dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
            dui.GetComponent<UIDialogue>().SetDialogue(dialogue);
            // Unity's overloaded equality treats a destroyed object as null, so this loop lasts
            // until the dialogue object is destroyed. The same wait pattern is used for every
            // dialogue in this class.
            while (dui!=null)
            {
                yield return null;
            }
            AutoGameControl.GetIns().uigame.virualjoy.leftJoy.gameObject.SetActive(true);
            AutoGameControl.GetIns().uigame.tutorialui.LightMoveJoy();
            AutoGameControl.GetIns().uigame.tutorialui.RoundHand();
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(364));
            // Polls once per frame. With touch input, any positive PressMove axis counts. With any
            // other input type, a nonzero MoveX or MoveY counts. For example, MoveX = 0 and MoveY
            // = -1 ends the wait.
            while (true)
            {
                if(GameInput.GameInputManager.gameInputType==GameInput.GameInputType.Touch)
                {
                    if(GameInput.GameInputManager.GetAxis("PressMove")>0)
                    {
                        break;
                    }
                }
                else
                {
                    if (GameInput.GameInputManager.GetAxis("MoveX") != 0 || GameInput.GameInputManager.GetAxis("MoveY") != 0)
                    {
                        break;
                    }
                }
                yield return null;
            }
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            ClearTutorial((int)tstep);
        }
        /// <summary>
        /// If the remote value is anything other than "short", including a missing or empty value,
        /// the joystick is hidden for the dialogue and a one second pause follows it. The "short"
        /// setting skips straight to the skill button hint.
        /// </summary>
        IEnumerator StartSkillTutorial()
        {
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            if (FibManager.GetIns().GetValue("player_dialog_lenth") != "short")
            {
                AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
                var dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
                dui.GetComponent<UIDialogue>().SetDialogue(dialogue);
                while (dui != null)
                {
                    yield return null;
                }
                AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
                yield return new WaitForSeconds(1);
            }
            AutoGameControl.GetIns().uigame.skillBar1.gameObject.SetActive(true);
            AutoGameControl.GetIns().uigame.tutorialui.LighTSkillBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(365));
            // The step is cleared before the 2 second wait, so isTutorial is false while the skill
            // highlight is still on screen.
            ClearTutorial((int)tstep);
            yield return new WaitForSeconds(2.0f);
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
        }
        /// <summary>
        /// Spawns five monsters near the trigger, freezes time, shows the second skill button with
        /// a drag-hand hint, and waits for the skill bar to report that its tutorial action is
        /// done.
        /// </summary>
        IEnumerator StartSkill2Tutorial()
        {
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            // triggerTurnOff is raised at the start of this step, before any monsters are spawned.
            triggerTurnOff = 144;
            // One load-info object is shared by all five loaders below, so changing it after the
            // loop would change what every loader sees. rewardNum is copied from the chosen
            // prefab's ActorBase.monsterWeight.
            MonsterLoadInofr infor = new MonsterLoadInofr();
            infor.monster = AutoMapConfig.GetIns().GetMonster(MonsterType.Low);
            infor.level = AutoMapConfig.GetIns().MonsterLevel;
            infor.mtype = MonsterType.Low;
            infor.number = 5;
            infor.rewardtype = RewardType.NormalMonster;
            infor.rewardNum = infor.monster.GetComponent<ActorBase>().monsterWeight;
            for (int i = 0; i < infor.number; i++)
            {
                var go = new GameObject("monsterLoader");
                // Loaders are parented under the base class's child transform, the container that
                // the shoot steps later poll until it is empty.
                go.transform.SetParent(child);
                go.AddComponent<ObjLoader>().loadinfor = infor;
                go.GetComponent<ObjLoader>().loadeffect = AutoMapConfig.GetIns().loadmonsterEff;
                // Load delays step by 0.15 seconds: 0, 0.15, 0.3, 0.45 and 0.6 seconds for i from
                // 0 to 4, so the spawns ripple in one after another.
                go.GetComponent<ObjLoader>().loadDelay = i * 0.15f;
                go.GetComponent<ObjLoader>().effectDelay = 0.7f;
                go.GetComponent<ObjLoader>().attackTarget = triggerObj;
                // All loaders sit 3 units along x from the trigger, in a column along z from -2 to
                // +2 (i = 0 gives -2, i = 4 gives +2).
                go.transform.position = transform.position + new Vector3(3, 0, -2) + new Vector3(0, 0, i);
            }
            yield return new WaitForSeconds(1);
            // A time scale of 0 freezes all scaled-time motion. From here until time is restored,
            // only real-time waits and per-frame yields can progress.
            Time.timeScale = 0;
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            if (FibManager.GetIns().GetValue("player_dialog_lenth") != "short")
            {
                AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
                var dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
                dui.GetComponent<UIDialogue>().SetDialogue(dialogue);
                while (dui != null)
                {
                    yield return null;
                }
                AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
                // A realtime wait is needed here because time is frozen; a scaled WaitForSeconds
                // would never finish at a time scale of 0.
                yield return new WaitForSecondsRealtime(1);
            }
            AutoGameControl.GetIns().uigame.skillbar2.gameObject.SetActive(true);
            AutoGameControl.GetIns().uigame.tutorialui.LighTSkill2Btn();
            AutoGameControl.GetIns().uigame.tutorialui.DrogHand();
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(365));
            // The skill bar is expected to clear its own Tutorial flag when the player completes
            // the action; until then this loop yields every frame with time still frozen.
            AutoGameControl.GetIns().uigame.skillbar2.Tutorial = true;
            while (AutoGameControl.GetIns().uigame.skillbar2.Tutorial)
            {
                yield return null;
            }
            // Time is restored before the final one second wait, which uses scaled time and would
            // never finish at a time scale of 0.
            Time.timeScale = 1;
            yield return new WaitForSeconds(1);
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            ClearTutorial((int)tstep);
        }
        /// <summary>
        /// Aim variant of the shoot tutorial. It spawns four monsters, slows time, highlights the
        /// shoot joystick until the first shot input, then waits for every spawned object to be
        /// gone before an optional closing dialogue.
        /// </summary>
        IEnumerator StartAimShootTurorial()
        {
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            // triggerTurnOff is set to 64 while the shoot step runs and set back to 144 just
            // before the step is cleared.
            triggerTurnOff = 64;
            MonsterLoadInofr infor = new MonsterLoadInofr();
            infor.monster = AutoMapConfig.GetIns().GetMonster(MonsterType.Low);
            infor.level = AutoMapConfig.GetIns().MonsterLevel;
            infor.mtype = MonsterType.Low;
            infor.number = 4;
            infor.rewardtype = RewardType.NormalMonster;
            infor.rewardNum = infor.monster.GetComponent<ActorBase>().monsterWeight;
            for (int i = 0; i < infor.number; i++)
            {
                var go = new GameObject("monsterLoader");
                go.transform.SetParent(child);
                go.AddComponent<ObjLoader>().loadinfor = infor;
                go.GetComponent<ObjLoader>().loadeffect = AutoMapConfig.GetIns().loadmonsterEff;
                go.GetComponent<ObjLoader>().loadDelay = i * 0.15f;
                go.GetComponent<ObjLoader>().effectDelay = 0.7f;
                go.GetComponent<ObjLoader>().attackTarget = triggerObj;
                // Four loaders at x = +3 from the trigger, with z offsets -1, 0, 1 and 2 for i = 0
                // to 3.
                go.transform.position = transform.position + new Vector3(3, 0, -1+i);
            }
            yield return new WaitForSeconds(1);
            // A time scale of 0.1 runs the game at a tenth of normal speed while the player is
            // shown the shoot joystick. No scaled wait happens until time is restored, so none of
            // them is stretched.
            Time.timeScale = 0.1f;
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.virualjoy.rightJoy.gameObject.SetActive(true);
            AutoGameControl.GetIns().uigame.tutorialui.LightShootJoy();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(366));
            // Same input test as the move step, on the shoot axes: a positive PressShoot with
            // touch input, otherwise any nonzero ShootX or ShootY.
            while (true)
            {
                if (GameInput.GameInputManager.gameInputType == GameInput.GameInputType.Touch)
                {
                    if (GameInput.GameInputManager.GetAxis("PressShoot") > 0)
                    {
                        break;
                    }
                }
                else
                {
                    if (GameInput.GameInputManager.GetAxis("ShootX") != 0 || GameInput.GameInputManager.GetAxis("ShootY") != 0)
                    {
                        break;
                    }
                }
                yield return null;
            }
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            Time.timeScale = 1;
            // Waits until nothing remains under child, which covers all four loaders created
            // above. A monster that is never removed keeps the step waiting here.
            while (child.childCount>0)
            {
                yield return null;
            }
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            // Same "short" switch as the other steps: any other remote value shows the closing
            // dialogue with the joystick hidden.
            if (FibManager.GetIns().GetValue("player_dialog_lenth") != "short")
            {
                AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
                var dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
                dui.GetComponent<UIDialogue>().SetDialogue(dialogue);
                while (dui != null)
                {
                    yield return null;
                }
                AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            }
            triggerTurnOff = 144;
            ClearTutorial((int)tstep);
        }
        /// <summary>
        /// Free-shoot variant, used when the ShootJoy setting is not 0. It follows the aim
        /// variant's flow, with a different monster prefab, layout, hand hint and text 367.
        /// </summary>
        IEnumerator StartFreeShootTurorial()
        {
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            triggerTurnOff = 64;
            MonsterLoadInofr infor = new MonsterLoadInofr();
            // The prefab is taken for MonsterType.Poor, while mtype below is set to Low; rewardNum
            // is still read from this prefab's own monsterWeight.
            infor.monster = AutoMapConfig.GetIns().GetMonster(MonsterType.Poor);
            infor.level = AutoMapConfig.GetIns().MonsterLevel;
            infor.mtype = MonsterType.Low;
            infor.number = 4;
            infor.rewardtype = RewardType.NormalMonster;
            infor.rewardNum = infor.monster.GetComponent<ActorBase>().monsterWeight;
            for (int i = 0; i < infor.number; i++)
            {
                var go = new GameObject("monsterLoader");
                go.transform.SetParent(child);
                go.AddComponent<ObjLoader>().loadinfor = infor;
                go.GetComponent<ObjLoader>().loadeffect = AutoMapConfig.GetIns().loadmonsterEff;
                go.GetComponent<ObjLoader>().loadDelay = i * 0.15f;
                go.GetComponent<ObjLoader>().effectDelay = 0.7f;
                go.GetComponent<ObjLoader>().attackTarget = triggerObj;
                // The first two loaders go at z = +3 with x = 0 and 1. The other two go at x = +3
                // with z = 0 and 1 (i - 2 for i = 2 and 3). This gives two pairs on different
                // sides of the trigger.
                if (i<2)
                    go.transform.position = transform.position + new Vector3(i, 0, 3);
                else
                    go.transform.position = transform.position + new Vector3(3, 0, i-2);
            }
            yield return new WaitForSeconds(1);
            // Unlike the aim variant, the joystick is not stopped again after the slowdown; it was
            // stopped once at the start of this coroutine.
            Time.timeScale = 0.1f;
            AutoGameControl.GetIns().uigame.virualjoy.rightJoy.gameObject.SetActive(true);
            AutoGameControl.GetIns().uigame.tutorialui.LightShootJoy();
            AutoGameControl.GetIns().uigame.tutorialui.RoundHand();
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(367));
            while (true)
            {
                if (GameInput.GameInputManager.gameInputType == GameInput.GameInputType.Touch)
                {
                    if (GameInput.GameInputManager.GetAxis("PressShoot") > 0)
                    {
                        break;
                    }
                }
                else
                {
                    if (GameInput.GameInputManager.GetAxis("ShootX") != 0 || GameInput.GameInputManager.GetAxis("ShootY") != 0)
                    {
                        break;
                    }
                }
                yield return null;
            }
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            Time.timeScale = 1;
            while (child.childCount > 0)
            {
                yield return null;
            }
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            if (FibManager.GetIns().GetValue("player_dialog_lenth") != "short")
            {
                AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
                var dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
                dui.GetComponent<UIDialogue>().SetDialogue(dialogue);
                while (dui != null)
                {
                    yield return null;
                }
                AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            }
            triggerTurnOff = 144;
            ClearTutorial((int)tstep);
        }
        /// <summary>
        /// Headquarters shop step. It reveals a module with a camera move and an NPC, guides the
        /// player to that NPC, through the gun shop's buy and equip buttons, out of the shop and
        /// into a weapon swap, then points an arrow at load transform 1 and removes this trigger.
        /// </summary>
        IEnumerator StartShopTutorial()
        {
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
            // The module index depends on the persisted tutorial step at this moment. It must be
            // read before the step is advanced further down, or a different module would be
            // chosen.
            var levelindex = AutoGameControl.GetIns().headquarter.GetModuleIndexByTutorial(GameManager.GetGameManager().GetTutoriolStep());
            yield return new WaitForSeconds(1.5f);
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex).gameObject);
            // PlayShowModule returns the length of its reveal, and the coroutine waits exactly
            // that many seconds before showing the NPC.
            var dl = AutoGameControl.GetIns().headquarter.PlayShowModule(levelindex, AutoGameControl.GetIns().headquarter.transform.position);
            yield return new WaitForSeconds(dl);
            LocalNavMeshBuilder.updateWeight = 1;
            AutoGameControl.GetIns().headquarter.PlayShowModuleNpc(levelindex);
            // The NPC cannot be used until the player has walked to it; it is enabled again once
            // the enter bar offers it.
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(false);
            yield return new WaitForSeconds(1);
            var dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
            dui.GetComponent<UIDialogue>().SetDialogue(dialogue.GetComponent<DialogueList>().dialoguelist[1]);
            while (dui != null)
            {
                yield return null;
            }
            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().currectHero.gameObject);
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(368));
            var arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex));
            while (true)
            {
                // The bar counts as shown when its local scale is large enough. A uniform scale s
                // gives a magnitude of s times the square root of 3, so s = 1 gives about 1.73 and
                // passes, and any s below about 0.577 fails. The object it offers must also be one
                // of this module's NPCs.
                if(AutoGameControl.GetIns().uigame.enterBar.transform.localScale.magnitude>1)
                {
                    var go=AutoGameControl.GetIns().uigame.enterBar.GetEnterObj();
                    if(go!=null)
                    {
                        if(AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].HasNpc(go))
                        {
                            break;
                        }
                    }
                }
                yield return null;
            }
            if (arraw!=null)
            {
                Destroy(arraw);
            }
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(true);
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.tutorialui.LightEnterBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            GameObject topui = null;
            while (true)
            {
                // Polls the top UI each frame until it is the gun shop panel. Then the highlight
                // is removed at once and a transition overlay covers the one second wait that
                // follows.
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if(topui!=null)
                {
                    if (topui.GetComponent<UIGunShop>() != null)
                    {
                        AutoGameControl.GetIns().uigame.tutorialui.HideLightInmidiertily();
                        AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
                        AutoGameControl.GetIns().uigame.ShowUITransition();
                        break;
                    }
                }
                yield return null;
            }
            yield return new WaitForSeconds(1);
            AutoGameControl.GetIns().uigame.HideUITransition();
            topui = AutoGameControl.GetIns().uigame.GetTopUI();
            // The buy button is read from the panel that is on top after the transition; it is
            // assumed to still be the gun shop.
            RectTransform buybtn = topui.GetComponent<UIGunShop>().GetTutorialBuyButton().GetComponent<RectTransform>();
            AutoGameControl.GetIns().uigame.tutorialui.SetLightTarget(buybtn);
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui != null)
                {
                    if (topui.GetComponent<UIBuyWeapon>() != null)
                    {
                        AutoGameControl.GetIns().uigame.tutorialui.HideLightInmidiertily();
                        AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
                        break;
                    }
                }
                yield return null;
            }
            // topui is captured once here as the buy-weapon panel, and the loop below keeps
            // polling that same panel until its equip button exists.
            topui = AutoGameControl.GetIns().uigame.GetTopUI();
            while (true)
            {
                var btn = topui.GetComponent<UIBuyWeapon>().GetTutorialEquepButton();
                if(btn!=null)
                {
                    // A half-second pause comes before the equip button is highlighted; the button
                    // is not re-read afterwards.
                    yield return new WaitForSeconds(0.5f);
                    AutoGameControl.GetIns().uigame.tutorialui.SetLightTarget(btn.GetComponent<RectTransform>());
                    AutoGameControl.GetIns().uigame.tutorialui.PressHand();
                    break;
                }
                yield return null;
            }
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui.GetComponent<UIGunShop>()!=null)
                {
                    break;
                }
                yield return null;
            }
            // The tutorial step is advanced once the gun shop is back on top, before the player
            // has closed it.
            GameManager.GetGameManager().SetTutoriolStep(GameManager.GetGameManager().GetTutoriolStep() + 1);
            AutoGameControl.GetIns().uigame.tutorialui.HideLightInmidiertily();
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().uigame.ShowUITransition();
            yield return new WaitForSeconds(0.5f);
            AutoGameControl.GetIns().uigame.HideUITransition();
            topui = AutoGameControl.GetIns().uigame.GetTopUI();
            // The close button is read from the UIAnimation component of the top panel, and the
            // coroutine then waits until no panel is on top at all.
            AutoGameControl.GetIns().uigame.tutorialui.SetLightTarget(topui.GetComponent<UIAnimation>().closebtn.GetComponent<RectTransform>());
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui == null)
                {
                    break;
                }
                yield return null;
            }
            AutoGameControl.GetIns().uigame.tutorialui.HideLightInmidiertily();
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            if (FibManager.GetIns().GetValue("player_dialog_lenth") != "short")
            {
                AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
                dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
                dui.GetComponent<UIDialogue>().SetDialogue(dialogue.GetComponent<DialogueList>().dialoguelist[2]);
                while (dui != null)
                {
                    yield return null;
                }
                AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            }
            // The current weapon index is recorded before the swap hint, and the wait ends as soon
            // as it differs from this value, whichever way it changes.
            var index=GameManager.GetGameManager().GetPlayerWeaponIndex();
            AutoGameControl.GetIns().uigame.tutorialui.LightSwapBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(362));
            while (true)
            {
                if(index!=GameManager.GetGameManager().GetPlayerWeaponIndex())
                {
                    break;
                }
                yield return null;
            }
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            // Nothing here destroys this second arrow, which points at load transform 1.
            arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, AutoGameControl.GetIns().headquarter.GetLoadTransform(1),2);
            // Destroy takes effect at the end of the frame, so ClearTutorial on the next line
            // still runs; this holds for every step that destroys the object just before clearing.
            Destroy(gameObject);
            ClearTutorial((int)tstep);
        }
        /// <summary>
        /// Waits one frame, then points an arrow from the hero at load transform 1, removes the
        /// trigger and clears the step, all with no player input.
        /// </summary>
        IEnumerator StartMoveToLevel()
        {
            yield return null;
            var arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, AutoGameControl.GetIns().headquarter.GetLoadTransform(1),2);
            Destroy(gameObject);
            ClearTutorial((int)tstep);
        }

        /// <summary>
        /// Guides the player from an arrow to the module NPC, into the level-choice panel and onto
        /// its upgrade button. The step counts as done once the gun upgrade panel is on top.
        /// </summary>
        IEnumerator StartLevelUpgrade()
        {
            var arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, AutoGameControl.GetIns().headquarter.GetLoadTransform(1), 2);
            // The module index is read from the current tutorial step, which this coroutine
            // advances only at the very end.
            var levelindex = AutoGameControl.GetIns().headquarter.GetModuleIndexByTutorial(GameManager.GetGameManager().GetTutoriolStep());
            while (true)
            {
                if (AutoGameControl.GetIns().uigame.enterBar.transform.localScale.magnitude > 1)
                {
                    var go = AutoGameControl.GetIns().uigame.enterBar.GetEnterObj();
                    if (go != null)
                    {
                        if (AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].HasNpc(go))
                        {
                            break;
                        }
                    }
                }
                yield return null;
            }
            if (arraw != null)
            {
                Destroy(arraw);
            }
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(true);
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.tutorialui.LightEnterBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            GameObject topui = null;
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui != null)
                {
                    if (topui.GetComponent<UIChooseLevel>() != null)
                    {
                        AutoGameControl.GetIns().uigame.tutorialui.HideLightInmidiertily();
                        AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
                        AutoGameControl.GetIns().uigame.ShowUITransition();
                        break;
                    }
                }
                yield return null;
            }
            yield return new WaitForSeconds(1);
            AutoGameControl.GetIns().uigame.HideUITransition();
            topui = AutoGameControl.GetIns().uigame.GetTopUI();
            // upgradeBtn is read from the panel on top after the one second transition, which is
            // expected to still be the level-choice panel.
            RectTransform upgradebtn = topui.GetComponent<UIChooseLevel>().upgradeBtn.GetComponent<RectTransform>();
            AutoGameControl.GetIns().uigame.tutorialui.SetLightTarget(upgradebtn);
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui != null)
                {
                    if (topui.GetComponent<UIGunUpgrade>() != null)
                    {
                        break;
                    }
                }
                yield return null;
            }
            // The tutorial step is advanced as soon as the upgrade panel opens; nothing checks
            // that an upgrade is actually bought.
            GameManager.GetGameManager().SetTutoriolStep(GameManager.GetGameManager().GetTutoriolStep() + 1);
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            Destroy(gameObject);
            ClearTutorial((int)tstep);
        }
        /// <summary>
        /// Shows dialogue entry 0 first, then reveals the module for the current tutorial step and
        /// shows entry 5. It guides the player to the module NPC and the level-choice start button,
        /// and advances the step once every panel is closed.
        /// </summary>
        IEnumerator StartUnlockLevelTutorial()
        {
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
            var dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
            dui.GetComponent<UIDialogue>().SetDialogue(dialogue.GetComponent<DialogueList>().dialoguelist[0]);
            while (dui != null)
            {
                yield return null;
            }
            // The index is read after the opening dialogue, but the tutorial step has not changed
            // in between, so it matches the step at trigger time.
            var levelindex = AutoGameControl.GetIns().headquarter.GetModuleIndexByTutorial(GameManager.GetGameManager().GetTutoriolStep());
            yield return new WaitForSeconds(1.5f);
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex).gameObject);
            var dl = AutoGameControl.GetIns().headquarter.PlayShowModule(levelindex, AutoGameControl.GetIns().headquarter.transform.position);
            yield return new WaitForSeconds(dl);
            LocalNavMeshBuilder.updateWeight = 1;
            AutoGameControl.GetIns().headquarter.PlayShowModuleNpc(levelindex);
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(false);
            yield return new WaitForSeconds(1);
            dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
            dui.GetComponent<UIDialogue>().SetDialogue(dialogue.GetComponent<DialogueList>().dialoguelist[5]);
            while (dui != null)
            {
                yield return null;
            }
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().currectHero.gameObject);
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(368));
            var arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex), 2);
            // The joystick comes back only after the arrow is placed, so the player cannot move
            // before the target is shown.
            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            while (true)
            {
                if (AutoGameControl.GetIns().uigame.enterBar.transform.localScale.magnitude > 1)
                {
                    var go = AutoGameControl.GetIns().uigame.enterBar.GetEnterObj();
                    if (go != null)
                    {
                        if (AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].HasNpc(go))
                        {
                            break;
                        }
                    }
                }
                yield return null;
            }
            if (arraw != null)
            {
                Destroy(arraw);
            }
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(true);
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.tutorialui.LightEnterBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            GameObject topui = null;
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui != null)
                {
                    if (topui.GetComponent<UIChooseLevel>() != null)
                    {
                        AutoGameControl.GetIns().uigame.tutorialui.HideLightInmidiertily();
                        AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
                        AutoGameControl.GetIns().uigame.ShowUITransition();
                        break;
                    }
                }
                yield return null;
            }
            yield return new WaitForSeconds(1);
            AutoGameControl.GetIns().uigame.HideUITransition();
            topui = AutoGameControl.GetIns().uigame.GetTopUI();
            RectTransform playbtn = topui.GetComponent<UIChooseLevel>().startgameBtn.GetComponent<RectTransform>();
            AutoGameControl.GetIns().uigame.tutorialui.SetLightTarget(playbtn);
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            // A null top UI means the level-choice panel closed, whether by the start button or
            // any other way; both end the wait.
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui == null)
                {
                    break;
                }
                yield return null;
            }
            GameManager.GetGameManager().SetTutoriolStep(GameManager.GetGameManager().GetTutoriolStep() + 1);
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            Destroy(gameObject);
            ClearTutorial((int)tstep);
        }
        /// <summary>
        /// Reveals the module for the current tutorial step, optionally shows dialogue entry 8, and
        /// guides the player to the module NPC. It advances the tutorial step once the lottery
        /// panel is on top.
        /// </summary>
        IEnumerator StartLotteryTutorial()
        {

            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
            var levelindex = AutoGameControl.GetIns().headquarter.GetModuleIndexByTutorial(GameManager.GetGameManager().GetTutoriolStep());
            yield return new WaitForSeconds(1.5f);
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex).gameObject);
            var dl = AutoGameControl.GetIns().headquarter.PlayShowModule(levelindex, AutoGameControl.GetIns().headquarter.transform.position);
            yield return new WaitForSeconds(dl);
            LocalNavMeshBuilder.updateWeight = 1;
            AutoGameControl.GetIns().headquarter.PlayShowModuleNpc(levelindex);
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(false);
            yield return new WaitForSeconds(1);
            if (FibManager.GetIns().GetValue("player_dialog_lenth") != "short")
            {
                var dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
                dui.GetComponent<UIDialogue>().SetDialogue(dialogue.GetComponent<DialogueList>().dialoguelist[8]);
                while (dui != null)
                {
                    yield return null;
                }
            }
            // The joystick is shown again here even when the dialogue was skipped, since it was
            // hidden at the start of the coroutine.
            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().currectHero.gameObject);
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(368));
            var arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            // This arrow is placed without the extra third argument that the level and dungeon
            // steps pass to SetArrow.
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex));
            while (true)
            {
                if (AutoGameControl.GetIns().uigame.enterBar.transform.localScale.magnitude > 1)
                {
                    var go = AutoGameControl.GetIns().uigame.enterBar.GetEnterObj();
                    if (go != null)
                    {
                        if (AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].HasNpc(go))
                        {
                            break;
                        }
                    }
                }
                yield return null;
            }
            if (arraw != null)
            {
                Destroy(arraw);
            }
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(true);
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.tutorialui.LightEnterBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            GameObject topui = null;
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui != null)
                {
                    if (topui.GetComponent<UILottery>() != null)
                    {
                        AutoGameControl.GetIns().uigame.tutorialui.HideLightInmidiertily();
                        AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
                        break;
                    }
                }
                yield return null;
            }
            // Unlike most headquarters steps, this one does not destroy the trigger object after
            // clearing the step.
            GameManager.GetGameManager().SetTutoriolStep(GameManager.GetGameManager().GetTutoriolStep() + 1);
            ClearTutorial((int)tstep);
        }
        /// <summary>
        /// Same flow as the lottery step, using dialogue entry 9 and ending when the watch-TV panel
        /// is on top. It advances the tutorial step and leaves the trigger object in place.
        /// </summary>
        IEnumerator StartWatchTVTutorial()
        {

            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
            var levelindex = AutoGameControl.GetIns().headquarter.GetModuleIndexByTutorial(GameManager.GetGameManager().GetTutoriolStep());
            yield return new WaitForSeconds(1.5f);
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex).gameObject);
            var dl = AutoGameControl.GetIns().headquarter.PlayShowModule(levelindex, AutoGameControl.GetIns().headquarter.transform.position);
            yield return new WaitForSeconds(dl);
            LocalNavMeshBuilder.updateWeight = 1;
            AutoGameControl.GetIns().headquarter.PlayShowModuleNpc(levelindex);
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(false);
            yield return new WaitForSeconds(1);
            if (FibManager.GetIns().GetValue("player_dialog_lenth") != "short")
            {
                var dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
                dui.GetComponent<UIDialogue>().SetDialogue(dialogue.GetComponent<DialogueList>().dialoguelist[9]);
                while (dui != null)
                {
                    yield return null;
                }
            }
            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().currectHero.gameObject);
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(368));
            var arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex));
            while (true)
            {
                if (AutoGameControl.GetIns().uigame.enterBar.transform.localScale.magnitude > 1)
                {
                    var go = AutoGameControl.GetIns().uigame.enterBar.GetEnterObj();
                    if (go != null)
                    {
                        if (AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].HasNpc(go))
                        {
                            break;
                        }
                    }
                }
                yield return null;
            }
            if (arraw != null)
            {
                Destroy(arraw);
            }
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(true);
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.tutorialui.LightEnterBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            GameObject topui = null;
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui != null)
                {
                    if (topui.GetComponent<UIWatchTV>() != null)
                    {
                        AutoGameControl.GetIns().uigame.tutorialui.HideLightInmidiertily();
                        AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
                        break;
                    }
                }
                yield return null;
            }
            GameManager.GetGameManager().SetTutoriolStep(GameManager.GetGameManager().GetTutoriolStep() + 1);
            ClearTutorial((int)tstep);
        }
        /// <summary>
        /// Reveals the module, shows dialogue entry 3, and guides the player into the gun upgrade
        /// panel and onto its upgrade button. It waits for an upgrade or for the panel to leave the
        /// top, advances the step, waits for all panels to close, then points an arrow at load
        /// transform 1.
        /// </summary>
        IEnumerator StartWeaponUpgradTutorial()
        { 
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
            var levelindex = AutoGameControl.GetIns().headquarter.GetModuleIndexByTutorial(GameManager.GetGameManager().GetTutoriolStep());
            yield return new WaitForSeconds(1.5f);
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex).gameObject);
            var dl = AutoGameControl.GetIns().headquarter.PlayShowModule(levelindex, AutoGameControl.GetIns().headquarter.transform.position);
            yield return new WaitForSeconds(dl);
            LocalNavMeshBuilder.updateWeight = 1;
            AutoGameControl.GetIns().headquarter.PlayShowModuleNpc(levelindex);
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(false);
            yield return new WaitForSeconds(1);
            var dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
            dui.GetComponent<UIDialogue>().SetDialogue(dialogue.GetComponent<DialogueList>().dialoguelist[3]);
            while (dui != null)
            {
                yield return null;
            }
            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().currectHero.gameObject);
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(368));
            var arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex));
            while (true)
            {
                if (AutoGameControl.GetIns().uigame.enterBar.transform.localScale.magnitude > 1)
                {
                    var go = AutoGameControl.GetIns().uigame.enterBar.GetEnterObj();
                    if (go != null)
                    {
                        if (AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].HasNpc(go))
                        {
                            break;
                        }
                    }
                }
                yield return null;
            }
            if (arraw != null)
            {
                Destroy(arraw);
            }
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(true);
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.tutorialui.LightEnterBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            GameObject topui = null;
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui != null)
                {
                    if (topui.GetComponent<UIGunUpgrade>() != null)
                    {
                        AutoGameControl.GetIns().uigame.tutorialui.HideLightInmidiertily();
                        AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
                        AutoGameControl.GetIns().uigame.ShowUITransition();
                        break;
                    }
                }
                yield return null;
            }
            yield return new WaitForSeconds(1);
            AutoGameControl.GetIns().uigame.HideUITransition();
            topui = AutoGameControl.GetIns().uigame.GetTopUI();
            // Highlights the upgrade control of the gun upgrade panel, unless it was closed
            // meanwhile.
            if (topui != null)
            {
                RectTransform upgradebtn = topui.GetComponent<UIGunUpgrade>().upgrade.GetComponent<RectTransform>();
                AutoGameControl.GetIns().uigame.tutorialui.SetLightTarget(upgradebtn);
                AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            }
            // Ends when any equipped weapon has a gunLevel above 0 while the upgrade panel is on
            // top. For example, levels [0, 0] keep waiting and [0, 1] ends it. If the panel is
            // closed or covered, the loop ends without any upgrade. An empty weapon list keeps it
            // waiting while the panel stays on top.
            while (true)
            {
                var hasupgrade=false;
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui != null && topui.GetComponent<UIGunUpgrade>()!=null)
                {
                    var wps = GameManager.GetGameManager().GetPlayerEquepWeaponList();
                    for (int i=0;i<wps.Count;i++)
                    {
                        if(wps[i].gunLevel>0)
                        {
                            hasupgrade = true;
                            break;
                        }
                    }
                }
                else
                {
                    hasupgrade = true;
                }
                if (hasupgrade)
                {
                    break;
                }
                yield return null;
            }
            // The step is advanced whichever way the wait above ended.
            GameManager.GetGameManager().SetTutoriolStep(GameManager.GetGameManager().GetTutoriolStep() + 1);
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            // Waits until every panel is closed before the arrow appears, so the arrow is only
            // shown with no UI on top.
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui == null)
                {
                    break;
                }
                yield return null;
            }
            arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, AutoGameControl.GetIns().headquarter.GetLoadTransform(1), 2);
            Destroy(gameObject);
            ClearTutorial((int)tstep);
        }
        /// <summary>
        /// Same reveal-and-guide flow with dialogue entry 4, ending in the attribute panel. The
        /// highlighted button comes from GetTutorialButton, and the step finishes once attribute 0
        /// is upgraded or the panel leaves the top.
        /// </summary>
        IEnumerator StartAttributeUpgradTutorial()
        {

            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
            var levelindex = AutoGameControl.GetIns().headquarter.GetModuleIndexByTutorial(GameManager.GetGameManager().GetTutoriolStep());
            yield return new WaitForSeconds(1.5f);
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex).gameObject);
            var dl = AutoGameControl.GetIns().headquarter.PlayShowModule(levelindex, AutoGameControl.GetIns().headquarter.transform.position);
            yield return new WaitForSeconds(dl);
            LocalNavMeshBuilder.updateWeight = 1;
            AutoGameControl.GetIns().headquarter.PlayShowModuleNpc(levelindex);
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(false);
            yield return new WaitForSeconds(1);
            var dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
            dui.GetComponent<UIDialogue>().SetDialogue(dialogue.GetComponent<DialogueList>().dialoguelist[4]);
            while (dui != null)
            {
                yield return null;
            }
            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().currectHero.gameObject);
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(368));
            var arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex));
            while (true)
            {
                if (AutoGameControl.GetIns().uigame.enterBar.transform.localScale.magnitude > 1)
                {
                    var go = AutoGameControl.GetIns().uigame.enterBar.GetEnterObj();
                    if (go != null)
                    {
                        if (AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].HasNpc(go))
                        {
                            break;
                        }
                    }
                }
                yield return null;
            }
            if (arraw != null)
            {
                Destroy(arraw);
            }
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(true);
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.tutorialui.LightEnterBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            GameObject topui = null;
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui != null)
                {
                    if (topui.GetComponent<UIAttribute>() != null)
                    {
                        AutoGameControl.GetIns().uigame.tutorialui.HideLightInmidiertily();
                        AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
                        AutoGameControl.GetIns().uigame.ShowUITransition();
                        break;
                    }
                }
                yield return null;
            }
            yield return new WaitForSeconds(1);
            AutoGameControl.GetIns().uigame.HideUITransition();
            topui = AutoGameControl.GetIns().uigame.GetTopUI();
            // The highlight is skipped if no panel is on top after the transition. If a panel is
            // on top, it is expected to carry UIAttribute.
            if (topui != null)
            {
                RectTransform levelupbtn = topui.GetComponent<UIAttribute>().GetTutorialButton().GetComponent<RectTransform>();
                AutoGameControl.GetIns().uigame.tutorialui.SetLightTarget(levelupbtn);
                AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            }
            // Ten gems are granted and the step is advanced right after the highlight, before the
            // player acts. Both happen even if the panel is closed without an upgrade.
            GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gem, 10);
            GameManager.GetGameManager().SetTutoriolStep(GameManager.GetGameManager().GetTutoriolStep() + 1);
            while (true)
            {
                var hasupgrade = false;
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                // The loop ends either when attribute index 0 reaches level 1 or more, or when
                // some other panel, or none, is the top UI.
                if (topui != null && topui.GetComponent<UIAttribute>() != null)
                {
                    AttriButeData attr=AttributeConfig.GetIns().GetAttributeByIndex(0);
                    if(attr.currectLevel>0)
                    {
                        hasupgrade = true;
                    }
                }
                else
                {
                    hasupgrade = true;
                }
                if (hasupgrade)
                {
                    break;
                }
                yield return null;
            }
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            // As in the weapon step, the arrow to load transform 1 appears only after every panel
            // has closed.
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui == null)
                {
                    break;
                }
                yield return null;
            }
            arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, AutoGameControl.GetIns().headquarter.GetLoadTransform(1), 2);
            Destroy(gameObject);
            ClearTutorial((int)tstep);
        }
        /// <summary>
        /// Two-part step. First it reveals the second headquarters actor with an effect and guides
        /// the player to it and to the actor panel's try button. Then it reveals the module for the
        /// current tutorial step, shows dialogue entry 6, and guides the player into the challenge
        /// panel's start button.
        /// </summary>
        IEnumerator StartUnlockDungeonsTutorial()
        {
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
            // actorlist must hold at least two entries. The actor at index 1 is hidden so that it
            // can reappear under the effect below, with the camera already on it.
            var tryhero = AutoGameControl.GetIns().headquarter.actorlist[1];
            tryhero.SetActive(false);
            AutoGameControl.GetIns().heroCamera.SetMainTarget(tryhero);
            yield return new WaitForSeconds(1.0f);
            var eff=Instantiate(AutoMapConfig.GetIns().transIn, tryhero.transform.position, tryhero.transform.rotation);
            // The effect is placed at the actor's position and rotation and removed after 2
            // seconds. The actor becomes visible 0.5 seconds after the effect starts.
            Destroy(eff, 2);
            yield return new WaitForSeconds(0.5f);
            tryhero.SetActive(true);
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(368));
            var arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, tryhero.transform);
            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            while (true)
            {
                if (AutoGameControl.GetIns().uigame.enterBar.transform.localScale.magnitude > 1)
                {
                    var go = AutoGameControl.GetIns().uigame.enterBar.GetEnterObj();
                    if (go != null)
                    {
                        // Here the enter-bar object must be the revealed actor itself, not a
                        // module NPC.
                        if (go == tryhero)
                        {
                            break;
                        }
                    }
                }
                yield return null;
            }
            if (arraw != null)
            {
                Destroy(arraw);
            }
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.tutorialui.LightEnterBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            GameObject toui = null;
            while (true)
            {
                toui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (toui != null)
                {
                    if (toui.GetComponent<UIChooseActor>() != null)
                    {
                        AutoGameControl.GetIns().uigame.tutorialui.HideLightInmidiertily();
                        AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
                        AutoGameControl.GetIns().uigame.ShowUITransition();
                        break;
                    }
                }
                yield return null;
            }
            yield return new WaitForSeconds(1);
            // SetTryEnable is called on the panel captured when the loop above ended, before the
            // transition is hidden and before the top UI is read again.
            toui.GetComponent<UIChooseActor>().SetTryEnable();
            AutoGameControl.GetIns().uigame.HideUITransition();
            toui = AutoGameControl.GetIns().uigame.GetTopUI();
            Button trybtn = toui.GetComponent<UIChooseActor>().trybtn;
            AutoGameControl.GetIns().uigame.tutorialui.SetLightTarget(trybtn.GetComponent<RectTransform>());
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            while (true)
            {
                toui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (toui == null)
                {
                    break;
                }
                yield return null;
            }
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            // The module index is read before the tutorial step is advanced. Reading it after the
            // increment would select the module for the following step.
            var levelindex = AutoGameControl.GetIns().headquarter.GetModuleIndexByTutorial(GameManager.GetGameManager().GetTutoriolStep());
            GameManager.GetGameManager().SetTutoriolStep(GameManager.GetGameManager().GetTutoriolStep() + 1);
            // After this point the flow matches the other module steps, but no second step
            // increment follows, so this coroutine advances the tutorial step exactly once.
            yield return new WaitForSeconds(1.5f);
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex).gameObject);
            var dl = AutoGameControl.GetIns().headquarter.PlayShowModule(levelindex, AutoGameControl.GetIns().headquarter.transform.position);
            yield return new WaitForSeconds(dl);
            LocalNavMeshBuilder.updateWeight = 1;
            AutoGameControl.GetIns().headquarter.PlayShowModuleNpc(levelindex);
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(false);
            yield return new WaitForSeconds(1);
            var dui = AutoGameControl.GetIns().uigame.ShowDialugueUI();
            dui.GetComponent<UIDialogue>().SetDialogue(dialogue.GetComponent<DialogueList>().dialoguelist[6]);
            while (dui != null)
            {
                yield return null;
            }
            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            AutoGameControl.GetIns().heroCamera.SetMainTarget(AutoGameControl.GetIns().currectHero.gameObject);
            AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, TextConfig.GetIns().GetText(368));
            arraw = Instantiate(AutoMapConfig.GetIns().targetArrow);
            arraw.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, AutoGameControl.GetIns().headquarter.GetLoadTransform(levelindex), 2);
            while (true)
            {
                if (AutoGameControl.GetIns().uigame.enterBar.transform.localScale.magnitude > 1)
                {
                    var go = AutoGameControl.GetIns().uigame.enterBar.GetEnterObj();
                    if (go != null)
                    {
                        if (AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].HasNpc(go))
                        {
                            break;
                        }
                    }
                }
                yield return null;
            }
            if (arraw != null)
            {
                Destroy(arraw);
            }
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            AutoGameControl.GetIns().headquarter.mapModuleList[levelindex].SetNpcCanUse(true);
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.tutorialui.LightEnterBtn();
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            GameObject topui = null;
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui != null)
                {
                    if (topui.GetComponent<UIChalengeMode>() != null)
                    {
                        AutoGameControl.GetIns().uigame.tutorialui.HideLightInmidiertily();
                        AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
                        AutoGameControl.GetIns().uigame.ShowUITransition();
                        break;
                    }
                }
                yield return null;
            }
            yield return new WaitForSeconds(1);
            AutoGameControl.GetIns().uigame.HideUITransition();
            topui = AutoGameControl.GetIns().uigame.GetTopUI();
            // startgameBtn is read from the panel on top after the transition, which is expected
            // to still be the challenge panel.
            RectTransform playbtn = topui.GetComponent<UIChalengeMode>().startgameBtn.GetComponent<RectTransform>();
            AutoGameControl.GetIns().uigame.tutorialui.SetLightTarget(playbtn);
            AutoGameControl.GetIns().uigame.tutorialui.PressHand();
            // The wait ends when no panel is on top, whether the challenge was started or the
            // panel was simply closed.
            while (true)
            {
                topui = AutoGameControl.GetIns().uigame.GetTopUI();
                if (topui == null)
                {
                    break;
                }
                yield return null;
            }
            AutoGameControl.GetIns().uigame.tutorialui.HideLight();
            AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            Destroy(gameObject);
            ClearTutorial((int)tstep);
        }
    }
}
