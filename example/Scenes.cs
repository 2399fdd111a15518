// What each scene that the game loads by name creates: the root objects a scene would hold, wired as
// the scene would wire them. Each part of the game registers its scenes in its own Scenes.*.cs file;
// tests build their scenes through these builders too.
using System;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;

namespace AlbeVex.Example
{
	public static partial class Scenes
	{
		public const string First = "StartScene";

		static partial void RegisterTitle();
		static partial void RegisterLoading();
		static partial void RegisterMaps();

		public static void Register()
		{
			RegisterTitle();
			RegisterLoading();
			RegisterMaps();
		}

		public static GameObject FindActive(string name)
		{
			return GameObject.Find(name);
		}

		public static void ShowState()
		{
			GameManager gm = GameManager.GetGameManager();
			Hero hero = AutoGameControl.GetIns().currectHero;
			if (hero != null)
				Console.WriteLine("  hero life " + hero.m_currectLife + " at " + hero.transform.position);
			Console.WriteLine("  gold " + gm.GetCurrencyByType(CurrencyType.Gold) + ", gems " + gm.GetCurrencyByType(CurrencyType.Gem) + ", level " + gm.GetPlayerLevel());
			Console.WriteLine("  tap: " + string.Join(", ", Object.FindObjectsOfType<MonoBehaviour>().Where(b => b is UnityEngine.UI.Selectable || b is UnityEngine.EventSystems.IPointerClickHandler).Select(b => b.name).Distinct()));
			if (hero == null || !hero.gameObject.activeInHierarchy) return;
			// Where to go (the guide arrow's target, the room's end pad, the base's NPCs, the lessons), the
			// monsters left and what the enter bar would enter.
			foreach (TargetArrow a in Object.FindObjectsOfType<TargetArrow>())
				if (a.transform.childCount > 0) Console.WriteLine("  guide arrow to " + Way(hero, a.transform.GetChild(0).position));
			foreach (ActionEndTrigger e in Object.FindObjectsOfType<ActionEndTrigger>())
				Console.WriteLine("  end pad " + (e.child.childCount == 0 ? "open" : "shut") + " at " + Way(hero, e.transform.position));
			foreach (Component c in Object.FindObjectsOfType<UICreatTrigger>().Concat<Component>(Object.FindObjectsOfType<NpcTrigger>()))
				Console.WriteLine("  npc " + c.name + " at " + Way(hero, c.transform.position));
			foreach (AutoTutorialTrigger t in Object.FindObjectsOfType<AutoTutorialTrigger>())
				Console.WriteLine("  lesson " + t.tstep + " at " + Way(hero, t.transform.position));
			Console.WriteLine("  monsters " + Object.FindObjectsOfType<Monster>().Count(m => m.m_currectLife > 0));
			GameObject near = AutoGameControl.GetIns().uigame.enterBar.GetEnterObj();
			if (near != null) Console.WriteLine("  EnterBar enters " + near.name);
		}

		// A point and the stick direction (move X Y) that walks the hero to it under the camera's turn.
		static string Way(Hero hero, Vector3 to)
		{
			Vector3 d = to - hero.transform.position;
			d.y = 0;
			Vector3 s = Quaternion.Euler(0, AutoGameControl.GetIns().heroCamera.yDegree, 0) * d.normalized;
			return to.ToString("F1") + ", " + d.magnitude.ToString("F1") + " away: move " + s.x.ToString("F2") + " " + s.z.ToString("F2");
		}
	}
}
