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
			Assert.Equal(-1, LocalNavMeshBuilder.updateWeight);
			// The room's cubes were shown and the first wave is out; the second waits.
			ActionCreater room = Object.FindObjectOfType<ActionCreater>();
			Transform cubes = room.GetComponentInChildren<MapModule>().GetAllCubeTrans();
			Assert.Equal(64, cubes.childCount);
			foreach (Transform c in cubes)
				Assert.True(c.gameObject.activeSelf && Mathf.Abs(c.localPosition.y + 0.5f) < 0.01f);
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
		public void HandBuiltLevelWalksItsModulesAndReturnsToBase()
		{
			GameManager gm = GameManager.GetGameManager();
			gm.SetTutoriolStep(13);
			AutoMapConfig.GetIns().ResetGame(GameMode.Level, 0, 0, 0);
			SceneManager.LoadScene("sc1_lv1");
			Host.Run(6f, 0.05f);
			Assert.True(HeroNow.gameObject.activeSelf);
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
			GameManager gm = GameManager.GetGameManager();
			gm.SetTutoriolStep(9);
			AutoMapConfig.GetIns().HeadPosIndex = 2;
			SceneManager.LoadScene(Scenes.Base);
			Host.Run(3f, 0.05f);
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
		public void ChallengeRunPicksRoomsByLevelAndSavesProgress()
		{
			GameManager gm = GameManager.GetGameManager();
			gm.SetTutoriolStep(13);
			AutoMapConfig.GetIns().HeadPosIndex = 5;
			SceneManager.LoadScene(Scenes.Base);
			Host.Run(3f, 0.05f);
			// Arriving at the challenge area opens its screen; reopen it once progress stands at 18.
			Tap(Object.FindObjectOfType<UIChalengeMode>(), "Close");
			gm.SetChallengeModeLevel(18);
			HeroNow.transform.position = AutoGameControl.GetIns().headquarter.wujinmodeTrigger.transform.position;
			Host.Run(0.5f, 0.05f);
			Host.Click(AutoGameControl.GetIns().uigame.enterBar.gameObject);
			Host.Run(1f, 0.05f);
			Tap(Object.FindObjectOfType<UIChalengeMode>(), "StartGame");
			Host.Run(12f, 0.05f);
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
		public void GeneratedLayoutJoinsEveryRoomByRoads()
		{
			GameManager.GetGameManager().SetTutoriolStep(13);
			for (int run = 0; run < 20; run++)
			{
				ActionPath path = new ActionPath();
				path.ResetActionInfor(AutoMapConfig.GetIns());
				int w = path.GetActionWidth(), h = path.GetActionHigh();
				List<ActionInforBase> tiles = path.GetActionList();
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

		[Fact]
		public void TutorialRoomTeachesMovingThenSavesTheStep()
		{
			// A new player (tutorial step 0) plays the tutorial rooms of group 0.
			AutoMapConfig.GetIns().GameMode = GameMode.Tutorial;
			SceneManager.LoadScene("group0");
			Host.Run(6f, 0.05f);
			Assert.StartsWith("Tutorial_0", RoomName());
			Assert.False(AutoGameControl.GetIns().uigame.virualjoy.rightJoy.gameObject.activeSelf);
			Host.Run(10f, 0.05f);
			// The move lesson ends on the first push of the stick; the hero walks off its spot and on
			// over the end pad, which closes the tutorial rooms and goes to the base.
			Assert.NotNull(Object.FindObjectOfType<AutoTutorialTrigger>());
			Host.SetAxis("MoveX", 1);
			Host.SetAxis("MoveY", 1);
			Host.Run(2f, 0.05f);
			Host.SetAxis("MoveX", 0);
			Host.SetAxis("MoveY", 0);
			Assert.Null(Object.FindObjectOfType<AutoTutorialTrigger>());
			Host.Run(6f, 0.05f);
			Assert.Equal(1, GameManager.GetGameManager().GetTutoriolStep());
			Assert.Equal(Scenes.Base, SceneManager.GetActiveScene().name);
		}
	}
}
