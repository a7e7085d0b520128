// The engine's part of the start: builds, blank, the objects that the scripts look up by name or
// hold in their fields, as the game's scenes would, and wires their inspector fields. No scene
// files exist; each level is built here when it loads.
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public const string FirstLevel = "PlayButtonScene";

		/// <summary>The stand-in data server: stubs/DataServer, as a file:// address.</summary>
		public static string DataServerURL
		{
			get
			{
				for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
					if (File.Exists(Path.Combine(dir.FullName, "stubs", "DataServer", "index.php")))
						return new Uri(Path.Combine(dir.FullName, "stubs", "DataServer") + "/").AbsoluteUri;
				throw new DirectoryNotFoundException("stubs/DataServer was not found above " + AppContext.BaseDirectory);
			}
		}

		/// <summary>Resets the engine and loads the first scene; <paramref name="configure"/> sees its objects before they wake.</summary>
		public static void Start(Action<GameObject> configure = null)
		{
			Engine.Reset();
			Sfs2X.SfsServer.Reset();
			FB.Reset();
			Soomla.Store.SoomlaStore.Reset();
			Engine.LevelBuilder = Build;
			Application.LoadLevel(FirstLevel);
			Engine.Frame();
			if (configure != null)
				foreach (GameObject root in Engine.AllObjects.Where(o => o.transform.parent == null).ToArray())
					configure(root);
			foreach (GameObject root in Engine.AllObjects.Where(o => o.transform.parent == null && !o.activeSelf).ToArray())
				root.SetActive(true);
		}

		static void Build(string level)
		{
			if (level == FirstLevel)
				BuildFirstScene();
		}

		static void BuildFirstScene()
		{
			GameObject gameManager = Inactive("GameManager");
			var manager = gameManager.AddComponent<GameManagerNew>();
			manager.FbManager = gameManager.AddComponent<fbTestingScript>();
			gameManager.AddComponent<GoogleLeaderboardd>();
			manager._GoogleAnalyticsObject = gameManager.AddComponent<GoogleAnalyticsV3>();
			gameManager.AddComponent<IAPManager>();
			gameManager.AddComponent<AudioSource>();
			manager.DataServerURL = DataServerURL;

			GameObject serviceLayer = Inactive("ServiceLayer");
			manager.ServiceLayerReference = serviceLayer;
			manager._SmartFoxManager = serviceLayer.AddComponent<SmartFox_Manager>();

			manager._playerController = Inactive("MePlayer").AddComponent<PlayerController>();
			manager.OpponentChokerPlayer = Inactive("OpponentPlayer").AddComponent<PlayerController>();
			Inactive("SoundManager").AddComponent<SoundManager>();

			GameObject scene = Inactive("PlayButtonScene");
			var playScene = scene.AddComponent<PlayButtonSceneManager>();
			playScene.PlayButton = Child(scene, "PlayButton");
			playScene.PlayButton.AddComponent<BoxCollider>().enabled = false;
			playScene.StatusLabel = Child(scene, "Status").AddComponent<UILabel>();
			GameObject notifier = Child(scene, "LevelNotifier");
			playScene.LevelNotifier = notifier.AddComponent<NotificationManager>();
			playScene.LevelNotifier._FBStatusMessage = Child(notifier, "FBS").AddComponent<UILabel>();
			playScene.LevelNotifier.LevelManagerScreen = Child(notifier, "LevelManager", false);
			playScene.LevelNotifier._StartingGamePanel = Child(scene, "StartingGame", false);
		}

		static GameObject Inactive(string name)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			return go;
		}

		static GameObject Child(GameObject parent, string name, bool active = true)
		{
			var go = new GameObject(name);
			go.SetActive(active);
			go.transform.parent = parent.transform;
			return go;
		}
	}
}
