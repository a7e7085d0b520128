/*
 * Shows a stake in a UILabel with group separators and no decimals, and reads it back by parsing
 * the label text.
 */
using UnityEngine;



public class pokerMoneyMeta : MonoBehaviour {

	public GameObject StakeMoney;
	public GameObject StakeMoneyLogo;
	public void SetStakeMoney(double money)
	{
		StakeMoney.GetComponent<UILabel>().text=string.Format("{0:n0}",money);
		
	}
	public double GetStakeMoney()
	{
		
		return System.Convert.ToDouble(StakeMoney.GetComponent<UILabel>().text);
	}
}
