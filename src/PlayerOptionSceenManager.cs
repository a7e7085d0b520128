/*
 * Runs the lobby screen, where the player picks a stake, joins or watches rooms, buys items and
 * starts tutorial or computer games. Start resets the shared GameManagerNew state for this screen,
 * schedules a server check every ten seconds, and then either connects or joins the lobby.
 * OnConnected and OnGetMatchedRoomsDone are the callbacks that carry the flow on to requesting and
 * listing rooms for currentStake. Gold purchases spend golds directly on the local player's
 * script. Store purchases record the amount so the payment callbacks can credit it once the status
 * reads completed, and every balance change is followed by UpdateMoney.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store.Choker;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Entities.Variables;
using System.Timers;
using System;

public class PlayerOptionSceenManager : MonoBehaviour {
	public GameObject ConnectionLostNotification;
	public GameObject ConfirmationDialogue;
	public GameObject MoneyConfirmationDialogue;
	public GameObject ChokerMePlayer;
	public GameObject PlayerMeta;
	public GameObject RoomsPanel;
	public GameObject GameManagerReference;
	public GameObject TutorialPanel;
	public GameObject Popup;
	public GameObject HelpPanel;
	public GameObject CartPanel;
	public GameObject NotificationPanel;
	public GameObject LoadingRooms;
	public GameObject CartConfirmationNotification; 
	public AudioClip BackgroundMusic;	
	private mPlayer ChokerMePlayerNew;
	public GameObject InviteFriendDisplay;
	public GameObject JoinRoomNotificationScreen;
	public GameObject SpectateRoomScreen;
	public GameObject GiveInvitationInternal;
	public GameObject RefreshButton;
	public GameObject DailyBonus;
	public UISprite SoundController;
	private IAPManager _InAppManager;
	public GameObject tempPopUp;
	/// <summary>
	/// Stake text in the form low/high. Start resets it to this default and passes it to
	/// GameManagerNew, and room requests use whatever value it holds.
	/// </summary>
	public string currentStake = "500/1K";
	public GameObject ErrorTextOnLoadingRooms;
	private float deltaTime = 0.0f;
	public GameObject InvitationPanelRefreshButton;
	private bool isFirstTime = true;
	/// <summary>
	/// Amounts recorded when a store purchase starts; the payment callbacks read them back to
	/// credit the balance.
	/// </summary>
	public double AddedCoins;
	public int AddedGolds;
	/// <summary>
	/// Set to Golds or Coins by the matching cart openers; OpenCart leaves the previous value in
	/// place.
	/// </summary>
	public string CartElement = string.Empty;

	// Use this for initialization
	void Start () {
		
		//Player Money
		GameManagerNew.instance._playerController._playerScript.SetChokerMoney(0);
		GameManagerNew.instance._playerController._playerScript.SetChokerLevel(0);
		GameManagerNew.instance._playerController._playerScript.SetChokerGolds(0);
		//Player State Update
		GameManagerNew.instance._currentGamePlayType = GameManagerNew.GamePlayType.Real;
		GameManagerNew.instance._PlayerisInStateOfChallangingOtherPlayer = false;
		
		// The server reachability check starts one second after load and repeats every ten seconds
		// for as long as this object exists.
		InvokeRepeating("ContinuouslyCheckConnection", 1, 10f);
		this._InAppManager = GameManagerNew.instance.GetComponent<IAPManager>();
		GameManagerNew.instance.currentStakeMinMoney = 25;
		GameManagerNew.instance.currentStakeMaxMoney = 50;
		GameManagerNew.instance.OpponentBuyIn = 0;
		GameManagerNew.instance.SelectedBuyIn = 0;
		GameManagerNew.instance.RestrictedToBeShownAvialable.Clear();
		GameManagerNew.instance.OpponentChokerPlayer._playerScript = GameManagerNew.instance.OpponentPlayerControllerScript;
		// The opponent slot gets the default picture loaded from Resources, so an earlier
		// opponent's picture does not carry over.
		GameManagerNew.instance.OpponentChokerPlayer._playerScript.SetPlayerDp(Resources.Load("defPic") as Texture);
		GameManagerNew.instance.MuteInternalSound();
		GameManagerNew.instance.hasJoinedRoom = false;
		this.currentStake = "500/1K";
		GameManagerNew.instance.UpdateStake(this.currentStake);
		GameManagerNew.instance.CurrentSceneReference = this.gameObject;
		
		// Looks up the scene object named MePlayer. GameObject.Find returns null when it is
		// absent, and this line then throws.
		this.ChokerMePlayerNew = GameObject.Find ("MePlayer").GetComponent<PlayerController>()._playerScript;

		// The loading indicator stays up until OnGetMatchedRoomsDone hides it.
		this.LoadingRooms.SetActive(true);
		this.InviteFriendDisplay.SetActive (true);
		
		//Player Number
		GameManagerNew.instance._playerController._playerScript.PlayerNumber = 1;
		
		// When not yet connected, ConnectWithServer is started, and OnConnected requests the rooms
		// once it is invoked. Otherwise the lobby is joined directly. GameStatus is read here
		// before it is reset to -1 further down, so these steps must stay in this order.
		if (!GameManagerNew.instance.isConnected) {
			GameManagerNew.instance.ConnectWithServer ();
		} else if (GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.Real) && GameManagerNew.instance.GameStatus != 0) {
			GameManagerNew.instance.JoinLobby ();
		} else if (GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.Spectator)) {
			//do nothing
		} else if (GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.WaitForDummy)) {
			GameManagerNew.instance._playerController._playerScript.SetChokerMoney(GameManagerNew.instance.ActualMoney + GameManagerNew.instance._playerController._playerScript.GetPlayerMoney());
			GameManagerNew.instance.JoinLobby();		
		} else {
			if (GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.Computer))
				GameManagerNew.instance._playerController._playerScript.SetChokerMoney(GameManagerNew.instance.ActualMoneyBeforePlayWithComputer);				
			GameManagerNew.instance.JoinLobby();		
		}
		GameManagerNew.instance._currentGamePlayType = GameManagerNew.GamePlayType.Real;
		GameManagerNew.instance._playerController._playerScript.SetPlayerFullName(string.Empty);
		
		GameManagerNew.instance.isOpponentJoined = false;
		GameManagerNew.instance.isTutorial = false;
		 
		GameManagerNew.instance.audio.loop = true;       
		GameManagerNew.instance.audio.clip = this.BackgroundMusic;
        GameManagerNew.instance.audio.Play();
		GameManagerNew.instance.GameStatus = -1;
		GameManagerNew.instance.hasLostAndSpectating = false;
		PopulatePlayerDetails();
		this.Invoke("CheckIfRoomsHaveLoaded", 20f);
		GameManagerNew.instance.invitedPlayerName = string.Empty;
	}
	void CheckIfRoomsHaveLoaded() {
	}
	public void InviteFriend () {
		GameManagerNew.instance.LogScreenController("InviteFacebookFriend(" + Application.platform + ")");
		this.InviteFriendDisplay.SetActive (true);
		GameManagerNew.instance.FbManager.SendNotificationToFriends ();
	}
	
	/// <summary>
	/// Marks the connection as up before asking for the rooms of the current stake.
	/// </summary>
	public void OnConnected () {
		
		GameManagerNew.instance.isConnected = true;
		PopulateRoomsOfCurrentStake ();
	}
	
	/// <summary>
	/// StakeSelection passes false for its internal popup, so only the stake changes and the room
	/// list is not reloaded.
	/// </summary>
	public void UpdateStake (string stake, bool shouldPopulateRooms) {
		this.currentStake = stake;
		GameManagerNew.instance.UpdateStake (stake);
		if (shouldPopulateRooms) {
			PopulateRoomsOfCurrentStake ();
		}
		
	}
	
	/// <summary>
	/// Binds the player detail panel to the local player's script; the panel's five-second refresh
	/// then shows that player's values.
	/// </summary>
	void PopulatePlayerDetails () {
		this.PlayerMeta.GetComponent<PlayerDetailMeta>().SetPlayerData (GameManagerNew.instance._playerController._playerScript);
		GameManagerNew.instance.PopulatePlayer ();
	}
	
	void PopulateRoomsOfCurrentStake () {
		GameManagerNew.instance.RequestRoomsOfGivenStake (this.currentStake);
	}
	
	/// <summary>
	/// Hides the loading and invite displays, clears the room list and fills it with dummy rooms.
	/// The newly-created-user flag is cleared here, so the tutorial opens only on the first listing
	/// after sign-up.
	/// </summary>
	public void OnGetMatchedRoomsDone (List<Room> rooms) {
		this.LoadingRooms.SetActive(false);
		this.InviteFriendDisplay.SetActive (false);
		this.RoomsPanel.GetComponent<addDynamically>().DeleteAllRooms ();
		CreateDummyRooms ();
		
		if (GameManagerNew.instance.isUserCreated) {
			GameManagerNew.instance.isUserCreated = false;
			Debug.Log("User created");
			StartTutorial();
		}
	}
	
	/// <summary>
	/// Picks between 2 and 6 rooms, because Random.Range with ints excludes the upper bound. It
	/// draws that many indexes from GetUniqueNumbers over the dummy name list and hands the chosen
	/// names to the room panel with the current stake. Nothing is created when the name list is
	/// null.
	/// </summary>
	void CreateDummyRooms () {
		if (GameManagerNew.instance._DummyNames != null) {
			int randomNumberOfDummyRooms = UnityEngine.Random.Range(2,7);
			string[] players = new string[randomNumberOfDummyRooms];	
			List<int> randomIndexes = GameManagerNew.instance.GetUniqueNumbers(randomNumberOfDummyRooms, GameManagerNew.instance._DummyNames.Length-1);
			for (int i = 0; i < randomIndexes.Count; i ++) {
				players[i] = GameManagerNew.instance._DummyNames[randomIndexes[i]];	
			}	
			RoomsPanel.GetComponent<addDynamically>().CreateDynamicDummyRooms (players, GameManagerNew.instance.currentStake);
		}
	}
	
	void SetDummyRoomsName () {

	}
	
	/// <summary>
	/// Shows the joining notice before the join request is sent.
	/// </summary>
	public void OnRoomJoinClicked (string roomID) {
		GameManagerNew.instance.LogScreenController("PlayRealGame(" + Application.platform + ")");
		this.JoinRoomNotificationScreen.SetActive(true);
		GameManagerNew.instance.JoinRoom(roomID);
	}
	
	public void StartTutorial () {
		GameManagerNew.instance.LogScreenController("ShowTutorial(" + Application.platform + ")");
		TutorialPanel.SetActive (true);
	}
	
	public void StartHelp () {
		GameManagerNew.instance.LogScreenController("ShowHelp(" + Application.platform + ")");
		Popup.SetActive(false);
		HelpPanel.SetActive (true);
		HelpPanel.GetComponent<HelpScreenManager>().StartHelpTutorial();
	}
	
	public void OpenCart () {
		CartPanel.SetActive (true);
		this.GiveInvitationInternal.SetActive(false);
	}
	
	public void OpenCartGolds () {
		this.CartElement = "Golds";
		CartPanel.SetActive (true);
		this.GiveInvitationInternal.SetActive(false);
	}
	
	public void OpenCartCoins () {
		this.CartElement = "Coins";
		CartPanel.SetActive (true);
		this.GiveInvitationInternal.SetActive(false);
	}
	
	public List<GameObject> GetRoomsList() {
		return this.RoomsPanel.GetComponent<addDynamically>().GetRoomsList ();
	}
	
	public void SkipTutorial () {
		GameManagerNew.instance.LogScreenController("SkipTutorial(" + Application.platform + ")");
		GameManagerNew.instance.isTutorial = false;
		TutorialPanel.SetActive (false);
	}
	
	public void OnRoomSpectateClicked (string roomID) {
		this.SpectateRoomScreen.SetActive(true);
		GameManagerNew.instance.SpectateRoom (roomID);

	}
	
	/// <summary>
	/// Opens the level selection screen; PlayWithComputer(mode) below hides that screen and starts
	/// the game.
	/// </summary>
	public void PlaywithComputer() {
		this.NotificationPanel.GetComponent<NotificationManager>().SetLevelManagerScreen();
	}
	
	public void PlayWithComputer(string mode) {
		this.NotificationPanel.GetComponent<NotificationManager>().LevelManagerScreen.SetActive(false);
		GameManagerNew.instance.PlayWithComputer(mode);
	}
	
	public void AddCoins (string coins) {
		this._InAppManager.BuyChokerCoins_Android(coins);
		this.AddedCoins = Convert.ToDouble(coins);
		
	}
	
	public void AddGolds (string golds) {
		this._InAppManager.BuyGoldBars_Android(golds);
		this.AddedGolds = Convert.ToInt32(golds);
	}
	
	/// <summary>
	/// Costs 25 golds. The confirmation panel is shown first, then filled with either the success
	/// message or the not-enough message. Extra time (10 golds) and conversion (50 golds) follow
	/// the same pattern.
	/// </summary>
	public void AddTakeBack () {
		this.CartConfirmationNotification.SetActive(true);
		if (GameManagerNew.instance._playerController._playerScript.GetPlayerGolds() >= 25) {
			GameManagerNew.instance.LogScreenController("TakebackPremiumPurchase(" + Application.platform + ")");
			GameManagerNew.instance._playerController._playerScript.SetChokerGolds(GameManagerNew.instance._playerController._playerScript.GetPlayerGolds() - 25);
			GameManagerNew.instance._playerController._playerScript.AddTakeback();
			this.CartConfirmationNotification.GetComponent<CartNotificationManager>().SetNotificatoin("Extra Takeback Added Successfully");
			GameManagerNew.instance.UpdateMoney();
		} else {
			this.CartConfirmationNotification.GetComponent<CartNotificationManager>().SetNotificatoin("You do not have enough golds to buy this product");
		}
	}
	
	public void AddExtraTime () {
		this.CartConfirmationNotification.SetActive(true);
		if (GameManagerNew.instance._playerController._playerScript.GetPlayerGolds() >= 10) {
			GameManagerNew.instance.LogScreenController("ExtraTimePremiumPurchase(" + Application.platform + ")");
			GameManagerNew.instance._playerController._playerScript.SetChokerGolds(GameManagerNew.instance._playerController._playerScript.GetPlayerGolds() - 10);
			GameManagerNew.instance._playerController._playerScript.AddExtraTime();
			this.CartConfirmationNotification.GetComponent<CartNotificationManager>().SetNotificatoin("Extra Time Added Successfully");
			GameManagerNew.instance.UpdateMoney();
		} else {
			this.CartConfirmationNotification.GetComponent<CartNotificationManager>().SetNotificatoin("You do not have enough golds to buy this product");
		}
	}
	
	public void AddConversion () {
		this.CartConfirmationNotification.SetActive(true);
		if (GameManagerNew.instance._playerController._playerScript.GetPlayerGolds() >= 50) {
			GameManagerNew.instance.LogScreenController("ExtraConversionPremiumPurchase(" + Application.platform + ")");
			GameManagerNew.instance._playerController._playerScript.SetChokerGolds(GameManagerNew.instance._playerController._playerScript.GetPlayerGolds() - 50);
			GameManagerNew.instance._playerController._playerScript.AddExtraPieceConversion();
			this.CartConfirmationNotification.GetComponent<CartNotificationManager>().SetNotificatoin("Extra Conversion Added Successfully");
			GameManagerNew.instance.UpdateMoney();
		} else {
			this.CartConfirmationNotification.GetComponent<CartNotificationManager>().SetNotificatoin("You do not have enough golds to buy this product");
		}
	}
	
	public void QuitGame() {
		Application.Quit ();
	}
	
	/// <summary>
	/// Any left click hides an open cart confirmation.
	/// </summary>
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			if (this.CartConfirmationNotification.activeSelf) {
				this.CartConfirmationNotification.SetActive(false);
			}
		}
		// Exponential moving average of frame time that moves 10% toward each new frame, e.g.
		// 0.020 with a 0.030 frame becomes 0.021.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		
	}
	
	/// <summary>
	/// The spinner runs and the collider stays off for three seconds, which blocks repeated taps
	/// while the lobby refreshes.
	/// </summary>
	public void RefreshAvialablePlayers () {
		this.RefreshButton.GetComponent<Spin>().enabled = true;
		this.RefreshButton.GetComponent<BoxCollider>().enabled = false;
		Invoke ("StopRefreshButton", 3);
		GameManagerNew.instance.RefreshLobby ();
	}
	
	void StopRefreshButton () {
		this.RefreshButton.GetComponent<Spin>().enabled = false;
		this.RefreshButton.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Reloads the whole screen by name instead of requesting the rooms again.
	/// </summary>
	public void RefreshRooms () {
		GameManagerNew.instance.LoadScreen ("PlayerOptions");
	}
	
	public void RefreshInvitations () {
		this.InvitationPanelRefreshButton.GetComponent<Spin>().enabled = true;
		this.InvitationPanelRefreshButton.GetComponent<BoxCollider>().enabled = false;
		Invoke ("StopRefreshInvitations", 3);
	}
	
	void StopRefreshInvitations () {
		this.InvitationPanelRefreshButton.GetComponent<Spin>().enabled = false;
		this.InvitationPanelRefreshButton.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Parses the payment result text as JSON. Only a status of completed credits AddedGolds, shows
	/// the notice and saves through UpdateMoney. A missing status key makes the dictionary lookup
	/// throw.
	/// </summary>
	void GoldPaymentCallback(FBResult result) {
			
		var Json = MiniJSON.Json.Deserialize(result.Text) as Dictionary<string,object>;
		string status = Json["status"] as string;
		
		if (status.Equals("completed")) {
			GameManagerNew.instance._playerController._playerScript.SetChokerGolds(GameManagerNew.instance._playerController._playerScript.GetPlayerGolds() + this.AddedGolds);	
			this.CartConfirmationNotification.SetActive(true);
			this.CartConfirmationNotification.GetComponent<CartNotificationManager>().SetNotificatoin(this.AddedGolds + " Golds Added Successfully");
			GameManagerNew.instance.UpdateMoney();
		}
	}

	/// <summary>
	/// Same flow as for golds, crediting AddedCoins to the money balance.
	/// </summary>
	void CoinPaymentCallback(FBResult result) {
			
		var Json = MiniJSON.Json.Deserialize(result.Text) as Dictionary<string,object>;
		string status = Json["status"] as string;
		
		if (status.Equals("completed")) {
			GameManagerNew.instance._playerController._playerScript.SetChokerMoney(GameManagerNew.instance._playerController._playerScript.GetPlayerMoney() + this.AddedCoins);	
			this.CartConfirmationNotification.SetActive(true);
			this.CartConfirmationNotification.GetComponent<CartNotificationManager>().SetNotificatoin(this.AddedCoins + " Coins Added Successfully");
			GameManagerNew.instance.UpdateMoney();
		}
	}
	
	
	public void ShowLeaderboardUI() {
		GameManagerNew.instance.ShowLeaderBoardUI();
	}
	
	/// <summary>
	/// Logs the event, then opens the game's store page in the browser.
	/// </summary>
	public void RateChoker (){
		GameManagerNew.instance.LogScreenController("RateGame(" + Application.platform + ")");
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.zalvilio.chesschoker");
	}
	
	public void GoToFacebookPage () {
		GameManagerNew.instance.LogScreenController("Visit_FB_Page(" + Application.platform + ")");
		Application.OpenURL ("https://www.facebook.com/ChokerGame");
	}
	
	
	//Server Start
	void ContinuouslyCheckConnection () {
		StartCoroutine(ContinuouslyCheckConnections());
	}
	
	/// <summary>
	/// Any error reported by WWW shows the connection-lost panel, which this method never hides
	/// again; a successful request only logs.
	/// </summary>
	IEnumerator ContinuouslyCheckConnections() { 
		WWW _WObject = new WWW(GameManagerNew.instance.DataServerURL + "index.php");
		yield return _WObject;
		if (!string.IsNullOrEmpty(_WObject.error)) {
			ConnectionLostNotification.SetActive(true);
		} else {				
			Debug.Log ("Connection still exist");
		}
	}
	
	/// <summary>
	/// Reports only whether some network is reachable, not whether the game server answers.
	/// </summary>
	public static bool IsInternetAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
