/*
 * Forwards a click to DummyGamePanel on the assigned object, passing this object's name.
 */
using UnityEngine;

public class dummyG_ButtonMeta : MonoBehaviour {
	public GameObject DummyGameManager;
	public void ClickOnThisButton()
	{

		DummyGameManager.GetComponent<DummyGamePanel>().ClickOnThisButton(gameObject.name);
	}
}
