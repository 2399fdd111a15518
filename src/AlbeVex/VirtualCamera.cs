using UnityEngine;
using System.Collections.Generic;

namespace AlbeVex
{
    /// <summary>
    /// The game camera: HeroCamera (follow and shake) looking at the weighted centre of its
    /// targets, the main one (the hero, weight 1) and extra ones such as a boss (0.5) or a boss
    /// corpse (2). addPos is the offset from the look point before the yDegree turn. LookActor
    /// eases after the point; ScreenMove keeps it locked on a scripted camera target.
    /// </summary>
    public class VirtualCamera : HeroCamera
    {
        public Camera mycamera;
        public Vector3 addPos;
        public CameraType cameraType = CameraType.LookActor;

        private GameObject m_mainTarget;
        private List<GameObject> m_targets = new List<GameObject>();
        private List<float> m_weights = new List<float>();
        private Transform m_lookPoint;

        void Awake()
        {
            mycamera = GetComponent<Camera>();
            // Without an offset set, it starts from HeroCamera's distance and pitch.
            if (addPos == Vector3.zero)
            {
                addPos = new Vector3(0, camerades * Mathf.Sin(degree * Mathf.Deg2Rad), -camerades * Mathf.Cos(degree * Mathf.Deg2Rad));
            }
        }

        void Update()
        {
            // HeroCamera's distance and pitch are kept from addPos.
            camerades = addPos.magnitude;
            degree = Mathf.Atan2(addPos.y, -addPos.z) * Mathf.Rad2Deg;
            UpdateLookPoint();
            if (cameraType == CameraType.ScreenMove && m_target != null)
            {
                SetLookPos(m_target.transform.position);
            }
        }

        public void SetMainTarget(GameObject target, float weight = 1f)
        {
            if (m_mainTarget != null && m_mainTarget != target)
            {
                RemoveTarget(m_mainTarget);
            }
            m_mainTarget = target;
            SetTargetWeight(target, weight);
        }

        public void SetTargetWeight(GameObject target, float weight)
        {
            int index = m_targets.IndexOf(target);
            if (index < 0)
            {
                m_targets.Add(target);
                m_weights.Add(weight);
            }
            else
            {
                m_weights[index] = weight;
            }
            UpdateLookPoint();
        }

        public void RemoveTarget(GameObject target)
        {
            int index = m_targets.IndexOf(target);
            if (index >= 0)
            {
                m_targets.RemoveAt(index);
                m_weights.RemoveAt(index);
            }
            if (target == m_mainTarget)
            {
                m_mainTarget = null;
            }
            UpdateLookPoint();
        }

        /// <summary>
        /// Destroyed targets drop out; with none left the camera holds still.
        /// </summary>
        void UpdateLookPoint()
        {
            Vector3 pos = Vector3.zero;
            float weight = 0;
            for (int i = 0; i < m_targets.Count; )
            {
                if (m_targets[i] == null)
                {
                    m_targets.RemoveAt(i);
                    m_weights.RemoveAt(i);
                    continue;
                }
                pos += m_targets[i].transform.position * m_weights[i];
                weight += m_weights[i];
                i++;
            }
            if (weight > 0)
            {
                // HeroCamera follows this point; it is made on first use, as a target may be set
                // before this camera wakes. It is not a child of the camera, which moves after it.
                if (m_lookPoint == null)
                {
                    m_lookPoint = new GameObject("lookpoint").transform;
                }
                m_lookPoint.position = pos / weight;
                m_target = m_lookPoint.gameObject;
            }
            else
            {
                m_target = null;
            }
        }
    }
}
