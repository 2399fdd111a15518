using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// The flat canvas at the hero's feet: the clip bar, the aim arrow, and while a skill is held
    /// its range ring and direction arrow (one canvas unit is one world unit). It keeps its own
    /// world rotation, so the hero's turning does not turn it.
    /// </summary>
    public class HeroCanvas : MonoBehaviour
    {
        public UIClipsBar clipsbar;
        public RectTransform shootArrow;
        public RectTransform skillRange;
        public RectTransform skillArrow;

        private Quaternion m_baseRotation;

        void Awake()
        {
            m_baseRotation = transform.rotation;
            // The clip bar tells the hero when a reload ends.
            clipsbar.uigameplay = AutoGameControl.GetIns().uigame;
        }

        /// <summary>
        /// Points the aim arrow along dir, turning it by the same yaw rule as the clip bar.
        /// </summary>
        public void SetShootDir(Transform actor, Vector3 dir)
        {
            transform.rotation = m_baseRotation;
            transform.position = actor.position;
            shootArrow.localEulerAngles = new Vector3(0, 0, GetYaw(dir));
        }

        public void ShowSkillRange(float range)
        {
            skillRange.sizeDelta = new Vector2(range * 2, range * 2);
        }

        public void ShowSkillArrow(float range, Vector3 dir)
        {
            skillArrow.sizeDelta = new Vector2(skillArrow.sizeDelta.x, range);
            skillArrow.localEulerAngles = new Vector3(0, 0, GetYaw(dir));
        }

        float GetYaw(Vector3 dir)
        {
            return Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
        }
    }
}
