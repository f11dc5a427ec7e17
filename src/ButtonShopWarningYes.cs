/*
 * Click handler that broadcasts CloseWarning, which dismisses the shop warning popup.
 */
using UnityEngine;

public class ButtonShopWarningYes : MonoBehaviour
{	
	void OnClick ()
	{
		Messenger.Broadcast("CloseWarning");
	}
}
