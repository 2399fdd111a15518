/*
 * A trigger that keeps bridgeObj hidden from Start and, when fired, shows it and removes itself.
 */
namespace AlbeVex
{
    using UnityEngine;

    public class Bridge : TriggerBase
    {
        public GameObject bridgeObj;

        public override void TriggerTurnOn(GameObject collider)
        {
            this.bridgeObj.SetActive(true);
            Object.Destroy(base.gameObject);
        }

        private void Start()
        {
            this.bridgeObj.SetActive(false);
        }
    }
}
