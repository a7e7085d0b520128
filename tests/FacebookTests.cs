/*
 * Checks the features that reach Facebook after sign-in. The tests read the FB.Requests, FB.Posts
 * and FB.Photos lists, along with the names and pictures loaded for the player and their friends.
 */
using UnityEngine;

public class FacebookTests : GameTest
{
	[Fact]
	public void InvitingFriendsSendsTheSelectorRequestAndHidesThePanel()
	{
		var lobby = SignIn();

		lobby.InviteFriend();

		// One entry names the sender, both recipients and the message, so both friends go out in a
		// single request.
		Assert.Equal("100001 -> 100002,100003: Dare To Play Choker With Me", FB.Requests.Single());
		Assert.False(lobby.InviteFriendDisplay.activeSelf);
		AssertNoScriptError();
	}

	[Fact]
	public void ChallengingAnOfflineFriendSendsOrIsCancelledOrRefused()
	{
		SignIn();

		// 100002 is sent and logged, and 424242 is logged as cancelled. An empty id throws
		// ArgumentException, and only the first call leaves a request.
		Manager.SendInvitationToOfflinePlayer("100002");
		Assert.True(Logged("request sent"));
		Manager.SendInvitationToOfflinePlayer("424242");
		Assert.True(Logged("request cancelled"));
		Assert.Throws<ArgumentException>(() => Manager.SendInvitationToOfflinePlayer(string.Empty));

		Assert.Equal("100001 -> 100002: Dare to play choker with me", FB.Requests.Single());
		AssertNoScriptError();
	}

	[Fact]
	public void ProfileNameAndPictureComeFromFacebook()
	{
		SignIn();
		OtherPlayer("100003");

		Manager.RefreshLobby();
		Engine.Run(0.1f);
		var friend = (mPlayer)Manager._AvailablePlayerList["100003"];

		Assert.Equal("Ada Sample", Me.GetPlayerFullName());
		// The player's picture is loaded as a texture 63 pixels wide.
		Assert.Equal(63, Me.getPlayerFB_DP().width);
		Assert.Equal("Cleo Sample", friend.GetPlayerFullName());
		Assert.NotNull(friend.getPlayerFB_DP());
		Assert.Equal("Cleo Sample", Manager.MyFacebookFriendsGamePlayers["100003"]);
		AssertNoScriptError();
	}

	/// <summary>
	/// Each play type names the beaten opponent differently: Computer uses AI with the difficulty,
	/// WaitForDummy keeps the part of dummyName before _Dummy, and Real uses the opponent's full
	/// name.
	/// </summary>
	[Theory]
	[InlineData(GameManagerNew.GamePlayType.Computer, "I just outclassed AI (easy)")]
	[InlineData(GameManagerNew.GamePlayType.WaitForDummy, "I just outclassed Alex")]
	[InlineData(GameManagerNew.GamePlayType.Real, "I just outclassed Ben Sample")]
	public void BragNamesWhoWasBeaten(GameManagerNew.GamePlayType type, string brag)
	{
		SignIn();
		Manager._currentGamePlayType = type;
		Manager.dummyName = "Alex_Dummy01";
		Manager.OpponentChokerPlayer._playerScript.SetPlayerFullName("Ben Sample");

		Manager.PostOnFacebook();

		// A post starts with the user id, a colon, the brag and a separator. Only that beginning
		// is checked.
		Assert.StartsWith("100001: " + brag + " | ", FB.Posts.Single());
		AssertNoScriptError();
	}

	[Fact]
	public void TheLastStateIsSharedWithTheBragAtGameEnd()
	{
		SignIn().PlayWithComputer("easy");
		Engine.Run(1);
		var end = Find("GameEnd").GetComponent<GameEndManager>();
		end.gameObject.SetActive(true);
		// The Facebook button's collider is enabled only after 5.5 seconds on the end screen.
		Engine.Run(5.5f);
		Assert.True(end.FacebookButton.GetComponent<BoxCollider>().enabled);

		end.PostOnFacebook();
		// After 13.5 seconds the photo with the brag has been uploaded, the sharing label is shown
		// and the loading icon is hidden.
		Engine.Run(13.5f);

		Assert.StartsWith("100001: I just outclassed AI (easy) in a game of Choker", FB.Photos.Single());
		Assert.True(end._FbImageSharingLabel.gameObject.activeSelf);
		Assert.False(end._FbImageSharingLoadingIcon.activeSelf);
		// The sharing loading screen closes 2.1 seconds later.
		Engine.Run(2.1f);
		Assert.False(end.LoadingScreenForSharingOnFB.activeSelf);
		AssertNoScriptError();
	}
}
