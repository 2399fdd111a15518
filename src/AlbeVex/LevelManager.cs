/*
 * Runs a level's opening as a per-frame state machine. The screen mask fades out from opaque
 * black. The hidden actor then appears and slides down onto the spawn point while the camera's
 * look point sinks with it, and the map loader is spawned there. Finally the camera moves to the
 * spot HeroCamera computes, and HeroCamera takes the actor as its target. m_delay counts seconds
 * in the current state, and Start must place actor and camera before the first Update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
    public class LevelManager : MonoBehaviour
    {
        public LevelTargetType gameTargetType;

        public Camera mainCamera;
        public GameObject playerActor;
        public GameObject screenMask;
        public Transform loadActorPos;
        public GameObject mapCubeManager;
        public GameObject mapLoader;

        private GameState gamestate;

        /// <summary>
        /// Seconds spent in the current state; Update adds the frame time before dispatching, and
        /// every transition sets it back to 0.
        /// </summary>
        private float m_delay;
        /// <summary>
        /// Length of the fade in ScreenFadeIn; the later states set it but finish by position, not
        /// by time.
        /// </summary>
        private float m_stateDelay;

        private GameObject m_actor;
        private Vector3 lookatpos;

        /// <summary>
        /// Start height above the spawn point and, doubled, the drop speed: 40 units per second
        /// covers the 20 units in 0.5 s.
        /// </summary>
        float actorhigh = 20f;
        /// <summary>
        /// The look point sinks from here to 2 above the spawn at (15 - 2) * 2 = 26 units per
        /// second, so its 13 units also take 0.5 s.
        /// </summary>
        float cameraLookHigh = 15f;

        public enum LevelTargetType
        {
            ClearAllTrigger = 0,
                ClearTargetTrigger = 1,
        }

        // Use this for initialization
        void Start()
        {
            // The actor is created hidden and without gravity so it stays put until
            // LoadPlayerActor moves it.
            m_actor = GameObject.Instantiate(playerActor);
            m_actor.SetActive(false);
            m_actor.GetComponent<Rigidbody>().useGravity = false;

            m_actor.transform.position = loadActorPos.position + new Vector3(0, actorhigh, 0);
            mainCamera.transform.position = loadActorPos.position + new Vector3(0, 4, -5);


            lookatpos = loadActorPos.position + new Vector3(0, cameraLookHigh, 0);
            mainCamera.transform.LookAt(lookatpos);

            for (int i = 0; i < screenMask.transform.childCount; i++)
            {
                screenMask.transform.GetChild(i).gameObject.SetActive(false);
            }
            mapCubeManager.GetComponent<MapCubeManager>().HideAllCube();
        }



        void Update()
        {
            m_delay += Time.deltaTime;
            switch (gamestate)
            {
                case GameState.GameNull:
                    gamestate = GameState.GameInit;
                    m_stateDelay = 3f;

                    m_delay = 0;
                    break;
                case GameState.GameInit:
                    if (ScreenFadeIn() == true)
                    {
                        gamestate = GameState.GameLoadActor;
                        m_delay = 0;
                        m_stateDelay = 1f;
                    }
                    break;
                case GameState.GameLoadActor:
                    if (LoadPlayerActor() == true)
                    {
                        gamestate = GameState.GameStart;
                        m_delay = 0;
                        m_stateDelay = 2f;

                        GameObject mapObj = GameObject.Instantiate(mapLoader, loadActorPos.position, new Quaternion());
                    }
                    break;
                case GameState.GameStart:
                    if (LoadUIToStartGame() == true)
                    {
                        gamestate = GameState.GamePlay;
                        m_delay = 0;
                        m_stateDelay = 2f;
                    }
                    break;
                case GameState.GamePlay:

                    break;
                case GameState.GameStop:
                    break;
                case GameState.GameEnd:
                    break;
            }
        }

        private void InitGameData()
        {

        }

        bool ScreenFadeIn()
        {
            Color colTemp = new Color(0f, 0f, 0f, 0f);
            // With a 3 s fade, alpha is 1 - 1.5 / 3 = 0.5 at 1.5 s; a duration of 0 skips this
            // branch, so there is no division by zero.
            if (m_delay < m_stateDelay)
            {
                colTemp.a = 1f - m_delay / m_stateDelay;
                screenMask.GetComponent<Image>().color = colTemp;
                return false;
            }
            else
            {
                screenMask.GetComponent<Image>().color = colTemp;
                return true;
            }
        }

        /// <summary>
        /// Called every frame of the load state; MoveTowards never overshoots, so the actor ends
        /// exactly on the spawn point.
        /// </summary>
        bool LoadPlayerActor()
        {
            m_actor.SetActive(true);
            bool isFinish = false;
            m_actor.transform.position = Vector3.MoveTowards(m_actor.transform.position, loadActorPos.position, Time.deltaTime * actorhigh * 2f);
            lookatpos = Vector3.MoveTowards(lookatpos, loadActorPos.position + new Vector3(0, 2f, 0), Time.deltaTime * (cameraLookHigh - 2f) * 2f);

            // The actor stops exactly at the spawn point, so this finishes once it is within 0.001
            // above the spawn.
            if (m_actor.transform.position.y - loadActorPos.position.y < 0.001f)
            {
                m_actor.GetComponent<Rigidbody>().useGravity = true;
                isFinish = true;
            }

            mainCamera.transform.LookAt(lookatpos);
            return isFinish;
        }

        bool LoadUIToStartGame()
        {
            bool isFinish = false;

            Vector3 targetpos = mainCamera.GetComponent<HeroCamera>().GetCameraPosByTargetpPos(loadActorPos.position);
            // Speed grows with time in the state at m_delay * 10 units per second, so 5 at 0.5 s
            // and 20 at 2 s, and the camera accelerates into place.
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, targetpos, Time.deltaTime * m_delay * 10);
            lookatpos = Vector3.MoveTowards(lookatpos, loadActorPos.position, Time.deltaTime * 10);
            mainCamera.transform.LookAt(lookatpos);

            // Completion depends only on the camera position; the look point may still be moving
            // when control passes to HeroCamera.
            if ((mainCamera.transform.position - targetpos).magnitude < 0.001f)
            {
                for (int i = 0; i < screenMask.transform.childCount; i++)
                {
                    screenMask.transform.GetChild(i).gameObject.SetActive(true);
                }
                mainCamera.GetComponent<HeroCamera>().m_target = m_actor;
                mainCamera.GetComponent<HeroCamera>().SetLookPos(loadActorPos.position);
                isFinish = true;
            }
            return isFinish;
        }
    }
}
