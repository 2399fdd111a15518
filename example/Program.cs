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
			Host.Seed(1);
			Scenes.Register();
			SceneManager.LoadScene(Scenes.First);
			Host.Run(1f);
			Show();
			// One command a line, or several on a line split by commas.
			string line = null;
			System.Collections.Generic.Queue<string> commands = new System.Collections.Generic.Queue<string>();
			while (!Host.QuitRequested && (commands.Count > 0 || (line = Console.ReadLine()) != null))
			{
				if (commands.Count == 0) foreach (string c in line.Split(',')) commands.Enqueue(c);
				string[] w = commands.Dequeue().Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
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
						if (w.Length > 1 && w[1] == "off") { Host.SetTouches(); break; }
						RectTransform joy = hud.virualjoy.GetShootJoy();
						Vector3 at = joy.TransformPoint(joy.rect.center);
						// The finger lands on the stick, then pushes it aside (the hero aims at the nearest monster).
						Host.SetTouches(new Touch { fingerId = 1, position = at, phase = TouchPhase.Began });
						Host.Frame();
						Host.SetTouches(new Touch { fingerId = 1, position = at + new Vector3(50, 0, 0), phase = TouchPhase.Stationary });
						break;
					case "wait": Host.Run(float.Parse(w[1])); break;
					case "show": Show(); break;
					case "quit": Application.Quit(); break;
					default: Console.WriteLine("commands: click NAME, move X Y, shoot, shoot off, wait SECONDS, show, quit"); break;
				}
			}
			// The engine writes PlayerPrefs to disk when the program ends (quit, end of input, Application.Quit).
			PlayerPrefs.Save();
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
