// The "Loading" scene that GameManager.gotoNextScene opens between two scenes: one root object with
// the game's LoadingScene script, which loads the scene asked for.
using UnityEngine;

namespace AlbeVex.Example
{
	public static partial class Scenes
	{
		public const string Loading = "Loading";

		static partial void RegisterLoading()
		{
			Host.AddScene(Loading, () => new GameObject("LoadingScene").AddComponent<LoadingScene>());
		}
	}
}
