// The start: a console program that does the engine's part. It builds the first scene, runs
// frames, and reads lines from standard input:
//   Object Method [arg]   sends that message to the object (a click on it); an inactive object is
//                         reached when no active one has the name; Object SetActive true|false
//   wait N                runs N seconds
//   look Object           prints the object's active state and the texts, pictures and cameras under it
//   click [X Y]           a mouse click at that screen point
// At the end of input (or once the game quits) it runs a few seconds, quits and prints what was logged.
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static void Main()
		{
			Engine.Echo = true;
			Scenes.Start();
			Action<string> build = Engine.LevelBuilder;
			Engine.LevelBuilder = level =>
			{
				Console.WriteLine("Loaded level " + level);
				build(level);
			};
			Engine.Run(1);
			var manager = GameManagerNew.instance;
			var play = GameObject.Find("PlayButton");
			Console.WriteLine("Boot: " + (manager._DummyNames?.Length ?? 0) + " dummy names loaded; Facebook "
				+ (manager.FbManager.enabled ? "initialised" : "not initialised") + "; Play "
				+ (play != null && play.GetComponent<BoxCollider>().enabled ? "enabled" : "disabled"));

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#"))
					continue;
				Console.WriteLine("> " + line.Trim());
				if (words[0] == "wait" && words.Length > 1)
					Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				else if (words[0] == "look" && words.Length > 1)
					Look(words[1]);
				else if (words[0] == "click")
				{
					Engine.Click(words.Length > 2 ? float.Parse(words[1]) : 0, words.Length > 2 ? float.Parse(words[2]) : 0);
					Engine.Frame();
				}
				else if (words.Length > 1)
				{
					Send(words[0], words[1], words.Length > 2 ? words[2] : null);
					Engine.Frame();
				}
				else
					Console.WriteLine("? Object Method [arg] | wait N | look Object | click [X Y]");
				if (Engine.HasQuit)
					break;
			}

			if (!Engine.HasQuit)
			{
				Engine.Run(3);
				Application.Quit();
			}
			Console.WriteLine("Logged " + Engine.Logs.Count + " lines: "
				+ Engine.Logs.Count(l => l.Type == LogType.Error) + " errors, " + Engine.ScriptErrors + " script errors");
			foreach (LogEntry entry in Engine.Logs.Where(l => l.Type == LogType.Error || l.Type == LogType.Exception))
				Console.WriteLine(entry.Type + ": " + entry.Message);
		}

		static GameObject FindAny(string name) =>
			GameObject.Find(name) ?? Engine.AllObjects.FirstOrDefault(o => o.name == name);

		/// <summary>
		/// Sends the message to the method of that name taking as many arguments as are given, with the
		/// argument turned into its type; a line that can't be delivered says why.
		/// </summary>
		static void Send(string objectName, string method, string arg)
		{
			GameObject target = FindAny(objectName);
			if (target == null)
			{
				Console.WriteLine("No object named " + objectName);
				return;
			}
			if (method == "SetActive" && bool.TryParse(arg, out bool active))
			{
				target.SetActive(active);
				return;
			}
			int count = arg == null ? 0 : 1;
			MethodInfo found = target.GetComponents<MonoBehaviour>()
				.SelectMany(c => Methods(c.GetType()))
				.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == count);
			if (found == null)
			{
				Console.WriteLine(objectName + " has no method " + method + " taking " + count + " argument" + (count == 1 ? "" : "s"));
				return;
			}
			object value = arg;
			Type type = count == 1 ? found.GetParameters()[0].ParameterType : null;
			try
			{
				if (type == typeof(GameObject))
					value = FindAny(arg) ?? throw new FormatException("no object named " + arg);
				else if (type != null && type != typeof(string) && type != typeof(object))
					value = Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
			{
				Console.WriteLine("Can't turn \"" + arg + "\" into the " + type.Name + " that " + method + " takes: " + e.Message);
				return;
			}
			target.SendMessage(method, value);
		}

		static IEnumerable<MethodInfo> Methods(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return m;
		}

		static void Look(string name)
		{
			GameObject target = FindAny(name);
			if (target == null)
			{
				Console.WriteLine("No object named " + name);
				return;
			}
			Print(target, "");
		}

		static void Print(GameObject go, string indent)
		{
			var parts = new List<string> { go.name, go.activeInHierarchy ? "active" : "inactive" };
			if (go.GetComponent<UILabel>() is UILabel label)
				parts.Add("label \"" + label.text + "\"");
			if (go.GetComponent<UISprite>() is UISprite sprite)
				parts.Add("sprite " + sprite.spriteName);
			if (go.GetComponent<UITexture>()?.mainTexture is Texture picture)
				parts.Add("picture " + picture.width + "x" + picture.height);
			if (go.GetComponent<Camera>() is Camera camera)
				parts.Add("camera depth " + camera.depth);
			if (go.GetComponent<Collider>() is Collider collider)
				parts.Add(collider.enabled ? "usable" : "not usable");
			Console.WriteLine(indent + string.Join(", ", parts));
			foreach (Transform child in go.transform)
				Print(child.gameObject, indent + "  ");
		}
	}
}
