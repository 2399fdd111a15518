using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Every passive of every hero; heroes list theirs by ID in Hero.passiveSkills.
    /// </summary>
    public class PassiveManager : MonoBehaviour
    {
        public PassiveSkill[] passiveList;

        /// <summary>
        /// Returns null when no passive has the ID.
        /// </summary>
        public PassiveSkill GetPassiveByID(int id)
        {
            for (int i = 0; i < passiveList.Length; i++)
            {
                if (passiveList[i].ID == id)
                {
                    return passiveList[i];
                }
            }
            return null;
        }
    }
}
