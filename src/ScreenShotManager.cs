/*
 * Captures this object's camera into a fixed-size PNG once per activation. OnEnable or
 * TakeHiResShot raises a flag. The next LateUpdate renders the camera into a render texture, reads
 * it back and writes the file under an editor or persistent path. It then passes the file name to
 * dt, clears the flag and deactivates the object.
 */
using UnityEngine;
using System;

public class ScreenShotManager : MonoBehaviour {
	public int resWidth = 255; 
	public int resHeight = 330;
	public byte[] bytes;
	public DownloadTexture dt;
	private bool takeHiResShot = false;
	
	void OnEnable () {
		this.takeHiResShot = true ;
	}
	
	public static string ScreenShotName(int width, int height) {
	    return string.Format("{0}/screen_{1}x{2}_{3}.png", 
	                         Application.dataPath, 
	                         width, height, 
	                         System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}
	
	public void TakeHiResShot() {
		takeHiResShot = true;
	}
	
	void LateUpdate() {
		if (this.takeHiResShot) {
			RenderTexture rt = new RenderTexture(this.resWidth, this.resHeight, 24);
			camera.targetTexture = rt;
			Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.ARGB32, false);
			camera.Render();
			// ReadPixels reads from the active render target, so rt must be made active first.
			// Both targets are reset afterwards so the camera draws to the screen again.
			RenderTexture.active = rt;
			screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
			camera.targetTexture = null;
			RenderTexture.active = null;
			GameObject.Destroy(rt);
			bytes = screenShot.EncodeToPNG();
			GameObject.Destroy(screenShot);
			string targetFile = "GameLastState" + gameObject.name + ".png";						
			string filename = GetStreamingAssetPath(targetFile);
			System.IO.File.WriteAllBytes(filename, bytes);
			this.dt.SetGameEndTexture (targetFile);
			this.takeHiResShot = false;
			gameObject.SetActive (false);
		}
	}
	
	public string GetStreamingAssetPath(string filename){
		string path;
		if (Application.isEditor){
			path = Helpers.formatLocalUrlToWrite(filename);
		}else{
			path = Helpers.formatLocalPersistentUrlToWrite(filename);
		}
		return path;
	}	
}
