/*
 * Holds one available-player row's child objects for AddAvailablePlayersDynamically to fill, and
 * its invite handler marks the player as challenging and passes this row to the notification
 * panel.
 */
using UnityEngine;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class AvailablePlayerMeta : MonoBehaviour {
	public GameObject DP;
	public GameObject Name;
	public GameObject Score;
	public GameObject Notification;
	public GameObject Username;
	public GameObject Trophies;

	public void InviteButtonClicked()
	{
		GameManagerNew.instance._PlayerisInStateOfChallangingOtherPlayer = true;
		Notification.GetComponent<NotifyingPlayerManager> ().SetNotifyingPlayerPanel (this);
	}
}
