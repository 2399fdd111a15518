/*
 * Shows an NPC dialogue once when something enters its trigger during its tutorial step, then
 * shrinks away and advances the saved tutorial step by one. It destroys itself on load when that
 * step has already passed.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace AlbeVex
{
	public class NpcTrigger : MonoBehaviour
	{
		public GameObject dialogs;
		public int tutorialstep;
		// Use this for initialization
		void Awake() {
			if (GameManager.GetGameManager ().GetTutoriolStep () > this.tutorialstep) {
				Object.Destroy (this.gameObject);
			}
		}

		void OnTriggerEnter(Collider other)
		{
			// Earlier steps ignore the trigger; the collider is then disabled so the dialogue
			// starts only once.
			if (GameManager.GetGameManager ().GetTutoriolStep () < this.tutorialstep) return;
			StartCoroutine ("ShowNpcDialogue");
			GetComponent<Collider> ().enabled = false;
		}

		IEnumerator ShowNpcDialogue()
		{
			AutoGameControl.GetIns ().uigame.virualjoy.StopJoy (3);
			AutoGameControl.GetIns ().uigame.virualjoy.HideVirualJoy ();
			GameObject dui = AutoGameControl.GetIns ().uigame.ShowDialugueUI ();
			dui.GetComponent<UIDialogue> ().SetDialogue (this.dialogs);
			// A destroyed dialogue UI compares equal to null in Unity, so this waits until the UI
			// closes.
			while (dui != null) {
				yield return null;
			}
			AutoGameControl.GetIns ().uigame.virualjoy.ShowVirualJoy ();
			this.transform.DOScale (new Vector3 (0, 1, 0), 0.5f);
			Object.Destroy (this.gameObject, 0.5f);
			GameObject eff = Instantiate (AutoMapConfig.GetIns ().transOut, this.transform.position, new Quaternion ());
			Object.Destroy (eff, 2.0f);
			GameManager.GetGameManager ().SetTutoriolStep (this.tutorialstep + 1);
		}
	}
}
