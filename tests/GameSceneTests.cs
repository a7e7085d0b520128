using UnityEngine;

public class GameSceneTests : GameTest
{
	/// <summary>Signs in and starts a game against the computer (easy).</summary>
	static GameSceneManager ComputerGame()
	{
		SignIn().PlayWithComputer("easy");
		Engine.Run(1);
		return Find("GameScene").GetComponent<GameSceneManager>();
	}

	static GameObject[] Hand(string name) =>
		Enumerable.Range(0, 5).Select(i => { var card = new GameObject(name + i); card.AddComponent<UISprite>(); card.AddComponent<UIButton>(); card.SetActive(false); return card; }).ToArray();

	static DeckHandler NewDeck()
	{
		var deck = new GameObject("Deck").AddComponent<DeckHandler>();
		deck.myCards = Hand("Mine");
		deck.opponentCards = Hand("Theirs");
		return deck;
	}

	static GameObject Piece(string square, string type, string colour)
	{
		var piece = new GameObject("piece_" + square);
		piece.AddComponent<MeshFilter>().mesh.name = type + " Instance";
		piece.AddComponent<MeshRenderer>().material.name = "Piece_" + colour;
		return piece;
	}

	[Fact]
	public void DealingFillsBothHandsFaceUpAndFaceDown()
	{
		ComputerGame();
		var deck = Find("Deck").GetComponent<DeckHandler>();

		deck.FlipInitialCards();
		Engine.Run(3.1f);
		Assert.Equal((2, 2), (deck.MyCardIndexer, deck.OpponentCardIndexer));
		deck.ShowMyNextCard();
		deck.ShowOpponentNextCard();
		Assert.Equal((3, 3), (deck.MyCardIndexer, deck.OpponentCardIndexer));
		deck.ShowAllCards();
		deck.ShowMyNextCard();

		Assert.Equal((5, 5), (deck.MyCardIndexer, deck.OpponentCardIndexer));
		Assert.All(deck.myCards, c => Assert.Matches("^w[pQNBR]$", c.name));
		Assert.All(deck.myCards, c => Assert.Equal(c.GetComponent<UISprite>().spriteName + "Selected", c.GetComponent<UIButton>().pressedSprite));
		Assert.All(deck.opponentCards, c => Assert.Matches("^b[pQNBR]_[a-h][678]$", c.name));
		Assert.All(deck.opponentCards, c => Assert.Equal("cardback", c.GetComponent<UISprite>().spriteName));
		Assert.Equal(2, deck.FindIndexOf(deck.myCards[2]));
		Assert.Equal(-1, deck.FindIndexOf(deck.opponentCards[2]));

		deck.DestroySelective(new List<object> { 1, 0, 1, 0, 1 }, new List<object> { 0L, 1L, 1L, 1L, 1L });
		Assert.Equal(new[] { true, false, true, false, true }, deck.myCards.Select(c => c.activeSelf));
		Assert.Equal(new[] { true, false, true, false, true }, Find("MyCards").GetComponent<MyCardParents>().MyBlankCards.Select(c => c.activeSelf));
		Assert.False(deck.opponentCards[0].activeSelf);
		AssertNoScriptError();
	}

	[Fact]
	public void DealingCanGiveRooksAndSpectatorsSeeEveryCard()
	{
		Boot();
		var names = new List<string>();
		for (int i = 0; i < 20; i++)
		{
			var deck = NewDeck();
			deck.ShowAllCards();
			names.AddRange(deck.myCards.Concat(deck.opponentCards).Select(c => c.name));
			Assert.True(deck.myCards.Count(c => c.name == "wR") <= 2);
		}
		Assert.Contains(names, n => n.StartsWith("wR") || n.StartsWith("bR"));

		var spectated = NewDeck();
		spectated.ShowAllCardsSpectator();
		Assert.All(spectated.myCards.Concat(spectated.opponentCards), c => Assert.True(c.activeSelf && c.GetComponent<UISprite>().spriteName == "Card"));
		var shown = NewDeck();
		shown.ShowCardsTillIndex(3);
		Assert.Equal(new[] { true, true, true, false, false }, shown.opponentCards.Select(c => c.activeSelf));
		AssertNoScriptError();
	}

	[Fact]
	public void CardSlotsTakeTheirBlanksInOrder()
	{
		ComputerGame();
		var mine = Find("MyCards").GetComponent<MyCardParents>();
		var theirs = Find("YourCards").GetComponent<OpponentCardParents>();

		for (int i = 0; i < 6; i++)
			mine.AddParent();
		theirs.AddParent();

		Assert.All(Enumerable.Range(0, 5), i => Assert.Same(mine.MyCards[i].transform, mine.MyBlankCards[i].transform.parent));
		Assert.Equal(5, mine.MyBlankCardIndexer);
		Assert.Same(theirs.OpponentCards[0].transform, theirs.OpponentBlankCards[0].transform.parent);
		Assert.NotSame(theirs.OpponentCards[1].transform, theirs.OpponentBlankCards[1].transform.parent);
		AssertNoScriptError();
	}

	[Fact]
	public void MovesAreWrittenAsPieceStringsAndTakenBack()
	{
		ComputerGame();
		foreach (var (move, colour, side) in new[] { ("g1-f3", "ash", "w"), ("b8-c6", "black", "b") })
		{
			var piece = Piece(move.Substring(0, 2), "knight", colour);
			string placed = "wKe1;" + side + "N" + move.Substring(3) + ";bKe8;";
			string before = side + "N" + move.Substring(0, 2);
			if (side == "w")
			{
				MyMove.instance.MoveManager(move);
				piece.name = "piece_" + move.Substring(3);
				MyMove.instance.CreatePieceAfter();
				MyMove.instance.RemoveFromC0_c0positionString(ref placed);
				Assert.Equal(before, MyMove.instance.PieceBeforeString);
				MyMove.instance.ManageTakeBack();
			}
			else
			{
				OpponentMove.instance.MoveManager(move);
				piece.name = "piece_" + move.Substring(3);
				OpponentMove.instance.CreatePieceAfter();
				OpponentMove.instance.RemoveFromC0_c0positionString(ref placed);
				Assert.Equal(before, OpponentMove.instance.PieceBeforeString);
				OpponentMove.instance.ManageTakeBack();
			}
			Assert.Equal("wKe1;bKe8;" + before + ";", placed);
			Assert.True(piece == null);
		}
		AssertNoScriptError();
	}

	[Fact]
	public void OpponentMessagesSetTimersPlacePiecesMoveBetAndTakeBack()
	{
		var game = ComputerGame();
		Manager._currentGamePlayType = GameManagerNew.GamePlayType.Real;
		string Message(string move) => "{\"PromotedPiece\":\"1\",\"CurrentMove\":\"" + move + "\",\"MyTimeLeft\":30,\"MyTimeLeftMinutes\":4,\"OpponentTimeLeft\":20,\"OpponentTimeLeftMinutes\":3}";
		var timer = game.YouPlayerPanel.GetComponent<YouPlayerDetailMeta>();

		Manager.MessageReceived("room", Message("bN-g8-1"));
		Assert.Equal((20, 3), (timer.seconds, timer.minutes));
		Assert.Equal("wpe2;wKe1;bpe7;bKe8;bNg8;", Manager.PlayersPlacedPieces);

		Piece("e7", "pawn", "black");
		Manager.MessageReceived("room", Message("e7;e5"));
		Assert.Equal("bpe7", OpponentMove.instance.PieceBeforeString);
		Assert.Equal("wpe2;wKe1;bpe7;bKe8;bNg8;", Manager.PlayersPlacedPieces);

		Manager.MessageReceived("room", Message("500"));
		Assert.True(game.CallMeta.GetComponent<CallButtonMeta>().Amount.activeSelf);
		Assert.True(game.RaiseMeta.GetComponent<RaiseButtonMeta>().MoneyLogo.activeSelf);

		Manager.MessageReceived("room", "AddTime");
		Assert.Equal(4, timer.minutes);
		Find("piece_e7").name = "piece_e5";
		Manager.PlayersPlacedPieces = "wpe2;wKe1;bpe5;bKe8;";
		Manager.MessageReceived("room", "AddTakeback");
		Assert.Equal("wpe2;wKe1;bKe8;bpe7;", Manager.PlayersPlacedPieces);
		Assert.Null(GameObject.Find("piece_e5"));
		AssertNoScriptError();
	}

	[Fact]
	public void NoticesAndPawnConversionChoices()
	{
		var game = ComputerGame();
		var notices = Find("NotificationController").GetComponent<notificationController>();

		notices.SetPlayerMessage("Choose a piece");
		Assert.True(notices.ConvertPawnPanel.activeSelf);
		Assert.Equal("Choose a piece", Text("Message"));
		notices.DisableAllColliders();
		notices.PopulatePawnConversionOptionPanel(new List<string> { "wQ_d8", "wN_b8" }, "w");
		Assert.Equal(new[] { true, false, false, true }, new[] { notices.QueenCard, notices.BishopCard, notices.RookCard, notices.KnightCard }.Select(c => c.GetComponent<BoxCollider>().enabled));
		notices.DisableAllCollidersInApp();
		notices.PopulatePieceConversionOptionPanelInApp(new List<string> { "bR_a1" }, "b");
		Assert.Equal("bR_a1", notices.InAppCardConvertRook.name);
		Assert.True(notices.InAppCardConvertRook.GetComponent<BoxCollider>().enabled);
		Assert.False(notices.InAppCardConvertQueen.GetComponent<BoxCollider>().enabled);

		notices.NotificationScreen.SetActive(true);
		game.GamePanel.SetActive(false);
		Engine.Click();
		Engine.Frame();
		Assert.False(notices.NotificationScreen.activeSelf);
		Assert.True(game.GamePanel.activeSelf);
		AssertNoScriptError();
	}

	[Fact]
	public void GameTutorialStepsThroughAndEnds()
	{
		var game = ComputerGame();
		var tutorial = Find("FurtherTutorial").GetComponent<FurtherTutorialManager>();
		var camera = game.CameraToDisable.GetComponent<Camera>();

		for (int i = 0; i < 5; i++)
			tutorial.ShowNextTutorial();
		Assert.Equal(new[] { false, false, false, false, true, false }, tutorial.tutorials.Take(6).Select(t => t.activeSelf));
		Assert.True(tutorial.TutorialBackground.activeSelf && tutorial.SkipButton.activeSelf);
		tutorial.ShowNextTutorial();
		Assert.False(tutorial.TutorialBackground.activeSelf);
		Assert.Equal(1, camera.depth);

		tutorial.EndTutorial();
		Assert.False(tutorial.SkipButton.activeSelf);
		Assert.Equal(new[] { false, true }, tutorial.tutorials.Skip(5).Take(2).Select(t => t.activeSelf));
		camera.depth = 0;
		tutorial.LoadTutorialGame();
		Assert.False(tutorial.gameObject.activeSelf);
		Assert.Equal(1, camera.depth);
		AssertNoScriptError();
	}

	[Fact]
	public void GameEndShowsTheButtonsOfEachModeThenTheEndCamera()
	{
		var game = ComputerGame();
		var end = Find("GameEnd").GetComponent<GameEndManager>();
		end.gameObject.SetActive(true);
		Assert.True(end._AskForAdPopup.activeSelf);

		end.SetWinButton(0);
		Assert.True(end.WinButton.activeSelf);
		end.SetWinButton(1);
		Assert.True(end.WinButtonReal.activeSelf && end.GoToMenuButton.activeSelf);
		end.SetLooseButton(0);
		Assert.True(end.LooseButton.activeSelf);
		end.SetLooseButton(1);
		Assert.True(end.LooseButtonReal.activeSelf);
		Assert.False(end.FacebookButton.activeSelf);
		Manager._currentGamePlayType = GameManagerNew.GamePlayType.PlayOffline;
		end.SetWinButton(1);
		end.SetLooseButton(1);
		Assert.True(end._PlayOfflineWinPanel.activeSelf && end._PlayOfflineLoosePanel.activeSelf);
		Assert.Equal(0, game.CameraToDisable.GetComponent<Camera>().depth);

		Engine.Run(3.1f);
		Assert.Equal(-1, game.CameraToDisable.GetComponent<Camera>().depth);
		Assert.Equal(255, Find("GameLastState").GetComponent<UITexture>().mainTexture.width);
		AssertNoScriptError();
	}

	[Fact]
	public void WatchingAnAdGivesGoldsAndMainMenuGoesBack()
	{
		ComputerGame();
		var end = Find("GameEnd").GetComponent<GameEndManager>();
		end.gameObject.SetActive(true);

		end.WatchAd();
		Assert.InRange(Me.GetPlayerGolds(), 1, 3);
		Assert.False(end._AskForAdPopup.activeSelf);

		int golds = Me.GetPlayerGolds();

		end.GoToMainMenu();
		Engine.Run(1);
		Assert.Equal("PlayerOptions", Application.loadedLevelName);
		Assert.Equal(golds, Me.GetPlayerGolds());
		AssertNoScriptError();
	}

	[Fact]
	public void UpdateMoneyPaysTheResultOrRestoresTheBuyIn()
	{
		SignIn();
		Manager.ActualMoney = 9000;

		Manager.UpdateMoney(true, 1500);
		Assert.Equal((10500.0, 20), (Me.GetPlayerMoney(), Me.GetPlayerLevel()));
		Assert.Equal(10500, ServerUser("100001").GetVariable("money").GetDoubleValue());
		Manager.UpdateMoney(false, 0);
		Assert.Equal((9000.0, 10), (Me.GetPlayerMoney(), Me.GetPlayerLevel()));
		Manager.DidGameEndDueToNetworkError = true;
		Me.SetChokerMoney(0);
		Manager.UpdateMoney(true, 1500);
		Assert.Equal((9000.0, 10), (Me.GetPlayerMoney(), Me.GetPlayerLevel()));
		AssertNoScriptError();
	}

	[Fact]
	public void OfflinePlayStartsTheGameAndTheNotifierSignsInFromThere()
	{
		Boot();
		GameObject.Find("PlayButtonScene").SendMessage("PlayAsGuest");
		Assert.Equal(GameManagerNew.GamePlayType.PlayOffline, Manager._currentGamePlayType);
		Assert.True(Find("LevelManager").activeSelf);
		GameObject.Find("LevelNotifier").SendMessage("EasyModeSelected");
		Engine.Run(1);
		Assert.Equal("Game", Application.loadedLevelName);
		Find("Deck").GetComponent<DeckHandler>().FlipInitialCards();
		Assert.StartsWith("w", Find("Deck").GetComponent<DeckHandler>().myCards[0].name);

		Find("GameEnd").GetComponent<GameEndManager>().SetLevelNotifier();
		var notifier = GameObject.Find("LevelNotifier").GetComponent<NotificationManager>();
		notifier.ConnectWithFacebookInternal();
		Engine.Run(1);
		Assert.Equal("Error in connection, to play online connect to internet", notifier._FBStatusMessage.text);

		FB.LoginUser = "100001";
		notifier.ConnectWithFacebookInternal();
		Assert.Equal("Connecting with facebook", notifier._FBStatusMessage.text);
		Engine.Run(0.1f);
		Assert.Equal("Joining Lobby", notifier._FBStatusMessage.text);
		Engine.Run(2);
		Assert.Equal("PlayerOptions", Application.loadedLevelName);
		Assert.Equal(10000, Me.GetPlayerMoney());
		AssertNoScriptError();
	}

	[Theory]
	[InlineData(1920, 1080, "Aspect16Ratio9", "Board_16_9")]
	[InlineData(1280, 800, "Aspect16Ratio10", "Board_16_10")]
	[InlineData(960, 640, "Aspect3Ratio2", "Board_3_2")]
	[InlineData(1024, 768, "Aspect4Ratio3", "Board_4_3")]
	public void LayoutFollowsTheScreenShape(int width, int height, string panel, string board)
	{
		Boot();
		Engine.SetScreen(width, height);
		var selector = new GameObject("Selector");
		selector.SetActive(false);
		var screens = selector.AddComponent<ScreenSelector>();
		GameObject Aspect(string name) { var go = new GameObject(name); go.SetActive(false); go.transform.parent = selector.transform; return go; }
		(screens.Aspect16Ratio9, screens.Aspect16Ratio10, screens.Aspect3Ratio2, screens.Aspect4Ratio3) = (Aspect("Aspect16Ratio9"), Aspect("Aspect16Ratio10"), Aspect("Aspect3Ratio2"), Aspect("Aspect4Ratio3"));
		var loader = new GameObject("Loader").AddComponent<GameSceneLoader>();
		(loader.Screen_16_9, loader.Screen_16_10, loader.Screen_3_2, loader.Screen_4_3) = ("Board_16_9", "Board_16_10", "Board_3_2", "Board_4_3");

		selector.SetActive(true);
		Engine.Frame();

		Assert.True(Find(panel).activeSelf);
		Assert.Single(selector.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find(board + "(Clone)"));
		AssertNoScriptError();
	}

	[Fact]
	public void ScreenShotIsWrittenAndShown()
	{
		ComputerGame();
		Find("GameEnd").SetActive(true);
		var camera = Find("EndCamera");

		camera.SetActive(true);
		Engine.Run(0.1f);

		string file = Path.Combine(Application.persistentDataPath, "GameLastStateEndCamera.png");
		Assert.Equal(255, Png.Read(File.ReadAllBytes(file)).width);
		Assert.False(camera.activeSelf);
		Assert.Equal(330, Find("GameLastState").GetComponent<UITexture>().mainTexture.height);
		AssertNoScriptError();
	}

	[Fact]
	public void MoneyDisplaysFormatAndShow()
	{
		var game = ComputerGame();
		var pot = Find("PotMoney").GetComponent<pokerMoneyMeta>();
		var raise = game.RaiseMeta.GetComponent<RaiseButtonMeta>();

		pot.SetStakeMoney(12500.7);
		Assert.Equal("12,501", pot.StakeMoney.GetComponent<UILabel>().text);
		Assert.Equal(12501, pot.GetStakeMoney());
		raise.SetAmount("2500");
		Assert.Equal("+2,500", raise.Amount.GetComponent<UILabel>().text);
		raise.ShowRaisedMoneyComponents();
		Assert.True(raise.MoneyLogo.activeSelf && raise.Amount.activeSelf);
		raise.HideRaisedMoneyComponents();
		Assert.False(raise.MoneyLogo.activeSelf || raise.Amount.activeSelf);
		game.CallMeta.GetComponent<CallButtonMeta>().ShowCallMoneyComponents();
		Assert.True(game.CallMeta.GetComponent<CallButtonMeta>().MoneyLogo.activeSelf);
		AssertNoScriptError();
	}

	[Fact]
	public void DummyPanelCallsRaisesAndFolds()
	{
		Boot();
		var panel = new GameObject("CallRaise").AddComponent<dummyCallRaise>();
		GameObject Labelled(string name) { var go = new GameObject(name); go.AddComponent<UILabel>(); return go; }
		(panel.PotMoney, panel.tormerixMoney, panel.tormerixCalledMoney, panel.tormerixRaiseMoney) = (Labelled("Pot"), Labelled("P1"), Labelled("P1Called"), Labelled("P1Raise"));
		(panel.galbetroMoney, panel.galbetroCalledMoney, panel.galbetroRaiseMoney) = (Labelled("P2"), Labelled("P2Called"), Labelled("P2Raise"));
		panel.GameStatus = new GameObject("Status");
		Labelled("StatusText").transform.parent = panel.GameStatus.transform;
		panel.GameStatus.SetActive(false);
		panel.slider1 = new GameObject("Slider");
		var slider = panel.slider1.AddComponent<UISlider>();
		var manager = new GameObject("DummyGame").AddComponent<DummyGamePanel>();
		manager.CallRaisePanel = panel.gameObject;
		void Click(string button) { var go = new GameObject(button); go.AddComponent<dummyG_ButtonMeta>().DummyGameManager = manager.gameObject; go.GetComponent<dummyG_ButtonMeta>().ClickOnThisButton(); Engine.Frame(); }

		slider.value = 0.3f;
		Engine.Frame();
		Assert.Equal("300", Text("P1Raise"));
		Click("pl1Raise");
		Assert.Equal(new[] { "400", "4700", "300" }, new[] { "Pot", "P1", "P1Called" }.Select(Text));
		Click("pl2Call");
		Assert.Equal(new[] { "700", "7700", "0" }, new[] { "Pot", "P2", "P2Called" }.Select(Text));
		slider.value = 1;
		Engine.Frame();
		Click("pl2Raise");
		Assert.True(Logged("you reached at maximum raise limit"));
		Click("pl1Fold");
		Assert.Equal("8400", Text("P2"));
		Assert.Equal("Player 2 Wins", Text("StatusText"));
		AssertNoScriptError();
	}

	[Fact]
	public void ServerSignUpSucceedsOnceAndReportsErrors()
	{
		Boot();
		foreach (string name in new[] { "newcomer", "newcomer", string.Empty })
		{
			new GameObject("Signup").AddComponent<SFS_Manager>().UserName = name;
			Engine.Run(0.2f);
		}

		Assert.Equal(1, Engine.Logs.Count(l => l.Message == "Signup Successful"));
		Assert.True(Logged("Signup Error: Username already in use"));
		Assert.True(Logged("Signup Error: Username is empty"));
		AssertNoScriptError();
	}

	[Fact]
	public void TestScriptsOpenMoveAndPrint()
	{
		Boot();
		new GameObject("Share").AddComponent<testIosUrlBld>();
		var drag = new GameObject("Drag").AddComponent<testingDrag>();
		var rooms = new GameObject("Rooms").AddComponent<AddRoom>();
		rooms.RoomPrefab = new GameObject("Room");
		rooms.RoomPrefab.transform.localPosition = new Vector3(1, 5, 0);
		Engine.Frame();

		Engine.Click(50, 50);
		Engine.Frame();
		drag.SendMessage("OnDrag", new Vector2(3, 4));
		new GameObject("Print").AddComponent<gggg>().hogya();

		Assert.True(Logged("OpenURL: https://www.facebook.com/sharer/sharer.php?u="));
		Assert.Equal((3f, 4f), (drag.transform.position.x, drag.transform.position.y));
		Assert.True(Logged("asdfasdf"));
		Assert.Equal(25, rooms.transform.Cast<Transform>().Single().localPosition.y);
		AssertNoScriptError();
	}
}
