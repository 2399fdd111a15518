/*
 * Runs a level scene made of a sequence of rooms, creating one ActionCreater child for each
 * MapModule. The hero starts at the first room's load position once that room is revealed.
 * ChangeAction advances mCurrectAcIndex. While rooms remain, SetActionSwitch hides the hero, flies
 * the camera to the next room, removes the previous room, shows the new one and respawns the hero.
 * After the last room, GameFinish raises the auto level and shows the finish UI.
 * PlayGoToHeadquaters clears loot and rooms, stores the requested load position in
 * AutoMapConfig.HeadPosIndex and loads the "archor" scene. Each time the hero reappears in a room,
 * activation first waits for LocalNavMeshBuilder.updateWeight to reach -1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Data;

namespace AlbeVex
{
    public class LevelDirector : MonoBehaviour
    {
        /// <summary>
        /// Units per second. GetFlyTime divides the path length by this value.
        /// </summary>
        public float cameFlySpeed = 20.0f;//相机飞行速度
        public VirtualCamera heroCamera;
        public GameObject lightgroup;
        public UIGamePlay uigame;
        public Transform loottrans;
        public HeroLoader heroLoader;

        public AnimationCurve viewcurve;
        public MapModule[] mapmodue;
        /// <summary>
        /// Holds one ActionCreater per MapModule, in the same order. mCurrectAcIndex selects the
        /// active room.
        /// </summary>
        private List<ActionCreater> acreaterList;
        private int mCurrectAcIndex = 0;
        void Awake()
        {
            acreaterList = new List<ActionCreater>();
            AutoGameControl.GetIns().heroCamera = heroCamera;
            AutoGameControl.GetIns().uigame = uigame;
            AutoGameControl.GetIns().actDirector = gameObject;
            AutoGameControl.GetIns().lootTrans = loottrans;
            AutoGameControl.GetIns().uigame.SetModeTime(AutoMapConfig.GetIns().GameMode,AutoMapConfig.GetIns().GameGroup,AutoMapConfig.GetIns().GameLevel);
            AutoGameControl.GetIns().uigame.ShowPauseBtn();
        }
        void Start()
        {
            StartCoroutine("InitGame");
        }
        IEnumerator InitGame()
        {
            // LoadHero runs first; the lines below then move AutoGameControl.currectHero to the
            // first room.
            LoadHero();
            acreaterList.Clear();
            for (int i = 0; i < mapmodue.Length; i++)
            {
                ActionCreater ac = new GameObject("actionCreater").AddComponent<ActionCreater>();
                ac.transform.SetParent(transform);
                ac.transform.localScale = new Vector3(1, 1, 1);
                ac.InitWithModule(mapmodue[i]);
                acreaterList.Add(ac);
            }
            mCurrectAcIndex = 0;
            // Needs at least one map module, otherwise index 0 is out of range.
            Vector3 pos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0);
            AutoGameControl.GetIns().currectHero.transform.SetParent(null, true);
            AutoGameControl.GetIns().currectHero.transform.position = pos;
            AutoGameControl.GetIns().heroCamera.SetCameraToActor();
            float shoroomtime = acreaterList[mCurrectAcIndex].ShowActionRoom();
            GetComponent<LocalNavMeshBuilder>().m_Tracked = transform;
            // The hero is not activated until the first room has finished its reveal animation.
            yield return new WaitForSeconds(shoroomtime);
            GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transIn, pos + new Vector3(0, 0.1f, 0), new Quaternion());
            GameObject.Destroy(eff, 2.0f);
            yield return new WaitForSeconds(0.5f);
            // Polls once per frame until updateWeight equals -1. If it never does, the hero stays
            // hidden.
            while (LocalNavMeshBuilder.updateWeight != -1)
            {
                yield return null;
            }
            // The agent is enabled and the hero repositioned before it is activated.
            AutoGameControl.GetIns().currectHero.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
            AutoGameControl.GetIns().currectHero.transform.SetParent(null, true);
            AutoGameControl.GetIns().currectHero.transform.position = pos;
            AutoGameControl.GetIns().currectHero.gameObject.SetActive(true);
            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
        }

        void LoadHero()
        {
            // The hero is spawned at the origin. InitGame then moves it to the first room.
            Vector3 pos = new Vector3();
            HeroLoader hl = GameObject.Instantiate(heroLoader, pos, new Quaternion());
            hl.hero.SetActive(false);
            AutoGameControl.GetIns().currectHero.transform.SetParent(null, true);
            AutoGameControl.GetIns().currectHero.transform.position = pos;
            AutoGameControl.GetIns().heroCamera.SetCameraToActor();
        }
        /// <summary>
        /// 到下一个房间
        /// </summary>
        public void ChangeAction()
        {
            StartCoroutine("ChangeActionCoroutine");
        }
        IEnumerator ChangeActionCoroutine()
        {
            yield return new WaitForSeconds(0.1f);
            // The index is raised before the check. With 3 rooms, the third call makes it 3, which
            // equals the count and starts GameFinish.
            mCurrectAcIndex++;
            if (mCurrectAcIndex < acreaterList.Count)
            {
                StartCoroutine("SetActionSwitch");
            }
            else
            {
                StartCoroutine("GameFinish");
            }
            yield return new WaitForSeconds(0.5f);
        }
        IEnumerator GameFinish()
        {
            uigame.ShowUITransition();
            int autolevel = GameManager.GetGameManager().GetAutoLevel();
            // Each finished run raises the stored auto level by exactly one.
            GameManager.GetGameManager().SetAutoLevel(autolevel + 1);
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.bosslifeBar.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.3f);
            GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transOut, AutoGameControl.GetIns().currectHero.transform.position + new Vector3(0, 0.1f, 0), new Quaternion());
            GameObject.Destroy(eff, 2.0f);
            yield return new WaitForSeconds(0.5f);
            AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);
            yield return new WaitForSeconds(1.5f);
            uigame.ShowGameFinish();
        }
        public void GotoHeadquatersByPos(int postype)
        {
            // postype becomes AutoMapConfig.HeadPosIndex. GoToHeadquaters passes 0 and
            // GotoNextLevel passes 1, and Headquarter uses that index for both the spawn point and
            // the module UI it opens.
            StartCoroutine("PlayGoToHeadquaters", postype);
        }
        public void GoToHeadquaters()
        {
            StartCoroutine("PlayGoToHeadquaters", 0);
        }
        public void GotoNextLevel()
        {
            StartCoroutine("PlayGoToHeadquaters", 1);
        }
        void ClearLoot()
        {
            // Children with AutoReward are kept and their pickup collider radius raised to 40; all
            // other children are destroyed. Destroy takes effect at the end of the frame, so child
            // indices do not shift during the loop.
            for (int i = 0; i < AutoGameControl.GetIns().lootTrans.childCount; i++)
            {
                if (AutoGameControl.GetIns().lootTrans.GetChild(i).GetComponent<AutoReward>() != null)
                {
                    AutoGameControl.GetIns().lootTrans.GetChild(i).GetComponent<SphereCollider>().radius = 40f;
                }
                else
                {
                    GameObject.Destroy(AutoGameControl.GetIns().lootTrans.GetChild(i).gameObject);
                }
            }
        }
        IEnumerator PlayGoToHeadquaters(int topostype)
        {
            AutoGameControl.GetIns().uigame.HidePauseBtn();
            ClearLoot();
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < acreaterList.Count; i++)
            {
                // Null entries are skipped, so rooms already destroyed do not break the cleanup.
                if (acreaterList[i] != null)
                {
                    acreaterList[i].RemoveActionRoom();
                }
            }
            acreaterList.Clear();
            // The exit effect and its 2 second wait only happen if the hero is still active, for
            // example not after GameFinish has hidden it.
            if (AutoGameControl.GetIns().currectHero.gameObject.activeInHierarchy)
            {
                GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transOut, AutoGameControl.GetIns().currectHero.transform.position + new Vector3(0, 0.1f, 0), new Quaternion());
                GameObject.Destroy(eff, 2.0f);
                AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);
                yield return new WaitForSeconds(2f);
            }
            AutoMapConfig.GetIns().HeadPosIndex = topostype;
            GameManager.GetGameManager().gotoNextScene("archor");
        }
        IEnumerator SetActionSwitch()
        {
            AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            // Player input is off for the whole switch and turned back on at the end.
            AutoGameControl.GetIns().autoInput.SetActive(false);
            // Zeroes velocity, movement and shooting so the hero carries no motion or fire into
            // the next room.
            AutoGameControl.GetIns().currectHero.GetComponent<Rigidbody>().velocity = new Vector3();
            AutoGameControl.GetIns().currectHero.Move(new Vector3(), Time.fixedDeltaTime);
            AutoGameControl.GetIns().currectHero.Shoot(new Vector3(), false);
            GameObject ef = GameObject.Instantiate(AutoMapConfig.GetIns().transOut);
            ef.transform.position = AutoGameControl.GetIns().currectHero.transform.position;
            ef.transform.localRotation = new Quaternion();
            ClearLoot();
            AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);
            // The random switch type is passed on to MoveCamera and TransformActor.
            SwitchActionType swtype = GetSwitchType();
            yield return new WaitForSeconds(1f);
            GameObject.Destroy(ef, 1.0f);
            // The hero is only moved once the camera flight has finished.
            yield return StartCoroutine("MoveCamera", swtype);
            #region 传送Hero代码段
            Vector3 pos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0);
            AutoGameControl.GetIns().currectHero.transform.position = pos;
            heroCamera.SetMainTarget(AutoGameControl.GetIns().currectHero.gameObject, 1);
            heroCamera.cameraType = CameraType.LookActor;
            // The previous room is removed only after the camera reached the new one. This needs
            // mCurrectAcIndex of at least 1, which holds because ChangeAction increments it from 0
            // first.
            acreaterList[mCurrectAcIndex].transform.SetParent(transform, true);
            acreaterList[mCurrectAcIndex - 1].transform.SetParent(transform, true);
            acreaterList[mCurrectAcIndex - 1].RemoveActionRoom();
            float shoroomtime = acreaterList[mCurrectAcIndex].ShowActionRoom();
            yield return new WaitForSeconds(shoroomtime);
            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            // Input is only re-enabled after the hero has respawned.
            yield return StartCoroutine("TransformActor", swtype);
            #endregion
            AutoGameControl.GetIns().autoInput.SetActive(true);
        }
        IEnumerator TransformActor(SwitchActionType swtype)
        {
            Vector3 pos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0);
            GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transIn, pos + new Vector3(0, 0.1f, 0), new Quaternion());
            GameObject.Destroy(eff, 2.0f);
            yield return new WaitForSeconds(0.5f);
            while (LocalNavMeshBuilder.updateWeight != -1)
            {
                yield return null;
            }
            AutoGameControl.GetIns().currectHero.transform.SetParent(null, true);
            AutoGameControl.GetIns().currectHero.transform.position = pos;
            AutoGameControl.GetIns().currectHero.gameObject.SetActive(true);
        }
        IEnumerator MoveCamera(SwitchActionType swtype)
        {
            // A two-point path from the hero's position to the next room's load position.
            Vector3[] camerapath = GetPathByType(swtype, true);
            float camemovetime = GetFlyTime(camerapath);
            // A temporary target is moved by DOMove for the camera to follow. It is destroyed once
            // the flight ends.
            GameObject cameraTarget = new GameObject();
            cameraTarget.transform.position = AutoGameControl.GetIns().currectHero.transform.position;
            cameraTarget.transform.rotation = AutoGameControl.GetIns().currectHero.transform.rotation;
            heroCamera.SetMainTarget(cameraTarget, 1);
            heroCamera.cameraType = CameraType.ScreenMove;
            cameraTarget.transform.DOMove(camerapath[1], camemovetime);
            float elapsed = 0;
            float turnTime = camemovetime;
            float turned = 0;
            float baseydegree = heroCamera.yDegree;
            // Random.Range with integers excludes the upper bound, giving 0, 1 or 2, so the extra
            // yaw is -90, 0 or 90 degrees.
            float addDegree = UnityEngine.Random.Range(0, 3) * 90 - 90;
            float viewTime = camemovetime * 1.0f;
            float viewbase = heroCamera.mycamera.fieldOfView;
            while (elapsed < camemovetime)
            {
                yield return null;
                elapsed += Time.deltaTime;
                if (elapsed < turnTime)
                {
                    // The turn is linear in time. With +90 degrees over a 2 second flight, the
                    // camera has turned 45 degrees after 1 second.
                    turned = addDegree * elapsed / turnTime;
                    heroCamera.yDegree = baseydegree + turned;
                }
                else
                {
                    heroCamera.yDegree = baseydegree + addDegree;
                }
                if (elapsed < viewTime)
                {
                    // The field of view is the starting value scaled by the curve at normalized
                    // time, so a curve value of 1 keeps the original FOV.
                    float fov = viewcurve.Evaluate(elapsed / viewTime) * viewbase;
                    heroCamera.mycamera.fieldOfView = fov;
                }
                else
                {
                    heroCamera.mycamera.fieldOfView = viewbase;
                }
            }
            // Snaps to the final yaw and the original FOV, since the last frame can end past the
            // flight time.
            heroCamera.yDegree = baseydegree + addDegree;
            heroCamera.mycamera.fieldOfView = viewbase;
            // The light group is turned against the camera yaw, so lighting keeps the same
            // direction on screen after the turn.
            lightgroup.transform.localEulerAngles = new Vector3(0, -heroCamera.yDegree, 0);
            GameObject.Destroy(cameraTarget);
        }
        SwitchActionType GetSwitchType()
        {
            // With integer arguments the result is 1 to 12.
            int number = UnityEngine.Random.Range(1, 13);
            return (SwitchActionType)number;
        }
        float GetFlyTime(Vector3[] path)
        {
            float flytime = 0;
            for (int i = 0; i < path.Length - 1; i++)
            {
                flytime += (path[i + 1] - path[i]).magnitude / cameFlySpeed;
            }
            // A short flight is stretched to 1.01 seconds. For example, 10 units at 20 per second
            // (0.5 s) becomes 1.01 s, while 60 units stays 3 s.
            if (flytime < 1f)
                flytime = 1.01f;
            return flytime;
        }
        Vector3[] GetPathByType(SwitchActionType swatype, bool iscamera)
        {
            Vector3 endpos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0);
            Vector3[] retArr = new Vector3[2];
            retArr[0] = AutoGameControl.GetIns().currectHero.transform.position;
            retArr[1] = endpos;

            return retArr;
        }
    }
}
