// Stand-in for the Unity engine (UnityEngine), written for this project: the frame loop on simulated
// time, Invoke and coroutines, destruction at the end of the frame, the log, and level loading. Engine is the stand-in's own class (not
// a Unity name): the host and the tests use it to run frames, click, and reset.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public record LogEntry(LogType Type, string Message);

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Routine> coroutines = new List<Routine>();
		internal static readonly List<Object> destroyLater = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static string pendingLevel;
		internal static bool mouseDown;
		internal static Vector2 mousePosition;
		static bool clickPending;
		static Vector2 clickPosition;

		/// <summary>Seconds of simulated time one frame takes.</summary>
		public const float FrameTime = 0.02f;

		/// <summary>Everything logged through Debug, print and the engine's own messages.</summary>
		public static readonly List<LogEntry> Logs = new List<LogEntry>();

		/// <summary>Writes each log line to the console as it is logged.</summary>
		public static bool Echo;

		/// <summary>Builds the objects of a level once it has loaded; the host sets it.</summary>
		public static Action<string> LevelBuilder;

		/// <summary>Every live object, active or not, in the order they were made.</summary>
		public static IReadOnlyList<GameObject> AllObjects => objects;

		public static int ScriptErrors => Logs.Count(l => l.Type == LogType.Exception);

		public static bool HasQuit { get; private set; }

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components)
					c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			destroyLater.Clear();
			invokes.Clear();
			coroutines.Clear();
			Logs.Clear();
			pendingLevel = null;
			Application.loadedLevelName = string.Empty;
			Time.time = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Screen.width = 1920;
			Screen.height = 1080;
			mouseDown = clickPending = false;
			HasQuit = false;
			Social.Reset();
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>A mouse click at a screen point (GUI coordinates), seen by the next frame.</summary>
		public static void Click(float x = 0, float y = 0)
		{
			clickPending = true;
			clickPosition = new Vector2(x, y);
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames; i++)
				Frame();
		}

		public static void Frame()
		{
			Time.frameCount++;
			// Unlike Unity, where Time.deltaTime is the measured length of the last frame, every
			// frame here advances simulated time by exactly FrameTime times timeScale, so a
			// timeScale of 0.5 gives 0.01 seconds a frame and 0 stops Time.time.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			mouseDown = clickPending;
			mousePosition = clickPosition;
			clickPending = false;

			foreach (MonoBehaviour mb in Live())
				if (!mb.started && mb.enabled)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			// This stub calls FixedUpdate exactly once a frame, whatever the time scale, unlike
			// Unity, which runs it on its own fixed timestep and so zero or more times in one
			// frame.
			Each("FixedUpdate");
			Each("Update");
			foreach (Invocation invoke in invokes.ToArray())
			{
				if (invoke.due > Time.time + 0.0001f || !invokes.Contains(invoke))
					continue;
				if (invoke.repeat >= 0)
					invoke.due += Math.Max(invoke.repeat, FrameTime);
				else
					invokes.Remove(invoke);
				if (!Call(invoke.target, invoke.method))
					Debug.LogError("Trying to Invoke method: " + invoke.target.GetType().Name + "." + invoke.method + " couldn't be called.");
			}
			foreach (Routine routine in coroutines.ToArray())
				if (coroutines.Contains(routine) && routine.Ready())
					Step(routine);
			Each("LateUpdate");
			Each("OnGUI");
			mouseDown = false;
			foreach (Object obj in destroyLater.ToArray())
				Object.DestroyNow(obj);
			destroyLater.Clear();

			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null && !go.persistent)
						Object.DestroyNow(go);
				Application.loadedLevelName = level;
				LevelBuilder?.Invoke(level);
			}
		}

		/// <summary>Ends the run as the player does: OnApplicationQuit on every script.</summary>
		public static void Quit()
		{
			if (HasQuit)
				return;
			HasQuit = true;
			foreach (GameObject go in objects.ToArray())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					Call(mb, "OnApplicationQuit");
		}

		static IEnumerable<MonoBehaviour> Live() =>
			objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
					Call(mb, message);
		}

		internal static void Print(LogType type, string message)
		{
			Logs.Add(new LogEntry(type, message));
			if (Echo)
				Console.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
		}

		/// <summary>Calls a script's method by name, as the engine does; false when it has none.</summary>
		internal static bool Call(MonoBehaviour target, string name, object[] args = null)
		{
			int count = args?.Length ?? 0;
			if (!methods.TryGetValue((target.GetType(), name + count), out MethodInfo method))
			{
				for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
				methods[(target.GetType(), name + count)] = method;
			}
			if (method == null)
				return false;
			try
			{
				object result = method.Invoke(target, args);
				if (result is IEnumerator routine && name != "GetEnumerator")
					target.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
			invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, repeat = repeat });

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var state = new Routine { owner = owner, body = routine, handle = new Coroutine() };
			coroutines.Add(state);
			Step(state);
			return state.handle;
		}

		static void Step(Routine routine)
		{
			try
			{
				if (routine.body.MoveNext())
				{
					routine.waitingFor = routine.body.Current;
					routine.resumeAt = routine.waitingFor is WaitForSeconds wait ? Time.time + wait.seconds : 0;
					routine.resumeFrame = Time.frameCount;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			routine.handle.done = true;
			coroutines.Remove(routine);
		}

		internal sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
			public float repeat;
		}

		internal sealed class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public object waitingFor;
			public float resumeAt;
			public int resumeFrame;
			public Coroutine handle;

			public bool Ready()
			{
				if (resumeFrame >= Time.frameCount)
					return false;
				// A yielded WWW resumes on the very next frame, because this stub's WWW has
				// finished its request when it is built, unlike Unity's WWW, which downloads over
				// several frames.
				return waitingFor switch
				{
					WaitForSeconds _ => Time.time + 0.0001f >= resumeAt,
					Coroutine c => c.done,
					WWW w => w.isDone,
					_ => true,
				};
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
