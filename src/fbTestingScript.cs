/*
 * Wraps the Facebook SDK for the game. When isTesting is off, Awake keeps the component disabled
 * until FB.Init completes, and SetInit then enables the play button. ConncetWithFb either sets a
 * fixed test user name, or checks that the data server answers and then runs FB.Login.
 * LoginCallback loads friends into GameManagerNew, sets the player's user name to FB.UserId and
 * reports the connection. Other methods send app requests, post to the feed, upload screenshots
 * and download profile pictures, and OnHideUnity pauses game time while the SDK overlay is shown.
 */
using Facebook.MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook;
public class fbTestingScript : MonoBehaviour
	{

		public string FriendSelectorMax = string.Empty;
		public string FriendSelectorExcludeIds = string.Empty;
		/// <summary>
		/// A JSON array that CallAppRequestAsFriendSelector parses into the filter list when it
		/// sends the request.
		/// </summary>
		public string FriendSelectorFilters = "[\"app_non_users\"]";
		public string FriendSelectorTitle = string.Empty;
		public string FriendSelectorMessage = "Dare To Play Choker With Me";
		public string FriendSelectorData = "{}";

		string message = "hellloooo";
		string data = string.Empty;
		private string DirectRequestTitle = "Choker";
		private string DirectRequestMessage = "Dare to play choker with me";
		private string DirectRequestTo = string.Empty;


		/// <summary>
		/// Stored by ShareScreenShot and run by ScreenShotCallback. A second share before the first
		/// upload returns replaces it.
		/// </summary>
		private GameManagerNew.FbImageSharingCallback _ImageCallback;
		string username = "demo.player.01";
		/// <summary>
		/// When set, skips SDK initialisation, the name lookup and the real login, and uses the
		/// fixed test user name.
		/// </summary>
		public bool isTesting;
		int DoneOperations;
		mPlayer currentPlayer;
		Facebook.OGActionType actionType;
		string objectId;
		List<object> filters;
		string[] excludeIds;
		string title;
		/// <summary>
		/// The Graph API name lookup uses only the text before the first '['. For example,
		/// "12345[a" requests "/12345?fields=name".
		/// </summary>
		public void FetchDataFromFB(mPlayer chokerPlayer)
		{
			currentPlayer=chokerPlayer;
			StartCoroutine (chokerPlayer.getFacebookImagePlayer());
			if(!isTesting)
				FB.API ("/" + chokerPlayer.GetPlayerUserName().Split('[')[0] + "?fields=name", Facebook.HttpMethod.GET, chokerPlayer.FullNameCallback); 

			
		}
		/// <summary>
		/// Parses the Graph API JSON reply and stores its "name" field as the player's full name.
		/// </summary>
		private void NameCallBack(FBResult result) {
			var dict = Json.Deserialize(result.Text) as IDictionary;
			string fullName = dict["name"].ToString();
			currentPlayer.SetPlayerFullName (fullName);
		}
		// Awake function from Unity's MonoBehavior
		void Awake() {
			if(!isTesting)
			{

		   // Kept disabled until SetInit re-enables it after FB.Init finishes.
		   enabled = false;
		     FB.Init(SetInit, OnHideUnity);
			}
		}

		private void SetInit()
		{
			
				enabled = true; // "enabled" is a property inherited from MonoBehavior
			// The play button is enabled only at this point, so login cannot begin before the SDK
			// is initialised.
			GameManagerNew.instance.CurrentSceneReference.GetComponent<PlayButtonSceneManager>().EnablePlayButton();
			
			
		}
		public void ConncetWithFb()
		{
			if (isTesting) {
				GameManagerNew.instance._playerController._playerScript.SetPlayerUsername(username);
				GameManagerNew.instance.ConnectedWithFb ();
			}
			else {

				StartCoroutine(ContinuouslyCheckConnections());
			}
		}
		private void OnHideUnity(bool isGameShown)
		{
			// The else-if chain hides at most one notification, the first one found by name.
			// GameObject.Find sees only active objects.
			if (!isGameShown)
			{
				GameObject LevelUpNotification = null;
				GameObject CantAddToCart = null;
				GameObject youCantJoinRoom=null;

				if((LevelUpNotification=GameObject.Find("LevelNotifier"))!=null)
				{
					LevelUpNotification.SetActive(false);
				}
				else if((CantAddToCart = GameObject.Find("CartConfirmationNotification"))!=null)
				{
					CantAddToCart.SetActive(false);
				}
				else if((youCantJoinRoom = GameObject.Find("CantJoinRoom"))!=null)
				{
					youCantJoinRoom.SetActive(false);
				}

				// pause the game - we will need to hide
			    Time.timeScale = 0;
			}
			else
			{
				// start the game back up - we're getting focus again
				Time.timeScale = 1;
			}
		}

		public void SendNotificationToFriends()
		{
			CallAppRequestAsFriendSelector ();
		}

		private void CallAppRequestAsFriendSelector()
		{

			// If the input field for maxRecipients contains a valid integer,
			// pass this integer value.  Otherwise, pass "null".
			int? maxRecipients = null;
			// Text that is not a number is ignored, so maxRecipients stays null.
			if (this.FriendSelectorMax != string.Empty)
			{
				try
				{
					maxRecipients = Int32.Parse(this.FriendSelectorMax);
				}
				catch (Exception)
				{
				}
			}

			string[] suggestedFriends = null;
			// Splits the comma-separated text into ids. For example, "11,22" becomes ["11","22"],
			// and empty text gives null.
			if (!string.IsNullOrEmpty(this.FriendSelectorExcludeIds))
			{
				suggestedFriends = this.FriendSelectorExcludeIds.Split(new char[] { ',' });
			}
			else
			{
				suggestedFriends = this.FriendSelectorExcludeIds == string.Empty ? null : this.FriendSelectorExcludeIds.Split(new char[] { ',' });
			}

			// if filters are provided, pass them so that they can be parsed
			List<object> filters = null;
			// The default text yields a one-element list. A parse failure, or a value that is not
			// a JSON array, is rethrown as a plain "JSON Parse error".
			if (!string.IsNullOrEmpty(this.FriendSelectorFilters))
			{
				try
				{
					filters = Json.Deserialize(this.FriendSelectorFilters) as List<object>;
					foreach(var o in filters)
					{
						print(o.ToString());
					}
				}
				catch
				{
					throw new Exception("JSON Parse error");
				}
			}
			// Passing null for "to" leaves the choice of recipients to the user in the friend
			// selector dialog.
			FB.AppRequest(
				 message: this.FriendSelectorMessage,
                 to: null,
		         filters: filters,
		         excludeIds:suggestedFriends,
                 maxRecipients: maxRecipients,
                 data: this.FriendSelectorData,
                 title: this.FriendSelectorTitle,
                 callback: this.Callback
                 );
		}

		public void GetGamePlayerFacebookFriends()
		{
			FB.API ("v2.2/me/friends?fields=name", Facebook.HttpMethod.GET, this.getFriendsCallback);

		}

		/// <summary>
		/// Uploads the PNG bytes as "image", with the message as the photo's "name" field, through
		/// a multipart POST to me/photos.
		/// </summary>
		public void ShareScreenShot(
			 byte[] screenshot,string message,GameManagerNew.FbImageSharingCallback _ImageCallback)
		{
			this._ImageCallback = _ImageCallback;
					var wwwForm = new WWWForm();
			wwwForm.AddBinaryData("image", screenshot, "GameLastState.png");
			wwwForm.AddField("name", message);
			
			FB.API("me/photos", Facebook.HttpMethod.POST, ScreenShotCallback, wwwForm);   

			}
		void ScreenShotCallback(FBResult fbr)
		{
			
			// Runs the stored callback whether the upload succeeded or failed.
			_ImageCallback ();
			Debug.Log ("Screen Shot Shared");

		}

		/// <summary>
		/// Adds each friend's id and name to the shared dictionary. Dictionary.Add throws on an id
		/// that is already present.
		/// </summary>
		void getFriendsCallback(FBResult res)
		{
			var dict = MiniJSON.Json.Deserialize(res.Text) as Dictionary<string, object>;
			List<object> dataList = (List<object>)dict["data"];
			foreach(Dictionary<string,object> innerDict in dataList)
			{
				GameManagerNew.instance.MyFacebookFriendsGamePlayers.Add(innerDict["id"].ToString(),innerDict["name"].ToString());
				
				
			}
			
		}

		/// <summary>
		/// Method to handle App Requests callback.
		/// </summary>
		/// <param name='result'>
		/// Result.
		/// </param>
		protected void Callback(FBResult result)
		{
			// The invite display is hidden first, whatever the result.
			GameObject.Find("PlayerOptionScene").GetComponent<PlayerOptionSceenManager>().InviteFriendDisplay.SetActive(false);
			if (!String.IsNullOrEmpty(result.Error))
			{
			}
			else if (!String.IsNullOrEmpty(result.Text) || result.Texture != null)
			{
			}
			else
			{
			}
		}
		/// <summary>
		/// On success, the friends request is sent before ConnectedWithFb is called. Without a
		/// login, LoginFailed is called.
		/// </summary>
		void LoginCallback(FBResult result) {
			if (FB.IsLoggedIn)
			{
				GetGamePlayerFacebookFriends ();
				Debug.Log(FB.UserId);
				GameManagerNew.instance._playerController._playerScript.SetPlayerUsername(FB.UserId);
				GameManagerNew.instance.ConnectedWithFb ();
			}
			else
				GameManagerNew.instance.LoginFailed();
		}

		private void appRequestCallback(FBResult result)
		{
			if (result!=null)
			{

			}

		}
		/// <summary>
		/// Makes two requests. With redirect=false, the first returns JSON whose data.url holds the
		/// image address, and the second downloads that image. A reply that is not JSON ends the
		/// coroutine, and a failed download leaves the picture unchanged.
		/// </summary>
		public IEnumerator getFacebookImagePlayer(mPlayer chokerPlayer)
		{
			
	

			String url = "https://graph.facebook.com/"+chokerPlayer.GetPlayerUserName()+"/picture?width=63&height=59&redirect=false";   
			WWW wwwa = new WWW (url);
	  

			
			yield return wwwa;
			
			var objJSON = Json.Deserialize(wwwa.text) as Dictionary<string,object>;
			if (objJSON == null)
				yield break;
			var data = objJSON ["data"] as Dictionary<string,object>;
			
			
			url = data ["url"] as string;
			Debug.Log (url);
			
			WWW www = new WWW (url);
			
			yield return www;
			
			if (String.IsNullOrEmpty (www.error)) {
				chokerPlayer.SetPlayerDp (www.texture);
						} 
						
					
		}
		private void OnApplicationQuit()
		{

			// Clears Unity's download cache.
			Caching.CleanCache();
		}





		/// <summary>
		/// Takes comma-separated ids and sends them a direct request titled with
		/// DirectRequestTitle. An empty value throws before anything is sent.
		/// </summary>
		public void ChallangeOfflinePlayer(string username)
		{
			DirectRequestTo=username;
			if (DirectRequestTo == string.Empty)
			{
				throw new ArgumentException("\"To Comma Ids\" must be specificed", "to");
			}
			
			FB.AppRequest(
                 this.DirectRequestMessage,
                 this.DirectRequestTo.Split(new char[] { ',' }),
                 null,
                 null,
                 null,
                 string.Empty,
                 this.DirectRequestTitle,
				FacebookGamePlayers
                 );
		}
		/// <summary>
		/// A reply with a "cancelled" key, or one with no text and no texture, is logged as a
		/// cancelled request.
		/// </summary>
		void FacebookGamePlayers(FBResult result)
		{
			
			if (!String.IsNullOrEmpty(result.Error))
			{
				Debug.Log("error occured: " + result.Error);
			}
			else if (!String.IsNullOrEmpty(result.Text))
			{
				Dictionary<string, object> dict = MiniJSON.Json.Deserialize(result.Text) as Dictionary<string,object>;
				
			Debug.Log(result.Text);
				if (!dict.ContainsKey("cancelled"))
				{
					Debug.Log("request sent");
				}
				else
				{
					Debug.Log("request cancelled");
				}
			}
			else if (result.Texture != null)
			{
			}
			else
			{
				Debug.Log("request cancelled");
			}
			
		}


	
	  public void PostOnFacebook(string message)
    {
		// The link carries the app id and the user id, or "guest" when not logged in, in the
		// challenge_brag query parameter.
		FB.Feed(
			toId: string.Empty,
			link: "http://apps.facebook.com/" + FB.AppId + "/?challenge_brag=" + (FB.IsLoggedIn ? FB.UserId : "guest"),
			linkName:message,
                   linkCaption:"Dare to play Choker With me",
			linkDescription:string.Empty,
                   picture:"http://www.cardgames.example/choker/iconchoker.png",
			mediaSource:string.Empty,
			name:string.Empty,
			caption:string.Empty,
			description:string.Empty,
			properties:null,
			callback:null
		);
    }

#region other




	/// <summary>
	/// Makes a single request to index.php on the data server. Any error reports a failed login;
	/// otherwise the Facebook login starts with the listed permissions.
	/// </summary>
	IEnumerator ContinuouslyCheckConnections()
	{
		
		WWW _WObject = new WWW(GameManagerNew.instance.DataServerURL + "index.php");
		yield return _WObject;
		if(!string.IsNullOrEmpty(_WObject.error))
		{
			GameManagerNew.instance.LoginFailed();
		}
		else
		{
			
			FB.Login("email,public_profile,user_friends,publish_actions",LoginCallback);
			
		}
	}
#endregion

}
