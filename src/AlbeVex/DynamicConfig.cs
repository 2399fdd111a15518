/*
 * Loads the DynamicConfig prefab from Resources on the first GetIns, keeps it across scene loads
 * and returns that same instance afterwards.
 */
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Movable props and decorations placed in generated rooms (explosives, trees ...).
    /// </summary>
    public class DynamicConfig : MonoBehaviour
    {
        public GameObject[] dynamaicList;

        public static DynamicConfig g_dynamicconfig = null;

        public static DynamicConfig GetIns()
        {
            if (g_dynamicconfig == null)
            {
                g_dynamicconfig = GameObject.Instantiate(Resources.Load("prefeb/config/DynamicConfig") as GameObject).GetComponent<DynamicConfig>();
                // Without this, the next scene load would destroy it and force a reload.
                DontDestroyOnLoad(g_dynamicconfig.gameObject);
            }
            return g_dynamicconfig;
        }
    }
}
