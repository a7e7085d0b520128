using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rooms list: one row per room, cloned from the template row, 100 units apart.
/// </summary>
public class addDynamically : MonoBehaviour {

	public GameObject RoomPrefab;
	private int CellGapBetweenRooms = 0;
	private List<GameObject> rooms = new List<GameObject>();

	void Start () {
		if(RoomPrefab.activeSelf) RoomPrefab.SetActive(false);
	}

	/// <summary>
	/// A row per player: the room is named after the player, and shows the first name and the stake.
	/// </summary>
	public void CreateDynamicDummyRooms (string[] players, string stake) {
		foreach (string player in players) {
			Vector3 tmpPos = this.RoomPrefab.transform.localPosition;
			tmpPos.y = tmpPos.y - CellGapBetweenRooms;

			GameObject go = Instantiate (RoomPrefab) as GameObject;
			go.transform.parent = RoomPrefab.transform.parent;
			go.transform.localPosition = tmpPos;
			go.transform.localScale = RoomPrefab.transform.localScale;

			RoomMeta room = go.GetComponent<RoomMeta>();
			room.RoomID = player;
			room.RoomName.text = player.Split('_')[0];
			room.Stake.text = stake;
			go.name = player;
			go.SetActive(true);

			CellGapBetweenRooms += 100;
			rooms.Add(go);
		}
	}

	public void DeleteAllRooms () {
		foreach (GameObject go in rooms)
			Destroy(go);
		rooms.Clear();
		CellGapBetweenRooms = 0;
	}

	public List<GameObject> GetRoomsList () {
		return rooms;
	}
}
