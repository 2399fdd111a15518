/*
 * Runs one archor-mode session: it puts this scene's references into the AutoGameControl and
 * AutoMapConfig singletons, builds one ActionCreater per MapModule, and moves the hero through
 * their rooms in array order. Awake does the wiring and Start launches InitGame, which places the
 * hero in the first room. Each ChangeAction call advances mCurrectAcIndex and either runs the
 * room-to-room transition (hero hidden, camera flown, next room shown, hero respawned) or, after
 * the last room, the finish sequence. The headquarters calls remove every room and reload the
 * "archor" scene after storing the chosen HeadPosIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG;
using DG.Tweening;

namespace AlbeVex
{
    public class ArchorDirector : MonoBehaviour
    {
        public VirtualCamera heroCamera;
        /// <summary>
        /// GetFlyTime divides each camera path segment length by this value to get seconds of
        /// flight.
        /// </summary>
        public float cameFlySpeed = 20f;
        /// <summary>
        /// Rotated about Y to the negative of the camera's final yaw after each camera flight, so
        /// it turns with the view.
        /// </summary>
        public GameObject lightgroup;
        public UIGamePlay uigame;
        public Transform loottrans;
        public HeroLoader heroLoader;
        /// <summary>
        /// Sampled with normalized flight time 0 to 1 and multiplied by the camera's base field of
        /// view, so a value of 1 leaves the view unchanged.
        /// </summary>
        public AnimationCurve viewcurve;

        public int group;

        /// <summary>
        /// One ActionCreater is built per entry, and rooms are visited in this array order.
        /// </summary>
        public MapModule[] mapmodue;
        List<ActionCreater> acreaterList;
        /// <summary>
        /// Index of the room the hero is in; when it reaches acreaterList.Count,
        /// ChangeActionCoroutine runs GameFinish.
        /// </summary>
        int mCurrectAcIndex;

        void Awake()
        {
            // Mode, group and level are stored first because SetModeTime below reads them back
            // from AutoMapConfig; the level always starts at 0 here.
            AutoMapConfig.GetIns().GameMode = GameMode.Archor;
            AutoMapConfig.GetIns().GameGroup = group;
            AutoMapConfig.GetIns().GameLevel = 0;

            acreaterList = new List<ActionCreater>();

            AutoGameControl.GetIns().heroCamera = heroCamera;
            AutoGameControl.GetIns().uigame = uigame;
            AutoGameControl.GetIns().actDirector = gameObject;
            AutoGameControl.GetIns().lootTrans = loottrans;
            AutoGameControl.GetIns().uigame.SetModeTime(AutoMapConfig.GetIns().GameMode, AutoMapConfig.GetIns().GameGroup, AutoMapConfig.GetIns().GameLevel);
            AutoGameControl.GetIns().uigame.ShowPauseBtn();
        }

        void Start()
        {
            // Run from Start rather than Awake, so the singleton wiring done in Awake is in place
            // before the coroutine uses it.
            StartCoroutine("InitGame");
        }

        IEnumerator InitGame()
        {
            // LoadHero must run first, because the steps below move the hero through
            // AutoGameControl.currectHero.
            LoadHero();

            acreaterList.Clear();

            for (int i = 0; i < mapmodue.Length; i++)
            {
                // Each creator gets its own GameObject under this director with unit local scale
                // and is then filled from its MapModule.
                GameObject acobj = new GameObject("actionCreater");
                ActionCreater ac = acobj.AddComponent<ActionCreater>();
                ac.transform.SetParent(transform);
                ac.transform.localScale = new Vector3(1f, 1f, 1f);
                ac.InitWithModule(mapmodue[i]);
                acreaterList.Add(ac);
            }

            // mapmodue needs at least one entry, otherwise acreaterList[0] throws.
            mCurrectAcIndex = 0;
            Vector3 pos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0f);

            AutoGameControl.GetIns().currectHero.transform.SetParent(null);
            AutoGameControl.GetIns().currectHero.transform.position = pos;
            AutoGameControl.GetIns().heroCamera.SetCameraToActor();
            // ShowActionRoom returns the room's reveal time; the wait keeps the hero hidden until
            // the room is shown.
            float shoroomtime = acreaterList[mCurrectAcIndex].ShowActionRoom();
            yield return new WaitForSeconds(shoroomtime);

            // Entry effect placed 0.1 units above the spawn point and destroyed after 2 seconds;
            // the hero appears 0.5 seconds later.
            GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transIn, pos + new Vector3(0f, 0.1f, 0f), Quaternion.identity);
            GameObject.Destroy(eff, 2f);

            yield return new WaitForSeconds(0.5f);
            AutoGameControl.GetIns().currectHero.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
            AutoGameControl.GetIns().currectHero.transform.SetParent(null);
            AutoGameControl.GetIns().currectHero.transform.position = pos;
            AutoGameControl.GetIns().currectHero.gameObject.SetActive(true);
            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
        }

        /// <summary>
        /// Spawns the hero at the origin with its model inactive. From here on the hero is reached
        /// only through AutoGameControl's currectHero.
        /// </summary>
        void LoadHero()
        {
            Vector3 firstpos = new Vector3();
            HeroLoader loader = GameObject.Instantiate(heroLoader, firstpos, Quaternion.identity);
            loader.hero.SetActive(false);

            // currectHero is used right after the loader is instantiated, so it must already refer
            // to the hero by then.
            AutoGameControl.GetIns().currectHero.transform.SetParent(null);
            AutoGameControl.GetIns().currectHero.transform.position = firstpos;

            AutoGameControl.GetIns().heroCamera.SetCameraToActor();
        }


        public void ChangeAction()
        {
            StartCoroutine("ChangeActionCoroutine");
        }

        /// <summary>
        /// postype ends up in AutoMapConfig.HeadPosIndex before the scene reload; GoToHeadquaters
        /// passes 0 and GotoNextLevel passes 1.
        /// </summary>
        public void GotoHeadquatersByPos(int postype)
        {
            StartCoroutine("PlayGoToHeadquaters",postype);
        }

        public void GoToHeadquaters()
        {
            StartCoroutine("PlayGoToHeadquaters",0);
        }

        public void GotoNextLevel()
        {
            StartCoroutine("PlayGoToHeadquaters", 1);
        }

        /// <summary>
        /// Children of lootTrans with an AutoReward are kept and get a collider radius of 40; all
        /// others are destroyed. Destroy is deferred to the end of the frame, so childCount and
        /// child indices stay stable during the loop. Each AutoReward child must also have a
        /// SphereCollider.
        /// </summary>
        void ClearLoot()
        {
            for (int i = 0; i < AutoGameControl.GetIns().lootTrans.childCount; i++)
            {
                if (AutoGameControl.GetIns().lootTrans.GetChild(i).GetComponent<AutoReward>() != null)
                    AutoGameControl.GetIns().lootTrans.GetChild(i).GetComponent<SphereCollider>().radius = 40f;
                else
                    GameObject.Destroy(AutoGameControl.GetIns().lootTrans.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Example with three MapModules: the first two calls move the index to 1 and 2 and run
        /// SetActionSwitch; the third makes it 3, equal to the count, and runs GameFinish.
        /// </summary>
        IEnumerator ChangeActionCoroutine()
        {
            yield return new WaitForSeconds(0.1f);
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

        /// <summary>
        /// Raises the saved auto level by one, stops input and plays the exit effect; the finish
        /// screen appears after 0.3 + 0.5 + 1.5 = 2.3 seconds.
        /// </summary>
        IEnumerator GameFinish()
        {

            uigame.ShowUITransition();
            int autolevel = GameManager.GetGameManager().GetAutoLevel();
            GameManager.GetGameManager().SetAutoLevel(autolevel + 1);

            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().uigame.bosslifeBar.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.3f);
            GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transOut, AutoGameControl.GetIns().currectHero.transform.position + new Vector3(0f, 0.1f, 0f), Quaternion.identity);
            Destroy(eff, 2f);
            yield return new WaitForSeconds(0.5f);
            AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);

            yield return new WaitForSeconds(1.5f);
            uigame.ShowGameFinish();
        }

        /// <summary>
        /// The exit effect and its 2 second wait play only if the hero is still active, so they are
        /// skipped when GameFinish has already hidden it. HeadPosIndex is stored right before the
        /// scene change.
        /// </summary>
        IEnumerator PlayGoToHeadquaters(int topostype)
        {
            AutoGameControl.GetIns().uigame.HidePauseBtn();
            ClearLoot();
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);

            yield return new WaitForSeconds(1f);

            for (int i = 0; i < acreaterList.Count; i++)
            {
                if (acreaterList[i] != null)
                    acreaterList[i].RemoveActionRoom();
            }
            acreaterList.Clear();
            if (AutoGameControl.GetIns().currectHero.gameObject.activeInHierarchy)
            {
                GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transOut, AutoGameControl.GetIns().currectHero.transform.position + new Vector3(0f, 0.1f, 0f), Quaternion.identity);
                Destroy(eff, 2f);
                AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);
                yield return new WaitForSeconds(2f);
            }
            AutoMapConfig.GetIns().HeadPosIndex = topostype;
            GameManager.GetGameManager().gotoNextScene("archor");
        }

        /// <summary>
        /// Moves from room mCurrectAcIndex - 1 to mCurrectAcIndex; it is started only by
        /// ChangeActionCoroutine after the increment, so the index is at least 1 and the previous
        /// room exists.
        /// </summary>
        IEnumerator SetActionSwitch()
        {
            // Input is cut off and the hero's velocity, movement and shooting are zeroed before it
            // is hidden.
            AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
            AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
            AutoGameControl.GetIns().autoInput.SetActive(false);
            AutoGameControl.GetIns().currectHero.GetComponent<Rigidbody>().velocity = Vector3.zero;
            AutoGameControl.GetIns().currectHero.Move(Vector3.zero, Time.fixedDeltaTime);
            AutoGameControl.GetIns().currectHero.Shoot(Vector3.zero, false);

            GameObject ef = GameObject.Instantiate(AutoMapConfig.GetIns().transOut);
            ef.transform.position = AutoGameControl.GetIns().currectHero.transform.position;
            ef.transform.localRotation = Quaternion.identity;
            ClearLoot();
            AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);

            SwitchActionType swtype = GetSwitchType();
            yield return new WaitForSeconds(1f);

            // The exit effect lasts 1 second past the 1 second wait, 2 seconds in total.
            GameObject.Destroy(ef, 1f);
            // Yielding the nested coroutine waits for the camera flight to end before the hero is
            // moved to the new spawn point.
            yield return StartCoroutine("MoveCamera", swtype);

            Vector3 pos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0f);
            AutoGameControl.GetIns().currectHero.transform.position = pos;

            heroCamera.SetMainTarget(AutoGameControl.GetIns().currectHero.gameObject, 1f);
            heroCamera.cameraType = CameraType.LookActor;

            // Both creators are reparented under the director with their world position kept, and
            // then the previous room is removed.
            acreaterList[mCurrectAcIndex].transform.SetParent(transform, true);
            acreaterList[mCurrectAcIndex - 1].transform.SetParent(transform, true);
            acreaterList[mCurrectAcIndex - 1].RemoveActionRoom();

            // The hero reappears only after the new room's reveal time; autoInput is re-enabled
            // last, after TransformActor finishes.
            float shoroomtime = acreaterList[mCurrectAcIndex].ShowActionRoom();
            yield return new WaitForSeconds(shoroomtime);

            AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
            yield return StartCoroutine("TransformActor", swtype);
            AutoGameControl.GetIns().autoInput.SetActive(true);
        }

        /// <summary>
        /// Plays the entry effect at the room's spawn point and activates the hero there 0.5
        /// seconds later.
        /// </summary>
        IEnumerator TransformActor(SwitchActionType swtype)
        {
            Vector3 pos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0f);
            GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transIn, pos + new Vector3(0f, 0.1f, 0f), Quaternion.identity);
            GameObject.Destroy(eff, 2f);
            yield return new WaitForSeconds(0.5f);

            AutoGameControl.GetIns().currectHero.transform.SetParent(null);
            AutoGameControl.GetIns().currectHero.transform.position = pos;
            AutoGameControl.GetIns().currectHero.gameObject.SetActive(true);

        }


        /// <summary>
        /// Flies the camera to the next spawn point by tweening a temporary target object with
        /// DOTween, while yaw and field of view are set each frame. Example: a 30 unit path at
        /// speed 20 lasts 1.5 seconds; with a +90 turn, at 0.75 seconds the yaw is base + 45 and
        /// the field of view is viewcurve(0.5) times base.
        /// </summary>
        IEnumerator MoveCamera(SwitchActionType swtype)
        {
            Vector3[] camerapath = GetPathByType(swtype, true);
            float camemovetime = GetFlyTime(camerapath);

            GameObject cmobj = new GameObject();
            cmobj.transform.position = AutoGameControl.GetIns().currectHero.transform.position;
            cmobj.transform.rotation = AutoGameControl.GetIns().currectHero.transform.rotation;

            heroCamera.SetMainTarget(cmobj, 1f);
            heroCamera.cameraType = CameraType.ScreenMove;
            cmobj.transform.DOMove(camerapath[1], camemovetime);

            float dl = 0f;
            float rocamera = camemovetime;
            float tempyde = 0f;
            float baseydegree = heroCamera.yDegree;
            // Integer Random.Range excludes the upper bound, so this gives 0, 1 or 2, that is a
            // yaw turn of -90, 0 or +90 degrees.
            float adddegreen = Random.Range(0, 3) * 90 - 90;
            float viewfloat = camemovetime * 1f;
            float viewbase = heroCamera.mycamera.fieldOfView;
            while (dl < camemovetime)
            {
                yield return null;
                dl += Time.deltaTime;
                // rocamera and viewfloat equal the flight time, so the else branches run only on
                // the last frame, once dl has passed it.
                if (dl < rocamera)
                {
                    tempyde = adddegreen * dl / rocamera;
                    heroCamera.yDegree = baseydegree + tempyde;
                }
                else
                {
                    heroCamera.yDegree = baseydegree + adddegreen;
                }

                if (dl < viewfloat)
                {
                    float tempview = viewcurve.Evaluate(dl / viewfloat) * viewbase;
                    heroCamera.mycamera.fieldOfView = tempview;
                }
                else
                {
                    heroCamera.mycamera.fieldOfView = viewbase;
                }
            }

            // Final values are set explicitly because the last frame's dl rarely lands exactly on
            // the end time.
            heroCamera.yDegree = baseydegree + adddegreen;
            heroCamera.mycamera.fieldOfView = viewbase;

            lightgroup.transform.localEulerAngles = new Vector3(0f, -heroCamera.yDegree, 0f);
            GameObject.Destroy(cmobj);
        }

        SwitchActionType GetSwitchType()
        {
            // Integer Random.Range excludes 13, so the result is 1 to 12.
            return (SwitchActionType)Random.Range(1, 13);
        }

        /// <summary>
        /// Example: one 10 unit segment at speed 20 gives 0.5 seconds, which is raised to 1.01; a
        /// 40 unit segment gives 2 seconds unchanged. Every duration under one second becomes 1.01.
        /// </summary>
        float GetFlyTime(Vector3[] path)
        {
            float camemovetime = 0f;
            for (int i = 0; i < path.Length - 1; i++)
            {
                camemovetime += (path[i + 1] - path[i]).magnitude / cameFlySpeed;
            }

            if (camemovetime < 1f)
                camemovetime = 1.01f;

            return camemovetime;
        }

        /// <summary>
        /// Two-point straight path from the hero's current position to the current room's spawn
        /// point.
        /// </summary>
        Vector3[] GetPathByType(SwitchActionType swatype, bool iscamera)
        {
            Vector3 pos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0f);
            Vector3[] path = new Vector3[2];
            path[0] = AutoGameControl.GetIns().currectHero.transform.position;
            path[1] = pos;

            return path;
        }
    }
}
