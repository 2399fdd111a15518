/*
 * Runs a three-reel lottery in the world. StartLottery stores the price and pool level and starts
 * PlayLottery, which moves the camera in first if needed. It then rolls the three reels in
 * roundlist and rewards the reels that match. lotterystate records whether the camera is parked on
 * the machine, so StopLottery runs MoveOutLottery only after a move-in has finished.
 * MoveOutLottery restores the camera offset saved in cameraDes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace AlbeVex
{
	public class LotteryModule : MonoBehaviour
	{
		public GameObject looktarget;
		//抽奖轮盘信息
		public LotteryRound[] roundlist;
		public Transform[] lightTrans;
		public GameObject lotteryui;//抽奖ui
		public GameObject rewardui;//中奖奖励ui
		public GameObject gunui;
		/// <summary>
		/// Set to 0 in Awake and when MoveOutLottery ends, and to 1 only when MoveInLottery ends; a
		/// StopLottery during the move-in therefore does nothing.
		/// </summary>
		public int lotterystate;

		private Vector3 cameraDes;
		private int m_lotteryprice;//抽奖的门票价格
		private int m_lotteryLevel;//抽奖池的等级

		// Use this for initialization
		void Awake() {
			this.lotterystate = 0;
		}

		#region 外部调用的方法

		public void StartLottery(int price,int lv)
		{
			this.m_lotteryprice = price;
			this.m_lotteryLevel = lv;
			StartCoroutine("PlayLottery");		
		}

		public void StopLottery()
		{
			if (lotterystate == 1) {
				StartCoroutine ("MoveOutLottery");
			}
		}

		#endregion

		//随机一个转动的停止格子ID
		int GetRandomIndex()
		{
			// Cumulative thresholds over a roll of 0 to 99: below 10 gives stop 0 (10%), 10 to 39
			// gives 1, 40 to 69 gives 2 and 70 to 99 gives 3 (30% each); a roll of 55 returns 2.
			int[] idarray = new int[]{ 10, 40, 70, 100 };
			int ran = Random.Range (0, 100);
			for (int i = 0; i < idarray.Length; i++) {
				if (ran < idarray [i]) {
					return i;
				}
			}

			return Random.Range(0,4);
		}

		//开始游戏画面
		IEnumerator PlayLottery()
		{
			if (lotterystate == 0) {
				yield return StartCoroutine ("MoveInLottery");
			}

			for (int i = 0; i < roundlist.Length; i++) {
				roundlist [i].StopNormalRound ();
			}
			
			int[] toindex = new int[3];
			// A pool level of -1 stops every reel at index 0 instead of a random one; ShowReward
			// tracks negative levels under its tutorial tag.
			if (m_lotteryLevel == -1) {
				toindex[0] = 0;
				toindex[1] = 0;
				toindex[2] = 0;
			} else {
				//开始随机选择目标位置
				toindex[0] = this.GetRandomIndex ();
				toindex[1] = this.GetRandomIndex ();
				toindex[2] = this.GetRandomIndex ();
			}

			// Roll returns how long each reel spins; the longest of the three is awaited below, so
			// results are judged only after every reel has stopped.
			float delay0 = roundlist[0].Roll (toindex [0]);
			float delay1 = roundlist[1].Roll (toindex [1]);
			float delay2 = roundlist[2].Roll (toindex [2]);

			toindex [0] = roundlist [0].GetItemIndex (toindex[0]);
			toindex [1] = roundlist [1].GetItemIndex (toindex[1]);
			toindex [2] = roundlist [2].GetItemIndex (toindex[2]);
			Debug.Log ("left:"+toindex [0]+" mid:"+toindex [1]+" right:"+toindex [2]);

			float dl = delay0;
			if (delay0 < delay1) {
				dl = delay1;
			}
			if (dl < delay2) {
				dl = delay2;
			}
			yield return new WaitForSeconds(dl);

			List<int> rowlist = new List<int> ();
			rowlist.Clear ();
			// rowlist holds the winning reels: all three, one matching pair, or one random reel
			// when nothing matches, so it is never empty and its count of 1, 2 or 3 is the reward
			// tier.
			if (toindex[0] == toindex[1] && toindex[1] == toindex[2]) {
				rowlist.Add (0);
				rowlist.Add (1);
				rowlist.Add (2);
			} else if (toindex[0] == toindex[1]) {
				rowlist.Add (0);
				rowlist.Add (1);
			} else if (toindex[1] == toindex[2]) {
				rowlist.Add (1);
				rowlist.Add (2);
			} else if (toindex[0] == toindex[2]) {
				rowlist.Add (0);
				rowlist.Add (2);
			} else {
				rowlist.Add (Random.Range (0, 3));
			}

			//----------显示中奖奖励----------//
			if (rowlist.Count > 0) {
				AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null,TextConfig.GetIns().GetText(350));
				for (int i = 0; i < rowlist.Count; i++) {
					Vector3 ef = lightTrans [rowlist[i]].position;
					GameObject eff = Object.Instantiate (AutoMapConfig.GetIns ().cubeConfig.lotteryEffList [toindex [rowlist [i]]]);
					eff.transform.position = ef;

					// Each effect flies from its reel's light point to 3 units in front of the
					// camera over 1.5 seconds, then its particles stop and it is destroyed a
					// second later.
					ef = AutoGameControl.GetIns ().heroCamera.mycamera.transform.position + AutoGameControl.GetIns ().heroCamera.mycamera.transform.forward * 3f;
					eff.transform.DOMove (ef, 1.5f).OnComplete (delegate() {
						eff.GetComponent<ParticleSystem> ().Stop (true);
						Destroy (eff, 1.0f);
					});
				}

				yield return new WaitForSeconds(2.0f);
				AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
				// The reward type is the item on the first winning reel; in a pair, both reels
				// share it.
				ShowReward (rowlist.Count, toindex [rowlist [0]]);
				// Waits until the reward UI and any other top UI are closed before counting the
				// play and reopening the lottery UI.
				while (AutoGameControl.GetIns ().uigame.GetTopUI () != null) {
					yield return null;
				}
			} else {
				AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null,TextConfig.GetIns().GetText(351));
				yield return new WaitForSeconds(1.0f);
				AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
			}

			GameManager.GetGameManager ().AddLotteryTime ();
			AutoGameControl.GetIns ().uigame.PushUI (lotteryui);
			for (int i = 0; i < roundlist.Length; i++) {
				roundlist [i].NormalRound ();
			}
		}

		//移动到抽奖位置
		IEnumerator MoveInLottery()
		{
			AutoGameControl.GetIns ().uigame.virualjoy.StopJoy (3);
			AutoGameControl.GetIns ().uigame.virualjoy.HideVirualJoy ();
			AutoGameControl.GetIns ().heroCamera.SetMainTarget (looktarget, 1.0f);
			cameraDes = AutoGameControl.GetIns ().heroCamera.addPos;
			// The offset shrinks at 5 units per second until its length is 8, then is set to
			// exactly 8 in the same direction, so an offset already at 8 or less is only rescaled.
			while (AutoGameControl.GetIns ().heroCamera.addPos.magnitude > 8.0f) {
				yield return null;
				AutoGameControl.GetIns ().heroCamera.addPos -= AutoGameControl.GetIns ().heroCamera.addPos.normalized * 5.0f * Time.deltaTime;
			}
			AutoGameControl.GetIns ().heroCamera.addPos = AutoGameControl.GetIns ().heroCamera.addPos.normalized * 8.0f;
			yield return new WaitForSeconds(1.0f);
			this.lotterystate = 1;
		}

		//移动到角色位置
		IEnumerator MoveOutLottery()
		{
			AutoGameControl.GetIns ().heroCamera.SetMainTarget (AutoGameControl.GetIns ().currectHero.gameObject, 1.0f);
			// Grows the offset at 5 units per second up to the saved length, then assigns the
			// saved vector, which also restores its direction.
			while (AutoGameControl.GetIns ().heroCamera.addPos.magnitude < cameraDes.magnitude) {
				yield return null;
				AutoGameControl.GetIns ().heroCamera.addPos += AutoGameControl.GetIns ().heroCamera.addPos.normalized * 5.0f * Time.deltaTime;
			}
			AutoGameControl.GetIns ().heroCamera.addPos = cameraDes;
			AutoGameControl.GetIns ().uigame.virualjoy.ShowVirualJoy ();
			this.lotterystate = 0;
		}


		#region 奖励计算

		//显示奖励结算界面
		public GameObject ShowReward(int num,int type)
		{
			int price = ActorAttributeConfig.GetIns ().GetLotteryPrice (GameManager.GetGameManager ().GetPlayerLevel (), 10);
			TrackingManager.GetIns ().Lottery (num, this.m_lotteryLevel);

			if (num == 3) {
				GameObject gun = RewardConfig.GetIns ().gunList [Random.Range (0, RewardConfig.GetIns ().gunList.Length)];
				int level = Random.Range (0, 4);
				int skill = SkillConfig.GetIns ().GetRandomSkillID ();

				Weapon wg = new Weapon (gun.GetComponent<GunAttribute> ().GunID, GameManager.GetGameManager ().GetPlayerLevel (), level, 0, skill, -1);
				List<Weapon> weaponlist = GameManager.GetGameManager ().GetPlayerWeaponList ();
				weaponlist.Add (wg);
				GameManager.GetGameManager ().SetPlayerWeaponList (weaponlist);

				GameObject ui = AutoGameControl.GetIns ().uigame.PushUI (gunui);
				ui.GetComponent<UIBuyWeapon> ().SetGunInfor (wg, 0);
				if (this.m_lotteryLevel < 0) {
					TrackingManager.GetIns ().GetGun (wg.gunID, wg.baseLevel, wg.starLevel, "Lottery_Tutorial");
				} else {
					TrackingManager.GetIns ().GetGun (wg.gunID, wg.baseLevel, wg.starLevel,"Lottery");
				}
				return ui;
			}

			if (num == 2) {
				GameObject ui = AutoGameControl.GetIns ().uigame.PushUI (rewardui);
				// Pair rewards by item type at a price of 1000: type 0 gives 10 gems, type 1 gives
				// 1000 gold, type 3 gives 1500, type 5 gives 2000 and any other type gives 1000;
				// integer division rounds down.
				if (type == 0) {
					ui.GetComponent<UIReward> ().SetRewardData (ItemType.Gem, price / 100, "Lottery");
				} else if (type == 1) {
					ui.GetComponent<UIReward> ().SetRewardData (ItemType.Gold, price, "Lottery");
				} else if(type == 3){
					ui.GetComponent<UIReward> ().SetRewardData (ItemType.Gold, price * 3 / 2, "Lottery");
				}else if(type == 5){
					ui.GetComponent<UIReward> ().SetRewardData (ItemType.Gold, price * 2, "Lottery");
				}else{
					ui.GetComponent<UIReward> ().SetRewardData (ItemType.Gold, price, "Lottery");
				}
				return ui;
			}

			// A count of 1 pays a sixth of the price in gold; 1000 gives 166.
			GameObject ui2 = AutoGameControl.GetIns ().uigame.PushUI (rewardui);
			ui2.GetComponent<UIReward> ().SetRewardData (ItemType.Gold, price / 6, "Lottery");
			return ui2;
		}

		#endregion
	}
}
