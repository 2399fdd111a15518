/*
 * Pause panel placed under a UIGamePlay object, which it calls back to resume, exit or leave the
 * tutorial. Exit in tutorial mode goes to the start screen and returns at once. In other modes it
 * ends the game, removes the panel and reports a failed level or challenge to tracking.
 */
using UnityEngine;

namespace AlbeVex
{
    public class UIPause : MonoBehaviour
    {
        public RectTransform leftdown;
        public RectTransform righttop;

        // Use this for initialization
        void Start()
        {

        }

        public void CloseUI()
        {
            transform.parent.GetComponent<UIGamePlay>().GameResume();
            transform.parent.GetComponent<UIGamePlay>().RemoveUI(gameObject);
        }

        public void Exit()
        {
            if(AutoMapConfig.GetIns().GameMode == GameMode.Tutorial)
            {
                transform.parent.GetComponent<UIGamePlay>().GotoStartScreen();
                return;
            }

            transform.parent.GetComponent<UIGamePlay>().GameExit(0);
            transform.parent.GetComponent<UIGamePlay>().RemoveUI(gameObject);

            if(AutoMapConfig.GetIns().GameMode == GameMode.Level)
            {
                // The level id has the form level_<group>_<level>; for example, group 2 level 5
                // gives level_2_5. Modes other than Level and Challenge report nothing.
                TrackingManager.GetIns().FaildLevel("level_" + AutoMapConfig.GetIns().GameGroup + "_" + AutoMapConfig.GetIns().GameLevel);
            }
            else if(AutoMapConfig.GetIns().GameMode == GameMode.Challenge)
            {
                TrackingManager.GetIns().FaildLevel("Challenge");
            }
        }

        public void OnShowEnd()
        {
            Camera cam = AutoGameControl.GetIns().heroCamera.mycamera;
            Vector3 ldPos = cam.ScreenToViewportPoint(leftdown.position);
            // rtPos becomes the viewport extent from the lower-left marker to the upper-right
            // marker. The lines below then scale both values by cswidth and csheight.
            Vector3 rtPos = cam.ScreenToViewportPoint(righttop.position) - ldPos;

            ldPos.x *= GameManager.GetGameManager().cswidth;
            ldPos.y *= GameManager.GetGameManager().csheight;
            rtPos.x *= GameManager.GetGameManager().cswidth;
            rtPos.y *= GameManager.GetGameManager().csheight;

            SdkManager.GetIns().LevelPause();
        }
    }
}
