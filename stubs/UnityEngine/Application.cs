// Stand-in for the Unity engine (UnityEngine), written for this project: the static services the
// scripts call (Application, Screen, Time, Input, Debug, Random, Resources, GUI, Social, Caching).
namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static readonly string root = Path.Combine(Path.GetTempPath(), "engine-standin-" + Environment.ProcessId);

		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static bool runInBackground { get; set; }
		public static bool isEditor => false;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string dataPath => Directory.CreateDirectory(Path.Combine(root, "Data")).FullName;
		public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(root, "Persistent")).FullName;

		/// <summary>The level loads at the end of the current frame.</summary>
		public static void LoadLevel(string name) => Engine.pendingLevel = name;

		public static void OpenURL(string url) => Engine.Print(LogType.Log, "OpenURL: " + url);

		public static void Quit()
		{
			Engine.Print(LogType.Log, "Application.Quit");
			Engine.Quit();
		}

		public static void CaptureScreenshot(string filename) =>
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Png.Blank(Screen.width, Screen.height));
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1920;
		public static int height { get; internal set; } = 1080;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Engine.FrameTime;
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Input
	{
		public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(LogType.Log, message?.ToString() ?? "Null");
		public static void LogError(object message) => Engine.Print(LogType.Error, message?.ToString() ?? "Null");
		public static void LogException(Exception exception) => Engine.Print(LogType.Exception, exception.ToString());
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		/// <summary>Whole numbers: max is excluded.</summary>
		public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
	}

	public static class Resources
	{
		/// <summary>No assets ship with the scripts: every load gives a blank placeholder.</summary>
		public static Object Load(string path) => new Texture2D(1, 1) { name = path };

		/// <summary>A blank prefab (the callers ask for GameObjects).</summary>
		public static Object Load(string path, Type systemTypeInstance) => new GameObject(path, true);
	}

	public static class GUI
	{
		/// <summary>True in the frame that a click lands inside the button.</summary>
		public static bool Button(Rect position, string text) =>
			Engine.mouseDown && position.Contains(Engine.mousePosition);
	}

	public static class Caching
	{
		public static bool CleanCache() => true;
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	/// <summary>The sign-in and leaderboard service: a stand-in that signs in at once and keeps the reported scores.</summary>
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}

		static LocalUser user = new LocalUser();

		/// <summary>Reported scores by leaderboard id (the stand-in's own record).</summary>
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

		public static ILocalUser localUser => user;

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
				Scores[board ?? string.Empty] = score;
			callback(user.authenticated);
		}

		public static void ShowLeaderboardUI()
		{
			foreach (var pair in Scores)
				Engine.Print(LogType.Log, "Leaderboard " + pair.Key + ": " + pair.Value);
		}

		internal static void Reset()
		{
			user = new LocalUser();
			Scores.Clear();
		}
	}
}

namespace UnityEngine.UI { }
namespace UnityEngine.SceneManagement { }
namespace UnityTest { }
