/*
 * Holds a public, serialized array of GameObjects named availablePlayers.
 */
using UnityEngine;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class AvailablePlayersMeta : MonoBehaviour {

	public GameObject[] availablePlayers;
}
