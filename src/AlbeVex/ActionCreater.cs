/*
 * Builds one room as a child map plus a tree of trigger objects, then drives the room's progress
 * as those triggers are used up. InitWithModule or InitAction attaches a MapModule and creates the
 * "trigger" and "triggerwall" roots. For non-Headquarter maps, ShowActionRoom plays the map's
 * reveal and starts LoadTrigger after the reveal time. LoadTrigger builds end, tutorial, chest,
 * monster and wall triggers, then sets isLoad. After that, Update advances monster levels, shows a
 * guide arrow, shows the clear UI once, and sends ChangeAction to the director when the trigger
 * root has no children left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace AlbeVex
{
    public class ActionCreater : MonoBehaviour
    {
        /// <summary>
        /// The room's map; it is null until InitWithModule or InitAction runs, and most query
        /// methods use it without a null check.
        /// </summary>
        private MapModule actmap;
        private Transform trigger;
        private Transform triggerwall;
        private bool isLoad;
        /// <summary>
        /// Parent for newly built triggers. It starts as the trigger root, and InitEndTrigger moves
        /// it to the end trigger's child, so monster level groups built later nest inside that
        /// child.
        /// </summary>
        private Transform crrectTriiger;
        /// <summary>
        /// Monster level groups in ascending triggerLevel order. Index 0 is the level in play and
        /// is removed once it has no children.
        /// </summary>
        private List<Transform> monsterTriggerList;
        private GameObject arrow ;
        /// <summary>
        /// Seconds counted while no arrow exists; ArrowCheck waits for 3 before spawning one.
        /// </summary>
        private float m_showarrowdelay;
        /// <summary>
        /// End trigger transform, used as the arrow target once no monster levels remain.
        /// </summary>
        private Transform enttrigger;
        /// <summary>
        /// Keeps ClearCheck from showing the clear UI more than once.
        /// </summary>
        private bool hasclear;

        void Awake()
        {
            hasclear = false;
            enttrigger = null;
            arrow = null;
            isLoad = false;
            actmap = null;
            // Created here so InitTriggerTrans can add to it before Update ever runs.
            monsterTriggerList = new List<Transform>();
            monsterTriggerList.Clear();
        }

        /// <summary>
        /// Adopts an existing map: this object first takes the map's pose, then the map is
        /// reparented with its world pose kept, so it does not move. InitMap is called with false.
        /// </summary>
        public void InitWithModule(MapModule md)
        {
            actmap = md;
            transform.position = actmap.transform.position;
            transform.rotation = actmap.transform.rotation;
            actmap.transform.SetParent(transform, true);
            actmap.InitMap(false);
            trigger = new GameObject("trigger").transform;
            trigger.transform.SetParent(transform);
            trigger.transform.localPosition = new Vector3(0, 0, 0);
            trigger.transform.localRotation = new Quaternion(0, 0, 0, 0);
            trigger.transform.localScale = new Vector3(1, 1, 1);
            crrectTriiger = trigger;

            triggerwall = new GameObject("triggerwall").transform;
            triggerwall.transform.SetParent(transform);
            triggerwall.transform.localPosition = new Vector3(0, 0, 0);
            triggerwall.transform.localRotation = new Quaternion(0, 0, 0, 0);
            triggerwall.transform.localScale = new Vector3(1, 1, 1);

        }

		/// <summary>
		/// Test rooms take their prefab from the director's testmodulelist at roominfor.index, and
		/// other rooms come from AutoMapConfig. The instance is set at this object's local origin,
		/// whereas InitWithModule moves this object onto the map instead.
		/// </summary>
		public void InitAction(RoomInfor roominfor,bool withFloor)
		{		
			switch (roominfor.roomtype)
			{
				case RoomType.Test:
					actmap = Instantiate(AutoGameControl.GetIns().actDirector.GetComponent<GameDirector>().testmodulelist[roominfor.index]).GetComponent<MapModule>();
				break;
				default:
					actmap = Instantiate(AutoMapConfig.GetIns().GetRoomObj(roominfor)).GetComponent<MapModule>();
					break;
			}
			actmap.transform.SetParent(transform);
			actmap.transform.localPosition = new Vector3(0, 0, 0);
			actmap.transform.localRotation = new Quaternion(0, 0, 0, 0);
			actmap.transform.localScale = new Vector3(1, 1, 1);
			actmap.InitMap(withFloor);
			trigger = new GameObject("trigger").transform;
			trigger.transform.SetParent(transform);
			trigger.transform.localPosition = new Vector3 (0, 0, 0);
			trigger.transform.localRotation = new Quaternion (0, 0, 0, 0);
			trigger.transform.localScale = new Vector3 (1, 1, 1);
			crrectTriiger = trigger;

			triggerwall = new GameObject("triggerwall").transform;
			triggerwall.transform.SetParent(transform);
			triggerwall.transform.localPosition = new Vector3(0, 0, 0);
			triggerwall.transform.localRotation = new Quaternion(0, 0, 0, 0);
			triggerwall.transform.localScale = new Vector3(1, 1, 1);
		}

        /// <summary>
        /// Does nothing until LoadTrigger sets isLoad. MonsterTriggerUpdate runs first so that
        /// ArrowCheck and ClearCheck see the list after emptied levels are removed.
        /// </summary>
        void Update()
        {
            if (isLoad)
            {
                MonsterTriggerUpdate();
                ArrowCheck();
				ClearCheck();
                if (trigger.childCount == 0)
                {
                    AutoGameControl.GetIns().actDirector.SendMessage("ChangeAction");
                    // Clearing isLoad stops all checks, so ChangeAction is sent only once per
                    // load.
                    isLoad = false;
                }
            }
        }

        /// <summary>
        /// Returns how long the reveal takes. Headquarter maps use their own show and never start
        /// LoadTrigger here. Other maps expand from one show point at the launch position on the
        /// ground (RoundBig, speed 20), and LoadTrigger is started by name with that same time.
        /// </summary>
        public float ShowActionRoom()
        {
            float time = 0;
            if (actmap.GetComponent<Headquarter>()!=null)
            {
                time=actmap.GetComponent<Headquarter>().ShowHeadquarter();
            }
            else
            {
                actmap.SetCubeShowType((int)MapCubeShowType.MCST_MOVE);
                ShowPoint sp = new ShowPoint();
                sp.pos = GetActorLoadPos(0);
                sp.st = MapShowType.RoundBig;
                sp.speed = 20;
                actmap.AddShowPoint(sp);
                time = actmap.ShowMap();
                StartCoroutine("LoadTrigger", time);
            }
          
            return time;
        }

        /// <summary>
        /// Plays the reveal in reverse: RoundSmall at speed 10 from the launch position, then
        /// HideMap. The object is destroyed 3 seconds later so the hide can play. Without a map, it
        /// is destroyed at once.
        /// </summary>
        public void RemoveActionRoom()
        {
            if (actmap != null)
            {
                actmap.ClearShowPointList();
                actmap.SetCubeShowType((int)MapCubeShowType.MCST_MOVE);
                ShowPoint sp = new ShowPoint();
                sp.pos = GetActorLoadPos(0);
                sp.st = MapShowType.RoundSmall;
                sp.speed = 10;
                actmap.AddShowPoint(sp);
                actmap.HideMap();
                Destroy(gameObject, 3);

            }
            else
            {
                Destroy(gameObject);
            }

        }

        /// <summary>
        /// Takes launchPoint's local position, replaces y with height, and maps it through the map
        /// transform. For example, a local position of (4, 0.5, -2) with height 0 becomes map point
        /// (4, 0, -2) in world space. Without a launchPoint, the map center is used.
        /// </summary>
        public Vector3 GetActorLoadPos(float height)
        {
            if (actmap.launchPoint != null)
            {
                Vector3 temp = actmap.launchPoint.localPosition;
                temp.y = height;
                return actmap.transform.TransformPoint(temp);
            }
            return GetMapCenterPos(height);
        }

        /// <summary>
        /// Returns null for maps that have no Headquarter component.
        /// </summary>
        public Headquarter GetHeadquarter()
        {
            if (actmap.GetComponent<Headquarter>() != null)
            {
                return actmap.GetComponent<Headquarter>();
            }
                return null;

        }

        /// <summary>
        /// Non-Headquarter maps ignore type and return the launch position at height 0.
        /// </summary>
        public Vector3 GetHeadquarterLoadPosByType(int type)
        {
            Vector3 temp;
            temp = new Vector3();
            if (actmap.GetComponent<Headquarter>() != null)
            {
                temp = actmap.GetComponent<Headquarter>().GetLoadPosByType(type);
            }
            else {
                temp = GetActorLoadPos(0);
            }

            return temp;

        }

		/// <summary>
		/// Works the same way as GetActorLoadPos, but uses endPoint.
		/// </summary>
		public Vector3 GetActorEndPos(float height)
		{
			if (actmap.endPoint != null)
			{
				Vector3 temp = actmap.endPoint.localPosition;
				temp.y = height;
				return actmap.transform.TransformPoint(temp);
			}
			return GetMapCenterPos(height);
		}

        /// <summary>
        /// Works in the map parent's space: the map's localPosition plus MapRect's center, with the
        /// Rect's x on the x axis and its y on the z axis, and height added to y. For example,
        /// localPosition (10, 0, 5), center (3, 4) and height 1 give (13, 1, 9) before
        /// TransformPoint. This needs the map to have a parent, which both Init methods provide.
        /// </summary>
        public Vector3 GetMapCenterPos(float height)
        {
            Vector3 temp = new Vector3(actmap.transform.localPosition.x + actmap.MapRect.center.x, actmap.transform.localPosition.y + height, actmap.transform.localPosition.z + actmap.MapRect.center.y);
            return actmap.transform.parent.TransformPoint(temp);
        }

        /// <summary>
        /// Starts at the same center point as GetMapCenterPos, then moves to an edge less des
        /// inward: dir 1 is +z, 2 is -z, 3 is -x and 4 is +x. Any other dir leaves the center. For
        /// example, a height of 10, des 2 and dir 1 give center z + 5 - 2 = +3.
        /// </summary>
        public Vector3 GetMapRectPos(float height, float des, int dir)
        {
            Vector3 temp = new Vector3(actmap.transform.localPosition.x + actmap.MapRect.center.x, actmap.transform.localPosition.y + height, actmap.transform.localPosition.z + actmap.MapRect.center.y);
            if (dir == 1)
            {
                temp.z = temp.z + actmap.MapRect.height/2-des;
            }
            else if (dir == 2)
            {
                temp.z = temp.z - actmap.MapRect.height / 2 +des;
            }
            else if (dir == 3)
            {
                temp.x = temp.x - actmap.MapRect.width / 2 +des;
            }
            else if (dir == 4)
            {
                temp.x = temp.x + actmap.MapRect.width / 2 - des;
            }
            return actmap.transform.parent.TransformPoint(temp);
        }

        public Rect GetMapRect()
        {
            return actmap.MapRect;
        }

        /// <summary>
        /// Waits out the reveal. InitEndTrigger must run before InitMonsterTrigger because it
        /// changes crrectTriiger. isLoad is set last so that Update never sees triggers that are
        /// only half built.
        /// </summary>
        private IEnumerator LoadTrigger(float dl)
        {
            yield return new WaitForSeconds(dl);
            InitEndTrigger();
            InitTutorialTrigger();
            InitChestsTrigger();
            InitMonsterTrigger();
            InitWallTrigger();
            isLoad = true;
        }

        public Transform GetCurrectTriigerTrans()
        {
            return crrectTriiger;
        }

        /// <summary>
        /// Places a 3x1x3 box trigger at endPoint on the "Transpoint" layer. It is parented under
        /// the current parent, and that parent then becomes the end trigger's child. The
        /// triggerTurnOn and triggerDestroy values are passed unchanged.
        /// </summary>
        private void InitEndTrigger()
        {
            if (actmap.endPoint != null)
            {
                GameObject etrigger = new GameObject("endTrigger");
                etrigger.layer = LayerMask.NameToLayer("Transpoint");
                etrigger.AddComponent<BoxCollider>().isTrigger = true;
                etrigger.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
                etrigger.GetComponent<BoxCollider>().size = new Vector3(3, 1, 3);
                etrigger.AddComponent<ActionEndTrigger>().acreater = this;
                etrigger.GetComponent<ActionEndTrigger>().triggerTurnOn = 16;
                etrigger.GetComponent<ActionEndTrigger>().triggerDestroy = 148;
                etrigger.transform.SetParent(crrectTriiger);
                etrigger.transform.position = actmap.endPoint.position;
                crrectTriiger = etrigger.GetComponent<ActionEndTrigger>().child;
				enttrigger = etrigger.transform;
            }
            // Headquarter maps also get an empty "endTrigger" object with no components under the
            // current parent, so that parent keeps a child.
            if (actmap.GetComponent<Headquarter>() != null)
            {
                GameObject etrigger = new GameObject("endTrigger");
                etrigger.transform.SetParent(crrectTriiger);
            }
        }

        /// <summary>
        /// Hands this creator to the map's tutorial plane, if the map has one.
        /// </summary>
        public void InitTutorialTrigger()
        {
            TutorialPlane tuto = actmap.GetTutorial();
            if (tuto != null)
            {
                tuto.InitTutorialTrigger(this);
            }
        }

        /// <summary>
        /// For each chest point, spawns the first normal chest prefab under an AutoChest sphere
        /// trigger (radius 2.5, "Trigger" layer). The trigger gives a MiddleChest reward at the
        /// current MonsterLevel.
        /// </summary>
        public void InitChestsTrigger()
        {
            List<ChestPoint> chestlist = actmap.GetChestPointList();
            for (int i = 0; i < chestlist.Count; i++)
            {
                GameObject chest = Instantiate(RewardConfig.GetIns().normalChestList[0]);
                GameObject tgobj = new GameObject("ChestTrigger");
                chest.transform.localPosition=new Vector3(0,0,0);
                tgobj.layer = LayerMask.NameToLayer("Trigger");
                tgobj.AddComponent<SphereCollider>().isTrigger = true;
                tgobj.GetComponent<SphereCollider>().radius = 2.5f;
                tgobj.AddComponent<AutoChest>().chestani = chest.GetComponent<Animator>();
                tgobj.AddComponent<DeadReward>().SetRewardInfor(RewardType.MiddleChest, 0, AutoMapConfig.GetIns().MonsterLevel);
                chest.transform.SetParent(tgobj.GetComponent<AutoChest>().staticObj);
                tgobj.transform.position = chestlist[i].transform.position;
                // Chest triggers hang from this object directly, not from the trigger root, so
                // they do not hold back the childCount check in Update.
                tgobj.transform.SetParent(transform,true);
            }
        }

        /// <summary>
        /// Creates one "trigger&lt;level&gt;" group per distinct triggerLevel, in ascending order,
        /// and only the first group is active. For example, levels {2, 0, 2, -1} give groups
        /// trigger-1 (active), trigger0 and trigger2. Negative levels still get a group, but
        /// InitMonsterTrigger puts their triggers under triggerwall, so that group stays empty.
        /// </summary>
        private void InitTriggerTrans(List<TriggerArea> triggerlist)
        {
            //判断层级
            List<int> layerlevel = new List<int>();
            layerlevel.Clear();
            for (int i = 0; i < triggerlist.Count; i++)
            {
                if (!layerlevel.Contains(triggerlist[i].triggerLevel))
                {
                    layerlevel.Add(triggerlist[i].triggerLevel);
                }
            }
            layerlevel.Sort();
            for (int i = 0; i < layerlevel.Count; i++)
            {
                Transform trg = new GameObject("trigger" + layerlevel[i]).transform;
                trg.transform.SetParent(crrectTriiger);
                trg.transform.localPosition = new Vector3(0, 0, 0);
                trg.transform.localRotation = new Quaternion(0, 0, 0, 0);
                trg.transform.localScale = new Vector3(1, 1, 1);
                if (i > 0)
                {
                    trg.gameObject.SetActive(false);
                }
                monsterTriggerList.Add(trg);
            }
        }

        /// <summary>
        /// Find looks only at direct children of the current parent, using the same name built in
        /// InitTriggerTrans. It returns null if there is no match.
        /// </summary>
        public Transform GetTriggerTransform(int level)
        {
            return crrectTriiger.Find("trigger" + level);
        }

        /// <summary>
        /// Each TriggerArea becomes a box trigger sized by the area and gets a configured
        /// ActionMonsterTrigger. Levels of 0 or more go under their level group, and negative
        /// levels go under triggerwall, outside the trigger root.
        /// </summary>
        private void InitMonsterTrigger()
        {
            List<TriggerArea> triggerlist = actmap.GetTriggerAreaList();
            InitTriggerTrans(triggerlist);
            for (int i = 0; i < triggerlist.Count; i++)
            {
                GameObject mtrigger = new GameObject("monsterTrigger");
                mtrigger.layer = LayerMask.NameToLayer("Trigger");
                mtrigger.AddComponent<BoxCollider>().isTrigger = true;
                mtrigger.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
                mtrigger.GetComponent<BoxCollider>().size = triggerlist[i].GetSize();
                mtrigger.AddComponent<ActionMonsterTrigger>().loadlist.Clear();
                mtrigger.GetComponent<ActionMonsterTrigger>().triggerTurnOn = 9;
                mtrigger.GetComponent<ActionMonsterTrigger>().triggerDestroy = 144;
                mtrigger.GetComponent<ActionMonsterTrigger>().actioncreater = this;
                mtrigger.GetComponent<ActionMonsterTrigger>().launchTrans = triggerlist[i];
                if (triggerlist[i].triggerLevel >= 0)
                {
                    mtrigger.transform.SetParent(GetTriggerTransform(triggerlist[i].triggerLevel));
                }
                else
                {
                    mtrigger.transform.SetParent(triggerwall);
                }
                mtrigger.transform.position = triggerlist[i].transform.position;
                // The area moves under its trigger with its world pose kept. InitMonster runs
                // last, once every field is set.
                triggerlist[i].transform.SetParent(mtrigger.transform, true);
                mtrigger.GetComponent<ActionMonsterTrigger>().InitMonster();
            }
        }

        /// <summary>
        /// Wall triggers live under triggerwall, outside the trigger root, so they never count
        /// toward room completion.
        /// </summary>
        private void InitWallTrigger()
        {
            List<TriggerWall> triggerlist = actmap.GetTriggerWallList();
            for (int i = 0; i < triggerlist.Count; i++)
            {
                GameObject mtrigger = new GameObject("wallTrigger");
                mtrigger.layer = LayerMask.NameToLayer("Trigger");
                mtrigger.AddComponent<BoxCollider>().isTrigger = true;
                mtrigger.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
                mtrigger.GetComponent<BoxCollider>().size = triggerlist[i].GetSize();
                mtrigger.AddComponent<ActionWallTrigger>().triggerwall = triggerlist[i];
                mtrigger.GetComponent<ActionWallTrigger>().triggerTurnOn = 1;
                mtrigger.transform.SetParent(triggerwall);
                mtrigger.transform.position = triggerlist[i].transform.position;
            }
        }

        /// <summary>
        /// Sums over active level groups only. A fully loaded trigger counts the children still
        /// under its child, and a trigger that is still loading counts GetLoadNum instead.
        /// </summary>
        public int GetLastMonsterNumber()
        {
            int num = 0;
            for (int i = 0; i < monsterTriggerList.Count; i++)
            {
                if (monsterTriggerList[i].gameObject.activeInHierarchy)
                {
                    for (int j = 0; j < monsterTriggerList[i].childCount; j++)
                    {
                        if (monsterTriggerList[i].GetChild(j).GetComponent<ActionMonsterTrigger>() != null)
                        {
                            if (monsterTriggerList[i].GetChild(j).GetComponent<ActionMonsterTrigger>().hasLoadAll)
                            {
                                num += monsterTriggerList[i].GetChild(j).GetComponent<ActionMonsterTrigger>().child.childCount;
                            }
                            else
                            {
                                num += monsterTriggerList[i].GetChild(j).GetComponent<ActionMonsterTrigger>().GetLoadNum();
                            }
                        }
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Counts only triggers whose child has any children, and subtracts one for each of them.
        /// For example, a child holding 4 objects adds 3.
        /// </summary>
        public int GetCurrectMonsterNumber()
        {
            int num = 0;
            for (int i = 0; i < monsterTriggerList.Count; i++)
            {
                if (monsterTriggerList[i].gameObject.activeInHierarchy)
                {
                    for (int j = 0; j < monsterTriggerList[i].childCount; j++)
                    {
                        if (monsterTriggerList[i].GetChild(j).GetComponent<ActionMonsterTrigger>() != null
                            && monsterTriggerList[i].GetChild(j).GetComponent<ActionMonsterTrigger>().child.childCount > 0)
                        {
                            num += monsterTriggerList[i].GetChild(j).GetComponent<ActionMonsterTrigger>().child.childCount;
                            num -= 1;
                        }
                    }
                }
            }
            return num;
        }

		/// <summary>
		/// Skipped in Test and Tutorial modes. It fires once the level list is empty, which happens
		/// on the first update if the map had no trigger areas.
		/// </summary>
		private void ClearCheck()
		{
			if (AutoMapConfig.GetIns().GameMode == GameMode.Test || AutoMapConfig.GetIns().GameMode == GameMode.Tutorial)
			{
				return;
			}
			if (monsterTriggerList.Count > 0)
			{
				return;
			}
			if (!hasclear)
			{
				hasclear= true;
				AutoGameControl.GetIns().uigame.ShowClearUI();
			}
		}

        /// <summary>
        /// While no arrow exists, the timer grows each frame. After 3 seconds, an arrow points to
        /// the first trigger of the current level if the hero is outside that trigger's XZ
        /// footprint. If no levels remain, the arrow points to the end trigger instead.
        /// </summary>
        private void ArrowCheck()
        {
            if (arrow == null)
            {
                m_showarrowdelay += Time.deltaTime;
                if (m_showarrowdelay < 3)
                {
                    return;
                }
                if (monsterTriggerList.Count>0)
                {
                    // MonsterTriggerUpdate has already removed empty groups from the front, so the
                    // first group has a child here.
                    Transform maretran = monsterTriggerList[0].GetChild(0);
                    if(maretran!=null)
                    {
                        BoxCollider col = monsterTriggerList[0].GetChild(0).GetComponent<BoxCollider>();
                        if (col != null)
                        {
                            Rect rec = new Rect();
                            // The footprint comes from world position plus the collider's center
                            // and size.
                            rec.x =(maretran.position+ col.center).x-col.size.x/2;
                            rec.y = (maretran.position + col.center).z- col.size.z / 2;
                            rec.width = col.size.x;
                            rec.height = col.size.z;
                            Vector2 heropos;
                            heropos.x = AutoGameControl.GetIns().currectHero.transform.position.x;
                            heropos.y = AutoGameControl.GetIns().currectHero.transform.position.z;
                            if (!rec.Contains(heropos))
                            {
                                // The arrow distance is the larger half-extent. For example, a
                                // size of (6, 1, 10) gives 5.
                                float dis = rec.width/2;
                                if (dis < rec.height / 2) { dis = rec.height / 2; }
                                arrow = Instantiate(AutoMapConfig.GetIns().targetArrow);
                                arrow.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform,maretran, dis);
                                m_showarrowdelay = 0;
                            }
                        }
                    }
                }
                else if (enttrigger != null)
                {
                    arrow = Instantiate(AutoMapConfig.GetIns().targetArrow);
                    arrow.GetComponent<TargetArrow>().SetArrow(AutoGameControl.GetIns().currectHero.transform, enttrigger, 3);
                    m_showarrowdelay = 0;
                }
            }
            else
            {
                // Held at zero while an arrow exists, so the 3-second wait starts over once the
                // arrow is gone.
                m_showarrowdelay = 0;
            }

        }

        /// <summary>
        /// Once fewer than 2 monsters remain in active groups, the next level is switched on early.
        /// Groups at the front with no children are then destroyed and dropped, and each drop
        /// activates the new front. The loop clears several empty groups in one frame, because
        /// removal from the list is immediate even though Destroy is deferred.
        /// </summary>
        private void MonsterTriggerUpdate()
        {
            if (GetLastMonsterNumber() < 2 && monsterTriggerList.Count > 1)
            {
                monsterTriggerList[1].gameObject.SetActive(true);
            }
            while (monsterTriggerList.Count > 0)
            {
                if (monsterTriggerList[0].childCount == 0)
                {
                    Destroy(monsterTriggerList[0].gameObject);
                    monsterTriggerList.RemoveAt(0);
                    if (monsterTriggerList.Count > 0)
                    {
                        monsterTriggerList[0].gameObject.SetActive(true);
                    }
                }
                else { break; }
            }
        }
    }
}
