/*
 * Plain data record for one room: its id, name, owner and count of joined players.
 */
using UnityEngine;

public class PlayerRoom  {
	public string roomID;
	public string roomName;
	public string roomOwner;
	public int totalJoinedPlayers;

}
