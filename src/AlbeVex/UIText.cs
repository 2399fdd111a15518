/*
 * Fills the Text on this object at Awake with the localized string for textid.
 */
using UnityEngine;
using UnityEngine.UI;
using AlbeVex;

namespace AlbeVex
{
    public class UIText : MonoBehaviour
    {
        public int textid;

        void Awake()
        {
            Text txt = GetComponent<Text>();
            // Objects without a Text are left alone.
            if (txt != null)
            {
                txt.text = TextConfig.GetIns().GetText(textid);
            }
        }
    }
}
