using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// A gun lying on the ground. Standing by it offers it on the enter bar; tapping takes it,
    /// and the hero drops the gun it replaces as a new loot.
    /// </summary>
    public class AutoGunLoot : AutoTriggerBase
    {
        [HideInInspector]
        public Weapon weapon;

        public override void InitData()
        {
            // On once started and entered, off on exit.
            triggerTurnOn = 1 | 32;
            triggerTurnOff = 2;
        }

        public override void StartLoad()
        {
            GameObject gun = Instantiate(Resources.Load(GameManager.GetGameManager().GetGunPrefebString(weapon.gunID)) as GameObject);
            gun.transform.SetParent(staticObj);
            gun.transform.localPosition = new Vector3(0, 0.5f, 0);
        }

        public override void TriggerTurnOn()
        {
            AutoGameControl.GetIns().uigame.enterBar.AddEnterObject(gameObject);
        }

        public override void TriggerTurnOff()
        {
            AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject(gameObject);
        }

        public void EnterCall()
        {
            AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject(gameObject);
            AutoGameControl.GetIns().currectHero.LootWeapon(weapon);
            Destroy(gameObject);
        }
    }
}
