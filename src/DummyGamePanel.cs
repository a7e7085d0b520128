using UnityEngine;

public class DummyGamePanel : MonoBehaviour {

	public GameObject CallRaisePanel;

	/// <summary>
	/// Runs the dummyCallRaise action named like the button ("pl1Call", "pl1Raise", ...).
	/// </summary>
	public void ClickOnThisButton (string buttonName) {
		CallRaisePanel.SendMessage(buttonName);
	}
}
