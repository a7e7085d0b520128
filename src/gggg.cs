/*
 * Prints a fixed debug message when hogya is called.
 */
using UnityEngine;

public class gggg : MonoBehaviour {

	public void hogya()
	{
		print ("asdfasdf");

	}
}
