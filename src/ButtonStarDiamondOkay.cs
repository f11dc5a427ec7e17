/*
 * Click handler that broadcasts HideStarDiamondNotification, which dismisses the star diamond
 * popup.
 */
using UnityEngine;

public class ButtonStarDiamondOkay : MonoBehaviour 
{
	void OnClick ()
	{
		Messenger.Broadcast("HideStarDiamondNotification");
	}
}
