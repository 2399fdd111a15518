// The map scenes: the home base "archor" (Headquarter runs it), the generated maps "group0".."group4"
// (GameDirector builds rooms from MapRoomConfig), and the hand-built levels that LevelConfig names
// ("sc1_lv1"...: LevelDirector walks the MapModules placed in the scene). Each holds the HUD, the hero
// camera, a loot root and the director, wired as the scene would wire them.
using UnityEngine;

namespace AlbeVex.Example
{
	public static partial class Scenes
	{
		public const string Base = "archor";

		static partial void RegisterMaps()
		{
			Host.AddScene(Base, BuildBase);
			for (int g = 0; g < 5; g++)
				Host.AddScene("group" + g, BuildGeneratedMap);
			LevelConfig levels = (Resources.Load("prefeb/config/LevelConfig") as GameObject).GetComponent<LevelConfig>();
			foreach (SectionConfig section in levels.sectionlist)
				for (int i = 0; i < section.levelList.Length; i++)
				{
					// Each level walks a small room, a fight room and, as its last level, the boss room; the
					// second level opens in the gated room.
					string[] rooms = i == section.levelList.Length - 1 ? new[] { "Little_0", "Mid_0", "Boss_0" } : new[] { i == 1 ? "Gate_0" : "Little_0", "Mid_0" };
					Host.AddScene(section.levelList[i], () => BuildLevel(rooms));
				}
		}

		static void BuildBase()
		{
			UIGamePlay hud = BuildHud();
			GameObject hq = Object.Instantiate(Resources.Load("prefeb/map/Headquarter") as GameObject);
			hq.name = "Headquarter";
			Headquarter h = hq.GetComponent<Headquarter>();
			h.heroCamera = BuildCamera();
			h.uigame = hud;
			h.loottrans = new GameObject("Loot").transform;
			h.heroLoader = HeroLoaderPrefab();
			hq.SetActive(true);
		}

		static void BuildGeneratedMap()
		{
			UIGamePlay hud = BuildHud();
			GameObject go = new GameObject("GameDirector");
			go.SetActive(false);
			go.AddComponent<LocalNavMeshBuilder>();
			GameDirector d = go.AddComponent<GameDirector>();
			d.heroCamera = BuildCamera();
			d.uigame = hud;
			d.loottrans = new GameObject("Loot").transform;
			d.lightgroup = new GameObject("Lights");
			d.heroLoader = HeroLoaderPrefab();
			d.viewcurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
			go.SetActive(true);
		}

		static void BuildLevel(string[] rooms)
		{
			UIGamePlay hud = BuildHud();
			GameObject go = new GameObject("LevelDirector");
			go.SetActive(false);
			// The nav mesh is built round the director: its bounds reach every room of the row.
			go.AddComponent<LocalNavMeshBuilder>().m_Size = new Vector3(40 * rooms.Length, 20, 80);
			LevelDirector d = go.AddComponent<LevelDirector>();
			d.heroCamera = BuildCamera();
			d.uigame = hud;
			d.loottrans = new GameObject("Loot").transform;
			d.lightgroup = new GameObject("Lights");
			d.heroLoader = HeroLoaderPrefab();
			d.viewcurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
			d.mapmodue = new MapModule[rooms.Length];
			for (int i = 0; i < rooms.Length; i++)
			{
				// The rooms stand side by side, 20 units apart, as placed in the level scene.
				GameObject room = Object.Instantiate(Resources.Load("prefeb/map/room/" + rooms[i]) as GameObject, new Vector3(20 * i, 0, 0), Quaternion.identity);
				d.mapmodue[i] = room.GetComponent<MapModule>();
			}
			go.SetActive(true);
		}

		public static VirtualCamera BuildCamera()
		{
			GameObject cam = new GameObject("HeroCamera");
			cam.AddComponent<Camera>();
			return cam.AddComponent<VirtualCamera>();
		}

		static HeroLoader HeroLoaderPrefab()
		{
			return (Resources.Load("prefeb/actor/HeroLoader") as GameObject).GetComponent<HeroLoader>();
		}
	}
}
