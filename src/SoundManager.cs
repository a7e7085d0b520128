/*
 * Holds the game's sound clips; a click forwards to the shared GameManagerNew.MuteSound.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public AudioClip CallSound;
	public AudioClip RaiseSound;
	public AudioClip RotateBoardSound;
	public AudioClip LooseSound;
	public AudioClip WinSound;
	public AudioClip ChessGameSound;
	public AudioClip PiecePlacementSound;
	public AudioClip CardShuffleSound;
	public AudioClip PieceMoveSound;
	
	public void OnClick () {
		GameManagerNew.instance.MuteSound();
		
	}
	
}
