/*
 * ConnectWithSmartFoxServer must be called first: it creates the client, registers listeners and
 * connects, and the queued events are then dispatched from FixedUpdate. A successful connection
 * logs in with the player's username. Login either restores the account from user variables or
 * sends the signup command, and both paths end in the lobby. Leaving the lobby leads, through the
 * exit event, into the room named CurrentRoomID as player or spectator. Moves travel as the room
 * variable move, with sentMove used to drop this client's own echo, and placements accumulate in
 * the room variable pieces.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Invitation;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Requests.Game;
using MiniJSON;

/// <summary>
/// The game's SmartFoxServer client: account, lobby, rooms, invitations and moves. Each answer is
/// handed to the GameManagerNew callback written for it.
/// </summary>
public class SmartFox_Manager : MonoBehaviour {

	/// <summary>
	/// Null until ConnectWithSmartFoxServer runs. Only UpdatePlayerData, FixedUpdate and
	/// OnApplicationQuit check for null, so the other public methods need a connection made first.
	/// </summary>
	private SmartFox sfs;
	public string ServerIP = "127.0.0.1";
	public int ServerPort = 9933;
	public string ZoneName = "BasicExamples";
	public string LobbyName = "The Lobby";

	/// <summary>
	/// The signup extension command; OnExtensionResponse ignores every other command.
	/// </summary>
	string CMD_Signup = "$SignUp.Submit";
	// The move this client set last; its own echo from the server is not handed on.
	string sentMove;

	/// <summary>
	/// Read through GameManagerNew on every use, so it always follows the current player
	/// controller.
	/// </summary>
	mPlayer Player {
		get { return GameManagerNew.instance._playerController._playerScript; }
	}

	/// <summary>
	/// The listeners are registered before Connect so that the CONNECTION event already has a
	/// handler when it is dispatched.
	/// </summary>
	public void ConnectWithSmartFoxServer () {
		sfs = new SmartFox();
		// Events are queued and dispatched only by ProcessEvents in FixedUpdate.
		sfs.ThreadSafeMode = true;

		sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
		sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
		sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnError);
		sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
		sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
		sfs.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
		sfs.AddEventListener(SFSEvent.ROOM_CREATION_ERROR, OnError);
		sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
		sfs.AddEventListener(SFSEvent.ROOM_ADD, OnRoomAdd);
		sfs.AddEventListener(SFSEvent.INVITATION, OnInvitation);
		sfs.AddEventListener(SFSEvent.INVITATION_REPLY, OnInvitationReply);
		sfs.AddEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnRoomVariablesUpdate);

		sfs.Connect(ServerIP, ServerPort);
	}

	void OnConnection (BaseEvent e) {
		// On success the login uses the player's username, an empty password and ZoneName.
		if ((bool)e.Params["success"])
			sfs.Send(new LoginRequest(Player.GetPlayerUserName(), string.Empty, ZoneName));
		else
			Debug.Log("Connection Failed!");
	}

	void OnError (BaseEvent e) {
		Debug.Log(e.Type + ": " + e.Params["errorMessage"]);
	}

	/// <summary>
	/// An existing account comes back as the user's variables; a new one is signed up with the
	/// starting values.
	/// </summary>
	void OnLogin (BaseEvent e) {
		// The money variable is taken as the sign of an existing account.
		if (sfs.MySelf.ContainsVariable("money")) {
			SetAccountOn(sfs.MySelf, Player);
			JoinLobby();
		} else {
			// A new account starts at money 10000, golds 0 and level 10. The same values go out as
			// the strings 10000, 0 and 10, with the level sent under trophies, the name
			// SetAccountOn reads it back from.
			Player.SetChokerMoney(10000);
			Player.SetChokerGolds(0);
			Player.SetChokerLevel(10);
			Player.ExtraTakebacks = Player.ExtraTime = Player.ExtraPieceConversions = 0;
			ISFSObject parameters = new SFSObject();
			parameters.PutUtfString("username", Player.GetPlayerUserName());
			parameters.PutUtfString("password", string.Empty);
			parameters.PutUtfString("email", string.Empty);
			parameters.PutUtfString("money", "10000");
			parameters.PutUtfString("golds", "0");
			parameters.PutUtfString("trophies", "10");
			parameters.PutUtfString("extra_card_conversion", "0");
			parameters.PutUtfString("extra_time", "0");
			parameters.PutUtfString("extra_move_undo", "0");
			sfs.Send(new ExtensionRequest(CMD_Signup, parameters));
		}
	}

	void OnExtensionResponse (BaseEvent e) {
		// The params are cast before the command is checked, so every extension response passes
		// through this cast.
		ISFSObject dt = (SFSObject)e.Params["params"];
		if ((string)e.Params["cmd"] != CMD_Signup)
			return;
		// Only the presence of the success key counts; its value is not read.
		if (dt.ContainsKey("success")) {
			GameManagerNew.instance.isUserCreated = true;
			// Writes the new defaults as user variables, the same money variable OnLogin looks for
			// on the next login, and only then joins the lobby.
			UpdatePlayerData();
			JoinLobby();
		} else {
			Debug.Log("Signup Error: " + dt.GetUtfString("errorMessage"));
		}
	}

	void SetAccountOn (User user, mPlayer player) {
		if (!user.ContainsVariable("money"))
			return;
		// Money is read as a double and the other five values as ints.
		player.SetChokerMoney(user.GetVariable("money").GetDoubleValue());
		player.SetChokerGolds(user.GetVariable("golds").GetIntValue());
		player.SetChokerLevel(user.GetVariable("trophies").GetIntValue());
		player.ExtraTakebacks = user.GetVariable("extra_move_undo").GetIntValue();
		player.ExtraTime = user.GetVariable("extra_time").GetIntValue();
		player.ExtraPieceConversions = user.GetVariable("extra_card_conversion").GetIntValue();
	}

	public void JoinLobby () {
		sfs.Send(new JoinRoomRequest(LobbyName));
	}

	void LobbyJoined () {
		// The lobby zeroes the player on Start, so the account is set on it again.
		SetAccountOn(sfs.MySelf, Player);
		// OnConnected runs only after the account is set again, and the lobby user list is rebuilt
		// last.
		GameManagerNew.instance.OnConnected();
		GetLobbyUsers();
	}

	public void LeaveLobby () {
		// The exit event that follows is handled by OnUserExitRoom, which moves on into the game
		// room.
		sfs.Send(new LeaveRoomRequest(sfs.RoomManager.GetRoomByName(LobbyName)));
	}

	void OnRoomJoin (BaseEvent e) {
		Room room = (Room)e.Params["room"];
		// The lobby, a room joined as spectator and a room joined as player are the three cases.
		if (room.Name == LobbyName) {
			LobbyJoined();
		} else if (GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.Spectator)) {
			// A spectator receives the room's player names and its pieces string, which is empty
			// when the room has no pieces variable.
			string[] players = room.PlayerList.Select(u => u.Name).ToArray();
			RoomVariable pieces = room.GetVariable("pieces");
			GameManagerNew.instance.CurrentPlayerReceived(players, pieces != null ? pieces.GetStringValue() : string.Empty);
		} else {
			NameOpponent(room);
			GameManagerNew.instance.RoomJoined();
		}
	}

	// Refused while already in the lobby: goes on as if just joined. A refused game room: back into the lobby.
	void OnRoomJoinError (BaseEvent e) {
		OnError(e);
		// The lobby must already be known to the room manager here, since the check dereferences
		// it.
		if (sfs.RoomManager.GetRoomByName(LobbyName).ContainsUser(sfs.MySelf))
			LobbyJoined();
		else
			JoinLobby();
	}

	void OnUserEnterRoom (BaseEvent e) {
		Room room = (Room)e.Params["room"];
		// Opponents are named when they enter a game room; spectators never name one.
		if (room.IsGame && !GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.Spectator))
			NameOpponent(room);
	}

	// The other player of the game room, once it holds one, is the opponent.
	void NameOpponent (Room room) {
		// The first listed player whose name differs from this client's name. With only this
		// client in the room nothing happens, and the later entry event names the opponent.
		User opponent = room.PlayerList.FirstOrDefault(u => u.Name != sfs.MySelf.Name);
		if (opponent == null)
			return;
		GameManagerNew.instance.OpponentChokerPlayer._playerScript.SetPlayerUsername(opponent.Name);
		GameManagerNew.instance.PopulateOpponentData();
	}

	void OnUserExitRoom (BaseEvent e) {
		User user = (User)e.Params["user"];
		Room room = (Room)e.Params["room"];
		// Only this client's own exit from the lobby acts; every other exit is ignored.
		if (user.Name != sfs.MySelf.Name || room.Name != LobbyName)
			return;
		GameManagerNew.instance.OnUnsubscribedLobbyDone();
		// Real joins CurrentRoomID as a player, and Spectator joins it with the spectator flag
		// set. Any other play type joins nothing after leaving.
		if (GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.Real))
			sfs.Send(new JoinRoomRequest(GameManagerNew.instance.CurrentRoomID));
		else if (GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.Spectator))
			sfs.Send(new JoinRoomRequest(GameManagerNew.instance.CurrentRoomID, null, null, true));
	}

	public void GetRoomsOfGivenStakes (string stake) {
		// The stake is used as the room group, the same value CreateRoom stores as GroupId.
		GameManagerNew.instance.SetRoomsInScene(sfs.RoomManager.GetRoomListFromGroup(stake));
	}

	public void GetLobbyUsers () {
		// The shown rows and the list are cleared before every lobby user, this client included,
		// is added again by name, and the dummies are added after them.
		GameManagerNew.instance.AvailablePlayersReference.DestroyAvailablePlayers();
		GameManagerNew.instance._AvailablePlayerList.Clear();
		foreach (User user in sfs.RoomManager.GetRoomByName(LobbyName).UserList)
			GameManagerNew.instance.SetOnineUsers(user.Name, user.Name);
		GameManagerNew.instance.SetDummies();
	}

	public void GetPlayerData (string username) {
		User user = sfs.RoomManager.GetRoomByName(LobbyName).GetUserByName(username);
		// An unknown username does nothing, and a known one is written onto that player's entry in
		// _AvailablePlayerList.
		if (user != null)
			SetAccountOn(user, (mPlayer)GameManagerNew.instance._AvailablePlayerList[username]);
	}

	/// <summary>
	/// The player's money, golds, trophies and extras as user variables; the server keeps them in
	/// the account.
	/// </summary>
	public void UpdatePlayerData () {
		// An offline guest has no connection and no account to save.
		if (sfs == null)
			return;
		// The six names match the ones SetAccountOn reads, with trophies filled from
		// GetPlayerLevel.
		List<UserVariable> variables = new List<UserVariable>();
		variables.Add(new SFSUserVariable("money", Player.GetPlayerMoney()));
		variables.Add(new SFSUserVariable("golds", Player.GetPlayerGolds()));
		variables.Add(new SFSUserVariable("trophies", Player.GetPlayerLevel()));
		variables.Add(new SFSUserVariable("extra_move_undo", Player.ExtraTakebacks));
		variables.Add(new SFSUserVariable("extra_time", Player.ExtraTime));
		variables.Add(new SFSUserVariable("extra_card_conversion", Player.ExtraPieceConversions));
		sfs.Send(new SetUserVariablesRequest(variables));
	}

	public void CreateRoom (string name) {
		// Two players and up to ten spectators per room. The room starts with the current placed
		// pieces, the pieces value that spectators read on joining.
		RoomSettings settings = new RoomSettings(name);
		settings.GroupId = GameManagerNew.instance.currentStake;
		settings.MaxUsers = 2;
		settings.MaxSpectators = 10;
		settings.IsGame = true;
		settings.Variables.Add(new SFSRoomVariable("pieces", GameManagerNew.instance.PlayersPlacedPieces));
		sfs.Send(new CreateRoomRequest(settings));
	}

	void OnRoomAdd (BaseEvent e) {
		// Every added room's name is passed on, not only rooms this client created.
		GameManagerNew.instance.OnRoomCreated(((Room)e.Params["room"]).Name);
	}

	public void SendInvitation (string username, string message) {
		ISFSObject parameters = new SFSObject();
		parameters.PutUtfString("roomID", GameManagerNew.instance.CurrentRoomID);
		parameters.PutUtfString("stake", GameManagerNew.instance.currentStake);
		parameters.PutDouble("buyIn", GameManagerNew.instance.SelectedBuyIn);
		parameters.PutUtfString("message", message);
		// The invitee is taken from the lobby, and the 16 is the request's answer time in seconds.
		User invitee = sfs.RoomManager.GetRoomByName(LobbyName).GetUserByName(username);
		sfs.Send(new InviteUsersRequest(new List<object> { invitee }, 16, parameters));
	}

	void OnInvitation (BaseEvent e) {
		Invitation invitation = (Invitation)e.Params["invitation"];
		// Unpacks the same four params that SendInvitation put in.
		GameManagerNew.instance.GenerateInvitation(invitation.Inviter.Name, invitation.Params.GetUtfString("roomID"),
			invitation.Params.GetUtfString("stake"), invitation.Params.GetDouble("buyIn"), invitation);
	}

	public void InvitationResponse (string response, Invitation invitation) {
		// Any response other than the exact string Accept is sent as a refusal.
		sfs.Send(new InvitationReplyRequest(invitation, response == "Accept" ? InvitationReply.ACCEPT : InvitationReply.REFUSE));
	}

	void OnInvitationReply (BaseEvent e) {
		// Play type Real: leaving the lobby takes the player into CurrentRoomID with the chosen buy-in.
		if ((InvitationReply)e.Params["reply"] == InvitationReply.ACCEPT)
			GameManagerNew.instance.LeaveLobby();
		else
			GameManagerNew.instance.InvitationRejected();
	}

	/// <summary>
	/// The move as room variable "move"; a placement is also added to the room's placed pieces.
	/// </summary>
	public void UpdateRoomVariable (string move) {
		// Recorded before sending, so the server's echo of this value can be recognised in
		// OnRoomVariablesUpdate.
		sentMove = move;
		Room room = sfs.LastJoinedRoom;
		List<RoomVariable> variables = new List<RoomVariable>();
		variables.Add(new SFSRoomVariable("move", move));
		string[] placement = Placement(move);
		if (placement != null) {
			RoomVariable pieces = room.GetVariable("pieces");
			// With pieces wPe2; and move wN-g1-1, pieces becomes wPe2;wNg1;, which is piece and
			// square without the seat. A missing pieces variable starts from an empty string.
			variables.Add(new SFSRoomVariable("pieces", (pieces != null ? pieces.GetStringValue() : string.Empty) + placement[0] + placement[1] + ";"));
		}
		sfs.Send(new SetRoomVariablesRequest(variables, room));
	}

	// The placement of a JSON move ("wN-g1-1": piece, square, seat); null for any other move.
	static string[] Placement (string move) {
		// Anything that does not deserialise to an object gives null through the as cast.
		Dictionary<string, object> message = Json.Deserialize(move) as Dictionary<string, object>;
		string[] parts = message != null && message.ContainsKey("CurrentMove") ? ((string)message["CurrentMove"]).Split('-') : null;
		// Only a CurrentMove with exactly three dash-separated parts counts as a placement.
		return parts != null && parts.Length == 3 ? parts : null;
	}

	void OnRoomVariablesUpdate (BaseEvent e) {
		Room room = (Room)e.Params["room"];
		// Updates that carry no move variable are ignored.
		if (!room.ContainsVariable("move"))
			return;
		string move = room.GetVariable("move").GetStringValue();
		// Only the echo of the last sent move is dropped; clearing sentMove lets a later identical
		// move from the opponent through.
		if (move == sentMove) {
			sentMove = null;
			return;
		}
		string[] placement = Placement(move);
		// A spectator sends placements straight to the running game as piece, square and seat. All
		// other moves, a spectator's non-placement moves included, go to MessageReceived with the
		// room name.
		if (placement != null && GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.Spectator))
			GameManagerNew.instance._GameSceneManagerComponent.myGame.GetComponent<CurrentGame>().currentGame.GetOpponentMove(placement[0], placement[1], placement[2]);
		else
			GameManagerNew.instance.MessageReceived(room.Name, move);
	}

	// Processes queued SFS2X events on each fixed step
	void FixedUpdate () {
		if (sfs != null)
			sfs.ProcessEvents();
	}

	void OnApplicationQuit () {
		// Disconnects only when a client exists and is still connected.
		if (sfs != null && sfs.IsConnected)
			sfs.Disconnect();
	}
}
