/*
 * Game mode for watching two other players. StartGame takes both players from GameManagerNew, sets
 * up the spectator screen, registers itself as currentGame and creates the piece placement state.
 * Each incoming move is then passed to that state as Player1's move.
 */
using UnityEngine;

public class SpectatorMode : CurrentGame {
	
	mPlayer Player1;
	mPlayer Player2;
	
	public override void StartGame() {
		this.Player1 = GameManagerNew.instance.SpecPlayer1.GetComponent<_ChokerPlayer>();
		this.Player2 = GameManagerNew.instance.SpecPlayer2.GetComponent<_ChokerPlayer>();	
		GameObject.Find("GameScene").GetComponent<GameSceneManager>().SetSpectatorScreen(this.Player1, this.Player2, GameManagerNew.instance.RoomDataForSpectator);
		// Must be set before WaitAndLoadScreen, which hands currentGame to the new state.
		currentGame = this;
		WaitAndLoadScreen();
	}
	
	void WaitAndLoadScreen() {
		GameObject handler_PiecePlaceState = new GameObject();
		handler_PiecePlaceState.AddComponent("PiecePlaceState");
		currentState = handler_PiecePlaceState.GetComponent<PiecePlaceState>();
		currentState.InitState(currentGame);
	}
	
	public override void GetOpponentMove (params object[] move) {
		
		// Expects at least two move entries; fewer makes this line throw.
		print ("coming good in spectator get opp move: " + move[0].ToString() + " " + move[1].ToString());
		currentState.EvaluateMove(this.Player1, move);
	}
	
	public delegate void myDelegate();

}
