/*
 * Button handler whose LeaveRoom sends the assigned game scene back to the main menu.
 */
using UnityEngine;

public class SpectateModeButtonHandler : MonoBehaviour {
	public GameObject GameSceneManager;

	public void AddInSpectatorQueue () {
		
	}
	
	public void LeaveRoom () {
		this.GameSceneManager.GetComponent<GameSceneManager>().GoToMainMenu();
	}
}
