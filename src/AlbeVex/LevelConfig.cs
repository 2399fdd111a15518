/*
 * Holds the ordered story sections as a lazily made singleton. The first GetIns call instantiates
 * the config prefab from Resources, and later calls return that same copy.
 */
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// The story sections in order (prefabs prefeb/Level/Section1..n).
    /// </summary>
    public class LevelConfig : MonoBehaviour
    {
        public SectionConfig[] sectionlist;

        public static LevelConfig g_levelconfig = null;

        public static LevelConfig GetIns()
        {
            if (g_levelconfig == null)
            {
                g_levelconfig = GameObject.Instantiate(Resources.Load("prefeb/config/LevelConfig") as GameObject).GetComponent<LevelConfig>();
                // Keeps the copy across scene loads, so g_levelconfig stays valid and no second
                // copy is made.
                DontDestroyOnLoad(g_levelconfig.gameObject);
            }
            return g_levelconfig;
        }
    }
}
