/*
 * Makes the attached Text pulse by using DOTween to tween its color to a fully transparent copy
 * over 2 seconds and back, looping forever in yoyo mode.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

namespace CommonFun
{
    public class SeFade : MonoBehaviour
    {
        public Sprite fadesprite;
        public AnimationCurve fade;
        public float speed;
        public float maxTime;
        private Color basecolor;
        private float m_delay;
        void Start()
        {
            basecolor = GetComponent<Text>().color;
            Color color = basecolor;
            color.a = 0;
            GetComponent<Text>().DOColor(color, 2).SetLoops(-1, LoopType.Yoyo);
        }
        void Update()
        {
        }
    }
}
