using UnityEngine;

/// <summary>
/// Gives the live component of type T in the scene, found on first use and found again once the
/// one it held has been destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T _instance;

	public static T instance {
		get {
			if (_instance == null)
				_instance = (T)FindObjectOfType(typeof(T));
			return _instance;
		}
	}
}
