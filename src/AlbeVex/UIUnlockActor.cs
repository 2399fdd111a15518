/*
 * Unlock panel for one locked actor. It shows the actor's price and description, and on click it
 * spends gems to unlock the actor or sends the player to the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using AlbeVex;
using UnityEngine.EventSystems;

namespace AlbeVex
{
    public class UIUnlockActor : MonoBehaviour, IPointerClickHandler
    {
        public UIChooseScene choosesc;
        public Text price;
        public Text actordes;
        ActorConfig m_config;
        int m_index;//unlockactor下标

        public void SetActorInfor(ActorConfig config, int index)
        {
            m_index = index;
            m_config = config;
            // An index past the price list leaves the texts unchanged; the click handler checks
            // the same bound.
            if (index >= m_config.pricelist.Length)
            {
                return;
            }
            price.text = "" + config.pricelist[index];
            actordes.text = "" + config.actordes[index];
        }
        /// <summary>
        /// 解锁角色
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_index >= m_config.pricelist.Length)
            {
                return;
            }
            int curnum = GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem);
            // With a price of 50 and 80 gems, the balance drops to 30, and the actor at the same
            // index gets state 1 before the scene switches to it.
            if (curnum >= m_config.pricelist[m_index])
            {
                GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gem, -m_config.pricelist[m_index]);
                GameManager.GetGameManager().SetActorState(m_config.actorlist[m_index].GetComponent<Hero>().actorID, 1);
                choosesc.ChangeActor(m_index);
            }
            else
            {
                choosesc.GotuUIShop();
            }
        }

    }
}
