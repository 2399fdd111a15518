/*
 * A map cube that records its start position and base material colour in Start. HightLightFadeCube
 * runs ChangeColor, which multiplies the RGB by efdata.range and blends back to the base colour
 * over efdata.flashTime. CubeMove stores a curve, a normalised direction, a duration and a length,
 * and resets the timer.
 */
namespace AlbeVex
{
    using System.Collections;
    using UnityEngine;

    public class Cube : MonoBehaviour
    {
        private AnimationCurve m_curve;
        private Vector3 m_dir;
        private float m_totleTime = 1f;
        private float m_maxLength = 1f;
        private Vector3 m_basePos;
        private Color m_baseColor;
        private float m_delay;

        public void CubeMove(AnimationCurve movecurve, Vector3 movedir, float totime, float len)
        {
            this.m_basePos = base.transform.position;
            this.m_delay = 0f;
            this.m_curve = movecurve;
            this.m_dir = movedir.normalized;
            this.m_totleTime = totime;
            this.m_maxLength = len;
        }

        public void HightLightFadeCube(ColorEffectData efdata)
        {
            base.StartCoroutine("ChangeColor", efdata);
        }

        private IEnumerator ChangeColor(ColorEffectData efdata)
        {
            // The blend factor is delay / flashTime, so the colour returns to base over flashTime.
            float delay = 0f;
            // Alpha is not scaled, so only RGB flashes; for example, base red 0.5 with range 2
            // starts at 1.0 and eases back to 0.5.
            Color color = this.m_baseColor;
            color.r *= efdata.range;
            color.g *= efdata.range;
            color.b *= efdata.range;
            while (delay < efdata.flashTime)
            {
                Color setcolor = new Color {
                    a = ((this.m_baseColor.a - color.a) * delay / efdata.flashTime) + color.a,
                    r = ((this.m_baseColor.r - color.r) * delay / efdata.flashTime) + color.r,
                    g = ((this.m_baseColor.g - color.g) * delay / efdata.flashTime) + color.g,
                    b = ((this.m_baseColor.b - color.b) * delay / efdata.flashTime) + color.b
                };
                // Reading .material gives this renderer its own material instance, so only this
                // cube changes colour.
                base.GetComponent<MeshRenderer>().material.color = setcolor;
                delay += Time.deltaTime;
                yield return null;
            }
            // Set after the loop because the last blended step stops short of a factor of 1, so
            // this snaps the colour exactly back to base.
            base.GetComponent<MeshRenderer>().material.color = this.m_baseColor;
        }

        private void Start()
        {
            this.m_basePos = base.transform.position;
            // The base colour is captured here, so any flash must start after Start has run.
            this.m_baseColor = base.GetComponent<MeshRenderer>().material.color;
        }

        private void Update()
        {
        }
    }
}
