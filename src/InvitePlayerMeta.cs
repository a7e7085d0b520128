/*
 * Each row keeps the invitation it was built from. Both buttons first send the matching reply
 * through GameManagerNew. Accepting then joins RoomToBeJoined at the stake shown in the row's
 * Stake label, and refusing has the invite list destroy this row.
 */
using UnityEngine;
using Sfs2X.Entities.Invitation;

/// <summary>
/// One received invitation: accept joins the inviter's room, refuse removes the row.
/// </summary>
public class InvitePlayerMeta : MonoBehaviour {
	public GameObject Name;
	public GameObject Score;
	public GameObject Stake;
	public GameObject Dp;
	public GameObject Trophies;
	public string RoomToBeJoined;
	public Invitation invitation_Data;

	public void AcceptInvitation () {
		GameManagerNew.instance.SendMessageFromLobby("Accept", invitation_Data);
		GameManagerNew.instance.JoinRoom(RoomToBeJoined, Stake.GetComponent<UILabel>().text);
	}

	public void RefuseInvitation () {
		GameManagerNew.instance.SendMessageFromLobby("Refuse", invitation_Data);
		GameManagerNew.instance.InvitePlayersReference.GetComponent<AddInvitePlayersDynamically>().DestroyPlayer(gameObject);
	}
}
