/*
 * An expanding sphere trigger that ripples across the map. Each Update grows the SphereCollider
 * radius by roundSpeed per second until it reaches mapSize, then schedules its own destruction a
 * second later. Each MapCube it touches is handed once to cubeManager.CubeMove with the shared
 * curve, direction, duration and length.
 */
namespace AlbeVex
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class CubeMoveEffect : MonoBehaviour
    {
        public MapCubeManager cubeManager;
        public AnimationCurve triggerCurve;
        public float mapSize;
        public float roundSpeed;
        public AnimationCurve cubecurve;
        public Vector3 dir;
        public float totleTime = 1f;
        public float maxLength = 1f;
        /// <summary>
        /// Keyed by instance ID, so a cube is moved at most once per sweep even if it re-enters.
        /// </summary>
        private Dictionary<int, GameObject> m_cubeList = new Dictionary<int, GameObject>();

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "MapCube")
            {
                if (!this.m_cubeList.ContainsKey(other.gameObject.GetInstanceID()))
                {
                    this.m_cubeList.Add(other.gameObject.GetInstanceID(), other.gameObject);
                    this.cubeManager.CubeMove(other.gameObject.GetInstanceID(), this.cubecurve, this.dir, this.totleTime, this.maxLength);
                }
            }
        }

        private void Start()
        {
            this.m_cubeList.Clear();
        }

        private void Update()
        {
            // For example, radius 0, roundSpeed 10 and mapSize 50 reach the limit after about 5 s.
            if (base.GetComponent<SphereCollider>().radius < this.mapSize)
            {
                base.GetComponent<SphereCollider>().radius += this.roundSpeed * Time.deltaTime;
            }
            else
            {
                UnityEngine.Object.Destroy(base.gameObject, 1f);
            }
        }
    }
}
