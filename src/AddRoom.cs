/*
 * At startup, creates one copy of the room template 20 units above it, matching its scale and
 * placed under this object.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

/// <summary>
/// Adds rooms dynamically in a list of rooms.
/// </summary>

public class AddRoom : MonoBehaviour
{
	public GameObject RoomPrefab;

	void Start ()
	{
		GameObject r = Instantiate (RoomPrefab, new Vector3 (RoomPrefab.transform.localPosition.x, RoomPrefab.transform.localPosition.y + 20, RoomPrefab.transform.localPosition.z), Quaternion.identity) as GameObject;
		r.transform.localScale = RoomPrefab.transform.localScale;
		r.transform.parent = gameObject.transform;
	}
	
	void Update ()
	{
	
	}
}
