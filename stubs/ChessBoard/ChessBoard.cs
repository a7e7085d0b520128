// Stand-in for the game's chess board, which is not part of these scripts, written for this project.
// On the Game scene's "Script2": on Start it sets out an object "piece_<square>" for each entry of
// GameManagerNew's PlayersPlacedPieces ("wpe2" is a white pawn on e2: mesh "pawn", material
// "Piece_ash"; black is "Piece_black"), and TakeBackMove("wpe2") sets that piece back on its square.
// No chess rules.
using UnityEngine;

public class ChessBoard : MonoBehaviour
{
	static readonly Dictionary<char, string> Meshes = new Dictionary<char, string>
	{
		['K'] = "king", ['Q'] = "queen", ['R'] = "rook", ['B'] = "bishop", ['N'] = "knight", ['p'] = "pawn",
	};

	void Start()
	{
		foreach (string piece in GameManagerNew.instance.PlayersPlacedPieces.Split(';', StringSplitOptions.RemoveEmptyEntries))
			TakeBackMove(piece);
	}

	/// <summary>Sets the piece (colour, type and square, as "wpe2") on its square.</summary>
	public void TakeBackMove(string piece)
	{
		string name = "piece_" + piece.Substring(2);
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			go = new GameObject(name);
			go.transform.parent = transform;
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
		}
		go.GetComponent<MeshFilter>().mesh.name = Meshes[piece[1]];
		go.GetComponent<MeshRenderer>().material.name = piece[0] == 'w' ? "Piece_ash" : "Piece_black";
	}
}
