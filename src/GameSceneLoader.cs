/*
 * Chooses a screen layout prefab by the display's aspect ratio and instantiates it from Resources
 * at Start.
 */
using UnityEngine;
 using gameDataManager;
 using System;
using Gameplay;

public class GameSceneLoader : MonoBehaviour {
	public string Screen_16_9;
	public string Screen_4_3;
	public string Screen_3_2;
	public string Screen_16_10;
	private GameObject instance;

	
	void Start() {
		
		// Converting to double avoids integer division. For example, 1920x1080 gives 1.78 and
		// loads the 16:9 prefab, 1280x800 gives 1.6 and loads 16:10, 960x640 gives 1.5 and loads
		// 3:2, and 1024x768 gives 1.33 and falls through to 4:3.
		if (Convert.ToDouble(Screen.width)/Convert.ToDouble(Screen.height) >= 1.7) {
			instance = Instantiate (Resources.Load (Screen_16_9, typeof(GameObject))) as GameObject;
		}
		else if(Convert.ToDouble(Screen.width)/Convert.ToDouble(Screen.height) >= 1.55)
		{
			instance = Instantiate (Resources.Load (Screen_16_10, typeof(GameObject))) as GameObject;
		}
		else if(Convert.ToDouble(Screen.width)/Convert.ToDouble(Screen.height) >= 1.5)
		{
			instance = Instantiate (Resources.Load (Screen_3_2, typeof(GameObject))) as GameObject;
		}
		else
		{
			instance = Instantiate(Resources.Load(Screen_4_3, typeof(GameObject))) as GameObject;
		}
	}
}
