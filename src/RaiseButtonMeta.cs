/*
 * Drives a raise button's display. SetAmount formats a numeric string with group separators and a
 * plus sign, e.g. 2500 shows +2,500. The hide and show pair toggles the money logo and the amount
 * together.
 */
using UnityEngine;

public class RaiseButtonMeta : MonoBehaviour {
	public GameObject Background;
	public GameObject MoneyLogo;
	public GameObject Amount;
	public GameObject GameManagerObject;
	public int amountToBeRaised = 25;

	// Use this for initialization
	void Start () {
	
	}
	
	public void SetAmount (string amount) {
		string Formated = string.Format ("{0:n0}", System.Convert.ToDouble(amount));
		this.Amount.GetComponent<UILabel>().text = "+" + Formated;
	}
	
	public void HideRaisedMoneyComponents () {
		this.MoneyLogo.SetActive(false);
		this.Amount.SetActive(false);
	}
	
	public void ShowRaisedMoneyComponents () {
		this.MoneyLogo.SetActive(true);
		this.Amount.SetActive(true);
	}
}
