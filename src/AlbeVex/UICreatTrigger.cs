using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// NPC of the base that opens a panel: while the hero stands in its trigger it is offered on
    /// the enter bar, and a tap there (EnterCall) pushes its panel.
    /// </summary>
    public class UICreatTrigger : MonoBehaviour
    {
        public GameObject uiprefeb;

        void OnTriggerStay(Collider other)
        {
            // Physics messages also reach a disabled component: the base tutorials switch an NPC off
            // and wait for the enter bar to offer it before switching it on again.
            if (other.GetComponent<Hero>() != null)
            {
                AutoGameControl.GetIns().uigame.enterBar.AddEnterObject(gameObject);
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.GetComponent<Hero>() != null)
            {
                AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject(gameObject);
            }
        }

        void OnDisable()
        {
            if (AutoGameControl.GetIns().uigame != null)
            {
                AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject(gameObject);
            }
        }

        public void EnterCall()
        {
            AutoGameControl.GetIns().uigame.PushUI(uiprefeb);
        }
    }
}
