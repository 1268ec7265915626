// Stand-ins for the device plug-ins (local notifications, native dialogs and alerts) and for MiniJSON.
// The user's answer to a dialog comes from the host's `answer yes` / `answer no`.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class LocalNotify
{
	public static void setNotify(string title, string text, string longText, int seconds, int id) =>
		Debug.Log("[notify] in " + seconds + " s, id " + id + ": " + title + " / " + text + " / " + longText);
}

public class DialogManager
{
	public static DialogManager Instance { get; } = new DialogManager();
	string[] labels = new string[3];
	Action<bool> pending;

	public void SetLabel(string decide, string cancel, string close) => labels = new[] { decide, cancel, close };

	public void ShowSelectDialog(string title, string message, Action<bool> callback)
	{
		pending = callback;
		Debug.Log("[dialog] " + title + ": " + message + " [" + labels[0] + " / " + labels[1] + "]");
	}

	// The device's part: the user presses one of the two buttons. False when no dialog is open.
	public bool Answer(bool decide)
	{
		Action<bool> callback = pending;
		pending = null;
		callback?.Invoke(decide);
		return callback != null;
	}
}

public static class EasyAlert
{
	public static event Action<int, int, string, string> alertDismissedEvent;
}

namespace MiniJSON
{
	// Hands on to System.Text.Json: objects become Dictionary<string, object>, arrays List<object>;
	// text that is not JSON gives null.
	public static class Json
	{
		public static object Deserialize(string json)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json)) return Convert(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
