/*
 * Runs the room-by-room flow of a play session. On Awake it builds a hub room and, for a new
 * player, a first tutorial room; on request it then starts a level or challenge run, queues the
 * next room description, spawns an ActionCreater for it and animates the hand-over between rooms.
 * m_roomList holds room descriptions and acreaterList holds the matching ActionCreater objects,
 * aligned by index, with mCurrectAcIndex pointing at the active pair. ChangeAction asks AddRoom
 * for another room and either plays SetActionSwitch, which chains MoveCamera (using SetNextAction
 * and GetPathByType) and TransformActor, or ends the run by returning to the hub or showing the
 * finish screen. The hero, UI and camera are shared through the AutoGameControl singleton, and
 * most sequences are coroutines paced with WaitForSeconds.
 */
namespace AlbeVex
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.AI;

	using DG.Tweening;

	/// <summary>
	/// Coroutines here are started by their method name as a string, so renaming any IEnumerator
	/// method silently stops the matching StartCoroutine call from finding it.
	/// </summary>
	public class ActionDirector : MonoBehaviour 
	{
		/// <summary>
		/// Units per second used by GetFlyTime to turn a path's length into seconds: a 40-unit path
		/// at 20 takes 2 seconds.
		/// </summary>
		public float 			cameFlySpeed = 20.0f;

		public GameObject		headquarters;
		public VirtualCamera	heroCamera;
		public GameObject		lightgroup;
		public UIGamePlay		uigame;
		/// <summary>
		/// Parent of dropped loot. Awake shares it through AutoGameControl, and ClearLoot walks its
		/// children.
		/// </summary>
		public Transform		loottrans;

		public HeroLoader		heroLoader;

		/// <summary>
		/// Upper bound on rooms in a Level-mode run, because AddRoom refuses once the room count
		/// passes it. It is also the number of Test rooms InitBossLevelRoom creates.
		/// </summary>
		public int				actionNum = 4;

		/// <summary>
		/// Sampled across the camera flight in MoveCamera. Its value multiplies the starting field
		/// of view, so a value of 1 leaves the view unchanged.
		/// </summary>
		public AnimationCurve 	viewcurve;
		public GameObject		screenline;
		public GameObject		transEff;

		public GameObject		endLazer;

		public GameObject		targetArrow;

		public bool				isSkipTutorial = true;

		public bool				isTestModule = false;
		/// <summary>
		/// Only its Length is read here: test room indices wrap modulo it.
		/// </summary>
		public GameObject[]		testmodulelist;

		public int				cubeConfigIndex = 1;

		/// <summary>
		/// Created in InitGame. SetNextAction parents both rooms to it and MoveCamera tweens it, so
		/// both rooms move as one during a switch.
		/// </summary>
		private Transform			centTrans;			//中心圆的中心

		private GameState			mGameState;
		/// <summary>
		/// Room builders paired by index with m_roomList. Outside a switch they normally hold one
		/// entry each, and during a switch they hold two.
		/// </summary>
		private List<ActionCreater> acreaterList = new List<ActionCreater>();
		private List<RoomInfor>		m_roomList = new List<RoomInfor> ();
		/// <summary>
		/// Index of the active pair in both lists. ChangeActionCoroutine raises it to point at the
		/// room being added, and SetActionSwitch lowers it again after dropping the old entry.
		/// </summary>
		private int					mCurrectAcIndex = 0;

		/// <summary>
		/// One-based count of rooms requested in this run. AddRoom increments it before testing it,
		/// so with actionNum 4 the fourth call after the first room fails.
		/// </summary>
		private int 				m_loadRoomNumber = 0;


		void Awake () 
		{
			acreaterList.Clear ();
			m_roomList.Clear ();
			m_loadRoomNumber = 0;

			// These are set first so that code reached from the later steps through
			// AutoGameControl finds the camera, UI and loot parent.
			AutoGameControl.GetIns().heroCamera = this.heroCamera;
			AutoGameControl.GetIns().uigame = this.uigame;
			AutoGameControl.GetIns().lootTrans = this.loottrans;

			mGameState = GameState.GameInit;

			// The mode is read before LoadHeadquarter because InitTutorialFrist may replace it
			// with Tutorial.
			m_gameMode = AutoMapConfig.GetIns ().GameMode;

			// Must run before anything that uses centTrans.
			InitGame ();

			LoadHeadquarter ();	
			// After the hub is built: a Headquarter in it clears actDirector in its Awake.
			AutoGameControl.GetIns().actDirector = this.gameObject;

			// Runs as a coroutine because the hero appears only after the room's reveal time has
			// passed.
			StartCoroutine ("LoadHero");
		}


		void LoadHeadquarter()
		{
			AutoGameControl.GetIns ().uigame.HidePauseBtn ();



			// When the tutorial has not been started and a tutorial room exists, that room is
			// built and initialised ahead of the hub.
			m_roomList.Clear ();

			if (InitTutorialFrist ()) {
				LoadActionRoom ();
				InitActionRoom ();
			}

			// The hub is its own ActionCreater, parented to the director at local origin with unit
			// scale. It is initialised from a RoomInfor with index 0.
			m_headquarters = new GameObject ("actionCreater").AddComponent<ActionCreater> ();
			m_headquarters.transform.SetParent (this.transform);
			m_headquarters.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
			m_headquarters.transform.localRotation = new Quaternion ();
			m_headquarters.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

			RoomInfor btemp;
			btemp = new RoomInfor ();
			btemp.index = 0;
			m_headquarters.InitAction (btemp,true);

			// With a tutorial room present, the hub stays hidden so that only the tutorial room
			// shows.
			if (acreaterList.Count > 0) {
				m_headquarters.gameObject.SetActive (false); 
			} 

			AutoGameControl.GetIns ().headquarter = m_headquarters.GetHeadquarter ();

			// The nav mesh builder follows the hub. updateWeight is the same static value that
			// TransformActor and PlayStartChallenge poll until it reads -1.
			this.GetComponent<LocalNavMeshBuilder> ().m_Tracked = m_headquarters.transform;
			LocalNavMeshBuilder.updateWeight = 1;
		}

		void InitGame()
		{
			centTrans = new GameObject ("centtrans").transform;
			centTrans.SetParent (this.transform);
		}


		/// <summary>
		/// The spawn point comes from the active room's builder when one exists, and from the hub
		/// otherwise. The same choice decides whose reveal time is awaited.
		/// </summary>
		IEnumerator LoadHero()
		{
			Vector3 etemp = new Vector3 ();

			if (acreaterList.Count > 0) {
				etemp = acreaterList [mCurrectAcIndex].GetActorLoadPos (0.0f);
			} else {
				etemp = m_headquarters.GetActorLoadPos (0.0f);
			}

			// The HeroLoader instance is placed at the spawn point, and its hero object is kept
			// inactive.
			HeroLoader ctemp = Instantiate (heroLoader, etemp, new Quaternion ());
			ctemp.hero.SetActive (false);

			float dtemp = 0.0f;

			if (acreaterList.Count > 0) {
				 // ShowActionRoom returns the number of seconds the reveal takes. The transition
				 // effect waits that long.
				 dtemp = acreaterList [mCurrectAcIndex].ShowActionRoom ();
			} else {
				dtemp = m_headquarters.ShowActionRoom ();
			}


			yield return new WaitForSeconds (dtemp);

			// The effect is raised 0.1 above the floor and destroyed after 2 seconds. The hero
			// appears 0.5 seconds into it.
			GameObject atemp = Instantiate (transEff, etemp+new Vector3(0,0.1f,0),new Quaternion());
			Destroy (atemp, 2.0f);

			yield return new WaitForSeconds (0.5f);

			// The hero is detached while keeping its world pose, moved to the spawn point, and
			// then activated along with the virtual joystick.
			AutoGameControl.GetIns ().currectHero.transform.SetParent (null,true);
			AutoGameControl.GetIns ().currectHero.transform.position = etemp;
			AutoGameControl.GetIns ().currectHero.gameObject.SetActive (true);

			AutoGameControl.GetIns ().uigame.virualjoy.ShowVirualJoy ();
		}

		/// <summary>
		/// Resets the room list and sets the room count to 1 even when it returns false. It returns
		/// true only when the tutorial step is 0 and at least one tutorial room exists. In that
		/// case it queues tutorial room 0 and switches the mode to Tutorial.
		/// </summary>
		public bool InitTutorialFrist()
		{
			m_roomList.Clear();
			m_loadRoomNumber = 1;

			if (GameManager.GetGameManager ().GetTutoriolStep () == 0) {
				// Group and level are forced to 0 before the room length is read, so the lookup
				// uses that setting.
				AutoMapConfig.GetIns ().SetGroupLevel (0, 0);

				int num = AutoMapConfig.GetIns().GetRoomLenth(RoomType.Tutorial);

				if(num >= m_loadRoomNumber)
				{
					RoomInfor element;
					element = new RoomInfor ();
					element.roomtype = RoomType.Tutorial;
					element.index = m_loadRoomNumber -1;
					m_roomList.Add (element);

					m_gameMode = GameMode.Tutorial;

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Starts a run with exactly one queued room and resets the count and the index. Challenge
		/// mode picks the room type from the level; every other mode uses Mid.
		/// </summary>
		public void InitFirst()
		{
			m_roomList.Clear ();
			m_loadRoomNumber = 1;
			mCurrectAcIndex = 0;

			if (m_gameMode == GameMode.Challenge) {
				// The last digit of the level picks the type: 0 gives Boss, 1 gives Little, 2
				// through 8 give Mid, and 9 gives Big. For example, level 20 is Boss, 21 is Little
				// and 29 is Big.
				int cmod = m_gamelevel % 10;

				RoomInfor belement;
				belement = new RoomInfor ();

				if (cmod == 0) {
					belement.roomtype = RoomType.Boss;
				} else if (cmod < 2) {
					belement.roomtype = RoomType.Little;
				} else if (cmod < 9) {
					belement.roomtype = RoomType.Mid;
				} else {
					belement.roomtype = RoomType.Big;
				}
					

				// The integer Random.Range excludes its upper bound, so the index falls within 0
				// to length-1. A length of 0 still yields 0.
				belement.index = Random.Range (0, AutoMapConfig.GetIns ().GetRoomLenth (belement.roomtype));
				m_roomList.Add (belement);

			} else {
				RoomInfor belement;
				belement = new RoomInfor ();
				belement.roomtype = RoomType.Mid;
				belement.index = Random.Range (0, AutoMapConfig.GetIns ().GetRoomLenth (belement.roomtype));
				m_roomList.Add (belement);
			}
		}

		/// <summary>
		/// Appends one room description and returns true, or returns false when the run has no more
		/// rooms. Challenge mode never returns false. Each call advances the level and updates the
		/// label, the map config and the saved challenge level.
		/// </summary>
		public bool AddRoom()
		{
			m_loadRoomNumber++;

			if (m_gameMode == GameMode.Challenge) {
				m_gamelevel++;
				AutoGameControl.GetIns().uigame.gameLevel.text = TextConfig.GetIns().GetText(349)+m_gamelevel.ToString();
				AutoMapConfig.GetIns ().GameLevel = m_gamelevel;

				GameManager.GetGameManager ().SetChallengeModeLevel (m_gamelevel);

				// Uses the same last-digit mapping as InitFirst, applied to the level that was
				// just advanced.
				int cmod = m_gamelevel % 10;

				RoomInfor belement;
				belement = new RoomInfor ();

				if (cmod == 0) {
					belement.roomtype = RoomType.Boss;
				} else if (cmod < 2) {

#region "ChangeGameGroup"
					// Picks a new random group from 0 to 3 that differs from the old one. A
					// collision steps forward and wraps around: an old group of 3 that rolls 3
					// becomes 0.
					int oldgroup = 	m_gameGroup;

					m_gameGroup = Random.Range(0,4);

					while(true)
					{
						if (m_gameGroup == oldgroup) 
						{
							m_gameGroup++;
							if(m_gameGroup>=4)
							{
								m_gameGroup = 0;
							}
						}
						else
						{
							break;
						}
					}
					AutoMapConfig.GetIns().GameGroup = m_gameGroup;
					belement.roomtype = RoomType.Little;
#endregion
				} else if (cmod < 9) { 
					belement.roomtype = RoomType.Mid;
				} else {
					belement.roomtype = RoomType.Big;
				}


				belement.index = Random.Range (0, AutoMapConfig.GetIns ().GetRoomLenth (belement.roomtype));
				m_roomList.Add (belement);

				return true;

			}
			else if (m_gameMode == GameMode.Level) {
				// With actionNum 4, the second, third and fourth rooms succeed and the fifth
				// request returns false.
				if(m_loadRoomNumber<=this.actionNum)
				{
					RoomInfor belement;
					belement = new RoomInfor ();
					belement.roomtype = RoomType.Mid;
					belement.index = Random.Range (0, AutoMapConfig.GetIns().GetRoomLenth(belement.roomtype));
					m_roomList.Add (belement);
					return true;
				}
			}
			else if(m_gameMode == GameMode.Tutorial)
			{
				// Tutorial rooms are taken in order, with index equal to the count minus 1. The
				// tutorial ends once the count exceeds the number of tutorial rooms.
				int num = AutoMapConfig.GetIns().GetRoomLenth(RoomType.Tutorial);

				if(num >= m_loadRoomNumber)
				{
					RoomInfor element;
					element = new RoomInfor ();
					element.roomtype = RoomType.Tutorial;
					element.index = m_loadRoomNumber - 1;
					m_roomList.Add (element);
					return true;
				}

			}
			return false;
		}

		/// <summary>
		/// Queues a Little room followed by a Boss room. In test mode it instead queues actionNum
		/// Test rooms whose indices cycle through testmodulelist: 4 rooms over 3 modules give 0, 1,
		/// 2, 0.
		/// </summary>
		private void InitBossLevelRoom()
		{
			m_roomList.Clear ();

			RoomInfor element;
			element = new RoomInfor ();
			element.roomtype = RoomType.Little;
			element.index = Random.Range (0, AutoMapConfig.GetIns().GetRoomLenth(RoomType.Little));

			m_roomList.Add (element);

			element = new RoomInfor ();
			element.roomtype = RoomType.Boss;
			element.index = Random.Range (0, AutoMapConfig.GetIns().GetRoomLenth(RoomType.Boss));

			m_roomList.Add (element);

			if (this.isTestModule) {
				m_roomList.Clear ();

				for (int i = 0; i < this.actionNum; i++) {						
					element = new RoomInfor();
					element.roomtype = RoomType.Test;
					element.index = i;
					element.index = element.index % this.testmodulelist.Length;
					m_roomList.Add(element);
				}
			}
		}

		/// <summary>
		/// Queues every tutorial room in index order, replacing the current list.
		/// </summary>
		private void InitTutorialRoom()
		{
			m_roomList.Clear ();

			int rlen = AutoMapConfig.GetIns().GetRoomLenth(RoomType.Tutorial);

			for (int i = 0; i < rlen; i++) {						
				RoomInfor belement;
				belement = new RoomInfor ();
				belement.roomtype = RoomType.Tutorial;
				belement.index = i;
				m_roomList.Add (belement);
			}
		}

		/// <summary>
		/// Creates one blank builder per queued room description and resets the index to 0. Only
		/// InitActionRoom fills a builder, and only the current one.
		/// </summary>
		private void LoadActionRoom()
		{
			acreaterList.Clear ();
			for (int i = 0; i < m_roomList.Count; i++) {

				ActionCreater actnext = new GameObject ("actionCreater").AddComponent<ActionCreater> ();
				actnext.transform.SetParent (this.transform);
				actnext.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
				actnext.transform.localRotation = new Quaternion ();
				actnext.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

				acreaterList.Add (actnext);

			}

			mCurrectAcIndex = 0;
		}

		/// <summary>
		/// Adds the builder for the room AddRoom has just queued, which keeps both lists the same
		/// length.
		/// </summary>
		public void AddActionCreater()
		{
			ActionCreater actnext = new GameObject ("actionCreater").AddComponent<ActionCreater> ();
			actnext.transform.SetParent (this.transform);
			actnext.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
			actnext.transform.localRotation = new Quaternion ();
			actnext.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

			acreaterList.Add (actnext);
		}

		/// <summary>
		/// Builds the room at the current index from its paired description. An index outside the
		/// builder list does nothing.
		/// </summary>
		private void InitActionRoom()
		{
			if (mCurrectAcIndex >= 0 && mCurrectAcIndex < acreaterList.Count) {
				acreaterList[mCurrectAcIndex].InitAction (m_roomList[mCurrectAcIndex],true);
			}
		}

		/// <summary>
		/// Loot carrying AutoReward stays and gets its sphere collider widened to a 40 radius.
		/// Every other child is destroyed. Destroy takes effect only after the frame, so the
		/// children keep their positions and the index loop visits each one.
		/// </summary>
		private void ClearLoot()
		{
			for (int i = 0; i < AutoGameControl.GetIns().lootTrans.childCount; i++) {
				if (AutoGameControl.GetIns ().lootTrans.GetChild (i).GetComponent<AutoReward> () != null) {
					AutoGameControl.GetIns ().lootTrans.GetChild (i).GetComponent<SphereCollider> ().radius = 40.0f; 
				} else {
					Destroy (AutoGameControl.GetIns().lootTrans.GetChild(i).gameObject);
				}
			}
		}



		/// <summary>
		/// Set in Awake from the map config, then overridden by InitTutorialFrist, StartLevel and
		/// StartChallenge.
		/// </summary>
		private GameMode			m_gameMode;

		/// <summary>
		/// Hub builder created in LoadHeadquarter. It is hidden during runs and shown again by
		/// PlayGoToHeadquaters.
		/// </summary>
		private ActionCreater		m_headquarters;
		private int 				m_gamelevel = 0;
		/// <summary>
		/// Map group from 0 to 3, passed to AutoMapConfig.
		/// </summary>
		private int					m_gameGroup = 0;

		/// <summary>
		/// The label shows group and level joined by a dash, so group 2 level 5 ends in "2-5". It
		/// reuses PlayStartChallenge, where Level mode makes InitFirst queue a Mid room.
		/// </summary>
		public void StartLevel(int group,int level)
		{
			m_gameGroup = group;
			m_gamelevel = level;
			AutoGameControl.GetIns().uigame.gameLevel.text = TextConfig.GetIns().GetText(349)+m_gameGroup.ToString()+"-"+m_gamelevel.ToString();

			AutoMapConfig.GetIns ().SetGroupLevel (group, level);

			m_gameMode = GameMode.Level;

			StartCoroutine ("PlayStartChallenge");
		}

		public void StartChallenge(int level)
		{
			m_gamelevel = level;
			AutoGameControl.GetIns().uigame.gameLevel.text = TextConfig.GetIns().GetText(349)+m_gamelevel.ToString();

			// Challenge runs start in a random group from 0 to 3.
			m_gameGroup = Random.Range (0, 4);
			AutoMapConfig.GetIns ().SetGroupLevel (m_gameGroup, level);
			m_gameMode = GameMode.Challenge;
		
			StartCoroutine ("PlayStartChallenge");
		}

		public void ChangeAction()
		{
			StartCoroutine ("ChangeActionCoroutine");
		}

		IEnumerator ChangeActionCoroutine()
		{
			yield return new WaitForSeconds (0.1f);

			// The index is raised before AddRoom so that it matches the entry about to be appended
			// to both lists.
			mCurrectAcIndex++;

			// There are three outcomes: a new room plays the switch, an exhausted tutorial marks
			// step 1 and returns to the hub, and any other exhausted run plays GameFinish.
			if (AddRoom ()) {
				AddActionCreater ();	
				StartCoroutine ("SetActionSwitch");
			} 
			else if (m_gameMode== GameMode.Tutorial) {

				if(GameManager.GetGameManager().GetTutoriolStep()==0)
				{
					GameManager.GetGameManager().SetTutoriolStep(1);
				}
			
				StartCoroutine ("PlayGoToHeadquaters",0);
				
			}else{
				StartCoroutine ("GameFinish");
			}

			yield return new WaitForSeconds (0.5f);
		}


		public void GoToHeadquaters()
		{
			// Target type 0 returns to the hub without firing a mode trigger.
			StartCoroutine ("PlayGoToHeadquaters",0);
		}

		public void GotoNextLevel()
		{
			// Target type 1 lands at the level-mode spot and fires its trigger on arrival.
			StartCoroutine ("PlayGoToHeadquaters",1);
		}

		/// <summary>
		/// Tears down every room builder, shows the hub, and brings the hero back at the hub spawn
		/// chosen by topostype. Type 1 or 2 then fires the level or wujin mode trigger after a
		/// 1.5-second pause, and type 0 fires nothing.
		/// </summary>
		IEnumerator PlayGoToHeadquaters(int topostype)
		{
			AutoGameControl.GetIns ().uigame.HidePauseBtn ();

			ClearLoot ();

			AutoGameControl.GetIns ().uigame.virualjoy.StopJoy (3);
			yield return new WaitForSeconds (1.0f);



	
			for (int i = 0; i < acreaterList.Count; i++)
			{

				if (acreaterList [i] != null) {
					acreaterList [i].RemoveActionRoom ();
				}
			}


			acreaterList.Clear ();

			// The vanish effect and its 2-second wait play only if the hero is still visible.
			if (AutoGameControl.GetIns ().currectHero.gameObject.activeInHierarchy) {
				GameObject endef = Instantiate (transEff, AutoGameControl.GetIns ().currectHero.transform.position + new Vector3 (0, 0.1f, 0), new Quaternion ());
				Destroy (endef, 2.0f);
				AutoGameControl.GetIns ().currectHero.gameObject.SetActive (false);
				yield return new WaitForSeconds (2.0f);
			}


			this.GetComponent<LocalNavMeshBuilder> ().m_Tracked = m_headquarters.transform;
			m_headquarters.gameObject.SetActive (true);

			float shoroomtime = m_headquarters.ShowActionRoom ();

			Vector3 etemp;

			etemp = m_headquarters.GetHeadquarterLoadPosByType (topostype);

			AutoGameControl.GetIns ().currectHero.transform.position = etemp;
			// The camera yaw returns to 0, undoing the turns that MoveCamera added during the run.
			AutoGameControl.GetIns ().heroCamera.yDegree = 0.0f;
			AutoGameControl.GetIns ().heroCamera.SetCameraToActor ();
			yield return new WaitForSeconds (shoroomtime);

			GameObject tempef = Instantiate (transEff, etemp+new Vector3(0,0.1f,0),new Quaternion());
			Destroy (tempef, 2.0f);
			yield return new WaitForSeconds(0.5f);

			// The hero is revived and its life bar refreshed before it becomes visible again.
			AutoGameControl.GetIns ().currectHero.GetComponent<NavMeshAgent> ().enabled = true;
			AutoGameControl.GetIns ().currectHero.transform.SetParent (null,true);
			AutoGameControl.GetIns ().currectHero.Revive ();
			AutoGameControl.GetIns ().uigame.heroBar.RefreshLifeBar ();
			AutoGameControl.GetIns ().currectHero.gameObject.SetActive (true);
			yield return new WaitForSeconds (1.5f);

			if (topostype == 1) {
				m_headquarters.GetHeadquarter ().levelmodeTrigger.EnterCall ();
			} 
			else if(topostype == 2)
			{
				m_headquarters.GetHeadquarter ().wujinmodeTrigger.EnterCall ();
			}
		}

		/// <summary>
		/// Raises the saved auto level by one, stops input, plays the hero's exit effect, hides the
		/// hero, and then shows the finish screen about 2.3 seconds after starting.
		/// </summary>
		IEnumerator GameFinish()
		{
			uigame.ShowUITransition ();
			int autolevel = GameManager.GetGameManager ().GetAutoLevel ();
			GameManager.GetGameManager ().SetAutoLevel (autolevel+1);
			AutoGameControl.GetIns ().uigame.virualjoy.StopJoy (3);
			AutoGameControl.GetIns ().uigame.bosslifeBar.gameObject.SetActive (false);
			yield return new WaitForSeconds (0.3f);

			GameObject endef = Instantiate (transEff, AutoGameControl.GetIns ().currectHero.transform.position + new Vector3 (0, 0.1f, 0), new Quaternion ());
			Destroy (endef, 2.0f);
			yield return new WaitForSeconds (0.5f);
			AutoGameControl.GetIns ().currectHero.gameObject.SetActive (false);
			yield return new WaitForSeconds (1.5f);

			uigame.ShowGameFinish ();
		}
			
	

		/// <summary>
		/// Moves from the room at index-1 to the new room at index. The hero shrinks out, the
		/// camera flies over while the rooms are rearranged, the old room is removed, and the hero
		/// reappears in the new room. Both lists then shrink back to one entry.
		/// </summary>
		IEnumerator SetActionSwitch()
		{
			AutoGameControl.GetIns ().uigame.virualjoy.HideVirualJoy ();
			AutoGameControl.GetIns ().uigame.virualjoy.StopJoy (3);

			// Automatic input is switched off and the hero is sent a zero move and shot, so it
			// stops before vanishing.
			AutoGameControl.GetIns().autoInput.SetActive (false);
			AutoGameControl.GetIns().currectHero.Move(new Vector3(),Time.fixedDeltaTime);
			AutoGameControl.GetIns().currectHero.Shoot(new Vector3(),false);

			GameObject tempeff = Instantiate (transEff);

			tempeff.transform.position = AutoGameControl.GetIns ().currectHero.transform.position;
			tempeff.transform.localRotation = new Quaternion ();

			this.ClearLoot ();

			SwitchActionType swtype = this.GetSwitchType ();

			Vector3 tempscale = AutoGameControl.GetIns ().currectHero.transform.localScale;

			// Squashes the hero's x and z to 0 over 1 second while keeping its height. The
			// original scale is restored after it is hidden.
			AutoGameControl.GetIns ().currectHero.transform.DOScale (new Vector3 (0, tempscale.y, 0), 1);

			yield return new WaitForSeconds (1.0f);

			AutoGameControl.GetIns ().currectHero.gameObject.SetActive (false);
			AutoGameControl.GetIns ().currectHero.transform.localScale = tempscale;

			Destroy (tempeff, 1.0f);

			// Waits for the whole camera flight. MoveCamera initialises the new room and places
			// both rooms through SetNextAction.
			yield return StartCoroutine ("MoveCamera",swtype);//移动镜头0

			Vector3 pos = acreaterList [mCurrectAcIndex].GetActorLoadPos (0);
			AutoGameControl.GetIns().currectHero.transform.position = pos;

			heroCamera.SetMainTarget (AutoGameControl.GetIns ().currectHero.gameObject,1);

			// Both rooms leave centTrans and return under the director with their world poses
			// kept, so later centTrans moves leave them in place.
			acreaterList [mCurrectAcIndex].transform.SetParent (this.transform,true);
			acreaterList [mCurrectAcIndex - 1].transform.SetParent (this.transform,true);
			acreaterList [mCurrectAcIndex - 1].RemoveActionRoom ();

			float shoroomtime = acreaterList [mCurrectAcIndex].ShowActionRoom ();

			yield return new WaitForSeconds (shoroomtime);//显示当前地图
			AutoGameControl.GetIns ().uigame.virualjoy.ShowVirualJoy ();

			yield return StartCoroutine ("TransformActor",swtype);//角色过去

			AutoGameControl.GetIns().autoInput.SetActive (true);

			// Worked through: the index goes 1 to 0, entry 0 (the old room) is removed from both
			// lists, and the new room becomes index 0.
			mCurrectAcIndex--;

			acreaterList.RemoveAt (mCurrectAcIndex);
			m_roomList.RemoveAt (mCurrectAcIndex);

			Debug.Log (acreaterList);
			Debug.Log (m_roomList);


		}
			
		/// <summary>
		/// Keeps the hero under centTrans while hidden. After the arrival effect it waits until
		/// LocalNavMeshBuilder.updateWeight reads -1, then detaches the hero and activates it at
		/// the new room's spawn.
		/// </summary>
		IEnumerator TransformActor (SwitchActionType swtype)
		{
			AutoGameControl.GetIns ().currectHero.transform.SetParent (centTrans,true);

			Vector3 pos = acreaterList [mCurrectAcIndex].GetActorLoadPos (0.0f);

			GameObject teffect = Instantiate (transEff, pos + new Vector3 (0, 0.1f, 0), new Quaternion ());
			Destroy (teffect, 2.0f);
			yield return new WaitForSeconds (0.5f);

			//等待地图更新结束
			while (true) 
			{
				if (LocalNavMeshBuilder.updateWeight != -1) {
					yield return null;
				} else {
					break;
				}
			} 

			AutoGameControl.GetIns().currectHero.transform.SetParent (null, true);
			AutoGameControl.GetIns().currectHero.transform.position = pos;
			AutoGameControl.GetIns().currectHero.gameObject.SetActive (true);
		}

		/// <summary>
		/// Flies the hero along a Catmull-Rom local path under centTrans. Each frame it turns the
		/// hero toward its change in position, skipping frames with no movement. It then eases to
		/// the spawn over 0.5 seconds while levelling its facing at 90 degrees per second, and ends
		/// with a small forward move and shot at one tenth scale.
		/// </summary>
		IEnumerator MoveActor (SwitchActionType swtype)
		{
			AutoGameControl.GetIns().currectHero.gameObject.SetActive (true);
			AutoGameControl.GetIns().currectHero.transform.SetParent (centTrans,true);
			AutoGameControl.GetIns ().currectHero.m_animator.SetInteger ("actorState", 1);
		
			Vector3[] path = this.GetPathByType (swtype, false);
			float movetime = GetFlyTime (path);

			var seq = DOTween.Sequence ();

			Tweener t = AutoGameControl.GetIns ().currectHero.transform.DOLocalPath (path, movetime, PathType.CatmullRom, PathMode.Ignore, 5, Color.red).SetEase(Ease.InSine);

			seq.Append (t);

			float diffdr = 0.0f;

			while(diffdr<movetime)
			{
				Vector3 cactorpos = AutoGameControl.GetIns().currectHero.transform.localPosition;
				yield return null;

				Vector3	nactorpos = AutoGameControl.GetIns().currectHero.transform.localPosition;
				nactorpos -= cactorpos;
				if (nactorpos.magnitude > 0.0f) {
					
					AutoGameControl.GetIns().currectHero.transform.localRotation = Quaternion.LookRotation(nactorpos);
				}	
			
				diffdr += Time.deltaTime;
			}

			AutoGameControl.GetIns().currectHero.transform.SetParent (null, true);
			AutoGameControl.GetIns ().currectHero.m_animator.SetInteger ("actorState", 0);

			AutoGameControl.GetIns().currectHero.transform.DOMove (acreaterList[mCurrectAcIndex].GetActorLoadPos(0.0f),0.5f).SetEase(Ease.InQuad);

			Vector3 movedir = AutoGameControl.GetIns().currectHero.transform.forward;
			movedir.y = 0.0f;
			Quaternion toro = Quaternion.LookRotation(movedir);

			diffdr = 0.0f;
			while(diffdr<0.5f)
			{
				yield return null;
				Quaternion cr = Quaternion.RotateTowards(AutoGameControl.GetIns().currectHero.transform.rotation,toro,Time.deltaTime*90);
				AutoGameControl.GetIns().currectHero.transform.rotation = cr;
				diffdr += Time.deltaTime;
			}

			movedir = AutoGameControl.GetIns().currectHero.transform.forward;
			movedir.y = 0.0f;
			movedir *= 0.1f;

			AutoGameControl.GetIns().currectHero.Move(movedir,Time.fixedDeltaTime);
			AutoGameControl.GetIns().currectHero.Shoot(movedir,false);


		}

		IEnumerator MoveCamera (SwitchActionType swtype)
		{
			// The new room must be built before SetNextAction reads its map rect and GetPathByType
			// reads its spawn point.
			InitActionRoom ();

			Vector3 topos = SetNextAction (swtype); 

			Vector3[] camerapath = this.GetPathByType (swtype, true);

			float camemovetime = GetFlyTime (camerapath);

			GameObject ocamobj = new GameObject ();

			ocamobj.transform.SetParent (centTrans,true);
			ocamobj.transform.position = AutoGameControl.GetIns().currectHero.transform.position;
			ocamobj.transform.rotation = AutoGameControl.GetIns().currectHero.transform.rotation;
			heroCamera.SetMainTarget (ocamobj,1);

			ocamobj.transform.DOLocalPath (camerapath, camemovetime, PathType.CatmullRom, PathMode.Ignore, 5, Color.red);
			// centTrans tweens back to the pose recorded by SetNextAction over 1 second, carrying
			// both rooms with it.
			centTrans.DORotate (new Vector3 (), 1.0f, RotateMode.Fast);

			centTrans.DOMove (topos, 1.0f);

			float diffdr = 0.0f;
			float rocamera = camemovetime * 0.8f;
			float tempyde = 0.0f;
			float baseydegree = heroCamera.yDegree;

			// The extra yaw is -90, 0 or 90 degrees. It is reached linearly over the first 80% of
			// the flight: with a 1.5-second flight it ends at 1.2 seconds, and at 0.6 seconds a
			// 90-degree turn has reached 45.
			float adddegreen = Random.Range (0, 3)*90-90;

			float viewfloat = camemovetime * 1.0f;
			float viewbase = heroCamera.mycamera.fieldOfView;

			while (diffdr < camemovetime) {
				yield return null;

			
				diffdr +=Time.deltaTime;

				if (diffdr < rocamera) {

					

					tempyde = adddegreen * diffdr / rocamera;
					heroCamera.yDegree = baseydegree + tempyde;
				}
				else
				{
					heroCamera.yDegree = baseydegree + adddegreen;
				}

				if (diffdr < viewfloat) {
					// The field of view follows viewcurve over the full flight time, scaled by the
					// starting value.
					float value = viewcurve.Evaluate (diffdr / viewfloat)*viewbase;
					heroCamera.mycamera.fieldOfView = value;
				}
				else
				{
					heroCamera.mycamera.fieldOfView = viewbase;
				}


			}

			// The final yaw and field of view are set exactly after the loop, since the last frame
			// can stop short of them.
			heroCamera.yDegree = baseydegree + adddegreen;
			heroCamera.mycamera.fieldOfView = viewbase;


			// The light group is rotated by the opposite of the camera yaw.
			lightgroup.transform.localEulerAngles = new Vector3(0,-heroCamera.yDegree,0);

			Destroy (ocamobj);
		}

		/// <summary>
		/// The integer Random.Range excludes 13, so values 1 through 12 are returned.
		/// </summary>
		SwitchActionType GetSwitchType()
		{
			return (SwitchActionType)Random.Range(1, 13);
		}

		/// <summary>
		/// Moves centTrans to a point on the new room and parents the room there. It then displaces
		/// centTrans by a 90-degree turn placed against the old room, or by a 10-unit rise or drop
		/// plus the two half-extents sideways, and parents the old room with its world pose kept.
		/// It returns the first position, so tweening centTrans back brings the new room to where
		/// InitAction built it while the old room moves away.
		/// </summary>
		private Vector3 SetNextAction(SwitchActionType swatype)
		{
			ActionCreater curr = acreaterList [mCurrectAcIndex-1];	//当前action

			Vector3 nactorpos;

			nactorpos = new Vector3 ();

			Vector3 ocenpos;	//交换之前的中心点
			switch (swatype) {
			case SwitchActionType.NullMove:
				break;
			case SwitchActionType.RotateForward:
				// The offset is half the old room's height, or its width for left and right, plus
				// 1 beyond the new room's map centre.
				nactorpos = acreaterList [mCurrectAcIndex].GetMapCenterPos (-curr.GetMapRect().height / 2.0f - 1.0f);
				break;
			case SwitchActionType.RotateBehand:
				nactorpos = acreaterList [mCurrectAcIndex].GetMapCenterPos (-curr.GetMapRect().height / 2.0f - 1.0f);
				break;
			case SwitchActionType.RotateLeft:
				nactorpos = acreaterList [mCurrectAcIndex].GetMapCenterPos (-curr.GetMapRect().width / 2.0f - 1.0f);
				break;
			case SwitchActionType.RotateRight:
				nactorpos = acreaterList [mCurrectAcIndex].GetMapCenterPos (-curr.GetMapRect().width / 2.0f - 1.0f);
				break;
			case SwitchActionType.JumpUpForward:
			case SwitchActionType.JumpUpBehand:
			case SwitchActionType.JumpDownForward:
			case SwitchActionType.JumpDownBehand:
				nactorpos = acreaterList [mCurrectAcIndex].GetMapCenterPos (-curr.GetMapRect().height / 2.0f - 1.0f);
				break;
			case SwitchActionType.JumpUpLeft:
			case SwitchActionType.JumpUpRight:
			case SwitchActionType.JumpDownLeft:
			case SwitchActionType.JumpDownRight:
				nactorpos = acreaterList [mCurrectAcIndex].GetMapCenterPos (-curr.GetMapRect().width / 2.0f - 1.0f);
				break;
			}
			centTrans.position = nactorpos;
			centTrans.rotation = new Quaternion ();


			ocenpos = centTrans.position;
			acreaterList [mCurrectAcIndex].transform.SetParent (centTrans,true);


			float heightoffset = 10.0f;

			switch (swatype) {
			case SwitchActionType.NullMove:
				break;
			case SwitchActionType.RotateForward:
				this.centTrans.Rotate(90,0,0);
				nactorpos = curr.GetMapCenterPos (-acreaterList [mCurrectAcIndex].GetMapRect().height / 2.0f - 1.0f);
				break;
			case SwitchActionType.RotateBehand:
				this.centTrans.Rotate(-90,0,0);
				nactorpos = curr.GetMapCenterPos (-acreaterList [mCurrectAcIndex].GetMapRect().height / 2.0f - 1.0f);
				break;
			case SwitchActionType.RotateLeft:
				this.centTrans.Rotate(0,0,90);
				nactorpos = curr.GetMapCenterPos (-acreaterList [mCurrectAcIndex].GetMapRect().width / 2.0f - 1.0f);
				break;
			case SwitchActionType.RotateRight:
				this.centTrans.Rotate(0,0,-90);
				nactorpos = curr.GetMapCenterPos (-acreaterList [mCurrectAcIndex].GetMapRect().width / 2.0f - 1.0f);
				break;
			case SwitchActionType.JumpUpForward:
				nactorpos = centTrans.position + new Vector3 (0, heightoffset, acreaterList [mCurrectAcIndex].GetMapRect().height/2.0f + curr.GetMapRect().height / 2.0f);
				break;
			case SwitchActionType.JumpUpBehand:
				nactorpos = centTrans.position + new Vector3 (0, heightoffset, -acreaterList [mCurrectAcIndex].GetMapRect().height/2.0f - curr.GetMapRect().height / 2.0f);
				break;
			case SwitchActionType.JumpUpLeft:
				nactorpos = centTrans.position + new Vector3 (-acreaterList [mCurrectAcIndex].GetMapRect().width/2.0f - curr.GetMapRect().width / 2.0f, heightoffset, 0.0f);
				break;
			case SwitchActionType.JumpUpRight:
				nactorpos = centTrans.position + new Vector3 (acreaterList [mCurrectAcIndex].GetMapRect().width/2.0f + curr.GetMapRect().width / 2.0f, heightoffset, 0.0f);
				break;
			case SwitchActionType.JumpDownForward:
				nactorpos = centTrans.position + new Vector3 (0, -heightoffset, acreaterList [mCurrectAcIndex].GetMapRect().height/2.0f + curr.GetMapRect().height / 2.0f);
				break;
			case SwitchActionType.JumpDownBehand:
				nactorpos = centTrans.position + new Vector3 (0, -heightoffset, -acreaterList [mCurrectAcIndex].GetMapRect().height/2.0f - curr.GetMapRect().height / 2.0f);
				break;
			case SwitchActionType.JumpDownLeft:
				nactorpos = centTrans.position + new Vector3 (-acreaterList [mCurrectAcIndex].GetMapRect().width/2.0f - curr.GetMapRect().width / 2.0f, -heightoffset, 0.0f);
				break;
			case SwitchActionType.JumpDownRight:
				nactorpos = centTrans.position + new Vector3 (acreaterList [mCurrectAcIndex].GetMapRect().width/2.0f + curr.GetMapRect().width / 2.0f, -heightoffset, 0.0f);
				break;
			}
			// The new room is already a child, so this move displaces it. The old room is attached
			// only afterwards, so it stays where it was.
			centTrans.position = nactorpos;

			curr.transform.SetParent (centTrans,true);
			return ocenpos;

		}



		/// <summary>
		/// Adds up each segment's length divided by cameFlySpeed. A 30-unit path at 20 gives 1.5
		/// seconds. Any total under 1, including a path with fewer than two points, becomes 1.01,
		/// which keeps MoveCamera's 80% yaw window above zero.
		/// </summary>
		private float GetFlyTime(Vector3[] path)
		{
			float temp = 0.0f;

			for (int i = 0; i < path.Length - 1; i++) {
				temp += (path [i + 1] - path [i]).magnitude / this.cameFlySpeed;
			}

			if (temp < 1.0f) {
				temp = 1.01f;
			}

			return temp;
		}

			

		/// <summary>
		/// Points are converted into centTrans's local space because the callers tween them with
		/// DOLocalPath under centTrans.
		/// </summary>
		private Vector3[] GetPathByType(SwitchActionType swatype,bool iscamera)
		{

			//当前actor的位置
			Vector3 actorpos = acreaterList [mCurrectAcIndex].GetActorLoadPos (0);
			actorpos = centTrans.transform.InverseTransformPoint (actorpos);

			//上一个actor的位置
			Vector3 preactorpos = acreaterList [mCurrectAcIndex - 1].GetActorEndPos (0);
			preactorpos = centTrans.transform.InverseTransformPoint (preactorpos);

			Vector3[] vtemplist = null;
			switch (swatype) {
			case SwitchActionType.NullMove:
				break;
			case SwitchActionType.RotateForward:
				vtemplist = new Vector3[3];

				vtemplist [0] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetActorEndPos (3.0f));

				vtemplist [1] = preactorpos + actorpos;

				vtemplist [2] = actorpos + new Vector3 (-1, 5, -1);

				if (iscamera) {
					vtemplist [2] = actorpos;	
				}

				break;
			case SwitchActionType.RotateBehand:
				vtemplist = new Vector3[3];


				vtemplist [0] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetActorEndPos (3.0f));

				vtemplist [1] = preactorpos + actorpos;

				vtemplist [2] = actorpos + new Vector3 (1, 5, 1);

				if (iscamera) {
					vtemplist [2] = actorpos;	
				}
				break;
			case SwitchActionType.RotateLeft:
				vtemplist = new Vector3[3];

				vtemplist [0] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetActorEndPos (3.0f));

				vtemplist [1] = preactorpos + actorpos;

				vtemplist [2] = actorpos + new Vector3 (1, 5, -1);
				if (iscamera) {
					vtemplist [2] = actorpos;	
				}
				break;
			case SwitchActionType.RotateRight:
				vtemplist = new Vector3[3];

				vtemplist [0] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetActorEndPos (3.0f));

				vtemplist [1] = preactorpos + actorpos;

				vtemplist [2] = actorpos + new Vector3 (-1, 5, 1);
				if (iscamera) {
					vtemplist [2] = actorpos;	
				}
				break;
			case SwitchActionType.JumpUpForward:
				vtemplist = new Vector3[4];

				vtemplist [0] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetActorEndPos (3.0f));
				vtemplist [1] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetMapRectPos (3.0f, 3.0f,1));
				vtemplist [2] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex].GetMapRectPos (3.0f, -3.0f,2));
				vtemplist [3] = actorpos + new Vector3 (-1, 3, 1);

				if (iscamera) {
					vtemplist [3] = actorpos;	
				}
				break;
			case SwitchActionType.JumpUpBehand:
				vtemplist = new Vector3[4];

				vtemplist [0] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetActorEndPos (3.0f));
				vtemplist [1] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetMapRectPos (3.0f, 3.0f,2));
				vtemplist [2] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex].GetMapRectPos (3.0f, -3.0f,1));
				vtemplist [3] = actorpos + new Vector3 (-1, 3, 1);

				if (iscamera) {
					vtemplist [3] = actorpos;	
				}
				break;
			case SwitchActionType.JumpUpLeft:
				vtemplist = new Vector3[4];

				vtemplist [0] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetActorEndPos (3.0f));
				vtemplist [1] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetMapRectPos (3.0f, 3.0f,3));
				vtemplist [2] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex].GetMapRectPos (3.0f, -3.0f,4));
				vtemplist [3] = actorpos + new Vector3 (-1, 3, 1);

				if (iscamera) {
					vtemplist [3] = actorpos;	
				}

				break;
			case SwitchActionType.JumpUpRight:
				vtemplist = new Vector3[4];

				vtemplist [0] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetActorEndPos (3.0f));
				vtemplist [1] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetMapRectPos (3.0f, 3.0f,4));
				vtemplist [2] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex].GetMapRectPos (3.0f, -3.0f,3));
				vtemplist [3] = actorpos + new Vector3 (-1, 3, 1);


				if (iscamera) {
					vtemplist [3] = actorpos;	
				}
				break;
			case SwitchActionType.JumpDownForward:
				vtemplist = new Vector3[4];

				vtemplist [0] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetActorEndPos (3.0f));
				vtemplist [1] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetMapRectPos (3.0f, -3.0f,1));
				vtemplist [2] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex].GetMapRectPos (3.0f, 3.0f,2));
				vtemplist [3] = actorpos + new Vector3 (-1, 3, 1);

				if (iscamera) {
					vtemplist [3] = actorpos;	
				}
				break;
			case SwitchActionType.JumpDownBehand:
				vtemplist = new Vector3[4];

				vtemplist [0] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetActorEndPos (3.0f));
				vtemplist [1] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetMapRectPos (3.0f, -3.0f,2));
				vtemplist [2] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex].GetMapRectPos (3.0f, 3.0f,1));
				vtemplist [3] = actorpos + new Vector3 (-1, 3, 1);


				if (iscamera) {
					vtemplist [3] = actorpos;	
				}
				break;
			case SwitchActionType.JumpDownLeft:
				vtemplist = new Vector3[4];

				vtemplist [0] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetActorEndPos (3.0f));
				vtemplist [1] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetMapRectPos (3.0f, -3.0f,3));
				vtemplist [2] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex].GetMapRectPos (3.0f, 3.0f,4));
				vtemplist [3] = actorpos + new Vector3 (-1, 3, 1);


				if (iscamera) {
					vtemplist [3] = actorpos;	
				}
				break;
			case SwitchActionType.JumpDownRight:
				vtemplist = new Vector3[4];

				vtemplist [0] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetActorEndPos (3.0f));
				vtemplist [1] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex - 1].GetMapRectPos (3.0f, -3.0f,4));
				vtemplist [2] = centTrans.transform.InverseTransformPoint (acreaterList [mCurrectAcIndex].GetMapRectPos (3.0f, 3.0f,3));
				vtemplist [3] = actorpos + new Vector3 (-1, 3, 1);


				if (iscamera) {
					vtemplist [3] = actorpos;	
				}
				break;
			}

			// The returned path has two points: the hero's current position and the new room's
			// spawn, both in centTrans's local space.
			vtemplist = new Vector3[2];
			vtemplist [0] = centTrans.transform.InverseTransformPoint (AutoGameControl.GetIns().currectHero.transform.position);
			vtemplist [1] = actorpos;


			return vtemplist;


		}

		/// <summary>
		/// Hides the joystick, plays the hero's exit effect, hides the hero, and then loads the
		/// "sc1_lv1" scene through GameManager.
		/// </summary>
		IEnumerator PlayStartLevel()
		{
			AutoGameControl.GetIns ().uigame.virualjoy.HideVirualJoy ();
			yield return new WaitForSeconds (0.9f);

			GameObject endef = Instantiate (transEff, AutoGameControl.GetIns ().currectHero.transform.position + new Vector3 (0, 0.1f, 0), new Quaternion ());
			Destroy (endef, 2.0f);
			AutoGameControl.GetIns ().currectHero.gameObject.SetActive (false);
			yield return new WaitForSeconds (0.5f);

			AutoGameControl.GetIns().uigame.HideUITransition();
			GameManager.GetGameManager().gotoNextScene ("sc1_lv1"); 
		}

		/// <summary>
		/// Shared start for Level and Challenge runs. The hero leaves the hub, one room is queued
		/// and built, the hub is hidden, and the hero is placed at the room's spawn once the nav
		/// mesh update reads -1.
		/// </summary>
		IEnumerator PlayStartChallenge()
		{
			AutoGameControl.GetIns ().uigame.virualjoy.HideVirualJoy ();
			yield return new WaitForSeconds (0.9f);

			GameObject endef = Instantiate (transEff, AutoGameControl.GetIns ().currectHero.transform.position + new Vector3 (0, 0.1f, 0), new Quaternion ());
			Destroy (endef, 2.0f);
			// The NavMeshAgent is off while the hero is hidden and moved, and it is turned back on
			// before the hero is placed in the new room.
			AutoGameControl.GetIns ().currectHero.GetComponent<NavMeshAgent> ().enabled = false;
			AutoGameControl.GetIns ().currectHero.gameObject.SetActive (false);
			yield return new WaitForSeconds (0.5f);

			AutoGameControl.GetIns ().uigame.HideUITransition();

			// This pair yields exactly one description and one blank builder at index 0.
			InitFirst ();
			this.LoadActionRoom ();

			yield return new WaitForSeconds (2.0f);


			// The hub is moved to z 100 and then hidden a frame later, before the first room is
			// revealed.
			m_headquarters.transform.position = new Vector3 (0, 0, 100);

			yield return null;
			this.InitActionRoom ();

			Vector3 actorpos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0);
		

			this.m_headquarters.gameObject.SetActive (false);
			float shoroomtime = acreaterList [mCurrectAcIndex].ShowActionRoom ();


			// From here the nav mesh builder tracks the director instead of the hub.
			this.GetComponent<LocalNavMeshBuilder> ().m_Tracked = this.transform;

			yield return new WaitForSeconds (shoroomtime);//显示当前地图

			endef = Instantiate (transEff, actorpos + new Vector3 (0, 0.1f, 0), new Quaternion ());
			Destroy (endef, 2.0f);
			yield return new WaitForSeconds (0.5f);

			//等待地图更新结束
			while (true) 
			{
				if (LocalNavMeshBuilder.updateWeight != -1) {
					yield return null;
				} else {
					break;
				}
			} 


			AutoGameControl.GetIns ().currectHero.GetComponent<NavMeshAgent> ().enabled = true;
			AutoGameControl.GetIns ().currectHero.transform.SetParent (null,true);
			AutoGameControl.GetIns ().currectHero.transform.position = actorpos;
			AutoGameControl.GetIns ().heroCamera.SetCameraToActor ();
			AutoGameControl.GetIns ().currectHero.gameObject.SetActive (true);
			AutoGameControl.GetIns ().uigame.ShowPauseBtn ();



			AutoGameControl.GetIns ().uigame.virualjoy.ShowVirualJoy ();
		}
	}
}
