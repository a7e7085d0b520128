using UnityEngine;

/// <summary>
/// The game being played; its state evaluates the opponent's moves.
/// </summary>
public class CurrentGame : MonoBehaviour {

	public CurrentGame currentGame;
	public PiecePlaceState currentState;

	public virtual void StartGame () {
		currentGame = this;
		GameObject handler_PiecePlaceState = new GameObject();
		currentState = handler_PiecePlaceState.AddComponent<PiecePlaceState>();
		currentState.InitState(currentGame);
	}

	public virtual void GetOpponentMove (params object[] move) {
		currentState.EvaluateMove(GameManagerNew.instance.OpponentChokerPlayer._playerScript, move);
	}
}
