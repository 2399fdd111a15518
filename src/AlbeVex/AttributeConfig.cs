using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Talents bought with gems, one entry per index in parallel arrays (listed by unlock level, so
    /// the talent screen can group equal levels in one row). Each level of talent i adds
    /// levelValue[i] to the stat attritype[i]; the level is saved per index in GameManager.
    /// </summary>
    public class AttributeConfig : MonoBehaviour
    {
        public AttributeType[] attritype;
        public Sprite[] attricons;
        public string[] namestring;
        public string[] describe;
        /// <summary>How a value is shown, e.g. "+{0}" or "+{0}%".</summary>
        public string[] valueDes;
        public float[] levelValue;
        public int[] unlockLevel;
        public int[] attriMaxLevel;
        public int[] gemBasePrice;

        public static AttributeConfig g_attributeconfig = null;

        public static AttributeConfig GetIns()
        {
            if (g_attributeconfig == null)
            {
                g_attributeconfig = GameObject.Instantiate(Resources.Load("prefeb/config/AttributeConfig") as GameObject).GetComponent<AttributeConfig>();
                DontDestroyOnLoad(g_attributeconfig.gameObject);
            }
            return g_attributeconfig;
        }

        /// <summary>
        /// Total bonus of one stat from the talents at their saved levels (0 if none raises it).
        /// </summary>
        public float GetAttributeByType(AttributeType type)
        {
            float value = 0;
            for (int i = 0; i < attritype.Length; i++)
            {
                if (attritype[i] == type)
                {
                    value += levelValue[i] * GameManager.GetGameManager().GetAttributeLevel(i);
                }
            }
            return value;
        }

        public AttriButeData GetAttributeByIndex(int index)
        {
            return GetAttributeByIndex(index, GameManager.GetGameManager().GetAttributeLevel(index));
        }

        public AttriButeData GetAttributeByIndex(int index, int level)
        {
            AttriButeData data = new AttriButeData();
            data.index = index;
            data.name = namestring[index];
            data.Describe = describe[index];
            data.icon = attricons[index];
            data.currectLevel = level;
            data.maxLevel = attriMaxLevel[index];
            data.unlockLevel = unlockLevel[index];
            data.gemprice = gemBasePrice[index];
            data.value = levelValue[index] * level;
            data.ValueDes = string.Format(valueDes[index], data.value);
            return data;
        }
    }
}
