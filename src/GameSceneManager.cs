/*
 * Start needs GameManagerNew.instance to exist already and myGame to carry a CurrentGame. The play
 * type it reads is the same field that SitSpectator later sets to Real. SetSpectatorScreen fills
 * the two spectator panels and stores the room's placed-pieces string on the manager.
 * StartTakeback passes that same field by reference to OpponentMove.
 */
using UnityEngine;

/// <summary>
/// The game scene: registers itself with the game manager and starts the current game; for a
/// spectator the current game is a SpectatorMode.
/// </summary>
public class GameSceneManager : MonoBehaviour {

	public GameObject YouPlayerPanel;
	public GameObject myGame;
	public GameObject CallMeta;
	public GameObject RaiseMeta;
	public GameObject CameraToDisable;
	public GameObject GamePanel;
	public PlayerDetailMeta SpectatorPlayer1Panel;
	public PlayerDetailMeta SpectatorPlayer2Panel;

	void Start () {
		GameManagerNew.instance._GameSceneManagerComponent = this;
		CurrentGame game = myGame.GetComponent<CurrentGame>();
		if (GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.Spectator)) {
			// A new SpectatorMode is added on each start, and its own StartGame runs instead of
			// CurrentGame's.
			game.currentGame = myGame.AddComponent<SpectatorMode>();
			game.currentGame.StartGame();
		} else {
			game.StartGame();
		}
	}

	public void GoToMainMenu () {
		GameManagerNew.instance.LoadScreen("PlayerOptions");
	}

	public void StartTakeback () {
		OpponentMove.instance.ManageTakeBack();
		OpponentMove.instance.RemoveFromC0_c0positionString(ref GameManagerNew.instance.PlayersPlacedPieces);
	}

	public void SitSpectator () {
		GameManagerNew.instance._currentGamePlayType = GameManagerNew.GamePlayType.Real;
	}

	public void SetSpectatorScreen (mPlayer player1, mPlayer player2, string roomData) {
		SpectatorPlayer1Panel.SetPlayerData(player1);
		SpectatorPlayer2Panel.SetPlayerData(player2);
		GameManagerNew.instance.PlayersPlacedPieces = roomData;
	}
}
