/*
 * Shop card that sells one gun for a single currency, gold or gems. It asks GameManager which gun
 * index to show, then fills in the gun's stats, stars and price. A successful purchase charges the
 * player, reports the buy to the gun panel and flips the card to a newly rolled gun. Flip timing
 * and the m_isFlip flag come from UIShopModule.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    public class UICurrecyBuy : UIShopModule
    {
        public CurrencyType ctype= CurrencyType.Gold;
        public Image icon;

        public Text gunname;
        public Text gunlevel;
        public Text gunAttack;
        public Text bulletdamage;
        public Text shootSpeed;
        public Text shootMode;
        public Text bulletMode;

        public int minstar;
        public int maxstar;
        public Image[] stars;

        public Text pice;

        public int skillNum;
        public Image[] skills;

        public AudioClip buyclip;
        public AudioClip callshop;

        int gunindex;
        WeaponData m_wd;
        public override void InitData()
        {
            gunindex = GameManager.GetGameManager().GetGoldShopGunIndex(ctype);
            SetData();
        }
        public override void ResetModule()
        {
            StartCoroutine("PlayResetModule");
        }
        /// <summary>
        /// Hide, wait flipSpeed, then roll a new index and refill the card while it is hidden. Show
        /// it, wait again, and keep m_isFlip true through both waits.
        /// </summary>
        IEnumerator PlayResetModule()
        {
            m_isFlip = true;
            HideModule();
            yield return new WaitForSeconds(flipSpeed);
            gunindex = GameManager.GetGameManager().ResetShopGunIndex(ctype);
            SetData();
            ShowModule(true);
            yield return new WaitForSeconds(flipSpeed);
            m_isFlip = false;
        }
        public void SetData()
        {
            GameObject gun = RewardConfig.GetIns().gunList[gunindex];
            icon.sprite = gun.GetComponent<GunAttribute>().icon;
            gunname.text = TextConfig.GetIns().GetText(gun.GetComponent<GunAttribute>().gunName);
            int level = GameManager.GetGameManager().GetPlayerLevel();
            // Weapon stats and prices come from the player's level, not from the chosen gun. The
            // gun prefab supplies only the icon, name, damage percent, fire rate and mode texts.
            m_wd = ActorAttributeConfig.GetIns().GetWeaponData(level);
            gunlevel.text="Lv." + m_wd.unlockLevel;
            // A bullet damage factor of 1.2 shows as "120%".
            bulletdamage.text=string.Empty+(gun.GetComponent<GunAttribute>().GetBulletDamage()*100)+"%";
            gunAttack.text = string.Empty+m_wd.GetAttack(0)+"-"+ m_wd.GetAttack(100);
            // Fire rate is shown as shots per second, using the delays at indices 0 and 4. For
            // example, delays of 0.5 and 0.25 show "2.00-4.00".
            shootSpeed.text = (string.Empty+(1/ gun.GetComponent<GunAttribute>().GetShootDelay(0)).ToString("f2") + "-" + (1/gun.GetComponent<GunAttribute>().GetShootDelay(4)).ToString("f2"));
            shootMode.text = TextConfig.GetIns().GetText(gun.GetComponent<GunShootBase>().shootModeDes);
            bulletMode.text = TextConfig.GetIns().GetText(gun.GetComponent<GunBase>().bulleDes);
            // Example with six stars, minstar 2 and maxstar 5: stars 0 to 2 are solid, stars 3 and
            // 4 pulse between clear and half alpha with 0.25s and 0.5s delays, and star 5 is
            // hidden.
            for (int i = 0; i < stars.Length; i++)
            {
                if (i <= minstar)
                {
                    // DOKill(true) completes any running tween, so a pulse left from an earlier
                    // gun cannot override the new color.
                    stars[i].DOKill(true);
                    stars[i].color = new Color(1, 1, 1, 1);
                }
                else if (i < maxstar)
                {
                    stars[i].DOKill(true);
                    stars[i].color = new Color(1, 1, 1, 0);
                    stars[i].DOColor(new Color(1, 1, 1, 0.5f), 1).SetLoops(-1, LoopType.Yoyo).SetDelay(0.25f * (i - minstar));//从minstar开始闪烁
                }
                else
                {
                    stars[i].DOKill(true);
                    stars[i].color = new Color(1, 1, 1, 0);
                }
            }
            if (ctype==CurrencyType.Gold)
            {
                pice.text = string.Empty + m_wd.goldprice;

            }
            else
            {
                pice.text = string.Empty + m_wd.gemprice;

            }
        }
        public override void BuyModule()
        {
            GameObject gun = RewardConfig.GetIns().gunList[gunindex];
            int res = GameManager.GetGameManager().GetCurrencyByType(ctype);
            if (ctype == CurrencyType.Gold)
            {
                // ShowBuy and the tracking call read gunindex and m_wd while they are unchanged,
                // because ResetModule only replaces them after waiting flipSpeed.
                if (res>=m_wd.goldprice)
                {
                    GameManager.GetGameManager().AddCurrencyByType(ctype, -m_wd.goldprice);
                    gunui.ShowBuy(gunindex, ctype);
                    ResetModule();
                    AutoGameControl.GetIns().uigame.RefreshGold();
                    TrackingManager.GetIns().UseGold(m_wd.goldprice, "buy_gun");
                    GameSound.GetIns().PlaySound(buyclip);
                }
                else
                {
                    // Running short on gold also opens the gem shop.
                    AutoGameControl.GetIns().uigame.ShowGemShop();
                    GameSound.GetIns().PlaySound(callshop);
                }
            }
            else
            {
                if (res >= m_wd.gemprice)
                {
                    GameManager.GetGameManager().AddCurrencyByType(ctype, -m_wd.gemprice);
                    gunui.ShowBuy(gunindex, ctype);
                    ResetModule();
                    AutoGameControl.GetIns().uigame.RefreshGold();
                    TrackingManager.GetIns().UseGem(m_wd.gemprice, "buy_gun");
                    GameSound.GetIns().PlaySound(buyclip);
                }
                else
                {
                    AutoGameControl.GetIns().uigame.ShowGemShop();
                    GameSound.GetIns().PlaySound(callshop);
                }
            }
        }
    }
}
