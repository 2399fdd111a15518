/*
 * Title-screen controller. Awake passes the screen resolution and quality to GameManager, starts
 * the SDK, and puts the title and the two side images just off their places before PlayShow eases
 * them back in and sets the side images drifting. The start buttons choose the next scene from the
 * tutorial progress, and the Cancel input exits through the SDK.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using AlbeVex;

namespace AlbeVex
{

    public class UIStartScene : MonoBehaviour
    {



        public Image titleimage;
        public Image left;
        public Image right;
        public Button resetbtn;
        public Button bg;

        public GameObject actorconfig;

        public Text test;
        public Text versiontext;


        /// <summary>
        /// Resting anchored positions, read before the images are moved off so PlayShow can return
        /// them.
        /// </summary>
        Vector3 basetitlepos;
        Vector3 baseleft;
        Vector3 baseright;

        private void Awake()
        {
            GameManager.GetGameManager().cswidth = Screen.currentResolution.width;
            GameManager.GetGameManager().csheight = Screen.currentResolution.height;
            GameManager.GetGameManager().SetQuelity();

            bg.enabled = true;
            resetbtn.gameObject.SetActive(false);

            SdkManager.GetIns().AppStart();

            // Called only for its side of getting the manager instance; the result is not kept.
            FibManager.GetIns();


            basetitlepos = titleimage.GetComponent<RectTransform>().anchoredPosition3D;
            // Lifts the title by its own height; left and right are pushed out sideways by their
            // own widths.
            titleimage.GetComponent<RectTransform>().anchoredPosition3D = basetitlepos + new Vector3(0, titleimage.GetComponent<RectTransform>().sizeDelta.y, 0);

            baseleft = left.GetComponent<RectTransform>().anchoredPosition3D;
            left.GetComponent<RectTransform>().anchoredPosition3D = baseleft - new Vector3(left.GetComponent<RectTransform>().sizeDelta.x, 0, 0);

            baseright = right.GetComponent<RectTransform>().anchoredPosition3D;
            right.GetComponent<RectTransform>().anchoredPosition3D = baseright + new Vector3(right.GetComponent<RectTransform>().sizeDelta.x, 0, 0);

            // Text entry 390 from TextConfig followed by the app version.
            versiontext.text = TextConfig.GetIns().GetText(390) + Application.version;

            StartCoroutine("PlayShow");
        }

        // Use this for initialization
        void Start()
        {
            SdkManager.GetIns().HideBanner();

        }

        IEnumerator PlayShow()
        {
            yield return new WaitForSeconds(0.2f);
            // After 0.2 s all three ease back over 0.5 s; OutBack overshoots slightly before
            // settling.
            left.GetComponent<RectTransform>().DOAnchorPos3D(baseleft, 0.5f).SetEase(Ease.OutBack);
            right.GetComponent<RectTransform>().DOAnchorPos3D(baseright, 0.5f).SetEase(Ease.OutBack);
            titleimage.GetComponent<RectTransform>().DOAnchorPos3D(basetitlepos, 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.8f);
            // From 0.8 s on, each side image drifts 10 units down and outward over 3 s and back,
            // looping forever (Yoyo with -1 loops).
            left.GetComponent<RectTransform>().DOAnchorPos3D(baseleft - new Vector3(10, 10, 0), 3f).SetLoops(-1, LoopType.Yoyo);
            right.GetComponent<RectTransform>().DOAnchorPos3D(baseright - new Vector3(-10, 10, 0), 3f).SetLoops(-1, LoopType.Yoyo);
        }

        public void StartGame()
        {
            // Tutorial step 0 means the tutorial has not started, so the map is set to tutorial
            // mode, group 0, level 0 before loading "group0".
            if (GameManager.GetGameManager().GetTutoriolStep() == 0)
            {
                AutoMapConfig.GetIns().GameMode = GameMode.Tutorial;
                AutoMapConfig.GetIns().GameGroup = 0;
                AutoMapConfig.GetIns().GameLevel = 0;

                GameManager.GetGameManager().gotoNextScene("group0");
            }
            else
            {
                GameManager.GetGameManager().gotoNextScene("archor");
            }
        }

        public void NewGame()
        {
            // Removes every PlayerPrefs key, not just game progress.
            PlayerPrefs.DeleteAll();
        }

        public void ContinueGame()
        {
            GameManager.GetGameManager().gotoNextScene("arcade");
        }


        public void ShowCover()
        {
        }

        public void HideCover()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Fires on the frame the Cancel input is released.
            if (Input.GetButtonUp("Cancel"))
            {
                SdkManager.GetIns().SdkExit();
            }
        }


    }
}
