using UnityEngine;
using Sfs2X.Entities.Invitation;

/// <summary>
/// The buy-in panel: a slider over the stake's buy-in range, capped at the player's money. Its
/// confirm sets the buy-in and, when challenging, creates the room and sends the invitation.
/// </summary>
public class BuyIn_Manager : MonoBehaviour {

	public UISlider BuyInSlider;
	public SetNotifyingPlayerManager NotifyingOpponent;

	string mode;
	string stake;
	AvailablePlayerMeta player;
	GameObject caller;
	double minBuyIn;
	double maxBuyIn;

	public void GetSelectedBuyIn (string name, string mode, string stake, AvailablePlayerMeta player, GameObject caller, Invitation inv) {
		this.mode = mode;
		this.stake = stake;
		this.player = player;
		this.caller = caller;
		minBuyIn = GameManagerNew.instance.currentSelectedBuyInMinMoney;
		maxBuyIn = System.Math.Min(GameManagerNew.instance.currentSelectedBuyInMaxMoney, GameManagerNew.instance._playerController._playerScript.GetPlayerMoney());
		BuyInSlider.value = 0;
		gameObject.SetActive(true);
	}

	public void ConfirmBuyIn () {
		GameManagerNew.instance.SelectedBuyIn = minBuyIn + BuyInSlider.value * (maxBuyIn - minBuyIn);
		if (mode == "CreateAndJoin") {
			GameManagerNew.instance.CreateRoom(stake);
			GameManagerNew.instance.SendInvitation();
			caller.SetActive(false);
			NotifyingOpponent.SetNotifyingPlayerPanel(player);
		}
		gameObject.SetActive(false);
	}
}
