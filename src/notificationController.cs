/*
 * Drives the piece-conversion choice panel and the notification screen. Two sets of four cards,
 * board and in-app, have their colliders switched on when the offered piece strings match. The
 * Disable methods switch off every collider of their set, and the Populate methods only switch
 * colliders on, so callers clear a set before filling it. Update closes the notification screen on
 * any left click and shows the game panel again.
 */
using UnityEngine;
using System.Collections.Generic;
public class notificationController : MonoBehaviour {
	public GameObject NotificationScreen;
	public GameObject ConvertPawnPanel;
	public GameObject QueenCard;
	public GameObject BishopCard;
	public GameObject RookCard;
	public GameObject KnightCard;
	public GameObject InAppCardConvertQueen;
	public GameObject InAppCardConvertBishop;
	public GameObject InAppCardConvertRook;
	public GameObject InAppCardConvertKnight;

	public void SetPlayerMessage(string message)
	{
		
		ConvertPawnPanel.SetActive(true);
		// Found by name on every call, so the object must be active in the scene.
		GameObject.Find("PlayerMoveMessageMessage/").GetComponentInChildren<UILabel>().text=message;
	}


	public void DisableAllColliders()
	{
		
		QueenCard.GetComponent<BoxCollider> ().enabled = false;
		BishopCard.GetComponent<BoxCollider> ().enabled = false;
		RookCard.GetComponent<BoxCollider> ().enabled = false;
		KnightCard.GetComponent<BoxCollider> ().enabled = false;
		
	}


	/// <summary>
	/// A string matches when it contains the prefix followed by a piece letter. For example, with
	/// prefix "W", "WQ1" contains "WQ" and enables the queen card. In the else-if chain, each
	/// string can enable only one card.
	/// </summary>
	public void PopulatePawnConversionOptionPanel(List<string> AvailablePieces,string pieceToBeShown)
	{
		

		foreach(string str in AvailablePieces)
		{
			if(str.Contains(pieceToBeShown+"Q"))
			{
				
				QueenCard.GetComponent<BoxCollider> ().enabled = true;
			}
			else if(str.Contains(pieceToBeShown+"B"))
			{
				
				BishopCard.GetComponent<BoxCollider> ().enabled = true;
			}
			else if(str.Contains(pieceToBeShown+"R"))
			{
				
				RookCard.GetComponent<BoxCollider> ().enabled = true;
			}
			else if(str.Contains(pieceToBeShown+"N"))
			{
				
				KnightCard.GetComponent<BoxCollider> ().enabled = true;
			}
		}

	}
	
			
		
	

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			// Any left click anywhere dismisses the notification once it is shown.
			if(NotificationScreen.activeSelf)
			{
				GameObject.Find("GameScene").GetComponent<GameSceneManager>().GamePanel.SetActive (true);
				NotificationScreen.SetActive(false);
			}
		
		}

	}

	
	/// <summary>
	/// Each matched card is also renamed to the matching string, so the card's name holds the exact
	/// piece entry. A later string for the same piece replaces that name.
	/// </summary>
	public void PopulatePieceConversionOptionPanelInApp(List<string> AvailablePieces, string pieceToBeShown)
	{
		
		
		foreach(string str in AvailablePieces)
		{
			if(str.Contains(pieceToBeShown+"Q"))
			{
				InAppCardConvertQueen.name=str;
				InAppCardConvertQueen.GetComponent<BoxCollider> ().enabled = true;
			}
			else if(str.Contains(pieceToBeShown+"B"))
			{
				InAppCardConvertBishop.name=str;
				InAppCardConvertBishop.GetComponent<BoxCollider> ().enabled = true;
			}
			else if(str.Contains(pieceToBeShown+"R"))
			{
				InAppCardConvertRook.name=str;
				InAppCardConvertRook.GetComponent<BoxCollider> ().enabled = true;
			}
			else if(str.Contains(pieceToBeShown+"N"))
			{
				InAppCardConvertKnight.name=str;
				InAppCardConvertKnight.GetComponent<BoxCollider> ().enabled = true;
			}
		}
	}

	public void DisableAllCollidersInApp()
	{
		
		InAppCardConvertKnight.GetComponent<BoxCollider> ().enabled = false;
		InAppCardConvertBishop.GetComponent<BoxCollider> ().enabled = false;
		InAppCardConvertQueen.GetComponent<BoxCollider> ().enabled = false;
		InAppCardConvertRook.GetComponent<BoxCollider> ().enabled = false;

	}
}
