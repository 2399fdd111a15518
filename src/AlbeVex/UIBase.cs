using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Base of the lobby pages: a page rests at basepos and waits off screen at hidepos; UILevelScene
    /// slides it between the two.
    /// </summary>
    public class UIBase : MonoBehaviour
    {
        public UILevelScene uilvsc;
        [HideInInspector]
        public Vector3 basepos;
        [HideInInspector]
        public Vector3 hidepos;

        /// <summary>
        /// Takes the page's current place as its resting place.
        /// </summary>
        public void InitUI()
        {
            basepos = transform.position;
            hidepos = basepos;
        }

        public virtual void ShowUI()
        {
            gameObject.SetActive(true);
            uilvsc.UIMove(gameObject, uilvsc.pageCureve, basepos - transform.position, 0.5f, 1);
        }

        public virtual void HideUI()
        {
            uilvsc.UIMove(gameObject, uilvsc.pageCureve, hidepos - basepos, 0.5f, 1);
        }

        /// <summary>
        /// Puts the page one page width or height off screen at once.
        /// </summary>
        public void HideUI(HideUIDir hidedir)
        {
            Rect rect = GetComponent<RectTransform>().rect;
            Vector3 p = new Vector3();
            switch (hidedir)
            {
                case HideUIDir.Up:
                    p = new Vector3(0, rect.height, 0);
                    break;
                case HideUIDir.Down:
                    p = new Vector3(0, -rect.height, 0);
                    break;
                case HideUIDir.Left:
                    p = new Vector3(-rect.width, 0, 0);
                    break;
                case HideUIDir.Right:
                    p = new Vector3(rect.width, 0, 0);
                    break;
            }
            hidepos = basepos + p;
            transform.position = hidepos;
        }
    }
}
