using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Monster prefab ids (prefeb/monster/&lt;id&gt;) in groups of monsterGroupSize; within a group
    /// the order is the MonsterType tier order Low, Poor, Normal, Elite, Boss.
    /// </summary>
    public class MonsterConfig : MonoBehaviour
    {
        public string[] monsterIdList;
        public int monsterGroupSize = 5;

        public static MonsterConfig g_monsterconfig = null;

        public static MonsterConfig GetIns()
        {
            if (g_monsterconfig == null)
            {
                g_monsterconfig = GameObject.Instantiate(Resources.Load("prefeb/config/MonsterConfig") as GameObject).GetComponent<MonsterConfig>();
                DontDestroyOnLoad(g_monsterconfig.gameObject);
            }
            return g_monsterconfig;
        }

        public GameObject GetMonster(int index)
        {
            return Resources.Load("prefeb/monster/" + monsterIdList[index]) as GameObject;
        }
    }
}
