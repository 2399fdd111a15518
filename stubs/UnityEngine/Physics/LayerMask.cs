// Engine stand-in (not Unity): LayerMask and the one table of layer names (Unity's built-in layers plus the game's own from 8 on).
namespace UnityEngine
{
    public struct LayerMask
    {
        // Index -> name. Unity's built-in layers, then the names the game's scripts use.
        static readonly string[] s_Names = new string[32]
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Hero", "Vir_hero", "Monster", "FlyMonster", "Map_floor", "Map_static", "Map_dynamic", "Trigger",
            "Transpoint", "Bullet_Monstor", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "",
        };

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < s_Names.Length; i++)
                if (s_Names[i] == layerName) return i;
            return -1;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= s_Names.Length) return "";
            return s_Names[layer];
        }
    }
}
