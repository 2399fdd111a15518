/*
 * Runs a detail panel for the hero on m_actor. It shows the hero's description and either a gem
 * purchase button, a choose button, or, after SetTryEnable, a trial button. Buying spends gems and
 * marks the hero as owned. Choosing and trying both replace the live hero object at its current
 * position and close the panel; they differ only in whether GameManager records a chosen hero or a
 * trial hero.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;


namespace AlbeVex
{
    public class UIChooseActor : MonoBehaviour
    {
        public RectTransform content;
        public Text story;
        public Text test;
        public Button buybtn;
        public Button choosebtn;
        public Button trybtn;
        public Text iapprice;
        public Text gemprice;
        public Image gempic;
        public GameObject m_actor;
        public AudioClip buyClip;
        public AudioClip callShop;
        private int m_price;

        private void Awake()
        {
            StartCoroutine("SetActorState");
        }
        /// <summary>
        /// The description is copied into a second label and read one frame later, once layout has
        /// computed its preferred height; that height then sizes the scroll content.
        /// </summary>
        IEnumerator SetActorState()
        {
            story.text = ActorConfig.GetIns().GetActorDes(m_actor.GetComponent<Hero>().actorID);
            test.text = story.text;
            yield return null;
            float height = test.preferredHeight;
            test.gameObject.SetActive(false);
            content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
            // A state above zero means the hero is owned; otherwise the price is read here, and
            // this is where BuyActor's m_price comes from.
            if (GameManager.GetGameManager().GetActorState(m_actor.GetComponent<Hero>().actorID) > 0)
            {
                buybtn.gameObject.SetActive(false);
                choosebtn.gameObject.SetActive(true);
            }
            else
            {
                buybtn.gameObject.SetActive(true);
                choosebtn.gameObject.SetActive(false);
                iapprice.gameObject.SetActive(false);
                m_price = ActorConfig.GetIns().GetActorPrice(m_actor.GetComponent<Hero>().actorID);
                gemprice.text = "" + m_price;
            }
            // This line runs after the one-frame wait, so a SetTryEnable call made before that
            // frame ends is undone by it.
            trybtn.gameObject.SetActive(false);
        }

        public void SetTryEnable()
        {
            trybtn.gameObject.SetActive(true);
            choosebtn.gameObject.SetActive(false);
            buybtn.gameObject.SetActive(false);
        }

        public void BuyActor()
        {
            // With too few gems it opens the gem shop and returns without changing anything.
            // Otherwise it spends the price, marks the hero owned with state 1, and reruns
            // SetActorState so the choose button replaces the buy button.
            if (m_price > GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem))
            {
                AutoGameControl.GetIns().uigame.ShowGemShop();
                GameSound.GetIns().PlaySound(callShop);


                return;
            }
            GameSound.GetIns().PlaySound(buyClip);

            GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gem, -m_price);
            GameManager.GetGameManager().SetActorState(m_actor.GetComponent<Hero>().actorID, 1);

            AutoGameControl.GetIns().uigame.RefreshGold();

            StartCoroutine("SetActorState");

            TrackingManager.GetIns().UseGem(m_price, "buy_actor");
            TrackingManager.GetIns().BuyActor(m_actor.GetComponent<Hero>().actorID);

        }
        public void ChooseActor()
        {
            GameManager.GetGameManager().SetCurrectHero(m_actor.GetComponent<Hero>().actorID);

            // The old hero's position is read before the object is destroyed so the reload can
            // place the hero at the same spot; the NavMeshAgent on currectHero is then switched
            // on.
            Vector3 position = AutoGameControl.GetIns().currectHero.transform.position;
            Destroy(AutoGameControl.GetIns().currectHero.gameObject);
            AutoGameControl.GetIns().heroLoader.ReloadHero(position);
            AutoGameControl.GetIns().currectHero.GetComponent<NavMeshAgent>().enabled = true;
            AutoGameControl.GetIns().headquarter.SetActorShow(AutoGameControl.GetIns().currectHero.actorID);

            AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject();
            CloseUI();

            TrackingManager.GetIns().ChooseActor(AutoGameControl.GetIns().currectHero.actorID);
        }

        public void TryActor()
        {
            // Follows the same replace-and-close steps as ChooseActor, but records the hero
            // through SetTryHero instead of SetCurrectHero.
            GameManager.GetGameManager().SetTryHero(m_actor.GetComponent<Hero>().actorID);
            

            Vector3 position = AutoGameControl.GetIns().currectHero.transform.position;
            Destroy(AutoGameControl.GetIns().currectHero.gameObject);
            AutoGameControl.GetIns().heroLoader.ReloadHero(position);
            AutoGameControl.GetIns().currectHero.GetComponent<NavMeshAgent>().enabled = true;
            AutoGameControl.GetIns().headquarter.SetActorShow(AutoGameControl.GetIns().currectHero.actorID);

            AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject();
            CloseUI();

            TrackingManager.GetIns().TryActor(AutoGameControl.GetIns().currectHero.actorID);
        }

        public void CloseUI()
        {
            AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
        }
    }

}
