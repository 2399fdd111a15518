// The UI part's scenes: the title screen ("StartScene") and the lobby ("arcade"), each one view
// from src/Resources/prefeb/ui; BuildHud gives the in-game HUD that the level scenes hold.
using UnityEngine;

namespace AlbeVex.Example
{
	public static partial class Scenes
	{
		public const string Lobby = "arcade";

		static partial void RegisterTitle()
		{
			Host.AddScene(First, () => Object.Instantiate(Resources.Load<GameObject>("prefeb/ui/StartScene")).name = First);
			Host.AddScene(Lobby, BuildLobby);
		}

		// The lobby's hero stage shows the heroes as models (their script off); waking, they still set
		// their guns and skills on a HUD, whose pause button the lobby does not show (as in the base).
		static void BuildLobby()
		{
			BuildHud().HidePauseBtn();
			Object.Instantiate(Resources.Load<GameObject>("prefeb/ui/arcade")).name = Lobby;
		}

		/// <summary>
		/// The HUD (UIGamePlay with its widgets wired), made the game's current HUD; its tutorial
		/// overlay is switched on as the scene holds it, and hides itself on its first frame.
		/// </summary>
		public static UIGamePlay BuildHud()
		{
			GameObject hud = Object.Instantiate(Resources.Load<GameObject>("prefeb/ui/UIGamePlay"));
			hud.name = "UIGamePlay";
			UIGamePlay ui = hud.GetComponent<UIGamePlay>();
			AutoGameControl.GetIns().uigame = ui;
			ui.tutorialui.gameObject.SetActive(true);
			return ui;
		}
	}
}
