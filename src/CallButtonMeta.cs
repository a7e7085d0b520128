/*
 * Turns on the call button's money logo and amount objects together.
 */
using UnityEngine;

public class CallButtonMeta : MonoBehaviour {
	public GameObject MoneyLogo;
	public GameObject Amount;

	public void ShowCallMoneyComponents () {
		this.MoneyLogo.SetActive(true);
		this.Amount.SetActive(true);
	}
}
