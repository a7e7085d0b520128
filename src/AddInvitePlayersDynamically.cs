/*
 * Builds the list of incoming game invitations as clones of a hidden template row, each 210 units
 * below the previous one, holding the inviter's first name, money, the stake, the room to join and
 * the invitation itself. Rows and their mPlayer objects share indexes in invitePlayers and
 * players. UpdateProfile runs five seconds after Start and then reschedules itself every five
 * seconds to refresh names, pictures, levels and money.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class AddInvitePlayersDynamically : MonoBehaviour {

	public GameObject InvitePlayerPrefab;
	private int CellGapBetweenPlayers = 0;
	public ArrayList invitePlayers = new ArrayList();
	List<mPlayer> players = new List<mPlayer>();

	// Use this for initialization
	public void Start () {

		if(InvitePlayerPrefab.activeSelf) InvitePlayerPrefab.SetActive(false);
		Invoke ("UpdateProfile", 5.0f);
	}

	public void CreateInvitelayersDynamically(mPlayer pl, string roomID , string stake , Sfs2X.Entities.Invitation.Invitation inv)
	{
		Vector3 tmpPos = this.InvitePlayerPrefab.transform.localPosition;
		tmpPos.y = tmpPos.y - CellGapBetweenPlayers;
		GameObject go = Instantiate (InvitePlayerPrefab) as GameObject;
		go.transform.parent = InvitePlayerPrefab.transform.parent;
		go.transform.localPosition = tmpPos;
		go.transform.localScale = InvitePlayerPrefab.transform.localScale;


		// Only the first word of the full name is shown, and a null full name leaves the label
		// null.
		go.GetComponent<InvitePlayerMeta>().Name.GetComponent<UILabel>().text = pl.GetPlayerFullName () != null ? pl.GetPlayerFullName ().Split (' ') [0]: null;
		go.GetComponent<InvitePlayerMeta>().Score.GetComponent<UILabel>().text = pl.GetPlayerMoney ().ToString ();
		go.GetComponent<InvitePlayerMeta>().Stake.GetComponent<UILabel>().text = stake;
		go.GetComponent<InvitePlayerMeta>().RoomToBeJoined = roomID;
		go.GetComponent<InvitePlayerMeta>().invitation_Data = inv;
		go.SetActive(true);
		CellGapBetweenPlayers += 210;
		players.Add (pl);
		invitePlayers.Add(go);
	}

	//Destroy  specific invite player
	public void DestroyPlayer(GameObject pl)
	{
		int i = 0;
		foreach (GameObject go in invitePlayers)
		{
			// On a match the row is removed, its username leaves GameManagerNew's
			// RestrictedToBeShownAvialable, both objects are destroyed and the method returns at
			// once, so the foreach never continues over a list that has just changed.
			if(go.Equals(pl))
			{
				GameObject temp = players[i].gameObject;
				invitePlayers.Remove(pl);
				GameManagerNew.instance.RestrictedToBeShownAvialable.Remove(players[i].GetPlayerUserName());
				players.Remove(players[i]);
				Destroy(go);
				Destroy(temp);
				GameManagerNew.instance.RefreshLobby();
				return;
			}
			i++;
		}
		// This is reached only when no row matches pl, and the lobby is refreshed in both cases.
		CellGapBetweenPlayers = 0;

		GameManagerNew.instance.RefreshLobby();
	}

	private void UpdateProfile()
	{
		int i = 0;
		
		foreach (GameObject go in invitePlayers) {
			go.GetComponent<InvitePlayerMeta> ().Name.GetComponent<UILabel> ().text = players [i].GetPlayerFullName () != null ? players [i].GetPlayerFullName ().Split (' ') [0] : null;
			go.GetComponent<InvitePlayerMeta>().Dp.GetComponent<UITexture>().mainTexture = players [i].getPlayerFB_DP ();
			go.GetComponent<InvitePlayerMeta>().Trophies.GetComponent<UILabel>().text = (players[i].GetPlayerLevel()).ToString();
			go.GetComponent<InvitePlayerMeta>().Score.GetComponent<UILabel>().text = (players[i].GetPlayerMoney()).ToString();
			i++;
		}
		// Cancelling before re-invoking keeps a single refresh pending.
		CancelInvoke ("UpdateProfile");
		Invoke ("UpdateProfile", 5.0f);
	}
}
