using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
    /// <summary>
    /// Reward popup: grants the gold or gems it shows when it is set, and closes on its button.
    /// </summary>
    public class UIReward : MonoBehaviour
    {
        public Image goldpic;
        public Image gempic;
        public Text valuetext;

        /// <summary>
        /// source names where the reward came from, for tracking.
        /// </summary>
        public void SetRewardData(ItemType type, int value, string source)
        {
            goldpic.gameObject.SetActive(type == ItemType.Gold);
            gempic.gameObject.SetActive(type == ItemType.Gem);
            valuetext.text = "x" + value;
            if (type == ItemType.Gold)
            {
                GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gold, value);
                TrackingManager.GetIns().GetGold(value, source);
            }
            else if (type == ItemType.Gem)
            {
                GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gem, value);
                TrackingManager.GetIns().GetGem(value, source);
            }
            AutoGameControl.GetIns().uigame.RefreshGold();
        }

        public void CloseUI()
        {
            AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
        }
    }
}
