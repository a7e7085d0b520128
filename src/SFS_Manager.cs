using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;





/// <summary>
/// Connects to SmartFoxServer, logs in as a guest and submits a signup request for a new account
/// with fixed starting values.
/// </summary>
public class SFS_Manager : MonoBehaviour {

	private SmartFox sfs;
	public string ServerIP = "127.0.0.1";
	public int ServerPort = 9933;
	public string ZoneName = "BasicExamples";

	public string UserName = string.Empty;
	public string Password = string.Empty;
	public string Email = "player@mail.example";

	string CMD_Signup = "$SignUp.Submit";
	
	// Use this for initialization
	void Start () 
	{
		// Initialize SFS2X client and add listeners
		sfs = new SmartFox();
		// Events are queued and dispatched only by ProcessEvents in FixedUpdate, keeping handlers
		// on Unity's main thread.
		sfs.ThreadSafeMode = true;
		
		sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
		sfs.AddEventListener(SFSEvent.LOGIN,  OnLogin);
		sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
		sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		
		// Connect to SFS2X
		sfs.Connect(ServerIP, ServerPort);
	}
	
	#region SFS2X Callbacks
	
	// Called when a connection attempt is performed
	private void OnConnection(BaseEvent e)
	{
		if ((bool)e.Params["success"])
		{
			Debug.Log( "Successfully Connected!" );
			
			// Login as guest in current Zone
			sfs.Send(new LoginRequest(string.Empty, string.Empty, ZoneName));
		}
		else
		{
			Debug.Log( "Connection Failed!" );
		}
	}
	
	
	// Called when a login attempt succeeds
	private void OnLogin(BaseEvent e)
	{
		Debug.Log( "Logged In: " + e.Params["user"] );
		
		// Send a signup request to the extension with the new account's details
		ISFSObject parameters = new SFSObject();
		parameters.PutUtfString("username", UserName);
		parameters.PutUtfString("password", Password);
		parameters.PutUtfString("email", Email);
		// All starting values are sent as strings, which the server extension must parse.
		parameters.PutUtfString("money", "10000");
		parameters.PutUtfString("golds", "0");
		parameters.PutUtfString("trophies", "10");
		parameters.PutUtfString("extra_card_conversion", "0");
		parameters.PutUtfString("extra_time", "0");
		parameters.PutUtfString("extra_move_undo", "0");
		sfs.Send( new ExtensionRequest(CMD_Signup, parameters) );
	}
	
	
	// Called when a login attempt fails
	private void OnLoginError(BaseEvent e)
	{
		Debug.Log( "Login error: (" + e.Params["errorCode"] + "): " + e.Params["errorMessage"] );
	}
	
	
	// Called when the server sends an extension response
	private void OnExtensionResponse(BaseEvent e)
	{
		Debug.Log ("response coming");
		string cmd = (string)e.Params["cmd"];
		// The error and success keys are checked separately, so a response carrying both logs
		// both.
		ISFSObject dt = (SFSObject)e.Params["params"];
		
		if (cmd == CMD_Signup)
		{
			if (dt.ContainsKey("errorMessage"))
			{
				Debug.Log( "Signup Error: " + dt.GetUtfString("errorMessage") );
			}
			if (dt.ContainsKey("success"))
			{
				Debug.Log( "Signup Successful" );
				
			}
		}
	}
	
	#endregion
	
	// Processes queued SFS2X events on each fixed step
	void FixedUpdate()
	{
		// Without this call no queued events, including the connection result, are ever handled.
		if (sfs != null)
			sfs.ProcessEvents();
	}
	
	// OnApplicationQuit is called when the player exits the game
	void OnApplicationQuit()
	{
		// Disconnect from SFS2X
		if (sfs.IsConnected)
			sfs.Disconnect();
	}
}
