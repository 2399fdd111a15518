using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// The game's texts by id. Numeric ids are looked up as their digits ("349"); a key with no
    /// entry (names and lines written straight into other data) is shown as it is.
    /// </summary>
    public class TextConfig : MonoBehaviour
    {
        [Serializable]
        public class TextInfor
        {
            public string id;
            public string text;
        }

        public TextInfor[] texts;

        private Dictionary<string, string> m_texts;
        public static TextConfig g_textconfig = null;

        public static TextConfig GetIns()
        {
            if (g_textconfig == null)
            {
                g_textconfig = GameObject.Instantiate(Resources.Load("prefeb/config/TextConfig") as GameObject).GetComponent<TextConfig>();
                DontDestroyOnLoad(g_textconfig.gameObject);
            }
            return g_textconfig;
        }

        public string GetText(int id)
        {
            return GetText(id.ToString());
        }

        public string GetText(string id)
        {
            if (m_texts == null)
            {
                m_texts = new Dictionary<string, string>();
                for (int i = 0; i < texts.Length; i++)
                {
                    m_texts[texts[i].id] = texts[i].text;
                }
            }
            string text;
            if (id != null && m_texts.TryGetValue(id, out text))
            {
                return text;
            }
            return id;
        }
    }
}
