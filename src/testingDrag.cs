using UnityEngine;

public class testingDrag : MonoBehaviour {

	/// <summary>
	/// NGUI passes the drag delta, which is used here as an absolute position.
	/// </summary>
	void OnDrag (Vector2 delta) {
		transform.position = new Vector3(delta.x, delta.y, transform.position.z);
	}
}
