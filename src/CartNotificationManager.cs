/*
 * Puts the given message into the cart notification's label text.
 */
using UnityEngine;

public class CartNotificationManager : MonoBehaviour {

	public UILabel Notification;

	public void SetNotificatoin (string message) {
		Notification.text = message;
	}
}
