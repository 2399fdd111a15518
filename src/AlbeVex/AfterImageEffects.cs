using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// While open, leaves a copy of afterImage at the actor every interval seconds, each removed
    /// after fadeTime, as a trail of after images.
    /// </summary>
    public class AfterImageEffects : MonoBehaviour
    {
        public bool _OpenAfterImage = false;
        public GameObject afterImage;
        public float interval = 0.05f;
        public float fadeTime = 0.3f;

        private float m_delay = 0;

        void Update()
        {
            if (!_OpenAfterImage || afterImage == null)
            {
                m_delay = 0;
                return;
            }
            m_delay += Time.deltaTime;
            if (m_delay >= interval)
            {
                m_delay -= interval;
                GameObject img = Instantiate(afterImage, transform.position, transform.rotation);
                Destroy(img, fadeTime);
            }
        }
    }
}
