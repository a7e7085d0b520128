using Host;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh from its first scene, as the host does.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Engine.Echo = false;
	}

	protected static GameManagerNew Manager => GameManagerNew.instance;

	protected static mPlayer Me => Manager._playerController._playerScript;

	/// <summary>Starts the first scene; configure sees its objects before they wake, as the inspector would.</summary>
	protected static void Boot(Action<GameObject> configure = null)
	{
		Scenes.Start(configure);
		Engine.Run(1);
	}

	/// <summary>Boots, signs in as the Facebook user 100001 and waits for the lobby.</summary>
	protected static PlayerOptionSceenManager SignIn()
	{
		Boot();
		FB.LoginUser = "100001";
		Manager.ConnectWithFb();
		Engine.Run(2);
		return Find("PlayerOptionScene").GetComponent<PlayerOptionSceenManager>();
	}

	/// <summary>An object by name, active or not.</summary>
	protected static GameObject Find(string name) => Engine.AllObjects.Last(o => o.name == name);

	protected static string Text(string name) => Find(name).GetComponent<UILabel>().text;

	protected static string Text(string parent, string child) =>
		Find(parent).transform.Cast<Transform>().First(t => t.name == child).GetComponent<UILabel>().text;

	/// <summary>The server's own view of a logged-in user.</summary>
	protected static User ServerUser(string name) => new SmartFox().RoomManager.GetRoomByName(SfsServer.LobbyName).GetUserByName(name);

	/// <summary>Another player, logged in to the game server beside the game; the test runs its events.</summary>
	protected static SmartFox OtherPlayer(string name, bool joinLobby = true)
	{
		var other = new SmartFox();
		other.Connect(SfsServer.Host, SfsServer.Port);
		other.Send(new LoginRequest(name, string.Empty, SfsServer.ZoneName));
		if (joinLobby)
			other.Send(new JoinRoomRequest(SfsServer.LobbyName));
		other.ProcessEvents();
		return other;
	}

	/// <summary>Two other players in a running room "match" with its placed pieces and a move; the signed-in player spectates it.</summary>
	protected static SmartFox Spectate()
	{
		var lobby = SignIn();
		var first = OtherPlayer("100002", false);
		var second = OtherPlayer("100003", false);
		var settings = new RoomSettings("match") { GroupId = "1/2", MaxUsers = 2, MaxSpectators = 5, IsGame = true };
		settings.Variables.Add(new SFSRoomVariable("pieces", "wpe2;wKe1;bpe7;bKe8;"));
		first.Send(new CreateRoomRequest(settings));
		first.Send(new JoinRoomRequest("match"));
		second.Send(new JoinRoomRequest("match"));
		first.Send(new SetRoomVariablesRequest(new List<RoomVariable> { new SFSRoomVariable("move", "{\"CurrentMove\":\"e2;e4\"}") }));
		lobby.OnRoomSpectateClicked("match");
		Assert.True(lobby.SpectateRoomScreen.activeSelf);
		Engine.Run(1);
		return first;
	}

	protected static void AssertNoScriptError() =>
		Assert.True(Engine.ScriptErrors == 0, string.Join("\n", Engine.Logs.Where(l => l.Type == LogType.Exception).Select(l => l.Message)));

	protected static bool Logged(string text) => Engine.Logs.Any(l => l.Message.Contains(text));
}
