// Stand-ins for the sign-in and leaderboard service (Google Play Games through Unity's Social API), the
// video-recording service (Everyplay), the analytics service and the device's share sheet. There is no
// account here: sign-in and score reports answer false. Each call prints one line "[service] what".
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class NoAccount : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("[play games] sign-in: no account");
				callback(false);
			}
		}

		public static ILocalUser localUser { get; } = new NoAccount();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("[play games] score " + score + " reported to " + board);
			callback(false);
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public static void Activate() => Debug.Log("[play games] activated");
		public void ShowLeaderboardUI(string board) => Debug.Log("[play games] leaderboard " + board);
	}
}

namespace GooglePlayGames.BasicApi { }
namespace GooglePlayGames.BasicApi.Multiplayer { }

// Recording is supported; the state of a recording is kept.
public static class Everyplay
{
	static bool recording;
	public static event Action<bool> ReadyForRecording;

	public static bool IsRecordingSupported() => true;
	public static bool IsRecording() => recording;

	public static void StartRecording()
	{
		recording = true;
		Debug.Log("[everyplay] recording started");
	}

	public static void StopRecording()
	{
		recording = false;
		Debug.Log("[everyplay] recording stopped");
	}

	public static void SetMetadata(string key, object value) => Debug.Log("[everyplay] " + key + " = " + value);
	public static void ShowSharingModal() => Debug.Log("[everyplay] sharing dialog shown");
	public static void Show() => Debug.Log("[everyplay] videos shown");
}

public class CGoogleAnalytics : MonoBehaviour
{
	public class Tracker
	{
		readonly CGoogleAnalytics owner;
		public Tracker(CGoogleAnalytics owner) { this.owner = owner; }
		public void TrackSession(bool start) => Debug.Log("[analytics] " + owner.appname + " session " + (start ? "start" : "end"));
		public void TrackAppview(string view) => Debug.Log("[analytics] " + owner.appname + " view " + view);
	}

	public string appversion, appname;
	public Tracker analytics;
	public CGoogleAnalytics() { analytics = new Tracker(this); }
}

public static class SocialConnector
{
	public static void Share(string text, string url, string imagePath) => Debug.Log("[share] " + text + " | " + url + " | " + imagePath);
}
