// The engine's part of the start: builds, blank, the objects that the scripts look up by name or
// hold in their fields, as the game's scenes would, and wires their inspector fields. No scene
// files exist; each level is built here when it loads.
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		/// <summary>
		/// Start loads this level, and Build treats it as the only level whose roots stay inactive
		/// after building.
		/// </summary>
		public const string FirstLevel = "PlayButtonScene";

		/// <summary>The stand-in data server: stubs/DataServer, as a file:// address.</summary>
		public static string DataServerURL
		{
			get
			{
				// Walks up from the base directory one parent at a time. With base dir/app/bin it
				// checks dir/app/bin/stubs/DataServer/index.php, then
				// dir/app/stubs/DataServer/index.php, and so on, until the file is found or Parent
				// is null. The property is computed anew on every get.
				for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
					if (File.Exists(Path.Combine(dir.FullName, "stubs", "DataServer", "index.php")))
						return new Uri(Path.Combine(dir.FullName, "stubs", "DataServer") + "/").AbsoluteUri;
				// Reached only when no directory up to and including the root holds the index
				// file.
				throw new DirectoryNotFoundException("stubs/DataServer was not found above " + AppContext.BaseDirectory);
			}
		}

		/// <summary>Resets the engine and loads the first scene; <paramref name="configure"/> sees its objects before they wake.</summary>
		public static void Start(Action<GameObject> configure = null)
		{
			// The resets run first, before any object of the new level exists.
			Engine.Reset();
			Sfs2X.SfsServer.Reset();
			FB.Reset();
			Soomla.Store.SoomlaStore.Reset();
			// Every level name goes through Build, and a name Build does not know builds nothing.
			Engine.LevelBuilder = Build;
			Application.LoadLevel(FirstLevel);
			// configure and the activation below look at the objects only after this Frame, and
			// the first level's roots are still inactive then because Build leaves them so.
			Engine.Frame();
			// Only parentless objects are passed, and children are reached through their roots.
			// ToArray takes a snapshot, so configure may add objects while the roots are walked.
			if (configure != null)
				foreach (GameObject root in Engine.AllObjects.Where(o => o.transform.parent == null).ToArray())
					configure(root);
			// Activating a root wakes its active children with it, while children made with active
			// false stay off. Roots that configure switched off are turned on here as well, since
			// every inactive root is selected.
			foreach (GameObject root in Engine.AllObjects.Where(o => o.transform.parent == null && !o.activeSelf).ToArray())
				root.SetActive(true);
		}

		/// <summary>
		/// Levels other than FirstLevel are activated as soon as they are built, so for them there
		/// is no configure step.
		/// </summary>
		static void Build(string level)
		{
			if (level == FirstLevel)
				BuildFirstScene();
			else if (level == "PlayerOptions")
				BuildPlayerOptions();
			else if (level == "Game")
				BuildGame();
			else if (level == "Tests")
				BuildTests();
			if (level != FirstLevel)
				foreach (GameObject root in Engine.AllObjects.Where(o => o.transform.parent == null && !o.activeSelf).ToArray())
					root.SetActive(true);
		}

		/// <summary>
		/// Every root is made inactive, and all the fields below are wired before any of these
		/// objects is active.
		/// </summary>
		static void BuildFirstScene()
		{
			// One object carries GameManagerNew and the services it holds references to. The
			// testing script, the analytics component and, below, both players are written
			// straight into its fields. The leaderboard ID is Trophies.
			GameObject gameManager = Inactive("GameManager");
			var manager = gameManager.AddComponent<GameManagerNew>();
			manager.FbManager = gameManager.AddComponent<fbTestingScript>();
			gameManager.AddComponent<GoogleLeaderboardd>().leaderboardID = "Trophies";
			manager._GoogleAnalyticsObject = gameManager.AddComponent<GoogleAnalyticsV3>();
			gameManager.AddComponent<IAPManager>();
			gameManager.AddComponent<AudioSource>();
			// Resolved here, so a missing stub folder throws while the first level is being built.
			manager.DataServerURL = DataServerURL;

			GameObject serviceLayer = Inactive("ServiceLayer");
			// ServiceLayer is both a field of its own and the holder of the SmartFox_Manager, so
			// either reference reaches the same object.
			manager.ServiceLayerReference = serviceLayer;
			manager._SmartFoxManager = serviceLayer.AddComponent<SmartFox_Manager>();

			// The local and opposing players are separate roots, each with its own
			// PlayerController.
			manager._playerController = Inactive("MePlayer").AddComponent<PlayerController>();
			manager.OpponentChokerPlayer = Inactive("OpponentPlayer").AddComponent<PlayerController>();
			Inactive("SoundManager").AddComponent<SoundManager>();

			// The scene root shares its name with FirstLevel.
			GameObject scene = Inactive("PlayButtonScene");
			var playScene = scene.AddComponent<PlayButtonSceneManager>();
			playScene.PlayButton = Child(scene, "PlayButton");
			// The play button's collider starts disabled, so the button cannot be clicked until
			// some script enables it.
			playScene.PlayButton.AddComponent<BoxCollider>().enabled = false;
			playScene.StatusLabel = Child(scene, "Status").AddComponent<UILabel>();
			GameObject notifier = Child(scene, "LevelNotifier");
			playScene.LevelNotifier = notifier.AddComponent<NotificationManager>();
			playScene.LevelNotifier._FBStatusMessage = Child(notifier, "FBS").AddComponent<UILabel>();
			// LevelManager sits under the notifier and starts inactive, while StartingGame is a
			// sibling of the notifier under the scene root.
			playScene.LevelNotifier.LevelManagerScreen = Child(notifier, "LevelManager", false);
			playScene.LevelNotifier._StartingGamePanel = Child(scene, "StartingGame", false);
		}

		/// <summary>
		/// Builds the lobby: one PlayerOptionSceenManager on the scene root, with panels, template
		/// rows and popups as children that it and the other components point at.
		/// </summary>
		static void BuildPlayerOptions()
		{
			GameObject scene = Inactive("PlayerOptionScene");
			var lobby = scene.AddComponent<PlayerOptionSceenManager>();
			// The local player's summary: Label adds a child with a UILabel for each of Name,
			// Score, Golds and Trophy, and DP gets a UITexture.
			var meta = Child(scene, "PlayerMeta").AddComponent<PlayerDetailMeta>();
			meta.Name = Label(meta.gameObject, "Name");
			meta.DP = Child(meta.gameObject, "DP").AddComponent<UITexture>();
			meta.Score = Label(meta.gameObject, "Score");
			meta.Golds = Label(meta.gameObject, "Golds");
			meta.Trophy = Label(meta.gameObject, "Trophy");
			lobby.PlayerMeta = meta.gameObject;

			lobby.RoomsPanel = Child(scene, "Rooms");
			// The template row stays an active child of Rooms and is handed to addDynamically as
			// RoomPrefab, so rooms are made from an object that already sits in the scene.
			var roomRow = Child(lobby.RoomsPanel, "RoomTemplate").AddComponent<RoomMeta>();
			roomRow.RoomName = Label(roomRow.gameObject, "RoomName");
			roomRow.Stake = Label(roomRow.gameObject, "Stake");
			roomRow.JoinedUsers = Label(roomRow.gameObject, "JoinedUsers");
			lobby.RoomsPanel.AddComponent<addDynamically>().RoomPrefab = roomRow.gameObject;

			// The invitation panel starts inactive. It is both lobby.GiveInvitationInternal and,
			// below, every available player's Notification.
			GameObject challenge = Child(scene, "GiveInvitationInternal", false);
			var notifying = challenge.AddComponent<NotifyingPlayerManager>();
			lobby.GiveInvitationInternal = challenge;
			// invitedPlayerrName keeps the label's GameObject, not the UILabel.
			notifying.invitedPlayerrName = Label(challenge, "InvitedPlayerName").gameObject;
			// CantJoinRoom hangs off the scene root, not off the challenge panel.
			notifying.CantJoinRoom = Child(scene, "CantJoinRoom", false);
			notifying.InviteButton = Child(challenge, "InviteButton");

			GameObject available = Child(scene, "AvailablePlayers");
			var playerRow = Child(available, "PlayerTemplate").AddComponent<AvailablePlayerMeta>();
			playerRow.DP = Child(playerRow.gameObject, "DP");
			playerRow.DP.AddComponent<UITexture>();
			// The row picture carries both a UITexture and a DownloadTexture.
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

			// The countdown panel starts inactive and is reached through
			// BuyIn_Manager.NotifyingOpponent.
			var countdown = Child(scene, "NotifyingOpponent", false).AddComponent<SetNotifyingPlayerManager>();
			countdown.Dp = Child(countdown.gameObject, "Dp");
			countdown.Dp.AddComponent<UITexture>();
			countdown.Name = Label(countdown.gameObject, "Name");
			countdown.Score = Label(countdown.gameObject, "Score");
			countdown.Timer = Label(countdown.gameObject, "Timer");
			var buyIn = Child(scene, "BuyInManager", false).AddComponent<BuyIn_Manager>();
			buyIn.BuyInSlider = Child(buyIn.gameObject, "Slider").AddComponent<UISlider>();
			buyIn.NotifyingOpponent = countdown;
			// The buy-in panel is shared: the challenge panel's manager and both stake selectors
			// below all point at the same object.
			notifying.BuyInManager = buyIn.gameObject;

			var stakes = Child(scene, "StakeSelection").AddComponent<StakeSelection>();
			stakes.Popup = Child(scene, "StakesPopup", false);
			stakes.PopupText = Label(stakes.gameObject, "Stake");
			stakes.BuyInManagerToBeShut = buyIn.gameObject;
			// A second StakeSelection lives inside the challenge panel with its own popup, wired
			// the same way as the lobby one.
			var internalStakes = Child(challenge, "InternalStakeSelection").AddComponent<StakeSelection>();
			internalStakes.Popup = Child(challenge, "InternalPopup", false);
			internalStakes.PopupText = Label(internalStakes.gameObject, "Stake");
			internalStakes.BuyInManagerToBeShut = buyIn.gameObject;
			// Each of the five stake names becomes a child of both popups, so each popup ends with
			// five children named after the stakes.
			foreach (string stake in new[] { "1/2", "25/50", "500/1K", "5K/10K", "250M/500M" })
			{
				Child(stakes.Popup, stake);
				Child(internalStakes.Popup, stake);
			}

			var notification = Child(scene, "NotificationPanel").AddComponent<NotificationManager>();
			notification.LevelManagerScreen = Child(notification.gameObject, "LevelManager", false);
			notification._StartingGamePanel = Child(notification.gameObject, "StartingGame", false);
			// This NotificationManager also holds the lobby scene root, unlike the one built for
			// the first level.
			notification.PlayerOptionsSceneManager = scene;
			lobby.NotificationPanel = notification.gameObject;

			var help = Child(scene, "HelpPanel", false).AddComponent<HelpScreenManager>();
			// Two help pages, both inactive; HelpScreenManager.StartHelpTutorial turns on only the
			// first.
			help.HelpPages = new[] { Child(help.gameObject, "HelpPage1", false), Child(help.gameObject, "HelpPage2", false) };
			lobby.HelpPanel = help.gameObject;
			var cartNotice = Child(scene, "CartConfirmationNotification", false).AddComponent<CartNotificationManager>();
			cartNotice.Notification = Label(cartNotice.gameObject, "Message");
			lobby.CartConfirmationNotification = cartNotice.gameObject;
			lobby.RefreshButton = Child(scene, "RefreshButton");
			lobby.InvitationPanelRefreshButton = Child(scene, "InvitationRefreshButton");
			foreach (GameObject button in new[] { lobby.RefreshButton, lobby.InvitationPanelRefreshButton })
			{
				// Both refresh buttons get a disabled Spin and an enabled BoxCollider.
				button.AddComponent<Spin>().enabled = false;
				button.AddComponent<BoxCollider>();
			}
			lobby.SoundController = Child(scene, "Volume").AddComponent<UISprite>();
			// Tagged Volume in addition to its name.
			lobby.SoundController.tag = "Volume";
			lobby.LoadingRooms = Child(scene, "LoadingRooms");
			lobby.ConnectionLostNotification = Child(scene, "ConnectionLostNotification", false);
			lobby.InviteFriendDisplay = Child(scene, "InviteFriendDisplay", false);
			lobby.TutorialPanel = Child(scene, "TutorialPanel", false);
			lobby.Popup = Child(scene, "Popup", false);
			lobby.CartPanel = Child(scene, "CartPanel", false);
			lobby.JoinRoomNotificationScreen = Child(scene, "JoinRoomNotification", false);
			lobby.SpectateRoomScreen = Child(scene, "SpectateRoomScreen", false);
			// A bare clip that carries only a name.
			lobby.BackgroundMusic = new AudioClip { name = "BackgroundMusic" };
		}

		/// <summary>
		/// Builds the board scene: GameSceneManager on the root, call and raise meta, pot, cards,
		/// chess movers, notifications, the end screen, tutorials and aspect-ratio selection, each
		/// wired to the others as below.
		/// </summary>
		static void BuildGame()
		{
			GameObject scene = Inactive("GameScene");
			var game = scene.AddComponent<GameSceneManager>();
			game.YouPlayerPanel = Child(scene, "YouPlayerPanel");
			game.YouPlayerPanel.AddComponent<YouPlayerDetailMeta>();
			game.myGame = Child(scene, "MyGame");
			game.myGame.AddComponent<CurrentGame>();
			var call = Child(scene, "CallMeta").AddComponent<CallButtonMeta>();
			call.MoneyLogo = Child(call.gameObject, "MoneyLogo", false);
			call.Amount = Label(call.gameObject, "Amount").gameObject;
			// Label creates Amount active and it is then switched off, so
			// CallButtonMeta.ShowCallMoneyComponents is what shows it along with the inactive
			// MoneyLogo.
			call.Amount.SetActive(false);
			game.CallMeta = call.gameObject;
			var raise = Child(scene, "RaiseMeta").AddComponent<RaiseButtonMeta>();
			raise.MoneyLogo = Child(raise.gameObject, "MoneyLogo", false);
			raise.Amount = Label(raise.gameObject, "Amount").gameObject;
			raise.Amount.SetActive(false);
			game.RaiseMeta = raise.gameObject;
			var pot = Child(scene, "PotMoney").AddComponent<pokerMoneyMeta>();
			pot.StakeMoney = Label(pot.gameObject, "StakeMoney").gameObject;
			pot.StakeMoneyLogo = Child(pot.gameObject, "StakeMoneyLogo");
			// The scene camera is shared: GameEndManager.CameraToDisable is set to this same
			// object further down.
			game.CameraToDisable = Child(scene, "GameCamera");
			game.CameraToDisable.AddComponent<Camera>();
			game.GamePanel = Child(scene, "GamePanel");
			game.SpectatorPlayer1Panel = PlayerPanel(scene, "SpectatorPlayer1");
			game.SpectatorPlayer2Panel = PlayerPanel(scene, "SpectatorPlayer2");

			var deck = Child(scene, "Deck").AddComponent<DeckHandler>();
			var myParents = Child(scene, "MyCards").AddComponent<MyCardParents>();
			var yourParents = Child(scene, "YourCards").AddComponent<OpponentCardParents>();
			// The chained assignment makes the deck and the card parents hold the same array of
			// five cards, MyCard0 to MyCard4, all inactive with a UISprite and a UIButton.
			deck.myCards = myParents.MyCards = Cards(myParents.gameObject, "MyCard");
			deck.opponentCards = yourParents.OpponentCards = Cards(yourParents.gameObject, "OpponentCard");
			// Blank cards are separate arrays, referenced only by the parent components.
			myParents.MyBlankCards = Cards(myParents.gameObject, "MyBlankCard");
			yourParents.OpponentBlankCards = Cards(yourParents.gameObject, "OpponentBlankCard");
			// One object carries both MyMove and OpponentMove, and each points back at that object
			// as ChessManager.
			GameObject chess = Child(scene, "ChessManager");
			chess.AddComponent<MyMove>().ChessManager = chess;
			chess.AddComponent<OpponentMove>().ChessManager = chess;
			Child(scene, "Script2").AddComponent<ChessBoard>();

			var notices = Child(scene, "NotificationController").AddComponent<notificationController>();
			notices.NotificationScreen = Child(notices.gameObject, "NotificationScreen", false);
			notices.ConvertPawnPanel = Child(notices.gameObject, "ConvertPawnPanel", false);
			// The message label is not stored in a field; it exists only under ConvertPawnPanel.
			Label(Child(notices.ConvertPawnPanel, "PlayerMoveMessageMessage"), "Message");
			// The four conversion cards are active children of an inactive panel, while the four
			// in-app ones sit directly under the controller.
			notices.QueenCard = Collider(notices.ConvertPawnPanel, "QueenCard");
			notices.BishopCard = Collider(notices.ConvertPawnPanel, "BishopCard");
			notices.RookCard = Collider(notices.ConvertPawnPanel, "RookCard");
			notices.KnightCard = Collider(notices.ConvertPawnPanel, "KnightCard");
			notices.InAppCardConvertQueen = Collider(notices.gameObject, "InAppQueen");
			notices.InAppCardConvertBishop = Collider(notices.gameObject, "InAppBishop");
			notices.InAppCardConvertRook = Collider(notices.gameObject, "InAppRook");
			notices.InAppCardConvertKnight = Collider(notices.gameObject, "InAppKnight");

			// This notifier starts inactive and is handed to GameEndManager as _LevelNotifier.
			var levels = Child(scene, "LevelNotifier", false).AddComponent<NotificationManager>();
			levels._FBStatusMessage = Label(levels.gameObject, "FBS");
			levels.LevelManagerScreen = Child(levels.gameObject, "LevelManager", false);
			// As in the first level, StartingGame is a child of the scene root, not of the
			// notifier.
			levels._StartingGamePanel = Child(scene, "StartingGame", false);

			var end = Child(scene, "GameEnd", false).AddComponent<GameEndManager>();
			end._LevelNotifier = levels.gameObject;
			end._PlayOfflineWinPanel = Child(end.gameObject, "PlayOfflineWin", false);
			end._PlayOfflineLoosePanel = Child(end.gameObject, "PlayOfflineLoose", false);
			end._AskForAdPopup = Child(end.gameObject, "AskForAd", false);
			end.WinButton = Child(end.gameObject, "WinButton", false);
			end.LooseButton = Child(end.gameObject, "LooseButton", false);
			end.WinButtonReal = Collider(end.gameObject, "WinButtonReal");
			// Collider makes an active child, so WinButtonReal is switched off afterwards.
			// LooseButtonReal is made inactive directly and has no collider.
			end.WinButtonReal.SetActive(false);
			end.LooseButtonReal = Child(end.gameObject, "LooseButtonReal", false);
			end.GoToMenuButton = Child(end.gameObject, "GoToMenuButton", false);
			end.FacebookButton = Collider(end.gameObject, "FacebookButton");
			// The share button is active, but its collider is disabled.
			end.FacebookButton.GetComponent<BoxCollider>().enabled = false;
			end.CameraToDisable = game.CameraToDisable;
			end._GameLastStateImage = Child(end.gameObject, "GameLastState");
			end._GameLastStateImage.AddComponent<UITexture>();
			// Both end cameras are inactive children with a Camera and a ScreenShotManager, and
			// both point at the same picture object.
			end.GameEndCamera = ScreenShotCamera(end.gameObject, "EndCamera", end._GameLastStateImage);
			end._FbSharingCamera = ScreenShotCamera(end.gameObject, "FbSharingCamera", end._GameLastStateImage);
			end.LoadingScreenForSharingOnFB = Child(end.gameObject, "SharingOnFacebook", false);
			end._FbImageSharingLoadingIcon = Child(end.LoadingScreenForSharingOnFB, "LoadingIcon");
			end._FbImageSharingLabel = Label(end.LoadingScreenForSharingOnFB, "Shared");
			// The shared label starts hidden, while the loading icon beside it is active.
			end._FbImageSharingLabel.gameObject.SetActive(false);

			var tutorial = Child(scene, "FurtherTutorial").AddComponent<FurtherTutorialManager>();
			// Range(1, 9) yields 1 to 9, so nine inactive panels, Tutorial1 to Tutorial9, fill
			// tutorials in order.
			tutorial.tutorials = Enumerable.Range(1, 9).Select(i => Child(tutorial.gameObject, "Tutorial" + i, false)).ToArray();
			tutorial.TutorialBackground = Child(tutorial.gameObject, "TutorialBackground", false);
			tutorial.SkipButton = Child(tutorial.gameObject, "SkipButton", false);

			var screens = Child(scene, "ScreenSelector").AddComponent<ScreenSelector>();
			// One inactive layout per aspect ratio.
			screens.Aspect16Ratio9 = Child(screens.gameObject, "Aspect16Ratio9", false);
			screens.Aspect16Ratio10 = Child(screens.gameObject, "Aspect16Ratio10", false);
			screens.Aspect3Ratio2 = Child(screens.gameObject, "Aspect3Ratio2", false);
			screens.Aspect4Ratio3 = Child(screens.gameObject, "Aspect4Ratio3", false);
			var loader = Child(scene, "GameSceneLoader").AddComponent<GameSceneLoader>();
			// The loader gets level names, not objects, for each aspect ratio.
			loader.Screen_16_9 = "Board_16_9";
			loader.Screen_16_10 = "Board_16_10";
			loader.Screen_3_2 = "Board_3_2";
			loader.Screen_4_3 = "Board_4_3";
		}

		/// <summary>The first commit's test scripts, as one more level.</summary>
		static void BuildTests()
		{
			// Each script gets its own inactive root, and Build activates all of them once this
			// method returns.
			Inactive("SFS_Manager").AddComponent<SFS_Manager>().UserName = "newcomer";
			Inactive("Share").AddComponent<testIosUrlBld>();
			Inactive("Drag").AddComponent<testingDrag>();
			Inactive("Print").AddComponent<gggg>();
			var rooms = Inactive("AddRoom").AddComponent<AddRoom>();
			// Resources.Load returns null when no Room prefab is found, and the next line then
			// throws.
			rooms.RoomPrefab = (GameObject)Resources.Load("Room", typeof(GameObject));
			// The position is set on the loaded object itself before AddRoom wakes.
			rooms.RoomPrefab.transform.localPosition = new Vector3(1, 5, 0);

			// The tuple assignments wire seven labels in two statements, and each field gets the
			// label's GameObject, not the UILabel.
			var panel = Inactive("CallRaise").AddComponent<dummyCallRaise>();
			(panel.PotMoney, panel.tormerixMoney, panel.tormerixCalledMoney, panel.tormerixRaiseMoney) =
				(Label(panel.gameObject, "Pot").gameObject, Label(panel.gameObject, "P1").gameObject, Label(panel.gameObject, "P1Called").gameObject, Label(panel.gameObject, "P1Raise").gameObject);
			(panel.galbetroMoney, panel.galbetroCalledMoney, panel.galbetroRaiseMoney) =
				(Label(panel.gameObject, "P2").gameObject, Label(panel.gameObject, "P2Called").gameObject, Label(panel.gameObject, "P2Raise").gameObject);
			// GameStatus starts inactive, with a StatusText label inside.
			panel.GameStatus = Child(panel.gameObject, "GameStatus", false);
			Label(panel.GameStatus, "StatusText");
			panel.slider1 = Child(panel.gameObject, "Slider");
			// The slider starts at 0.3.
			panel.slider1.AddComponent<UISlider>().value = 0.3f;
			GameObject game = Inactive("DummyGame");
			game.AddComponent<DummyGamePanel>().CallRaisePanel = panel.gameObject;
			// Each button child points back at DummyGame, whose panel holds the call/raise root.
			foreach (string button in new[] { "pl1Call", "pl1Raise", "pl1Fold", "pl2Call", "pl2Raise", "p21Fold" })
				Child(game, button).AddComponent<dummyG_ButtonMeta>().DummyGameManager = game;
		}

		/// <summary>
		/// Builds the same panel shape as the lobby's PlayerMeta: Name, Score, Golds and Trophy
		/// labels and a DP texture, returned as the component.
		/// </summary>
		static PlayerDetailMeta PlayerPanel(GameObject parent, string name)
		{
			var panel = Child(parent, name).AddComponent<PlayerDetailMeta>();
			panel.Name = Label(panel.gameObject, "Name");
			panel.DP = Child(panel.gameObject, "DP").AddComponent<UITexture>();
			panel.Score = Label(panel.gameObject, "Score");
			panel.Golds = Label(panel.gameObject, "Golds");
			panel.Trophy = Label(panel.gameObject, "Trophy");
			return panel;
		}

		/// <summary>
		/// Always five cards, named by appending 0 to 4 to name, each inactive with a UISprite and
		/// a UIButton; the array keeps that order.
		/// </summary>
		static GameObject[] Cards(GameObject parent, string name) =>
			Enumerable.Range(0, 5).Select(i =>
			{
				GameObject card = Child(parent, name + i, false);
				card.AddComponent<UISprite>();
				card.AddComponent<UIButton>();
				return card;
			}).ToArray();

		/// <summary>
		/// An active child with a BoxCollider; callers that want it hidden switch it off
		/// afterwards.
		/// </summary>
		static GameObject Collider(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<BoxCollider>();
			return go;
		}

		/// <summary>
		/// picture gets one DownloadTexture at most: the first call adds it and later calls reuse
		/// it, so every camera built for the same picture shares one.
		/// </summary>
		static ScreenShotManager ScreenShotCamera(GameObject parent, string name, GameObject picture)
		{
			GameObject go = Child(parent, name, false);
			go.AddComponent<Camera>();
			var shot = go.AddComponent<ScreenShotManager>();
			shot.dt = picture.GetComponent<DownloadTexture>() ?? picture.AddComponent<DownloadTexture>();
			return shot;
		}

		/// <summary>
		/// Returns the UILabel; callers that need the object take its gameObject.
		/// </summary>
		static UILabel Label(GameObject parent, string name) => Child(parent, name).AddComponent<UILabel>();

		/// <summary>
		/// Roots are always created inactive, so their components do not wake until the root is
		/// activated.
		/// </summary>
		static GameObject Inactive(string name)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			return go;
		}

		/// <summary>
		/// active sets only the child's own flag. While the root is inactive nothing under it runs,
		/// and an inactive child stays off even after the root is switched on.
		/// </summary>
		static GameObject Child(GameObject parent, string name, bool active = true)
		{
			var go = new GameObject(name);
			go.SetActive(active);
			go.transform.parent = parent.transform;
			return go;
		}
	}
}
