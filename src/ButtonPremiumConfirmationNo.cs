/*
 * Click handler that broadcasts CloseConfirmation, which hides the premium confirmation window.
 */
using UnityEngine;

public class ButtonPremiumConfirmationNo : MonoBehaviour 
{
	void OnClick ()
	{
		Messenger.Broadcast("CloseConfirmation");
	}
}
