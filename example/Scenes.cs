// What each scene that the game loads by name creates: the root objects a scene would hold, wired as
// the scene would wire them. Each part of the game registers its scenes in its own Scenes.*.cs file;
// tests build their scenes through these builders too.
using System;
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
		}
	}
}
