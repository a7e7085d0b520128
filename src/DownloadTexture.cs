using UnityEngine;
using System.Collections;

/// <summary>
/// Downloads a picture onto the UITexture of this object.
/// </summary>
public class DownloadTexture : MonoBehaviour {

	public void SetTexture (string url) {
		StartCoroutine(Download(url));
	}

	/// <summary>
	/// Shows the picture that ScreenShotManager wrote under this file name.
	/// </summary>
	public void SetGameEndTexture (string fileName) {
		StartCoroutine(Download(Helpers.formatLocalPersistentUrlToRead(fileName)));
	}

	IEnumerator Download (string url) {
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
			GetComponent<UITexture>().mainTexture = www.texture;
	}
}
