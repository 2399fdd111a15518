/*
 * Plays a timed banner. Its width grows to 1500 over 1s and the picture pops in at 0.5s. The
 * picture shrinks away at 1.5s, and from 2s the height collapses to 10 while the width stays at
 * 1500. The object is destroyed at 2.5s, when the last tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    public class UIClearUI : MonoBehaviour
    {
        public Image clearpic;
        // Start is called before the first frame update
        void Start()
        {
            {
                clearpic.transform.localScale = new Vector3();
                Vector2 ds = GetComponent<RectTransform>().sizeDelta;
                ds.x = 1500;
                GetComponent<RectTransform>().DOSizeDelta(ds, 1);
                clearpic.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack).SetDelay(0.5f);
                ds.y = 10;
                GetComponent<RectTransform>().DOSizeDelta(ds, 0.5f).SetDelay(2);
                clearpic.transform.DOScale(new Vector3(), 0.5f).SetEase(Ease.InBack).SetDelay(1.5f);
                Destroy(gameObject, 2.5f);
            }
        }
    }
}
