/*
 * Each AddParent call parents the next blank card under the card at the same index, for up to five
 * calls.
 */
using UnityEngine;

public class MyCardParents : MonoBehaviour {
	
	
	public GameObject[] MyBlankCards;
	public GameObject[] MyCards;
	
	public int MyBlankCardIndexer = 0;
	public void AddParent(){
		if (MyBlankCardIndexer < 5) {
			MyBlankCards[MyBlankCardIndexer].transform.parent = MyCards[MyBlankCardIndexer++].transform;
		}
		}
}
