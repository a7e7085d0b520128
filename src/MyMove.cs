/*
 * Turns a dash-separated move into short piece codes and keeps them in public fields that later
 * calls read, so MoveManager must run first. MoveManager and CreatePieceAfter each find a piece
 * object named "piece_" plus a square, then code its color, its piece letter and that square.
 * ManageTakeBack and RemoveFromC0_c0positionString use both codes to undo the move.
 */
using UnityEngine;

public class MyMove : Singleton<MyMove> {

	public string MoveDrag;
	public string MoveAt;

	public string PieceBeforeString;
	public GameObject PieceBefore_Gob;
	public string PieceColorBefore ;
	public string PieceNameBefore ;

	public string PieceColorAfter;
	public string PieceNameAfter;
	public GameObject PieceAfter_Gob;
	public string PieceAfterString;

	public GameObject ChessManager;

	public void MoveManager(string move){
		

		// The move must contain a '-': "e2-e4" gives MoveDrag "e2" and MoveAt "e4".
		string[] PiecePosition = move.Split('-');
		
		MoveDrag = PiecePosition [0];                    //To Know Which Piece is Being Dragged.
		MoveAt = PiecePosition [1];

		
		PieceBefore_Gob = GameObject.Find ("piece_" + MoveDrag);
		Debug.Log (PieceBefore_Gob);
		// Keeps the mesh name up to its first space, so "pawn Instance" becomes "pawn".
		PieceNameBefore = PieceBefore_Gob.GetComponent<MeshFilter> ().mesh.name.Split (' ') [0];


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

		
		
		// The material name must contain '_'. Its second segment "ash" gives "w", and any other
		// value gives "b".
		PieceColorBefore = PieceBefore_Gob.GetComponent<MeshRenderer> ().material.name.Split ('_') [1];

		if (PieceNameBefore.Equals ("P")) {
			PieceNameBefore = "p";
		}
		if (PieceColorBefore.Equals ("ash")) {
			PieceColorBefore = "w";
		} else {
			PieceColorBefore="b";
		}
		
		// A white pawn on e2 gives "wpe2".
		PieceBeforeString = PieceColorBefore + PieceNameBefore + MoveDrag;

		Debug.Log (PieceBeforeString);

	}

	public void CreatePieceAfter(){

		PieceAfter_Gob = GameObject.Find ("piece_" + MoveAt);
		// When no piece stands on MoveAt, the After fields keep their earlier values.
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
	public void ManageTakeBack(){
		// Reads the code of the piece on MoveAt before destroying it, then sends the before code
		// to TakeBackMove on the object named Script2.
		CreatePieceAfter ();
		Destroy (PieceAfter_Gob);
		GameObject.Find ("Script2").SendMessage ("TakeBackMove", PieceBeforeString);
	}


	/// <summary>
	/// Keeps the entries other than PieceAfterString in order, each followed by ';', then appends
	/// PieceBeforeString. For example, "wKe1;wpe4;" with after "wpe4" and before "wpe2" gives
	/// "wKe1;wpe2;". If no entry is kept, the null start joins as empty.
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
