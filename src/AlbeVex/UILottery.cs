/*
 * Lottery prompt panel. On Awake it prices one draw from the player's level and lottery count,
 * then shows either that gold price or a free label. Pressing play sends the player to the gem
 * shop when gold falls short. Otherwise it charges the gold, closes the panel and hands the price
 * and lottery level to the lottery module in headquarter map slot 6. Closing the panel stops that
 * same module.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
    public class UILottery : MonoBehaviour
    {
        public GameObject board;
        public Button playBtn;
        public Text goldprise;
        public Text free;

        public AudioClip lotteryclip;
        public AudioClip callShop;

        private int m_price;
        private int m_lotteryLevel;

        private void Awake()
        {
            m_lotteryLevel = GameManager.GetGameManager().GetLotteryTime();
            // The level is passed one-based. The price is fixed here, so later changes to gold or
            // level do not reprice an open panel.
            m_price = ActorAttributeConfig.GetIns().GetLotteryPrice(GameManager.GetGameManager().GetPlayerLevel() + 1, m_lotteryLevel);
            if (m_price > 0)
            {
                goldprise.text = "" + m_price;
                free.gameObject.SetActive(false);
                goldprise.gameObject.SetActive(true);
            }
            else
            {
                free.gameObject.SetActive(true);
                goldprise.gameObject.SetActive(false);
            }
        }

        public void CloseUI()
        {
            AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
            AutoGameControl.GetIns().headquarter.mapModuleList[6].GetComponent<LotteryModule>().StopLottery();
        }

        public void PressLottery()
        {
            // A free draw (price 0) passes this check whenever gold is not negative.
            if (m_price > GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gold))
            {
                AutoGameControl.GetIns().uigame.ShowGemShop();
                GameSound.GetIns().PlaySound(callShop);
            }
            else
            {
                GameSound.GetIns().PlaySound(lotteryclip);
                // Nothing is charged or tracked for a free draw.
                if (m_price > 0)
                {
                    GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gold, -m_price);
                    AutoGameControl.GetIns().uigame.RefreshGold();
                    TrackingManager.GetIns().UseGold(m_price, "Lottery");
                }

                AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
                AutoGameControl.GetIns().headquarter.mapModuleList[6].GetComponent<LotteryModule>().StartLottery(m_price, m_lotteryLevel);
            }
        }
    }
}
