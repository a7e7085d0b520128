/*
 * Restarting the help shows the first page and hides every other page.
 */
using UnityEngine;

public class HelpScreenManager : MonoBehaviour {

	public GameObject[] HelpPages;

	public void StartHelpTutorial () {
		for (int i = 0; i < HelpPages.Length; i++)
			HelpPages[i].SetActive(i == 0);
	}
}
