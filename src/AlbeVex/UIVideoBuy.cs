/*
 * Shop module that awards a weapon for watching rewarded videos. InitData loads the saved gun
 * index and watch count, and BuyModule starts a video. WatchCallBack counts each successful watch,
 * saves the count and refreshes the display through SetData. Once the count has reached the target
 * derived from the current weapon price, the next successful watch opens the purchase panel for
 * the gun. ResetModule then flips the card to a newly picked gun.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
namespace AlbeVex
{

    /// <summary>
    /// 视频获得武器
    /// </summary>
    public class UIVideoBuy : UIShopModule
    {
        public Image queicon;//问号图标
        public Text videonum;//问号区域的视频黄区,观看进度
        public Image icon;
        public Text gunname;//武器名
        public Text gunlevel;//等级
        public Text gunAttack;//攻击力
        public Text bulletdamage;//伤害
        public Text shootSpeed;//射速
        public Text shootMode;//射击方式
        public Text bulletMode;//子弹类型
        public int minstar;//点亮星星的最小和最大数
        public int maxstar;
        public Image[] stars;//星星特效
        public int skillNum;//技能数量
        public Image[] skills;//武器技能图标
        int gunindex;
        int gunpros=0;//视频获得武器进度
        /// <summary>
        /// Videos needed for the gun; SetData recomputes it from the weapon price, so this starting
        /// value holds only until SetData first runs.
        /// </summary>
        int m_prosNum = 20;

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void InitData()
        {
            gunindex = GameManager.GetGameManager().GetVideoGunIndex();
            gunpros = GameManager.GetGameManager().GetVideoGunPros();
            SetData();
        }



        public override void BuyModule()
        {
            // Does nothing when no video is ready; SetData greys the button in that case.
            if (SdkManager.GetIns().HasVedio(1))
            {
                SdkManager.GetIns().WatchVedio(gameObject, 1);
            }
        }

        public override void ResetModule()
        {
            StartCoroutine("PlayResetModule");
        }

        IEnumerator PlayResetModule()
        {
            // The flip flag stays set for both halves of the animation, which hide and then show
            // the card around the data change.
            m_isFlip = true;
            HideModule();
            yield return new WaitForSeconds(flipSpeed);
            // The new gun is picked while the card is hidden, so the swap is not visible.
            gunindex = GameManager.GetGameManager().ResetVideoGunIndex();
            SetData();
            ShowModule(true);
            yield return new WaitForSeconds(flipSpeed);
            m_isFlip = false;
        }

        public void WatchCallBack(int state)
        {
            TrackingManager.GetIns().WatchVidio("Shop_Watch", state);
            Debug.Log("add video count!");
            if (state == 1)
            {
                // Below the target, a watch only advances progress; at or above it, progress
                // resets to 0 and the gun is handed out.
                if (gunpros < m_prosNum)
                {
                    gunpros++;
                    GameManager.GetGameManager().SetVideoGunPros(gunpros);
                    SetData();
                }
                else
                {
                    gunpros = 0;
                    GameManager.GetGameManager().SetVideoGunPros(gunpros);
                    ShowVideoGun();
                }
            }
        }

        public void SetData()//设置视频武器
        {
            if (SdkManager.GetIns().HasVedio(1))
            {
                buybtn.GetComponent<Image>().color = Color.white;
            }
            else
            {
                buybtn.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            }
            int level = GameManager.GetGameManager().GetPlayerLevel();
            WeaponData wpdata = ActorAttributeConfig.GetIns().GetWeaponData(level);
            // Integer division: a gem price of 103 gives a target of 20 videos.
            m_prosNum = wpdata.gemprice / 5;
            // Until the target is met, the gun stays hidden behind the question icon and the watch
            // counter.
            if (gunpros < m_prosNum)
            {
                gunname.gameObject.SetActive(false);
                videonum.gameObject.SetActive(true);
                queicon.gameObject.SetActive(true);
                icon.gameObject.SetActive(false);
            }
            else
            {
                gunname.gameObject.SetActive(true);
                videonum.gameObject.SetActive(false);
                queicon.gameObject.SetActive(false);
                icon.gameObject.SetActive(true);
            }
            videonum.text = TextConfig.GetIns().GetText(391) + gunpros + "/" + m_prosNum;
            GameObject gun = RewardConfig.GetIns().gunList[gunindex];
            icon.sprite = gun.GetComponent<GunAttribute>().icon;
            gunname.text = TextConfig.GetIns().GetText(gun.GetComponent<GunAttribute>().gunName);
            gunlevel.text = "Lv." + wpdata.unlockLevel;
            // A value of 1.5 is shown as 150%.
            bulletdamage.text = "" + gun.GetComponent<GunAttribute>().GetBulletDamage() * 100 + "%";
            gunAttack.text = "" + wpdata.GetAttack( 0) + "-" + wpdata.GetAttack(100);
            // Shots per second from the shoot delay, with two decimals: a delay of 0.25 shows
            // 4.00. The range spans GetShootDelay(0) to GetShootDelay(4).
            shootSpeed.text = "" + (1.0f / gun.GetComponent<GunAttribute>().GetShootDelay(0)).ToString("f2") + "-" + (1.0f / gun.GetComponent<GunAttribute>().GetShootDelay(4)).ToString("f2");
            shootMode.text = TextConfig.GetIns().GetText(gun.GetComponent<GunShootBase>().shootModeDes);
            bulletMode.text = TextConfig.GetIns().GetText(gun.GetComponent<GunBase>().bulleDes);
            // With minstar 2 and maxstar 5, stars 0 to 2 are lit, stars 3 and 4 pulse between
            // transparent and half alpha with delays of 0.25 s and 0.5 s, and the rest are hidden.
            for (int i = 0; i < stars.Length; i++)
            {
                if (i <= minstar)
                {
                    // DOKill(true) completes earlier pulses before the colour is set, so a refresh
                    // does not stack tweens.
                    stars[i].DOKill(true);
                    stars[i].color = Color.white;
                }
                else if (i < maxstar)
                {
                    stars[i].DOKill(true);
                    stars[i].color = new Color(1, 1, 1, 0);
                    stars[i].DOColor(new Color(1, 1, 1, 0.5f), 1).SetLoops(-1, LoopType.Yoyo).SetDelay((i - minstar) * 0.25f);
                }
                else
                {
                    stars[i].DOKill(true);
                    stars[i].color = new Color(1, 1, 1, 0);
                }
            }
        }

        void ShowVideoGun()
        {
            // Opens the purchase panel for the current gun with video as the currency, then flips
            // the card to a new gun.
            gunui.ShowBuy(gunindex, CurrencyType.Video);
            ResetModule();
        }
    }
}
