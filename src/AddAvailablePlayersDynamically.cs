/*
 * Builds and refreshes the lobby list of other players as clones of a hidden template row, each
 * placed 100 units below the previous one. A row and its mPlayer sit at the same index in
 * availablePlayers and players, so UpdateProfile and DestroyAvailablePlayers pair them by
 * position. Start registers this component with GameManagerNew and starts a refresh every five
 * seconds that fills names, pictures, money and levels, while creating a row sets only its
 * username.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class AddAvailablePlayersDynamically : MonoBehaviour {

	public GameObject AvailablePlayerPrefab;
	public GameObject GameManagerObject;
	private int CellGapBetweenPlayers = 0;
	private string dummyUserName;
	public ArrayList availablePlayers = new ArrayList();
	List<mPlayer> players = new List<mPlayer>();

	// Use this for initialization
	public void Start () {
		GameManagerNew.instance.AvailablePlayersReference = this;

		// The template stays hidden so only the clones appear, and each clone is activated
		// explicitly.
		if(AvailablePlayerPrefab.activeSelf) AvailablePlayerPrefab.SetActive(false);

		InvokeRepeating ("UpdateProfile", 5.0f, 5.0f);
	}

	public void CreateAvailablePlayersDynamically(mPlayer pl)
	{
		// The local player is matched by username and skipped, so it never gets a row of its own.
		if (!GameManagerNew.instance._playerController._playerScript.GetPlayerUserName ().Equals (pl.GetPlayerUserName ()))
		{
			Vector3 tmpPos = this.AvailablePlayerPrefab.transform.localPosition;
			tmpPos.y = tmpPos.y - CellGapBetweenPlayers;

			GameObject go = Instantiate (AvailablePlayerPrefab) as GameObject;
			go.transform.parent = AvailablePlayerPrefab.transform.parent;
			go.transform.localPosition = tmpPos;
			go.transform.localScale = AvailablePlayerPrefab.transform.localScale;


			go.GetComponent<AvailablePlayerMeta>().Username.GetComponent<UILabel>().text = pl.GetPlayerUserName ();
			go.GetComponent<AvailablePlayerMeta>().Score.GetComponent<UILabel>().text = string.Empty;
			go.gameObject.name = pl.GetPlayerUserName();

			go.SetActive(true);

			// Rows whose username contains _Dummy download their picture from the data server URL
			// followed by the username, and other rows get theirs in UpdateProfile.
			if (pl.GetPlayerUserName ().Contains ("_Dummy")) {

				go.GetComponent<AvailablePlayerMeta>().DP.GetComponent<DownloadTexture>().SetTexture(GameManagerNew.instance.DataServerURL+pl.GetPlayerUserName());
			}

			CellGapBetweenPlayers += 100;
			players.Add (pl);
			availablePlayers.Add (go);
		}
	}

	public void DestroyAvailablePlayers()
	{
		int i = 0;
		Debug.Log("destroying players");
		foreach (GameObject go in availablePlayers)
		{
			// The shared index destroys both the mPlayer's own GameObject and the row built for
			// it.
			Destroy(players[i++].gameObject);
			Destroy(go);
		}
		players.Clear();
		availablePlayers.Clear ();
		// Resetting the gap makes the next created row start again at the template's position.
		CellGapBetweenPlayers = 0;
	}

	private void UpdateProfile()
	{
		int i = 0;
		
		foreach (GameObject go in availablePlayers) {
			go.GetComponent<AvailablePlayerMeta> ().Name.GetComponent<UILabel> ().text = players [i].GetPlayerFullName () != null ? players [i].GetPlayerFullName ().Split (' ') [0] : null;

			if (players[i].GetPlayerUserName ().Contains ("_Dummy") == false) {
				go.GetComponent<AvailablePlayerMeta>().DP.GetComponent<UITexture>().mainTexture = players [i].getPlayerFB_DP ();
			}

			ShowCurrencyInCommaSeparatedFormat (go.GetComponent<AvailablePlayerMeta> ().Score.GetComponent<UILabel> (), players [i]);

			go.GetComponent<AvailablePlayerMeta>().Trophies.GetComponent<UILabel>().text = (players[i].GetPlayerLevel()).ToString();

			i++;
		}

	}

	/// <summary>
	/// Abbreviates money to one decimal by size, so 25000 gives 25.0K, 1500000 gives 1.5M and
	/// 2000000000 gives 2.0B, and a value below 10000 is shown whole with group separators, such as
	/// 9,999.
	/// </summary>
	public void ShowCurrencyInCommaSeparatedFormat(UILabel Score , mPlayer _player)
	{
		if (_player.GetPlayerMoney () >= 10000 && _player.GetPlayerMoney () < 1000000) {
			double temp = (_player.GetPlayerMoney ()) / 1000.0;
			
			Score.text = String.Format ("{0:n1}", temp) + "K";
		}
		else if (_player.GetPlayerMoney () >= 1000000 && _player.GetPlayerMoney () < 1000000000) {
			
			double temp = _player.GetPlayerMoney () / 1000000.0;
			Score.text = String.Format ("{0:n1}", temp) + "M";
		}
		else if (_player.GetPlayerMoney () >= 1000000000) {
			double temp = _player.GetPlayerMoney () / (1000000000.0);
			Score.text = String.Format ("{0:n1}", temp) + "B";
		}
		else
		{
			Score.text = String.Format("{0:n0}", _player.GetPlayerMoney());
		}
	}
}
