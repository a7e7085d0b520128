/*
 * Drives the lobby's outgoing challenge and incoming invitation flows end to end, using the
 * signed-in player and, where needed, a second client from OtherPlayer. Listening empties the
 * shared received list and hooks it to that client's invitation and reply events. Events land in
 * the list only when that client's ProcessEvents runs. Challenge walks the outgoing path: stake,
 * invite, confirmation, buy-in, then a short engine run. Invite builds the incoming path: the
 * second client creates its own room and invites the signed-in user. ServerRoom reads room state
 * by name through a newly constructed SmartFox's RoomManager.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Invitation;
using Sfs2X.Requests;
using Sfs2X.Requests.Game;
using UnityEngine;

public class ChallengeTests : GameTest
{
	/// <summary>
	/// Static and shared by every test in the class, so a test that reads it must go through
	/// Listening first, or it would still hold events from an earlier test.
	/// </summary>
	static readonly List<BaseEvent> received = new List<BaseEvent>();

	static SmartFox Listening(SmartFox other)
	{
		received.Clear();
		// Incoming invitations and replies to the second client's own invitations both go into one
		// list. received.Single() therefore holds only while exactly one of them has arrived, and
		// received.Last() is the newest.
		foreach (string type in new[] { SFSEvent.INVITATION, SFSEvent.INVITATION_REPLY })
			other.AddEventListener(type, received.Add);
		return other;
	}

	/// <summary>Picks the 1/2 stake and challenges the listed player whose row is named so (or a dummy), up to the countdown.</summary>
	static AvailablePlayerMeta Challenge(string name = null, float slider = 0)
	{
		// The stake is chosen before the lobby refresh. Later asserts expect the room's group id
		// to read 1/2.
		GameObject.Find("StakeSelection").GetComponent<StakeSelection>().UpdateMyStake(Find("1/2"));
		Manager.RefreshLobby();
		var rows = Find("AvailablePlayers").GetComponent<AddAvailablePlayersDynamically>().availablePlayers.Cast<GameObject>();
		// With no name, the first row whose name contains _Dummy is taken. First throws when
		// nothing matches, so a missing row fails the test rather than picking another player.
		var row = rows.First(r => name == null ? r.name.Contains("_Dummy") : r.name == name).GetComponent<AvailablePlayerMeta>();
		row.InviteButtonClicked();
		Assert.Equal(row.name, Text("InvitedPlayerName"));
		Find("GiveInvitationInternal").GetComponent<NotifyingPlayerManager>().Done_Clicked();
		Assert.True(Find("BuyInManager").activeSelf);
		// The slider sets the buy-in. The default 0 gives a SelectedBuyIn of 20, while 0.5 gives
		// the 210 that the real-player test reads back from the invitation.
		Find("BuyInManager").GetComponent<BuyIn_Manager>().BuyInSlider.value = slider;
		Find("BuyInManager").GetComponent<BuyIn_Manager>().ConfirmBuyIn();
		// A tenth of a second lets the confirmation go out and the countdown panel appear before
		// the caller asserts.
		Engine.Run(0.1f);
		return row;
	}

	static Room ServerRoom(string name) => new SmartFox().RoomManager.GetRoomByName(name);

	[Fact]
	public void ADummyAcceptsTheChallengeAndTheGameStarts()
	{
		SignIn();
		var dummy = Challenge();

		Assert.False(Find("GiveInvitationInternal").activeSelf);
		Assert.True(Find("NotifyingOpponent").activeSelf);
		// The countdown starts at 16, the same window Invite passes as the answer time in its
		// InviteUsersRequest.
		Assert.Equal("16", Text("Timer"));
		Assert.Equal(20, Manager.SelectedBuyIn);
		// The challenger's room is named after their id 100001 and carries the chosen stake as its
		// group id.
		Assert.Equal("1/2", ServerRoom("100001").GroupId);
		// Eight seconds is inside the 16-second countdown, yet long enough for the dummy to accept
		// and the Game scene to load.
		Engine.Run(8);

		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(dummy.name, Manager.dummyName);
		AssertNoScriptError();
	}

	[Fact]
	public void ARealPlayerWhoAcceptsStartsTheGameForBoth()
	{
		SignIn();
		// The listener must be attached before ProcessEvents runs, or the invitation would never
		// reach received.
		var other = Listening(OtherPlayer("100002"));
		Challenge("100002", 0.5f);
		other.ProcessEvents();
		var invitation = (Invitation)received.Single().Params["invitation"];
		// With the slider at 0.5, the invitation carries the inviter 100001, their room id, the
		// stake and a buy-in of 210.
		Assert.Equal(("100001", "100001", "1/2", 210.0), (invitation.Inviter.Name, invitation.Params.GetUtfString("roomID"), invitation.Params.GetUtfString("stake"), invitation.Params.GetDouble("buyIn")));

		// Accepting is not enough on its own. The second client must also join room 100001 before
		// both players show in its player list.
		other.Send(new InvitationReplyRequest(invitation, InvitationReply.ACCEPT));
		other.Send(new JoinRoomRequest("100001"));
		Engine.Run(1);

		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(new[] { "100001", "100002" }, ServerRoom("100001").PlayerList.Select(u => u.Name).OrderBy(n => n));
		// The 210 buy-in leaves the 10000 balance: 9790 stays in ActualMoney and 210 is the money
		// in play.
		Assert.Equal((10000 - 210.0, 210.0), (Manager.ActualMoney, Me.GetPlayerMoney()));
		Assert.Equal("Ben Sample", Manager.OpponentChokerPlayer._playerScript.GetPlayerFullName());
		// The move JSON updates the room's pieces variable: the knight on g1 is appended after the
		// four starting pieces.
		Manager.MyMove("{\"PromotedPiece\":\"1\",\"CurrentMove\":\"wN-g1-1\"}");
		Assert.Equal("wpe2;wKe1;bpe7;bKe8;wNg1;", ServerRoom("100001").GetVariable("pieces").GetStringValue());
		// A loss reported with 300, followed by RoomJoined, raises ActualMoney by 90 to 9880,
		// while the money in play stays 210.
		Manager.UpdateMoney(false, 300);
		Manager.RoomJoined();
		Assert.Equal((10090 - 210.0, 210.0), (Manager.ActualMoney, Me.GetPlayerMoney()));
		AssertNoScriptError();
	}

	/// <summary>
	/// Covers both ways the countdown ends. With true, the first invitation is refused, the panel
	/// closes within half a second and a fresh challenge is sent. With false, the single invitation
	/// simply goes unanswered.
	/// </summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ARefusalOrNoAnswerClosesTheCountdown(bool refuse)
	{
		SignIn();
		var other = Listening(OtherPlayer("100002"));
		Challenge("100002");
		other.ProcessEvents();
		if (refuse)
		{
			other.Send(new InvitationReplyRequest((Invitation)received.Single().Params["invitation"], InvitationReply.REFUSE));
			Engine.Run(0.5f);
			Assert.False(Find("NotifyingOpponent").activeSelf);
			Challenge("100002");
		}

		// At 15.5 seconds the panel is still open. One more second runs past the 16-second
		// countdown, after which the panel closes and the player is back on PlayerOptions.
		Engine.Run(15.5f);
		Assert.True(Find("NotifyingOpponent").activeSelf);
		Engine.Run(1);

		Assert.False(Find("NotifyingOpponent").activeSelf);
		Assert.Equal("PlayerOptions", Application.loadedLevelName);
		AssertNoScriptError();
	}

	[Fact]
	public void TooLittleMoneyCannotChallengeAndCancelClears()
	{
		SignIn();
		// The first listed row is taken whatever its name, and it is picked before the stake
		// changes to 5K/10K.
		var row = Find("AvailablePlayers").GetComponent<AddAvailablePlayersDynamically>().availablePlayers.Cast<GameObject>().First().GetComponent<AvailablePlayerMeta>();
		GameObject.Find("StakeSelection").GetComponent<StakeSelection>().UpdateMyStake(Find("5K/10K"));
		row.InviteButtonClicked();
		// The balance drops to 1000 only after the invite button. The refusal shows up at
		// Done_Clicked as the CantJoinRoom panel, and neither the invitation nor the buy-in panel
		// stays open.
		Me.SetChokerMoney(1000);

		Find("GiveInvitationInternal").GetComponent<NotifyingPlayerManager>().Done_Clicked();
		Assert.True(Find("CantJoinRoom").activeSelf);
		Assert.False(Find("GiveInvitationInternal").activeSelf);
		Assert.False(Find("BuyInManager").activeSelf);

		// A second invite sets the challenging flag again. CancelPopup must clear it, or the
		// player would stay marked as challenging.
		row.InviteButtonClicked();
		Assert.True(Manager._PlayerisInStateOfChallangingOtherPlayer);
		Find("GiveInvitationInternal").GetComponent<NotifyingPlayerManager>().CancelPopup();
		Assert.False(Manager._PlayerisInStateOfChallangingOtherPlayer);
		Assert.False(Find("GiveInvitationInternal").activeSelf);
		AssertNoScriptError();
	}

	/// <summary>
	/// The second client creates a two-seat game room named after itself in the 1/2 group. It then
	/// invites user 100001 with a 16-second answer window, passing the room id, stake and a 500
	/// buy-in that the invitation row later shows.
	/// </summary>
	static SmartFox Invite()
	{
		var other = Listening(OtherPlayer("100002"));
		other.Send(new CreateRoomRequest(new RoomSettings("100002") { GroupId = "1/2", MaxUsers = 2, IsGame = true }));
		var parameters = new SFSObject();
		parameters.PutUtfString("roomID", "100002");
		parameters.PutUtfString("stake", "1/2");
		parameters.PutDouble("buyIn", 500);
		other.Send(new InviteUsersRequest(new List<object> { ServerUser("100001") }, 16, parameters));
		// A tenth of a second lets the invitation reach the signed-in player's list.
		Engine.Run(0.1f);
		return other;
	}

	/// <summary>
	/// Single fails the test when the list has no row or more than one.
	/// </summary>
	static InvitePlayerMeta InvitationRow() =>
		Find("InvitePlayersList").GetComponent<AddInvitePlayersDynamically>().invitePlayers.Cast<GameObject>().Single().GetComponent<InvitePlayerMeta>();

	[Fact]
	public void AReceivedInvitationIsListedAndAcceptJoinsTheInvitersRoom()
	{
		SignIn();
		var other = Invite();
		var row = InvitationRow();
		Assert.Equal(new[] { "Ben", "500", "1/2" }, new[] { row.Name, row.Score, row.Stake }.Select(o => o.GetComponent<UILabel>().text));
		// While the invitation is pending, the inviter's id sits in RestrictedToBeShownAvialable.
		// Refusing it takes the id out again.
		Assert.Contains("100002", Manager.RestrictedToBeShownAvialable);
		// Five seconds lets the inviter's picture load into the row's texture.
		Engine.Run(5);
		Assert.NotNull(row.Dp.GetComponent<UITexture>().mainTexture);

		row.AcceptInvitation();
		other.ProcessEvents();
		Engine.Run(1);

		// The second client's last received event is the reply to its own invitation.
		Assert.Equal(InvitationReply.ACCEPT, received.Last().Params["reply"]);
		Assert.Equal("Game", Application.loadedLevelName);
		// The inviting client never joined its own room, so the accepter is its only player.
		Assert.Equal("100001", ServerRoom("100002").PlayerList.Single().Name);
		AssertNoScriptError();
	}

	[Fact]
	public void MyMoveReachesTheOtherPlayerAndTheirsReachesMe()
	{
		SignIn();
		var other = Invite();
		InvitationRow().AcceptInvitation();
		Engine.Run(1);
		// The second client joins the room after acceptance, so that it sees room variable updates
		// from then on.
		other.Send(new JoinRoomRequest("100002"));
		Engine.Run(0.1f);
		var moves = new List<string>();
		// Each room variable update the second client sees records that room's move variable.
		other.AddEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, e => moves.Add(((Room)e.Params["room"]).GetVariable("move").GetStringValue()));
		string mine = "{\"PromotedPiece\":\"1\",\"CurrentMove\":\"wB-c1-1\",\"MyTimeLeft\":50,\"MyTimeLeftMinutes\":4,\"OpponentTimeLeft\":40,\"OpponentTimeLeftMinutes\":3}";

		Manager.MyMove(mine);
		other.ProcessEvents();
		// The answer reuses the same JSON with a black knight from g8 in place of the white bishop
		// from c1.
		other.Send(new SetRoomVariablesRequest(new List<Sfs2X.Entities.Variables.RoomVariable> { new Sfs2X.Entities.Variables.SFSRoomVariable("move", mine.Replace("wB-c1", "bN-g8")) }));
		Engine.Run(0.1f);

		// Exactly one update reached the second client, and it holds the signed-in player's JSON
		// unchanged.
		Assert.Equal(mine, moves.Single());
		Assert.Equal("100002", Manager.OpponentChokerPlayer._playerScript.GetPlayerUserName());
		// The opponent's move lands as bNg8, appended after the four starting pieces.
		Assert.Equal("wpe2;wKe1;bpe7;bKe8;bNg8;", Manager.PlayersPlacedPieces);
		AssertNoScriptError();
	}

	[Fact]
	public void RefusingAnInvitationRemovesItsRowAndRefreshesTheLobby()
	{
		SignIn();
		var other = Invite();
		// The inviter moves into the lobby, so that after the refusal it is listed again among
		// available players.
		other.Send(new JoinRoomRequest(SfsServer.LobbyName));

		InvitationRow().RefuseInvitation();
		other.ProcessEvents();

		Assert.Equal(InvitationReply.REFUSE, received.Last().Params["reply"]);
		Assert.Empty(Find("InvitePlayersList").GetComponent<AddInvitePlayersDynamically>().invitePlayers);
		Assert.DoesNotContain("100002", Manager.RestrictedToBeShownAvialable);
		// After the refusal, row 100002 is back among the available players.
		Assert.Contains(Find("AvailablePlayers").GetComponent<AddAvailablePlayersDynamically>().availablePlayers.Cast<GameObject>(), r => r.name == "100002");
		AssertNoScriptError();
	}
}
