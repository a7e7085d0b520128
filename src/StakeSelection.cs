/*
 * Stake picker on the lobby. OnClick toggles the popup, and UpdateMyStake takes the chosen stake
 * from the clicked object's name and passes it to the lobby manager.
 */
using UnityEngine;

public class StakeSelection : MonoBehaviour {

	public PlayerOptionSceenManager SceneManager;
	private bool showPopup = true;
	public GameObject Popup;
	public GameObject BuyInManagerToBeShut;
	public UILabel PopupText;
	
	// Use this for initialization
	void Start () {
		this.SceneManager = GameObject.Find ("PlayerOptionScene").GetComponent<PlayerOptionSceenManager>();
	}
	
	public void UpdateMyStake (GameObject gob) {
		string stakeText = gob.name;
		
		// A name like 500/1K shows 500, the part before the slash.
		this.PopupText.text = stakeText.Split('/')[0];
		
		// The internal invitation popup re-enables the invite button and changes the stake without
		// reloading the rooms; any other popup reloads them.
		if (this.Popup.name.Equals("InternalPopup")) {
			GameObject.Find ("GiveInvitationInternal").GetComponent<NotifyingPlayerManager>().InviteButton.SetActive(true);
			this.SceneManager.UpdateStake (stakeText, false);
		} else {
			this.SceneManager.UpdateStake (stakeText, true);			
		}
		
		this.Popup.SetActive(false);
	}
	
	public void OnClick () {
		this.BuyInManagerToBeShut.SetActive(false);
		if (this.showPopup) {
			this.Popup.SetActive(true);
		} else {
			this.Popup.SetActive(false);			
		}
		
		this.showPopup = !this.showPopup;
	}
}
