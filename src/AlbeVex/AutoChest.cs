using System.Collections;
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Chest in a room: when the hero walks up it opens and drops the loot of the DeadReward on the
    /// same object. It opens once, since nothing turns it off.
    /// </summary>
    public class AutoChest : AutoTriggerBase
    {
        public Animator chestani;

        public override void InitData()
        {
            triggerTurnOn = 1;
        }

        public override void TriggerTurnOn()
        {
            if (chestani != null)
            {
                chestani.Play("open");
            }
            StartCoroutine("OpenChest");
        }

        IEnumerator OpenChest()
        {
            // The loot comes out once the lid is up.
            yield return new WaitForSeconds(0.5f);
            if (GetComponent<DeadReward>() != null)
            {
                GetComponent<DeadReward>().LoadReward();
            }
        }
    }
}
