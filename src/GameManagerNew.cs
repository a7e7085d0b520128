/*
 * Acts as the one shared controller that carries a player from the menu scenes into a match and
 * back, whatever the opponent type. That opponent type is a live human, a scripted dummy, the
 * computer, or a spectated game, and _currentGamePlayType records which one applies. Other scripts
 * reach it through GameManagerNew.instance and report server, social-login and ad events back to
 * it, and it then updates the current scene or loads another one. Money follows a fixed cycle: the
 * buy-in is taken off into ActualMoney when a game starts, and the result is added back when it
 * ends. Before every scene load, LoadScreen pins the shared objects with DontDestroyOnLoad so they
 * survive the change.
 */
using Sfs2X.Entities;
using Sfs2X.Entities.Invitation;

using MiniJSON;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManagerNew : Singleton<GameManagerNew>
{
    /*----------------------------------------------- Variables--------------------------------------------------*/

    public string DataServerURL = "https://www.games.example/choker/ChokerDummies/";

    public bool LeaderBoardInitializingFirstTime = true;

    public bool InternetPresent;

    private bool isMyTurn;

    private int OpponentPlayerDoneOperaions = 0;

    private bool dpFetched;

    private bool nameFetched;

    private int SpectateModeIndexer = 0;

    public bool _PlayerisInStateOfChallangingOtherPlayer;

    public GoogleLeaderboardd _LeaderboardManager;

    public string[] _DummyNames;

    public GoogleAnalyticsV3 _GoogleAnalyticsObject;

    public enum GamePlayType
    {
        /// <summary>
        /// Set at the end of Start, after the brief switch to Real used while the player objects
        /// are set up.
        /// </summary>
        InLobby,

        /// <summary>
        /// Online game against another human; MessageReceived handles takeback and add-time
        /// requests only in this mode.
        /// </summary>
        Real,

        /// <summary>
        /// Set by JoinRoom(string) when a dummy accepts an invitation, before the lobby is left.
        /// </summary>
        Dummy,

        /// <summary>
        /// Set by PlayWithComputer and FurtherTutorial; OnUnsubscribedLobbyDone then loads the game
        /// scene directly.
        /// </summary>
        Computer,

        /// <summary>
        /// Set by SpectateRoom; in this mode MessageReceived parses incoming moves but does not
        /// apply them.
        /// </summary>
        Spectator,

        /// <summary>
        /// Set by PlayWithDummy(string) just before the game scene loads, replacing Dummy.
        /// </summary>
        WaitForDummy,

        WaitingForOpponentResponse,
        
        /// <summary>
        /// Offline guest play: LoadScreen skips the lobby notification panel, PlayWithComputer
        /// loads the game without touching money, and LoginFailed writes a status text instead of
        /// calling the scene manager.
        /// </summary>
        PlayOffline
    }

    /// <summary>
    /// Filled in Start from OpponentChokerPlayer once its role has been set, so it stays empty
    /// until Start has run.
    /// </summary>
    public mPlayer OpponentPlayerControllerScript;

    public fbTestingScript FbManager;

    public SmartFox_Manager _SmartFoxManager;

    public PlayerController _playerController;


    /// <summary>
    /// Reference to current Scene
    /// </summary>
    public GameObject CurrentSceneReference;

    public GameObject ServiceLayerReference;

    public PlayerController OpponentChokerPlayer;

    public GameObject PopUpOfStakes;

    public AddAvailablePlayersDynamically AvailablePlayersReference;

    public GameObject InvitePlayersReference;

    /// <summary>
    /// Central state that decides routing: OnUnsubscribedLobbyDone, LoadScreen, MessageReceived,
    /// PlayWithComputer and the posting methods all branch on it, so each game-starting method sets
    /// it before it leaves the lobby.
    /// </summary>
    public GamePlayType _currentGamePlayType;

    public string IndividualInvitePlayerRoomID = "322775192";

    /// <summary>
    /// Room list objects, refreshed from the current scene's room list on every UpdateRoomData call
    /// while the game scene is not loaded.
    /// </summary>
    public List<GameObject> Rooms = new List<GameObject>();

    public string Mode = "easy";

    /// <summary>
    /// Holds the room in play or being joined; it may be a server room ID, a dummy's user name
    /// (JoinRoom) or the player's own user name (SendInvitation); DeleteRoom clears it.
    /// </summary>
    public string CurrentRoomID = string.Empty;

    public string currentStake = "1";

    /// <summary>
    /// Kept as a "min/max" string in the same form as the values in roomsSelectedBuyIn.
    /// </summary>
    private string currentBuyLine = "100/500";

    public bool isConnected = false;

    /// <summary>
    /// Filled by SetSpectator, which splits a ';'-separated list of names.
    /// </summary>
    public string[] SpectatorQueue;

    public bool isOpponentJoined = false;

    public bool areBothPlayerJoined = false;

    public double currentSelectedBuyInMinMoney;

    public double currentSelectedBuyInMaxMoney;

    public double currentStakeMoney = 25;

    public double currentStakeMinMoney = 25;

    public double currentStakeMaxMoney = 50;

    public bool isInternalDummy;

    public string dummyName;

    /// <summary>
    /// Compared with currentStake in OnRoomCreated, so only rooms of the stake now on screen
    /// trigger any work.
    /// </summary>
    public string recentRoomCreatedStake;

    private string recentCreatedRoomName;

    /// <summary>
    /// Read and cleared in OnRoomCreated; while true, the next room created at the current stake is
    /// taken as this player's own room.
    /// </summary>
    private bool I_CreatedRoom;

    /// <summary>
    /// Chips the player takes to the table; SetIntegralBuyIn resets it to the lowest buy-in of the
    /// chosen stake, and the join methods subtract it from the wallet into ActualMoney.
    /// </summary>
    public double SelectedBuyIn = 15000;

    /// <summary>
    /// Maps a stake label to its "min/max" buy-in range; SetIntegralBuyIn splits the value on '/'.
    /// </summary>
    public Dictionary<string, string> roomsSelectedBuyIn = new Dictionary<string, string>();

    /// <summary>
    /// Maps the same stake labels to their stake pair with K and M written out, so the halves can
    /// be parsed as numbers.
    /// </summary>
    private Dictionary<string, string> IntegralStakes = new Dictionary<string, string>();

    /// <summary>
    /// Toggled by MuteSound and read by MuteInternalSound; true means sound on.
    /// </summary>
    private bool VolumeStatus = true;

    //will tell when the ai scenario will start 
    public bool isTutorial = false;

    //these are my game variable == mostly will be written in mymove function
    public string PlayersPlacedPieces = "wpe2;wKe1;bpe7;bKe8;";

    public string PromotedPiece = "1";

    //-1 = normal;0 == lose;1 == win
    public int GameStatus = -1;

    public double OpponentBuyIn;

    public string invitedPlayerName;

    public GameObject ShowSelectedBuyIn;

    public bool isLeaving;

    //this bool tells if the player has lost and now he is spectating
    public bool hasLostAndSpectating = false;

    //this bool tells that the piece got convetred from spec to player
    public bool isPieceConvertedFromInApp = false;

    public GameObject PieceToBeConverted;

    public bool DidGameEndDueToNetworkError = false;

    public bool isNotifyingOpponentPanelClosedByMe;

    public GameSceneManager _GameSceneManagerComponent;

    public Dictionary<string, string> MyFacebookFriendsGamePlayers;

    public bool isUserCreated;


    public Dictionary<string, object> _AvailablePlayerList = new Dictionary<string, object>();

    public Dictionary<string, object> _InvitationPanelPlayers = new Dictionary<string, object>();

    /// <summary>
    /// Users who have sent this player an invitation; SetOnineUsers skips anyone listed here, so a
    /// user is not shown both as an inviter and as available.
    /// </summary>
    public List<string> RestrictedToBeShownAvialable = new List<string>();

    /// <summary>
    /// Objects passed to DontDestroyOnLoad by LoadScreenPreWork before each scene load; spectator
    /// player objects are added to it later as they are created.
    /// </summary>
    private List<GameObject> NotToBeDestroyed = new List<GameObject>();

    private bool SpectatingFirstTime = true;

    //this variable tells actual money before any thing happens
    public double ActualMoney;

    //this varibale holds the actual money before AI game as AI will update the monet while playing game
    public double ActualMoneyBeforePlayWithComputer;

    //only true if the user has started finding room
    public bool hasJoinedRoom;

    public GameObject SpecPlayer1;

    public GameObject SpecPlayer2;

    /// <summary>
    /// Raw room data saved by CurrentPlayerReceived for the game scene to read when a spectated
    /// game starts.
    /// </summary>
    public string RoomDataForSpectator;

    public string InviteSenderName;

    /// <summary>
    /// Difficulty last chosen in PlayWithComputer; it sets the reward in
    /// UpdateMoneyAfterPlayWithComputer and the text of the social posts.
    /// </summary>
    private string PlayWithComputerMode = "easy";

    /*-----------------------------------------------------Methods-----------------------------------------------*/


    #region Callback

    public void OnRoomCreated(string roomID)
    {
        if (Application.loadedLevelName.Equals("PlayerOptions"))
        {
            if (currentStake.Equals(recentRoomCreatedStake))
            {
                if (I_CreatedRoom)
                {
                    Debug.Log("invited player name: " + invitedPlayerName);
                    I_CreatedRoom = false;
                    CurrentRoomID = roomID;
                }
                else
                {
                    RequestRoomsOfGivenStake(currentStake);
                }
            }
        }
    }

    /// <summary>
    /// Logs the rejection and hides both the invite-friend display and the waiting panel; it
    /// depends on both objects being in the scene, because GameObject.Find returns null otherwise.
    /// </summary>
    private void CancelSendInvitation()
    {
        GameManagerNew.instance.LogScreenController("InvitationRejected(" + Application.platform + ")");
        GameObject.Find("PlayerOptionScene").GetComponent<PlayerOptionSceenManager>().InviteFriendDisplay.SetActive(false);
        GameObject.Find("NotifyingOpponent").SetActive(false);
    }

    /// <summary>
    /// Records that the account now exists and tells the play-button scene, which must be the
    /// current scene.
    /// </summary>
    public void UserCreated()
    {
        isUserCreated = true;
        CurrentSceneReference.GetComponent<PlayButtonSceneManager>().UserCreated();
    }
    #endregion

    #region Other methods

    /// <summary>
    /// Start sets up a fixed order of work: the ad callback is linked and both player controllers
    /// get their roles before the opponent's player script is read. The two stake tables are filled
    /// next, and only after that the default buy-in and the lobby state are set. The objects that
    /// must outlive scene changes are then recorded, and the dummy list download begins last.
    /// </summary>
    public void Start()
    {
        UnityAdsHelper.onFinished = FullAddWasShown;
        _LeaderboardManager = GetComponent<GoogleLeaderboardd>();

        MyFacebookFriendsGamePlayers = new Dictionary<string, string>();
        DidGameEndDueToNetworkError = false;
        VolumeStatus = true;
        _currentGamePlayType = GamePlayType.Real;
        // ChangeRole runs on both controllers before the opponent script is read, because that
        // script is taken from OpponentChokerPlayer on the line after.
        _playerController.ChangeRole();
        OpponentChokerPlayer.ChangeRole();
        OpponentPlayerControllerScript = OpponentChokerPlayer._playerScript;
        // Keeps the app running while unfocused so server traffic and game clocks keep going.
        Application.runInBackground = true;
        UpdateRoomSelectedBuyIn();
        UpdateIntegralStakes();
        SelectedBuyIn = 10000;
        _currentGamePlayType = GamePlayType.InLobby;

        

        NotToBeDestroyed.Add(gameObject);
        NotToBeDestroyed.Add(ServiceLayerReference);
        NotToBeDestroyed.Add(_playerController.gameObject);
        NotToBeDestroyed.Add(OpponentChokerPlayer.gameObject);
        // GameObject.Find returns null when no object of that name is loaded, so a null entry can
        // land in the list.
        NotToBeDestroyed.Add(GameObject.Find("SoundManager"));

        // Runs in the background; until it finishes, _DummyNames stays null and SetDummies adds
        // nothing.
        StartCoroutine(LoadDummies());
    }

    /// <summary>
    /// Fills the stake-to-buy-in table, where each buy-in range runs from 20 to 400 times the small
    /// stake. For example, "5K/10K" maps to a minimum of 100000 and a maximum of 2000000.
    /// Dictionary.Add throws on a duplicate key, so this may run only once per instance, which
    /// Start takes care of.
    /// </summary>
    public void UpdateRoomSelectedBuyIn()
    {
        roomsSelectedBuyIn.Add("1/2", "20/400");
        roomsSelectedBuyIn.Add("2/5", "40/800");
        roomsSelectedBuyIn.Add("5/10", "100/2000");
        roomsSelectedBuyIn.Add("10/20", "200/4000");
        roomsSelectedBuyIn.Add("25/50", "500/10000");
        roomsSelectedBuyIn.Add("100/200", "2000/40000");
        roomsSelectedBuyIn.Add("200/400", "4000/80000");
        roomsSelectedBuyIn.Add("500/1K", "10000/200000");
        roomsSelectedBuyIn.Add("1K/2K", "20000/400000");
        roomsSelectedBuyIn.Add("2K/4K", "40000/800000");
        roomsSelectedBuyIn.Add("5K/10K", "100000/2000000");
        roomsSelectedBuyIn.Add("10K/20K", "200000/4000000");
        roomsSelectedBuyIn.Add("20K/40K", "400000/8000000");
        roomsSelectedBuyIn.Add("40K/80K", "800000/16000000");
        roomsSelectedBuyIn.Add("100K/200K", "2000000/40000000");
        roomsSelectedBuyIn.Add("200K/400K", "4000000/80000000");
        roomsSelectedBuyIn.Add("400K/800K", "8000000/160000000");
        roomsSelectedBuyIn.Add("500K/1M", "10000000/200000000");
        roomsSelectedBuyIn.Add("1M/2M", "20000000/400000000");
        roomsSelectedBuyIn.Add("2M/4M", "40000000/800000000");
        roomsSelectedBuyIn.Add("5M/10M", "100000000/2000000000");
        roomsSelectedBuyIn.Add("10M/20M", "200000000/4000000000");
        roomsSelectedBuyIn.Add("20M/40M", "400000000/8000000000");
        roomsSelectedBuyIn.Add("50M/100M", "1000000000/20000000000");
        roomsSelectedBuyIn.Add("250M/500M", "5000000000/100000000000");
    }

    /// <summary>
    /// Fills the stake-label table with the K and M suffixes written out as digits; like the buy-in
    /// table, it may be filled only once because Add rejects duplicate keys.
    /// </summary>
    private void UpdateIntegralStakes()
    {
        IntegralStakes.Add("1/2", "1/2");
        IntegralStakes.Add("2/5", "2/5");
        IntegralStakes.Add("5/10", "5/10");
        IntegralStakes.Add("10/20", "10/20");
        IntegralStakes.Add("25/50", "25/50");
        IntegralStakes.Add("100/200", "100/200");
        IntegralStakes.Add("200/400", "200/400");
        IntegralStakes.Add("500/1K", "500/1000");
        IntegralStakes.Add("1K/2K", "1000/2000");
        IntegralStakes.Add("2K/4K", "2000/4000");
        IntegralStakes.Add("5K/10K", "5000/10000");
        IntegralStakes.Add("10K/20K", "10000/20000");
        IntegralStakes.Add("20K/40K", "20000/40000");
        IntegralStakes.Add("40K/80K", "40000/80000");
        IntegralStakes.Add("100K/200K", "100000/200000");
        IntegralStakes.Add("200K/400K", "200000/400000");
        IntegralStakes.Add("400K/800K", "400000/800000");
        IntegralStakes.Add("500K/1M", "500000/1000000");
        IntegralStakes.Add("1M/2M", "1000000/2000000");
        IntegralStakes.Add("2M/4M", "2000000/4000000");
        IntegralStakes.Add("5M/10M", "5000000/10000000");
        IntegralStakes.Add("10M/20M", "10000000/20000000");
        IntegralStakes.Add("20M/40M", "20000000/40000000");
        IntegralStakes.Add("50M/100M", "50000000/100000000");
        IntegralStakes.Add("250M/500M", "250000000/500000000");
    }


    /// <summary>
    /// Rewards a finished computer game by difficulty: easy gives 1000 coins and one level, medium
    /// 2000 and two, hard 3000 and three. For example, medium play on level 12 with 5000 coins ends
    /// at level 14 with 7000. Any other mode adds nothing, but UpdateMoney still pushes the data to
    /// the server and posts the level.
    /// </summary>
    public void UpdateMoneyAfterPlayWithComputer()
    {
        if (PlayWithComputerMode.Equals("easy"))
        {
            _playerController._playerScript.SetChokerMoney(_playerController._playerScript.GetPlayerMoney() + 1000);
            _playerController._playerScript.SetChokerLevel(_playerController._playerScript.GetPlayerLevel() + 1);
        }
        else if (PlayWithComputerMode.Equals("medium"))
        {
            _playerController._playerScript.SetChokerMoney(_playerController._playerScript.GetPlayerMoney() + 2000);
            _playerController._playerScript.SetChokerLevel(_playerController._playerScript.GetPlayerLevel() + 2);
        }
        else if (PlayWithComputerMode.Equals("hard"))
        {
            _playerController._playerScript.SetChokerMoney(_playerController._playerScript.GetPlayerMoney() + 3000);
            _playerController._playerScript.SetChokerLevel(_playerController._playerScript.GetPlayerLevel() + 3);
        }
        UpdateMoney();
    }

    public void GetAllRooms()
    {

    }

    /// <summary>
    /// Split keeps empty entries, so a trailing ';' leaves an empty last name in the queue.
    /// </summary>
    public void SetSpectator(string spectators)
    {
        SpectatorQueue = spectators.Split(';');
    }

    public void UpdateStake(string stake)
    {
        currentStake = stake;
        SetIntegralBuyIn(stake);
    }
    /// <summary>
    /// Makes a request to get room of the given stake
    /// </summary>
    /// <param name="stake"></param>
    public void RequestRoomsOfGivenStake(string stake)
    {
        _SmartFoxManager.GetRoomsOfGivenStakes(stake);
    }


    /// <summary>
    /// Parses the stake label into numeric stake and buy-in bounds and resets the chosen buy-in to
    /// the minimum. Tracing "5K/10K": the stake pair is 5000 and 10000, the buy-in range is 100000
    /// to 2000000, and SelectedBuyIn becomes 100000. A label missing from IntegralStakes throws
    /// KeyNotFoundException, which the catch turns into a buy-in of 10000000 while the bounds keep
    /// their old values.
    /// </summary>
    public void SetIntegralBuyIn(string stake)
    {
        currentStake = stake;
        Debug.Log(currentStake.Length);

        try
        {
            if (IntegralStakes[currentStake] != null)
            {
                currentStakeMinMoney = System.Convert.ToDouble(IntegralStakes[currentStake].Split('/')[0]);
                currentStakeMaxMoney = System.Convert.ToDouble(IntegralStakes[currentStake].Split('/')[1]);

                currentSelectedBuyInMinMoney = System.Convert.ToDouble(roomsSelectedBuyIn[currentStake].Split('/')[0]);
                currentSelectedBuyInMaxMoney = System.Convert.ToDouble(roomsSelectedBuyIn[currentStake].Split('/')[1]);
                SelectedBuyIn = currentSelectedBuyInMinMoney;
            }
        }
        catch (System.Exception e)
        {
            print(e.ToString());
            SelectedBuyIn = 10000000;
        }
    }

    /// <summary>
    /// Room lists are passed on only outside the game scene, where the current scene is expected to
    /// carry PlayerOptionSceenManager.
    /// </summary>
    public void SetRoomsInScene(List<Sfs2X.Entities.Room> rooms)
    {
        if (!(Application.loadedLevelName.Equals("Game")))
            CurrentSceneReference.GetComponent<PlayerOptionSceenManager>().OnGetMatchedRoomsDone(rooms);
    }

    public void ConnectWithServer()
    {
        _SmartFoxManager.ConnectWithSmartFoxServer();
    }

    /// <summary>
    /// Joining a dummy: the dummy's user name acts as the room ID and is kept in dummyName for the
    /// post texts. Leaving the lobby comes last, because the server's unsubscribe callback,
    /// OnUnsubscribedLobbyDone, continues the flow according to the Dummy type set here.
    /// </summary>
    public void JoinRoom(string roomID)
    {
        GameManagerNew.instance.LogScreenController("PlayWithDummy(" + Application.platform + ")");
        CurrentRoomID = roomID;        
        _currentGamePlayType = GamePlayType.Dummy;
        dummyName = roomID;
        Debug.LogError(dummyName);
        LeaveLobby();
    }

    /// <summary>
    /// In Dummy mode it takes the buy-in from the wallet and starts the game. For example, a wallet
    /// of 50000 with a buy-in of 20000 leaves ActualMoney at 30000 and 20000 chips at the table. In
    /// any other mode it only records the room ID.
    /// </summary>
    public void JoinRoomFromRoom(string roomID)
    {
        if (_currentGamePlayType.Equals(GamePlayType.Dummy))
        {
            ActualMoney = _playerController._playerScript.GetPlayerMoney();
            ActualMoney = ActualMoney - SelectedBuyIn;
            print(ActualMoney);
            _playerController._playerScript.SetChokerMoney(SelectedBuyIn);
            LoadScreen("Game");
        }
        else
        {
            CurrentRoomID = roomID;
        }
    }

    /// <summary>
    /// The stake is applied first so SelectedBuyIn matches the room before the lobby is left and
    /// the join goes on.
    /// </summary>
    public void JoinRoom(string roomID, string stake)
    {
        SetIntegralBuyIn(stake);
        CurrentRoomID = roomID;
        LeaveLobby();
    }

    /// <summary>
    /// hasJoinedRoom ensures the buy-in is taken only once, even if the join callback fires again;
    /// UpdateMoney(bool, double) clears the flag when the game ends. The game scene loads each time
    /// either way.
    /// </summary>
    public void RoomJoined()
    {
        if (!hasJoinedRoom)
        {
            ActualMoney = _playerController._playerScript.GetPlayerMoney();
            ActualMoney = ActualMoney - SelectedBuyIn;
            print(ActualMoney);
            _playerController._playerScript.SetChokerMoney(SelectedBuyIn);
            hasJoinedRoom = true;
        }
        LoadScreen("Game");
    }

    /// <summary>
    /// Forwards the local move string unchanged to the server as a room variable, from where the
    /// opponent's MessageReceived picks it up.
    /// </summary>
    public void MyMove(string move)
    {
        print("my move: " + move);
        _SmartFoxManager.UpdateRoomVariable(move);
    }

    public void GetPlayersDataFromFB(GameObject chokerPlayer)
    {
    }

    
    /// <summary>
    /// Fetches the opponent's profile through the social login, filling OpponentChokerPlayer's
    /// player script.
    /// </summary>
    public void PopulateOpponentData()
    {
        GetPlayerDataFromFB(OpponentChokerPlayer._playerScript);
    }

    public void GetPlayerDataFromAppwarp(mPlayer chokerPlayer)
    {
    }

    public void GetOpponentDataFromAppwarp(mPlayer chokerPlayer)
    {
    }

    public bool GetMyTurnStatus()
    {
        return isMyTurn;
    }


    /// <summary>
    /// Analytics is logged first, then the room ID is set to this player's own user name so the
    /// invited player joins a room named after the inviter. An invitee whose name contains "_Dummy"
    /// has no server session, so its acceptance is simulated after a random 3 to 7 seconds;
    /// everyone else gets a real server invitation.
    /// </summary>
    public void SendInvitation()
    {
        GameManagerNew.instance.LogScreenController("ChallangeFriend(" + Application.platform + ")");
        CurrentRoomID = _playerController._playerScript.GetPlayerUserName();
        if (invitedPlayerName.Contains("_Dummy"))
        {
            Invoke("DummyAcceptingInvitation", UnityEngine.Random.Range(3, 8));
        }
        else
        {
            _SmartFoxManager.SendInvitation(invitedPlayerName, "PlayWithMe");
        }
    }

    private void DummyAcceptingInvitation()
    {
        JoinRoom(invitedPlayerName);
    }

    /// <summary>
    /// Builds a temporary player object for an incoming invitation, with the inviter's name and
    /// their buy-in as money, then asks the social login for their profile and hands it to the
    /// invite list. The inviter is also put on the restricted list and the lobby refreshed, so they
    /// drop out of the available-players list while their invitation is shown.
    /// </summary>
    public void GenerateInvitation(string username, string roomID, string stake, double opponentBuyIn, Invitation inv)
    {
        Debug.Log(username);
        currentStake = stake;
        InvitePlayersReference = GameObject.Find("InvitePlayersList");
        GameObject _InvitePlayer = new GameObject();
        _InvitePlayer.AddComponent<_ChokerPlayer>();
        _ChokerPlayer _ChokerPlayer = _InvitePlayer.GetComponent<_ChokerPlayer>();
        _ChokerPlayer.SetPlayerUsername(username);
        _ChokerPlayer.SetChokerMoney(opponentBuyIn);
        PopulatePlayer(_ChokerPlayer);
        _InvitePlayer.name = _ChokerPlayer.GetPlayerUserName();
        InvitePlayersReference.GetComponent<AddInvitePlayersDynamically>().CreateInvitelayersDynamically(_ChokerPlayer, roomID, stake, inv);
        RestrictedToBeShownAvialable.Add(username);
        RefreshLobby();
    }
    #endregion
    
    /// <summary>
    /// Downloads the dummy user names as one comma-separated text and keeps them for SetDummies.
    /// When the reply is empty, Split returns a one-element array.
    /// </summary>
    IEnumerator LoadDummies()
    {
        WWW _WObject = new WWW(DataServerURL + "index.php");

        yield return _WObject;

        _DummyNames = _WObject.text.Split(',');
        _WObject.Dispose();
    }

    /// <summary>
    /// Shows between 3 and 6 random dummies as online users, because Random.Range with int
    /// arguments excludes its upper bound. Indices are drawn without repeats from 0 to the last
    /// name index, and the part of each name before the first '_' becomes the display name.
    /// </summary>
    public void SetDummies()
    {
        if (_DummyNames != null)
        {
            // GetUniqueNumbers needs at least as many names as numbers asked for; with 3 names and
            // 5 numbers wanted, the draw runs out of indices and throws.
            List<int> RandomNumberList = GameManagerNew.instance.GetUniqueNumbers(Random.Range(3, 7), _DummyNames.Length - 1);
            for (int i = 0; i < RandomNumberList.Count; i++)
            {
                SetOnineUsers(_DummyNames[RandomNumberList[i]], _DummyNames[RandomNumberList[i]].Split('_')[0]);

            }
        }
    }

    /// <summary>
    /// Adds one entry to the available-players list, except in the game scene, for the player's own
    /// name, or for anyone with a pending invitation. Real users are also stored by name and have
    /// their profile and stored data requested. Dummies, whose names contain "_Dummy", get the
    /// given full name, a random level from 4 to 999 and random money from 10458 to 1999999.
    /// </summary>
    public void SetOnineUsers(string NewOnlineUser, string Fullname)
    {
        if (!Application.loadedLevelName.Equals("Game") && !(NewOnlineUser.Equals(GameManagerNew.instance._playerController._playerScript.GetPlayerUserName())) && !RestrictedToBeShownAvialable.Contains(NewOnlineUser))
        {
            GameObject AvailablePlayer = new GameObject();
            AvailablePlayer.AddComponent<_ChokerPlayer>();
            _ChokerPlayer _ChokerPlayer = AvailablePlayer.GetComponent<_ChokerPlayer>();
            _ChokerPlayer.SetPlayerUsername(NewOnlineUser);
            if (!_ChokerPlayer.GetPlayerUserName().Contains("_Dummy"))
            {
                // Dictionary.Add throws if this user is already in the list, so a repeated online
                // notice for the same name stops here.
                _AvailablePlayerList.Add(NewOnlineUser, _ChokerPlayer);
                PopulatePlayer(_ChokerPlayer);
                _SmartFoxManager.GetPlayerData(NewOnlineUser);
            }
            else
            {

                _ChokerPlayer.SetPlayerFullName(Fullname);
                _ChokerPlayer.SetChokerLevel(UnityEngine.Random.Range(4, 1000));
                _ChokerPlayer.SetChokerMoney(UnityEngine.Random.Range(10458, 2000000));
            }
            AvailablePlayersReference.CreateAvailablePlayersDynamically(_ChokerPlayer);
        }
    }


    /// <summary>
    /// Updates the joined-user count on every listed room with a matching ID; outside the game
    /// scene only, because the room list lives on the options screen.
    /// </summary>
    public void UpdateRoomData(string roomID, int joinedUsers)
    {
        if (!Application.loadedLevelName.Equals("Game"))
        {
            Rooms = CurrentSceneReference.GetComponent<PlayerOptionSceenManager>().GetRoomsList();
            foreach (GameObject room in Rooms)
            {
                if (room.GetComponent<RoomMeta>().RoomID.Equals(roomID))
                {
                    room.GetComponent<RoomMeta>().SetRoom(joinedUsers);
                }
            }
        }
    }


    /// <summary>
    /// Server callback after the lobby is left; it continues the flow picked before LeaveLobby.
    /// Computer games load directly, and dummy games go through PlayWithDummy to take the buy-in
    /// first. Other types, such as Spectator, do nothing further here.
    /// </summary>
    public void OnUnsubscribedLobbyDone()
    {
        if (_currentGamePlayType.Equals(GamePlayType.Computer))
        {
            LoadScreen("Game");
        }
        else if (_currentGamePlayType.Equals(GamePlayType.Dummy))
        {
            PlayWithDummy("Alex Sample");
        }
    }
    
    public void LeaveLobby()
    {
        _SmartFoxManager.LeaveLobby();
    }

    public void ValidateCredentials()
    {
    }

    public void CredentialValidationResponse(bool isValid)
    {
        CurrentSceneReference.GetComponent<PlayButtonSceneManager>().CredentialValidationResponse(isValid);
    }

    public void GetPlayerDataFromFB(mPlayer player)
    {
        FbManager.FetchDataFromFB(player);
    }

    public void DisplayChokerPlayer()
    {
        print(_playerController._playerScript.GetPlayerUserName());
        print(_playerController._playerScript.GetPlayerFullName());
        print(_playerController._playerScript.getPlayerFB_DP());
        print(_playerController._playerScript.GetPlayerMoney());
        print(_playerController._playerScript.GetPlayerGolds());
        print(_playerController._playerScript.GetPlayerLevel());
        LoadScreen("PlayerOptions");
    }

    /// <summary>
    /// Must run before every Application.LoadLevel, otherwise the manager, the service layer, both
    /// player controllers and the spectator players would be destroyed with the old scene.
    /// </summary>
    public void LoadScreenPreWork()
    {
        foreach (GameObject obj in NotToBeDestroyed)
        {
            DontDestroyOnLoad(obj);
        }
    }

    /// <summary>
    /// When going online from a menu into the game, the options screen's starting panel is shown.
    /// In all other cases, including offline play or a reload while already in the game, the
    /// notifier object is used if present. Scene objects are pinned before the load starts.
    /// </summary>
    public void LoadScreen(string level)
    {
        if (!(GameManagerNew.instance._currentGamePlayType.Equals(GamePlayType.PlayOffline)) &&
                level.Equals("Game") && 
                !(Application.loadedLevelName.Equals("Game")))
        {
            CurrentSceneReference.GetComponent<PlayerOptionSceenManager>().NotificationPanel.GetComponent<NotificationManager>()._StartingGamePanel.SetActive(true);
        }
        else
        {
            GameObject notification = GameObject.Find("LevelNotifier");
            if (notification != null)
            {
                notification.GetComponent<NotificationManager>().SetStatingGamePanel();
            }
        }
        LoadScreenPreWork();
        Application.LoadLevel(level);
    }

    public void OnConnected()
    {
        if (!Application.loadedLevelName.Equals("Game"))
        {
        CurrentSceneReference.GetComponent<PlayerOptionSceenManager>().OnConnected();
        }
    }

    /// <summary>
    /// Counts operations reported for the opponent; it is private, so only this class can call it.
    /// </summary>
    private void OpponentPlayerOperationDone()
    {
        OpponentPlayerDoneOperaions++;
    }

    /// <summary>
    /// Starts the tutorial as a computer game: the wallet is noted so play-time changes can be
    /// undone, and the lobby is left so OnUnsubscribedLobbyDone loads the game.
    /// </summary>
    public void FurtherTutorial()
    {
        _currentGamePlayType = GamePlayType.Computer;
        isTutorial = true;
        ActualMoneyBeforePlayWithComputer = _playerController._playerScript.GetPlayerMoney();
        LeaveLobby();
    }

    public void SubscribeRoomDone()
    {
    }

    /// <summary>
    /// A player who lost and stays on as a spectator has already left the lobby, so the lobby
    /// callback is called directly rather than waiting for the server.
    /// </summary>
    public void SpectateRoom(string RoomID)
    {
        _currentGamePlayType = GamePlayType.Spectator;
        CurrentRoomID = RoomID;
        if (!hasLostAndSpectating)
        {
            LeaveLobby();
        }
        else
        {
            OnUnsubscribedLobbyDone();
        }
    }

    /// <summary>
    /// Delete the room once win or loss actually happens
    /// </summary>
    public void DeleteRoom()
    {
        CurrentRoomID = string.Empty;
    }

    public void PopulatePlayer()
    {
        GetPlayerDataFromFB(_playerController._playerScript);
    }

    public void PopulatePlayer(mPlayer player)
    {
        GetPlayerDataFromFB(player);
    }

    public void GetCurrentPlayersOfRoom(string RoomID)
    {
        
    }

    /// <summary>
    /// Builds two player objects for a spectated game from the first two names, which the array
    /// must hold. The first plays as number 1 and the second as -1. Both are pinned for the scene
    /// change before their profiles are requested, and the room data is saved for the game scene.
    /// </summary>
    public void CurrentPlayerReceived(string[] players, string roomData)
    {
        SpecPlayer1 = new GameObject();
        SpecPlayer1.AddComponent<_ChokerPlayer>();
        SpecPlayer2 = new GameObject();
        SpecPlayer2.AddComponent<_ChokerPlayer>();

        mPlayer player1 = SpecPlayer1.GetComponent<_ChokerPlayer>();
        mPlayer player2 = SpecPlayer2.GetComponent<_ChokerPlayer>();

        player1.SetPlayerUsername(players[0]);
        player1.PlayerNumber = 1;
        player2.SetPlayerUsername(players[1]);
        player2.PlayerNumber = -1;

        NotToBeDestroyed.Add(SpecPlayer1);
        NotToBeDestroyed.Add(SpecPlayer2);

        PopulatePlayer(player1);
        PopulatePlayer(player2);

        RoomDataForSpectator = roomData;

        LoadScreen("Game");
    }

    /// <summary>
    /// Sorts incoming opponent messages. In Real games, text containing "AddTakeback" starts a
    /// takeback and "AddTime" adds one minute to the clock; in other modes such requests are
    /// ignored. Any other message is JSON carrying the promoted piece, the move and both clocks,
    /// and spectators parse it without applying it.
    /// </summary>
    public void MessageReceived(string sender, string message)
    {
        if (_currentGamePlayType.Equals(GamePlayType.Real) && message.Contains("AddTakeback"))
        {
            _GameSceneManagerComponent.StartTakeback();
        }
        else if (_currentGamePlayType.Equals(GamePlayType.Real) && message.Contains("AddTime"))
        {
            _GameSceneManagerComponent.YouPlayerPanel.GetComponent<YouPlayerDetailMeta>().AddMinutes(1);
        }
        else if (!message.Contains("AddTakeback") && !message.Contains("AddTime"))
        {
            Debug.Log("message receiving: " + message);
            Dictionary<string, object> _MessageObject = Json.Deserialize(message) as Dictionary<string, object>;
            PromotedPiece = _MessageObject["PromotedPiece"] as string;
            message = _MessageObject["CurrentMove"] as string;
            if (!(GameManagerNew.instance._currentGamePlayType.Equals(GamePlayType.Spectator)))
            {
                print("coming in real");
                // A move with '-' is split into three parts passed separately. The check for '-'
                // comes first, so a move containing both '-' and ';' always takes this branch.
                if (message.Contains("-"))
                {
                    int TimeLeft = 0;
                    int TimeLeftMinutes = 0;
                    // Player number 1 reads the Opponent time fields and any other number reads
                    // the My fields, so the panel shows the clock from this player's side;
                    // Convert.ToInt32 throws if a key is missing.
                    if (_playerController._playerScript.PlayerNumber == 1)
                    {
                        TimeLeft = System.Convert.ToInt32(_MessageObject["OpponentTimeLeft"]);
                        TimeLeftMinutes = System.Convert.ToInt32(_MessageObject["OpponentTimeLeftMinutes"]);
                    }
                    else
                    {
                        TimeLeft = System.Convert.ToInt32(_MessageObject["MyTimeLeft"]);
                        TimeLeftMinutes = System.Convert.ToInt32(_MessageObject["MyTimeLeftMinutes"]);
                    }
                    Debug.Log(TimeLeft);
                    _GameSceneManagerComponent.YouPlayerPanel.GetComponent<YouPlayerDetailMeta>().seconds = TimeLeft;
                    _GameSceneManagerComponent.YouPlayerPanel.GetComponent<YouPlayerDetailMeta>().minutes = TimeLeftMinutes;
                    string[] _MessageArray = message.Split('-');
                    _GameSceneManagerComponent.myGame.GetComponent<CurrentGame>().currentGame.GetOpponentMove(_MessageArray[0], _MessageArray[1], _MessageArray[2]);
                }
                else if (message.Contains(";"))
                {
                    int TimeLeft = 0;
                    int TimeLeftMinutes = 0;
                    if (_playerController._playerScript.PlayerNumber == 1)
                    {
                        TimeLeft = System.Convert.ToInt32(_MessageObject["OpponentTimeLeft"]);
                        TimeLeftMinutes = System.Convert.ToInt32(_MessageObject["OpponentTimeLeftMinutes"]);
                    }
                    else
                    {
                        TimeLeft = System.Convert.ToInt32(_MessageObject["MyTimeLeft"]);
                        TimeLeftMinutes = System.Convert.ToInt32(_MessageObject["MyTimeLeftMinutes"]);
                    }
                    Debug.Log(TimeLeft);
                    _GameSceneManagerComponent.YouPlayerPanel.GetComponent<YouPlayerDetailMeta>().seconds = TimeLeft;
                    _GameSceneManagerComponent.YouPlayerPanel.GetComponent<YouPlayerDetailMeta>().minutes = TimeLeftMinutes;
                    // A ';' move holds two parts, rejoined with '-' for both the current game and
                    // OpponentMove, so for example "a;b" is passed on as "a-b".
                    string[] _MessageArray = message.Split(';');
                    _GameSceneManagerComponent.myGame.GetComponent<CurrentGame>().currentGame.GetOpponentMove(_MessageArray[0] + "-" + _MessageArray[1]);
                    OpponentMove.instance.MoveManager(_MessageArray[0] + "-" + _MessageArray[1]);
                }
                else if (!(message.Contains("LeavingSpectator")))
                {
                    _GameSceneManagerComponent.CallMeta.GetComponent<CallButtonMeta>().ShowCallMoneyComponents();
                    _GameSceneManagerComponent.RaiseMeta.GetComponent<RaiseButtonMeta>().ShowRaisedMoneyComponents();
                    _GameSceneManagerComponent.myGame.GetComponent<CurrentGame>().currentGame.GetOpponentMove(message);
                }
            }
        }
    }

    /// <summary>
    /// Plays with AI
    /// </summary>
    /// <param name="mode"></param>
    public void PlayWithComputer(string mode)
    {
        if (!(_currentGamePlayType.Equals(GamePlayType.PlayOffline)))
        {
            PlayWithComputerMode = mode;
            GameManagerNew.instance.LogScreenController("PlayWithComputer_" + mode + "_(" + Application.platform + ")");
            _playerController._playerScript.PlayerNumber = 1;
            _currentGamePlayType = GamePlayType.Computer;
            ActualMoneyBeforePlayWithComputer = _playerController._playerScript.GetPlayerMoney();
            LeaveLobby();
        }
        else
        {
            GameManagerNew.instance.LogScreenController("PlayAsGuest" + mode + "_(" + Application.platform + ")");
            LoadScreen("Game");
        }
    }

    public void Disconnect()
    {
    }

    public void JoinLobby()
    {
        _SmartFoxManager.JoinLobby();
    }

    public void PlayWithDummy()
    {
        _currentGamePlayType = GamePlayType.Dummy;
    }

    /// <summary>
    /// Closes the buy-in cycle: the wallet becomes the money kept aside at join plus what came back
    /// from the table. For example, 30000 kept plus a result of 35000 gives 65000. A win adds 10
    /// levels and a loss takes 10, both clear hasJoinedRoom, and the totals are sent. After a
    /// network-error ending, the wallet is set to ActualMoney with no level change and nothing sent
    /// to the server.
    /// </summary>
    public void UpdateMoney(bool hasWon, double resultantMoney)
    {
        if (!DidGameEndDueToNetworkError)
        {
            print(ActualMoney);
            _playerController._playerScript.SetChokerMoney(ActualMoney + resultantMoney);
            if (hasWon)
            {
                _playerController._playerScript.SetChokerLevel(_playerController._playerScript.GetPlayerLevel() + 10);
                hasJoinedRoom = false;
            }
            else
            {
                _playerController._playerScript.SetChokerLevel(_playerController._playerScript.GetPlayerLevel() - 10);
                hasJoinedRoom = false;
            }
            UpdateMoney();
        }
        else
        {
            _playerController._playerScript.SetChokerMoney(ActualMoney);
        }
    }

    /// <summary>
    /// Pushes the player data to the server and posts the current level as the leaderboard score;
    /// the purchase, reward and game-end paths all end here.
    /// </summary>
    public void UpdateMoney()
    {
        _SmartFoxManager.UpdatePlayerData();
        PostMyHighScore(_playerController._playerScript.GetPlayerLevel());
    }

    /// <summary>
    /// The flag must be set before SpectateRoom, which reads it to skip leaving the lobby.
    /// </summary>
    public void HasLostAndSpectateManager()
    {
        hasLostAndSpectating = true;
        SpectateRoom(CurrentRoomID);
    }

    public void LeaveRoom()
    {
    }

    public void SitSpectator()
    {
        GameObject.Find("GameScene").GetComponent<GameSceneManager>().SitSpectator();
    }

    /// <summary>
    /// Moves from Dummy to WaitForDummy and sets aside the wallet minus the buy-in in ActualMoney.
    /// Unlike RoomJoined, the wallet itself is not reduced here and hasJoinedRoom is not checked.
    /// </summary>
    public void PlayWithDummy(string name)
    {
        _currentGamePlayType = GamePlayType.WaitForDummy;
        ActualMoney = _playerController._playerScript.GetPlayerMoney();
        ActualMoney = ActualMoney - SelectedBuyIn;
        Debug.Log(ActualMoney);
        LoadScreen("Game");
    }

    /// <summary>
    /// Outside the game scene, leaving a room leads back into the lobby. Inside it, only a win
    /// (GameStatus 1) turns the win button's collider back on.
    /// </summary>
    public void onLeaveRoomDone()
    {
        if (!Application.loadedLevelName.Equals("Game"))
        {
            JoinLobby();
        }
        else
        {
            if (GameStatus == 0)
            {

            }
            else if (GameStatus == 1)
            {
                GameObject.Find("WinButtonReal").GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    void OnlyLeaveRoom()
    {
        isOpponentJoined = false;
    }

    public void UnsubscribeRoom()
    {
        isLeaving = true;
    }

    public void OnUnLeaveRoom()
    {
    }

    /// <summary>
    /// Create a room
    /// </summary>
    /// <param name="roomName"></param>
    public void CreateRoom(string roomName)
    {
        _SmartFoxManager.CreateRoom(GameManagerNew.instance._playerController._playerScript.GetPlayerUserName());
    }

    /// <summary>
    /// LOG in user to facebook
    /// </summary>
    public void ConnectWithFb()
    {
        FbManager.ConncetWithFb();
    }


    public void SendInvitationToOfflinePlayer(string playerUsername)
    {
        FbManager.ChallangeOfflinePlayer(playerUsername);
    }

    /// <summary>
    /// On a menu screen the play-button scene handles a finished login. In the game scene the
    /// status text is updated, through the notifier if present or the label otherwise, and the
    /// options screen is loaded.
    /// </summary>
    public void ConnectedWithFb()
    {
        if (!Application.loadedLevelName.Equals("Game"))
        {
            CurrentSceneReference.GetComponent<PlayButtonSceneManager>().ConnectedWithFB();
        }
        else
        {
            GameObject notification = GameObject.Find("LevelNotifier");
            if (notification != null)
            {
                notification.GetComponent<NotificationManager>().SetFacebookStatusMessage("Joining Lobby");
            }
            else
            {
                GameObject.Find("FBS").GetComponent<UILabel>().text = "Joining Lobby";
            }
            LoadScreen("PlayerOptions");
        }
    }

    /// <summary>
    /// Online, the play-button scene handles the failure. For offline guests, the status message is
    /// shown through the notifier or, when that is missing, the label.
    /// </summary>
    public void LoginFailed()
    {
        if (!(GameManagerNew.instance._currentGamePlayType.Equals(GamePlayType.PlayOffline)))
        {
            CurrentSceneReference.GetComponent<PlayButtonSceneManager>().LoginFailed();
        }
        else
        {
            GameObject notification = GameObject.Find("LevelNotifier");
            if (notification != null)
            {
                notification.GetComponent<NotificationManager>().SetFacebookStatusMessage("Error in connection, to play online connect to internet");
            }
            else
            {
                GameObject.Find("FBS").GetComponent<UILabel>().text = "Error in connection, to play online connect to internet";
            }
        }
    }

    /// <summary>
    /// Flips the sound state, then sets the audio source volume to 1 or 0 and the sprite on the
    /// object tagged "Volume" to match. The tagged object must exist in the scene, since
    /// FindGameObjectWithTag returns null otherwise.
    /// </summary>
    public void MuteSound()
    {
        VolumeStatus = !VolumeStatus;
        Debug.Log(VolumeStatus);
        if (VolumeStatus)
        {
            GameManagerNew.instance.LogScreenController("SoundActive(" + Application.platform + ")");
            GetComponent<AudioSource>().volume = 1f;
            GameObject VolumeControllerSprite = GameObject.FindGameObjectWithTag("Volume");
            VolumeControllerSprite.GetComponent<UISprite>().spriteName = "sound";


        }
        else
        {
            GameManagerNew.instance.LogScreenController("MuteSound(" + Application.platform + ")");
            GetComponent<AudioSource>().volume = 0f;
            GameObject VolumeControllerSprite = GameObject.FindGameObjectWithTag("Volume");
            VolumeControllerSprite.GetComponent<UISprite>().spriteName = "mute";
        }
    }

    /// <summary>
    /// Only brings the volume sprite in line with the stored state without toggling it, for example
    /// when a newly loaded scene shows its default icon.
    /// </summary>
    public void MuteInternalSound()
    {
        Debug.Log(VolumeStatus);
        if (!VolumeStatus)
        {
            GameObject VolumeControllerSprite = GameObject.FindGameObjectWithTag("Volume");
            VolumeControllerSprite.GetComponent<UISprite>().spriteName = "mute";
        }
        else
        {
            GameObject VolumeControllerSprite = GameObject.FindGameObjectWithTag("Volume");
            VolumeControllerSprite.GetComponent<UISprite>().spriteName = "sound";
        }
    }

    public void SpectatorJoiningRoom()
    {
    }

    public void SendMessageFromLobby(string response, Invitation invitation_Data)
    {
        _SmartFoxManager.InvitationResponse(response, invitation_Data);
    }

    public void QuitGame()
    {
    }

    /// <summary>
    /// Fetches a date-time string from the game server and only logs it.
    /// </summary>
    IEnumerator getDailyBonusCheck()
    {
        string url = "https://www.games.example/choker/datetime.php";
        WWW www = new WWW(url);
        yield return www;
        Debug.Log("DATE TIME:" + www.text);
        string datetime = www.text;
        print(datetime);
        www.Dispose();
    }

    /// <summary>
    /// Logs the purchase to analytics and adds the bought golds to the local balance; nothing is
    /// sent to the server here.
    /// </summary>
    public void UpdatePlayerGolds(int golds)
    {
        GameManagerNew.instance.LogScreenController("GoldsPurchased_" + golds + "(" + Application.platform + ")");
        
        _playerController._playerScript.SetChokerGolds(_playerController._playerScript.GetPlayerGolds() + golds);
    }

    public void UpdatePlayerCoins(double coins)
    {
        GameManagerNew.instance.LogScreenController("CoinsPurchased_" + coins + "(" + Application.platform + ")");
        _playerController._playerScript.SetChokerMoney(_playerController._playerScript.GetPlayerMoney() + coins);
    }

    /// <summary>
    /// Cancels the waiting panel only if it is on screen, so a rejection arriving after it has
    /// closed is ignored.
    /// </summary>
    public void InvitationRejected()
    {
        if (GameObject.Find("NotifyingOpponent") != null)
        {
            GameObject.Find("NotifyingOpponent").GetComponent<SetNotifyingPlayerManager>().CancelInvitation();
        }
    }

    /// <summary>
    /// refreshes the lobby screen
    /// fetches users and players who are unable to play as they are already in a game and updates
    /// accordingly
    /// </summary>
    public void RefreshLobby()
    {
        _SmartFoxManager.GetLobbyUsers();
    }

    /// <summary>
    /// Builds the boast text from the opponent type: "AI (mode)" for computer games, the part of
    /// dummyName before the first '_' for dummies (so "abc_Dummy" gives "abc"), or the opponent's
    /// full name for real games. Any other type posts only the opening words.
    /// </summary>
    public void PostOnFacebook()
    {
        string _TitleMessage = "I just outclassed ";
        if (_currentGamePlayType.Equals(GamePlayType.Computer))
        {
            _TitleMessage += "AI (" + PlayWithComputerMode + ")";
        }
        else if (_currentGamePlayType.Equals(GamePlayType.Dummy) || _currentGamePlayType.Equals(GamePlayType.WaitForDummy))
        {
            _TitleMessage += dummyName.Split('_')[0];
        }
        else if (_currentGamePlayType.Equals(GamePlayType.Real))
        {
            _TitleMessage += OpponentChokerPlayer._playerScript.GetPlayerFullName();
        }
        FbManager.PostOnFacebook(_TitleMessage);
    }

    public delegate void FbImageSharingCallback();
    /// <summary>
    /// Builds the same title as PostOnFacebook, adds a fixed closing line with the game page link,
    /// and passes the caller's callback on to the social-sharing call.
    /// </summary>
    public void ShareScreenShotOnFacebook(byte[] screenshot, FbImageSharingCallback _ImageSharingCallback)
    {
        GameManagerNew.instance.LogScreenController("ShareGameStateOnFacebook(" + Application.platform + ")");
        string _TitleMessage = "I just outclassed ";
        if (_currentGamePlayType.Equals(GamePlayType.Computer))
        {
            _TitleMessage += "AI (" + PlayWithComputerMode + ")";
        }
        else if (_currentGamePlayType.Equals(GamePlayType.Dummy) || _currentGamePlayType.Equals(GamePlayType.WaitForDummy))
        {
            _TitleMessage += dummyName.Split('_')[0]; 
        }
        else if (_currentGamePlayType.Equals(GamePlayType.Real))
        {
            _TitleMessage += OpponentChokerPlayer._playerScript.GetPlayerFullName();
        }
        _TitleMessage += " in a game of Choker\nhttps://www.facebook.com/ChokerGame?fref=ts";
        FbManager.ShareScreenShot(screenshot, _TitleMessage, _ImageSharingCallback);
    }

    /// <summary>
    /// Logs the screen.
    /// </summary>
    /// <param name="buttonName">Button name.</param>
    public void LogScreenController(string buttonName)
    {
        _GoogleAnalyticsObject.LogScreen(buttonName);
    }

    /// <summary>
    /// Gets unique random numbers.
    /// </summary>
    public List<int> GetUniqueNumbers(int amountOfRandomNumbers, int biggestNumber)
    {
        List<int> uniqueNumbers = new List<int>();

        List<int> helpNumbers = new List<int>();

        int i = 0;

        for (i = 0; i <= biggestNumber; i++)
        {
            uniqueNumbers.Add(i);
        }

        // A new System.Random is seeded from the clock, so calls made very close together can
        // return the same sequence.
        System.Random randNum = new System.Random();
        int randomNumberPosition;

        for (int j = 0; j < amountOfRandomNumbers; j++)
        {
            randomNumberPosition = randNum.Next(0, uniqueNumbers.Count);
            helpNumbers.Add(uniqueNumbers[randomNumberPosition]);
            uniqueNumbers.RemoveAt(randomNumberPosition);
        }

        Debug.Log("Generated " + amountOfRandomNumbers + " random numbers");

        return helpNumbers;
        
    }

    public void ShowLeaderBoardUI()
    {
        LogScreenController("ShowLeaderBoardUI(" + Application.platform + ")");
        _LeaderboardManager.showLeaderboardUI();
    }

    public void PostMyHighScore(int _trophies)
    {
        _LeaderboardManager.postMyHighScore(_trophies);
    }

    /// <summary>
    /// Ad-completion callback linked in Start: it logs the view, adds a reward of 1 to 3 golds (the
    /// int Random.Range excludes 4), and pushes the player data.
    /// </summary>
    private void FullAddWasShown()
    {
        LogScreenController("FullAdShownByUser(" + Application.platform + ")");
        _playerController._playerScript.SetChokerGolds(_playerController._playerScript.GetPlayerGolds() + UnityEngine.Random.Range(1, 4));
        UpdateMoney();
    }
}
