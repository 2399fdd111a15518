using System.Collections.Generic;
using AlbeVex.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AlbeVex.Tests
{
	// The map jobs: home base, generated maps, hand-built levels, challenge runs.
	public class MapTests : GameTest
	{
		static Hero HeroNow { get { return AutoGameControl.GetIns().currectHero; } }

		// Kills every monster of the room through the game's own damage path.
		static void KillMonsters()
		{
			foreach (Monster m in Object.FindObjectsOfType<Monster>())
				if (m.m_currectLife > 0)
					m.BeAttack(new DamageData { damagevalue = 1000000 });
		}

		// Fights the room's waves until the end pad opens; returns the pad (null if it never opened).
		static ActionEndTrigger ClearRoom()
		{
			for (int i = 0; i < 40; i++)
			{
				KillMonsters();
				Host.Run(0.5f, 0.05f);
				ActionEndTrigger end = Object.FindObjectOfType<ActionEndTrigger>();
				if (end != null && end.child.childCount == 0) return end;
			}
			return null;
		}

		// Clears the current room, steps on its end pad and waits for the next room to show.
		static void PlayRoom()
		{
			ActionEndTrigger end = ClearRoom();
			Assert.NotNull(end);
			HeroNow.transform.position = end.transform.position;
			Host.Run(8f, 0.05f);
		}

		// Plays a step of the game on a worker: false if it answers false or has not ended within a
		// minute (a frame that never ends).
		static bool Ends(System.Func<bool> step)
		{
			System.Threading.Tasks.Task<bool> t = System.Threading.Tasks.Task.Run(step);
			return t.Wait(60000) && t.Result;
		}

		// The base opened at a tutorial step, the hero at the load point of area headPos.
		static GameManager OpenBase(int step, int headPos)
		{
			GameManager gm = GameManager.GetGameManager();
			gm.SetTutoriolStep(step);
			AutoMapConfig.GetIns().HeadPosIndex = headPos;
			SceneManager.LoadScene(Scenes.Base);
			Host.Run(3f, 0.05f);
			return gm;
		}

		// A level scene of group 0 opened past the tutorial, its hero unable to die.
		static void OpenLevel(string scene, int level)
		{
			GameManager.GetGameManager().SetTutoriolStep(13);
			AutoMapConfig.GetIns().ResetGame(GameMode.Level, 0, level, level);
			SceneManager.LoadScene(scene);
			Host.Run(6f, 0.05f);
			HeroNow.SetWudiAdd();
		}

		// Taps the named button of a screen.
		static void Tap(Component panel, string name)
		{
			foreach (UnityEngine.UI.Button b in panel.GetComponentsInChildren<UnityEngine.UI.Button>())
				if (b.name == name) { Host.Click(b.gameObject); return; }
			Assert.Fail("no button " + name);
		}

		// The prefab name of the room being played.
		static string RoomName()
		{
			return Object.FindObjectOfType<ActionCreater>().GetComponentInChildren<MapModule>().name;
		}

		[Fact]
		public void GeneratedLevelWalksItsRoomsAndFinishes()
		{
			GameManager gm = GameManager.GetGameManager();
			gm.SetTutoriolStep(13);
			int autolevel = gm.GetAutoLevel();
			AutoMapConfig.GetIns().ResetGame(GameMode.Level, 0, 0, 0);
			SceneManager.LoadScene("group0");
			Host.Run(6f, 0.05f);
			Assert.True(HeroNow.gameObject.activeSelf);
			HeroNow.SetWudiAdd();
			Assert.Equal(-1, LocalNavMeshBuilder.updateWeight);
			// The room's cubes (64 floor, 36 wall) were shown and the first wave is out; the second waits.
			ActionCreater room = Object.FindObjectOfType<ActionCreater>();
			Transform cubes = room.GetComponentInChildren<MapModule>().GetAllCubeTrans();
			Assert.Equal(100, cubes.childCount);
			foreach (Transform c in cubes)
				Assert.True(c.gameObject.activeSelf && Mathf.Abs(Mathf.Abs(c.localPosition.y) - 0.5f) < 0.01f);
			Assert.Empty(room.GetComponentsInChildren<MapCubeInfor>(true));
			Transform wave1 = room.GetTriggerTransform(1);
			Assert.False(wave1.gameObject.activeSelf);
			Assert.NotEmpty(Object.FindObjectsOfType<Monster>());
			KillMonsters();
			Host.Run(1f, 0.05f);
			Assert.True(wave1.gameObject.activeSelf);
			// Four rooms (GameDirector.actionNum), then the finish screen.
			for (int i = 0; i < 4; i++)
			{
				ActionCreater before = Object.FindObjectOfType<ActionCreater>();
				PlayRoom();
				if (i < 3) Assert.NotSame(before, Object.FindObjectOfType<ActionCreater>());
			}
			Assert.Equal(autolevel + 1, gm.GetAutoLevel());
			Assert.NotNull(Object.FindObjectOfType<UIGameFinish>());
		}

		[Fact]
		public void AWaveWithNoRefreshDelayComesOnAsTheFieldClears()
		{
			OpenLevel("group0", 0);
			// The first room's second wave set to twelve monsters, no refresh delay and no batch size.
			ActionMonsterTrigger wave = Object.FindObjectOfType<ActionCreater>().GetTriggerTransform(1).GetComponentInChildren<ActionMonsterTrigger>(true);
			wave.launchTrans.refreshDelay = 0;
			wave.launchTrans.loadNumber = 0;
			wave.launchTrans.monsterlist = new MonsterType[12];
			wave.InitMonster();
			// Both waves are fought to the end and the end pad opens.
			Assert.True(Ends(() => ClearRoom() != null));
			Assert.True(wave.hasLoadAll);
		}

		[Fact]
		public void HandBuiltLevelWalksItsModulesAndReturnsToBase()
		{
			GameManager gm = GameManager.GetGameManager();
			gm.SetTutoriolStep(13);
			AutoMapConfig.GetIns().ResetGame(GameMode.Level, 0, 0, 0);
			SceneManager.LoadScene("sc1_lv1");
			Host.Run(6f, 0.05f);
			Assert.True(HeroNow.gameObject.activeSelf);
			HeroNow.SetWudiAdd();
			MapModule[] modules = Object.FindObjectOfType<LevelDirector>().mapmodue;
			Assert.Equal(2, modules.Length);
			// The hero starts on the first module's launch point and walks the modules in order.
			Assert.True((HeroNow.transform.position - modules[0].launchPoint.position).magnitude < 0.5f);
			PlayRoom();
			Assert.True((HeroNow.transform.position - modules[1].launchPoint.position).magnitude < 0.5f);
			PlayRoom();
			UIGameFinish finish = Object.FindObjectOfType<UIGameFinish>();
			Assert.NotNull(finish);
			Host.Run(3f, 0.05f);
			Tap(finish, "Next");
			Host.Run(1f, 0.05f);
			Tap(finish, "Next");
			Host.Run(8f, 0.05f);
			// Back at base at the level area's load point (HeadPosIndex 1), with its screen open.
			Assert.Equal(Scenes.Base, SceneManager.GetActiveScene().name);
			Headquarter hq = AutoGameControl.GetIns().headquarter;
			Assert.Equal(1, AutoMapConfig.GetIns().HeadPosIndex);
			Assert.True((HeroNow.transform.position - hq.loadposlist[1].position).magnitude < 0.5f);
			Assert.NotNull(Object.FindObjectOfType<UIChooseLevel>());
		}

		[Fact]
		public void HomeBaseShowsItsAreasByProgressAndStartsALevel()
		{
			GameManager gm = OpenBase(9, 2);
			Headquarter hq = AutoGameControl.GetIns().headquarter;
			Assert.True(HeroNow.gameObject.activeSelf);
			Assert.True((HeroNow.transform.position - hq.loadposlist[2].position).magnitude < 0.5f);
			// Step 9: the areas up to the attribute hall are open, the later ones not yet.
			for (int i = 0; i < hq.mapModuleList.Length; i++)
				Assert.Equal(i <= 4, hq.mapModuleList[i].gameObject.activeSelf);
			// The guide NPC talks, and its dialogue moves the tutorial on.
			NpcTrigger guide = Object.FindObjectOfType<NpcTrigger>();
			HeroNow.transform.position = guide.transform.position;
			Host.Run(1f, 0.05f);
			Assert.NotNull(Object.FindObjectOfType<UIDialogue>());
			Host.Run(15f, 0.05f);
			Assert.Null(Object.FindObjectOfType<UIDialogue>());
			Assert.Equal(10, gm.GetTutoriolStep());
			// The level area's NPC opens its screen through the enter bar; the screen starts the level.
			HeroNow.transform.position = hq.levelmodeTrigger.transform.position;
			Host.Run(0.5f, 0.05f);
			Host.Click(AutoGameControl.GetIns().uigame.enterBar.gameObject);
			Host.Run(1f, 0.05f);
			UIChooseLevel choose = Object.FindObjectOfType<UIChooseLevel>();
			Assert.NotNull(choose);
			Tap(choose, "StartGame");
			Host.Run(6f, 0.05f);
			Assert.Equal("sc1_lv1", SceneManager.GetActiveScene().name);
			Assert.Equal(GameMode.Level, AutoMapConfig.GetIns().GameMode);
			Assert.NotNull(Object.FindObjectOfType<LevelDirector>());
		}

		[Fact]
		public void TheLevelAreasGuideEndsTheWalkToTheLevelStepAndTheNextVisitOpensTheArmoury()
		{
			GameManager gm = OpenBase(2, 1);
			// Step 2 only points at the level area; its guide stands beside the load point and waits.
			Assert.Equal(2, gm.GetTutoriolStep());
			Headquarter hq = AutoGameControl.GetIns().headquarter;
			NpcTrigger guide = hq.mapModuleList[1].GetComponentInChildren<NpcTrigger>();
			Assert.Equal(2, guide.tutorialstep);
			HeroNow.transform.position = guide.transform.position;
			Host.Run(1f, 0.05f);
			Assert.NotNull(Object.FindObjectOfType<UIDialogue>());
			Host.Run(15f, 0.05f);
			Assert.Equal(3, gm.GetTutoriolStep());
			// Back at the base, step 3 starts the armoury lesson.
			SceneManager.LoadScene(Scenes.Base);
			Host.Run(1f, 0.05f);
			Assert.Equal(TutorialStep.Shop, Object.FindObjectOfType<AutoTutorialTrigger>().tstep);
			Assert.Null(AutoGameControl.GetIns().headquarter.mapModuleList[1].GetComponentInChildren<NpcTrigger>());
			// The armoury's guide (step 4) cannot be met before its step: the shop lesson is not skipped.
			Host.Run(8f, 0.05f);
			HeroNow.transform.position = System.Array.Find(Object.FindObjectsOfType<NpcTrigger>(), n => n.tutorialstep == 4).transform.position;
			Host.Run(15f, 0.05f);
			Assert.Equal(3, gm.GetTutoriolStep());
		}

		[Fact]
		public void ChallengeRunPicksRoomsByLevelAndSavesProgress()
		{
			GameManager gm = OpenBase(13, 5);
			// Arriving at the challenge area opens its screen; reopen it once progress stands at 18.
			Tap(Object.FindObjectOfType<UIChalengeMode>(), "Close");
			gm.SetChallengeModeLevel(18);
			HeroNow.transform.position = AutoGameControl.GetIns().headquarter.wujinmodeTrigger.transform.position;
			Host.Run(0.5f, 0.05f);
			Host.Click(AutoGameControl.GetIns().uigame.enterBar.gameObject);
			Host.Run(1f, 0.05f);
			Tap(Object.FindObjectOfType<UIChalengeMode>(), "StartGame");
			// The run's hero (made as the map scene loads) cannot die while the test plays its rooms.
			for (int i = 0; i < 100 && (!SceneManager.GetActiveScene().name.StartsWith("group") || HeroNow == null); i++)
				Host.Run(0.1f, 0.05f);
			HeroNow.SetWudiAdd();
			Host.Run(9f, 0.05f);
			// Level 18 plays one group past the saved one, in a big room (level+1 ends in 9).
			int group = (gm.GetChallengeModeGroup() + 1) % 5;
			Assert.Equal("group" + group, SceneManager.GetActiveScene().name);
			Assert.Equal(GameMode.Challenge, AutoMapConfig.GetIns().GameMode);
			Assert.StartsWith("Big_0", RoomName());
			PlayRoom();
			Assert.Equal(19, gm.GetChallengeModeLevel());
			Assert.StartsWith("Boss_0", RoomName());
			PlayRoom();
			Host.Run(6f, 0.05f);
			// The round is over: progress 20 is saved, a new group is set and the run returns to the
			// challenge area of the base.
			Assert.Equal(20, gm.GetChallengeModeLevel());
			Assert.NotEqual(group, AutoMapConfig.GetIns().GameGroup);
			Assert.Equal(Scenes.Base, SceneManager.GetActiveScene().name);
			Assert.Equal(5, AutoMapConfig.GetIns().HeadPosIndex);
			Assert.NotNull(Object.FindObjectOfType<UIChalengeMode>());
		}

		[Fact]
		public void ChallengeRoomFollowsTheLevelInItsRoundOfTen()
		{
			GameManager.GetGameManager().SetTutoriolStep(13);
			// The room plays level+1 of the round: 1 small, 2..8 mid, 9 big, 0 boss.
			int[] levels = { 0, 4, 8, 9 };
			string[] rooms = { "Little_0", "Mid_0", "Big_0", "Boss_0" };
			for (int i = 0; i < levels.Length; i++)
			{
				AutoMapConfig.GetIns().ResetGame(GameMode.Challenge, 2, levels[i], levels[i]);
				SceneManager.LoadScene("group2");
				Host.Run(5f, 0.05f);
				Assert.StartsWith(rooms[i], RoomName());
			}
		}

		[Fact]
		public void ChallengeRoundsEndInAnyOtherGroup()
		{
			GameManager.GetGameManager().SetTutoriolStep(13);
			AutoMapConfig.GetIns().ResetGame(GameMode.Challenge, 2, 10, 10);
			SceneManager.LoadScene("group2");
			Host.Run(5f, 0.05f);
			GameDirector director = Object.FindObjectOfType<GameDirector>();
			// Each round of ten rooms ends in a new group of 0..3, never the one just played.
			int last = 2;
			List<int> groups = new List<int>();
			for (int i = 0; i < 200; i++)
				if (director.AddRoom() == 1)
				{
					Assert.NotEqual(last, AutoMapConfig.GetIns().GameGroup);
					last = AutoMapConfig.GetIns().GameGroup;
					groups.Add(last);
				}
			Assert.Equal(20, groups.Count);
			for (int g = 0; g < 4; g++)
				Assert.Contains(g, groups);
		}

		[Fact]
		public void GeneratedLayoutJoinsEveryRoomByRoads()
		{
			GameManager.GetGameManager().SetTutoriolStep(13);
			// One path laid out anew each run holds only the new layout.
			ActionPath path = new ActionPath();
			for (int run = 0; run < 20; run++)
			{
				path.ResetActionInfor(AutoMapConfig.GetIns());
				int w = path.GetActionWidth(), h = path.GetActionHigh();
				List<ActionInforBase> tiles = path.GetActionList();
				Assert.Equal(w * h, tiles.Count);
				Assert.Equal(4, tiles.FindAll(t => t is PlayAction).Count);
				Assert.Equal(ActionType.Start, path.GetStartAction().type);
				Assert.Equal(ActionType.End, path.GetEndAction().type);
				// Every open side meets an open side of its neighbour, and all tiles that are not
				// empty are reached from the start through open sides.
				int[] dx = { 0, -1, 0, 1 }, dy = { 1, 0, -1, 0 };
				List<int> seen = new List<int> { path.GetStartAction().actionIndex };
				for (int k = 0; k < seen.Count; k++)
				{
					ActionInforBase a = tiles[seen[k]];
					for (int b = 0; b < 4; b++)
					{
						if ((a.cross & (1 << b)) == 0) continue;
						int x = a.actionIndex % w + dx[b], y = a.actionIndex / w + dy[b];
						Assert.True(x >= 0 && x < w && y >= 0 && y < h);
						ActionInforBase n = tiles[y * w + x];
						Assert.True((n.cross & (1 << ((b + 2) % 4))) != 0);
						if (!seen.Contains(n.actionIndex)) seen.Add(n.actionIndex);
					}
				}
				Assert.Equal(tiles.FindAll(t => t.type != ActionType.Null).Count, seen.Count);
			}
		}

		// The tutorial lesson of that step in the room, if any.
		static AutoTutorialTrigger Lesson(TutorialStep step)
		{
			foreach (AutoTutorialTrigger t in Object.FindObjectsOfType<AutoTutorialTrigger>())
				if (t.tstep == step) return t;
			return null;
		}

		[Fact]
		public void TutorialRoomsTeachTheLessonsInTheChainsOrderThenSaveTheStep()
		{
			// A new player (tutorial step 0) plays the tutorial rooms of group 0.
			GameManager gm = GameManager.GetGameManager();
			AutoMapConfig.GetIns().GameMode = GameMode.Tutorial;
			SceneManager.LoadScene("group0");
			Host.Run(6f, 0.05f);
			HeroNow.SetWudiAdd();
			Assert.StartsWith("Tutorial_0", RoomName());
			Assert.False(AutoGameControl.GetIns().uigame.virualjoy.rightJoy.gameObject.activeSelf);
			Host.Run(10f, 0.05f);
			// The move lesson ends on the first push of the stick and goes once the hero has walked off its spot.
			Assert.NotNull(Lesson(TutorialStep.Move));
			Vector3 start = HeroNow.transform.position;
			Host.SetAxis("MoveX", 1);
			Host.SetAxis("MoveY", 1);
			for (int i = 0; i < 100 && Lesson(TutorialStep.Move) != null; i++)
				Host.Run(0.1f, 0.05f);
			Host.SetAxis("MoveX", 0);
			Host.SetAxis("MoveY", 0);
			Assert.Null(Lesson(TutorialStep.Move));
			Assert.True((HeroNow.transform.position - start).magnitude > 1f);
			// Then the practice gun: stepping up to it and pressing the enter bar equips it.
			HeroNow.transform.position = Lesson(TutorialStep.LootGun).transform.position;
			Host.Run(1f, 0.05f);
			Host.Click(AutoGameControl.GetIns().uigame.enterBar.gameObject);
			Host.Run(3f, 0.05f);
			Weapon gun = gm.GetPlayerEquepWeaponList()[gm.GetPlayerWeaponIndex()];
			Assert.Equal(RewardConfig.GetIns().gunList[1].GetComponent<GunAttribute>().GunID, gun.gunID);
			HeroNow.transform.position = Object.FindObjectOfType<ActionCreater>().GetActorLoadPos(0);
			Host.Run(1f, 0.05f);
			HeroNow.transform.position = Object.FindObjectOfType<ActionEndTrigger>().transform.position;
			Host.Run(8f, 0.05f);
			// The gun's skill where the hero lands: practice enemies come and time stands still until it is used.
			Assert.StartsWith("Tutorial_1", RoomName());
			Host.Run(3f, 0.05f);
			Assert.Equal(0f, Time.timeScale);
			Host.Click(AutoGameControl.GetIns().uigame.skillbar2.gameObject);
			Host.Run(0.2f, 0.05f);
			Assert.Equal(1f, Time.timeScale);
			for (int i = 0; i < 10 && Lesson(TutorialStep.Skill2) != null; i++)
			{
				KillMonsters();
				Host.Run(0.5f, 0.05f);
			}
			Assert.Null(Lesson(TutorialStep.Skill2));
			// The shoot lesson a few steps on: time slows until the shoot stick is pushed.
			HeroNow.transform.position = Lesson(TutorialStep.Shoot).transform.position;
			Host.Run(3f, 0.05f);
			Assert.Equal(0.1f, Time.timeScale, 3);
			Assert.Equal(4, Object.FindObjectsOfType<Monster>().Length);
			Host.SetAxis("ShootX", 1);
			Host.Run(0.2f, 0.05f);
			Host.SetAxis("ShootX", 0);
			Assert.Equal(1f, Time.timeScale);
			KillMonsters();
			Host.Run(15f, 0.05f);
			// The hero's own skill on the way to the end pad; with all lessons done the end pad closes the
			// tutorial rooms: the step is saved and the base loads.
			HeroNow.transform.position = Lesson(TutorialStep.Skill).transform.position;
			Host.Run(5f, 0.05f);
			Assert.Equal(0, gm.GetTutoriolStep());
			HeroNow.transform.position = Object.FindObjectOfType<ActionEndTrigger>().transform.position;
			Host.Run(8f, 0.05f);
			Assert.Equal(1, gm.GetTutoriolStep());
			Assert.Equal(Scenes.Base, SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void BaseSlotMachineRollsThreeReelsAndPaysByMatches()
		{
			// Today's first draws were played (the count starts at -1): this one costs gold.
			GameManager.GetGameManager().AddLotteryTime();
			GameManager.GetGameManager().AddLotteryTime();
			GameManager gm = OpenBase(13, 6);
			// Arriving at the lottery area opens its screen; a draw pays its price.
			int draws = gm.GetLotteryTime();
			int guns = gm.GetPlayerWeaponList().Count;
			int gold = gm.GetCurrencyByType(CurrencyType.Gold);
			int price = ActorAttributeConfig.GetIns().GetLotteryPrice(gm.GetPlayerLevel() + 1, draws);
			Assert.True(price > 0);
			Tap(Object.FindObjectOfType<UILottery>(), "Play");
			Assert.Equal(gold - price, gm.GetCurrencyByType(CurrencyType.Gold));
			Host.Run(15f, 0.05f);
			// The three reels stopped on whole slots; their symbols decide the prize.
			LotteryModule lm = AutoGameControl.GetIns().headquarter.mapModuleList[6].GetComponent<LotteryModule>();
			int[] t = new int[3];
			for (int i = 0; i < 3; i++)
			{
				LotteryRound r = lm.roundlist[i];
				t[i] = r.GetItemIndex(r.index);
				Assert.True((r.list[r.index].transform.localPosition - r.rollpath[0]).magnitude < 0.01f);
			}
			GameObject top = AutoGameControl.GetIns().uigame.GetTopUI();
			if (t[0] == t[1] && t[1] == t[2])
			{
				Assert.NotNull(top.GetComponent<UIBuyWeapon>());
				Assert.Equal(guns + 1, gm.GetPlayerWeaponList().Count);
				AutoGameControl.GetIns().uigame.RemoveUI(top);
			}
			else
			{
				Assert.NotNull(top.GetComponent<UIReward>());
				Tap(top.GetComponent<UIReward>(), "Close");
			}
			// Closing the prize counts the draw and brings the lottery screen back.
			Host.Run(2f, 0.05f);
			Assert.Equal(draws + 1, gm.GetLotteryTime());
			Assert.NotNull(AutoGameControl.GetIns().uigame.GetTopUI().GetComponent<UILottery>());
		}

		[Fact]
		public void GatedRoomOpensWallBridgeObstacleAndChestOnTheirConditions()
		{
			OpenLevel("sc1_lv2", 1);
			Transform room = Object.FindObjectOfType<LevelDirector>().mapmodue[0].transform;
			Transform gate = room.Find("trigger/gate"), crate = room.Find("crate/box");
			GameObject deck = room.Find("deck").gameObject;
			// The hero stands in the gated area: the wall has risen; bridge and crate are not there yet,
			// and the arrow points the way to the wave in the far corner.
			Assert.Equal(1f, gate.localPosition.y, 2);
			Assert.False(deck.activeSelf);
			Assert.False(crate.gameObject.activeSelf);
			TargetArrow arrow = Object.FindObjectOfType<TargetArrow>();
			Vector3 way = room.position + new Vector3(6, 0, 2) - HeroNow.transform.position;
			way.y = 0;
			Assert.True(Vector3.Dot(arrow.transform.forward, way.normalized) > 0.95f);
			// Walking into the rubble sinks it away.
			Transform rubble = room.Find("rubble");
			HeroNow.transform.position = rubble.position;
			Host.Run(1.5f, 0.05f);
			Assert.True(rubble == null);
			// Walking up to the chest opens it; its loot (a gem among it) drops and is picked up.
			int gems = GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem);
			HeroNow.transform.position = room.Find("floor/chest").position;
			Host.Run(3f, 0.05f);
			Assert.True(GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem) > gems);
			// Clearing the wave sinks the wall, shows the bridge and slides the crate in.
			HeroNow.transform.position = room.position + new Vector3(6, 0, 2);
			Host.Run(2f, 0.05f);
			Assert.NotEmpty(Object.FindObjectsOfType<Monster>());
			Assert.True(gate.localPosition.y > 0.5f);
			KillMonsters();
			Host.Run(3f, 0.05f);
			Assert.Equal(0f, gate.localPosition.y, 2);
			Assert.True(deck != null && deck.activeSelf);
			Assert.True(crate.gameObject.activeSelf);
			Assert.True((crate.position - (room.position + new Vector3(2.5f, 0.5f, 4))).magnitude < 0.2f);
		}

		// AutoMapCreater (the older generator with the lottery, shop, roulette, light-cube and push-box
		// rooms) is loaded by no scene of the game; this holds it as a scene would and lets it build.
		static AutoMapCreater BuildAutoMap()
		{
			GameManager.GetGameManager().SetTutoriolStep(13);
			GameObject go = new GameObject("AutoMapCreater");
			go.SetActive(false);
			AutoMapCreater m = go.AddComponent<AutoMapCreater>();
			m.uigame = Scenes.BuildHud();
			m.herocamera = Scenes.BuildCamera();
			m.heroLoader = (Resources.Load("prefeb/actor/HeroLoader") as GameObject).GetComponent<HeroLoader>();
			m.mapGird = new GameObject("MapGird").transform;
			m.trigger = new GameObject("Trigger").transform;
			m.enclosing = new GameObject("Enclosing").transform;
			m.loottrans = new GameObject("Loot").transform;
			m.gird = Resources.Load("prefeb/map/MapGird") as GameObject;
			m.endPointEffect = AutoMapConfig.GetIns().cubeConfig.endEffect;
			go.SetActive(true);
			Host.Run(1f, 0.05f);
			HeroNow.SetWudiAdd();
			return m;
		}

		[Fact]
		public void AutoMapWavesOfHeavyMonstersHoldOneEach()
		{
			AutoMapCreater map = BuildAutoMap();
			// A monster list of the boss alone (weight 100) for the hero's room.
			AutoMapConfig config = AutoMapConfig.GetIns();
			config.MonsterList = new List<GameObject> { config.GetMonster(MonsterType.Boss) };
			ActionInforBase room = map.GetActionByPos(HeroNow.transform.position);
			int before = room.dynamicObject.Count;
			Assert.True(Ends(() => { map.InitMonsterTrigger(new List<ActionInforBase> { room }); return true; }));
			Assert.True(room.dynamicObject.Count > before);
			for (int i = before; i < room.dynamicObject.Count; i++)
			{
				List<MonsterLoadInofr> load = room.dynamicObject[i].GetComponent<AutoMonsterTrigger>().loadlist;
				Assert.Single(load);
				Assert.Equal(1, load[0].number);
			}
		}

		[Fact]
		public void LevelStartDropsTheActorOntoARaisedSpawnAndShowsTheControls()
		{
			// A level start-up wired as a scene would: its spawn point stands 1 above the ground.
			GameObject cam = new GameObject("Camera");
			cam.AddComponent<Camera>();
			cam.AddComponent<HeroCamera>();
			GameObject actor = new GameObject("Actor");
			actor.AddComponent<Rigidbody>();
			GameObject mask = new GameObject("ScreenMask");
			mask.AddComponent<UnityEngine.UI.Image>();
			new GameObject("Joy").transform.SetParent(mask.transform);
			GameObject spawn = new GameObject("Spawn");
			spawn.transform.position = new Vector3(2, 1, 3);
			GameObject go = new GameObject("LevelManager");
			go.SetActive(false);
			LevelManager level = go.AddComponent<LevelManager>();
			level.mainCamera = cam.GetComponent<Camera>();
			level.playerActor = actor;
			level.screenMask = mask;
			level.loadActorPos = spawn.transform;
			level.mapCubeManager = new GameObject("Cubes");
			level.mapCubeManager.AddComponent<MapCubeManager>();
			level.mapLoader = new GameObject("MapLoader");
			go.SetActive(true);
			Host.Run(8f, 0.05f);
			// The actor stands on the spawn point, falls under gravity again, and the camera has it.
			GameObject landed = cam.GetComponent<HeroCamera>().m_target;
			Assert.NotNull(landed);
			Assert.True(landed.GetComponent<Rigidbody>().useGravity);
			Assert.True(mask.transform.GetChild(0).gameObject.activeSelf);
		}

		[Fact]
		public void ColorSweepTintsTheFloorCubesItReachesAndFadesThemBack()
		{
			GameObject cube = new GameObject("Cube");
			cube.layer = LayerMask.NameToLayer("Map_floor");
			cube.AddComponent<BoxCollider>();
			cube.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
			cube.AddComponent<Cube>();
			cube.transform.position = new Vector3(2, 0, 0);
			// A sphere sweep of radius 3 over one second, tinting at half strength for a second.
			GameObject go = new GameObject("ColorEffect");
			go.SetActive(false);
			go.AddComponent<Rigidbody>().isKinematic = true;
			MapCubeColorEffect sweep = go.AddComponent<MapCubeColorEffect>();
			sweep.curve = AnimationCurve.Linear(0, 0, 1, 1);
			sweep.maxSize = new Vector3(3, 0, 0);
			sweep.speed = 1;
			sweep.colliderType = MapCubeColorEffect.ColliderType.Sphere;
			sweep.colorcurve = AnimationCurve.Constant(0, 1, 0.5f);
			go.SetActive(true);
			float darkest = 1;
			for (int i = 0; i < 40; i++)
			{
				Host.Run(0.05f, 0.05f);
				darkest = Mathf.Min(darkest, cube.GetComponent<MeshRenderer>().material.color.r);
			}
			Assert.True(darkest < 0.6f);
			Assert.Equal(1f, cube.GetComponent<MeshRenderer>().material.color.r, 3);
		}

		// Makes the hero's room a room of the given kind and lets the creator's InitXxx build it.
		static ActionInforBase MakeRoom(AutoMapCreater map, int kind, System.Action<AutoMapCreater> init)
		{
			ActionInforBase room = map.GetActionByPos(HeroNow.transform.position);
			room.type = room.type | (ActionType)kind;
			init(map);
			Host.Run(0.5f, 0.05f);
			return room;
		}

		// Stands the hero at pos and presses the enter bar.
		static void Enter(Vector3 pos)
		{
			HeroNow.transform.position = pos;
			Host.Run(0.3f, 0.05f);
			Host.Click(AutoGameControl.GetIns().uigame.enterBar.gameObject);
			Host.Run(0.5f, 0.05f);
		}

		[Fact]
		public void PushBoxPuzzleResetsAndPaysWhenTheBoxIsOnItsTarget()
		{
			MakeRoom(BuildAutoMap(), 256, m => m.InitPushCubeTrigger());
			AutoPushCubeTrigger puzzle = Object.FindObjectOfType<AutoPushCubeTrigger>();
			AutoPushCube box = Object.FindObjectOfType<AutoPushCube>();
			Vector3 b = box.basepos - new Vector3(0, 0.5f, 0);
			// One push from the west moves the box a cell east; the reset point puts it back.
			Enter(b - Vector3.right);
			Assert.True((box.basepos + Vector3.right - box.transform.position).magnitude < 0.01f);
			Enter(Object.FindObjectOfType<AutoResetRoom>().transform.position);
			Assert.True((box.basepos - box.transform.position).magnitude < 0.01f);
			// Two pushes bring it onto the target: the puzzle sinks away and pays its reward.
			int gems = GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem);
			Enter(b - Vector3.right);
			Enter(b);
			Assert.Equal(box.basepos.x + 2, box.transform.position.x, 2);
			Assert.Same(puzzle.child, box.transform.parent);
			Host.Run(4f, 0.05f);
			Assert.True(puzzle == null && box == null);
			Assert.True(GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem) > gems);
		}

		[Fact]
		public void ShopStallSellsItsGunOnceForGoldOrGems()
		{
			MakeRoom(BuildAutoMap(), 64, m => m.InitShopTigger());
			GameManager gm = GameManager.GetGameManager();
			Assert.Equal(3, Object.FindObjectsOfType<AutoShopItem>().Length);
			AutoShopItem stall = Object.FindObjectOfType<AutoShopItem>();
			string gun = stall.GetComponentInChildren<GunAttribute>().GunID;
			// Without money the stall only says what is missing.
			gm.SetCurrencyByType(CurrencyType.Gold, 0);
			gm.SetCurrencyByType(CurrencyType.Gem, 0);
			Enter(stall.transform.position);
			Assert.True(stall != null);
			Assert.StartsWith(TextConfig.GetIns().GetText(361), AutoGameControl.GetIns().uigame.textinfor.infor.text);
			// With money it sells its gun to the hero, once.
			gm.SetCurrencyByType(CurrencyType.Gold, 100000);
			gm.SetCurrencyByType(CurrencyType.Gem, 100000);
			Host.Click(AutoGameControl.GetIns().uigame.enterBar.gameObject);
			Host.Run(0.5f, 0.05f);
			Assert.True(stall == null);
			Assert.True(gm.GetCurrencyByType(CurrencyType.Gold) + gm.GetCurrencyByType(CurrencyType.Gem) < 200000);
			Assert.Equal(gun, gm.GetPlayerEquepWeaponList()[gm.GetPlayerWeaponIndex()].gunID);
			Assert.Equal(2, Object.FindObjectsOfType<AutoShopItem>().Length);
		}

		[Fact]
		public void RouletteSpinsItsPrizesAndLeavesOneGunToCollect()
		{
			MakeRoom(BuildAutoMap(), 512, m => m.InitRouletteTrigger());
			AutoRouletteTrigger roulette = Object.FindObjectOfType<AutoRouletteTrigger>();
			AutoGunLoot[] prizes = Object.FindObjectsOfType<AutoGunLoot>();
			Assert.Equal(4, prizes.Length);
			// The hero steps off the pedestal and back into its ring: the prizes rise, and the enter bar spins them.
			HeroNow.transform.position = roulette.transform.position + new Vector3(0, 0, 4);
			Host.Run(0.3f, 0.05f);
			Enter(roulette.transform.position + Vector3.right);
			Host.Run(8f, 0.05f);
			// One prize is collectable after the spin; the hero picks it up through the enter bar.
			AutoGunLoot[] won = System.Array.FindAll(prizes, p => p.GetComponent<SphereCollider>().enabled);
			Assert.Single(won);
			string gun = won[0].weapon.gunID;
			Enter(won[0].transform.position);
			GameManager gm = GameManager.GetGameManager();
			Assert.Equal(gun, gm.GetPlayerEquepWeaponList()[gm.GetPlayerWeaponIndex()].gunID);
			Assert.True(won[0] == null);
		}

		[Fact]
		public void LightCubeRoomPaysOnceEveryPlateIsLit()
		{
			ActionInforBase room = MakeRoom(BuildAutoMap(), 128, m => m.InitLightCubeTrigger());
			AutoLightCubeTrigger lights = Object.FindObjectOfType<AutoLightCubeTrigger>();
			// The nine plates lie round the room centre; each lights when the hero steps on it.
			Vector3 c = new Vector3(room.rect.center.x, 0, room.rect.center.y);
			int gems = GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem);
			for (int i = 0; i < 9; i++)
			{
				HeroNow.transform.position = c + new Vector3(i % 3 - 1, 0, i / 3 - 1);
				Host.Run(0.1f, 0.05f);
			}
			Assert.Equal(9, lights.staticObj.childCount);
			Host.Run(3f, 0.05f);
			Assert.True(GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem) > gems);
		}

		[Fact]
		public void LotteryRoomChargesGoldRollsThreeReelsAndPaysOnAMatch()
		{
			MakeRoom(BuildAutoMap(), 16, m => m.InitLotteryTrigger());
			AutoLotteryTrigger lottery = Object.FindObjectOfType<AutoLotteryTrigger>();
			GameManager gm = GameManager.GetGameManager();
			UITextInfor text = AutoGameControl.GetIns().uigame.textinfor;
			int cost = lottery.GetLotteryCost();
			// Gold equal to the cost is not enough: the machine says so and takes nothing.
			gm.SetCurrencyByType(CurrencyType.Gold, cost);
			HeroNow.transform.position = lottery.transform.position + new Vector3(0, 0, 4);
			Host.Run(0.3f, 0.05f);
			Enter(lottery.transform.position);
			Assert.Equal(TextConfig.GetIns().GetText(356), text.infor.text);
			Assert.Equal(cost, gm.GetCurrencyByType(CurrencyType.Gold));
			// With more gold a pull takes the cost and rolls the three reels.
			gm.SetCurrencyByType(CurrencyType.Gold, 100000);
			Host.Click(AutoGameControl.GetIns().uigame.enterBar.gameObject);
			Assert.Equal(100000 - cost, gm.GetCurrencyByType(CurrencyType.Gold));
			string won = TextConfig.GetIns().GetText(350), lost = TextConfig.GetIns().GetText(351), said = null;
			for (int i = 0; i < 120; i++)
			{
				Host.Run(0.1f, 0.05f);
				if (text.infor.text == won || text.infor.text == lost) said = text.infor.text;
			}
			LotteryRound[] reels = lottery.staticObj.GetComponentsInChildren<LotteryRound>();
			Assert.Equal(3, reels.Length);
			int a = reels[0].GetItemIndex(reels[0].index), b = reels[1].GetItemIndex(reels[1].index), c = reels[2].GetItemIndex(reels[2].index);
			// Two or three equal symbols win (a chest drops and the next pull costs more); else it is lost.
			bool win = a == b || b == c || a == c;
			Assert.Equal(win ? won : lost, said);
			Assert.Equal(win ? 2 * cost : cost, lottery.GetLotteryCost());
		}
	}
}
