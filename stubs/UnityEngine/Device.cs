// Stand-in for the Unity engine: the device and its services (screen, input, time, saved settings,
// the application, the log, web requests, textures). Settings come from environment variables:
// GAME_DATA (the data folder), GAME_SERVER (the game server's base address), GAME_SCREEN (WxH), LANG.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Screen
	{
		static readonly string[] size = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "640x1136").Split('x');
		public static int width => int.Parse(size[0]);
		public static int height => int.Parse(size[1]);
	}

	public static class SystemInfo
	{
		public static string deviceModel => "Headless Android stand-in";
	}

	public enum KeyCode { None, Escape }

	// One pointer, the mouse or one finger; the host feeds it and the back key to Engine.
	public static class Input
	{
		public static Vector3 mousePosition => Engine.pointer;
		public static int touchCount => 0;
		public static bool GetMouseButtonDown(int button) => button == 0 && Engine.pointerDown;
		public static bool GetMouseButton(int button) => button == 0 && Engine.pointerHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && Engine.pointerUp;
		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && Engine.backKey;
		public static float GetAxisRaw(string axisName) => 0;
	}

	// Simulated time: a frame is 1/60 s.
	public static class Time
	{
		public static float deltaTime => Engine.FrameTime;
		public static float time => Engine.frameCount * Engine.FrameTime;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
						prefs[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
				return prefs;
			}
		}

		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static int GetInt(string key) => Prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static string GetString(string key) => Prefs.TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { WriteIndented = true }));
	}

	public enum RuntimePlatform { OSXEditor, WindowsPlayer, IPhonePlayer, Android }
	public enum SystemLanguage { English, Japanese }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		// Android, the game's main target: its back key and its share paths.
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static SystemLanguage systemLanguage =>
			(Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath => Folder(Environment.GetEnvironmentVariable("GAME_DATA") ?? "data");
		public static string temporaryCachePath => Folder(Path.Combine(persistentDataPath, "cache"));

		static string Folder(string path)
		{
			path = Path.GetFullPath(path);
			Directory.CreateDirectory(path);
			return path;
		}

		public static void OpenURL(string url) => Debug.Log("[url] " + url);
		public static void CaptureScreenshot(string filename) => Debug.Log("[screenshot] " + filename);
		public static void Quit() => Engine.Quit();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
		public static void LogError(object message) => Console.WriteLine("[error] " + message);
	}

	// Fetches at once, so isDone is true when the constructor returns. GAME_SERVER replaces the scheme and
	// host of every address, e.g. with file:///…/stubs/server, the game server's stand-in.
	public class WWW
	{
		public bool isDone => true;
		public string error;
		public string text = "";

		public WWW(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (!string.IsNullOrEmpty(server)) url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
			try
			{
				if (url.StartsWith("file://")) text = File.ReadAllText(new Uri(url).LocalPath);
				else using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(2) }) text = http.GetStringAsync(url).GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture2D : Object
	{
		public int width, height;
		public FilterMode filterMode;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Takes the size from a PNG's header; the pixels are not decoded.
		public bool LoadImage(byte[] data)
		{
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}
}
