/*
 * Click handler that broadcasts PromoClickYes, which opens the offer's page and closes the offer
 * as used.
 */
using UnityEngine;

public class ButtonPromoYes : MonoBehaviour
{
	void OnClick ()
	{
		Messenger.Broadcast("PromoClickYes");
	}
}
