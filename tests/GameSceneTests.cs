/*
 * Exercises the Game scene: dealing cards, card slots, board moves and takebacks, opponent
 * messages, notices, the tutorial, end screens, money, offline start, screen layouts and the
 * scripts of the Tests level. Most tests start with ComputerGame, which signs in, starts an easy
 * game against the computer and waits a second. TestsLevel boots and loads the Tests level
 * instead. The tests then call components directly and advance time with Engine.Run or
 * Engine.Frame before asserting. Each one ends with AssertNoScriptError, so any script error
 * logged on the way fails it.
 */
using UnityEngine;

public class GameSceneTests : GameTest
{
	/// <summary>Signs in and starts a game against the computer (easy).</summary>
	static GameSceneManager ComputerGame()
	{
		SignIn().PlayWithComputer("easy");
		// One second lets the Game scene load before GameScene is looked up.
		Engine.Run(1);
		return Find("GameScene").GetComponent<GameSceneManager>();
	}

	[Fact]
	public void DealingFillsBothHandsFaceUpAndFaceDown()
	{
		ComputerGame();
		var deck = Find("Deck").GetComponent<DeckHandler>();

		deck.FlipInitialCards();
		// After the 3.1-second flip each side shows two cards. Each ShowNext call adds one, and
		// ShowAllCards fills all five.
		Engine.Run(3.1f);
		Assert.Equal((2, 2), (deck.MyCardIndexer, deck.OpponentCardIndexer));
		deck.ShowMyNextCard();
		deck.ShowOpponentNextCard();
		Assert.Equal((3, 3), (deck.MyCardIndexer, deck.OpponentCardIndexer));
		deck.ShowAllCards();
		// One more ShowMyNextCard past five leaves both counts at five.
		deck.ShowMyNextCard();

		Assert.Equal((5, 5), (deck.MyCardIndexer, deck.OpponentCardIndexer));
		// The player's own cards are white pieces shown face up, each with a pressed sprite named
		// after its sprite plus Selected.
		Assert.All(deck.myCards, c => Assert.Matches("^w[pQNBR]$", c.name));
		Assert.All(deck.myCards, c => Assert.Equal(c.GetComponent<UISprite>().spriteName + "Selected", c.GetComponent<UIButton>().pressedSprite));
		// Opponent cards are black pieces named with a square on ranks 6 to 8 and drawn as card
		// backs.
		Assert.All(deck.opponentCards, c => Assert.Matches("^b[pQNBR]_[a-h][678]$", c.name));
		Assert.All(deck.opponentCards, c => Assert.Equal("cardback", c.GetComponent<UISprite>().spriteName));
		// FindIndexOf searches only the player's own cards, so an opponent card gives -1.
		Assert.Equal(2, deck.FindIndexOf(deck.myCards[2]));
		Assert.Equal(-1, deck.FindIndexOf(deck.opponentCards[2]));

		// A 1 keeps the matching card shown and a 0 hides it. The player's list holds ints and the
		// opponent's longs, and the blank slots follow the player's cards.
		deck.DestroySelective(new List<object> { 1, 0, 1, 0, 1 }, new List<object> { 0L, 1L, 1L, 1L, 1L });
		Assert.Equal(new[] { true, false, true, false, true }, deck.myCards.Select(c => c.activeSelf));
		Assert.Equal(new[] { true, false, true, false, true }, Find("MyCards").GetComponent<MyCardParents>().MyBlankCards.Select(c => c.activeSelf));
		Assert.False(deck.opponentCards[0].activeSelf);
		AssertNoScriptError();
	}

	[Fact]
	public void DealingCanGiveRooksAndSpectatorsSeeEveryCard()
	{
		ComputerGame();
		var deck = Find("Deck").GetComponent<DeckHandler>();
		// With 3, only opponent cards 0 to 2 are shown.
		deck.ShowCardsTillIndex(3);
		Assert.Equal(new[] { true, true, true, false, false }, deck.opponentCards.Select(c => c.activeSelf));
		deck.ShowAllCardsSpectator();
		Assert.All(deck.myCards.Concat(deck.opponentCards), c => Assert.True(c.activeSelf && c.GetComponent<UISprite>().spriteName == "Card"));

		var names = new List<string>();
		// Twenty fresh deals are pooled so that a rook turns up on either side in at least one of
		// them.
		for (int i = 0; i < 20; i++)
		{
			deck.MyCardIndexer = deck.OpponentCardIndexer = 0;
			deck.ShowAllCards();
			names.AddRange(deck.myCards.Concat(deck.opponentCards).Select(c => c.name));
		}
		Assert.Contains(names, n => n.StartsWith("wR") || n.StartsWith("bR"));
		AssertNoScriptError();
	}

	[Fact]
	public void CardSlotsTakeTheirBlanksInOrder()
	{
		ComputerGame();
		var mine = Find("MyCards").GetComponent<MyCardParents>();
		var theirs = Find("YourCards").GetComponent<OpponentCardParents>();

		// Six adds go against five blanks. All five blanks end up under their slots in order and
		// the indexer stays at 5, while one opponent add parents only the first blank.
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
		// One white pawn move and one black pawn move are each made, renamed on the board as they
		// would be after the move, and then taken back.
		foreach (var (move, before) in new[] { ("e2-e4", "wpe2"), ("e7-e5", "bpe7") })
		{
			// dynamic lets the same calls go to MyMove or OpponentMove, chosen by the source
			// square.
			dynamic pieces = move[0..2] == "e2" ? MyMove.instance : OpponentMove.instance;
			pieces.MoveManager(move);
			Find("piece_" + move[0..2]).name = "piece_" + move[3..];
			pieces.CreatePieceAfter();
			// The placed string is built as it reads after the move; for e2-e4, wpe2 becomes wpe4.
			string placed = "wpe2;wKe1;bpe7;bKe8;".Replace(before, before[0..2] + move[3..]);
			// The takeback must drop the moved entry and append the original one at the end, as
			// the asserts below check.
			pieces.RemoveFromC0_c0positionString(ref placed);
			pieces.ManageTakeBack();
			Engine.Frame();

			Assert.Equal(before, (string)pieces.PieceBeforeString);
			Assert.EndsWith(before + ";", placed);
			Assert.DoesNotContain(before[0..2] + move[3..], placed);
			Assert.Null(GameObject.Find("piece_" + move[3..]));
			// The restored piece is rebuilt with the pawn mesh and its colour's material.
			Assert.Equal(("pawn", before[0] == 'w' ? "Piece_ash" : "Piece_black"), (Find("piece_" + move[0..2]).GetComponent<MeshFilter>().mesh.name, Find("piece_" + move[0..2]).GetComponent<MeshRenderer>().material.name));
		}
		AssertNoScriptError();
	}

	[Fact]
	public void OpponentMessagesSetTimersPlacePiecesMoveBetAndTakeBack()
	{
		var game = ComputerGame();
		// The Real play type makes room messages count as coming from a human opponent.
		Manager._currentGamePlayType = GameManagerNew.GamePlayType.Real;
		string Message(string move) => "{\"PromotedPiece\":\"1\",\"CurrentMove\":\"" + move + "\",\"MyTimeLeft\":30,\"MyTimeLeftMinutes\":4,\"OpponentTimeLeft\":20,\"OpponentTimeLeftMinutes\":3}";
		var timer = game.YouPlayerPanel.GetComponent<YouPlayerDetailMeta>();

		// The opponent's 20 seconds and 3 minutes become the timer on the player's panel, and the
		// dashed move appends bNg8.
		Manager.MessageReceived("room", Message("bN-g8-1"));
		Assert.Equal((20, 3), (timer.seconds, timer.minutes));
		Assert.Equal("wpe2;wKe1;bpe7;bKe8;bNg8;", Manager.PlayersPlacedPieces);

		// A move written with a semicolon sets the before-piece string and leaves the placed
		// pieces unchanged.
		Manager.MessageReceived("room", Message("e7;e5"));
		Assert.Equal("bpe7", OpponentMove.instance.PieceBeforeString);
		Assert.Equal("wpe2;wKe1;bpe7;bKe8;bNg8;", Manager.PlayersPlacedPieces);

		// A plain number acts as a bet and shows the call amount and the raise logo.
		Manager.MessageReceived("room", Message("500"));
		Assert.True(game.CallMeta.GetComponent<CallButtonMeta>().Amount.activeSelf);
		Assert.True(game.RaiseMeta.GetComponent<RaiseButtonMeta>().MoneyLogo.activeSelf);

		// AddTime raises the minutes from 3 to 4.
		Manager.MessageReceived("room", "AddTime");
		Assert.Equal(4, timer.minutes);
		// The board and placed string are set as if e7-e5 had been played. AddTakeback then moves
		// the pawn back to e7 and appends bpe7 at the end.
		Find("piece_e7").name = "piece_e5";
		Manager.PlayersPlacedPieces = "wpe2;wKe1;bpe5;bKe8;";
		Manager.MessageReceived("room", "AddTakeback");
		Engine.Frame();
		Assert.Equal("wpe2;wKe1;bKe8;bpe7;", Manager.PlayersPlacedPieces);
		Assert.Null(GameObject.Find("piece_e5"));
		Assert.NotNull(GameObject.Find("piece_e7"));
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
		// Only the queen and the knight are offered, so only their colliders are enabled.
		notices.PopulatePawnConversionOptionPanel(new List<string> { "wQ_d8", "wN_b8" }, "w");
		Assert.Equal(new[] { true, false, false, true }, new[] { notices.QueenCard, notices.BishopCard, notices.RookCard, notices.KnightCard }.Select(c => c.GetComponent<BoxCollider>().enabled));
		notices.DisableAllCollidersInApp();
		// The in-app panel renames its rook card to the offered option and enables only that card.
		notices.PopulatePieceConversionOptionPanelInApp(new List<string> { "bR_a1" }, "b");
		Assert.Equal("bR_a1", notices.InAppCardConvertRook.name);
		Assert.True(notices.InAppCardConvertRook.GetComponent<BoxCollider>().enabled);
		Assert.False(notices.InAppCardConvertQueen.GetComponent<BoxCollider>().enabled);

		notices.NotificationScreen.SetActive(true);
		game.GamePanel.SetActive(false);
		// A click while the notification screen is up closes it and brings the game panel back.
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

		// Five steps show tutorial 4 with its background and skip button.
		for (int i = 0; i < 5; i++)
			tutorial.ShowNextTutorial();
		Assert.Equal(new[] { false, false, false, false, true, false }, tutorial.tutorials.Take(6).Select(t => t.activeSelf));
		Assert.True(tutorial.TutorialBackground.activeSelf && tutorial.SkipButton.activeSelf);
		// The sixth step hides the background and sets the camera depth to 1.
		tutorial.ShowNextTutorial();
		Assert.False(tutorial.TutorialBackground.activeSelf);
		Assert.Equal(1, camera.depth);

		// EndTutorial hides skip and leaves tutorial 6 showing.
		tutorial.EndTutorial();
		Assert.False(tutorial.SkipButton.activeSelf);
		Assert.Equal(new[] { false, true }, tutorial.tutorials.Skip(5).Take(2).Select(t => t.activeSelf));
		// After running past the last tutorial and ending again, the next step starts over at
		// tutorial 0.
		for (int i = 0; i < tutorial.tutorials.Length; i++)
			tutorial.ShowNextTutorial();
		tutorial.EndTutorial();
		tutorial.ShowNextTutorial();
		Assert.True(tutorial.tutorials[0].activeSelf);
		camera.depth = 0;
		// LoadTutorialGame hides the tutorial and sets the camera depth back to 1 from the 0 set
		// just before.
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
		// Turning on the end screen shows the popup that asks to watch an ad.
		Assert.True(end._AskForAdPopup.activeSelf);

		// Argument 0 shows the plain win or lose button, while 1 shows the real-money variants and
		// the menu button, with the Facebook button hidden.
		end.SetWinButton(0);
		Assert.True(end.WinButton.activeSelf);
		end.SetWinButton(1);
		Assert.True(end.WinButtonReal.activeSelf && end.GoToMenuButton.activeSelf);
		end.SetLooseButton(0);
		Assert.True(end.LooseButton.activeSelf);
		end.SetLooseButton(1);
		Assert.True(end.LooseButtonReal.activeSelf);
		Assert.False(end.FacebookButton.activeSelf);
		// Under PlayOffline, argument 1 shows the offline win and lose panels instead.
		Manager._currentGamePlayType = GameManagerNew.GamePlayType.PlayOffline;
		end.SetWinButton(1);
		end.SetLooseButton(1);
		Assert.True(end._PlayOfflineWinPanel.activeSelf && end._PlayOfflineLoosePanel.activeSelf);
		Assert.Equal(0, game.CameraToDisable.GetComponent<Camera>().depth);

		// After 3.1 seconds the end camera takes over and the game camera drops to depth -1.
		Engine.Run(3.1f);
		Assert.Equal(-1, game.CameraToDisable.GetComponent<Camera>().depth);
		AssertNoScriptError();
	}

	[Fact]
	public void WatchingAnAdGivesGoldsAndMainMenuGoesBack()
	{
		ComputerGame();
		var end = Find("GameEnd").GetComponent<GameEndManager>();
		end.gameObject.SetActive(true);

		// Watching an ad grants between 1 and 3 golds and closes the popup.
		end.WatchAd();
		Assert.InRange(Me.GetPlayerGolds(), 1, 3);
		Assert.False(end._AskForAdPopup.activeSelf);

		int golds = Me.GetPlayerGolds();

		// Going back to the main menu keeps the golds that were granted.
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
		// From ActualMoney 9000, a win of 1500 gives 10500 at level 20, and the server's money
		// variable matches.
		Manager.ActualMoney = 9000;

		Manager.UpdateMoney(true, 1500);
		Assert.Equal((10500.0, 20), (Me.GetPlayerMoney(), Me.GetPlayerLevel()));
		Assert.Equal(10500, ServerUser("100001").GetVariable("money").GetDoubleValue());
		// A loss of 0 puts the money back to 9000 at level 10.
		Manager.UpdateMoney(false, 0);
		Assert.Equal((9000.0, 10), (Me.GetPlayerMoney(), Me.GetPlayerLevel()));
		// After a game ended by network error, even a win of 1500 from a balance of 0 only puts
		// the money back to 9000.
		Manager.DidGameEndDueToNetworkError = true;
		Me.SetChokerMoney(0);
		Manager.UpdateMoney(true, 1500);
		Assert.Equal((9000.0, 10), (Me.GetPlayerMoney(), Me.GetPlayerLevel()));
		AssertNoScriptError();
	}

	[Fact]
	public void OfflinePlayStartsTheGameAndTheNotifierSignsInFromThere()
	{
		// Booting without sign-in and playing as guest sets PlayOffline and opens the level
		// choice.
		Boot();
		GameObject.Find("PlayButtonScene").SendMessage("PlayAsGuest");
		Assert.Equal(GameManagerNew.GamePlayType.PlayOffline, Manager._currentGamePlayType);
		Assert.True(Find("LevelManager").activeSelf);
		GameObject.Find("LevelNotifier").SendMessage("EasyModeSelected");
		Engine.Run(1);
		Assert.Equal("Game", Application.loadedLevelName);
		Find("Deck").GetComponent<DeckHandler>().FlipInitialCards();
		Assert.StartsWith("w", Find("Deck").GetComponent<DeckHandler>().myCards[0].name);
		Find("GameEnd").SetActive(true);
		// 5.1 seconds after the end screen appears, golds have been granted.
		Engine.Run(5.1f);
		Assert.InRange(Me.GetPlayerGolds(), 1, 3);

		Find("GameEnd").GetComponent<GameEndManager>().SetLevelNotifier();
		var notifier = GameObject.Find("LevelNotifier").GetComponent<NotificationManager>();
		// With no FB.LoginUser set, connecting fails with the offline message.
		notifier.ConnectWithFacebookInternal();
		Engine.Run(1);
		Assert.Equal("Error in connection, to play online connect to internet", notifier._FBStatusMessage.text);

		// Once a login user is set, the status reads connecting, then joining the lobby, and two
		// seconds later the player is on PlayerOptions with 10000.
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

	/// <summary>
	/// Each resolution turns on its aspect panel and instantiates the matching board prefab.
	/// </summary>
	[Theory]
	[InlineData(1920, 1080, "Aspect16Ratio9", "Board_16_9")]
	[InlineData(1280, 800, "Aspect16Ratio10", "Board_16_10")]
	[InlineData(960, 640, "Aspect3Ratio2", "Board_3_2")]
	[InlineData(1024, 768, "Aspect4Ratio3", "Board_4_3")]
	public void LayoutFollowsTheScreenShape(int width, int height, string panel, string board)
	{
		Boot();
		Engine.SetScreen(width, height);
		GameObject.Find("PlayButtonScene").SendMessage("PlayAsGuest");
		Manager.PlayWithComputer("easy");
		Engine.Run(0.1f);

		Assert.True(Find(panel).activeSelf);
		// Exactly one child of ScreenSelector stays active.
		Assert.Single(Find("ScreenSelector").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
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
		// A tenth of a second is enough for the end camera to render, save its PNG and switch
		// itself off.
		Engine.Run(0.1f);

		string file = Path.Combine(Application.persistentDataPath, "GameLastStateEndCamera.png");
		// The saved image is 255 wide, while the texture shown in GameLastState is 330 high.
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

		// 12500.7 rounds to 12501 and is shown with a thousands separator.
		pot.SetStakeMoney(12500.7);
		Assert.Equal("12,501", pot.StakeMoney.GetComponent<UILabel>().text);
		Assert.Equal(12501, pot.GetStakeMoney());
		// Raise amounts are shown with a plus sign and separators.
		raise.SetAmount("2500");
		Assert.Equal("+2,500", raise.Amount.GetComponent<UILabel>().text);
		raise.ShowRaisedMoneyComponents();
		Assert.True(raise.MoneyLogo.activeSelf && raise.Amount.activeSelf);
		raise.HideRaisedMoneyComponents();
		Assert.False(raise.MoneyLogo.activeSelf || raise.Amount.activeSelf);
		AssertNoScriptError();
	}

	/// <summary>Boots and loads the level of the first commit's test scripts.</summary>
	static void TestsLevel()
	{
		// 0.2 seconds lets the level's scripts finish starting up.
		Boot();
		Manager.LoadScreen("Tests");
		Engine.Run(0.2f);
	}

	[Fact]
	public void DummyPanelCallsRaisesAndFolds()
	{
		TestsLevel();
		var slider = Find("Slider").GetComponent<UISlider>();
		void Click(string button) { Find(button).GetComponent<dummyG_ButtonMeta>().ClickOnThisButton(); Engine.Frame(); }

		// Player 1's raise of 300 moves money into the pot: pot 400, P1 4700, called 300.
		Assert.Equal("300", Text("P1Raise"));
		Click("pl1Raise");
		Assert.Equal(new[] { "400", "4700", "300" }, new[] { "Pot", "P1", "P1Called" }.Select(Text));
		Click("pl2Call");
		Assert.Equal(new[] { "700", "7700", "0" }, new[] { "Pot", "P2", "P2Called" }.Select(Text));
		// With the slider at its maximum, player 2's raise only logs the limit message.
		slider.value = 1;
		Engine.Frame();
		Click("pl2Raise");
		Assert.True(Logged("you reached at maximum raise limit"));
		// When player 1 folds, player 2 takes the 700 pot: 7700 plus 700 gives 8400.
		Click("pl1Fold");
		Assert.Equal("8400", Text("P2"));
		Assert.Equal("Player 2 Wins", Text("StatusText"));
		// This fold empties the pot and leaves P1 at 4700.
		Click("p21Fold");
		Assert.Equal(new[] { "0", "4700" }, new[] { "Pot", "P1" }.Select(Text));
		AssertNoScriptError();
	}

	[Fact]
	public void ServerSignUpSucceedsOnceThenTheNameIsTaken()
	{
		TestsLevel();
		// Loading the Tests level a second time repeats the sign-up with the same name. Exactly
		// one success and one name-taken error are logged.
		Manager.LoadScreen("Tests");
		Engine.Run(0.2f);

		Assert.Equal(1, Engine.Logs.Count(l => l.Message == "Signup Successful"));
		Assert.True(Logged("Logged In: Guest#1"));
		Assert.True(Logged("Signup Error: Username already in use"));
		AssertNoScriptError();
	}

	[Fact]
	public void TestScriptsOpenMoveAndPrint()
	{
		TestsLevel();

		// A click at 50,50 opens the Facebook sharer, which is logged as an OpenURL line.
		Engine.Click(50, 50);
		Engine.Frame();
		// Dragging by 3,4 leaves the object at x 3, y 4.
		Find("Drag").SendMessage("OnDrag", new Vector2(3, 4));
		Find("Print").GetComponent<gggg>().hogya();

		Assert.True(Logged("OpenURL: https://www.facebook.com/sharer/sharer.php?u="));
		Assert.Equal((3f, 4f), (Find("Drag").transform.position.x, Find("Drag").transform.position.y));
		Assert.True(Logged("asdfasdf"));
		// AddRoom holds exactly one child, at local y 25.
		Assert.Equal(25, Find("AddRoom").transform.Cast<Transform>().Single().localPosition.y);
		AssertNoScriptError();
	}
}
