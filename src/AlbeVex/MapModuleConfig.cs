/*
 * Lazily instantiates the config prefab from Resources once and keeps that copy in
 * g_mapmoduleconfig, so every GetIns call returns the same instance.
 */
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Prefabs the map modules build from; lotteryRound is one slot-machine reel.
    /// </summary>
    public class MapModuleConfig : MonoBehaviour
    {
        public LotteryRound lotteryRound;

        public static MapModuleConfig g_mapmoduleconfig = null;

        public static MapModuleConfig GetIns()
        {
            if (g_mapmoduleconfig == null)
            {
                g_mapmoduleconfig = GameObject.Instantiate(Resources.Load("prefeb/config/MapModuleConfig") as GameObject).GetComponent<MapModuleConfig>();
                // Without this, a scene load would destroy the copy, and the next call would build
                // it again.
                DontDestroyOnLoad(g_mapmoduleconfig.gameObject);
            }
            return g_mapmoduleconfig;
        }
    }
}
