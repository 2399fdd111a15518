using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// How a gun fires: while the trigger is held it shoots each time the fire timer passes the
    /// shot time. The clip is counted by the holder, which also ends the reload.
    /// </summary>
    public class GunShootBase : MonoBehaviour
    {
        public int shootModeDes;
        public int clips = 10;
        public float reloadDelay = 1.5f;

        protected float m_shootDelay;
        protected bool m_isReload;

        void Awake()
        {
            m_shootDelay = 0;
            m_isReload = false;
        }

        /// <summary>
        /// Clip size, with the CLIP_ADD talent.
        /// </summary>
        public int CurrectClips
        {
            get { return clips + (int)AttributeConfig.GetIns().GetAttributeByType(AttributeType.CLIP_ADD); }
        }

        /// <summary>
        /// delayStep is the holder's scaled frame time; returns true when a shot was fired.
        /// </summary>
        public virtual bool OpenFire(GameObject shooter, float delayStep)
        {
            if (m_isReload)
            {
                return false;
            }
            m_shootDelay += delayStep;
            if (m_shootDelay >= GetShootTime())
            {
                m_shootDelay -= GetShootTime();
                GetComponent<GunBase>().Shoot(shooter);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A plain gun has no shot left to release on letting go.
        /// </summary>
        public virtual bool CloseFire(GameObject shooter)
        {
            GetComponent<GunBase>().RemoveShootEffect();
            return false;
        }

        /// <summary>
        /// Ready to fire: the first shot after holding goes off at once.
        /// </summary>
        public virtual void Hold(GameObject shooter)
        {
            m_shootDelay = GetShootTime();
        }

        public float GetShootTime()
        {
            GunAttribute att = GetComponent<GunAttribute>();
            return att.GetShootDelay(att.GunStarLevel);
        }

        public float GetReloadDelay()
        {
            return reloadDelay;
        }

        /// <summary>
        /// Stops firing and plays the holder's "reload" animation.
        /// </summary>
        public void StartReloadGun(bool isreload)
        {
            m_isReload = isreload;
            GetComponent<GunBase>().RemoveShootEffect();
            if (isreload)
            {
                GetComponentInParent<Animator>().SetTrigger("reload");
            }
        }

        public void OnReloadGun()
        {
            m_isReload = false;
            m_shootDelay = 0;
        }
    }
}
