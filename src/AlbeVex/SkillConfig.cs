/*
 * Holds the skill prefabs as a lazily made singleton that survives scene loads, and draws random
 * skill ids from that list.
 */
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Skill prefabs by skill id (a weapon's skillID1/skillID2 index this list).
    /// </summary>
    public class SkillConfig : MonoBehaviour
    {
        public GameObject[] skillList;

        public static SkillConfig g_skillconfig = null;

        public static SkillConfig GetIns()
        {
            if (g_skillconfig == null)
            {
                g_skillconfig = GameObject.Instantiate(Resources.Load("prefeb/config/SkillConfig") as GameObject).GetComponent<SkillConfig>();
                DontDestroyOnLoad(g_skillconfig.gameObject);
            }
            return g_skillconfig;
        }

        public int GetRandomSkillID()
        {
            // The integer Random.Range excludes its upper bound, so ids run from 0 to
            // skillList.Length - 1.
            return Random.Range(0, skillList.Length);
        }
    }
}
