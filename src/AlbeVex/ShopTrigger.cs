/*
 * Adds its object to the enter bar while the trigger is on and removes it when the trigger is off;
 * EnterCall opens a shop UI that fills the game UI.
 */
using UnityEngine;

namespace AlbeVex
{
	public class ShopTrigger : AutoTriggerBase
	{
		public GameObject uishop;
		public int index;

		// Use this for initialization
		public override  void InitData () {
			
		}

		public override void TriggerTurnOn()
		{
			AutoGameControl.GetIns ().uigame.enterBar.AddEnterObject (this.gameObject);
		}

		public override void TriggerTurnOff()
		{
			AutoGameControl.GetIns ().uigame.enterBar.RemoveEnterObject (this.gameObject);
		}

		public void EnterCall()
		{
			GameObject ui = Instantiate (uishop);
			// Keeping world position can change the local scale during the parent change, so the
			// scale and anchored position are reset afterwards.
			ui.transform.SetParent (AutoGameControl.GetIns ().uigame.transform,true);
			ui.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			ui.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0.0f, 0.0f);
			ui.GetComponent<RectTransform> ().sizeDelta = AutoGameControl.GetIns ().uigame.GetComponent<RectTransform> ().sizeDelta;
		}
	}
}
