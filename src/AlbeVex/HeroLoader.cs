/*
 * Spawns the player's hero at this loader when the scene wakes and wires it into AutoGameControl.
 * The camera follows the hero, a new aiming object targets it and becomes autoInput, and it
 * becomes currectHero and the UI's hero. ReloadHero repeats this at a given position, reusing the
 * existing aiming object, and ChangeGun swaps in the gun at index from RewardConfig.
 */
namespace AlbeVex
{
    using System;
    using UnityEngine;

    public class HeroLoader : MonoBehaviour
    {
        [HideInInspector]
        public GameObject hero;
        public GameObject aimingobj;
        [HideInInspector]
        public Vector3 deadPos;
        private int index = 0;

        private void Awake()
        {
            // The prefab path comes from the current hero ID; if nothing loads there, the cast
            // yields null and Instantiate throws.
            string name = GameManager.GetGameManager().GetCurrectHeroID();
            GameObject original = Resources.Load(GameManager.GetGameManager().GetHeroPrefebString(name)) as GameObject;
            this.hero = UnityEngine.Object.Instantiate<GameObject>(original);
            this.hero.transform.position = base.transform.position;
            this.hero.transform.rotation = base.transform.rotation;
            AutoGameControl.GetIns().heroLoader = this;
            AutoGameControl.GetIns().heroCamera.SetMainTarget(this.hero, 1f);
            AutoGameControl.GetIns().heroCamera.SetCameraToActor();
            // The aiming prefab must carry AssistantAiming and InputControl.
            GameObject aiming = UnityEngine.Object.Instantiate<GameObject>(this.aimingobj);
            aiming.transform.position = this.hero.transform.position;
            aiming.GetComponent<AssistantAiming>().target = this.hero;
            aiming.GetComponent<InputControl>().heroCamera = AutoGameControl.GetIns().heroCamera.gameObject;
            AutoGameControl.GetIns().autoInput = aiming;
            AutoGameControl.GetIns().currectHero = this.hero.GetComponent<Hero>();
            AutoGameControl.GetIns().uigame.SetHero(this.hero);
        }

        private void ChangeGun()
        {
            // Builds a Weapon from the gun ID at index, with the other five arguments zero.
            Weapon weapon = new Weapon(RewardConfig.GetIns().gunList[this.index].GetComponent<GunAttribute>().GunID, 0, 0, 0, 0, 0);
            this.hero.GetComponent<Hero>().TestChangeWeapon(weapon);
        }

        /// <summary>
        /// Depends on the autoInput set in Awake, so Awake must have run before any reload.
        /// </summary>
        public void ReloadHero(Vector3 pos)
        {
            string name = GameManager.GetGameManager().GetCurrectHeroID();
            GameObject original = Resources.Load(GameManager.GetGameManager().GetHeroPrefebString(name)) as GameObject;
            this.hero = UnityEngine.Object.Instantiate<GameObject>(original);
            this.hero.transform.position = pos;
            this.hero.transform.rotation = new Quaternion();
            AutoGameControl.GetIns().heroCamera.SetMainTarget(this.hero, 1f);
            AutoGameControl.GetIns().heroCamera.SetCameraToActor();
            AutoGameControl.GetIns().autoInput.GetComponent<AssistantAiming>().target = this.hero;
            AutoGameControl.GetIns().currectHero = this.hero.GetComponent<Hero>();
            AutoGameControl.GetIns().uigame.SetHero(this.hero);
        }

        private void Start()
        {
        }
    }
}
