using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Star target texts by TargetType; "%s" takes the value (seconds for Time, percent of life
    /// for Life).
    /// </summary>
    public class TargetConfig : MonoBehaviour
    {
        public string[] targetDes;

        public static TargetConfig g_targetconfig = null;

        public static TargetConfig GetIns()
        {
            if (g_targetconfig == null)
            {
                g_targetconfig = GameObject.Instantiate(Resources.Load("prefeb/config/TargetConfig") as GameObject).GetComponent<TargetConfig>();
                DontDestroyOnLoad(g_targetconfig.gameObject);
            }
            return g_targetconfig;
        }

        public string GetTargetStrByType(TargetType type, float value)
        {
            string v = type == TargetType.Life ? string.Empty + Mathf.RoundToInt(value * 100) : string.Empty + value;
            return TextConfig.GetIns().GetText(targetDes[(int)type]).Replace("%s", v);
        }
    }
}
