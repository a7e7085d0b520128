/*
 * Runs the same move-to-code logic as MyMove in its own singleton, so its fields track a separate
 * move. MoveManager must run before CreatePieceAfter, ManageTakeBack or
 * RemoveFromC0_c0positionString, because each of them reads MoveAt or PieceBeforeString, which
 * MoveManager sets.
 */
using UnityEngine;

public class OpponentMove : Singleton<OpponentMove> {

	public string MoveDrag;
	public string MoveAt;
	
	public string PieceBeforeString;
	public GameObject PieceBefore_Gob;
	public string PieceColorBefore;
	public string PieceNameBefore;

	public string PieceColorAfter;
	public string PieceNameAfter;
	public GameObject PieceAfter_Gob;
	public string PieceAfterString;

	public GameObject ChessManager;

	public void MoveManager(string move){

		
		// The move must contain a '-': "d7-d5" gives MoveDrag "d7" and MoveAt "d5". Any text after
		// a second '-' is ignored.
		string[] PiecePosition = move.Split('-');

		MoveDrag = PiecePosition [0];                    //To Know Which Piece is Being Dragged.
		MoveAt = PiecePosition [1];


		PieceBefore_Gob = GameObject.Find ("piece_" + MoveDrag);
		Debug.Log (PieceBefore_Gob);
		// Takes the mesh name before its first space, so "queen Instance" becomes "queen" and then
		// "Q" in the switch below.
		PieceNameBefore = PieceBefore_Gob.GetComponent<MeshFilter> ().mesh.name.Split (' ') [0];

		// Names other than these six pass through unchanged.
		switch (PieceNameBefore){
		case "king":
			PieceNameBefore="K";
			break;
			
		case "knight":
			PieceNameBefore="N";
			break;
		case "queen":
			PieceNameBefore="Q";
			break;
		case "rook":
			
			PieceNameBefore="R";
			break;
		case "pawn":
			PieceNameBefore="p";
			break;
		case "bishop":
			PieceNameBefore="B";
			break;
		}
		
		
		// Uses the second '_' segment of the material name: "ash" means white ("w"), and every
		// other value means black ("b").
		PieceColorBefore = PieceBefore_Gob.GetComponent<MeshRenderer> ().material.name.Split ('_') [1];
		
		if (PieceNameBefore.Equals ("P")) {
			PieceNameBefore = "p";
		}
		if (PieceColorBefore.Equals ("ash")) {
			PieceColorBefore = "w";
		} else {
			PieceColorBefore="b";
		}
		
		// A black queen on d8 gives "bQd8".
		PieceBeforeString = PieceColorBefore + PieceNameBefore + MoveDrag;
		
		Debug.Log (PieceBeforeString);
		
	}
	
	public void CreatePieceAfter(){
		
		PieceAfter_Gob = GameObject.Find ("piece_" + MoveAt);
		// Leaves PieceAfterString unchanged when no piece is on MoveAt. A null PieceAfterString
		// then matches no entry in RemoveFromC0_c0positionString.
		if (PieceAfter_Gob != null) {
			PieceNameAfter = PieceAfter_Gob.GetComponent<MeshFilter> ().mesh.name.Split (' ') [0];
			
			switch (PieceNameAfter){
			case "king":
				PieceNameAfter="K";
				break;
				
			case "knight":
				PieceNameAfter="N";
				break;
			case "queen":
				PieceNameAfter="Q";
				break;
			case "rook":
				
				PieceNameAfter="R";
				break;
			case "pawn":
				PieceNameAfter="p";
				break;
			case "bishop":
				PieceNameAfter="B";
				break;
			}
			
			PieceColorAfter = PieceAfter_Gob.GetComponent<MeshRenderer> ().material.name.Split ('_') [1];
			if (PieceColorAfter.Equals ("ash")) {
				PieceColorAfter = "w";
			} else {
				PieceColorAfter="b";
			}
			
			PieceAfterString = PieceColorAfter + PieceNameAfter + MoveAt;
			
			Debug.Log (PieceAfterString);
			
		}
		
	}

	/// <summary>
	/// CreatePieceAfter must run before Destroy so that the code of the piece on MoveAt is captured
	/// while that piece still exists.
	/// </summary>
	public void ManageTakeBack(){
		CreatePieceAfter ();
		Destroy (PieceAfter_Gob);
		GameObject.Find ("Script2").SendMessage ("TakeBackMove", PieceBeforeString);
	}
	/// <summary>
	/// Rebuilds the list without any PieceAfterString entry and appends PieceBeforeString. For
	/// example, "bKe8;bQd5;" with after "bQd5" and before "bQd8" becomes "bKe8;bQd8;". Empty pieces
	/// from a trailing ';' are skipped, and every duplicate of PieceAfterString is dropped.
	/// </summary>
	public void RemoveFromC0_c0positionString(ref string Pieces_String){
		
		string FinalPieceArrangement=null;
		string[] SplitEachPiece = Pieces_String.Split(';');
		
		bool flag = true;
		
		foreach(string SingleSplit in SplitEachPiece){
			
			
			if(SingleSplit != null && SingleSplit != string.Empty && !SingleSplit.Equals(PieceAfterString)){
				
				if(flag){
					FinalPieceArrangement = SingleSplit + ";";
					
					flag = false;
				}else{
					
					FinalPieceArrangement = FinalPieceArrangement + SingleSplit + ";";
				}
				
			}
			
			
		}
		
		FinalPieceArrangement = FinalPieceArrangement + PieceBeforeString + ";";
		
		Pieces_String = FinalPieceArrangement;
		
	}
}
