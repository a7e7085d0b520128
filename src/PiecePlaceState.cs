using UnityEngine;

/// <summary>
/// The piece-placing state: a placement is a piece ("wN") and a square ("g1"), the first two parts
/// of a move of three parts, and is added to the placed pieces. Chess moves and bets come as one
/// part and leave the list as it is.
/// </summary>
public class PiecePlaceState : MonoBehaviour {

	CurrentGame game;

	public void InitState (CurrentGame game) {
		this.game = game;
	}

	public void EvaluateMove (mPlayer player, params object[] move) {
		if (move.Length == 3)
			GameManagerNew.instance.PlayersPlacedPieces += move[0].ToString() + move[1].ToString() + ";";
	}
}
