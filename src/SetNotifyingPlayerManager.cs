/*
 * Shows an incoming invitation with the sender's picture, name and score alongside a seconds
 * countdown. The panel hides itself when the acceptance time runs out.
 */
using UnityEngine;

public class SetNotifyingPlayerManager : MonoBehaviour {

	public GameObject Dp;
	public UILabel Name;
	public UILabel Score;
	public UILabel Timer;
	public int TimeToAcceptInvitation = 16; //Beware, drops a second while displaying
	private int secondsElapsed;
	private int totalSecondsToDisplayNotification;
	// Use this for initialization
	void Start () {
		secondsElapsed = TimeToAcceptInvitation;
		totalSecondsToDisplayNotification = TimeToAcceptInvitation;
	}
	
	public void SetNotifyingPlayerPanel (AvailablePlayerMeta pl) {
		
		this.gameObject.SetActive(true);
		// Clears the timers from an earlier invitation, so a new one restarts the countdown
		// instead of running a second one.
		CancelInvoke();
		this.secondsElapsed = TimeToAcceptInvitation;
		this.Timer.text = TimeToAcceptInvitation.ToString();
		Dp.GetComponent<UITexture>().mainTexture = pl.DP.GetComponent<UITexture>().mainTexture;
		Name.text = pl.Name.GetComponent<UILabel>().text;
		Score.text = pl.Score.GetComponent<UILabel>().text;
		InvokeRepeating("TimeController", 1f, 1f);
		Invoke ("CancelInvitation", TimeToAcceptInvitation);
		
	}
	
	void TimeController () {
		// Post-decrement shows the current value and then counts down. With 16, the first tick
		// shows 16 again and the sixteenth tick shows 1.
		this.Timer.text = (secondsElapsed--).ToString();
		if (this.secondsElapsed < 0) {
			CancelInvoke("TimeController");
		}
	}
	
	public void CancelInvitation () {
		// Acts only while the panel is shown, and also hides the lobby's invite display.
		if (this.gameObject.activeSelf) {
			GameObject.Find("PlayerOptionScene").GetComponent<PlayerOptionSceenManager>().InviteFriendDisplay.SetActive (false);
			this.gameObject.SetActive (false);
		}
	}
}
