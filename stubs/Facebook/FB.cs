// Stand-in for the Facebook SDK for Unity (FB, FBResult, HttpMethod, OGActionType), written for this
// project. It keeps a small directory of users and friends, the posts, requests and photos made, and
// serves graph.facebook.com picture lookups to WWW with a blank picture; each request, feed post and
// photo taken is printed to the log. Login signs in as the user that the setting FACEBOOK_USER (an
// environment variable, or FB.LoginUser) names, and is refused where none is named.
using System.Runtime.CompilerServices;
using System.Text.Json;
using Facebook;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }

	public enum OGActionType { Send, AskFor, Turn }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; }
	public string Error { get; }
	public Texture2D Texture => null;
}

public static class FB
{
	/// <summary>The directory: user id to full name.</summary>
	public static readonly Dictionary<string, string> Users = new Dictionary<string, string>();
	public static readonly Dictionary<string, List<string>> Friends = new Dictionary<string, List<string>>();
	/// <summary>What was posted: feed stories, app requests and photos, each as a line of text.</summary>
	public static readonly List<string> Posts = new List<string>();
	public static readonly List<string> Requests = new List<string>();
	public static readonly List<string> Photos = new List<string>();

	/// <summary>The user that Login signs in as; none means Login is refused.</summary>
	public static string LoginUser;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = string.Empty;
	public static string AppId => "100000000000000";

	[ModuleInitializer]
	internal static void Setup()
	{
		WWW.Serve("graph.facebook.com", Picture);
		Reset();
	}

	public static void Reset()
	{
		Users.Clear();
		Friends.Clear();
		Posts.Clear();
		Requests.Clear();
		Photos.Clear();
		Users["100001"] = "Ada Sample";
		Users["100002"] = "Ben Sample";
		Users["100003"] = "Cleo Sample";
		Friends["100001"] = new List<string> { "100002", "100003" };
		Friends["100002"] = new List<string> { "100001" };
		Friends["100003"] = new List<string> { "100001" };
		LoginUser = Environment.GetEnvironmentVariable("FACEBOOK_USER");
		IsLoggedIn = false;
		UserId = string.Empty;
	}

	/// <summary>Answers on a later frame, as the SDK does once it has loaded.</summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		var answer = new GameObject("FacebookInit");
		answer.AddComponent<FacebookInitAnswer>().callback = onInitComplete;
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		IsLoggedIn = !string.IsNullOrEmpty(LoginUser) && Users.ContainsKey(LoginUser);
		UserId = IsLoggedIn ? LoginUser : string.Empty;
		callback?.Invoke(IsLoggedIn
			? Answer(new { is_logged_in = true, user_id = UserId, access_token = "token-" + UserId })
			: new FBResult(null, "Login refused: no user is set"));
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, WWWForm formData = null)
	{
		string path = query.Split('?')[0].Trim('/');
		string[] parts = path.Split('/');
		if (parts[0].StartsWith("v2"))
			parts = parts.Skip(1).ToArray();
		string user = parts[0] == "me" ? (IsLoggedIn ? UserId : null) : parts[0];
		FBResult result;
		if (user == null || !Users.ContainsKey(user))
			result = new FBResult(null, "(#803) Some of the aliases you requested do not exist: " + parts[0]);
		else if (parts.Length == 1 && method == Facebook.HttpMethod.GET)
			result = Answer(new { id = user, name = Users[user] });
		else if (parts[1] == "friends" && method == Facebook.HttpMethod.GET)
			result = Answer(new { data = Friends.GetValueOrDefault(user, new List<string>()).Select(f => new { id = f, name = Users[f] }) });
		else if (parts[1] == "photos" && method == Facebook.HttpMethod.POST && formData != null && formData.fields.TryGetValue("image", out object image))
		{
			Taken(Photos, "photo", user + ": " + formData.fields.GetValueOrDefault("name") + " [" + ((byte[])image)?.Length + " bytes]");
			result = Answer(new { id = "photo" + Photos.Count });
		}
		else
			result = new FBResult(null, "Unsupported request: " + query);
		callback?.Invoke(result);
	}

	/// <summary>Recipients named in "to" must be in the directory, else the dialog is cancelled.</summary>
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		FBResult result;
		if (!IsLoggedIn)
			result = new FBResult(null, "The user is not logged in");
		else if (to != null && !to.All(Users.ContainsKey))
			result = Answer(new { cancelled = true });
		else
		{
			string[] recipients = to ?? Friends.GetValueOrDefault(UserId, new List<string>()).Except(excludeIds ?? new string[0]).ToArray();
			Taken(Requests, "request", UserId + " -> " + string.Join(",", recipients) + ": " + message);
			result = Answer(new { request = "request" + Requests.Count, to = recipients });
		}
		callback?.Invoke(result);
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string name = "", string caption = "", string description = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Taken(Posts, "feed post", (IsLoggedIn ? UserId : "guest") + ": " + linkName + " | " + linkCaption + " | " + link);
		callback?.Invoke(Answer(new { id = "post" + Posts.Count }));
	}

	static FBResult Answer(object value) => new FBResult(JsonSerializer.Serialize(value));

	static void Taken(List<string> list, string kind, string line)
	{
		list.Add(line);
		Debug.Log("Facebook " + kind + ": " + line);
	}

	/// <summary>graph.facebook.com/ID/picture: with redirect=false the picture's address as JSON, else a blank picture.</summary>
	static byte[] Picture(string url)
	{
		var uri = new Uri(url);
		string[] parts = uri.AbsolutePath.Trim('/').Split('/');
		if (parts.Length != 2 || parts[1] != "picture")
			return null;
		var query = uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
			.Select(p => p.Split('=')).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : string.Empty);
		int width = int.TryParse(query.GetValueOrDefault("width"), out int w) ? w : 50;
		int height = int.TryParse(query.GetValueOrDefault("height"), out int h) ? h : 50;
		if (query.GetValueOrDefault("redirect") == "false")
			return JsonSerializer.SerializeToUtf8Bytes(new { data = new { url = "https://graph.facebook.com/" + parts[0] + "/picture?width=" + width + "&height=" + height, is_silhouette = true } });
		return Png.Blank(width, height);
	}
}

/// <summary>Hands FB.Init's answer to the caller on the next frame, then goes away.</summary>
public class FacebookInitAnswer : MonoBehaviour
{
	internal InitDelegate callback;

	void Update()
	{
		Destroy(gameObject);
		callback?.Invoke();
	}
}
