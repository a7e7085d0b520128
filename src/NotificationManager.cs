/*
 * Menu controller that shows and hides panels, starts a computer game at a chosen difficulty and
 * begins the Facebook connection. The three difficulty handlers differ only in the level string
 * they pass. Their route depends on GameManagerNew's current play type.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using Soomla.Store.BusinessLogic;
using Soomla.Store.Choker;

public class NotificationManager : MonoBehaviour {
	
	
	public UILabel _FBStatusMessage;

	public GameObject NotifyingPlayerScreen;
	public GameObject LevelManagerScreen;
	public GameObject PlayerOptionsSceneManager;
	public GameObject _StartingGamePanel;
	
	public void SetLevelManagerScreen(){
		LevelManagerScreen.SetActive (true);
	}
	
	public void SetNotifyingPlayerScreen(){
		NotifyingPlayerScreen.SetActive (true);
	}
	
	public void CloseLevelManagerScreen(){
		LevelManagerScreen.SetActive (false);
	}
	
	/// <summary>
	/// PlayOffline goes straight to GameManagerNew. Any other play type goes through the
	/// PlayerOptionSceenManager on PlayerOptionsSceneManager.
	/// </summary>
	public void EasyModeSelected(){
		if (!GameManagerNew.instance._currentGamePlayType.Equals (GameManagerNew.GamePlayType.PlayOffline)) {
			PlayerOptionsSceneManager.GetComponent<PlayerOptionSceenManager>().PlayWithComputer("easy");
		}else{
			GameManagerNew.instance.PlayWithComputer("easy");
		}
			
	}
	
	public void MediumModeSelected(){

		if (!GameManagerNew.instance._currentGamePlayType.Equals (GameManagerNew.GamePlayType.PlayOffline)) {
			PlayerOptionsSceneManager.GetComponent<PlayerOptionSceenManager>().PlayWithComputer("medium");
		}else{
			GameManagerNew.instance.PlayWithComputer("medium");
		}
	}
	
	public void HardModeSelected(){

		if (!GameManagerNew.instance._currentGamePlayType.Equals (GameManagerNew.GamePlayType.PlayOffline)) {
			PlayerOptionsSceneManager.GetComponent<PlayerOptionSceenManager>().PlayWithComputer("hard");
		}else{
			GameManagerNew.instance.PlayWithComputer("hard");
		}
	}



	/// <summary>
	/// Sets the label, logs an event tagged with the runtime platform, then asks GameManagerNew to
	/// connect. SetFacebookStatusMessage can overwrite the label afterwards.
	/// </summary>
	public void ConnectWithFacebookInternal(){

		_FBStatusMessage.text = "Connecting with facebook";

		GameManagerNew.instance.LogScreenController ("ConnectWithFacebook_LevelPanel_PlayAsGuest("+Application.platform+")");

		GameManagerNew.instance.ConnectWithFb ();
		
	}

	public void SetFacebookStatusMessage(string message)
	{
		_FBStatusMessage.text = message;
	}
	
	/// <summary>
	/// Shows the starting panel first, then deactivates this object, which hides this menu.
	/// </summary>
	public void SetStatingGamePanel(){
		
		_StartingGamePanel.SetActive (true);
		gameObject.SetActive (false);
	}

}
