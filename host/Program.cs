// The start: builds the game's scene, starts the engine stand-in and runs typed commands, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static void Main() => Run(Console.In);

		public static void Run(TextReader input)
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Engine.Load(Scene.Build());
			string line;
			while (!Engine.quit && (line = input.ReadLine()) != null)
			{
				if (line.Trim() == "") continue;
				Console.WriteLine("> " + line.Trim());
				Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			Application.Quit();
		}

		// Every command runs at least one frame.
		static void Command(string[] words)
		{
			string arguments = string.Join(" ", words.Skip(1));
			switch (words[0])
			{
				case "tap":
					if (!Press(arguments)) break;
					Engine.Frame();
					Engine.Release();
					break;
				case "press":
					Press(arguments);
					break;
				case "move":
					if (Point(words) is Vector3 to) Engine.Move(to);
					break;
				case "release":
					Engine.Release();
					break;
				case "back":
					Engine.Back();
					break;
				case "wait":
					if (!float.TryParse(arguments, out float seconds)) Console.WriteLine("error: wait takes SECONDS");
					int frames = (int)Math.Round(seconds / Engine.FrameTime);
					for (int i = 1; i < frames && !Engine.quit; i++) Engine.Frame();
					break;
				case "answer":
					if (!DialogManager.Instance.Answer(arguments == "yes")) Console.WriteLine("error: no dialog is open");
					break;
				case "show":
					Show();
					break;
				case "quit":
					Application.Quit();
					return;
				default:
					Console.WriteLine("error: unknown command '" + words[0] + "'");
					break;
			}
			if (!Engine.quit) Engine.Frame();
		}

		// Presses at the centre of the active object NAME (the frontmost of that name), or at X Y in world units.
		static bool Press(string target)
		{
			Vector3? point = Point(("press " + target).Split(' '));
			if (point == null)
			{
				GameObject g = Engine.SceneObjects().Where(o => o.name == target).OrderBy(o => o.transform.position.z).FirstOrDefault();
				if (!g)
				{
					Console.WriteLine("error: no active object '" + target + "'");
					return false;
				}
				point = Camera.main.WorldToScreenPoint(g.transform.position);
			}
			Engine.Press(point.Value);
			return true;
		}

		static Vector3? Point(string[] words)
		{
			if (words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
				return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
			if (words[0] == "move") Console.WriteLine("error: move takes X Y");
			return null;
		}

		// The screen as text, front to back: each active object with an enabled sprite renderer and a sprite
		// that can be seen (on the screen, not scaled to nothing, not faded out).
		static void Show()
		{
			Camera camera = Camera.main;
			Vector3 min = camera.ViewportToWorldPoint(Vector3.zero), max = camera.ViewportToWorldPoint(new Vector3(1, 1));
			foreach (SpriteRenderer r in Engine.SceneObjects().Select(g => g.GetComponent<SpriteRenderer>())
				.Where(r => r && r.enabled && r.sprite && r.color.a > 0).OrderBy(r => r.transform.position.z))
			{
				Bounds b = r.bounds;
				if (b.size.x <= 0 || b.size.y <= 0 || b.max.x < min.x || b.min.x > max.x || b.max.y < min.y || b.min.y > max.y) continue;
				Vector3 p = r.transform.position;
				Console.WriteLine($"  {r.name} [{r.sprite.name}] ({p.x:0.00}, {p.y:0.00}, {p.z:0.00})");
			}
		}
	}
}
