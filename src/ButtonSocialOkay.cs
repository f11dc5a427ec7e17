/*
 * Click handler that broadcasts HideSocialNotification, which dismisses the social notification
 * popup.
 */
using UnityEngine;

public class ButtonSocialOkay : MonoBehaviour 
{
	void OnClick ()
	{
		Messenger.Broadcast("HideSocialNotification");
	}
}
