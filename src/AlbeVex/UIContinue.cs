/*
 * Revive prompt shown after the hero dies. It offers a revive paid with gems or, when the SDK has
 * a revive video, through a video button. Any revive spends one of AutoMapConfig's ReviveTime
 * charges, revives the current hero, removes this panel and sets Time.timeScale back to 1. Closing
 * the panel instead shows the game-over screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
    public class UIContinue : MonoBehaviour
    {
        public Button vidio;
        public Button gembtn;
        public Text gemText;
        public Text revivetext;
        public Image gold;
        public Image gem;
        public AudioClip buyClip;
        public AudioClip callShop;
        int m_revivePrice;
        void Awake()
        {
            revivetext.text = TextConfig.GetIns().GetText(340);

            int revive = AutoMapConfig.GetIns().ReviveTime;
            // The price and button setup only happen while revives remain. With none left, the
            // panel keeps its prefab state and the price stays 0.
            if (revive > 0)
            {
                m_revivePrice = 10;
                gemText.text = string.Empty+ m_revivePrice;
                gold.gameObject.SetActive(false);
                gem.gameObject.SetActive(true);
                // Only one of the two buttons is shown: the video button when a video is
                // available, otherwise the gem button. The revive text is shown together with the
                // video button.
                if (SdkManager.GetIns().HasVedio((int)VideoStyle.Revive))
                {
                    revivetext.gameObject.SetActive(true);
                    vidio.gameObject.SetActive(true);
                    gembtn.gameObject.SetActive(false);
                }
                else
                {
                    revivetext.gameObject.SetActive(false);
                    vidio.gameObject.SetActive(false);
                    gembtn.gameObject.SetActive(true);
                }
            }
            
        }
        public void GemRevive()
        {
            if (GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem) >= m_revivePrice)
            {
                GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gem, -m_revivePrice);
                AutoGameControl.GetIns().uigame.RefreshGold();
                ReviveHero();
                TrackingManager.GetIns().UseGem(m_revivePrice, "revive_"+AutoMapConfig.GetIns().GameMode);
                GameSound.GetIns().PlaySound(buyClip);
            }
            else
            {
                // With too few gems, the gem shop opens instead and this panel stays open.
                AutoGameControl.GetIns().uigame.ShowGemShop();
                GameSound.GetIns().PlaySound(callShop);
            }
        }
        public void VidioRevive()
        {
            if (SdkManager.GetIns().HasVedio((int)VideoStyle.Revive))
            {
                
                    // PlayVideo is set to the revive style, then the revive happens right away;
                    // nothing here waits for the video.
                    AutoMapConfig.GetIns().PlayVideo = (int)VideoStyle.Revive;
                    ReviveHero();
               
            }
        }
        public void ReviveHero()
        {
            AutoMapConfig.GetIns().ReviveTime=AutoMapConfig.GetIns().ReviveTime-1;
            AutoGameControl.GetIns().currectHero.Revive();
            AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
            Time.timeScale = 1;
        }
        public void CloseUI()
        {
            AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
            AutoGameControl.GetIns().uigame.ShowGameOver();
        }
    }
}
