/*
 * Runs a sequence of combat rooms in one scene: it builds a list of room descriptions, creates one
 * ActionCreater per room, places the hero in the current room and, when ChangeAction is called,
 * chains coroutines that fly the camera and hero into the next room before deleting the previous
 * one. m_roomList and acreaterList are parallel lists indexed by mCurrectAcIndex, and between
 * transitions each holds only the room in play. AddRoom decides after each cleared room whether to
 * add another room, change the challenge group, or end the run. Shared state (hero, camera, UI,
 * loot parent) is reached through the AutoGameControl and AutoMapConfig singletons. Coroutines are
 * started by string name, so renaming any of them breaks their callers without a compile error.
 */
namespace AlbeVex{
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.AI;

/// <summary>
/// Scene component that builds the rooms and moves the hero and camera between them. Awake must run
/// before Start because Start's coroutine relies on the lists and singleton references that Awake
/// sets up.
/// </summary>
public class GameDirector: MonoBehaviour
{
	public VirtualCamera heroCamera;
	public GameObject lightgroup;
	/// <summary>
	/// Divisor in GetFlyTime: a path's length divided by this gives its flight time in seconds, so
	/// raising it shortens every transition.
	/// </summary>
	public float cameFlySpeed = 20;
	/// <summary>
	/// In Level mode this is the total number of rooms per run, counting the first one;
	/// InitBossLevelRoom's test branch also uses it as the number of test rooms.
	/// </summary>
	public int actionNum = 4;
	public UIGamePlay uigame;
	/// <summary>
	/// Parent of dropped loot; ClearLoot walks its children.
	/// </summary>
	public Transform loottrans;
	/// <summary>
	/// Pivot created in InitGame. During a transition both the old and new room objects are
	/// parented to it, so moving or rotating it carries them together.
	/// </summary>
	private Transform centTrans;
	public HeroLoader heroLoader;
	/// <summary>
	/// Sampled in MoveCamera on a 0 to 1 time scale; the result multiplies the camera's starting
	/// field of view.
	/// </summary>
	public AnimationCurve viewcurve;
	public bool isSkipTutorial = true;
	
	private GameState mGameState;
	/// <summary>
	/// Holds one ActionCreater per entry in m_roomList, in the same order; mCurrectAcIndex indexes
	/// both lists.
	/// </summary>
	private List<ActionCreater> acreaterList;
	private List<RoomInfor> m_roomList;
	/// <summary>
	/// Index of the room in play in both lists. During SetActionSwitch it is one ahead of the old
	/// room, so index - 1 refers to the room being left.
	/// </summary>
	private int mCurrectAcIndex = 0;
	/// <summary>
	/// One-based count of rooms loaded in this run: InitTutorialFrist and InitFirst set it to 1,
	/// and AddRoom increments it before checking its limits.
	/// </summary>
	private int m_loadRoomNumber;

	private int m_gamelevel = 0;
	private int m_gameGroup = 0;
	private GameMode m_gameMode;
	
	//test
	public int cubeConfigIndex = 1;
	public bool isTestModule = false;
	/// <summary>
	/// Its length is the modulus for test room indices, so it must not be empty when test rooms are
	/// built.
	/// </summary>
	public GameObject[] testmodulelist;

    /// <summary>
    /// Registers this director's camera, UI, GameObject and loot parent in AutoGameControl so other
    /// code can reach them, then reads the mode, group and level from AutoMapConfig unless test
    /// mode overrides them.
    /// </summary>
    void Awake()
    {
        acreaterList = new List<ActionCreater>();
        acreaterList.Clear();
        m_roomList = new List<RoomInfor>();
        m_roomList.Clear();
        m_loadRoomNumber = 0;
       
        AutoMapConfig.GetIns().PoorMonster();

        AutoGameControl.GetIns().heroCamera = heroCamera;
        AutoGameControl.GetIns().uigame = uigame;
        AutoGameControl.GetIns().actDirector = gameObject;
        AutoGameControl.GetIns().lootTrans = loottrans;

        mGameState = GameState.GameInit;
        m_gameMode = AutoMapConfig.GetIns().GameMode;
        
        if(isTestModule){
			AutoMapConfig.GetIns().SetGroupLevel(cubeConfigIndex , 0);
			m_gameGroup = cubeConfigIndex;
			m_gamelevel = 0;
		}
		else{
			m_gameGroup = AutoMapConfig.GetIns().GameGroup;
			m_gamelevel = AutoMapConfig.GetIns().GameLevel;
		}

        AutoGameControl.GetIns().uigame.ShowPauseBtn();
    }

    void Start()
    {
        // StartCoroutine with a string looks the method up by name, so this must match InitGame
        // exactly.
        StartCoroutine("InitGame");
    }

    /// <summary>
    /// Builds the first room, places the hero, shows the room, and only enables the hero once the
    /// nav mesh builder reports -1. The tutorial branch skips InitFirst because InitTutorialFrist
    /// has already filled m_roomList with the first tutorial room and set the mode.
    /// </summary>
    IEnumerator InitGame()
    {
        // LoadHero must run before the lines below, because they dereference AutoGameControl's
        // currectHero.
        LoadHero();
		centTrans = new GameObject("centtrans").transform;
		centTrans.SetParent(transform);
        m_roomList.Clear();
        if (InitTutorialFrist() == true)
        {
            LoadActionRoom();
            InitActionRoom();
        }
        else
        {
            InitFirst();
            LoadActionRoom();
            InitActionRoom();
        }
        // Passes the mode, group and level here, so any mode change InitTutorialFrist made is
        // already reflected.
        AutoGameControl.GetIns().uigame.SetModeTime(m_gameMode, m_gameGroup,m_gamelevel);
        //动作房间
        //加载主角
        Vector3 herpos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0);
        AutoGameControl.GetIns().currectHero.transform.SetParent(null, true);
		AutoGameControl.GetIns().currectHero.transform.position = herpos;
		AutoGameControl.GetIns().heroCamera.SetCameraToActor();

        // ShowActionRoom returns how long the room's appear animation takes; the coroutine waits
        // that long before the hero arrives.
        float shoroomtime = acreaterList[mCurrectAcIndex].ShowActionRoom();
		GetComponent<LocalNavMeshBuilder>().m_Tracked = transform;
		yield return new WaitForSeconds(shoroomtime);

		// Arrival effect spawned 0.1 units above the load position and destroyed after 2 seconds.
		GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transIn,herpos+new Vector3(0,0.1f,0),new Quaternion());
		Destroy(eff,2.0f);
		yield return new WaitForSeconds(0.5f);
		// Polls once per frame until LocalNavMeshBuilder.updateWeight reads -1, and only after
		// that enables the NavMeshAgent and shows the hero.
		while(true)
		{
			if(LocalNavMeshBuilder.updateWeight == -1)
			{
				break;
			}
			yield return null;
		}
		AutoGameControl.GetIns().currectHero.GetComponent<NavMeshAgent>().enabled = true;
		AutoGameControl.GetIns().currectHero.transform.SetParent(null,true);
		// Position is set again after unparenting so the agent and hero end up exactly on the load
		// point.
		AutoGameControl.GetIns().currectHero.transform.position = herpos;
		AutoGameControl.GetIns().currectHero.gameObject.SetActive(true);
		AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
    }

    /// <summary>
    /// Instantiates the loader prefab at the origin with its hero object hidden, then moves the
    /// shared current hero to the origin and aims the camera at it.
    /// </summary>
    void LoadHero()
    {
        Vector3 defaultpos = new Vector3();
        var hero = Instantiate(heroLoader, defaultpos, new Quaternion());
        hero.hero.SetActive(false);
        AutoGameControl.GetIns().currectHero.transform.SetParent(null,true);
		AutoGameControl.GetIns().currectHero.transform.position = defaultpos;
		AutoGameControl.GetIns().heroCamera.SetCameraToActor();
    }

    /// <summary>
    /// Fills m_roomList with two rooms: a random Little room followed by a random Boss room.
    /// Integer Random.Range excludes its upper bound, so each index falls in 0 to length - 1.
    /// </summary>
    void InitBossLevelRoom(){
		m_roomList.Clear();
		RoomInfor roominof = new RoomInfor();
		roominof.roomtype = RoomType.Little;
		roominof.index = Random.Range(0,AutoMapConfig.GetIns().GetRoomLenth(RoomType.Little));
		m_roomList.Add(roominof);
		
		roominof = new RoomInfor();
		roominof.roomtype = RoomType.Boss;
		roominof.index = Random.Range(0,AutoMapConfig.GetIns().GetRoomLenth(RoomType.Boss));
		m_roomList.Add(roominof);
        
        // Test mode replaces both rooms with actionNum Test rooms whose indices cycle through
        // testmodulelist; for example, actionNum 4 with three test modules gives indices 0, 1, 2,
        // 0.
        if(isTestModule){
			m_roomList.Clear();
			for(int i = 0;i < actionNum;i++){
				roominof = new RoomInfor();
				roominof.roomtype = RoomType.Test;
				roominof.index = i;
                roominof.index = roominof.index % testmodulelist.Length;
				m_roomList.Add(roominof);
			}
        }
    }

    /// <summary>
    /// Adds one Tutorial room for each configured tutorial room, with indices 0 to n - 1, replacing
    /// any earlier list.
    /// </summary>
    void InitTutorialRoom()
    {
        m_roomList.Clear();
        for (int nlenth = AutoMapConfig.GetIns().GetRoomLenth(RoomType.Tutorial), i = 0; i < nlenth; i++)
        {
            RoomInfor roominof = new RoomInfor();
            roominof.roomtype = RoomType.Tutorial;
            roominof.index = i;
            m_roomList.Add(roominof);
        }
    }

    /// <summary>
    /// Creates one ActionCreater child per entry in m_roomList, each with a reset local transform,
    /// and points the current index at the first. It does not initialize the rooms; InitActionRoom
    /// does that one room at a time.
    /// </summary>
    void LoadActionRoom() {
        acreaterList.Clear();
        for (int i = 0; i < m_roomList.Count; i++)
        {
            var creater = new GameObject("actionCreater").AddComponent<ActionCreater>();
            creater.transform.SetParent(transform);
            creater.transform.localPosition = new Vector3();
            creater.transform.localRotation = new Quaternion();
            creater.transform.localScale = new Vector3(1, 1, 1);
            acreaterList.Add(creater);
        }
        mCurrectAcIndex = 0;
    }
    /// <summary>
    /// Initializes only the current creater, using the m_roomList entry with the same index. The
    /// bounds check covers acreaterList only, so m_roomList must have at least as many entries.
    /// </summary>
    void InitActionRoom()
    {
        if (mCurrectAcIndex >= 0 && mCurrectAcIndex < acreaterList.Count) {
            acreaterList[mCurrectAcIndex].InitAction(m_roomList[mCurrectAcIndex], true);
		}

    }
    /// <summary>
    /// Loot carrying an AutoReward has its SphereCollider radius raised to 40 instead of being
    /// destroyed; everything else under the loot parent is destroyed. Destroy takes effect at the
    /// end of the frame, so child indices do not shift while this loop runs.
    /// </summary>
    void ClearLoot()
    {
        for(int i = 0;i < AutoGameControl.GetIns().lootTrans.childCount;i++)
        {
            if(AutoGameControl.GetIns().lootTrans.GetChild(i).GetComponent<AutoReward>()!=null)
                AutoGameControl.GetIns().lootTrans.GetChild(i).GetComponent<SphereCollider>().radius = 40.0f;
            else
                Destroy(AutoGameControl.GetIns().lootTrans.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Called through ChangeAction after a room is cleared. After 0.1 seconds it advances the index
    /// and lets AddRoom's result pick the next step: 0 builds and flies to a new room, 1 leaves for
    /// a new group, and any other value ends the tutorial or the run. The index is advanced in
    /// every case.
    /// </summary>
    IEnumerator ChangeActionCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        mCurrectAcIndex++;
        //判断是不是添加新房间
        int addresult = AddRoom();
        if(addresult == 0) {
			// Updates the on-screen level label: localized text 349 followed by the one-based
			// level, which AddRoom has already advanced in Challenge mode.
			AutoGameControl.GetIns().uigame.gameLevel.text = TextConfig.GetIns().GetText(349) + (m_gamelevel+1);
            // The new creater must be appended before SetActionSwitch, which reads
            // acreaterList[mCurrectAcIndex] and the entry before it.
            AddActionCreater();
            StartCoroutine("SetActionSwitch");
        }
        else if(addresult == 1)
        {
            StartCoroutine("ChangeGroup");
        }
        else
        {
            // When the tutorial ends with tutorial step 0, the step is set to 1 and the chosen
            // hero is reported to TrackingManager, so this happens once; in every case the hero
            // then returns to the headquarters at position 0.
            if (m_gameMode == GameMode.Tutorial) {
                if (GameManager.GetGameManager().GetTutoriolStep() == 0)
                {
                    GameManager.GetGameManager().SetTutoriolStep(1);
                    TrackingManager.GetIns().ChooseActor(AutoGameControl.GetIns().currectHero.actorID);
                }
                StartCoroutine("PlayGoToHeadquaters",0);
            }
            else
            {
                StartCoroutine("GameFinish");
            }
        }
        // This wait does not delay the coroutines started above; they run on their own.
        yield return new WaitForSeconds(0.5f);
    }

	/// <summary>
	/// Used when a challenge round changes group. It locks the joystick, clears loot, removes every
	/// room, plays the exit effect if the hero is visible, then loads the "archor" scene with
	/// HeadPosIndex 5. The 2 second wait lets the last room finish before it is removed.
	/// </summary>
	IEnumerator ChangeGroup()
	{
        AutoGameControl.GetIns().uigame.HidePauseBtn();
        ClearLoot();
		AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
		yield return new WaitForSeconds(2);
		for(int i = 0;i < acreaterList.Count;i++)
		{
			if(acreaterList[i] != null)
			{
				acreaterList[i].RemoveActionRoom();
			}
		}
		acreaterList.Clear();
		if(AutoGameControl.GetIns().currectHero.gameObject.activeInHierarchy)
		{
			GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transOut,AutoGameControl.GetIns().currectHero.transform.position+new Vector3(0,0.1f,0),new Quaternion());
			Destroy(eff,2.0f);
			AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);
			yield return new WaitForSeconds(2.0f);
		}
		AutoMapConfig.GetIns().HeadPosIndex = 5;
		GameManager.GetGameManager().gotoNextScene("archor");
	}
	/// <summary>
	/// Same teardown as ChangeGroup with a 1 second wait, except that the caller's position type
	/// becomes HeadPosIndex before the "archor" scene loads.
	/// </summary>
	IEnumerator PlayGoToHeadquaters(int topostype)
	{
        AutoGameControl.GetIns().uigame.HidePauseBtn();
        ClearLoot();
		AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
		yield return new WaitForSeconds(1.0f);
		for(int i = 0;i < acreaterList.Count;i++)
		{
			if(acreaterList[i] != null)
			{
				acreaterList[i].RemoveActionRoom();
			}
		}
		acreaterList.Clear();
		if(AutoGameControl.GetIns().currectHero.gameObject.activeInHierarchy)
		{
			GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transOut,AutoGameControl.GetIns().currectHero.transform.position+new Vector3(0,0.1f,0),new Quaternion());
			Destroy(eff,2.0f);
			AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);
			yield return new WaitForSeconds(2.0f);
		}
		AutoMapConfig.GetIns().HeadPosIndex = topostype;
		GameManager.GetGameManager().gotoNextScene("archor");
	}
	/// <summary>
	/// Ends a run without loading a scene: it increments the auto level, hides the boss bar and the
	/// hero with an exit effect, and shows the finish UI after about 2.3 seconds (0.3 + 0.5 + 1.5).
	/// </summary>
	IEnumerator GameFinish()
	{
        uigame.ShowUITransition();
        int autolevel = GameManager.GetGameManager().GetAutoLevel();
        GameManager.GetGameManager().SetAutoLevel(autolevel + 1);
        AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
        AutoGameControl.GetIns().uigame.bosslifeBar.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transOut, AutoGameControl.GetIns().currectHero.transform.position + new Vector3(0, 0.1f, 0), new Quaternion());
        Destroy(eff, 2.0f);
        yield return new WaitForSeconds(0.5f);
        AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        uigame.ShowGameFinish();
	}
	/// <summary>
	/// Moves from the cleared room to the new one. Input is disabled and the hero is stopped, the
	/// camera flies while the two rooms are repositioned, the hero is placed in the new room, the
	/// old room is removed, and finally both lists drop the old entry. It requires mCurrectAcIndex
	/// &gt;= 1 and both lists to hold an entry at that index.
	/// </summary>
	IEnumerator SetActionSwitch()
	{
        AutoGameControl.GetIns().uigame.virualjoy.StopJoy(3);
		AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
		AutoGameControl.GetIns().autoInput.SetActive(false);
		// Clears the rigidbody velocity and sends zero move and shoot commands so the hero does
		// not drift or keep firing once input is cut.
		AutoGameControl.GetIns().currectHero.GetComponent<Rigidbody>().velocity = new Vector3();
		AutoGameControl.GetIns().currectHero.Move(new Vector3(), Time.fixedDeltaTime);
		AutoGameControl.GetIns().currectHero.Shoot(new Vector3(),false);
		// Waits one frame at a time until the hero is back on the "Hero" layer before hiding it.
		while(true){
			if(AutoGameControl.GetIns().currectHero.gameObject.layer == LayerMask.NameToLayer("Hero")){
				break;
			}
			yield return null;
		}
		GameObject ef = GameObject.Instantiate(AutoMapConfig.GetIns().transOut);
		ef.transform.position = AutoGameControl.GetIns().currectHero.transform.position;
		ef.transform.localRotation = new Quaternion();
		ClearLoot();
		AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);
		// The switch type is chosen once and used for both the camera flight and the hero arrival,
		// so both use the same transition.
		SwitchActionType swtype = GetSwitchType();
		yield return new WaitForSeconds(1.0f);
		Destroy(ef,1.0f);
		// Yielding the started coroutine blocks here until the camera flight is complete.
		yield return StartCoroutine("MoveCamera",swtype);
        
		//角色位置
		Vector3 nherpos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0);
		AutoGameControl.GetIns().currectHero.transform.position = nherpos;
		//恢复相机
		heroCamera.SetMainTarget(AutoGameControl.GetIns().currectHero.gameObject,1);
		heroCamera.cameraType = CameraType.LookActor;
		
		// Both rooms were parented to centTrans by SetNextAction; they are moved back under the
		// director, keeping their world poses, before the old one is removed.
		acreaterList[mCurrectAcIndex].transform.SetParent(transform, true);
		acreaterList[mCurrectAcIndex - 1].transform.SetParent(transform, true);
		acreaterList[mCurrectAcIndex - 1].RemoveActionRoom();
		float shoroomtime = acreaterList[mCurrectAcIndex].ShowActionRoom();
		yield return new WaitForSeconds(shoroomtime);
		
        AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
		yield return StartCoroutine("TransformActor",swtype);
		AutoGameControl.GetIns().autoInput.SetActive(true);
		
		// Worked through for the usual case: before the switch both lists hold 2 entries and the
		// index is 1. Decrementing to 0 and removing entry 0 leaves one entry in each list, with
		// index 0 now pointing to the new room, ready for the next ChangeAction.
		mCurrectAcIndex--;
		
		acreaterList.RemoveAt(mCurrectAcIndex);
		m_roomList.RemoveAt(mCurrectAcIndex);
		Debug.Log(acreaterList);
		Debug.Log(m_roomList);
	}

	/// <summary>
	/// Puts the hero at the new room's load position, plays the arrival effect, waits until the nav
	/// mesh builder reports -1, and then unparents and shows the hero. The switch type parameter is
	/// not read.
	/// </summary>
	IEnumerator TransformActor(SwitchActionType swtype)
	{
		Vector3 nherpos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0);
		AutoGameControl.GetIns().currectHero.transform.position = nherpos;
		GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transIn,nherpos+new Vector3(0,0.1f,0),new Quaternion());
		Destroy(eff,2.0f);
		yield return new WaitForSeconds(0.5f);
		while(true)
		{
			if(LocalNavMeshBuilder.updateWeight == -1)
			{
				
				break;
			}
			yield return null;
		}
		AutoGameControl.GetIns().currectHero.transform.SetParent(null);
		AutoGameControl.GetIns().currectHero.gameObject.SetActive(true);
	}

	/// <summary>
	/// Flies the hero along a local path under centTrans with the animator actorState set to 1,
	/// then lands it on the room's load position. A separate elapsed counter runs alongside the
	/// tween so the hero turns each frame to face its local movement; frames without movement keep
	/// the last facing.
	/// </summary>
	IEnumerator MoveActor(SwitchActionType swtype)
	{
		
		AutoGameControl.GetIns().currectHero.gameObject.SetActive(true);
		AutoGameControl.GetIns().currectHero.transform.SetParent(centTrans,true);
		AutoGameControl.GetIns().currectHero.m_animator.SetInteger("actorState",1);
		Vector3[] path = GetPathByType(swtype,false);
		float movetime = GetFlyTime(path);
		Sequence pathMove = DOTween.Sequence();
		// CatmullRom path in local space, with PathMode.Ignore and a resolution of 5, lasting the
		// same time GetFlyTime gives for the path.
		Tweener tweener = AutoGameControl.GetIns().currectHero.transform.DOLocalPath(path,movetime ,PathType.CatmullRom,PathMode.Ignore,5,Color.red).SetEase(Ease.InSine);
		pathMove.Append(tweener);

		float elapsed = 0;
		while(elapsed < movetime){
			Vector3 cactorpos = AutoGameControl.GetIns().currectHero.transform.localPosition;
			yield return null;
			Vector3 nactorpos = AutoGameControl.GetIns().currectHero.transform.localPosition;
			nactorpos -= cactorpos;
			if(nactorpos.magnitude>0)
				AutoGameControl.GetIns().currectHero.transform.localRotation = Quaternion.LookRotation(nactorpos);
			elapsed+=Time.deltaTime;
		}
		
		AutoGameControl.GetIns().currectHero.transform.SetParent(null,true);
		AutoGameControl.GetIns().currectHero.m_animator.SetInteger("actorState",0);
		
		AutoGameControl.GetIns().currectHero.transform.DOMove(acreaterList[mCurrectAcIndex].GetActorLoadPos(0),0.5f).SetEase(Ease.InQuad);
		
		// The target facing is captured once, with its vertical component removed, so the hero
		// levels out. At 90 degrees per second over 0.5 seconds it turns at most about 45 degrees.
		Vector3 movedir = AutoGameControl.GetIns().currectHero.transform.forward;
		movedir.y = 0;
		Quaternion toRotation = Quaternion.LookRotation(movedir);
		elapsed = 0;
		while(elapsed < 0.5f){
			yield return null;
			Quaternion rotation = Quaternion.RotateTowards(AutoGameControl.GetIns().currectHero.transform.rotation,toRotation,Time.deltaTime*90);
			AutoGameControl.GetIns().currectHero.transform.rotation = rotation;
			elapsed+=Time.deltaTime;
		}
		movedir = AutoGameControl.GetIns().currectHero.transform.forward;
		movedir.y = 0;
		// Small nudge along the level forward direction, passed to Move and Shoot.
		movedir *= 0.1f;
		AutoGameControl.GetIns().currectHero.Move(movedir, Time.fixedDeltaTime);
		AutoGameControl.GetIns().currectHero.Shoot(movedir,false);
	}
	/// <summary>
	/// Camera half of the transition. It initializes the new room, has SetNextAction place both
	/// rooms under centTrans, and then, over the path's flight time, moves a temporary camera
	/// target while tweening centTrans back to its returned position with zero rotation. During the
	/// flight the camera yaw swings and the field of view follows viewcurve.
	/// </summary>
	IEnumerator MoveCamera(SwitchActionType swtype)
	{
		// Initializes the room at the already advanced index, so its map size is available to
		// SetNextAction and GetPathByType.
		InitActionRoom();
		Vector3 topos = SetNextAction(swtype);
		Vector3[] camerapath = GetPathByType(swtype,true);

		float camemovetime = GetFlyTime(camerapath);
		GameObject cameraTarget = new GameObject();
		cameraTarget.transform.SetParent(centTrans,true);
		cameraTarget.transform.position = AutoGameControl.GetIns().currectHero.transform.position;
		cameraTarget.transform.rotation = AutoGameControl.GetIns().currectHero.transform.rotation;
		heroCamera.SetMainTarget(cameraTarget,1);
		heroCamera.cameraType = CameraType.ScreenMove;
		// Moves the target by an offset equal to the path end minus its current local position, so
		// it ends at camerapath[1] in centTrans space while centTrans itself moves.
		cameraTarget.transform.DOBlendableLocalMoveBy(camerapath[1]-cameraTarget.transform.localPosition ,camemovetime);
		// The room tween takes 80% of the flight time, capped at 1 second. For example, a 30 unit
		// path at speed 20 gives 1.5 seconds of flight, and 1.2 seconds is capped to 1.
		float transtime = camemovetime*0.8f;
        if (transtime > 1)
        {
            transtime = 1;
        }
		centTrans.DORotate(new Vector3(),transtime);
		centTrans.DOMove(topos,transtime);
		
		float elapsed=0;
		
		float turnTime = camemovetime*0.8f;
		float turned = 0;
		float baseydegree = heroCamera.yDegree;
		// Random.Range(0,3) gives 0, 1 or 2, so the yaw change is -90, 0 or +90 degrees.
		float addDegree = (Random.Range(0,3))*90-90;
		float viewTime = camemovetime*1.0f;
		float viewbase = heroCamera.mycamera.fieldOfView;
		while(elapsed < camemovetime){
			
			yield return null;
			elapsed+=Time.deltaTime;
			if(elapsed < turnTime){
				// The yaw change is applied linearly over turnTime; for example, with +90 and a
				// turnTime of 1.2 seconds it is 45 degrees after 0.6 seconds.
				turned = addDegree*elapsed/turnTime;
				heroCamera.yDegree = baseydegree + turned;
			}
			else
			{
				heroCamera.yDegree = baseydegree + addDegree;
			}
			if(elapsed < viewTime){
				float fov = viewcurve.Evaluate(elapsed/viewTime)*viewbase;
				heroCamera.mycamera.fieldOfView = fov;
			}
			else
			{
				heroCamera.mycamera.fieldOfView = viewbase;
			}
		}
		// Final values are forced because the per-frame loop can stop short of elapsed equal to the
		// flight time.
		heroCamera.yDegree = baseydegree + addDegree;
		heroCamera.mycamera.fieldOfView = viewbase;
		// The light group is counter-rotated by the camera's final yaw.
		lightgroup.transform.localEulerAngles = new Vector3(0,-heroCamera.yDegree,0);
		GameObject.Destroy(cameraTarget);
	}
	
	/// <summary>
	/// Integer Random.Range excludes its upper bound, so the result is 1, 2, 3 or 4, cast directly
	/// to SwitchActionType.
	/// </summary>
	SwitchActionType GetSwitchType()
	{
		int randnum = Random.Range(1,5);
		return (SwitchActionType)randnum;
	}
	/// <summary>
	/// Places centTrans at a point derived from the new room's map center and the old room's half
	/// size, minus 1. It records that pose and parents the new room there, then rotates or offsets
	/// centTrans and parents the old room last. Tweening centTrans back to the recorded pose
	/// therefore returns the new room to where it was placed and carries the old room by the
	/// opposite motion. It returns the recorded position.
	/// </summary>
	Vector3 SetNextAction(SwitchActionType swatype)
	{
		//判断下一个举报位置
		ActionCreater oldact = acreaterList[mCurrectAcIndex-1];
		
		Vector3 towpos = new Vector3();
		switch(swatype){
			case SwitchActionType.NullMove:{
				break;
			}
			case SwitchActionType.RotateForward:{
				towpos = acreaterList[mCurrectAcIndex].GetMapCenterPos(0-oldact.GetMapRect().height/2.0f-1);
				break;
			}
			case SwitchActionType.RotateBehand:{
				towpos = acreaterList[mCurrectAcIndex].GetMapCenterPos(0-oldact.GetMapRect().height/2.0f-1);
				break;
			}
			case SwitchActionType.RotateLeft:{
				towpos = acreaterList[mCurrectAcIndex].GetMapCenterPos(0-oldact.GetMapRect().width/2.0f-1);
				break;
			}
			case SwitchActionType.RotateRight:{
				towpos = acreaterList[mCurrectAcIndex].GetMapCenterPos(0-oldact.GetMapRect().width/2.0f-1);
				break;
			}
			case SwitchActionType.JumpUpForward:{
				towpos = acreaterList[mCurrectAcIndex].GetMapCenterPos(0-oldact.GetMapRect().height/2.0f-1);
				break;
			}
			case SwitchActionType.JumpUpBehand:{
				towpos = acreaterList[mCurrectAcIndex].GetMapCenterPos(0-oldact.GetMapRect().height/2.0f-1);
				break;
			}
			case SwitchActionType.JumpUpLeft:{
				towpos = acreaterList[mCurrectAcIndex].GetMapCenterPos(0-oldact.GetMapRect().width/2.0f-1);
				break;
			}
			case SwitchActionType.JumpUpRight:{
				towpos = acreaterList[mCurrectAcIndex].GetMapCenterPos(0-oldact.GetMapRect().width/2.0f-1);
				break;
			}
			case SwitchActionType.JumpDownForward:{
				towpos = acreaterList[mCurrectAcIndex].GetMapCenterPos(0-oldact.GetMapRect().height/2.0f-1);
				break;
			}
			case SwitchActionType.JumpDownBehand:{
				towpos = acreaterList[mCurrectAcIndex].GetMapCenterPos(0-oldact.GetMapRect().height/2.0f-1);
				break;
			}
			case SwitchActionType.JumpDownLeft:{
				towpos = acreaterList[mCurrectAcIndex].GetMapCenterPos(0-oldact.GetMapRect().width/2.0f-1);
				break;
			}
			case SwitchActionType.JumpDownRight:{
				towpos = acreaterList[mCurrectAcIndex].GetMapCenterPos(0-oldact.GetMapRect().width/2.0f-1);
				break;
			}
			case SwitchActionType.End:{
				break;
			}
			default:break;
		}
		centTrans.position = towpos;
		centTrans.rotation = new Quaternion();
		Vector3 outpos = centTrans.position;
		
		// The new room is parented while centTrans has zero rotation, so the rotation or offset
		// applied below displaces it too.
		acreaterList[mCurrectAcIndex].transform.SetParent(centTrans,true);
		// Vertical gap used by the jump types: centTrans is raised or lowered by 10 units and
		// shifted by the sum of the two rooms' half widths or half heights.
		float adddis = 10;
		switch(swatype){
			case SwitchActionType.NullMove:{
				break;
			}
			case SwitchActionType.RotateForward:{
				centTrans.Rotate(90f,0,0);
				towpos = oldact.GetMapCenterPos(0-acreaterList[mCurrectAcIndex].GetMapRect().height/2.0f-1);
				break;
			}
			case SwitchActionType.RotateBehand:{
				centTrans.Rotate(-90f,0,0);
				towpos = oldact.GetMapCenterPos(0-acreaterList[mCurrectAcIndex].GetMapRect().height/2.0f-1);
				break;
			}
			case SwitchActionType.RotateLeft:{
				centTrans.Rotate(0,0,90f);
				towpos = oldact.GetMapCenterPos(0-acreaterList[mCurrectAcIndex].GetMapRect().width/2.0f-1);
				break;
			}
			case SwitchActionType.RotateRight:{
				centTrans.Rotate(0,0,-90f);
				towpos = oldact.GetMapCenterPos(0-acreaterList[mCurrectAcIndex].GetMapRect().width/2.0f-1);
				break;
			}
			case SwitchActionType.JumpUpForward:{
				towpos = centTrans.position+new Vector3(0,adddis,acreaterList[mCurrectAcIndex].GetMapRect().height/2+oldact.GetMapRect().height/2);
				break;
			}
			case SwitchActionType.JumpUpBehand:{
				towpos = centTrans.position+new Vector3(0,adddis,0-acreaterList[mCurrectAcIndex].GetMapRect().height/2-oldact.GetMapRect().height/2);
				break;
			}
			case SwitchActionType.JumpUpLeft:{
				towpos = centTrans.position+new Vector3(0-acreaterList[mCurrectAcIndex].GetMapRect().width/2-oldact.GetMapRect().width/2,adddis,0);
				break;
			}
			case SwitchActionType.JumpUpRight:{
				towpos = centTrans.position+new Vector3(acreaterList[mCurrectAcIndex].GetMapRect().width/2+oldact.GetMapRect().width/2,adddis,0);
				break;
			}
			case SwitchActionType.JumpDownForward:{
				towpos = centTrans.position+new Vector3(0,0-adddis,acreaterList[mCurrectAcIndex].GetMapRect().height/2+oldact.GetMapRect().height/2);
				break;
			}
			case SwitchActionType.JumpDownBehand:{
				towpos = centTrans.position+new Vector3(0,0-adddis,0-acreaterList[mCurrectAcIndex].GetMapRect().height/2-oldact.GetMapRect().height/2);
				break;
			}
			case SwitchActionType.JumpDownLeft:{
				towpos = centTrans.position+new Vector3(0-acreaterList[mCurrectAcIndex].GetMapRect().width/2-oldact.GetMapRect().width/2,0-adddis,0);
				break;
			}
			case SwitchActionType.JumpDownRight:{
				towpos = centTrans.position+new Vector3(acreaterList[mCurrectAcIndex].GetMapRect().width/2+oldact.GetMapRect().width/2,0-adddis,0);
				break;
			}
			case SwitchActionType.End:{
				break;
			}
			default:break;
		}
		// The old room is parented only after the move, so it stays where it is now and moves only
		// with the later tween.
		centTrans.position = towpos;
		oldact.transform.SetParent(centTrans,true);
		return outpos;
	}
	/// <summary>
	/// Sums the segment lengths and divides each by cameFlySpeed. For example, a path from (0,0,0)
	/// to (0,6,8) at speed 20 is 10 / 20 = 0.5 seconds. A path with fewer than two points gives 0.
	/// </summary>
	float GetFlyTime(Vector3[] path)
	{
		float dislen = 0;
		for(int i = 0;i < path.Length-1;i++)
		{
			dislen += (path[i+1]-path[i]).magnitude/cameFlySpeed;
		}
		return dislen;
	}
	//0是角色跟随的path，1是摄像机的path
	Vector3[] GetPathByType(SwitchActionType swatype,bool iscamera)
	{
		Vector3 nhpos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0);
		nhpos = centTrans.transform.InverseTransformPoint(nhpos);
		Vector3 ohpos = acreaterList[mCurrectAcIndex-1].GetActorEndPos(0);
		ohpos = centTrans.transform.InverseTransformPoint(ohpos);
		Vector3[] paths = null;
		switch(swatype){
			case SwitchActionType.NullMove:{
				break;
			}
			case SwitchActionType.RotateForward:{
				paths = new Vector3[3];
				paths[0] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetActorEndPos(3));
				paths[1] = ohpos + nhpos;
				paths[2] = nhpos + new Vector3(-1,5,-1);
				if(iscamera)paths[2] = nhpos;
				break;
			}
			case SwitchActionType.RotateBehand:{
				paths = new Vector3[3];
				paths[0] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetActorEndPos(3));
				paths[1] = ohpos + nhpos;
				paths[2] = nhpos + new Vector3(1,5,1);
				if(iscamera)paths[2] = nhpos;
				break;
			}
			case SwitchActionType.RotateLeft:{
				paths = new Vector3[3];
				paths[0] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetActorEndPos(3));
				paths[1] = ohpos + nhpos;
				paths[2] = nhpos + new Vector3(1,5,-1);
				if(iscamera)paths[2] = nhpos;
				break;
			}
			case SwitchActionType.RotateRight:{
				paths = new Vector3[3];
				paths[0] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetActorEndPos(3));
				paths[1] = ohpos + nhpos;
				paths[2] = nhpos + new Vector3(-1,5,1);
				if(iscamera)paths[2] = nhpos;
				break;
			}
			case SwitchActionType.JumpUpForward:{
				paths = new Vector3[4];
				paths[0] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetActorEndPos(3));
				paths[1] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetMapRectPos(3,3,1));
				paths[2] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex].GetMapRectPos(3,-3,2));
				paths[3] = nhpos + new Vector3(-1,3,1);
				if(iscamera)paths[3] = nhpos;
				break;
			}
			case SwitchActionType.JumpUpBehand:{
				paths = new Vector3[4];
				paths[0] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetActorEndPos(3));
				paths[1] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetMapRectPos(3,3,2));
				paths[2] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex].GetMapRectPos(3,-3,1));
				paths[3] = nhpos + new Vector3(-1,3,1);
				if(iscamera)paths[3] = nhpos;
				break;
			}
			case SwitchActionType.JumpUpLeft:{
				paths = new Vector3[4];
				paths[0] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetActorEndPos(3));
				paths[1] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetMapRectPos(3,3,3));
				paths[2] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex].GetMapRectPos(3,-3,4));
				paths[3] = nhpos + new Vector3(-1,3,1);
				if(iscamera)paths[3] = nhpos;
				break;
			}
			case SwitchActionType.JumpUpRight:{
				paths = new Vector3[4];
				paths[0] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetActorEndPos(3));
				paths[1] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetMapRectPos(3,3,4));
				paths[2] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex].GetMapRectPos(3,-3,3));
				paths[3] = nhpos + new Vector3(-1,3,1);
				if(iscamera)paths[3] = nhpos;
				break;
			}
			case SwitchActionType.JumpDownForward:{
				paths = new Vector3[4];
				paths[0] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetActorEndPos(3));
				paths[1] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetMapRectPos(3,-3,1));
				paths[2] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex].GetMapRectPos(3,3,2));
				paths[3] = nhpos + new Vector3(-1,3,1);
				if(iscamera)paths[3] = nhpos;
				break;
			}
			case SwitchActionType.JumpDownBehand:{
				paths = new Vector3[4];
				paths[0] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetActorEndPos(3));
				paths[1] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetMapRectPos(3,-3,2));
				paths[2] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex].GetMapRectPos(3,3,1));
				paths[3] = nhpos + new Vector3(-1,3,1);
				if(iscamera)paths[3] = nhpos;
				break;
			}
			case SwitchActionType.JumpDownLeft:{
				paths = new Vector3[4];
				paths[0] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetActorEndPos(3));
				paths[1] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetMapRectPos(3,-3,3));
				paths[2] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex].GetMapRectPos(3,3,4));
				paths[3] = nhpos + new Vector3(-1,3,1);
				if(iscamera)paths[3] = nhpos;
				break;
			}
			case SwitchActionType.JumpDownRight:{
				paths = new Vector3[4];
				paths[0] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetActorEndPos(3));
				paths[1] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex-1].GetMapRectPos(3,-3,4));
				paths[2] = centTrans.transform.InverseTransformPoint(acreaterList[mCurrectAcIndex].GetMapRectPos(3,3,3));
				paths[3] = nhpos + new Vector3(-1,3,1);
				if(iscamera)paths[3] = nhpos;
				break;
			}
			case SwitchActionType.End:{
				break;
			}
			default:break;
		}
		// The returned path has two points, built here: the hero's current position in centTrans
		// space and the new room's load position. MoveCamera tweens toward the second point.
		paths = new Vector3[2];
		paths[0] = centTrans.transform.InverseTransformPoint(AutoGameControl.GetIns().currectHero.transform.position);
		paths[1] = nhpos;
		return paths;
	}
    /// <summary>
    /// Hides the joystick, plays the exit effect on the hero, hides it and loads the "sc1_lv1"
    /// scene about 1.4 seconds later.
    /// </summary>
    IEnumerator PlayStartLevel()
    {
        AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
        yield return new WaitForSeconds(0.9f);
        GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transOut, AutoGameControl.GetIns().currectHero.transform.position + new Vector3(0, 0.1f, 0), new Quaternion());
        Destroy(eff, 2.0f);
        AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
		AutoGameControl.GetIns().uigame.HideUITransition();
        GameManager.GetGameManager().gotoNextScene("sc1_lv1");
    }

    /// <summary>
    /// Starts a fresh Level or Challenge run in this scene, after StartLevel or StartChallenge has
    /// set the mode, group and level. It hides the hero with its agent disabled, rebuilds the first
    /// room through InitFirst and LoadActionRoom, waits 2 seconds plus a frame before initializing
    /// it, and then follows InitGame's pattern for showing the room and waiting on the nav mesh.
    /// </summary>
    IEnumerator PlayStartChallenge()
    {
        AutoGameControl.GetIns().uigame.virualjoy.HideVirualJoy();
        yield return new WaitForSeconds(0.9f);
        GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().transOut, AutoGameControl.GetIns().currectHero.transform.position + new Vector3(0, 0.1f, 0), new Quaternion());
        Destroy(eff, 2.0f);
        // The agent is disabled before the hero is hidden and is re-enabled only after the new nav
        // mesh reports -1.
        AutoGameControl.GetIns().currectHero.GetComponent<NavMeshAgent>().enabled = false;
        AutoGameControl.GetIns().currectHero.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        AutoGameControl.GetIns().uigame.HideUITransition();
        InitFirst();
        LoadActionRoom();
        //初始化当前动作房间
        yield return new WaitForSeconds(2.0f);
        yield return null;
        InitActionRoom();
        Vector3 herpos = acreaterList[mCurrectAcIndex].GetActorLoadPos(0);
        float shoroomtime = acreaterList[mCurrectAcIndex].ShowActionRoom();
        GetComponent<LocalNavMeshBuilder>().m_Tracked = transform;
        yield return new WaitForSeconds(shoroomtime);

        eff = GameObject.Instantiate(AutoMapConfig.GetIns().transIn, herpos + new Vector3(0, 0.1f, 0), new Quaternion());
        Destroy(eff, 2.0f);
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            if (LocalNavMeshBuilder.updateWeight == -1)
            {
                break;
            }
            yield return null;
        }
        AutoGameControl.GetIns().currectHero.GetComponent<NavMeshAgent>().enabled = true;
        AutoGameControl.GetIns().currectHero.transform.SetParent(null, true);
        AutoGameControl.GetIns().currectHero.transform.position = herpos;
        AutoGameControl.GetIns().heroCamera.SetCameraToActor();
        AutoGameControl.GetIns().currectHero.gameObject.SetActive(true);
        AutoGameControl.GetIns().uigame.ShowPauseBtn();
        AutoGameControl.GetIns().uigame.virualjoy.ShowVirualJoy();
    }
    /// <summary>
    /// Returns true only when the saved tutorial step is 0 and at least one tutorial room is
    /// configured. In that case it resets the group and level to 0, queues the first tutorial room
    /// and switches the mode to Tutorial. On false m_roomList is left empty.
    /// </summary>
    public bool InitTutorialFrist()
    {
        m_roomList.Clear();
        m_loadRoomNumber = 1;
        if (GameManager.GetGameManager().GetTutoriolStep() == 0)
        {
            AutoMapConfig.GetIns().SetGroupLevel(0, 0);
            int tutolen = AutoMapConfig.GetIns().GetRoomLenth(RoomType.Tutorial);
            if (tutolen >= m_loadRoomNumber)
            {
                RoomInfor roominof = new RoomInfor();
                roominof.roomtype = RoomType.Tutorial;
                roominof.index = m_loadRoomNumber - 1;
                m_roomList.Add(roominof);
                m_gameMode = GameMode.Tutorial;
                return true;
            }
        }
        return false;
    }
	/// <summary>
	/// Resets the list to a single first room and sets the room counter to 1. Challenge mode picks
	/// the room type from its position in the round, and other modes use a random Mid room.
	/// </summary>
	public void InitFirst()
	{
		m_roomList.Clear();
        m_loadRoomNumber = 1;
		mCurrectAcIndex = 0;
        {
            if(m_gameMode == GameMode.Challenge)
            {
				// Position in the round: 0 gives Boss, 1 gives Little, 2 to 8 give Mid, and larger
				// values give Big. For example, with roundLenth 10 and level 4, (4 + 1) % 10 = 5
				// gives Mid.
				int level = (m_gamelevel+1)%ChallengeConfig.GetIns().roundLenth;
				RoomInfor roominof = new RoomInfor();
				if(level == 0)
				{
					roominof.roomtype = RoomType.Boss;
				}
				else if(level < 2)
				{
					roominof.roomtype = RoomType.Little;
				}
				else if(level < 9)
				{
					roominof.roomtype = RoomType.Mid;
				}
				else{
					roominof.roomtype = RoomType.Big;
				}
				roominof.index = Random.Range(0,AutoMapConfig.GetIns().GetRoomLenth(roominof.roomtype));
				m_roomList.Add(roominof);
			}
			else{
				RoomInfor roominof = new RoomInfor();
	            roominof.roomtype = RoomType.Mid;
	            roominof.index = Random.Range(0,AutoMapConfig.GetIns().GetRoomLenth(roominof.roomtype));
	            m_roomList.Add(roominof);
            }
        }
		
        // Test mode replaces the first room with Test index 0.
        if(isTestModule){
			m_roomList.Clear();
			RoomInfor roominof = new RoomInfor();
            roominof.roomtype = RoomType.Test;
            roominof.index = m_loadRoomNumber-1;
            m_roomList.Add(roominof);
		}
	}
	/// <summary>
	/// Called once per cleared room after the counter has been incremented. It returns 0 after
	/// appending the next room, 1 when a challenge round needs a new group, and 2 when the run or
	/// tutorial is over.
	/// </summary>
	public int AddRoom()
    {
        m_loadRoomNumber++;
        if(m_gameMode == GameMode.Challenge)
		{
			// In Challenge mode the cleared level is reported, advanced, saved and used to reset
			// the monsters. The next room type comes from (level + 1) % 10: 0 gives Boss, 1 gives
			// a group change, 2 to 8 give Mid, and 9 gives Big. For example, level 9 gives Boss,
			// and level 10 gives 1 and returns before a room is added.
			TrackingManager.GetIns().ChallengeClearLevel(m_gamelevel);
			m_gamelevel++;
			GameManager.GetGameManager().SetChallengeModeLevel(m_gamelevel);
			AutoMapConfig.GetIns().ResetMonster(m_gameGroup,m_gamelevel,m_gamelevel);
			int level = (m_gamelevel+1)%10;
			RoomInfor roominof = new RoomInfor();
			if(level == 0)
			{
				roominof.roomtype = RoomType.Boss;
			}
			else if(level < 2)
			{
				// Picks a random group from 0 to 3; if it equals the old one it is advanced by one
				// with wraparound, so 3 becomes 0. This guarantees a different group whenever the
				// old group was in range.
				int oldgroup = m_gameGroup;
				m_gameGroup = Random.Range(0, 4);
				if(m_gameGroup == oldgroup)
				{
					m_gameGroup ++;
					if(m_gameGroup >= 4)
					m_gameGroup = 0;
				}
				
				AutoMapConfig.GetIns().GameGroup = m_gameGroup;
				roominof.roomtype = RoomType.Little;
				//level == 1 表面完成当前的roundlen，需要进去下一个地图
				return 1;
			}
			else if(level < 9)
			{
				roominof.roomtype = RoomType.Mid;
			}
			else{
				roominof.roomtype = RoomType.Big;
			}
			roominof.index = Random.Range(0,AutoMapConfig.GetIns().GetRoomLenth(roominof.roomtype));
			m_roomList.Add(roominof);
			
			//测试模块
			if(isTestModule){
				m_roomList.RemoveAt(m_roomList.Count-1);
				roominof = new RoomInfor();
				roominof.roomtype = RoomType.Test;
				roominof.index = (m_loadRoomNumber-1)%testmodulelist.Length;
				m_roomList.Add(roominof);
			}
			return 0;
		}
		// Level mode allows rooms up to actionNum. For example, with actionNum 4 the counter
		// reaches 2, 3 and 4 and returns 0 each time, giving four rooms in all; at 5 it falls
		// through to return 2.
		if(m_gameMode == GameMode.Level){
			if(m_loadRoomNumber <= actionNum)
			{
				RoomInfor roominof = new RoomInfor();
				roominof.roomtype = RoomType.Mid;
				roominof.index = Random.Range(0,AutoMapConfig.GetIns().GetRoomLenth(roominof.roomtype));
				m_roomList.Add(roominof);
				//测试模块
				if(isTestModule){
					m_roomList.RemoveAt(m_roomList.Count-1);
					roominof = new RoomInfor();
					roominof.roomtype = RoomType.Test;
					roominof.index = (m_loadRoomNumber-1)%testmodulelist.Length;
					m_roomList.Add(roominof);
				}
				return 0;
			}
		}
		
		// Tutorial mode keeps adding the next tutorial room in order while the counter does not
		// exceed the configured tutorial room count.
		if(m_gameMode == GameMode.Tutorial){
			int tutolen = AutoMapConfig.GetIns().GetRoomLenth(RoomType.Tutorial);
			if(tutolen >= m_loadRoomNumber)
			{
				RoomInfor roominof = new RoomInfor();
				roominof.roomtype = RoomType.Tutorial;
				roominof.index =  m_loadRoomNumber - 1;
				m_roomList.Add(roominof);
				return 0;
			}
		}
		
		return 2;
    }
    /// <summary>
    /// Appends one ActionCreater with a reset local transform, matching LoadActionRoom's loop body;
    /// ChangeActionCoroutine calls it after AddRoom returns 0 so the two lists stay the same
    /// length.
    /// </summary>
    public void AddActionCreater()
    {
        var creater = new GameObject("actionCreater").AddComponent<ActionCreater>();
        creater.transform.SetParent(transform);
        creater.transform.localPosition = new Vector3();
        creater.transform.localRotation = new Quaternion();
        creater.transform.localScale = new Vector3(1, 1, 1);
        acreaterList.Add(creater);
    }
	
	/// <summary>
	/// Entry point for a Level run. The label shows text 349 with the group and one-based level,
	/// for example group 2 and level 0 show "2-1" after the prefix. It then rebuilds the first room
	/// through PlayStartChallenge.
	/// </summary>
	public void StartLevel(int group,int level){
		m_gameGroup = group;
		m_gamelevel = level;
        AutoGameControl.GetIns().uigame.gameLevel.text = TextConfig.GetIns().GetText(349) + m_gameGroup + "-" + (m_gamelevel + 1);
		AutoMapConfig.GetIns().SetGroupLevel(group,level);
		m_gameMode = GameMode.Level;
		StartCoroutine("PlayStartChallenge");
	}
	/// <summary>
	/// Entry point for a Challenge run: it picks a random group from 0 to 3, stores the group and
	/// level in AutoMapConfig, switches to Challenge mode and rebuilds the first room.
	/// </summary>
	public void StartChallenge(int level){
		m_gamelevel = level;
        AutoGameControl.GetIns().uigame.gameLevel.text = TextConfig.GetIns().GetText(349) + (m_gamelevel + 1);
        m_gameGroup = Random.Range(0, 4);
		AutoMapConfig.GetIns().SetGroupLevel(m_gameGroup,level);
		m_gameMode = GameMode.Challenge;
		StartCoroutine("PlayStartChallenge");
	}
    /// <summary>
    /// Public trigger for moving to the next room, or for ending the round if AddRoom finds none.
    /// </summary>
    public void ChangeAction()
    {
		StartCoroutine("ChangeActionCoroutine");
    }
	public void GotoHeadquatersByPos(int pos)
	{
        StartCoroutine("PlayGoToHeadquaters",pos);
	}
	public void GoToHeadquaters()
	{
		StartCoroutine("PlayGoToHeadquaters",0);
	}
	/// <summary>
	/// Sends the hero to the headquarters with position type 1; GoToHeadquaters uses 0.
	/// </summary>
	public void GotoNextLevel()
	{
		StartCoroutine("PlayGoToHeadquaters",1);
	}
}
}
