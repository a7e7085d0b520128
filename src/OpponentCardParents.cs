/*
 * Each AddParent call parents the next opponent blank card under the opponent card at the same
 * index and advances a private counter.
 */
using UnityEngine;

public class OpponentCardParents : MonoBehaviour {

	public GameObject[] OpponentBlankCards;
	public GameObject[] OpponentCards;
	int OpponentBlankCardIndexer = 0;
	public void AddParent(){
		OpponentBlankCards [OpponentBlankCardIndexer].transform.parent = OpponentCards [OpponentBlankCardIndexer++].transform;
	}
}
