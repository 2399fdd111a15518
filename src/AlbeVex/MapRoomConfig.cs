using System;
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// The rooms of one map group (prefab prefeb/config/MapRoomConfig_&lt;group&gt;) by kind, and
    /// the scene a challenge run of this group plays in. Each room lists its prefab per room
    /// level.
    /// </summary>
    public class MapRoomConfig : MonoBehaviour
    {
        [Serializable]
        public class MapRoom
        {
            public GameObject[] roomlv;
        }

        public string sceneName;
        public MapRoom[] smallFightRoom;
        public MapRoom[] midFightRoom;
        public MapRoom[] bigFightRoom;
        public MapRoom[] trapRoom;
        public MapRoom[] chestRoom;
        public MapRoom[] bossRoom;
        public MapRoom[] tutorialRoom;

        /// <summary>
        /// The group's config prefab, used as loaded (like AutoCubeConfig).
        /// </summary>
        public static MapRoomConfig GetIns(int group)
        {
            return (Resources.Load("prefeb/config/MapRoomConfig_" + group) as GameObject).GetComponent<MapRoomConfig>();
        }

        /// <summary>
        /// The room's prefab for level lv; levels past the last use the last.
        /// </summary>
        public GameObject GetMapRoom(MapRoom room, int lv)
        {
            return room.roomlv[Mathf.Clamp(lv, 0, room.roomlv.Length - 1)];
        }

        public GameObject GetMapRoom(MapRoom room)
        {
            return GetMapRoom(room, 0);
        }
    }
}
