/*
 * Sells one randomly chosen gun for gold or gems. StartLoad picks a gun prefab and a currency,
 * builds the price text and spawns a bobbing copy of the gun. InforCall shows that price.
 * EnterCall either shows a shortfall message, or takes the currency, grants the item and destroys
 * this object. StartLoad must run before the other calls, since they read the fields it sets.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// AutoShopTrigger sets this to Gun for shop items; in EnterCall only Gun grants anything.
/// </summary>
public enum ItemType {
    Gold = 0,
    Gem =1,
    Life=2,
    Exp=3,
    Gun=4,
}

namespace AlbeVex {
    public class AutoShopItem : AutoTriggerBase {
        public ItemType itemType = ItemType.Gun;

        private RewardConfig reconfig;
        private string itemname;
        private int price;
        private CurrencyType ctp;
        private string pricestr;
        private GameObject item;

        public override void InitData() {
            this.reconfig = RewardConfig.GetIns();
        }

        public override void StartLoad() {
            // Random.Range over ints excludes the upper bound, so every gun in gunList can be
            // chosen and the currency cast receives 1 or 2.
            GameObject gun = this.reconfig.gunList[UnityEngine.Random.Range(0, this.reconfig.gunList.Length)];
            
            this.itemname = gun.GetComponent<GunAttribute>().gunName;

            this.ctp = (CurrencyType)(1 + UnityEngine.Random.Range(0, 2));
            // Only Gold and Gem set a price; for any other currency, price stays 0 and pricestr
            // stays null.
            if (this.ctp== CurrencyType.Gold) {
                this.price = gun.GetComponent<GunAttribute>().goldprice;
                this.pricestr = "" + this.price + " " + TextConfig.GetIns().GetText(359);
            } else if (this.ctp == CurrencyType.Gem) {
                this.price = gun.GetComponent<GunAttribute>().gemprice;
                this.pricestr = "" + this.price + " " + TextConfig.GetIns().GetText(360);
            }

            this.item = GameObject.Instantiate(gun);
            item.transform.SetParent(transform);
            item.transform.localPosition = new Vector3(0,0.5f,0);
            // Bobs the displayed gun 0.2 units up and back every 1.5 s, looping forever (-1).
            item.transform.DOBlendableLocalMoveBy(new Vector3(0, 0.2f), 1.5f).SetLoops(-1, LoopType.Yoyo);
        }

        public override void TriggerTurnOn() {
            AutoGameControl.GetIns().uigame.enterBar.AddEnterObject(gameObject);
            
        }

        public override void TriggerTurnOff() {
            AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject(gameObject);
        }

        public void InforCall(bool show) {
            if (show) {
                AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, this.pricestr);
            } else {
                AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            }
        }

        public void EnterCall() {
            // The comparison is strict: with a price of 50 and 50 owned, the purchase succeeds and
            // leaves 0.
            if (this.price > GameManager.GetGameManager().GetCurrencyByType(this.ctp)) {
                string needstr = TextConfig.GetIns().GetText(361) + " ";
                if (this.ctp == CurrencyType.Gold) {
                    needstr += TextConfig.GetIns().GetText(359);
                } else if (this.ctp == CurrencyType.Gem) {
                    needstr += TextConfig.GetIns().GetText(360);
                }
                // Hiding first replaces any shown price text with the shortfall message.
                AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
                AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null, needstr);
            } else {
                int owned = GameManager.GetGameManager().GetCurrencyByType(this.ctp);
                GameManager.GetGameManager().SetCurrencyByType(this.ctp, owned - this.price);
                AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject(gameObject);
                switch (this.itemType){
                    case ItemType.Gold:
                        break;
                    case ItemType.Gem:
                        break;
                    case ItemType.Life:
                        break;
                    case ItemType.Exp:
                        break;
                    case ItemType.Gun:
                        // A fresh Weapon is built from the displayed gun's ID, with the third
                        // argument drawn from 0 to 4.
                        Weapon wp = new Weapon(this.item.GetComponent<GunAttribute>().GunID,
                            GameManager.GetGameManager().GetPlayerLevel(),
                            UnityEngine.Random.Range(0, 5),
                            0,
                            UnityEngine.Random.Range(0, SkillConfig.GetIns().skillList.Length),-1);
                        AutoGameControl.GetIns().currectHero.LootWeapon(wp);
                        AutoGameControl.GetIns().uigame.swapBtn.ResetIcon();
                        break;
                }
                // The item is single use; destroying it also lowers the child count of the parent
                // it sits under.
                Destroy(this.gameObject);
            }
        }



    }
}
