/*
 * A row of talent slots with lock, unlock and light images and an unlock-level label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
    public class TalentList : MonoBehaviour
    {
        public Image lightpic;
        public Text unlocklv;
        public Image lockpic;
        public Image unlockpic;
        public UITalent[] talents;
    }
}
