/*
 * Unity component holding minutes and seconds; AddMinutes raises minutes only, never carrying into
 * seconds.
 */
using UnityEngine;

public class YouPlayerDetailMeta : MonoBehaviour {

	public int seconds;
	public int minutes;

	public void AddMinutes (int minutes) {
		this.minutes += minutes;
	}
}
