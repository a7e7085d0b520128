/*
 * On Awake, picks one of four aspect-specific layouts from the screen's width-to-height ratio and
 * activates the matching one.
 */
using UnityEngine;

public class ScreenSelector : MonoBehaviour {
	public GameObject Aspect16Ratio10;
	public GameObject Aspect16Ratio9;
	public GameObject Aspect4Ratio3;
	public GameObject Aspect3Ratio2;
	
	void Awake() {
		// Dividing by a double avoids integer division. For example, 1024x768 gives 1.333 (4:3)
		// and 1280x800 gives 1.6 (16:10). 1920x1080 gives 1.778, and it falls to the final branch,
		// as do ratios under 1.30.
		double aspect = Screen.width / System.Convert.ToDouble(Screen.height);
		print (aspect);
		if (aspect >= 1.30 && aspect <= 1.35) {
			Debug.Log ("4:3");
			Aspect4Ratio3.SetActive(true);
			Destroy(Aspect16Ratio10);
			Destroy(Aspect16Ratio9);
			Destroy(Aspect3Ratio2);
		} else if (aspect > 1.35 && aspect <= 1.55) {
			Debug.Log ("3:2");
			Aspect3Ratio2.SetActive(true);
			Destroy(Aspect16Ratio10);
			Destroy(Aspect16Ratio9);
			Destroy(Aspect4Ratio3);
		} else if (aspect > 1.55 && aspect <= 1.65) {
			Debug.Log ("16:10");
			Aspect16Ratio10.SetActive(true);
		} else {
			Debug.Log ("16:9");
			Aspect16Ratio9.SetActive(true);
			Destroy(Aspect16Ratio10);
			Destroy(Aspect4Ratio3);
			Destroy(Aspect3Ratio2);
		}
		
	}
}
