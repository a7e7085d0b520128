using UnityEngine;

public class testingDrag : MonoBehaviour {

	/// <summary>
	/// NGUI passes the drag delta, which moves the object by as much.
	/// </summary>
	void OnDrag (Vector2 delta) {
		transform.position += new Vector3(delta.x, delta.y, 0);
	}
}
