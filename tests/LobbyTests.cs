/*
 * Exercises the lobby end to end through the shared GameTest harness. Each test signs in (or boots
 * and connects), drives lobby controls directly or through SendMessage, and advances simulated
 * time with Engine.Run. It then checks the local player record, the server-side user variables and
 * which named scene objects are active. Sign-in must come before any lobby call. Engine.Run must
 * follow any action that finishes later, such as room refreshes, player lists and scene loads.
 * Every test ends with AssertNoScriptError.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Soomla.Store;
using UnityEngine;

public class LobbyTests : GameTest
{
	[Fact]
	public void LobbyStartSignsUpANewAccountAndShowsThePlayer()
	{
		SignIn();

		// A fresh account starts with 10000 money and level 10, and the server copy holds the same
		// money.
		Assert.Equal(10000, Me.GetPlayerMoney());
		Assert.Equal(10, Me.GetPlayerLevel());
		Assert.Equal(10000, ServerUser("100001").GetVariable("money").GetDoubleValue());
		Assert.True(Find("TutorialPanel").activeSelf);
		Assert.False(Find("LoadingRooms").activeSelf);
		// Money of 10000 is shown abbreviated as "10.0K"; the last three labels are golds,
		// trophies and the level.
		Assert.Equal(new[] { "Ada Sample", "10.0K", "0", "10" }, new[] { "Name", "Score", "Golds", "Trophy" }.Select(n => Text("PlayerMeta", n)));
		Assert.True(Manager.GetComponent<AudioSource>().isPlaying);
		// Only the local record changes here, so the server still holds 10000 afterwards.
		Me.SetChokerMoney(9999);
		// Ten simulated seconds are enough for the periodic connection check to log its message.
		// Money below 10000 is then shown in full with a thousands separator, e.g. 9999 as
		// "9,999".
		Engine.Run(10);
		Assert.True(Logged("Connection still exist"));
		Assert.Equal("9,999", Text("PlayerMeta", "Score"));

		// Refreshing rooms reloads the player from the server, so the score label returns to
		// "10.0K" and the local 9999 is discarded.
		Find("PlayerOptionScene").GetComponent<PlayerOptionSceenManager>().RefreshRooms();
		Engine.Run(1.5f);
		Assert.Equal(new[] { "10.0K", "0", "10" }, new[] { "Score", "Golds", "Trophy" }.Select(n => Text("PlayerMeta", n)));
		Assert.NotEmpty(Find("Rooms").GetComponent<addDynamically>().GetRoomsList());
		Assert.Equal(10000, ServerUser("100001").GetVariable("money").GetDoubleValue());
		AssertNoScriptError();
	}

	[Fact]
	public void AnExistingAccountComesBackWithoutTheTutorial()
	{
		// Boot only, without signing in, so the account can be created server-side before the
		// login.
		Boot();
		var account = new SFSObject();
		foreach (var (key, value) in new[] { ("username", "100001"), ("money", "2500000"), ("golds", "7"), ("trophies", "42"), ("extra_move_undo", "1"), ("extra_time", "2"), ("extra_card_conversion", "3") })
			account.PutUtfString(key, value);
		OtherPlayer("signup", false).Send(new ExtensionRequest("$SignUp.Submit", account));
		// Picks which account the simulated Facebook login returns.
		FB.LoginUser = "100001";

		Manager.ConnectWithFb();
		Engine.Run(2);

		Assert.Equal(new double[] { 2500000, 7, 42, 1, 2, 3 }, new double[] { Me.GetPlayerMoney(), Me.GetPlayerGolds(), Me.GetPlayerLevel(), Me.ExtraTakebacks, Me.ExtraTime, Me.ExtraPieceConversions });
		// An account that already exists skips the tutorial, unlike the new account in the first
		// test.
		Assert.False(Find("TutorialPanel").activeSelf);
		// 2500000 is shown as "2.5M".
		Assert.Equal("2.5M", Text("PlayerMeta", "Score"));
		AssertNoScriptError();
	}

	[Fact]
	public void StakeSetsBuyInAndBlindsAndListsDummyRooms()
	{
		SignIn();
		// The default stake is 500/1K and the default buy-in is 10000, which is 10 times the big
		// blind of 1000.
		Assert.All(Find("Rooms").GetComponent<addDynamically>().GetRoomsList(), r => Assert.Equal("500/1K", r.GetComponent<RoomMeta>().Stake.text));
		Assert.Equal(10000, Manager.SelectedBuyIn);
		GameObject.Find("StakeSelection").SendMessage("OnClick");
		Assert.True(Find("StakesPopup").activeSelf);

		// Choosing a stake closes the popup and rebuilds the room list for that stake.
		Find("StakeSelection").GetComponent<StakeSelection>().UpdateMyStake(Find("5K/10K"));

		Assert.False(Find("StakesPopup").activeSelf);
		// The buy-in range runs from 10 to 200 times the big blind, here 10000 gives 100000 to
		// 2000000, and the selected buy-in is reset to the minimum.
		Assert.Equal(new double[] { 5000, 10000, 100000, 2000000, 100000 }, new[] { Manager.currentStakeMinMoney, Manager.currentStakeMaxMoney, Manager.currentSelectedBuyInMinMoney, Manager.currentSelectedBuyInMaxMoney, Manager.SelectedBuyIn });
		var rooms = Find("Rooms").GetComponent<addDynamically>().GetRoomsList();
		Assert.InRange(rooms.Count, 2, 6);
		Assert.All(rooms, r => Assert.Equal("5K/10K", r.GetComponent<RoomMeta>().Stake.text));
		// Each room's name label is its object name up to the first underscore.
		Assert.All(rooms, r => Assert.Equal(r.name.Split('_')[0], r.GetComponent<RoomMeta>().RoomName.text));
		(double, double) BuyIns(string stake) { Manager.UpdateStake(stake); return (Manager.currentSelectedBuyInMinMoney, Manager.currentSelectedBuyInMaxMoney); }
		Assert.Equal(new[] { (1e7, 2e8), (1e8, 2e9), (5e9, 1e11) }, new[] { "500K/1M", "5M/10M", "250M/500M" }.Select(BuyIns));
		Manager.SetIntegralBuyIn("3/7");
		Assert.Equal(10000000, Manager.SelectedBuyIn);
		AssertNoScriptError();
	}

	[Fact]
	public void AvailablePlayersListOtherUsersAndDummies()
	{
		var lobby = SignIn();
		var other = OtherPlayer("100002");
		// The other player needs the same set of user variables as a signed-up account, with money
		// as a double, to appear with a score and trophies.
		other.Send(new SetUserVariablesRequest(new List<UserVariable> { new SFSUserVariable("money", 2500000.0), new SFSUserVariable("golds", 0), new SFSUserVariable("trophies", 42), new SFSUserVariable("extra_move_undo", 0), new SFSUserVariable("extra_time", 0), new SFSUserVariable("extra_card_conversion", 0) }));

		// The refresh spins the refresh button until the list arrives, then stops it (checked
		// below).
		lobby.RefreshAvialablePlayers();
		Assert.True(lobby.RefreshButton.GetComponent<Spin>().enabled);
		Engine.Run(5.1f);

		var rows = Find("AvailablePlayers").GetComponent<AddAvailablePlayersDynamically>().availablePlayers.Cast<GameObject>().ToList();
		// The list holds the one real user plus dummies; every row except that user must be a
		// dummy.
		Assert.InRange(rows.Count, 4, 7);
		var row = rows.Single(r => r.name == "100002").GetComponent<AvailablePlayerMeta>();
		Assert.Equal(new[] { "Ben", "2.5M", "42" }, new[] { row.Name, row.Score, row.Trophies }.Select(o => o.GetComponent<UILabel>().text));
		Assert.All(rows.Where(r => r != row.gameObject), r => Assert.Contains("_Dummy", r.name));
		Assert.False(lobby.RefreshButton.GetComponent<Spin>().enabled);
		AssertNoScriptError();
	}

	[Fact]
	public void JoiningADummyRoomStartsTheGameWithTheBuyInSetAside()
	{
		var lobby = SignIn();
		// At stake 1/2 the minimum buy-in is 10 times the big blind, which is 20.
		Find("StakeSelection").GetComponent<StakeSelection>().UpdateMyStake(Find("1/2"));
		string room = Find("Rooms").GetComponent<addDynamically>().GetRoomsList()[0].GetComponent<RoomMeta>().RoomID;

		lobby.OnRoomJoinClicked(room);
		Assert.True(lobby.JoinRoomNotificationScreen.activeSelf);
		Engine.Run(1);

		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(GameManagerNew.GamePlayType.WaitForDummy, Manager._currentGamePlayType);
		Assert.Equal(room, Manager.dummyName);
		// The buy-in is set aside from the 10000 balance, leaving 9980.
		Assert.Equal(10000 - 20, Manager.ActualMoney);
		// Playing against a dummy removes the user from the server.
		Assert.Null(ServerUser("100001"));
		AssertNoScriptError();
	}

	/// <summary>
	/// Each difficulty pays the same step in money and trophies from the starting 10000 and 10.
	/// Easy adds 1000 and 1, Medium 2000 and 2, Hard 3000 and 3.
	/// </summary>
	[Theory]
	[InlineData("EasyModeSelected", 11000, 11)]
	[InlineData("MediumModeSelected", 12000, 12)]
	[InlineData("HardModeSelected", 13000, 13)]
	public void PlayingTheComputerPaysByLevel(string level, double money, int trophies)
	{
		var lobby = SignIn();
		var account = ServerUser("100001");
		lobby.PlaywithComputer();
		Assert.True(Find("LevelManager").activeSelf);

		Find("NotificationPanel").SendMessage(level);
		Engine.Run(1);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(GameManagerNew.GamePlayType.Computer, Manager._currentGamePlayType);
		// The payout is applied only when this is called; loading the game alone does not pay.
		Manager.UpdateMoneyAfterPlayWithComputer();

		Assert.Equal(money, Me.GetPlayerMoney());
		Assert.Equal(trophies, Me.GetPlayerLevel());
		Assert.Equal(money, account.GetVariable("money").GetDoubleValue());
		AssertNoScriptError();
	}

	[Fact]
	public void SpectatingShowsBothPlayersThePlacedPiecesAndNewPlacements()
	{
		var player = Spectate();
		Engine.Run(1);

		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(GameManagerNew.GamePlayType.Spectator, Manager._currentGamePlayType);
		Assert.Equal(("Ben Sample", "Cleo Sample"), (Text("SpectatorPlayer1", "Name"), Text("SpectatorPlayer2", "Name")));
		// Placed pieces are semicolon-terminated entries of colour, piece and square.
		Assert.Equal("wpe2;wKe1;bpe7;bKe8;", Manager.PlayersPlacedPieces);
		Assert.Equal("100001", new Sfs2X.SmartFox().RoomManager.GetRoomByName("match").UserList.Last().Name);

		// The move's CurrentMove "wN-g1-1" is appended as "wNg1;", with its dashes and final part
		// removed.
		player.Send(new SetRoomVariablesRequest(new List<RoomVariable> { new SFSRoomVariable("move", "{\"CurrentMove\":\"wN-g1-1\"}") }));
		Engine.Run(0.1f);
		Assert.Equal("wpe2;wKe1;bpe7;bKe8;wNg1;", Manager.PlayersPlacedPieces);
		// These plain move values are not JSON; the test requires only that they raise no script
		// error.
		foreach (string message in new[] { "AddTakeback", "AddTime" })
			player.Send(new SetRoomVariablesRequest(new List<RoomVariable> { new SFSRoomVariable("move", message) }));
		Engine.Run(0.1f);
		AssertNoScriptError();
	}

	[Fact]
	public void ARefusedJoinGoesBackIntoTheLobby()
	{
		var lobby = SignIn();
		lobby.OnRoomSpectateClicked("Alex_Dummy01");
		Engine.Run(1);
		Assert.NotNull(ServerUser("100001"));

		lobby.PlaywithComputer();
		Find("NotificationPanel").SendMessage("EasyModeSelected");
		Engine.Run(1);
		Assert.Equal("Game", Application.loadedLevelName);
		AssertNoScriptError();
	}

	[Fact]
	public void BackToTheLobbyRejoinsWithTheSavedMoney()
	{
		var lobby = SignIn();
		lobby.OnRoomJoinClicked("Gus_Dummy07");
		Engine.Run(1);
		// Saves 15000 as the balance to carry back to the lobby.
		Manager.UpdateMoney(true, 15000);

		Find("GameScene").GetComponent<GameSceneManager>().GoToMainMenu();
		Engine.Run(2);

		Assert.Equal("PlayerOptions", Application.loadedLevelName);
		Assert.Equal(15000, Me.GetPlayerMoney());
		// After the round trip the player comes back with 15000 money and level 20.
		Assert.Equal(20, Me.GetPlayerLevel());
		Assert.NotNull(ServerUser("100001"));
		Assert.False(Find("LoadingRooms").activeSelf);
		AssertNoScriptError();
	}

	[Fact]
	public void TutorialAndHelp()
	{
		var lobby = SignIn();
		// Skipping and restarting the tutorial toggle the same panel; help always opens on its
		// first page.
		lobby.SkipTutorial();
		Assert.False(lobby.TutorialPanel.activeSelf);
		lobby.StartTutorial();
		Assert.True(lobby.TutorialPanel.activeSelf);

		lobby.StartHelp();

		Assert.True(Find("HelpPage1").activeSelf);
		Assert.False(Find("HelpPage2").activeSelf);
		Assert.True(lobby.HelpPanel.activeSelf);
		AssertNoScriptError();
	}

	[Fact]
	public void CartSpendsGoldsOnlyWhenThereAreEnough()
	{
		var lobby = SignIn();
		// A fresh account has no golds, so the purchase is refused and no extra is added.
		lobby.AddTakeBack();
		Assert.Equal("You do not have enough golds to buy this product", Text("Message"));
		Assert.Equal(0, Me.ExtraTakebacks);

		// With 100 golds, the three purchases together cost 85 and leave 15, and each counter
		// rises by one on the server as well.
		Me.SetChokerGolds(100);
		lobby.AddTakeBack();
		Assert.Equal("Extra Takeback Added Successfully", Text("Message"));
		lobby.AddExtraTime();
		Assert.Equal("Extra Time Added Successfully", Text("Message"));
		lobby.AddConversion();
		Assert.Equal("Extra Conversion Added Successfully", Text("Message"));

		Assert.Equal(15, Me.GetPlayerGolds());
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Me.ExtraTakebacks, Me.ExtraTime, Me.ExtraPieceConversions });
		Assert.Equal(15, ServerUser("100001").GetVariable("golds").GetIntValue());
		Assert.Equal(1, ServerUser("100001").GetVariable("extra_card_conversion").GetIntValue());
		Assert.True(lobby.CartConfirmationNotification.activeSelf);
		AssertNoScriptError();
	}

	[Fact]
	public void StoreAddsCoinsAndGoldsOnlyWhenPaid()
	{
		var lobby = SignIn();
		// The harness store declines payment until AnswerPaid is set, so these first purchases
		// change nothing.
		lobby.AddCoins("855000");
		lobby.AddGolds("10");
		Assert.Equal(10000, Me.GetPlayerMoney());
		Assert.Equal(0, Me.GetPlayerGolds());

		SoomlaStore.AnswerPaid = true;
		lobby.AddCoins("855000");
		lobby.AddGolds("10");
		// An unknown coin amount maps to an item the store cannot find. It is logged and adds no
		// money, so the total stays 10000 + 855000 = 865000.
		lobby.AddCoins("123");

		Assert.Equal(865000, Me.GetPlayerMoney());
		Assert.Equal(10, Me.GetPlayerGolds());
		Assert.Equal(865000, ServerUser("100001").GetVariable("money").GetDoubleValue());
		Assert.True(Logged("Virtual item was not found: Soomla_IAP_ChokerCoins_123"));
		AssertNoScriptError();
	}

	[Fact]
	public void SoundMutesAndUnmutesAndTheLobbyShowsIt()
	{
		var lobby = SignIn();
		// Clicking toggles the manager's volume between 0 and 1, and the lobby sprite between
		// "mute" and "sound".
		GameObject.Find("SoundManager").SendMessage("OnClick");
		Assert.Equal(0, Manager.GetComponent<AudioSource>().volume);
		Assert.Equal("mute", lobby.SoundController.spriteName);

		lobby.RefreshRooms();
		Engine.Run(1);
		// The mute state survives a room refresh.
		Assert.Equal("mute", Find("Volume").GetComponent<UISprite>().spriteName);

		GameObject.Find("SoundManager").SendMessage("OnClick");
		Assert.Equal(1, Manager.GetComponent<AudioSource>().volume);
		Assert.Equal("sound", Find("Volume").GetComponent<UISprite>().spriteName);
		AssertNoScriptError();
	}

	[Fact]
	public void LeaderboardSignsInPostsTrophiesAndShows()
	{
		var lobby = SignIn();
		lobby.ShowLeaderboardUI();
		Assert.Equal(10, Social.Scores["Trophies"]);
		Assert.True(Logged("Leaderboard Trophies: 10"));

		Me.SetChokerLevel(25);
		Manager.UpdateMoney();
		Assert.Equal(25, Social.Scores["Trophies"]);
		AssertNoScriptError();
	}

	[Fact]
	public void LinksOpenAndQuitQuits()
	{
		var lobby = SignIn();
		lobby.RateChoker();
		lobby.GoToFacebookPage();
		// Opened links are recorded in the log rather than opened.
		Assert.True(Logged("OpenURL: https://play.google.com/store/apps/details?id="));
		Assert.True(Logged("OpenURL: https://www.facebook.com/ChokerGame"));

		lobby.QuitGame();
		Assert.True(Engine.HasQuit);
		AssertNoScriptError();
	}
}
