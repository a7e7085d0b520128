// The start: a console program that does the engine's part. It builds the first scene, runs
// frames, and reads lines from standard input:
//   Object Method [arg]   sends that message to the object (a click on it)
//   wait N                runs N seconds
//   look Object           prints the object's active state and the texts under it
//   click [X Y]           a mouse click at that screen point
// At the end of input it runs a few seconds, quits and prints what was logged.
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
			}

			Engine.Run(3);
			Application.Quit();
			Console.WriteLine("Logged " + Engine.Logs.Count + " lines: "
				+ Engine.Logs.Count(l => l.Type == LogType.Error) + " errors, " + Engine.ScriptErrors + " script errors");
			foreach (LogEntry entry in Engine.Logs.Where(l => l.Type == LogType.Error || l.Type == LogType.Exception))
				Console.WriteLine(entry.Type + ": " + entry.Message);
		}

		static GameObject FindAny(string name) =>
			GameObject.Find(name) ?? Engine.AllObjects.FirstOrDefault(o => o.name == name);

		/// <summary>Sends the message with its argument turned into the type that the method takes.</summary>
		static void Send(string objectName, string method, string arg)
		{
			GameObject target = GameObject.Find(objectName);
			if (target == null)
			{
				Console.WriteLine("No active object named " + objectName);
				return;
			}
			object value = arg;
			ParameterInfo parameter = target.GetComponents<Component>()
				.Select(c => c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				.FirstOrDefault(m => m != null && m.GetParameters().Length == 1)?.GetParameters()[0];
			if (arg != null && parameter != null && parameter.ParameterType == typeof(GameObject))
				value = FindAny(arg);
			else if (arg != null && parameter != null && parameter.ParameterType != typeof(string))
				value = Convert.ChangeType(arg, parameter.ParameterType, System.Globalization.CultureInfo.InvariantCulture);
			target.SendMessage(method, value);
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
			if (go.GetComponent<Collider>() is Collider collider)
				parts.Add(collider.enabled ? "usable" : "not usable");
			Console.WriteLine(indent + string.Join(", ", parts));
			foreach (Transform child in go.transform)
				Print(child.gameObject, indent + "  ");
		}
	}
}
