/*
 * Runs a slot-machine-style lottery placed inside one map action area. StartLoad reads two
 * pictures: lottery_0 reshapes the floor and places the machine, and lottery_1 records reward
 * cells and spawns the reel rounds, after which the trigger is ready. When the player enters with
 * more gold than the cost, EnterCall charges it and starts the Roll coroutine, which spins three
 * reels, compares where they stop and drops a chest on a pair or triple. lotteryState gates entry,
 * and rewardIndex both picks the next reward cell and raises the price. LotteryRow is a reel model
 * that moves its items along a looped path with DOTween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace AlbeVex
{
	/// <summary>
	/// A reel: list holds the item objects, girdlist the visible slots, rollpath the looped
	/// positions items travel, and index the item currently on slot 0 (-1 until items are placed or
	/// fetched).
	/// </summary>
	public class LotteryRow
	{
		public List<GameObject> list;
		public List<MapGird> girdlist;
		public List<Vector3> rollpath;

		public int index;

		public LotteryRow ()
		{
			list = new List<GameObject> ();
			girdlist = new List<MapGird> ();
			rollpath = new List<Vector3> ();
			index = -1;
		}

		/// <summary>
		/// Advances index and returns that item, wrapping past the end to 0; the first call after
		/// construction turns -1 into 0.
		/// </summary>
		public GameObject GetItem ()
		{
			index++;
			if (index >= list.Count) {
				index = 0;
			}
			if (index < 0) {
				index = 0;
			}
			return list [index];
		}

		/// <summary>
		/// Raises the first girdlist.Count items half a unit above their slots and parks the rest 2
		/// units under slot 0; slots beyond list.Count stay empty. index becomes 0 because item 0
		/// now sits on slot 0.
		/// </summary>
		public void SetItemOnGird ()
		{
			index = 0;
			for (int i = 0; i < girdlist.Count; i++) {
				if (i < list.Count) {
					list [i].SetActive (true);
					list [i].transform.position = girdlist [i].transform.position + new Vector3(0,0.5f,0);
				} else {
					break;
				}
			}
			for (int i = girdlist.Count; i < list.Count; i++) {
				list [i].transform.position = girdlist [0].transform.position + new Vector3(0,-2,0);
			}
		}

		/// <summary>
		/// Builds the path: one point above each slot, then hidden points under the last slot until
		/// the path holds list.Count-1 points, then a closing hidden point under slot 0. With 3
		/// slots and 6 items that is 3 + 2 + 1 = 6 points, one per item. It appends, so a second
		/// call lengthens the path.
		/// </summary>
		public void SetRollPath ()
		{
			for (int i = 0; i < girdlist.Count; i++) {
				rollpath.Add (girdlist [i].transform.position + new Vector3(0,0.5f,0));
			}
			for (int i = rollpath.Count; i < list.Count-1; i++) {
				rollpath.Add (girdlist [girdlist.Count - 1].transform.position + new Vector3(0,-2,0));
			}
			rollpath.Add(girdlist[0].transform.position + new Vector3(0,-2,0));
		}

		/// <summary>
		/// Queues one DOTween sequence per item, starting from item index, that steps the item one
		/// path point backwards per step and wraps from point 0 to the last point. Every item uses
		/// the same walktime, picked once per spin, so all sequences last equally long and the
		/// returned maxtime is that shared duration.
		/// </summary>
		public float Roll (int toindex)
		{
			float maxtime = 0;
			// Three full laps plus toindex extra places; with 6 items and toindex 2 this gives 20
			// steps.
			float totaltime = list.Count * 3 + toindex;
			float walktime = UnityEngine.Random.Range (-0.1f, 0.1f) + 0.2f;
			int rollindex = index;
			for (int i = 0; i < list.Count; i++) {
				maxtime = 0;
				Sequence _mySequence = DOTween.Sequence ();
				// Item index stands on slot 0, so the i-th item from it stands on slot i.
				int toidx = i;
				// toidx starts at the item's own slot, so the first move goes to the point just
				// before it.
				for (int j = 0; j < totaltime; j++) {
					toidx -= 1;
					if (toidx < 0) {
						toidx = rollpath.Count - 1;
					}
					float jointtime = walktime;

					// Slow-down over the last steps: with 20 steps and 6 items, steps 15..19 get
					// 1..5 times 0.2*walktime added, so the final step takes twice walktime.
					if (j > totaltime - list.Count) {
						jointtime += (j - totaltime + list.Count) * walktime * 0.2f;
					}

					_mySequence.Append (list [rollindex].transform.DOMove (rollpath [toidx], jointtime).SetEase (Ease.Linear));
					maxtime += jointtime;
				}
				// Items are taken in reel order from index, wrapping, so item index+i pairs with
				// path slot i.
				rollindex++;
				if (rollindex >= list.Count) {
					rollindex = 0;
				}
			}
			// index records the item now on slot 0 so the next Roll starts each item from where this
			// spin left it.
			index = (index + toindex) % list.Count;
			return maxtime;
		}

	}

	public class AutoLotteryTrigger : AutoTriggerBase
	{
		public AutoMapCreater mapcreater;
		public ActionInforBase actionInfor;

		/// <summary>
		/// Reels in the order their red pixels are met in the grid list; Roll reads entries 0, 1
		/// and 2 as left, middle and right, so lottery_1 must yield at least three.
		/// </summary>
		private List<LotteryRound> lotteryRoundList;
		private List<GameObject> lightList;
		private List<MapGird> rewardGird;
		private GameObject lotterymachine;
		/// <summary>
		/// 0 after InitData, 1 once items are loaded and whenever a play may start, 2 while
		/// spinning or after the last reward cell is used.
		/// </summary>
		private int lotteryState;
		/// <summary>
		/// Number of rewards paid so far; it indexes rewardGird and multiplies the cost.
		/// </summary>
		private int rewardIndex;

		/// <summary>
		/// triggerTurnOn and triggerTurnOff are inherited fields set here. DeadReward is added now
		/// so Roll can find it later to spawn chests.
		/// </summary>
		public override void InitData ()
		{
			triggerTurnOn = 1;
			triggerTurnOff = 130;
			lotteryState = 0;
			rewardIndex = 0;
			lightList = new List<GameObject> ();
			rewardGird = new List<MapGird> ();
			lotteryRoundList = new List<LotteryRound> ();
			gameObject.AddComponent<DeadReward>();
		}

		/// <summary>
		/// Fills the lists created in InitData, so InitData must run first. The three light effects
		/// start hidden.
		/// </summary>
		public override void StartLoad ()
		{
			LoadLotteryMap ();
			LoadLotteryItem ();

			GameObject obj = GameObject.Instantiate (AutoMapConfig.GetIns().lightCubeEffect);
			obj.SetActive (false);
			lightList.Add (obj);
			obj = GameObject.Instantiate (AutoMapConfig.GetIns().lightCubeEffect);
			obj.SetActive (false);
			lightList.Add (obj);
			obj = GameObject.Instantiate (AutoMapConfig.GetIns().lightCubeEffect);
			obj.SetActive (false);
			lightList.Add (obj);
		}

		/// <summary>
		/// Centres the lottery_0 picture in the action rect and reads one pixel per covered grid
		/// cell. White places the machine and moves this trigger there; red swaps cube 0 for a plan
		/// cube half a unit down; green swaps cube 1 for a corner piece half a unit up; blue only
		/// removes cube 0. White is tested first because a white pixel also passes the
		/// single-channel tests.
		/// </summary>
		public void LoadLotteryMap ()
		{
			string rfile = "automap/lotteryPic/lottery_0";
			Debug.Log (rfile);
			Texture2D picdemo = Resources.Load (rfile) as Texture2D;
			Vector2 picSize = new Vector2 (picdemo.width, picdemo.height);
			// Example: an action 21 cells wide with a 9-pixel-wide picture starts at column
			// floor(12/2) = 6.
			int startw = Mathf.FloorToInt ((actionInfor.rect.width  - picdemo.width) / 2);
			int starth = Mathf.FloorToInt ((actionInfor.rect.height - picdemo.height) / 2);
			Vector2 pos = new Vector2 (startw, starth);
			Rect rect = new Rect (pos, picSize);

			List<MapGird> girds = mapcreater.GetGirdListInActionByRect (actionInfor, rect);
			for (int i = 0; i < girds.Count; i++) {
				float pixx = girds [i].wIndex - actionInfor.rect.x;
				float pixy = girds [i].hIndex - actionInfor.rect.y;
				// Grid indices are made relative to the action rect, then to the picture rect, so
				// (widx, hidx) is the cell's offset inside the picture.
				if (rect.Contains(new Vector2(pixx, pixy))) {

					int widx = (int)(pixx - rect.x);
					int hidx = (int)(pixy - rect.y);
					Color cl = picdemo.GetPixel (widx, hidx);
					if (cl.r > 0.9f && cl.g > 0.9f && cl.b > 0.9f) {
						transform.position = girds [i].transform.position;
						lotterymachine = GameObject.Instantiate (mapcreater.config.lotteryMachine);
						lotterymachine.transform.SetParent (staticObj);
						lotterymachine.transform.position = girds [i].transform.position;
					} else if (cl.r > 0.9f) {
						GameObject plancube = GameObject.Instantiate (mapcreater.config.cubeConfig.picPlanCube);
						girds [i].RemoveCube (0);
						plancube.name = "0";
						plancube.transform.SetParent (girds [i].transform);
						plancube.transform.position = girds [i].transform.position + new Vector3 (0, -0.5f, 0);
					} else if (cl.g > 0.9f) {
						girds [i].RemoveCube (1);
						GameObject plancube = GameObject.Instantiate (mapcreater.config.cubeConfig.yellowConer);
						plancube.name = "1";
						plancube.transform.SetParent (girds [i].transform);
						plancube.transform.position = girds [i].transform.position + new Vector3 (0, 0.5f, 0);
					} else if (cl.b > 0.9f) {
						girds [i].RemoveCube (0);
					}
				}
			}

		}

		/// <summary>
		/// Reads lottery_1 the same way: white cells become reward chest spots, and red cells each
		/// get a LotteryRound numbered 0, 1, 2… in discovery order. Setting lotteryState to 1 at
		/// the end is what lets EnterCall start a play.
		/// </summary>
		public void LoadLotteryItem ()
		{
			string rfile = "automap/lotteryPic/lottery_1";
			Debug.Log (rfile);
			Texture2D picdemo = Resources.Load (rfile) as Texture2D;
			Vector2 picSize = new Vector2 (picdemo.width, picdemo.height);
			int startw = Mathf.FloorToInt ((actionInfor.rect.width - picdemo.width) / 2);
			int starth = Mathf.FloorToInt ((actionInfor.rect.height - picdemo.height) / 2);
			Vector2 pos = new Vector2 (startw, starth);
			Rect rect = new Rect (pos, picSize);

			lotteryRoundList.Clear ();
			int idx = 0;
			List<MapGird> girds = mapcreater.GetGirdListInActionByRect (actionInfor, rect);
			for (int i = 0; i < girds.Count; i++) {
				float pixx = girds [i].wIndex - actionInfor.rect.x;
				float pixy = girds [i].hIndex - actionInfor.rect.y;
				if (rect.Contains(new Vector2(pixx, pixy))) {
					int widx = (int)(pixx - rect.x);
					int hidx = (int)(pixy - rect.y);
					Color cl = picdemo.GetPixel (widx, hidx);
					if (cl.r > 0.9f && cl.g > 0.9f && cl.b > 0.9f) {
						rewardGird.Add(girds[i]);
					} else if (cl.r > 0.9f) {
						LotteryRound row = GameObject.Instantiate(MapModuleConfig.GetIns().lotteryRound);
						row.transform.SetParent (staticObj);
						row.transform.position = girds [i].transform.position;
						row.SetItemeList (idx);
						idx++;
						lotteryRoundList.Add (row);
					}
				}
			}
			lotteryState = 1;
		}

		public override void TriggerTurnOn ()
		{
			AutoGameControl.GetIns ().uigame.enterBar.AddEnterObject (gameObject);
		}

		public override void TriggerTurnOff ()
		{
			AutoGameControl.GetIns ().uigame.enterBar.RemoveEnterObject (gameObject);
		}

		/// <summary>
		/// Starts a play only when ready and when the player has strictly more gold than the cost;
		/// the price is deducted before spinning. State 2 blocks further calls until Roll restores
		/// 1, and the collider centre is moved 3 units down and put back at that same point.
		/// </summary>
		public void EnterCall ()
		{
			if (lotteryState == 1) {
				if (GameManager.GetGameManager ().GetCurrencyByType (CurrencyType.Gold) > GetLotteryCost ()) {

					int gold = GameManager.GetGameManager ().GetCurrencyByType (CurrencyType.Gold);
					GameManager.GetGameManager ().SetCurrencyByType (CurrencyType.Gold, gold - GetLotteryCost ());
					AutoGameControl.GetIns ().uigame.RefreshGold ();

					RollLottery ();
					lotteryState = 2;
					AutoGameControl.GetIns ().uigame.enterBar.RemoveEnterObject (gameObject);
					GetComponent<BoxCollider> ().center = new Vector3 (0, -3, 0);
				}
			}
		}

		/// <summary>
		/// Uses the same strict gold test as EnterCall: the cost is shown between texts 354 and 355
		/// when affordable, otherwise text 356 is shown.
		/// </summary>
		public void InforCall (bool show)
		{
			if (show) {
				if (GameManager.GetGameManager ().GetCurrencyByType (CurrencyType.Gold) > GetLotteryCost ()) {
					AutoGameControl.GetIns ().uigame.textinfor.ShowTextInfor (null, TextConfig.GetIns ().GetText(354)+ " " + GetLotteryCost () + " " +TextConfig.GetIns ().GetText(355));
				} else {
					AutoGameControl.GetIns ().uigame.textinfor.ShowTextInfor (null, TextConfig.GetIns ().GetText(356));
				}
			} else {
				AutoGameControl.GetIns ().uigame.textinfor.HideTextInfor ();
			}
		}

		public void RollLottery ()
		{
			for (int i = 0; i < lightList.Count; i++) {
				lightList [i].SetActive (false);
			}

			// Started by name, so this string must match the coroutine method Roll.
			StartCoroutine ("Roll");
		}

		/// <summary>
		/// Locks input, spins the three reels, waits for the longest spin, then judges the result:
		/// three equal items give Lottery_3, any two equal give Lottery_2, otherwise there is no
		/// reward.
		/// </summary>
		IEnumerator Roll(){
			AutoGameControl.GetIns ().uigame.virualjoy.StopJoy (3);
			AutoGameControl.GetIns ().uigame.virualjoy.gameObject.SetActive (false);

			// Range with int arguments excludes the upper bound, so each reel gets 0..3 extra
			// places.
			int lefttoindex = UnityEngine.Random.Range (0, 4);
			int midtoindex = UnityEngine.Random.Range (0, 4);
			int righttoindex = UnityEngine.Random.Range (0, 4);

			float delay0 = lotteryRoundList [0].Roll (lefttoindex);
			float delay1 = lotteryRoundList [1].Roll (midtoindex);
			float delay2 = lotteryRoundList [2].Roll (righttoindex);

			// Converts each stop offset into the item index that landed; these indices are what
			// the match test compares.
			lefttoindex = lotteryRoundList [0].GetItemIndex(lefttoindex);
			midtoindex = lotteryRoundList [1].GetItemIndex(midtoindex);
			righttoindex = lotteryRoundList [2].GetItemIndex(righttoindex);
			Debug.Log("left:"+lefttoindex+" mid:"+midtoindex+" right:"+righttoindex);

			float dl = delay0;
			if (delay0 < delay1) {
				dl = delay1;
			}
			if (dl < delay2) {
				dl = delay2;
			}

			yield return new WaitForSeconds (dl);

			bool reward = false;
			RewardType rewardtype = RewardType.Lottery_2;
			if (lefttoindex == righttoindex && lefttoindex==midtoindex) {
				reward = true;
				rewardtype = RewardType.Lottery_3;
			} else if (lefttoindex == midtoindex) {
				reward = true;
				rewardtype = RewardType.Lottery_2;
			} else if (lefttoindex == righttoindex) {
				reward = true;
				rewardtype = RewardType.Lottery_2;
			} else if (midtoindex == righttoindex) {
				reward = true;
				rewardtype = RewardType.Lottery_2;
			}

			yield return new WaitForSeconds (1);
			if (reward) {
				if ( gameObject.GetComponent<DeadReward>()) {
					// The chest spawns on the next unused reward cell; rewardIndex then advances,
					// which raises the next cost.
					gameObject.GetComponent<DeadReward> ().LoadChestReward (rewardGird [rewardIndex].transform.position, rewardtype, 0, AutoMapConfig.GetIns ().MonsterLevel);
				}
				AutoGameControl.GetIns ().uigame.textinfor.ShowTextInfor (null, TextConfig.GetIns ().GetText(350));
				rewardIndex++;
			} else {
				AutoGameControl.GetIns ().uigame.textinfor.ShowTextInfor (null, TextConfig.GetIns ().GetText(351));
			}

			yield return new WaitForSeconds (1.5f);
			AutoGameControl.GetIns ().uigame.textinfor.HideTextInfor ();
			AutoGameControl.GetIns ().uigame.virualjoy.gameObject.SetActive (true);
			// Once every reward cell is used, the machine sinks 2 units and the state stays 2, so
			// no more plays can start; otherwise the trigger returns to ready with its collider
			// centre back at zero.
			if (lotteryState == 2) {
				if (rewardIndex >= rewardGird.Count) {
					lotterymachine.transform.DOBlendableMoveBy (new Vector3 (0, -2, 0), 0.5f).SetEase (Ease.InOutBack);
				} else {
					lotteryState = 1;
					GetComponent<BoxCollider> ().center = new Vector3 (0, 0, 0);
				}
			}
		}

		public void LoadReward(){
			if (gameObject.GetComponent<DeadReward> ()) {
				gameObject.GetComponent<DeadReward> ().LoadReward ();
			}
		}

		public int GetLotteryCost ()
		{
			int basecost = 500;
			// cost = 500*(autoLevel+1)*(rewardIndex+1); at auto level 2 after one reward this is
			// 1500*2 = 3000.
			int cost = basecost + basecost * GameManager.GetGameManager().GetAutoLevel();

			cost += cost*rewardIndex;
			return cost;
		}
	}
}
