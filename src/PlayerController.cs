using UnityEngine;

public class PlayerController : MonoBehaviour {

	public mPlayer _playerScript;

	/// <summary>
	/// Points _playerScript at the player on this object, adding one when there is none.
	/// </summary>
	public void ChangeRole () {
		_playerScript = GetComponent<mPlayer>();
		if (_playerScript == null)
			_playerScript = gameObject.AddComponent<_ChokerPlayer>();
	}
}
