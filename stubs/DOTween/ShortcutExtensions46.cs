// DOTween replacement (not DOTween): DO* shortcuts on UI objects (RectTransform, Graphic, Image, Text).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
        {
            return ActionTweener.To(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, Lerp.V2);
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration)
        {
            return ActionTweener.To(t, () => t.anchoredPosition.x, x => t.anchoredPosition = new Vector2(x, t.anchoredPosition.y), endValue, duration, Lerp.F);
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
        {
            return ActionTweener.To(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), endValue, duration, Lerp.F);
        }

        public static Tweener DOAnchorPos3D(this RectTransform t, Vector3 endValue, float duration)
        {
            return ActionTweener.To(t, () => t.anchoredPosition3D, v => t.anchoredPosition3D = v, endValue, duration, Lerp.V3);
        }

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration)
        {
            return ActionTweener.To(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration, Lerp.V2);
        }

        /// <summary>Image, Text and every other Graphic.</summary>
        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return ActionTweener.To(g, () => g.color, v => g.color = v, endValue, duration, Lerp.Col);
        }

        public static Tweener DOFillAmount(this Image i, float endValue, float duration)
        {
            endValue = endValue < 0 ? 0 : endValue > 1 ? 1 : endValue;
            return ActionTweener.To(i, () => i.fillAmount, v => i.fillAmount = v, endValue, duration, Lerp.F);
        }

        /// <summary>Types the new text over the old one: the first characters of endValue, then the rest of the old text.</summary>
        public static Tweener DOText(this Text t, string endValue, float duration)
        {
            endValue = endValue ?? "";
            return ActionTweener.To(t, () => t.text ?? "", s => t.text = s, endValue, duration, (from, to, e) =>
            {
                // Every character counts here, tags included; DOTween's DOText has a
                // richTextEnabled argument, true by default, that keeps rich-text tags whole while
                // typing.
                int n = (int)System.Math.Round(System.Math.Min(System.Math.Max(e, 0), 1) * to.Length);
                return to.Substring(0, n) + (from.Length > n ? from.Substring(n) : "");
            });
        }
    }
}
