/*
 * Builds a level when the scene loads, using the settings in AutoMapConfig. ActionPath lays out
 * rectangular actions on a cell grid. This component then creates one MapGird cell per unit
 * square, places each action's layer-0 and layer-1 tile prefabs, spawns the hero at the start
 * action, and wraps the actions in nested trigger volumes for rooms, tutorial steps, shops,
 * mini-games, roulette, lottery, bosses and monster waves. Awake runs these steps in a fixed order
 * because each one needs the state left by the one before: the layout sets the map size, the grid
 * needs that size, and the triggers need both the cells and the triggerPare that InitAllAction
 * gives every action. The cell grid, the action layout and the list of monster triggers stay as
 * shared state, which the query methods (cells in an action, cells around a position, triggers by
 * name) read during play.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AlbeVex
{
    /// <summary>
    /// Awake writes this component and its UI, camera and loot references into the AutoGameControl
    /// singleton, so with several instances the one whose Awake runs last is the one held there.
    /// </summary>
    public class AutoMapCreater : MonoBehaviour {

        public UIGamePlay uigame;
        public VirtualCamera herocamera;
        public PathManagerComponent pathManager;
        public HeroLoader heroLoader;
        /// <summary>
        /// Parent of every cell object created in InitMapGird.
        /// </summary>
        public Transform mapGird;
        /// <summary>
        /// Parent of the room triggers made by InitAllAction; every other action-level trigger that
        /// uses triggerPare ends up nested somewhere beneath these.
        /// </summary>
        public Transform trigger;
        /// <summary>
        /// Parent of the boundary cubes and of any tile prefab without a Collider; such tiles are
        /// kept off the cell so they do not add to the cell's childCount.
        /// </summary>
        public Transform enclosing;
        /// <summary>
        /// Cell prefab; it must carry a MapGird component, because InitMapGird reads it with
        /// GetComponent for every cell.
        /// </summary>
        public GameObject gird;
        public Transform loottrans;
        /// <summary>
        /// Instantiated as a child of the end-of-level trigger, at its local origin.
        /// </summary>
        public GameObject endPointEffect;

        [HideInInspector]
        public AutoMapConfig config;
        /// <summary>
        /// Map size in cells along world x and z, computed in InitActionInfor; GetRoundGrid and
        /// GetGirdListByPos bounds-check indices against these two values.
        /// </summary>
        int m_mapWidth;
        int m_mapHeigth;

        /// <summary>
        /// Cells indexed [x][z]: the cell at indices i, j sits at world (i + 0.5, 0, j + 0.5), so
        /// flooring a world x or z gives back its index.
        /// </summary>
        List<List<MapGird>> m_mapGirdList;
        /// <summary>
        /// Holds the monster triggers from InitBossTrigger and InitMonsterTrigger, all named
        /// monsterTrigger; the name and position lookups search only this list.
        /// </summary>
        List<GameObject> m_triggerlist;
        /// <summary>
        /// Layout of all actions: their rects in map cells, their types and the current triggerPare
        /// of each.
        /// </summary>
        ActionPath m_actionList;
        // Use this for initialization
        void Awake()
        {
            // AutoGameControl is filled first because the trigger setup below reads uigame through
            // it, in InitTutorialTrigger and InitGameEndTrigger.
            AutoGameControl.GetIns().uigame = uigame;
            AutoGameControl.GetIns().heroCamera = herocamera;
            AutoGameControl.GetIns().mapcreater = this;
            AutoGameControl.GetIns().lootTrans = loottrans;
            // The level config is reset before the layout is generated from it in InitActionInfor.
            config = AutoMapConfig.GetIns();
            config.ResetLevelConfig();

            // Must exist before InitTirgger runs, since every monster trigger is appended to it.
            m_triggerlist = new List<GameObject>();
            m_triggerlist.Clear();
            // Order matters: InitActionInfor sets the layout and map size, LoadActor needs the
            // start action, InitMapGird needs the size, and InitTirgger needs both the cells and
            // the actions.
            InitActionInfor();
            LoadActor();
            InitMapGird();
            InitTirgger();
        }

        // Use this for initialization
        void Start()
        {
          
        }
        // Update is called once per frame
        void Update()
        {

        }

        public void LoadActor()
        {
            Vector3 start_pos = new Vector3();
            // The action rect's x maps to world x and its y to world z, so the hero spawns at
            // height 0 at the start action's centre; a rect at (0, 0) sized 15 × 15 puts it at
            // (7.5, 0, 7.5).
            start_pos.x = m_actionList.GetStartAction().rect.center.x;
            start_pos.z = m_actionList.GetStartAction().rect.center.y;
            HeroLoader createhero = Instantiate(heroLoader,start_pos,new Quaternion());

            // The hero object comes from the spawned loader; its Hero component becomes the
            // current hero, and the UI is bound to the same object.
            AutoGameControl.GetIns().currectHero = createhero.hero.GetComponent<Hero>();
            uigame.SetHero(createhero.hero);
        }

        /// <summary>
        /// Builds a two-high wall of Enclos cubes just outside the grid. The first loop covers the
        /// rows in front of and behind the map along x, the second covers the columns left and
        /// right along z, corners included. Each wall position gets one cube at y -0.5 and one at y
        /// 0.5.
        /// </summary>
        public void InitMapEnclosing()
        {
            // For a 30 × 30 map this loop places 30 × 4 = 120 cubes, at z -0.5 and z 30.5.
            for(int i=0;i<m_mapWidth;i++)
            { 
                GameObject down = Instantiate(config.cubeConfig.Enclos);
                down.transform.SetParent(enclosing);
                down.transform.position = new Vector3(0.5f + i, -0.5f, -0.5f);

                down = Instantiate(config.cubeConfig.Enclos);
                down.transform.SetParent(enclosing);
                down.transform.position = new Vector3(0.5f + i, 0.5f, -0.5f);

                down = Instantiate(config.cubeConfig.Enclos);
                down.transform.SetParent(enclosing);
                down.transform.position = new Vector3(0.5f + i, -0.5f, 0.5f + m_mapHeigth);

                down = Instantiate(config.cubeConfig.Enclos);
                down.transform.SetParent(enclosing);
                down.transform.position = new Vector3(0.5f + i, 0.5f, 0.5f + m_mapHeigth);
            }
            // Running up to height + 1 spans z from -0.5 to height + 0.5, which fills the four
            // corners the first loop leaves open; for a 30 × 30 map that is 32 × 4 = 128 cubes,
            // 248 in all.
            for(int i=0;i<m_mapHeigth+2;i++)
            {
                GameObject down = Instantiate(config.cubeConfig.Enclos);
                down.transform.SetParent(enclosing);
                down.transform.position = new Vector3(-0.5f, -0.5f, -0.5f+i);

                down = Instantiate(config.cubeConfig.Enclos);
                down.transform.SetParent(enclosing);
                down.transform.position = new Vector3(-0.5f, 0.5f, -0.5f + i);

                down = Instantiate(config.cubeConfig.Enclos);
                down.transform.SetParent(enclosing);
                down.transform.position = new Vector3(0.5f+m_mapWidth, -0.5f, -0.5f + i);

                down = Instantiate(config.cubeConfig.Enclos);
                down.transform.SetParent(enclosing);
                down.transform.position = new Vector3(0.5f+m_mapWidth, 0.5f, -0.5f + i);

            }
        }
        public void InitActionInfor()
        {
            // A new ActionPath replaces the previous one, so calling this again discards the
            // earlier layout and size.
            m_actionList = new ActionPath();
            m_actionList.ResetActionInfor(config);
            // Map size in cells is the ActionPath's width and height times the config's action
            // size; for example 4 × 15 gives a map 60 cells wide. Every later step indexes cells
            // inside this range.
            m_mapWidth = m_actionList.GetActionWidth()*config.GetActionSize();
            m_mapHeigth = m_actionList.GetActionHigh()*config.GetActionSize();
        }
        /// <summary>
        /// Creates the cell grid first, then fills it with each action's tile prefabs on two
        /// layers: layer 0 half a cell below the cell and layer 1 half a cell above it.
        /// </summary>
        public void InitMapGird()
        {
            m_mapGirdList = new List<List<MapGird>>();
            m_mapGirdList.Clear();
            // The outer index is x and the inner index is z, matching m_mapGirdList[x][z]. Each
            // cell stores its own indices so that code holding a cell can find its place in the
            // list.
            for (int i = 0; i < m_mapWidth; i++)
            {
                List<MapGird> list = new List<MapGird>();
                list.Clear();
                for (int j = 0; j < m_mapHeigth; j++)
                {
                    GameObject obj= Instantiate(gird);
                    obj.GetComponent<MapGird>().autoCubeConfig = config.cubeConfig;
                    obj.GetComponent<MapGird>().wIndex = i;
                    obj.GetComponent<MapGird>().hIndex = j;

                    obj.transform.SetParent(mapGird);
                    // Cell centres sit on half-unit positions; cell (0, 0) spans world x 0 to 1
                    // and z 0 to 1.
                    obj.transform.position = new Vector3(i + 0.5f, 0, j + 0.5f);
                    list.Add(obj.GetComponent<MapGird>());
                }
                m_mapGirdList.Add(list);
            }
            // Each action's rect is in map cells. Local cell (m, n) maps to map cell (rect.x + m,
            // rect.y + n), so every rect must lie inside the grid for the index lookup to succeed.
            List<ActionInforBase> action_list = m_actionList.GetActionList();
            foreach (var item in action_list)
            {
                int wcount = (int)item.rect.width;
                int hcount = (int)item.rect.height;
                for (int m = 0; m < item.rect.width; m++)
                {
                    for (int n = 0; n < item.rect.height; n++)
                    {
                        int wvalue = (int)item.rect.x + m;
                        int hvalue = (int)item.rect.y + n;
                        // GetGridCube(layer, m, n) returns null where the action has no tile, and
                        // that cell is left bare on that layer.
                        GirdCubeInfor initcube = item.GetGridCube(0, m, n);
                        if (initcube != null)
                        {
                            GameObject gridobj = Instantiate(initcube.cubeobj);

                            // Tiles without a Collider go under enclosing at the cell's world
                            // position and are named empty. Tiles with a Collider are parented to
                            // the cell and named after their layer. Only the latter raise the
                            // cell's childCount, which InitTutorialTrigger tests.
                            if (gridobj.GetComponent<Collider>() == null)
                            {
                                gridobj.name = "empty";
                                gridobj.transform.SetParent(enclosing);
                                gridobj.transform.position = m_mapGirdList[wvalue][hvalue].transform.position + new Vector3(0, -0.5f, 0);
                            }
                            else
                            {
                                gridobj.name = "0";
                                gridobj.transform.SetParent(m_mapGirdList[wvalue][hvalue].transform);
                                gridobj.transform.localPosition = new Vector3(0, -0.5f, 0);
                            }
                            // Rotation is set after parenting, so it is relative to the cell or to
                            // enclosing, whichever became the parent.
                            gridobj.transform.localRotation = Quaternion.Euler(0, initcube.rotatey, 0);
                        }

                        // Layer 1 follows the same rules, placed at +0.5 and named 1.
                        initcube = item.GetGridCube(1, m, n);
                        if (initcube != null)
                        {
                            GameObject gridobj = Instantiate(initcube.cubeobj);
                            if (gridobj.GetComponent<Collider>() == null)
                            {
                                gridobj.name = "empty";
                                gridobj.transform.SetParent(enclosing);
                                gridobj.transform.position = m_mapGirdList[wvalue][hvalue].transform.position + new Vector3(0, 0.5f, 0);
                            }
                            else
                            {
                                gridobj.name = "1";
                                gridobj.transform.SetParent(m_mapGirdList[wvalue][hvalue].transform);
                                gridobj.transform.localPosition = new Vector3(0, 0.5f, 0);
                            }
                            gridobj.transform.localRotation = Quaternion.Euler(0, initcube.rotatey, 0);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// InitAllAction must run first. It gives each action its room trigger and sets
        /// triggerPare, which the later steps parent to and, for some trigger kinds, replace with
        /// their own child.
        /// </summary>
        public void InitTirgger()
        {
            InitAllAction();
            InitGameEndTrigger(m_actionList.GetEndAction());
            InitTutorialTrigger();

            // The monster action list is built before the other triggers are added, and only the
            // final call uses it.
            List<ActionInforBase> shortaction = m_actionList.ShortActionListByCross(1, (int)ActionType.Action);
            InitRouletteTrigger();
            InitLotteryTrigger();
            InitShopTigger();
            InitLightCubeTrigger();
            InitPushCubeTrigger();
            InitChestsTrigger();
            InitBossTrigger();
            // Monster triggers go last, nested under each listed action's current triggerPare.
            InitMonsterTrigger(shortaction);
        }

        /// <summary>
        /// Runs only on tutorial step 0. It hides the joysticks, skill bars and swap button, then
        /// builds tutorial triggers on the first Start, Road, Tutorial and End actions. Each list
        /// is read at index 0, so the layout must hold at least one action of each of those types.
        /// </summary>
        public void InitTutorialTrigger()
        {
            if(GameManager.GetGameManager().GetTutoriolStep()!=0)
            {
                return;
            }
            AutoGameControl.GetIns().uigame.virualjoy.leftJoy.gameObject.SetActive(false);
            AutoGameControl.GetIns().uigame.virualjoy.rightJoy.gameObject.SetActive(false);
            AutoGameControl.GetIns().uigame.skillBar1.gameObject.SetActive(false);
            AutoGameControl.GetIns().uigame.skillbar2.gameObject.SetActive(false);
            AutoGameControl.GetIns().uigame.skillbar3.gameObject.SetActive(false);
            AutoGameControl.GetIns().uigame.swapBtn.gameObject.SetActive(false);

            // The Move step covers the start action's plane minus one cell; a 13 × 13 plane gives
            // a 12 × 12 box.
            List<ActionInforBase> actionlist = m_actionList.GetActionList(15, (int)ActionType.Start);
            GameObject tgg = new GameObject("tutorialTrigger");
            tgg.layer = LayerMask.NameToLayer("Trigger");
            tgg.AddComponent<BoxCollider>().isTrigger = true;
            tgg.GetComponent<BoxCollider>().center = new Vector3();
            tgg.GetComponent<BoxCollider>().size = new Vector3(actionlist[0].planeRect.width - 1, 1, actionlist[0].planeRect.height - 1);
            tgg.transform.position = new Vector3(actionlist[0].rect.center.x, 0, actionlist[0].rect.center.y);

            tgg.AddComponent<AutoTutorialTrigger>().tstep = TutorialStep.Move;
            tgg.GetComponent<AutoTutorialTrigger>().triggerTurnOn = 1;
            tgg.GetComponent<AutoTutorialTrigger>().triggerTurnOff = 130;
            // Parenting under triggerPare and then replacing triggerPare with this trigger's child
            // nests any later trigger for the same action one level deeper.
            tgg.transform.SetParent(actionlist[0].triggerPare);
            actionlist[0].triggerPare = tgg.GetComponent<AutoTutorialTrigger>().child;
            actionlist.Clear();

            //swap gun
            actionlist = m_actionList.GetActionList(15, (int)ActionType.Road);
            // The LootGun step uses a fixed 2 × 2 box at the first Road action's centre.
            tgg = new GameObject("tutorialTrigger");
            tgg.layer = LayerMask.NameToLayer("Trigger");
            tgg.AddComponent<BoxCollider>().isTrigger = true;
            tgg.GetComponent<BoxCollider>().center = new Vector3();
            tgg.GetComponent<BoxCollider>().size = new Vector3(2, 1, 2);
            tgg.transform.position = new Vector3(actionlist[0].rect.center.x, 0, actionlist[0].rect.center.y);

            tgg.AddComponent<AutoTutorialTrigger>().tstep = TutorialStep.LootGun;
            tgg.GetComponent<AutoTutorialTrigger>().triggerTurnOn = 1;
            tgg.GetComponent<AutoTutorialTrigger>().triggerTurnOff = 130;
            tgg.transform.SetParent(actionlist[0].triggerPare);
            actionlist[0].triggerPare = tgg.GetComponent<AutoTutorialTrigger>().child;
            actionlist.Clear();

            // swap skill

            actionlist = m_actionList.GetActionList(15,(int)ActionType.Tutorial);
            
            // The Tutorial action gets the same action trigger as monster actions, with its child
            // set inactive; the Skill2 and Shoot triggers that follow are nested beneath that
            // inactive child.
            GameObject ag = new GameObject("actionTrigger");
            ag.layer = LayerMask.NameToLayer("Trigger");
            ag.AddComponent<BoxCollider>().isTrigger = true;
            ag.GetComponent<BoxCollider>().center = new Vector3();
            // Shrinking the box by 3 keeps it off the outer cells of the action; a 15 × 15 rect
            // gives a 12 × 12 box.
            ag.GetComponent<BoxCollider>().size = new Vector3(actionlist[0].rect.width - 3, 1, actionlist[0].rect.height - 3);
            ag.transform.position = new Vector3(actionlist[0].rect.center.x, 0, actionlist[0].rect.center.y);

            ag.AddComponent<AutoActionTrigger>().actioninfor = actionlist[0];
            ag.GetComponent<AutoActionTrigger>().autoMap = this;
            ag.transform.SetParent(actionlist[0].triggerPare);
            actionlist[0].triggerPare = ag.GetComponent<AutoActionTrigger>().child;
            ag.GetComponent<AutoActionTrigger>().child.gameObject.SetActive(false);
            
            tgg = new GameObject("tutorialTrigger");
            tgg.layer = LayerMask.NameToLayer("Trigger");
            tgg.AddComponent<BoxCollider>().isTrigger = true;
            tgg.GetComponent<BoxCollider>().center = new Vector3();
            // Skill2 and Shoot both use the plane shrunk by 5 and are chained, so Shoot sits under
            // Skill2's child.
            tgg.GetComponent<BoxCollider>().size = new Vector3(actionlist[0].planeRect.width-5, 1,actionlist[0].planeRect.height-5);
            tgg.transform.position = new Vector3(actionlist[0].rect.center.x, 0,actionlist[0].rect.center.y);
            tgg.AddComponent<AutoTutorialTrigger>().tstep = TutorialStep.Skill2;
            tgg.GetComponent<AutoTutorialTrigger>().triggerTurnOn = 17;
            tgg.transform.SetParent(actionlist[0].triggerPare);
            actionlist[0].triggerPare = tgg.GetComponent<AutoTutorialTrigger>().child;
            tgg = new GameObject("tutorialTrigger");
            tgg.layer = LayerMask.NameToLayer("Trigger");
            tgg.AddComponent<BoxCollider>().isTrigger = true;
            tgg.GetComponent<BoxCollider>().center = new Vector3();
            tgg.GetComponent<BoxCollider>().size = new Vector3(actionlist[0].planeRect.width-5, 1,actionlist[0].planeRect.height-5);
            tgg.transform.position = new Vector3(actionlist[0].rect.center.x,0,actionlist[0].rect.center.y);
            tgg.AddComponent<AutoTutorialTrigger>().tstep = TutorialStep.Shoot;
            tgg.GetComponent<AutoTutorialTrigger>().triggerTurnOn = 17;
            tgg.transform.SetParent(actionlist[0].triggerPare);
            actionlist[0].triggerPare = tgg.GetComponent<AutoTutorialTrigger>().child;


            // The Skill step covers the End action's rect minus one cell.
            actionlist = m_actionList.GetActionList(15, (int)ActionType.End);
            tgg = new GameObject("tutorialTrigger");
            tgg.layer = LayerMask.NameToLayer("Trigger");
            tgg.AddComponent<BoxCollider>().isTrigger = true;
            tgg.GetComponent<BoxCollider>().center = new Vector3();
            tgg.GetComponent<BoxCollider>().size = new Vector3(actionlist[0].rect.width - 1, 1, actionlist[0].rect.height - 1);
            tgg.transform.position = new Vector3(actionlist[0].rect.center.x, 0, actionlist[0].rect.center.y);
            tgg.AddComponent<AutoTutorialTrigger>().tstep = TutorialStep.Skill;
            tgg.GetComponent<AutoTutorialTrigger>().triggerTurnOn = 1;
            tgg.GetComponent<AutoTutorialTrigger>().triggerTurnOff = 130;
            tgg.transform.SetParent(actionlist[0].triggerPare);

            // Takes the ring of cells exactly 6 away from the End action's centre and puts
            // dynamaicList entry 3 above each cell that has a tile parented to it. A ring that
            // lies fully inside the map has 13 × 13 − 11 × 11 = 48 cells.
            List<MapGird> girdlist = GetGirdRoundByPos(new Vector3(actionlist[0].rect.center.x, 0, actionlist[0].rect.center.y), 6);
            for(int i=0;i<girdlist.Count;i++)

            {
                if(girdlist[i].transform.childCount>0)
                {
                    GameObject treedyna = Instantiate(DynamicConfig.GetIns().dynamaicList[3]);
                    treedyna.transform.SetParent(girdlist[i].transform);
                    treedyna.transform.position = girdlist[i].transform.position+new Vector3(0,0.5f,0);
                }
            }
        }
        /// <summary>
        /// Creates one room trigger for each action returned for ActionType.All, each under the
        /// trigger root. It sets that action's triggerPare to the trigger's child, which starts the
        /// action's nesting chain.
        /// </summary>
        public void InitAllAction()
        {
            List<ActionInforBase> roomlist = m_actionList.GetActionList(15, (int)ActionType.All);
            for (int i = 0; i < roomlist.Count; i++)
            {
                GameObject ag = new GameObject("roomTrigger");
                ag.layer = LayerMask.NameToLayer("Trigger");
                ag.AddComponent<BoxCollider>().isTrigger = true;
                ag.GetComponent<BoxCollider>().center = new Vector3();
                // The box spans the plane minus one cell and is centred on the rect centre.
                ag.GetComponent<BoxCollider>().size = new Vector3(roomlist[i].planeRect.width - 1, 1, roomlist[i].planeRect.height - 1);
                ag.transform.position = new Vector3(roomlist[i].rect.center.x, 0, roomlist[i].rect.center.y);

                ag.AddComponent<AutoRoomTrigger>().actioninfor = roomlist[i];
                ag.transform.SetParent(trigger);
                roomlist[i].triggerPare = ag.GetComponent<AutoRoomTrigger>().child;
            }
        }

        /// <summary>
        /// For each action, scatters 0 to 9 random dynamic objects over its state-1 cells,
        /// nearest-first list but random picks. Each used cell is removed from the list, so no two
        /// objects share a cell. Objects are recorded in dynamicObject, which later
        /// GetGirdListInAction calls use to skip those cells.
        /// </summary>
        public void InitPlaneTrigger(List<ActionInforBase> actionlist)
        {
            for (int i=0;i<actionlist.Count;i++)
            {
               List<MapGird> girdlist= GetGirdListInAction(actionlist[i], 1,ActionArea.Center);
                int dynmaicNumber = Random.Range(0, 10);
                for (int j=0;j< dynmaicNumber;j++)
                {
                    int index = Random.Range(0, DynamicConfig.GetIns().dynamaicList.Length);
                    GameObject obj = Instantiate(DynamicConfig.GetIns().dynamaicList[index]);
                    int rndindex = Random.Range(0, girdlist.Count);

                    obj.transform.position = girdlist[rndindex].transform.position;
                    actionlist[i].dynamicObject.Add(obj);
                    // worldPositionStays is true, so the cell-centre position set just above is
                    // kept.
                    obj.transform.SetParent(girdlist[rndindex].transform, true);
                    girdlist.RemoveAt(rndindex);
                }


            }
        }

        /// <summary>
        /// Places a 3 × 3 end-of-level trigger at the end action's centre, with the end effect as a
        /// child. It is not nested under the action's triggerPare.
        /// </summary>
        public void InitGameEndTrigger(ActionInforBase actend)
        {
            GameObject bg=new GameObject("EndLevel");
            bg.layer = LayerMask.NameToLayer("Trigger");
            bg.AddComponent<BoxCollider>().isTrigger = true;
            bg.GetComponent<BoxCollider>().center = new Vector3();
            bg.GetComponent<BoxCollider>().size = new Vector3(3, 1, 3);
            bg.AddComponent<AutoEndLevel>().uigame = AutoGameControl.GetIns().uigame;
            bg.transform.position = new Vector3(actend.rect.center.x, 0, actend.rect.center.y);
            GameObject endef=Instantiate(endPointEffect);
            endef.transform.SetParent(bg.transform);
            endef.transform.localPosition = new Vector3();
            endef.transform.localRotation=new Quaternion();
        }

        /// <summary>
        /// For each boss action, first adds an action trigger shrunk by 4 cells whose child starts
        /// inactive. It then adds a full-rect monster trigger nested under that child, holding a
        /// single boss monster.
        /// </summary>
        public void InitBossTrigger()
        {
            List<ActionInforBase> bossactionlist= m_actionList.GetActionList(15, (int)ActionType.Boss);
            
            for (int i = 0;i< bossactionlist.Count;i++)
            {
                GameObject ag = new GameObject("actionTrigger");
                ag.layer = LayerMask.NameToLayer("Trigger");
                ag.AddComponent<BoxCollider>().isTrigger = true;
                ag.GetComponent<BoxCollider>().center = new Vector3();
                // A 15 × 15 rect gives an 11 × 11 box.
                ag.GetComponent<BoxCollider>().size = new Vector3(bossactionlist[i].rect.width - 4, 1, bossactionlist[i].rect.height-4);
                ag.transform.position = new Vector3(bossactionlist[i].rect.center.x, 0, bossactionlist[i].rect.center.y);

                ag.AddComponent<AutoActionTrigger>().actioninfor = bossactionlist[i];
                ag.GetComponent<AutoActionTrigger>().autoMap = this;
                ag.transform.SetParent(bossactionlist[i].triggerPare);
                bossactionlist[i].triggerPare = ag.GetComponent<AutoActionTrigger>().child;
                ag.GetComponent<AutoActionTrigger>().child.gameObject.SetActive(false);
            }

            for (int j = 0; j < bossactionlist.Count; j++)
            {
                GameObject mgg = new GameObject("monsterTrigger");
                mgg.layer = LayerMask.NameToLayer("Trigger");
                mgg.AddComponent<BoxCollider>().isTrigger = true;
                mgg.GetComponent<BoxCollider>().center = new Vector3();
                mgg.GetComponent<BoxCollider>().size = new Vector3(bossactionlist[j].rect.width, 1, bossactionlist[j].rect.height);
                mgg.AddComponent<AutoMonsterTrigger>().loadlist.Clear();
                mgg.GetComponent<AutoMonsterTrigger>().triggerTurnOn = 9;
                mgg.GetComponent<AutoMonsterTrigger>().triggerDestroy = 144;
                mgg.GetComponent<AutoMonsterTrigger>().mapCreater = this;
                mgg.GetComponent<AutoMonsterTrigger>().actinfor = bossactionlist[j];

                mgg.GetComponent<AutoMonsterTrigger>().triggerPosType = MonsterTriggerPosType.Center;
                mgg.transform.SetParent(bossactionlist[j].triggerPare);
                // The action's triggerPare becomes this trigger's hold, so anything added later
                // for the action nests under it.
                bossactionlist[j].triggerPare = mgg.GetComponent<AutoMonsterTrigger>().hold;
                mgg.transform.position = new Vector3(bossactionlist[j].rect.center.x, 0, bossactionlist[j].rect.center.y);

                MonsterLoadInofr bossinfo = new MonsterLoadInofr();

                // The j-th boss action uses the j-th config monster; past the end of the list a
                // random one is used. With two monsters, a third boss action draws index 0 or 1.
                int index = j;
                if (index>=config.MonsterList.Count)
                {
                    index =Random.Range(0, config.MonsterList.Count);
                }
                bossinfo.monster = config.MonsterList[index];
                bossinfo.level = config.MonsterLevel;
                bossinfo.number = 1;
                bossinfo.rewardtype = RewardType.NormalMonster;


                mgg.GetComponent<AutoMonsterTrigger>().loadlist.Add(bossinfo);
                // Registering the trigger makes it findable by GetGameTriggerObj and
                // GetActionListByGameObjectName.
                m_triggerlist.Add(mgg);
                // Adding it to dynamicObject also makes GetGirdListInAction drop the cell under
                // the action centre, where this trigger sits.
                bossactionlist[j].dynamicObject.Add(mgg);
            }

        }

        /// <summary>
        /// Shop, light cube, push cube, roulette and lottery triggers share a pattern. Each is a
        /// trigger at the action centre, parented to triggerPare without replacing it, so none of
        /// them nest later triggers.
        /// </summary>
        public void InitShopTigger()
        {
            List<ActionInforBase> shoplist= m_actionList.GetActionList(15, (int)ActionType.Shop);
            for (int i=0;i< shoplist.Count;i++)
            {
                GameObject ag = new GameObject("ShopRoom");
                ag.layer = LayerMask.NameToLayer("Trigger");
                ag.AddComponent<BoxCollider>().isTrigger = true;
                ag.GetComponent<BoxCollider>().center = new Vector3();
                // The shop box covers the whole plane.
                ag.GetComponent<BoxCollider>().size = new Vector3(shoplist[i].planeRect.width, 1, shoplist[i].planeRect.height);
                
                ag.AddComponent<AutoShopTrigger>().actioninfor = shoplist[i];
                ag.GetComponent<AutoShopTrigger>().mapcreater = this;
                // SetParent keeps the world position and the position is then set directly, so the
                // trigger ends up at the action centre either way.
                ag.transform.SetParent(shoplist[i].triggerPare,true);
                ag.transform.position = new Vector3(shoplist[i].rect.center.x, 0, shoplist[i].rect.center.y);
            }
        }
        public void InitLightCubeTrigger()
        {
            List<ActionInforBase> lightcubelist = m_actionList.GetActionList(15, (int)ActionType.LightCube);
            for (int i = 0; i < lightcubelist.Count; i++)
            {
                GameObject ag = new GameObject("LightCubeRoom");
                ag.layer = LayerMask.NameToLayer("Trigger");
                ag.AddComponent<BoxCollider>().isTrigger = true;
                ag.GetComponent<BoxCollider>().center = new Vector3();
                ag.GetComponent<BoxCollider>().size = new Vector3(lightcubelist[i].planeRect.width, 1, lightcubelist[i].planeRect.height);

                ag.AddComponent<AutoLightCubeTrigger>().action = lightcubelist[i];
                ag.GetComponent<AutoLightCubeTrigger>().mapcreater = this;
                ag.transform.SetParent(lightcubelist[i].triggerPare, true);
                ag.transform.position = new Vector3(lightcubelist[i].rect.center.x, 0, lightcubelist[i].rect.center.y);
                // Light cube rooms also carry a mini-game DeadReward at the config's monster
                // level.
                ag.AddComponent<DeadReward>().SetRewardInfor(RewardType.MiniGame, 0, AutoMapConfig.GetIns().MonsterLevel);
            }
        }
        public void InitPushCubeTrigger()
        {
            List<ActionInforBase> pushcubelist = m_actionList.GetActionList(15, 256);
            for (int i = 0; i < pushcubelist.Count; i++)
            {
                GameObject ag = new GameObject("PushCubeRoom");
                ag.layer = LayerMask.NameToLayer("Trigger");
                ag.AddComponent<BoxCollider>().isTrigger = true;
                ag.GetComponent<BoxCollider>().center = new Vector3();
                ag.GetComponent<BoxCollider>().size = new Vector3(pushcubelist[i].planeRect.width, 1, pushcubelist[i].planeRect.height);

                ag.AddComponent<AutoPushCubeTrigger>().actioninfor = pushcubelist[i];
                ag.GetComponent<AutoPushCubeTrigger>().mapcreater = this;
                ag.transform.SetParent(pushcubelist[i].triggerPare, true);
                ag.transform.position = new Vector3(pushcubelist[i].rect.center.x, 0, pushcubelist[i].rect.center.y);
                // Push cube rooms get the same mini-game reward as light cube rooms.
                ag.AddComponent<DeadReward>().SetRewardInfor(RewardType.MiniGame, 0, AutoMapConfig.GetIns().MonsterLevel);
            }
        }

        public void InitRouletteTrigger()
        {
            List<ActionInforBase> roulettelist = m_actionList.GetActionList(15,(int)ActionType.Roulette);
            for (int i = 0; i < roulettelist.Count; i++)
            {
                GameObject ag = new GameObject("RouletteRoom");
                ag.layer = LayerMask.NameToLayer("Trigger");
                ag.AddComponent<BoxCollider>().isTrigger = true;
                ag.GetComponent<BoxCollider>().center = new Vector3();
                // Roulette and lottery triggers use a fixed 3 × 3 box at the centre instead of the
                // plane size.
                ag.GetComponent<BoxCollider>().size = new Vector3(3, 1, 3);
                
                ag.AddComponent<AutoRouletteTrigger>().actionInfor = roulettelist[i];
                ag.GetComponent<AutoRouletteTrigger>().mapcreater = this;
                ag.transform.SetParent(roulettelist[i].triggerPare,true);
                ag.transform.position = new Vector3(roulettelist[i].rect.center.x, 0, roulettelist[i].rect.center.y);
                // LoadLotteryItem runs after the trigger has been parented and positioned.
                ag.GetComponent<AutoRouletteTrigger>().LoadLotteryItem();
            }
        }

        public void InitLotteryTrigger()
        {
            List<ActionInforBase> lotterylist = m_actionList.GetActionList(15,(int)ActionType.Lottery);
            for (int i = 0; i < lotterylist.Count; i++)
            {
                GameObject ag = new GameObject("LotteryRoom");
                ag.layer = LayerMask.NameToLayer("Trigger");
                ag.AddComponent<BoxCollider>().isTrigger = true;
                ag.GetComponent<BoxCollider>().center = new Vector3();
                ag.GetComponent<BoxCollider>().size = new Vector3(3, 1, 3);
                ag.AddComponent<AutoLotteryTrigger>().actionInfor = lotterylist[i];
                ag.GetComponent<AutoLotteryTrigger>().mapcreater = this;

                ag.transform.SetParent(lotterylist[i].triggerPare, true);
                ag.transform.position = new Vector3(lotterylist[i].rect.center.x, 0, lotterylist[i].rect.center.y);
            }
        }
        public void InitChestsTrigger()
        {
            List<ActionInforBase> chestlist = m_actionList.GetActionList(15, (int)ActionType.Chests);
            Debug.Log("Chest number=0!");
        }
        /// <summary>
        /// For each action, adds an action trigger shrunk by 3 with an inactive child. It then adds
        /// 2 or 3 full-rect monster triggers, each nested under the previous one's hold and each
        /// holding a weighted wave.
        /// </summary>
        public void InitMonsterTrigger(List<ActionInforBase> actionlist)
        {
            for (int i = 0; i < actionlist.Count; i++)
            {
                GameObject ag = new GameObject("actionTrigger");
                ag.layer = LayerMask.NameToLayer("Trigger");
                ag.AddComponent<BoxCollider>().isTrigger = true;
                ag.GetComponent<BoxCollider>().center = new Vector3();
                ag.GetComponent<BoxCollider>().size = new Vector3(actionlist[i].rect.width - 3, 1, actionlist[i].rect.height - 3);
                ag.transform.position = new Vector3(actionlist[i].rect.center.x, 0, actionlist[i].rect.center.y);

                ag.AddComponent<AutoActionTrigger>().actioninfor = actionlist[i];
                ag.GetComponent<AutoActionTrigger>().autoMap = this;
                ag.transform.SetParent(actionlist[i].triggerPare);
                actionlist[i].triggerPare = ag.GetComponent<AutoActionTrigger>().child;
                ag.GetComponent<AutoActionTrigger>().child.gameObject.SetActive(false);
            }
            for (int j=0;j< actionlist.Count;j++)
            {
                // Random.Range with ints excludes its upper bound, so this gives 2 or 3.
                int monsteNumber = Random.Range(2, 4);
                for(int i=0;i< monsteNumber;i++)
                {
                    GameObject mgg = new GameObject("monsterTrigger");
                    mgg.layer = LayerMask.NameToLayer("Trigger");
                    mgg.AddComponent<BoxCollider>().isTrigger = true;
                    mgg.GetComponent<BoxCollider>().center = new Vector3();
                    mgg.GetComponent<BoxCollider>().size = new Vector3(actionlist[j].rect.width, 1, actionlist[j].rect.height);
                    mgg.AddComponent<AutoMonsterTrigger>().loadlist.Clear();
                    mgg.GetComponent<AutoMonsterTrigger>().triggerTurnOn = 9;
                    mgg.GetComponent<AutoMonsterTrigger>().triggerDestroy = 144;
                    mgg.GetComponent<AutoMonsterTrigger>().mapCreater = this;
                    mgg.GetComponent<AutoMonsterTrigger>().actinfor = actionlist[j];

                    mgg.transform.SetParent(actionlist[j].triggerPare);
                    // Each new monster trigger becomes the parent of the next, so the waves of one
                    // action form a chain rather than siblings.
                    actionlist[j].triggerPare = mgg.GetComponent<AutoMonsterTrigger>().hold;
                    mgg.transform.position = new Vector3(actionlist[j].rect.center.x, 0, actionlist[j].rect.center.y);

                    int number = 0;
                    // The starting monster is random. Later entries step through MonsterList in
                    // order and wrap back to 0, so one wave uses consecutive list entries.
                    int rand = Random.Range(0, config.MonsterList.Count);
                    // Entries are added until the summed weight reaches at least 80. Each entry
                    // holds round(40 / weight) monsters, at least one, and adds count × weight to
                    // the total. For example, weight 10 gives 4 monsters worth 40, so two entries
                    // reach 80. Weight 30 gives 1 monster worth 30, so three entries reach 90.
                    while (number < 80)
                    {
                        MonsterLoadInofr load = new MonsterLoadInofr();
                        load.monster = config.MonsterList[rand];
                        load.level = config.MonsterLevel;
                        int weight=load.monster.GetComponent<ActorBase>().monsterWeight;
                        // Mathf.RoundToInt rounds half-way values to even, so weight 16 gives 40 /
                        // 16 = 2.5, rounded to 2, and adds 32 to the total.
                        int result = Mathf.Max(1, Mathf.RoundToInt(40f / weight));
                        load.number = result;
                        // A weight above 99 gives a boss reward, 50 to 99 an elite reward, and
                        // lower weights a normal one. Weight 100 gives one monster worth 100, so
                        // that entry alone passes 80.
                        if(weight>99)
                        {
                            load.rewardtype = RewardType.BossMonster;
                        }
                        else if(weight>49)
                        {
                            load.rewardtype = RewardType.ElitMonster;
                        }
                        else
                        {
                            load.rewardtype = RewardType.NormalMonster;
                        }

                        mgg.GetComponent<AutoMonsterTrigger>().loadlist.Add(load);
                        number = number + result * load.monster.GetComponent<ActorBase>().monsterWeight;
                        rand++;
                        if (rand >= config.MonsterList.Count)
                        {
                            rand = 0;
                        }

                    };
                    m_triggerlist.Add(mgg);
                    // Adding it to dynamicObject also makes GetGirdListInAction drop the cell
                    // under the action centre, where every wave trigger sits.
                    actionlist[j].dynamicObject.Add(mgg);
                }
            }
        }

        /// <summary>
        /// Places 1 to 3 clusters of break cubes per action. Each cluster picks a random free
        /// state-1 cell and fills the cells of its 3 × 3 block that are state 1, inside the action
        /// rect and still free, so clusters never overlap. Placement stops early once no free cell
        /// is left.
        /// </summary>
        public void InitCrushCubeTrigger(List<ActionInforBase> actionlist)
        {
            for(int i=0;i<actionlist.Count;i++)
            {
                List<MapGird> girdlist = GetGirdListInAction(actionlist[i], 1, ActionArea.Center);
                // Random.Range(0, 3) gives 0 to 2, and the loop runs while j <= number, so 1 to 3
                // clusters.
                int number = Random.Range(0, 3);
                for(int j=0;j<=number;j++)
                {
                    if(girdlist.Count==0)
                    {
                        break;
                    }
                    int index = Random.Range(0, girdlist.Count);
                    MapGird centergird = girdlist[index];
                    // The centre cell is part of its own 3 × 3 block, so it is filled too.
                    List<MapGird> roundgird = GetRoundGrid(actionlist[i], centergird, 1);
                    for(int m=0;m<roundgird.Count;m++)
                    {
                        if(girdlist.Contains(roundgird[m]))
                        {
                            GameObject obj = Instantiate(config.cubeConfig.breakCube);
                            girdlist.Remove(roundgird[m]);
                            obj.transform.position = roundgird[m].transform.position + new Vector3(0, 0.5f, 0);
                            actionlist[i].dynamicObject.Add(obj);
                            obj.transform.SetParent(roundgird[m].transform, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds 0 to 2 random dynamic objects per action on random free state-1 cells. Each prefab
        /// must carry ExplosiveObj, which is reset with 0 and the config's monster level.
        /// </summary>
        public void InitDynamicExplosiveInAction(List<ActionInforBase> actionlist)
        {
            for(int i=0;i<actionlist.Count;i++)
            {
                int dyanmiCount = Random.Range(0, 3);
                List<MapGird> gird = GetGirdListInAction(actionlist[i], 1, ActionArea.Center);
                for(int j=0;j<dyanmiCount;j++)
                {
                    GameObject obj = Instantiate(DynamicConfig.GetIns().dynamaicList[Random.Range(0,DynamicConfig.GetIns().dynamaicList.Length)]);
                    
                    obj.GetComponent<ExplosiveObj>().ResetAttribute(0, config.MonsterLevel);
                    int index = Random.Range(0, gird.Count);
                    obj.transform.position = gird[index].transform.position + new Vector3(0, 0.5f, 0);
                    actionlist[i].dynamicObject.Add(obj);
                    obj.transform.SetParent(gird[index].transform, true);
                    // Removing the used cell keeps two objects off the same cell.
                    gird.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Returns every registered monster trigger with the given name, in registration order; a
        /// name with no match yields an empty list.
        /// </summary>
        public List<GameObject> GetGameTriggerObj(string name)
        {
            List<GameObject> boslist = new List<GameObject>();
            boslist.Clear();
            for (int i = 0; i < m_triggerlist.Count; i++)
            {
                if (m_triggerlist[i].name == name)
                {
                    boslist.Add(m_triggerlist[i]);
                }
            }
            return boslist;
        }

        /// <summary>
        /// Spawns a copy of obj, named as given, on the free state-1 cell nearest the chosen area
        /// of the action; if no cell is free it logs and spawns nothing. The copy is neither
        /// parented nor recorded in dynamicObject, so later calls can pick the same cell.
        /// </summary>
        public void AddGameObjectInAction(string name, GameObject obj, ActionInforBase actinfor, ActionArea area)
        {
            List<MapGird> girdlist = GetGirdListInAction(actinfor, 1, area);
            if (girdlist.Count == 0)
            {
                Debug.Log(" Action " + actinfor.actionIndex + " is no empty gird!");
                return;
            }
            GameObject shopobj = Instantiate(obj, girdlist[0].transform.position, new Quaternion());
            shopobj.name = name;

        }
        /// <summary>
        /// Counts registered triggers whose x and z fall in the cell's unit square [w, w + 1) × [h,
        /// h + 1); a trigger at (17.5, 0, 22.5) counts for cell (17, 22).
        /// </summary>
        int GetTriggerNumberInGird(GameObject gird, int ly)
        {
            int number = 0;
            Rect greclt = new Rect(gird.GetComponent<MapGird>().wIndex, gird.GetComponent<MapGird>().hIndex, 1, 1);
            for (int i = 0; i < m_triggerlist.Count; i++)
            {
                Vector2 trigerpos = new Vector2(m_triggerlist[i].transform.position.x, m_triggerlist[i].transform.position.z);
                if (greclt.Contains(trigerpos))
                {
                    number++;
                }
            }
            return number;
        }

        /// <summary>
        /// Returns the cells of the 3 × 3 block around gird that are inside the map, in the given
        /// state and inside the action rect. At a map corner only 4 of the 9 cells pass the bounds
        /// check.
        /// </summary>
        public List<MapGird> GetRoundGrid(ActionInforBase action, MapGird gird, int roundState)
        {
            List<MapGird> girdlist = new List<MapGird>();
            girdlist.Clear();
            // The rect spans index − 1 to index + 2, so with the exclusive upper loop bound the
            // loops cover index − 1 through index + 1.
            Rect roundRect = new Rect(gird.wIndex - 1, gird.hIndex - 1, 3, 3);
            for (int i = (int)roundRect.xMin; i < roundRect.xMax; i++)
            {
                for (int j = (int)roundRect.yMin; j < roundRect.yMax; j++)
                {
                    if (i >= 0 && i < m_mapWidth && j >= 0 && j < m_mapHeigth)
                    {
                        if (m_mapGirdList[i][j].GetGirdState() == roundState)
                        {
                            if (action.rect.Contains(new Vector2(i,j)) )
                            {
                                girdlist.Add(m_mapGirdList[i][j]);
                            }
                        }
                    }
                }
            }
            return girdlist;
        }

        /// <summary>
        /// rt is relative to the action's origin; rt (1, 1, 3, 3) on an action at (10, 20) yields
        /// cells x 11 to 13 and z 21 to 23. There is no bounds or state check here, so rt must lie
        /// inside the map.
        /// </summary>
        public List<MapGird> GetGirdListInActionByRect(ActionInforBase action, Rect rt)
        {
            List<MapGird> girdlist = new List<MapGird>();
            girdlist.Clear();
            for (int i = (int)(action.rect.xMin + rt.xMin); i < action.rect.xMin + rt.xMax; i++)
            {
                for (int j = (int)(action.rect.yMin + rt.yMin); j < action.rect.yMin + rt.yMax; j++)
                {
                    girdlist.Add(m_mapGirdList[i][j]);
                }
            }
            return girdlist;
        }

        /// <summary>
        /// Collects the action's cells whose local position falls in planeRect and whose state
        /// equals girdState, then drops any cell holding a non-null dynamic object. It finally
        /// sorts the cells by distance to an anchor chosen by area, so index 0 is the closest.
        /// </summary>
        public List<MapGird> GetGirdListInAction(ActionInforBase action, int girdState,ActionArea area)
        {
            List<MapGird> girdlist = new List<MapGird>();
            girdlist.Clear();
            for (int i = (int)action.rect.xMin; i < action.rect.xMax; i++)
            {
                for (int j = (int)action.rect.yMin; j < action.rect.yMax; j++)
                {
                    int curpos_x = i - (int)action.rect.xMin;
                    int curpos_y = j - (int)action.rect.yMin;
                    // planeRect is in the action's local cells, so the map index is shifted back
                    // by the rect origin before the test.
                    if (action.planeRect.Contains(new Vector2(curpos_x, curpos_y)) && m_mapGirdList[i][j].GetGirdState() == girdState)
                    {
                        girdlist.Add(m_mapGirdList[i][j]);
                    }
                }
            }
            for (int i=0;i<action.dynamicObject.Count;i++)
            {
                if(action.dynamicObject[i]!=null)
                {
                    // Flooring world x and z gives the cell index, since cell i spans i to i + 1;
                    // Remove leaves the list unchanged when that cell was not in it.
                    int wpos = Mathf.FloorToInt(action.dynamicObject[i].transform.position.x);
                    int hpos = Mathf.FloorToInt(action.dynamicObject[i].transform.position.z);
                    girdlist.Remove(m_mapGirdList[wpos][hpos]);
                }
            }
            Vector3 sortpos = new Vector3();
            // Anchors lie on the rect's edges or at its centre. UpArea on a rect at (10, 20) sized
            // 15 × 15 anchors at (17.5, 0, 35), so the top row sorts first.
            switch (area)
            {
                case ActionArea.UpArea:
                    sortpos = new Vector3(action.rect.center.x, 0, action.rect.yMax);
                    break;
                case ActionArea.DownArea:
                    sortpos = new Vector3(action.rect.center.x, 0, action.rect.yMin);
                    break;
                case ActionArea.LeftArea:
                    sortpos = new Vector3(action.rect.xMin, 0, action.rect.center.y);
                    break;
                case ActionArea.RightArea:
                    sortpos = new Vector3(action.rect.xMax, 0, action.rect.center.y);
                    break;
                case ActionArea.Center:
                    sortpos = new Vector3(action.rect.center.x, 0, action.rect.center.y);
                    break;
                default:
                    sortpos = new Vector3(action.rect.center.x, 0, action.rect.center.y);
                    break;
            }
            // Cells and anchor both have y 0, so the sort uses planar distance. Ties compare as
            // equal and List.Sort is not stable, so equally distant cells come in no fixed order.
            girdlist.Sort((a,b)=>
            {
                float aMag = (a.transform.position - sortpos).magnitude;
                float bMag = (b.transform.position - sortpos).magnitude;
                if(aMag>bMag)
                {
                    return 1;
                }
                else if(aMag==bMag)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            });
            return girdlist;
        }
        /// <summary>
        /// Maps each registered trigger with the given name to its action and keeps each action
        /// only once; a monster action carries 2 or 3 triggers, so repeats are common.
        /// </summary>
        public List<ActionInforBase> GetActionListByGameObjectName(string objname)
        {
            List<ActionInforBase> bossactionlist = new List<ActionInforBase>();
            bossactionlist.Clear();
            var boslist = GetGameTriggerObj(objname);
            foreach (var item in boslist)
            {
                ActionInforBase actioninfor = m_actionList.GetActionByGameObj(item);
                if (actioninfor != null)
                {
                    if(!bossactionlist.Contains(actioninfor))
                    {
                        bossactionlist.Add(actioninfor);
                    }
                }
            }
            return bossactionlist;
        }

        public List<ActionInforBase> GetCanLoadMonsterActionList()
        {
            return m_actionList.GetActionList(15, (int)ActionType.Action);
        }
        /// <summary>
        /// Scans the action in local cells and turns each door cell into its map cell by adding the
        /// rect origin.
        /// </summary>
        public List<MapGird> GetDoorGirdListInAction(ActionInforBase action)
        {
            List<MapGird> girdlist = new List<MapGird>();
            girdlist.Clear();
            for (int i = 0; i < action.rect.width; i++)
            {
                for (int j = 0; j < action.rect.height; j++)
                {
                    if (action.IsDoorGird(i, j))
                    {
                        girdlist.Add(m_mapGirdList[(int)(i+action.rect.xMin)][(int)(j+action.rect.yMin)]);
                    }
                }
            }
            return girdlist;
        }
        /// <summary>
        /// Returns the square ring at exactly distance round: the (2r + 1)² block minus the (2r −
        /// 1)² block. Round 0 yields just the centre cell, and round 1 yields up to 8 cells.
        /// </summary>
        public List<MapGird> GetGirdRoundByPos(Vector3 pos, int round)
        {
           
            List<MapGird> girdlist= GetGirdListByPos(pos, round);
            if(round>0)
            {
                List<MapGird> remainglist = GetGirdListByPos(pos, round - 1);
                for (int i=0;i<remainglist.Count;i++)
                {
                    girdlist.Remove(remainglist[i]);
                }
            }
            return girdlist;
        }
        /// <summary>
        /// Returns the square block of side 2 × round + 1 around the cell nearest pos, clipped to
        /// the map; a negative round gives an empty list. Half-way positions round to even, so a
        /// centre at x 7.5 becomes 8 and one at 10.5 becomes 10.
        /// </summary>
        public List<MapGird> GetGirdListByPos(Vector3 pos, int round)
        {
            List<MapGird> girdlist = new List<MapGird>();
            int xpos=Mathf.RoundToInt(pos.x);
            int ypos = Mathf.RoundToInt(pos.z);
            if (round<0)
            {
                return girdlist;
            }
            for (int i = xpos - round; i <= xpos + round; i++)
            {
                for (int j = ypos - round; j <= ypos + round; j++)
                {
                    if (i >= 0 && i < m_mapWidth && j >= 0 && j < m_mapHeigth)
                    {
                        if(!girdlist.Contains(m_mapGirdList[i][j]))
                        { 
                            girdlist.Add(m_mapGirdList[i][j]);
                        }
                    }
                }
            }
            return girdlist;
        }
        /// <summary>
        /// Delegates to ActionPath with the world position unchanged.
        /// </summary>
        public ActionInforBase GetActionByPos(Vector3 pos)
        {
            return m_actionList.GetActionByPos(pos);
        }
    }
}
