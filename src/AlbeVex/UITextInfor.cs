/*
 * Bottom info banner: it sits one height below its laid-out spot, and ShowTextInfor slides it up
 * with a new icon and message. Any running tween is finished first, so each show starts from the
 * hidden spot.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AlbeVex;

namespace AlbeVex
{
    public class UITextInfor : MonoBehaviour
    {
        public Sprite defaultpic;
        public Image icon;
        public Text infor;

        Vector3 showpos;
        Vector3 hidepos;

        Tweener tw;

        void Awake()
        {
            showpos = GetComponent<RectTransform>().anchoredPosition3D;
            // Hidden spot keeps x and z but drops y to minus the banner's own height.
            hidepos = new Vector3(showpos.x, -GetComponent<RectTransform>().sizeDelta.y, showpos.z);
            GetComponent<RectTransform>().anchoredPosition3D = hidepos;
        }

        public void ShowTextInfor(Sprite iconpic, string inforstr)
        {
            if (tw != null)
            {
                // Complete jumps the previous tween to its end so it cannot fight the new one.
                tw.Complete();
            }

            if (iconpic != null)
            {
                icon.sprite = iconpic;
            }
            else
            {
                icon.sprite = defaultpic;
            }

            infor.text = inforstr;
            GetComponent<RectTransform>().anchoredPosition3D = hidepos;
            // SetUpdate(true) makes the slide ignore Time.timeScale, so it still plays while the
            // game is paused.
            tw = GetComponent<RectTransform>().DOAnchorPos3D(showpos, 0.5f).SetEase(Ease.InOutBack).SetUpdate(true);
        }

        public void HideTextInfor()
        {
            if (tw != null)
            {
                tw.Complete();
            }
            // Snaps down with no animation.
            GetComponent<RectTransform>().anchoredPosition3D = hidepos;
        }
    }
}
