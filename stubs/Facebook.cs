// Stand-in for the Facebook SDK (a sign-in and social server): FB answers from an in-memory graph
// of the player and the friends the host adds; MiniJSON hands on to System.Text.Json. Nothing
// leaves the machine. The members under "Host side" are not SDK API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>Objects as Dictionary, arrays as List, integers as long; null for bad text.</summary>
		public static object Deserialize(string json)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }

		private static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Read).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}

public class FBResult
{
	public string Text;
	public string Error;
	public Texture2D Texture;
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }
	public static string AppId { get { return "1000"; } }

	#region Host side

	public const string PlayerId = "1";
	private static readonly Dictionary<string, string> _names = new Dictionary<string, string>();
	private static readonly Dictionary<string, int> _scores = new Dictionary<string, int>();
	private static string[] _picked = new string[0];
	public static readonly List<string> feeds = new List<string>();

	/// <summary>A friend of the player; the player's own id sets the player's stored score.</summary>
	public static void AddFriend(string id, string name, int? score)
	{
		_names[id] = name;
		if (score.HasValue) _scores[id] = score.Value;
	}

	/// <summary>The friends the player picks in the next app request; none closes the dialog.</summary>
	public static void PickFriends(params string[] ids) { _picked = ids; }

	public static int? ScoreOf(string id)
	{
		int score;
		return _scores.TryGetValue(id, out score) ? score : (int?)null;
	}

	internal static void Clear()
	{
		IsInitialized = IsLoggedIn = false;
		UserId = null;
		_names.Clear();
		_scores.Clear();
		_picked = new string[0];
		feeds.Clear();
		_names[PlayerId] = "Player";
	}

	static FB() { Clear(); }

	#endregion

	public static void Init(Action onInitComplete)
	{
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		FBResult result = Offline();
		if (result == null)
		{
			IsLoggedIn = true;
			UserId = PlayerId;
			result = new FBResult { Text = "{\"user_id\":\"" + PlayerId + "\"}" };
		}
		if (callback != null) callback(result);
	}

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback = null, Dictionary<string, string> formData = null)
	{
		FBResult result = Refused() ?? Serve(query, method, formData);
		if (callback != null) callback(result);
	}

	private static FBResult Serve(string query, Facebook.HttpMethod method, Dictionary<string, string> formData)
	{
		if (query == "/me/scores" && method == Facebook.HttpMethod.POST)
		{
			_scores[UserId] = int.Parse(formData["score"]);
			return new FBResult { Text = "{\"success\":true}" };
		}
		if (query == "/" + AppId + "/scores" && method == Facebook.HttpMethod.GET)
		{
			var data = _scores.Where(s => _names.ContainsKey(s.Key))
				.Select(s => new { user = new { id = s.Key, name = _names[s.Key] }, score = s.Value });
			return new FBResult { Text = JsonSerializer.Serialize(new { data = data }) };
		}
		string[] parts = query.Split('/', '?');
		if (parts.Length > 2 && parts[2] == "picture" && _names.ContainsKey(parts[1]))
		{
			return new FBResult { Text = string.Empty, Texture = new Texture2D(150, 150) };
		}
		return new FBResult { Error = "unsupported request " + query };
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference,
		Dictionary<string, string[]> properties, Action<FBResult> callback)
	{
		FBResult result = Refused();
		if (result == null)
		{
			feeds.Add(linkName + " " + linkCaption);
			Debug.Log("Facebook: posted to the feed: " + feeds.Last());
			result = new FBResult { Text = "{\"id\":\"" + PlayerId + "_" + feeds.Count + "\"}" };
		}
		if (callback != null) callback(result);
	}

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds,
		int? maxRecipients, string data, string title, Action<FBResult> callback)
	{
		FBResult result = Refused();
		if (result == null)
		{
			string[] ids = _picked.Where(id => _names.ContainsKey(id) && id != PlayerId).ToArray();
			result = new FBResult { Text = ids.Length == 0 ? "{\"cancelled\":true}" : JsonSerializer.Serialize(new { request = "req" + ids.Length, to = ids }) };
		}
		if (callback != null) callback(result);
	}

	/// <summary>The error a logged-in call gets offline or before login; null when it may go on.</summary>
	private static FBResult Refused()
	{
		return Offline() ?? (IsLoggedIn ? null : new FBResult { Error = "not logged in" });
	}

	private static FBResult Offline()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) return new FBResult { Error = "network unreachable" };
		return null;
	}
}
