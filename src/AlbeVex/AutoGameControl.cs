using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Run-time hub: each scene's directors, loaders and UI register themselves here so the rest
    /// of the game can reach the hero, camera, HUD and loot root. Objects of an unloaded scene are
    /// destroyed with it and then read as null.
    /// </summary>
    public class AutoGameControl
    {
        static AutoGameControl g_control = null;

        public VirtualCamera heroCamera;
        public UIGamePlay uigame;
        public Hero currectHero;
        public HeroLoader heroLoader;
        public GameObject actDirector;
        public GameObject autoInput;
        public Transform lootTrans;
        public Headquarter headquarter;
        public AutoMapCreater mapcreater;
        public bool isTutorial;

        public static AutoGameControl GetIns()
        {
            if (g_control == null)
            {
                g_control = new AutoGameControl();
            }
            return g_control;
        }
    }
}
