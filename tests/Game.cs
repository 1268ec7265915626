// Runs the built host as the app is started: its own process, its own data folder, typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Tests
{
	sealed class Game
	{
		public static readonly string Server = "file://" + Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/server"));
		public static string Now => DateTime.Now.ToString(CultureInfo.InvariantCulture);
		public readonly string Data = Directory.CreateTempSubdirectory("game").FullName;
		public string Language = "en_US.UTF-8", ServerBase = Server, Seed = "7";
		Process process;

		public static Game Fresh() => new Game();

		// A copy of the game server's stand-in that answers with other values: the location check's whole body.
		public static string ServerAnswering(string ipcheck, string freeCoinWait)
		{
			string folder = Directory.CreateTempSubdirectory("server").FullName, source = new Uri(Server).LocalPath;
			Directory.CreateDirectory(Path.Combine(folder, "appli/EmoTag"));
			File.WriteAllText(Path.Combine(folder, "appli/ipcheck.php"), ipcheck);
			File.WriteAllText(Path.Combine(folder, "appli/EmoTag/Property.php"),
				File.ReadAllText(Path.Combine(source, "appli/EmoTag/Property.php")).Replace("\"FreeCoinWait\": \"180\"", "\"FreeCoinWait\": \"" + freeCoinWait + "\""));
			return "file://" + folder;
		}

		// Saved data as a previous start left it: the tutorial done, and the values given.
		public static Game Played(params (string key, object value)[] saved)
		{
			var game = new Game();
			var prefs = new Dictionary<string, object> { ["setTutorialFlag"] = 1 };
			foreach (var (key, value) in saved) prefs[key] = value;
			File.WriteAllText(Path.Combine(game.Data, "PlayerPrefs.json"), JsonSerializer.Serialize(prefs));
			return game;
		}

		public Dictionary<string, JsonElement> Prefs =>
			JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Path.Combine(Data, "PlayerPrefs.json")));
		public int Pref(string key) => Prefs[key].GetInt32();

		// One start of the app: every command, then the end of input, which quits it.
		public string Run(params string[] commands)
		{
			Start();
			process.StandardInput.Write(string.Join("\n", commands) + "\n");
			return Stop();
		}

		public void Start()
		{
			var start = new ProcessStartInfo("dotnet", typeof(Host.Program).Assembly.Location)
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false,
			};
			start.Environment["GAME_DATA"] = Data;
			start.Environment["LANG"] = Language;
			start.Environment["GAME_SEED"] = Seed;
			if (ServerBase == null) start.Environment.Remove("GAME_SERVER");
			else start.Environment["GAME_SERVER"] = ServerBase;
			process = Process.Start(start);
		}

		// Runs the commands in a started app and returns what they printed.
		public string Do(params string[] commands)
		{
			process.StandardInput.Write(string.Join("\n", commands) + "\nwait 0\n");
			process.StandardInput.Flush();
			var output = new List<string>();
			for (string line; (line = process.StandardOutput.ReadLine()) != "> wait 0";) output.Add(line ?? throw new Exception("the app ended:\n" + string.Join("\n", output)));
			return string.Join("\n", output);
		}

		// Repeats the commands until the output shows the text; all that was printed, or an exception past the limit.
		public string Until(string text, int times, params string[] commands)
		{
			string output = "";
			for (int i = 0; i < times && !output.Contains(text); i++) output += Do(commands) + "\n";
			return output.Contains(text) ? output : throw new Exception("no '" + text + "' after " + times + " times:\n" + output);
		}

		public string Stop()
		{
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			if (!process.WaitForExit(60000)) process.Kill();
			return output;
		}

		// From the last `show`: the number that a row of digits NAME0, NAME1, ... shows, units first.
		public static int Number(string output, string name)
		{
			string digits = "";
			for (int i = 0; Seen(output, name + i) is var d && d != null; i++) digits = d.Value.sprite + digits;
			return int.Parse(digits);
		}

		// From the last `show`: the sprite and position of the frontmost object of that name, or null.
		public static (string sprite, float x, float y)? Seen(string output, string name)
		{
			string screen = output.Substring(output.LastIndexOf("> show", StringComparison.Ordinal) + 1);
			Match m = Regex.Match(screen, @"^  " + Regex.Escape(name) + @" \[(.*)\] \((\S+), (\S+), \S+\)$", RegexOptions.Multiline);
			if (!m.Success) return null;
			return (m.Groups[1].Value, float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture));
		}
	}
}
