/*
 * Shows the bound player's name, picture, money, golds and level on UI labels and a texture.
 * SetPlayerData stores an mPlayer, and Start schedules a refresh that copies that player's values
 * onto the widgets. Until a player is set, the refresh does nothing. The setters that take a
 * ChokerPlayer write one widget at once, but the next refresh overwrites it with the bound
 * player's value.
 */
using UnityEngine;

public class PlayerDetailMeta : MonoBehaviour {
	
	public UILabel Name;
	public UITexture DP;
	public UILabel Score;
	public UILabel Golds;
	public UILabel Trophy;
	public mPlayer Player;

	public void SetPlayerData (mPlayer player) {
		Player = player;
	}

	private void KeepUpdatingPlayerData () {
		if (Player != null) {
			Trophy.text = Player.GetPlayerLevel().ToString();
			ShowCurrencyInCommaSeparatedFormat();
			Golds.text = Player.GetPlayerGolds().ToString();
			DP.mainTexture = Player.getPlayerFB_DP();
			Name.text = Player.GetPlayerFullName();
		}
	}

	// Use this for initialization
	void Start () {
		// The first refresh runs one second after Start and then every five seconds. The method is
		// looked up by its name string, so renaming KeepUpdatingPlayerData silently stops the
		// updates.
		InvokeRepeating ("KeepUpdatingPlayerData", 1f, 5f);
	}
	
	public void SetScore (ChokerPlayer chokerPlayer) {
		this.Score.GetComponent<UILabel>().text = chokerPlayer.GetPlayerMoney().ToString();
	}
	
	public void SetGolds (ChokerPlayer chokerPlayer) {
		this.Golds.GetComponent<UILabel>().text = chokerPlayer.GetPlayerGolds().ToString();
	}
	
	public void SetLevel (ChokerPlayer chokerPlayer) {
		
	}
	
	public void SetDP (ChokerPlayer chokerPlayer) {
		this.DP.GetComponent<UITexture>().mainTexture = chokerPlayer.getPlayerFB_DP();
	}
	
	public void SetName (ChokerPlayer chokerPlayer) {
		this.Name.GetComponent<UILabel>().text = chokerPlayer.GetPlayerFullName();
	}
	
	public void ShowCurrencyInCommaSeparatedFormat () {
		// Money from 10,000 up to under 1,000,000 is shown in thousands with one decimal, e.g.
		// 25,000 gives 25.0K. In the next range, 3,000,000 gives 3.0M. Anything below 10,000 is
		// shown whole with group separators, e.g. 9,500 gives 9,500.
		if (Player.GetPlayerMoney () >= 10000 && Player.GetPlayerMoney() < 1000000) {
			double Price = (Player.GetPlayerMoney() / 1000);
			Score.text = string.Format ("{0:n1}", Price) + "K" ;
		} else if (Player.GetPlayerMoney() >= 1000000 && Player.GetPlayerMoney() < 100000000) {
			double Price = (Player.GetPlayerMoney() / 1000000);
			Score.text = string.Format ("{0:n1}", Price) + "M" ;
		}  else if (Player.GetPlayerMoney() >= 100000000) {
			double Price = (Player.GetPlayerMoney() / 1000000000);
			Score.text = string.Format ("{0:n1}", Price) + "B" ;
		} else {
			Score.text = string.Format ("{0:n0}", Player.GetPlayerMoney());
		}
	}
}
