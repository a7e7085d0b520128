/*
 * Drives the end-of-game screen. OnEnable runs first. In online play it offers an ad popup for
 * computer games when an ad is ready, and schedules a screenshot after 5 seconds; in offline play
 * it schedules WatchAd instead. SetWinButton and SetLooseButton pick a panel by play type and
 * mode, then switch to the end camera after 3 seconds. PostOnFacebook reads the saved screenshot
 * back and passes its PNG bytes to GameManagerNew. The sharing callback then shows the result
 * label and closes the loading screen 2 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Gameplay;

public class GameEndManager : MonoBehaviour
{
	public GameObject _PlayOfflineLoosePanel;
	public GameObject _PlayOfflineWinPanel;
	public GameObject _LevelNotifier;
	public GameObject ShowAdButton;
	public GameObject AdCloseButton;
	public UILabel _AdScreenText;
	public GameObject _AskForAdPopup;
	public Camera _GameSceneCamera;
	public ScreenShotManager GameEndCamera;
	public GameObject _GameLastStateImage;
	
	public GameObject WinButton;
	public GameObject LooseButton;
	
	public GameObject WinButtonReal;
	public GameObject LooseButtonReal;
	public GameObject GoToMenuButton;

	public GameObject CameraToDisable;
	public GameObject FacebookButton;
	public GameObject LoadingScreenForSharingOnFB;
	public ScreenShotManager _FbSharingCamera;
	public UILabel _FbImageSharingLabel;
	private byte[] _BytesOfCapturedScreenShot;
	public GameObject _FbImageSharingLoadingIcon;
	private bool hasAskedForAdOnce;
	public void SetLevelNotifier()
	{
		_LevelNotifier.SetActive(true);
	}

	/// <summary>
	/// Offline play shows the offline win panel whatever the mode. Otherwise mode 0 shows
	/// WinButton, and any other mode shows WinButtonReal plus the menu button.
	/// </summary>
	public void SetWinButton(int mode)
	{
		if(GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.PlayOffline))
		{
			_PlayOfflineWinPanel.SetActive(true);
			FacebookButton.SetActive(false);
		}
		else if(mode == 0)
			WinButton.SetActive(true);
		else
		{
			WinButtonReal.SetActive(true);
			// Inside this branch the play type is already known not to be offline, so this check
			// always passes.
			if(!GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.PlayOffline))
			{
				GoToMenuButton.SetActive(true);
			}
		}
		// Invoke looks up the method by its name string, so renaming SetCamera would silently stop
		// this call.
		Invoke("SetCamera", 3f);
	}

	public void SetLooseButton(int mode)
	{
		if(GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.PlayOffline))
			_PlayOfflineLoosePanel.SetActive(true);
		else if(mode == 0)
			LooseButton.SetActive(true);
		else
		{
			LooseButtonReal.SetActive(true);
			if(!GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.PlayOffline))
			{
				Debug.LogError("coming where ite should not come");
				GoToMenuButton.SetActive(true);
			}
		}
		FacebookButton.SetActive(false);
		Invoke("SetCamera", 3f);
	}

	private  void SetCamera()
	{
		GameEndCamera.gameObject.SetActive(true);
		// Lowering the game camera's depth to -1 makes it render before the end camera, so the end
		// screen draws on top.
		CameraToDisable.GetComponent<Camera>().depth = -1;
	}

	public void SetMenuButton()
	{
		_GameLastStateImage.SetActive(false);
	}

	void OnEnable()
	{
		if(!GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.PlayOffline))
		{
			if(UnityAdsHelper.IsReady() && GameManagerNew.instance._currentGamePlayType.Equals(GameManagerNew.GamePlayType.Computer))
			{
				_AskForAdPopup.SetActive(true);
			}
			// The string must match the method's spelling exactly for Invoke to find it.
			Invoke("CaputreScreenShotForFacebook", 5f);
		}
		else
			Invoke("WatchAd", 5f);
	}

	private void CaputreScreenShotForFacebook()
	{
		_FbSharingCamera.gameObject.SetActive(true);
		FacebookButton.GetComponent<BoxCollider>().enabled = true;
		// ShareImageOnFB later reads back this same file name from the persistent data path.
		Application.CaptureScreenshot("PicForFB.png");
	}
	

	public void PostOnFacebook()
	{
		FacebookButton.SetActive(false);
		LoadingScreenForSharingOnFB.SetActive(true);
		StartCoroutine (ShareImageOnFB ());
	}

	IEnumerator ShareImageOnFB()
	{
		// The wait leaves time for the screenshot file to be written before it is read.
		yield return new WaitForSeconds(10);
		string dbFilePath = Helpers.formatLocalPersistentUrlToRead("PicForFB.png");
		WWW www = new WWW(dbFilePath);
		yield return www;
		// On error the field keeps its earlier value, which is null on a first run, and that value
		// is still passed to the share call below.
		if (www.error == null) 
		{
			_BytesOfCapturedScreenShot = www.texture.EncodeToPNG();
		} 
		else 
		{
			Debug.Log ("ERROR: " + www.error);
		}
		
		yield return new WaitForSeconds(3);
		GameManagerNew.instance.ShareScreenShotOnFacebook(_BytesOfCapturedScreenShot, ScreenShotSharingResult);
	}

	void ScreenShotSharingResult()
	{
		_FbImageSharingLoadingIcon.SetActive(false);
		_FbImageSharingLabel.gameObject.SetActive(true);
		// The result label stays visible for 2 seconds before the loading screen closes.
		Invoke("DisableFbSharingLoadingScreen", 2f);
	}

	void DisableFbSharingLoadingScreen()
	{
		LoadingScreenForSharingOnFB.SetActive(false);
	}

	public void WatchAd()
	{
		// The log entry includes the platform name, for example "AdShownByUser(Android)".
		GameManagerNew.instance.LogScreenController("AdShownByUser("+Application.platform+")");
		_AskForAdPopup.SetActive(false);
		// If no ad is ready, the popup is still closed and nothing else happens.
		if(UnityAdsHelper.IsReady())
		{
			UnityAdsHelper.ShowAd(null);
		}
	}

	public void GoToMainMenu()
	{
		GameObject.Find("GameScene").GetComponent<GameSceneManager>().GoToMainMenu();
	}

	public void CloseAdPopup()
	{
		GameManagerNew.instance.LogScreenController("AdShowRejectedByUser("+Application.platform+")");
		_AskForAdPopup.SetActive(false);
	}
}
