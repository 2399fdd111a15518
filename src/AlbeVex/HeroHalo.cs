/*
 * Tracks energy that rolls over into levels, shows the powerBar objects up to the current level,
 * and keeps the halo unrotated in world space.
 */
using UnityEngine;

namespace AlbeVex
{
    public class HeroHalo : MonoBehaviour
    {
        public GameObject enegyBar;
        public GameObject[] powerBar;
        public float maxRoundEnergy;
        public int maxLevel;

        Hero m_actor;
        float m_currectEnergy;
        int m_currectlLevel;

        void Start()
        {
            m_actor = transform.parent.GetComponent<Hero>();
            m_currectEnergy = 0;
            m_currectlLevel = 0;
            Refreshhalo();
        }
        public int GetEnergyLevel()
        {
            return m_currectlLevel;
        }

        /// <summary>
        /// Each whole maxRoundEnergy above the total raises the level by one and is subtracted.
        /// With a max of 10 and 7 stored, adding 25 gives 32, so the level rises by 3 and 2
        /// remains. Reaching exactly the max does not roll over.
        /// </summary>
        public void AddEnergy(float value)
        {
            m_currectEnergy += value;
            while (m_currectEnergy > maxRoundEnergy)
            {
                m_currectlLevel++;
                if (m_currectlLevel >= maxLevel)
                {
                }
                m_currectEnergy -= maxRoundEnergy;
            }
            Refreshhalo();
        }

        void Refreshhalo()
        {
            float height = m_currectEnergy / maxRoundEnergy;
            for (int i = 0; i < powerBar.Length; i++)
            {
                // Bars up to and including the level are shown, so level 0 still shows
                // powerBar[0].
                if (i <= m_currectlLevel)
                {
                    if (powerBar[i].activeSelf == false)
                    {
                        powerBar[i].SetActive(true);
                    }
                }
                else
                {
                    powerBar[i].SetActive(false);
                }
            }
        }

        void LateUpdate()
        {
            // Zeroing the world rotation each frame cancels the parent's rotation.
            transform.eulerAngles = new Vector3();
        }
    }
}
