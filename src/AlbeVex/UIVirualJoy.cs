/*
 * Slides the on-screen joysticks in and out and applies the player's joystick settings. Awake
 * records the on-screen anchored positions and applies the settings, and Start then parks both
 * sticks off screen by their own width. ShowVirualJoy and HideVirualJoy animate between those two
 * positions on unscaled time. The VirtualJoy components are disabled at the start of each slide
 * and re-enabled only when the show slide completes, so the sticks take no input while moving or
 * hidden. The right stick holds the shoot controls as children, and only children that carry a
 * VirtualJoy are touched.
 */
using UnityEngine;
using DG.Tweening;
using GameInput;
namespace AlbeVex
{
    public class UIVirualJoy : MonoBehaviour
    {
        public RectTransform leftJoy;
        public RectTransform rightJoy;
        public RectTransform shootJoy;
        public RectTransform autoShootJoy;
        /// <summary>
        /// On-screen anchored positions saved in Awake; both the show and hide targets are computed
        /// from these.
        /// </summary>
        Vector3 leftjoyApos;
        Vector3 rightjoyApos;

        /// <summary>
        /// 停用摇杆功能
        /// </summary>
        /// <param name="joytype">1:控制左摇杆  2：控制右摇杆 3：控制左右摇杆</param>
        public void StopJoy(int joytype)
        {
            // Any value other than 1, 2 or 3 does nothing.
            if (joytype == 1)
            {
                leftJoy.GetComponent<VirtualJoy>().StopJoyTouch();
            }
            else if (joytype == 2)
            {
                // Only children that carry a VirtualJoy are stopped; other children of the right
                // stick are skipped.
                for (int i = 0; i < rightJoy.childCount; ++i)
                {
                    if (rightJoy.GetChild(i).GetComponent<VirtualJoy>() != null)
                    {
                        rightJoy.GetChild(i).GetComponent<VirtualJoy>().StopJoyTouch();
                    }
                }
            }
            else if (joytype == 3)
            {
                leftJoy.GetComponent<VirtualJoy>().StopJoyTouch();
                for (int i = 0; i < rightJoy.childCount; ++i)
                {
                    if (rightJoy.GetChild(i).GetComponent<VirtualJoy>() != null)
                    {
                        rightJoy.GetChild(i).GetComponent<VirtualJoy>().StopJoyTouch();
                    }
                }
            }
        }

        void Awake()
        {
            leftjoyApos = leftJoy.anchoredPosition3D;
            rightjoyApos = rightJoy.anchoredPosition3D;
            ResetJoySetting();
        }
        // Use this for initialization
        void Start()
        {
            // With a stored x of 150 and a width of 300, the left stick parks at -150, left of its
            // place by its own width; the right stick moves right the same way.
            leftJoy.anchoredPosition3D = leftjoyApos + new Vector3(-leftJoy.rect.width, 0, 0);
            rightJoy.anchoredPosition3D = rightjoyApos + new Vector3(rightJoy.rect.width, 0, 0);
        }
        /// <summary>
        /// 出现虚拟摇杆
        /// </summary>
        public void ShowVirualJoy()
        {
            // Touches are cancelled and the sticks disabled first; the OnComplete callbacks below
            // re-enable them.
            StopJoy(3);
            HideEnd();
            // Completing and then killing pending tweens jumps each stick to the end of any slide
            // in progress, so an old slide cannot overwrite the new one.
            leftJoy.DOComplete(true);
            rightJoy.DOComplete(true);
            DOTween.Kill(leftJoy, true);
            DOTween.Kill(rightJoy, true);
            leftJoy.DOAnchorPos3D(leftjoyApos, 0.5f).SetUpdate(true).OnComplete(LeftShowEnd);
            rightJoy.DOAnchorPos3D(rightjoyApos, 0.5f).SetUpdate(true).OnComplete(RightShowEnd);
        }
        /// <summary>
        /// 隐藏虚拟摇杆
        /// </summary>
        public void HideVirualJoy()
        {
            // DOComplete(true) fires a pending LeftShowEnd or RightShowEnd, so HideEnd must run
            // after it to leave the sticks disabled.
            leftJoy.DOComplete(true);
            rightJoy.DOComplete(true);
            DOTween.Kill(leftJoy, true);
            DOTween.Kill(rightJoy, true);
            StopJoy(3);
            HideEnd();
            leftJoy.DOAnchorPos3D(leftjoyApos + new Vector3(-leftJoy.rect.width, 0, 0), 0.5f).SetUpdate(true);
            rightJoy.DOAnchorPos3D(rightjoyApos + new Vector3(rightJoy.rect.width, 0, 0), 0.5f).SetUpdate(true);
        }
        /// <summary>
        /// 设置摇杆点击模式
        /// </summary>
        /// <param name="ptype">点击类型</param>
        public void SetMoveJoyPressType( VirtualJoy.PressType ptype)
        {
            leftJoy.GetComponent<VirtualJoy>().pressType =ptype;
        }
        /// <summary>
        /// 左摇杆显示结束
        /// </summary>
        void LeftShowEnd()
        {
            leftJoy.GetComponent<VirtualJoy>().enabled = true;
        }
        /// <summary>
        /// 右摇杆显示结束
        /// </summary>
        void RightShowEnd()
        {
            for (int i = 0; i < rightJoy.childCount; ++i)
            {
                if (rightJoy.GetChild(i).GetComponent<VirtualJoy>() != null)
                {
                    rightJoy.GetChild(i).GetComponent<VirtualJoy>().enabled = true;
                }
            }
        }
        /// <summary>
        /// 停用两个摇杆
        /// </summary>
        void HideEnd()
        {
            leftJoy.GetComponent<VirtualJoy>().enabled = false;
            for (int i = 0; i < rightJoy.childCount; ++i)
            {
                if (rightJoy.GetChild(i).GetComponent<VirtualJoy>() != null)
                {
                    rightJoy.GetChild(i).GetComponent<VirtualJoy>().enabled = false;
                }
            }
        }



        /// <summary>
        /// Returns the same stick as GetShootJoy: the auto shoot stick when the ShootJoy setting is
        /// 0, otherwise the manual one.
        /// </summary>
        public RectTransform GetEnterBar()
        {
            int flag = GameManager.GetGameManager().GetSettingFlag(SettingType.ShootJoy);
            if (flag == 0)
            {
                return autoShootJoy;
            }
            else
            {
               return shootJoy;
            }
        }

        public RectTransform GetShootJoy()
        {
            int flag = GameManager.GetGameManager().GetSettingFlag(SettingType.ShootJoy);
            if (flag == 0)
            {
               return autoShootJoy;
                
            }
            else
            {
                return shootJoy;
            }
        }

        public void ResetJoySetting()
        {
            // A MoveJoy setting of 0 selects relative control; any other value selects absolute
            // control.
            int flag = GameManager.GetGameManager().GetSettingFlag(SettingType.MoveJoy);
            if (flag == 0)
             {
                 leftJoy.GetComponent<VirtualJoy>().controlType = VirtualJoy.ControlType.Relative;
             }
             else
             {
                 leftJoy.GetComponent<VirtualJoy>().controlType = VirtualJoy.ControlType.Absolute;
             }                      
            flag = GameManager.GetGameManager().GetSettingFlag(SettingType.ShootJoy);
            // Exactly one of the two shoot sticks is active, and it matches what GetShootJoy
            // returns.
            if (flag == 0)
            {
                shootJoy.gameObject.SetActive(false);
                autoShootJoy.gameObject.SetActive(true);
            }
            else
            {
                shootJoy.gameObject.SetActive(true);
                autoShootJoy.gameObject.SetActive(false);
            }
        }
    }
}
