/*
 * Runs the level-failed screen. Awake records the board position, reveals the upgrade buttons
 * according to tutorial progress and reports the failure to tracking. The buttons remove this UI
 * and call GameExit with a code: 4 for attributes, 3 for weapons, and 5, 1 or 0 for exiting
 * depending on game mode. OnShowEnd plays video 1 or 2 when the PlayVideo flag is set and one is
 * available, and otherwise calls LevelFaild.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace AlbeVex
{
	public class UIFaildedLevel : MonoBehaviour
	{
		public RectTransform board;
		public Button equepbtn;
		public Button attributebtn;
		private Vector3 basepos;

		void Awake ()
		{
			basepos = board.anchoredPosition3D;
			equepbtn.gameObject.SetActive(false);
			attributebtn.gameObject.SetActive(false);
			// A tutorial step of 4 or more shows the equipment button; 5 or more also shows the
			// attribute button.
			if(GameManager.GetGameManager().GetTutoriolStep() > 3)
				equepbtn.gameObject.SetActive(true);
			if(GameManager.GetGameManager().GetTutoriolStep() > 4)
				attributebtn.gameObject.SetActive(true);
			// The tracking key joins group and level, so group 2, level 3 reports "level_2_3".
			if(AutoMapConfig.GetIns().GameMode == GameMode.Level)
				TrackingManager.GetIns().FaildLevel("level_"+AutoMapConfig.GetIns().GameGroup+"_"+AutoMapConfig.GetIns().GameLevel);
			else if(AutoMapConfig.GetIns().GameMode == GameMode.Challenge)
				TrackingManager.GetIns().FaildLevel("Challenge");
		}
		/// <summary>
		/// Forwards the state it receives to tracking under "Faild_Watch".
		/// </summary>
		public void WatchCallBack(int state)
		{
			TrackingManager.GetIns().WatchVidio("Faild_Watch",state);
		}
		public void UpgradeAttribute()
		{
			AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
			AutoGameControl.GetIns().uigame.GameExit(4);
		}
		public void UpgradeWeapon()
		{
			AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
			AutoGameControl.GetIns().uigame.GameExit(3);
		}
		public void ExitLevel()
		{
			AutoGameControl.GetIns().uigame.RemoveUI(gameObject);
			if(AutoMapConfig.GetIns().GameMode == GameMode.Challenge)
				AutoGameControl.GetIns().uigame.GameExit(5);
			else if(AutoMapConfig.GetIns().GameMode == GameMode.Level)
				AutoGameControl.GetIns().uigame.GameExit(1);
			else 
				AutoGameControl.GetIns().uigame.GameExit(0);
		}


		public void OnShowEnd ()
		{
				if(AutoMapConfig.GetIns().PlayVideo > 0)
				{
					if(SdkManager.GetIns().HasVedio(1))
					{
						SdkManager.GetIns().WatchVedio(gameObject,1);
					}
					else if(SdkManager.GetIns().HasVedio(2))
					{
						SdkManager.GetIns().WatchVedio(gameObject,2);
					}
					else
					{
						SdkManager.GetIns().LevelFaild();
					}
					// The flag is reset on every video path, so the next failure does not try
					// again unless it is set anew.
					AutoMapConfig.GetIns().PlayVideo = 0;
				}
				else
				{
					SdkManager.GetIns().LevelFaild();
				}

		}

	}
}
