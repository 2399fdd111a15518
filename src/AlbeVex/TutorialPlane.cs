/*
 * Builds the tutorial's trigger zones, one box trigger per entry of tutorialstep. Each trigger
 * uses the same index of trans, triggerSize and dialogue, so those arrays must be at least as
 * long. Beforehand it hides the joysticks, skill bars and swap button, then shows only the
 * controls that the first step needs.
 */
using UnityEngine;

namespace AlbeVex
{
	public class TutorialPlane : MonoBehaviour {
		public TutorialStep[] tutorialstep;
		public Transform[] trans;
		public Vector3[] triggerSize;
		public GameObject[] dialogue;

		void InitTutorialTrigger(ActionCreater ac,int index)
		{
			GameObject t = new GameObject ("tutorialTrigger");
			t.layer = LayerMask.NameToLayer ("Trigger");
			t.AddComponent<BoxCollider> ().isTrigger = true;
			t.GetComponent<BoxCollider> ().center = new Vector3 (0, 0, 0);
			t.GetComponent<BoxCollider> ().size = triggerSize [index];
			t.transform.position = trans [index].position;
			// The marker at trans[index] becomes a child of the new trigger, keeping its world
			// position.
			trans [index].SetParent (t.transform, true);
			t.AddComponent<AutoTutorialTrigger> ().tstep = tutorialstep [index];
			t.GetComponent<AutoTutorialTrigger> ().actioninfor = null;
			t.GetComponent<AutoTutorialTrigger> ().dialogue = dialogue [index];
			// The parent comes from the ActionCreater on this object's parent, not from the ac
			// argument.
			t.transform.SetParent (this.transform.parent.GetComponent<ActionCreater> ().GetCurrectTriigerTrans (), true);
		}

		public void InitTutorialTrigger(ActionCreater ac)
		{
			AutoGameControl.GetIns ().uigame.virualjoy.leftJoy.gameObject.SetActive (false);
			AutoGameControl.GetIns ().uigame.virualjoy.rightJoy.gameObject.SetActive (false);
			AutoGameControl.GetIns ().uigame.skillBar1.gameObject.SetActive (false);
			AutoGameControl.GetIns ().uigame.skillbar2.gameObject.SetActive (false);
			AutoGameControl.GetIns ().uigame.skillbar3.gameObject.SetActive (false);
			AutoGameControl.GetIns ().uigame.swapBtn.gameObject.SetActive (false);

			// Move leaves every control hidden. Shoot shows the left joystick, the swap button and
			// the first skill bar, and Skill2 adds the right joystick to these. Any other first
			// step keeps everything hidden.
			if (this.tutorialstep [0] == TutorialStep.Move) {
				
			} else if (this.tutorialstep [0] == TutorialStep.Shoot) {
				AutoGameControl.GetIns ().uigame.virualjoy.leftJoy.gameObject.SetActive (true);
				AutoGameControl.GetIns ().uigame.swapBtn.gameObject.SetActive (true);
				AutoGameControl.GetIns ().uigame.skillBar1.gameObject.SetActive (true);
			} else if (this.tutorialstep [0] == TutorialStep.Skill2) {
				AutoGameControl.GetIns ().uigame.virualjoy.leftJoy.gameObject.SetActive (true);
				AutoGameControl.GetIns ().uigame.virualjoy.rightJoy.gameObject.SetActive (true);
				AutoGameControl.GetIns ().uigame.swapBtn.gameObject.SetActive (true);
				AutoGameControl.GetIns ().uigame.skillBar1.gameObject.SetActive (true);
			} 

			for (int i = 0; i < tutorialstep.Length; i++) {
				InitTutorialTrigger (ac, i);
			}
		}
	}
}
