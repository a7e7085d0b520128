using UnityEngine;

/// <summary>
/// One row of the rooms list.
/// </summary>
public class RoomMeta : MonoBehaviour {
	public string RoomID;
	public UILabel RoomName;
	public UILabel Stake;
	public UILabel JoinedUsers;

	public void SetRoom (int joinedUsers) {
		this.JoinedUsers.text = joinedUsers + "/2";
	}
}
