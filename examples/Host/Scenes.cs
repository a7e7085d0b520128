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
			else if (level == "PlayerOptions")
				BuildPlayerOptions();
			if (level != FirstLevel)
				foreach (GameObject root in Engine.AllObjects.Where(o => o.transform.parent == null && !o.activeSelf).ToArray())
					root.SetActive(true);
		}

		static void BuildFirstScene()
		{
			GameObject gameManager = Inactive("GameManager");
			var manager = gameManager.AddComponent<GameManagerNew>();
			manager.FbManager = gameManager.AddComponent<fbTestingScript>();
			gameManager.AddComponent<GoogleLeaderboardd>().leaderboardID = "Trophies";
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

		static void BuildPlayerOptions()
		{
			GameObject scene = Inactive("PlayerOptionScene");
			var lobby = scene.AddComponent<PlayerOptionSceenManager>();
			var meta = Child(scene, "PlayerMeta").AddComponent<PlayerDetailMeta>();
			meta.Name = Label(meta.gameObject, "Name");
			meta.DP = Child(meta.gameObject, "DP").AddComponent<UITexture>();
			meta.Score = Label(meta.gameObject, "Score");
			meta.Golds = Label(meta.gameObject, "Golds");
			meta.Trophy = Label(meta.gameObject, "Trophy");
			lobby.PlayerMeta = meta.gameObject;

			lobby.RoomsPanel = Child(scene, "Rooms");
			var roomRow = Child(lobby.RoomsPanel, "RoomTemplate").AddComponent<RoomMeta>();
			roomRow.RoomName = Label(roomRow.gameObject, "RoomName");
			roomRow.Stake = Label(roomRow.gameObject, "Stake");
			roomRow.JoinedUsers = Label(roomRow.gameObject, "JoinedUsers");
			lobby.RoomsPanel.AddComponent<addDynamically>().RoomPrefab = roomRow.gameObject;

			GameObject challenge = Child(scene, "GiveInvitationInternal", false);
			var notifying = challenge.AddComponent<NotifyingPlayerManager>();
			lobby.GiveInvitationInternal = challenge;
			notifying.invitedPlayerrName = Label(challenge, "InvitedPlayerName").gameObject;
			notifying.CantJoinRoom = Child(scene, "CantJoinRoom", false);
			notifying.InviteButton = Child(challenge, "InviteButton");

			GameObject available = Child(scene, "AvailablePlayers");
			var playerRow = Child(available, "PlayerTemplate").AddComponent<AvailablePlayerMeta>();
			playerRow.DP = Child(playerRow.gameObject, "DP");
			playerRow.DP.AddComponent<UITexture>();
			playerRow.DP.AddComponent<DownloadTexture>();
			playerRow.Name = Label(playerRow.gameObject, "Name").gameObject;
			playerRow.Score = Label(playerRow.gameObject, "Score").gameObject;
			playerRow.Username = Label(playerRow.gameObject, "Username").gameObject;
			playerRow.Trophies = Label(playerRow.gameObject, "Trophies").gameObject;
			playerRow.Notification = challenge;
			available.AddComponent<AddAvailablePlayersDynamically>().AvailablePlayerPrefab = playerRow.gameObject;

			GameObject invitations = Child(scene, "InvitePlayersList");
			var inviteRow = Child(invitations, "InviteTemplate").AddComponent<InvitePlayerMeta>();
			inviteRow.Name = Label(inviteRow.gameObject, "Name").gameObject;
			inviteRow.Score = Label(inviteRow.gameObject, "Score").gameObject;
			inviteRow.Stake = Label(inviteRow.gameObject, "Stake").gameObject;
			inviteRow.Dp = Child(inviteRow.gameObject, "Dp");
			inviteRow.Dp.AddComponent<UITexture>();
			inviteRow.Trophies = Label(inviteRow.gameObject, "Trophies").gameObject;
			invitations.AddComponent<AddInvitePlayersDynamically>().InvitePlayerPrefab = inviteRow.gameObject;

			var countdown = Child(scene, "NotifyingOpponent", false).AddComponent<SetNotifyingPlayerManager>();
			countdown.Dp = Child(countdown.gameObject, "Dp");
			countdown.Dp.AddComponent<UITexture>();
			countdown.Name = Label(countdown.gameObject, "Name");
			countdown.Score = Label(countdown.gameObject, "Score");
			countdown.Timer = Label(countdown.gameObject, "Timer");
			var buyIn = Child(scene, "BuyInManager", false).AddComponent<BuyIn_Manager>();
			buyIn.BuyInSlider = Child(buyIn.gameObject, "Slider").AddComponent<UISlider>();
			buyIn.NotifyingOpponent = countdown;
			notifying.BuyInManager = buyIn.gameObject;

			var stakes = Child(scene, "StakeSelection").AddComponent<StakeSelection>();
			stakes.Popup = Child(scene, "StakesPopup", false);
			stakes.PopupText = Label(stakes.gameObject, "Stake");
			stakes.BuyInManagerToBeShut = buyIn.gameObject;
			var internalStakes = Child(challenge, "StakeSelection").AddComponent<StakeSelection>();
			internalStakes.Popup = Child(challenge, "InternalPopup", false);
			internalStakes.PopupText = Label(internalStakes.gameObject, "Stake");
			internalStakes.BuyInManagerToBeShut = buyIn.gameObject;
			foreach (string stake in new[] { "1/2", "25/50", "500/1K", "5K/10K", "250M/500M" })
			{
				Child(stakes.Popup, stake);
				Child(internalStakes.Popup, stake);
			}

			var notification = Child(scene, "NotificationPanel").AddComponent<NotificationManager>();
			notification.LevelManagerScreen = Child(notification.gameObject, "LevelManager", false);
			notification._StartingGamePanel = Child(notification.gameObject, "StartingGame", false);
			notification.PlayerOptionsSceneManager = scene;
			lobby.NotificationPanel = notification.gameObject;

			var help = Child(scene, "HelpPanel", false).AddComponent<HelpScreenManager>();
			help.HelpPages = new[] { Child(help.gameObject, "HelpPage1", false), Child(help.gameObject, "HelpPage2", false) };
			lobby.HelpPanel = help.gameObject;
			var cartNotice = Child(scene, "CartConfirmationNotification", false).AddComponent<CartNotificationManager>();
			cartNotice.Notification = Label(cartNotice.gameObject, "Message");
			lobby.CartConfirmationNotification = cartNotice.gameObject;
			lobby.RefreshButton = Child(scene, "RefreshButton");
			lobby.InvitationPanelRefreshButton = Child(scene, "InvitationRefreshButton");
			foreach (GameObject button in new[] { lobby.RefreshButton, lobby.InvitationPanelRefreshButton })
			{
				button.AddComponent<Spin>().enabled = false;
				button.AddComponent<BoxCollider>();
			}
			lobby.SoundController = Child(scene, "Volume").AddComponent<UISprite>();
			lobby.SoundController.tag = "Volume";
			lobby.LoadingRooms = Child(scene, "LoadingRooms");
			lobby.InviteFriendDisplay = Child(scene, "InviteFriendDisplay", false);
			lobby.TutorialPanel = Child(scene, "TutorialPanel", false);
			lobby.Popup = Child(scene, "Popup", false);
			lobby.CartPanel = Child(scene, "CartPanel", false);
			lobby.JoinRoomNotificationScreen = Child(scene, "JoinRoomNotification", false);
			lobby.SpectateRoomScreen = Child(scene, "SpectateRoomScreen", false);
			lobby.BackgroundMusic = new AudioClip { name = "BackgroundMusic" };
		}

		static UILabel Label(GameObject parent, string name) => Child(parent, name).AddComponent<UILabel>();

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
