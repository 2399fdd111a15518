/*
 * Plays show and hide motions for a panel's board according to showtype and tells the panel's
 * other components when they end. Awake records the board's resting anchored position and the full
 * height of the game UI. FlyIn moves the board that height above rest and back; Scale grows it
 * from zero to full size or shrinks it back. ShowEnd and PlayRemove send OnShowEnd and OnRemoveEnd
 * through SendMessage, which needs no receiver.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    public class UIAnimation : MonoBehaviour
    {
        public RectTransform board;
        public Button closebtn;
        public UI_SHOW showtype;
        private Vector3 basepos;
        private float anchorHight;
        // Use this for initialization
        private void Awake()
        {
            // Read once here, so later calls always move back to this resting position.
            this.basepos = this.board.anchoredPosition3D;
            this.anchorHight = AutoGameControl.GetIns().uigame.GetComponent<RectTransform>().rect.height;
        }

        public void PlayShow()
        {
            if (this.showtype == UI_SHOW.FlyIn)
            {
                this.board.anchoredPosition3D = this.basepos + new Vector3(0, this.anchorHight, 0);
                // SetUpdate(true) lets the tween run on unscaled time, so it plays while the
                // game's timeScale is zero.
                this.board.DOAnchorPos3D(this.basepos, 0.3f).SetUpdate(true).OnComplete(ShowEnd);
            }
            else if (this.showtype == UI_SHOW.Show)
            {
                this.ShowEnd();
            }
            else if (this.showtype == UI_SHOW.Scale)
            {
                this.board.localScale = new Vector3();
                this.board.DOScale(new Vector3(1, 1, 1), 0.4f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(ShowEnd);
            }
        }

        public void PlayHide()
        {
            if (this.showtype == UI_SHOW.FlyIn)
            {
                this.board.anchoredPosition3D = this.basepos;
                this.board.DOAnchorPos3D(this.basepos + new Vector3(0, this.anchorHight, 0), 0.3f).SetUpdate(true);
            }
            else if (this.showtype == UI_SHOW.Show)
            {
            }
            else if (this.showtype == UI_SHOW.Scale)
            {
                this.board.localScale = new Vector3(1, 1, 1);
                this.board.DOScale(new Vector3(), 0.4f).SetEase(Ease.InBack).SetUpdate(true);
            }
        }

        /// <summary>
        /// Unlike PlayHide, this destroys the panel after the hide motion; for Show, or any other
        /// type, it is removed at once.
        /// </summary>
        public void PlayHideRemove()
        {
            if (this.showtype == UI_SHOW.FlyIn)
            {
                this.board.anchoredPosition3D = this.basepos;
                this.board.DOAnchorPos3D(this.basepos + new Vector3(0, this.anchorHight, 0), 0.3f).SetUpdate(true).OnComplete(this.PlayRemove);
            }
            else if (this.showtype == UI_SHOW.Scale)
            {
                this.board.localScale = new Vector3(1, 1, 1);
                this.board.DOScale(new Vector3(), 0.4f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(this.PlayRemove);
            }
            else
            {
                this.PlayRemove();
            }
            
        }

        public void PlayRemove()
        {
            // OnRemoveEnd is sent before Destroy, while its receivers still exist.
            this.gameObject.SendMessage("OnRemoveEnd", SendMessageOptions.DontRequireReceiver);
            Destroy(this.gameObject);
        }

        public void ShowEnd()
        {
            this.gameObject.SendMessage("OnShowEnd", SendMessageOptions.DontRequireReceiver);
        }

    }
}
