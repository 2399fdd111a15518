/*
 * Pickup dropped as a reward. SetRewardData stores the item and amount, and the loot_type config
 * value picks its look and trigger size. Nothing moves until TriggerTurnOn starts the mymove
 * tween. Update then drives the hide path, which collects at once and removes the object when the
 * tween stops, or the normal path, which flies the pickup to triggerObj and collects it on
 * arrival.
 */
using UnityEngine;
using DG.Tweening;

namespace AlbeVex
{
    public class AutoReward : AutoTriggerBase
    {
        protected Tweener mymove;
        public Sprite icon;        //图片层
        public GameObject rewardEffect;    //领取魔法
        public GameObject goldcoin;     //金币图形
        public GameObject goldparticle;   //金币粒子

        protected int rewardValue;   //奖励数量
        protected ItemType itemtype;  //奖励类型

        /// <summary>
        /// Distance to triggerObj at turn-on, used to scale the pickup as it flies in.
        /// </summary>
        protected float startlenth;    //起始距离
        public float flyspeed = 25f;     //奖励飞行速度

        private string modevalue;//掉落模式配置

        /// <summary>
        /// 外部接口方法
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        public virtual void SetRewardData(ItemType type, int value)
        {
            itemtype = type;
            rewardValue = value;
            goldcoin.SetActive(false);
            goldparticle.SetActive(false);

            modevalue = FibManager.GetIns().GetValue("loot_type");
            // hide and auto drops stay in place with a radius-20 collider, showing particles for
            // hide and the coin for auto; any other value scatters the coin and uses radius 2.
            if (modevalue == "hide" || modevalue == "auto")
            {
                if (GetComponent<SphereCollider>() != null)
                {
                    GetComponent<SphereCollider>().radius = 20;
                }
                if (modevalue == "hide")
                {
                    goldparticle.SetActive(true);
                }
                else
                {
                    goldcoin.SetActive(true);
                }
            }
            else
            {
                //产生向量
                Vector3 ranvec = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0.3f, UnityEngine.Random.Range(-1f, 1f));
                // The random direction is normalized, so the drop always moves one unit over 0.5
                // seconds with a rising component; e.g. (0.6, 0.3, -0.8) becomes about (0.58,
                // 0.29, -0.77).
                transform.DOBlendableMoveBy(ranvec.normalized, 0.5f);
                goldcoin.SetActive(true);
                if (GetComponent<SphereCollider>() != null)
                {
                    GetComponent<SphereCollider>().radius = 2;
                }
            }
        }


        //逻辑控制
        void Update()
        {
            // Only hide uses HideUpdate; normal, auto and any other value share NormalUpdate, so
            // auto drops skip the scatter but still fly in.
            TriggerCheck();
            if (modevalue == "hide")
            {
                HideUpdate();
            }
            else if (modevalue == "normal")
            {
                NormalUpdate();
            }
            else
            {
                NormalUpdate();
            }
        }

        public override void TriggerTurnOn()
        {
            if (modevalue == "hide")
            {
                HideTurnOnMode();
            }
            else if (modevalue == "normal")
            {
                NormalTurnOnMode();
            }
            else
            {
                NormalTurnOnMode();
            }
        }

        void HideUpdate()
        {
            if (mymove != null)
            {
                // Nothing happens before TriggerTurnOn sets mymove; after that, the object is
                // destroyed once the tween stops playing.
                if (!mymove.IsPlaying())
                {
                    Destroy(this.gameObject);
                    return;
                }
            }
        }

        void HideTurnOnMode()
        {
            Vector3 rangeVec = transform.position - triggerObj.transform.position;
            startlenth = rangeVec.magnitude;
            rangeVec.Normalize();

            transform.DOKill();
            // A zero-distance move with a 0.3 second delay serves only as a timer for HideUpdate,
            // while the reward is collected right away.
            mymove = transform.DOBlendableLocalMoveBy(new Vector3(), 0.3f).SetDelay(0.3f);

            CollectItem();
        }

        void NormalUpdate()
        {
            if (mymove != null)
            {
                if (!mymove.IsPlaying())
                {
                    // Distance is measured to triggerObj itself while the pickup aims 1.5 units
                    // above it; once under 2 units, the flight ends.
                    float distance = (transform.position - triggerObj.transform.position).magnitude;
                    if (distance > 2f)
                    {
                        Vector3 endpose = Vector3.MoveTowards(transform.position, triggerObj.transform.position + new Vector3(0, 1.5f, 0), flyspeed * Time.deltaTime);
                        transform.position = endpose;
                        // Scale is half the current distance over the start distance, capped at 1;
                        // e.g. a start of 4 and a distance of 6 give 0.75, and a distance of 3
                        // gives 0.375.
                        float scalevalue = 0.5f * distance / startlenth;
                        if (scalevalue > 1)
                        {
                            scalevalue = 1f;
                        }
                        transform.localScale = new Vector3(scalevalue, scalevalue, scalevalue);
                    }
                    else
                    {
                        if (rewardEffect != null)
                        {
                            // The optional effect follows triggerObj and is destroyed after 3
                            // seconds.
                            GameObject effect = GameObject.Instantiate(rewardEffect);
                            effect.transform.SetParent(triggerObj.transform);
                            effect.transform.position = triggerObj.transform.position + new Vector3(0, 1.5f, 0);
                            GameObject.Destroy(effect, 3f);
                        }
                        CollectItem();
                        Destroy(this.gameObject);
                    }
                }
            }
        }

        void NormalTurnOnMode()
        {
            Vector3 rangeVec = transform.position - triggerObj.transform.position;
            startlenth = rangeVec.magnitude;
            rangeVec.Normalize();

            transform.DOKill();
            // Lifts the pickup 1.5 units and one unit further from triggerObj over 0.3 seconds,
            // after a 0.3 second delay; NormalUpdate starts the fly-in once this tween stops.
            mymove = transform.DOBlendableLocalMoveBy(new Vector3(0, 1.5f, 0) + rangeVec, 0.3f).SetDelay(0.3f);
        }

        public virtual void CollectItem()
        {
            // Every item type is passed to the collect display first.
            AutoGameControl.GetIns().uigame.collectItem.AddCollectItem(gameObject, itemtype, rewardValue);
            switch (itemtype)
            {
                case ItemType.Gold:
                    // Gold and gem both add currency, log the amount with source kill_monster, and
                    // refresh the same gold display.
                    GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gold, rewardValue);
                    TrackingManager.GetIns().GetGold(rewardValue, "kill_monster");
                    AutoGameControl.GetIns().uigame.RefreshGold();
                    break;
                case ItemType.Gem:
                    GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gem, rewardValue);
                    TrackingManager.GetIns().GetGem(rewardValue, "kill_monster");
                    AutoGameControl.GetIns().uigame.RefreshGold();
                    break;
                case ItemType.Life:
                    DamageData damage = new DamageData();
                    // Life goes through BeAttack as negative damage: a value of 20 becomes
                    // damagevalue -20, with rate 1 and no crit.
                    damage.damagevalue = -rewardValue;
                    damage.damageRate = 1f;
                    damage.isCrit = false;
                    damage.damageVector = new Vector3();
                    AutoGameControl.GetIns().currectHero.BeAttack(damage);
                    break;
                case ItemType.Exp:
                    AutoGameControl.GetIns().uigame.heroBar.AddExp(rewardValue);
                    break;
                // Gun and any other type only reach the collect display.
                case ItemType.Gun:
                    break;
                default:
                    break;
            }
        }
    }
}
