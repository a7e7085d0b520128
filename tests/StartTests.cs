/*
 * Covers start-up and sign-in. Boot loads the first scene, and ConnectWithFb signs in as the user
 * in FB.LoginUser; on success it loads the PlayerOptions lobby. Failures must show the connection
 * status message and never load the lobby.
 */
using UnityEngine;

public class StartTests : GameTest
{
	[Fact]
	public void BootLoadsDummiesAndEnablesPlayOnceFacebookIsReady()
	{
		Boot();

		// Boot loads eight dummy names and enables the play button once the Facebook manager is
		// ready.
		Assert.Equal(8, Manager._DummyNames.Length);
		Assert.All(Manager._DummyNames, name => Assert.Contains("_Dummy", name));
		Assert.True(Manager.FbManager.enabled);
		Assert.True(GameObject.Find("PlayButton").GetComponent<BoxCollider>().enabled);
		AssertNoScriptError();
	}

	[Fact]
	public void SignInLogsInAsTheConfiguredUserAndLoadsTheLobby()
	{
		Boot();
		FB.LoginUser = "100001";

		GameObject.Find("GameManager").SendMessage("ConnectWithFb");
		Engine.Run(0.5f);

		Assert.True(FB.IsLoggedIn);
		Assert.Equal("100001", Me.GetPlayerUserName());
		Assert.Equal("PlayerOptions", Application.loadedLevelName);
		// Only friends who also play are listed, keyed by their user names.
		Assert.Equal(new[] { "100002", "100003" }, Manager.MyFacebookFriendsGamePlayers.Keys);
		AssertNoScriptError();
	}

	/// <summary>
	/// A null user makes the login fail. The second case logs in but cannot reach the data server,
	/// and both show the same message.
	/// </summary>
	[Theory]
	[InlineData(null, false)]
	[InlineData("100001", true)]
	public void SignInFailsWithoutAUserOrWithoutTheDataServer(string user, bool serverDown)
	{
		Boot();
		FB.LoginUser = user;
		if (serverDown)
			Manager.DataServerURL = "https://data.unreachable.example/";

		Manager.ConnectWithFb();
		Engine.Run(0.5f);

		Assert.False(FB.IsLoggedIn);
		Assert.Equal("Error in connection, to play online connect to internet", GameObject.Find("Status").GetComponent<UILabel>().text);
		Assert.NotEqual("PlayerOptions", Application.loadedLevelName);
		AssertNoScriptError();
	}

	[Fact]
	public void TestingSignInUsesTheFixedUsernameWithoutFacebook()
	{
		// The callback runs on each root object, so testing mode is set before sign-in. In that
		// mode the fixed username is used and Facebook is never logged into.
		Boot(root => { if (root.name == "GameManager") root.GetComponent<fbTestingScript>().isTesting = true; });

		Manager.ConnectWithFb();
		Engine.Run(0.5f);

		Assert.False(FB.IsLoggedIn);
		Assert.Equal("demo.player.01", Me.GetPlayerUserName());
		Assert.Equal("PlayerOptions", Application.loadedLevelName);
		AssertNoScriptError();
	}
}
