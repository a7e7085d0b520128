/*
 * Draws a 100-pixel GUI button at the top-left corner; clicking it opens a fixed share link
 * through the platform.
 */
using UnityEngine;

public class testIosUrlBld : MonoBehaviour {

	void Start () {
	}
	
	void OnGUI () {

		if( GUI.Button(new Rect(10, 10, 100, 100), "open")){
			
			Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=http%3a%2f%2fwww.sharedimages.example%2fwp-content%2fuploads%2f2015%2f01%2f3249b55a671781f0808555369bff1fb4_sproimg.jpg");
		}
	

	}
}
