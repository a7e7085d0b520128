/*
 * Popup for inviting another player into a staked game. SetNotifyingPlayerPanel stores the player
 * and copies the name into the popup and into GameManagerNew, so it must run before Done_Clicked.
 * CancelPopup clears GameManagerNew's challenging flag and hides the popup.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using Soomla.Store.BusinessLogic;
using com.shephertz.app42.gaming.multiplayer.client.events;
using Soomla.Store.Choker;

public class NotifyingPlayerManager : MonoBehaviour {

	string CurrentRoomId;
	public GameObject invitedPlayerrName;
	public GameObject BuyInManager;
	AvailablePlayerMeta PlayerBeingInvited;
	public GameObject CantJoinRoom;
	public GameObject InviteButton;

	public void SetNotifyingPlayerPanel(AvailablePlayerMeta player){
		PlayerBeingInvited = player;
		gameObject.SetActive (true);
		invitedPlayerrName.GetComponent<UILabel> ().text = PlayerBeingInvited.Username.GetComponent<UILabel> ().text;
		GameManagerNew.instance.invitedPlayerName = PlayerBeingInvited.Username.GetComponent<UILabel> ().text;
	}

	public void Done_Clicked()
	{
		GameManagerNew.instance.recentRoomCreatedStake = GameManagerNew.instance.currentStake;
		// Money equal to the minimum buy-in is enough. A smaller amount shows the CantJoinRoom
		// panel and hides the GiveInvitationInternal object.
		if (GameManagerNew.instance._playerController._playerScript.GetPlayerMoney() < GameManagerNew.instance.currentSelectedBuyInMinMoney) {
			CantJoinRoom.SetActive(true);
			GameObject.Find("GiveInvitationInternal").SetActive(false);
			
		} else {
			BuyInManager.SetActive (true);
			// Passes this object's name, the "CreateAndJoin" action, the stored stake, the invited
			// player and this object to the buy-in panel.
			BuyInManager.GetComponent<BuyIn_Manager>().GetSelectedBuyIn(gameObject.name,"CreateAndJoin",GameManagerNew.instance.recentRoomCreatedStake,PlayerBeingInvited,gameObject,null);
		}
		
	}

	public void CancelPopup(){
		GameManagerNew.instance._PlayerisInStateOfChallangingOtherPlayer = false;
		gameObject.SetActive (false);

	}

}
