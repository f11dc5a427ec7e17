/*
 * Broadcasts "CloseConfirmation" when clicked and leaves any response to the message's listeners.
 */
using UnityEngine;

public class ButtonShopConfirmationNo : MonoBehaviour 
{
	void OnClick ()
	{
		Messenger.Broadcast("CloseConfirmation");
	}
}
