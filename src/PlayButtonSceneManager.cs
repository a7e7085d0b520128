using UnityEngine;

/// <summary>
/// The first scene: Play is usable once Facebook has initialised; signing in goes on to the lobby,
/// and the guest button plays offline against the computer.
/// </summary>
public class PlayButtonSceneManager : MonoBehaviour {

	public GameObject PlayButton;
	public UILabel StatusLabel;
	public NotificationManager LevelNotifier;

	void Start () {
		GameManagerNew.instance.CurrentSceneReference = this.gameObject;
	}

	public void EnablePlayButton () {
		PlayButton.GetComponent<BoxCollider>().enabled = true;
	}

	public void ConnectedWithFB () {
		GameManagerNew.instance.DisplayChokerPlayer();
	}

	public void UserCreated () {
		GameManagerNew.instance.DisplayChokerPlayer();
	}

	public void LoginFailed () {
		StatusLabel.text = "Error in connection, to play online connect to internet";
	}

	public void CredentialValidationResponse (bool isValid) {
		if (isValid)
			ConnectedWithFB();
		else
			LoginFailed();
	}

	public void PlayAsGuest () {
		GameManagerNew.instance._currentGamePlayType = GameManagerNew.GamePlayType.PlayOffline;
		GameManagerNew.instance._playerController._playerScript.PlayerNumber = 1;
		LevelNotifier.SetLevelManagerScreen();
	}
}
