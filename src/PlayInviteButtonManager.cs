/*
 * Component holding play and invite button references and two parameterless click handler methods.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using Soomla.Store.BusinessLogic;

public class PlayInviteButtonManager : MonoBehaviour {   

	public GameObject PlayButton;
	public GameObject InviteButton;

	public void PlayButtonClicked()
	{
	}

	public void InviteButtonClicked()
	{
	}
}
