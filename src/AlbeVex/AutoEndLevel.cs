using System.Collections;
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Exit pad of the generated map: when the hero steps on it the run is won, the auto level
    /// goes up by one and the finish screen shows.
    /// </summary>
    public class AutoEndLevel : AutoTriggerBase
    {
        public UIGamePlay uigame;

        public override void InitData()
        {
            triggerTurnOn = 1;
        }

        public override void TriggerTurnOn()
        {
            StartCoroutine("GameFinish");
        }

        IEnumerator GameFinish()
        {
            uigame.ShowUITransition();
            int autolevel = GameManager.GetGameManager().GetAutoLevel();
            GameManager.GetGameManager().SetAutoLevel(autolevel + 1);
            uigame.virualjoy.StopJoy(3);
            yield return new WaitForSeconds(0.3f);
            GameObject eff = Instantiate(AutoMapConfig.GetIns().transOut, AutoGameControl.GetIns().currectHero.transform.position + new Vector3(0, 0.1f, 0), new Quaternion());
            Destroy(eff, 2.0f);
            yield return new WaitForSeconds(0.5f);
            AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);
            yield return new WaitForSeconds(1.5f);
            uigame.ShowGameFinish();
        }
    }
}
