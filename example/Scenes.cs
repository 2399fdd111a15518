// What each scene that the game loads by name creates: the root objects a scene would hold, wired as
// the scene would wire them. Tests build their scenes through these builders too.
using System;
using UnityEngine;

namespace AlbeVex.Example
{
	public static class Scenes
	{
		public const string First = "StartScene";

		public static void Register()
		{
			Host.AddScene(First, () => { });
		}

		public static GameObject FindActive(string name)
		{
			return GameObject.Find(name);
		}

		public static void ShowState()
		{
		}
	}
}
