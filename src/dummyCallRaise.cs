/*
 * A two-player betting mock-up in which both players share one pot, one call amount and one raise
 * amount, and every figure is pushed to NGUI labels each frame. Each frame, Update recomputes
 * raiseMoney from slider1's value times maxSelectedBuyIn. A raise adds raiseMoney to the pot,
 * takes it from that player's total and sets callMoney so the other player can match it. A call
 * pays callMoney into the pot and resets it to zero. A fold pays the pot shown on the pot label to
 * the other player and shows the winner text.
 */
using UnityEngine;
public class dummyCallRaise : MonoBehaviour {


	public GameObject PotMoney;
	public GameObject tormerixMoney;
	public GameObject tormerixCalledMoney;
	public GameObject tormerixRaiseMoney;
	public GameObject galbetroMoney;
	public GameObject galbetroCalledMoney;
	public GameObject galbetroRaiseMoney;
	public GameObject GameStatus;
	int tormerixActualMoney=5000;
	int galbetroActualMoney=8000;
	int tormerixRaisedMoney = 25;
	//for dragging money
	public GameObject slider1;
	public GameObject slider2;
	public GameObject Player1Slider;
	public GameObject Player2Slider;
	int galbetroRaisedmoney=25;
	int maxSelectedBuyIn=1000;
	bool allowP2ToRaise;
	/// <summary>
	/// Set by either raise method and paid by the next call; it is zero until the first raise and
	/// after each call.
	/// </summary>
	int callMoney;
	int TotalPotMoney=100;
	float sliderValue;
	bool allowP1ToRaise=true;
	bool isRoundFinished=true;
	int raiseMoney=25;
	/// <summary>
	/// Example: after a 500 raise, the pot goes from 600 to 1100 and tormerix from 5000 to 4500,
	/// and the call amount is then zero.
	/// </summary>
	public void pl1Call()
	{
		TotalPotMoney = TotalPotMoney + callMoney;
		tormerixActualMoney = tormerixActualMoney - callMoney;
		callMoney = 0;
	}
	/// <summary>
	/// Example: with the slider at 0.5 and a cap of 1000, raiseMoney is 500. The pot goes from 100
	/// to 600, tormerix from 5000 to 4500, the cap to 500 and callMoney to 500. Raising is refused
	/// once raiseMoney is no longer below the cap.
	/// </summary>
	public void pl1Raise()
	{
		if(raiseMoney<maxSelectedBuyIn)
		{
			TotalPotMoney = TotalPotMoney + raiseMoney;
			tormerixActualMoney = tormerixActualMoney - raiseMoney;
			maxSelectedBuyIn = maxSelectedBuyIn-raiseMoney;
			callMoney = raiseMoney;
			// The doubled value holds only until the next Update, which sets raiseMoney again from
			// the slider and the reduced cap.
			raiseMoney = 2 * raiseMoney;
		
		}
		else
		{
			print ("you reached at maximum raise limit");
		}
	}

	public void pl2Call()
	{
		TotalPotMoney = TotalPotMoney + callMoney;
		galbetroActualMoney = galbetroActualMoney - callMoney;
		callMoney = 0;
	}
	

	/// <summary>
	/// Same steps as pl1Raise, but maxSelectedBuyIn is left unchanged here.
	/// </summary>
	public void pl2Raise()
	{
		if(raiseMoney<maxSelectedBuyIn)
		{
			TotalPotMoney = TotalPotMoney + raiseMoney;
			galbetroActualMoney = galbetroActualMoney - raiseMoney;
			callMoney = raiseMoney;
			raiseMoney = 2 * raiseMoney;
		}
		else{
			print("you reached at maximum raise limit");
		}
	}
	



	/// <summary>
	/// The payout is parsed from the pot label, which Update refreshes each frame from
	/// TotalPotMoney. It therefore holds the pot as of the last frame.
	/// </summary>
	public void pl1Fold()
	{
		galbetroActualMoney = galbetroActualMoney + System.Convert.ToInt32(PotMoney.GetComponent<UILabel>().text);
		TotalPotMoney = 0;
		GameStatus.SetActive(true);
		GameStatus.GetComponentInChildren<UILabel>().text="Player 2 Wins";
	}
	public void p21Fold()
	{
		tormerixActualMoney = tormerixActualMoney + System.Convert.ToInt32(PotMoney.GetComponent<UILabel>().text);
		TotalPotMoney = 0;
		GameStatus.SetActive (true);
		GameStatus.GetComponentInChildren<UILabel> ().text = "Player 1 Wins";
	}
	void Update () {
		sliderValue = slider1.GetComponent<UISlider> ().value;
		// The slider value runs from 0 to 1, and the cast truncates. For example, 0.333 × 1000
		// gives 333.
		raiseMoney = (int)( sliderValue * maxSelectedBuyIn);
		print (raiseMoney);
		tormerixMoney.GetComponent<UILabel> ().text = tormerixActualMoney.ToString ();
		galbetroMoney.GetComponent<UILabel> ().text = galbetroActualMoney.ToString ();
		PotMoney.GetComponent<UILabel> ().text = TotalPotMoney.ToString ();
		tormerixRaiseMoney.GetComponent<UILabel> ().text = raiseMoney.ToString ();
		galbetroRaiseMoney.GetComponent<UILabel> ().text = raiseMoney.ToString ();
		tormerixCalledMoney.GetComponent<UILabel> ().text = callMoney.ToString ();
		galbetroCalledMoney.GetComponent<UILabel> ().text = callMoney.ToString ();

	}
}
