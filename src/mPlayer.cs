/*
 * Keeps one player's values on a Unity component behind paired setters and getters that store and
 * return them without checks. Three public counters only go up, by one per Add call. The full name
 * and the picture can also come from Facebook results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// One player's data: username, full name, money, golds, trophies (level), picture, seat number
/// and the extras bought in the cart.
/// </summary>
public class mPlayer : MonoBehaviour {

	public int PlayerNumber;
	/// <summary>
	/// These start at 0 and only the Add methods below change them, each by one; nothing here
	/// lowers or caps them.
	/// </summary>
	public int ExtraTakebacks;
	public int ExtraTime;
	public int ExtraPieceConversions;

	private string username = string.Empty;
	private string fullName;
	/// <summary>
	/// Money, golds and level are written by the SetChoker methods and read back by the GetPlayer
	/// methods.
	/// </summary>
	private double money;
	private int golds;
	private int level;
	private Texture fbDP;

	public void SetPlayerUsername (string username) {
		this.username = username;
	}

	public string GetPlayerUserName () {
		return username;
	}

	public void SetPlayerFullName (string fullName) {
		this.fullName = fullName;
	}

	public string GetPlayerFullName () {
		return fullName;
	}

	public void SetChokerMoney (double money) {
		this.money = money;
	}

	public double GetPlayerMoney () {
		return money;
	}

	public void SetChokerGolds (int golds) {
		this.golds = golds;
	}

	public int GetPlayerGolds () {
		return golds;
	}

	public void SetChokerLevel (int level) {
		this.level = level;
	}

	public int GetPlayerLevel () {
		return level;
	}

	public void SetPlayerDp (Texture dp) {
		fbDP = dp;
	}

	public Texture getPlayerFB_DP () {
		return fbDP;
	}

	public void AddTakeback () {
		ExtraTakebacks++;
	}

	public void AddExtraTime () {
		ExtraTime++;
	}

	public void AddExtraPieceConversion () {
		ExtraPieceConversions++;
	}

	public void FullNameCallback (FBResult result) {
		// On a failed request the full name is left as it was; otherwise the text must be a JSON
		// object with a name entry.
		if (!string.IsNullOrEmpty(result.Error))
			return;
		Dictionary<string, object> dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		SetPlayerFullName(dict["name"].ToString());
	}

	public IEnumerator getFacebookImagePlayer () {
		// GameManagerNew.instance must be set; its Facebook helper gets this player, and its
		// enumerator is returned as is.
		return GameManagerNew.instance.FbManager.getFacebookImagePlayer(this);
	}
}
