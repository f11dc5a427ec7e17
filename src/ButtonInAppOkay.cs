/*
 * Click handler that broadcasts HideInAppNotification, which dismisses the purchase result popup.
 */
using UnityEngine;

public class ButtonInAppOkay : MonoBehaviour 
{
	void OnClick ()
	{
		Messenger.Broadcast("HideInAppNotification");
	}
}
