using AlbeVex.Example;
using UnityEngine;
using Xunit;

// The engine stand-in is one global world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlbeVex.Tests
{
	// Each test starts from an empty world with the game's plain-class singletons cleared and the
	// example's scenes registered.
	public abstract class GameTest
	{
		protected GameTest()
		{
			Host.Reset();
			Host.Quiet = true;
			GameManager.g_gameManager = null;
			GameInput.GameInputManager.gameInput = new GameInput.GameInputManager();
			LocalNavMeshBuilder.updateWeight = 0;
			AutoGameControl.GetIns().isTutorial = false;
			Scenes.Register();
		}
	}
}
