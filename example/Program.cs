// The start: plays the host's (the engine's) part. It builds the first scene, registers what each
// scene that the game loads by name creates (Scenes.cs), runs frames and reads typed lines.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AlbeVex.Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Scenes.Register();
			SceneManager.LoadScene(Scenes.First);
			Host.Run(1f);
			Show();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0) continue;
				switch (w[0])
				{
					case "click":
						GameObject go = Scenes.FindActive(string.Join(" ", w.Skip(1)));
						if (go == null) Console.WriteLine("no active object named " + string.Join(" ", w.Skip(1)));
						else { Host.Click(go); Host.Run(0.5f); }
						break;
					case "move":
						Host.SetAxis("MoveX", float.Parse(w[1]));
						Host.SetAxis("MoveY", float.Parse(w[2]));
						break;
					case "shoot":
						UIGamePlay hud = AutoGameControl.GetIns().uigame;
						if (hud == null) { Console.WriteLine("no joystick here"); break; }
						RectTransform joy = hud.virualjoy.GetShootJoy();
						if (w.Length > 1 && w[1] == "off") Host.SetTouches();
						else Host.SetTouches(new Touch { fingerId = 1, position = joy.TransformPoint(joy.rect.center), phase = TouchPhase.Stationary });
						break;
					case "wait": Host.Run(float.Parse(w[1])); break;
					case "show": Show(); break;
					case "quit": return;
					default: Console.WriteLine("commands: click NAME, move X Y, shoot, shoot off, wait SECONDS, show, quit"); break;
				}
				if (Host.QuitRequested) return;
			}
		}

		static void Show()
		{
			Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
			foreach (UnityEngine.UI.Text t in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
				if (!string.IsNullOrEmpty(t.text)) Console.WriteLine("  text " + t.name + ": " + t.text.Replace("\n", " "));
			Scenes.ShowState();
		}
	}
}
